using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using RootSnap.Utilities;
using Ionic.Zip;

namespace RootSnap.Data.Deprecated {
    /// <summary>tube xml element</summary>
    [Serializable]
    [XmlRoot("TubeXML")]
    public class Tube {
        /// <summary>tube serialization</summary>
        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        /// <summary>one or more windows</summary>
        public List<Window> Windows = new List<Window>();

        /// <summary>for serialization</summary>
        public int CurrentWindowNumber = 0;

        /// <summary>value from 0 to 90 based on the angle of which the primary root axis grew</summary>
        [XmlElement("Angle")]
        public float Angle = 90f;

        /// <summary>The index of the currently edited session in the list of sessions</summary>
        public int CurrentSessionNumber = 0;
        /// <summary>tube serialization</summary>
        public Tube() {
        }
        /// <summary>tube serialization: Current Window</summary>
        public Window CurrentWindow() {
            // A negative index is treated as "no window selected" and the number is left as it is.
            if (CurrentWindowNumber < 0) return null;
            // An index past the end is clamped to the last window, and this changes
            // CurrentWindowNumber. With no windows it becomes -1.
            if (CurrentWindowNumber >= Windows.Count) CurrentWindowNumber = Windows.Count - 1;
            // This catches the -1 that the clamp leaves behind when Windows is empty.
            if (CurrentWindowNumber < 0) return null;
            return Windows[CurrentWindowNumber];
            
        }
        /// <summary>the scan in the current window</summary>
        public Scan CurrentScan() {
            // CurrentWindow() may clamp CurrentWindowNumber as a side effect. This method never
            // creates sessions, unlike GetSession.
            if (CurrentWindow() != null && (CurrentWindow().Sessions.Count - 1) >= CurrentSessionNumber && CurrentSessionNumber != -1) {
                return CurrentWindow().Sessions[CurrentSessionNumber];
            } else {
                return null;
            }
        }
        /// <summary>tube serialization: get current session</summary>
        public Scan GetSession(Window w) {
            if (w == null) return null;
            // This pads the window with new Scans until CurrentSessionNumber is a valid index, so
            // it changes w. For example, with 1 session and an index of 3, three scans are added.
            while (w.Sessions.Count - 1 < CurrentSessionNumber) {
                w.Sessions.Add(new Scan());
            }
            Scan toReturn = null;
            // After the padding, this only fails when CurrentSessionNumber is -1 or another
            // negative value. In that case the result is null.
            if (w.Sessions.Count != 0 && w.Sessions.Count > CurrentSessionNumber && CurrentSessionNumber != -1) {
                toReturn = w.Sessions[CurrentSessionNumber];
            }
            return toReturn;
        }
        /// <summary>get prev window, which is the previous confocal scope setting </summary>
        public Window GetPreviousWindow() {
            // The first window, or a negative index, has no previous window. The index is not
            // clamped against Count here, so an index past the end throws.
            if (CurrentWindowNumber < 1) return null;
            return Windows[CurrentWindowNumber - 1];
        }
        /// <summary>if there are prev windows, this is their session, which is the primary key for prev window</summary>
        public Scan GetPreviousWindowsSession() {
            // Session padding also applies to the previous window. When there is no previous
            // window, this returns null.
            return GetSession(GetPreviousWindow());
        }

    }
}
