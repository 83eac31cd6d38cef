using System;
using Ionic.Zip;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.Runtime.InteropServices;

namespace RootSnap.Utilities
{
    public class SoundUtil
    {
        #region Enumerations
        /// <summary>
        /// Flags that specify how to playback the sounds.
        /// </summary>
        public enum SND
        {
            SND_SYNC = 0x0000,    // play synchronously (default)
            SND_ASYNC = 0x0001,    // play asynchronously
            SND_NODEFAULT = 0x0002,    // silence (!default) if sound not found
            SND_MEMORY = 0x0004,    // pszSound points to a memory file
            SND_LOOP = 0x0008,    // loop the sound until next sndPlaySound
            SND_NOSTOP = 0x0010,    // don't stop any currently playing sound
            SND_NOWAIT = 0x00002000, // don't wait if the driver is busy
            SND_ALIAS = 0x00010000, // name is a registry alias
            SND_ALIAS_ID = 0x00110000, // alias is a predefined ID
            SND_FILENAME = 0x00020000, // name is file name
            /// <summary>
            /// This value also carries the SND_MEMORY bit 0x0004.
            /// </summary>
            SND_RESOURCE = 0x00040004, // name is resource name or atom
            SND_PURGE = 0x40,       // purge non-static events for task
            SND_APPLICATION = 0x80,       // look for application specific association
        }
        #endregion

        #region DLLImports
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public extern static int PlaySound(string szSound, IntPtr hModule, int flags);
        #endregion

        #region ClassMethods
        public static void PlaySound(string aFilename)
        {
            // Missing files are skipped without a sound or an error.
            if (File.Exists(aFilename))
            {
                // Asynchronous with NOWAIT, so the call returns at once and plays nothing if the
                // device is busy.
                PlaySound(aFilename, IntPtr.Zero, (int)(SND.SND_ASYNC | SND.SND_FILENAME | SND.SND_NOWAIT));
            }
        }

        public static void PlaySoundEvent(string pszSound)
        {
            // The name is looked up as a registry sound alias rather than a file path.
            PlaySound(pszSound, IntPtr.Zero, (int)(SND.SND_ALIAS | SND.SND_ASYNC | SND.SND_NOWAIT));
        }
        #endregion
    }
}
