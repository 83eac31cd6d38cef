using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace RootSnap.Data.Deprecated {
    /// <summary>window element</summary>
    [Serializable]
    [XmlRoot("WindowXML")]
    public class Window {
        /// <summary>serialized window</summary>
        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        /// <summary>a collection of scans</summary>
        public List<Scan> Sessions = new List<Scan>();
        /// <summary>window element</summary>
        public Window() {
        }

    }
}
