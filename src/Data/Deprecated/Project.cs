using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using RootSnap.Utilities;

namespace RootSnap.Data.Deprecated {
    /// <summary>project XML element</summary>
    [System.Serializable]
    [XmlRoot("ProjectXML")]
    public class Project {
        /// <summary>a business unit distinguishing one project from another</summary>
        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid();

        /// <summary>one or more tubes managed in a project or grid</summary>
        public List<Tube> Tubes = new List<Tube>();
        /// <summary>deprecated</summary>
        [NonSerialized]
        public string TempFilename = string.Empty;
        /// <summary>array notation for the current tube zero based</summary>
        public int CurrentTubeNumber = 0;
        /// <summary>for previous data</summary>
        [XmlElement("RootStatusTypes")]
        public List<string> RootStatusTypes = new List<string>();
        /// <summary>The version of the RootSnap code that was used at the time the project was saved</summary>
        private Version mRootSnapVersion = AppUtil.AssemblyVersion;
        /// <summary>Written as text, since XmlSerializer writes none of Version's read-only properties</summary>
        [XmlElement("RootSnapVersion")]
        public string RootSnapVersion {
            get { return mRootSnapVersion.ToString(); }
            // An empty version string keeps the running assembly's version.
            set { if (value.Length > 0) { mRootSnapVersion = Version.Parse(value); } }
        }
        /// <summary>
        /// Should it use compression when saving scans?
        /// </summary>
        public Boolean UseCompression = false;
        /// <summary>The current tube</summary>
        public Tube CurrentTube() {
            // This throws ArgumentOutOfRangeException when Tubes is empty or when
            // CurrentTubeNumber is outside the list. No clamping is done here.
            return Tubes[CurrentTubeNumber];
        }
        /// <summary>turn an xml stream into a Project class</summary>
        public static Project DeserializeProject(System.IO.Stream aFile) {
            // The root name is set again explicitly so that documents whose root element is
            // "ProjectXML" map to this type.
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "ProjectXML";
            xRoot.IsNullable = true;
            // The stream is read as UTF-8. The reader is not disposed here, so the caller still
            // owns the stream.
            StreamReader file = new StreamReader(aFile, Encoding.UTF8);
            XmlSerializer xs = new XmlSerializer(typeof(Project), xRoot);
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and there is no resolver, so external entities and references
            // inside the file are never fetched during load.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return (Project)xs.Deserialize(XmlReader.Create(file, settings));
        }

    }
}
