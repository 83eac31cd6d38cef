/*
 * Holds a root-imaging project as a list of tubes, each holding scans keyed by window number and
 * scan number, along with the currently selected tube and scan. The project is saved and loaded as
 * XML inside a compressed archive. LoadScan finds or creates the requested tube and scan, fills in
 * missing earlier windows and scans, releases the previous images, and then sets CurrentTube and
 * CurrentScan, which several other members read. Save writes each scan's images, frees them,
 * reloads the current scan and then writes the project XML into the same archive. The static
 * unsaved-image dictionaries are shared by every Project instance and are not serialized.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace RootSnap.Data
{

    //
    // Data object that maintains details about the scans/images and roots generated for each scan for a project.
    // This class is also used to save the results of a RootSnap project.
    //
    [System.Serializable()]
    [System.Xml.Serialization.XmlRoot("ProjectXML")]
    public class Project
    {
        /// <summary>
        /// Defaults to the running assembly's version; loading a file replaces it through the
        /// RootSnapVersion setter.
        /// </summary>
        private Version mRootSnapVersion = RootSnap.Utilities.AppUtil.AssemblyVersion;
        [XmlElement("RootSnapVersion")]
        public string RootSnapVersion
        {
            get { return mRootSnapVersion.ToString(); }
            // An empty string keeps the current version; any other text goes through
            // Version.Parse, which throws on text such as "abc" but accepts "1.2.3".
            set { if (value.Length > 0) { mRootSnapVersion = Version.Parse(value); } }
        }
        /// <summary>
        /// New projects write 3; deserialization overwrites this with the value stored in the file.
        /// </summary>
        private int mFileVersion = 3;
        [XmlElement("FileVersion")]
        public int FileVersion
        {
            get { return mFileVersion; }
            set { mFileVersion = value; }
        }
        [XmlElement("UseCompression")]
        public bool UseCompression = false;//== True means Zip 'deflate' stream compression is used, False means images are stored uncompressed
        [XmlElement("ID")]
        public Guid ID = Guid.NewGuid(); //Used to distinguish one project from another (for instance if two projects had the same filenames)

        [XmlElement("DefaultRootStatus")]
        public string DefaultRootStatus = "Alive";
        /// <summary>
        /// Has no XmlElement attribute, but as a public field it is still serialized under its own
        /// name.
        /// </summary>
        public List<string> RootStatusTypes = new List<string>();

        [XmlElement("Tubes")]
        public List<Tube> Tubes = new List<Tube>();

        /// <summary>
        /// Static, so these lookups span all projects in the process and XmlSerializer skips them.
        /// </summary>
        public static Dictionary<Guid, string> UnsavedOriginalImages = new Dictionary<Guid, string>();
        public static Dictionary<Guid, Bitmap> UnsavedCroppedThumbnailImages = new Dictionary<Guid, Bitmap>();
        public static Dictionary<Guid, Bitmap> UnsavedAdjustedThumbnailImages = new Dictionary<Guid, Bitmap>();


        //Main Object Data Management Functions

        public static string DefaultFilename()
        {
            // In the pattern the hour has no leading zero, so generated names can differ in
            // length.
            return Path.Combine(AppEnvironment.GetDefaultFolder(), "Untitled_" + DateTime.Now.ToString("ddMMyyHmmss") + ".rsp");
        }

        [XmlIgnore]
        public bool ChangedSinceLastSave = false;
        [XmlIgnore]
        public Scan CurrentScan = null;
        [XmlIgnore]
        public Tube CurrentTube = null;

        [XmlIgnore]
        public string Filename = DefaultFilename();

        /// <summary>
        /// True only when a scan is selected and its adjusted image is loaded.
        /// </summary>
        public bool IsSessionLoaded()
        {
            //Return false if there's no current scan in memory or if it's Adjusted Image hasn't been scaled
            if (CurrentScan != null && CurrentScan.AdjustedImage != null) return true;
            return false;
        }

        /// <summary>
        /// Looks for the same scan number in the window before the current one; for example, window
        /// 3 scan 2 yields window 2 scan 2. Returns null when nothing matches or no scan or tube is
        /// selected.
        /// </summary>
        public Scan GetPreviousWindowsSession()
        {
            Scan result = null;
            if (CurrentScan != null && CurrentTube != null)
            {
                foreach (Scan s in CurrentTube.Scans)
                {
                    if (s.WindowNumber == CurrentScan.WindowNumber - 1)
                    {
                        if (s.ScanNumber == CurrentScan.ScanNumber)
                        {
                            result = s;
                            break;
                        }
                    }
                }
            }
            return result;
        }




        /// <summary>
        /// Looks for the same window with the scan number one lower. A current scan number of 0
        /// returns null without searching.
        /// </summary>
        public Scan GetPreviousScanForCurrentWindow()
        {
            Scan result = null;
            if (CurrentScan != null && CurrentTube != null)
            {
                if (CurrentScan.ScanNumber > 0)
                {
                    foreach (Scan s in CurrentTube.Scans)
                    {
                        if (s.WindowNumber == CurrentScan.WindowNumber)
                        {
                            if (s.ScanNumber == CurrentScan.ScanNumber - 1)
                            {
                                result = s;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the tube from AppEnvironment.CurrentProject rather than from this instance, so
        /// that project must have a CurrentTube. Results are ascending; for example, scans 2, 0, 1
        /// give [0, 1, 2].
        /// </summary>
        public int[] GetCurrentWindowScansNumbers(int aWindowNumber)
        {
            List<int> result = new List<int>();

            Scan[] scans = AppEnvironment.CurrentProject.CurrentTube.Scans
                .Where(x => x.WindowNumber == aWindowNumber).OrderBy(x => x.ScanNumber).ToArray();

            foreach (Scan s in scans)
            {
                result.Add(s.ScanNumber);
            }

            scans = null;

            return result.ToArray();
        }


        /// <summary>
        /// Takes its arguments as tube, scan, window, whereas LoadScan takes tube, window, scan.
        /// Returns null and creates nothing when either the tube or the scan is missing.
        /// </summary>
        public Scan GetScan(int aTubeNumber, int aScanNumber, int aWindowNumber)
        {
            Tube t_Tube = null;
            Scan result = null;
            foreach (Tube t in Tubes)
            {
                if (t.TubeNumber == aTubeNumber)
                {
                    t_Tube = t;
                    break;
                }
            }
            if (t_Tube != null)
            {
                foreach (Scan s in t_Tube.Scans)
                {
                    if (s.ScanNumber == aScanNumber && s.WindowNumber == aWindowNumber)
                    {
                        result = s;
                        break;
                    }
                }
            }
            return result;
        }


        public void DeleteScanCache(bool aIncludeOriginalImage)
        {
            DeleteScanCache(CurrentScan, aIncludeOriginalImage);
        }

        /// <summary>
        /// The cache lives beside the project file given by Filename. ActualSizeModified is reset
        /// after the cache is deleted.
        /// </summary>
        public void DeleteScanCache(Scan aScan, bool aIncludeOriginalImage)
        {
            Scan.DeleteCache(aScan, Filename, aIncludeOriginalImage);
            aScan.ActualSizeModified = false;
        }

        public void RefreshCurrentScanImages()
        {
            Scan.LoadAdjustedImage(CurrentScan, Filename);
        }


        /// <summary>
        /// Passing a null image keeps the scan's existing image and its brightness, contrast and
        /// gamma. After loading, duplicates among CurrentScan.Roots are counted and marked.
        /// </summary>
        public void LoadScan(int aTubeNumber, int aWindowNumber, int aScanNumber)
        {
            LoadScan(aTubeNumber, aWindowNumber, aScanNumber, null);

            int duplicateRoots = 0;
            duplicateRoots = Root.CountDuplicateRoots(CurrentScan.Roots);
            if (duplicateRoots > 0)
            {
                Root.MarkDuplicateRoots(CurrentScan.Roots);
            }

        }

        /// <summary>
        /// Does nothing unless both CurrentScan and CurrentTube are set. The images it disposes are
        /// reached through AppEnvironment.CurrentProject, so this matches the instance only when it
        /// is the current project.
        /// </summary>
        public void ReleaseCurrentScan()
        {
            if (CurrentScan != null)
            {
                if (CurrentTube != null)
                {
                    if (CurrentScan.AdjustedImage != null)
                    {
                        AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.Dispose();
                        AppEnvironment.CurrentProject.CurrentScan.AdjustedImage = null;
                    }
                    if (CurrentScan.OriginalImage != null)
                    {
                        AppEnvironment.CurrentProject.CurrentScan.OriginalImage.Dispose();
                        AppEnvironment.CurrentProject.CurrentScan.OriginalImage = null;
                    }

                    // Clears the canvas so it no longer draws from the bitmap that was just
                    // disposed.
                    Program.MainForm.RootCanvas.BackgroundImage = null;

                    if (RootSnap.Utilities.RootDetection.GradientDistribution.GradientDistribution.SourceImage != null)
                    {
                        RootSnap.Utilities.RootDetection.GradientDistribution.GradientDistribution.SourceImage.Dispose();    
                    }
                }
            }
        }

        public void LoadScan(int aTubeNumber, int aWindowNumber, int aScanNumber, string aScanImage)
        {
            // Undo history only applies to one scan, so it is cleared when there is no current
            // scan yet or the tube, window or scan differs from the current one; reloading the
            // same scan keeps it.
            if (CurrentTube == null || CurrentScan == null || aTubeNumber != CurrentTube.TubeNumber || aScanNumber != CurrentScan.ScanNumber || aWindowNumber != CurrentScan.WindowNumber)
            {
                Program.MainForm.undoStack.Entries.Clear();
                Program.MainForm.pnlToolbar.toolbarModel.UndoEnabled = false;
                Program.MainForm.pnlToolbar.toolbarModel.RedoEnabled = false;
                Program.MainForm.pnlToolbar.UpdateToolbar();
            }

            // Images are released and the old tube disposed first, but CurrentScan and CurrentTube
            // keep pointing at the old objects until the end of this method.
            ReleaseCurrentScan();

            if (CurrentTube != null)
            {
                CurrentTube.Dispose();
            }

            GC.Collect();

            Tube tube = null;
            Scan scan = null;
            Scan otherScan = null;
            bool scanExists = false;
            bool otherScanExists = false;


            // Finds the tube by number and appends a new one if it is absent.
            foreach (Tube t in Tubes)
			{
                if (t.TubeNumber == aTubeNumber) {
                    tube = t;
                    break;
                }
			}
		
			if (tube == null) {
				tube = new Tube(aTubeNumber);
				Tubes.Add(tube);
			}

			// Finds the scan by scan and window number; a missing one is created and appended.
			foreach (Scan s in tube.Scans)
			{
					if (s.ScanNumber == aScanNumber && s.WindowNumber == aWindowNumber) {
						scan = s;
						break;
					}
			}

			if (scan == null) {
				scan = new Scan();
				scan.ScanNumber = aScanNumber;
				scan.WindowNumber = aWindowNumber;
				
				if (tube == null) {
					tube = new Tube(aTubeNumber);
					Tubes.Add(tube);
				}

				tube.Scans.Add(scan);
			}

			// Backfills each earlier window iw below aWindowNumber with scan aScanNumber and scans
			// 0 to aScanNumber-1. On an empty tube, loading window 2 scan 1 creates (2,1), then
			// (0,1), (0,0), (1,1) and (1,0), but not (2,0). New scans are appended, so tube.Scans
			// is not sorted.
			for (int iw = 0; iw < aWindowNumber; iw++) {
				 
				scanExists = false;
				// Walks the whole list for every check, so the cost grows with windows times scans
				// times list length.
				foreach (Scan ts in tube.Scans)
				{
						otherScan = ts;
						if  (otherScan.WindowNumber == iw && otherScan.ScanNumber == aScanNumber) {
							scanExists = true;
						}
				}

				if (!scanExists) {
					otherScan = new Scan();
					otherScan.ScanNumber = aScanNumber;
					otherScan.WindowNumber = iw;

					if (tube == null) {
						tube = new Tube(aTubeNumber);
						Tubes.Add(tube);
					}

					tube.Scans.Add(otherScan);
				}

				for (int ic = 0; ic < aScanNumber; ic++) {
					otherScanExists = false;
					foreach (Scan ts in tube.Scans)
					{
							otherScan = ts;
							if (otherScan.WindowNumber == iw && otherScan.ScanNumber == ic) {
								otherScanExists = true;
							}
					}

					if (!otherScanExists) {
						otherScan = new Scan();
						otherScan.ScanNumber = ic;
						otherScan.WindowNumber = iw;

						if (tube == null) {
							tube = new Tube(aTubeNumber);
							Tubes.Add(tube);
						}

						tube.Scans.Add(otherScan);
					}
				}
			}

            // Display adjustments go back to 1.0 only when a new image file is supplied, before
            // the image is attached.
            if (aScanImage != null)
            {
                scan.Brightness = 1.0f;
                scan.Contrast = 1.0f;
                scan.Gamma = 1.0f;
            }

            if (aScanImage != null)
            {
                //Setup Image
                Scan.SetOriginalImage(scan, aScanImage);
            }

            // Runs for both new and existing scans; the cache is found through Filename, so the
            // project path must already be right.
            Scan.LoadAdjustedImage(scan,Filename);//This checks whether there is a cached adjusted image available

            // These are assigned last, so the undo check and the release above still saw the
            // previous selection.
            CurrentScan = scan;
            CurrentTube = tube;            
        }

        public void Save()
        {
            // Uses the stored path and the UseCompression flag.
            Save(Filename, UseCompression);
        }

        public void Save(string aFilePath, bool aCompressed)
        {
            // The path is reassigned first so that images are written against the new location.
            // This method requires AppEnvironment.CurrentProject to have a current scan and tube,
            // because their numbers are read to restore the selection.
            Filename = aFilePath;

            int currScan = -1, currTube = -1, currWindow = -1;

            Ionic.Zlib.CompressionLevel complevel = Ionic.Zlib.CompressionLevel.None;

            if (aCompressed)
            {
                complevel = Ionic.Zlib.CompressionLevel.Level9;
            }

            currScan = AppEnvironment.CurrentProject.CurrentScan.ScanNumber;
            currTube = AppEnvironment.CurrentProject.CurrentTube.TubeNumber;
            currWindow = AppEnvironment.CurrentProject.CurrentScan.WindowNumber;

            AppEnvironment.CurrentProject.ReleaseCurrentScan();

            //Give 'Save' 60% of value in the task progress bar
            int scanCount = 0;
            foreach (Tube t in Tubes)
            {
                foreach (Scan s in t.Scans)
                {
                    scanCount++;
                    // DoEvents lets the window keep processing messages during the long loops.
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            // For example, 40 scans gives 1.5 units each; zero scans gives infinity because the
            // division is done in float.
            float totalProgressUnits = 60 / (float)scanCount;

            foreach (Tube t in Tubes)
            {
                foreach (Scan s in t.Scans)
                {
                    //Save the original and adjusted version of the images if they're loaded in memory
                    Scan.SaveImages(s, Filename, complevel);

                    // Every scan, including the current one, loses its images here, which is why
                    // the current scan is reloaded afterwards.
                    s.Dispose();//Release memory used by the images

                    System.Windows.Forms.Application.DoEvents();
                }
            }


            //Reload the current scan so the images are non-null again
            AppEnvironment.CurrentProject.LoadScan(currTube, currWindow, currScan);

            // The XML is built in memory after the images are written, then stored as the
            // "RootData.xml" entry of the archive at the same compression level.
            MemoryStream projectFileStream = new MemoryStream();
            Project.SerializeProject(projectFileStream, this);
            projectFileStream.Position = 0;

            RootSnap.Utilities.CompressionUtil.CompressFile(projectFileStream, "RootData.xml", aFilePath, complevel);

            projectFileStream.Close();

            Program.SetAppTaskProgress("Saving Project",100);
        }

        /// <summary>
        /// Unlike GetScan, this appends a new tube when the number is missing. It does not stop at
        /// the first match, so among duplicate numbers the last one wins.
        /// </summary>
        public Tube GetTube(int aTube)
        {
            Tube result = null;
            foreach (Tube t in Tubes)
            {
                if (t.TubeNumber == aTube)
                {
                    result = t;
                }
            }

            if (result == null)
            {
                result = new Tube(aTube);
                Tubes.Add(result);
            }

            return result;
        }

        //XML Handling Functions

        /// <summary>
        /// Made once and kept: a serializer made with a root attribute is not cached by the
        /// framework, and each new one builds code that is never unloaded.
        /// </summary>
        private static XmlSerializer projectSerializer = null;

        /// <summary>
        /// The cached serializer is used only for exactly Project; any derived type builds a new
        /// serializer on each call.
        /// </summary>
        public static void SerializeProject(Stream output, Project obj)
        {
            XmlRootAttribute rootAttribute = new XmlRootAttribute();
            rootAttribute.ElementName = "ProjectXML";
            rootAttribute.IsNullable = true;

            if (projectSerializer == null) projectSerializer = new XmlSerializer(typeof(Project), rootAttribute);
            XmlSerializer s = obj.GetType() == typeof(Project) ? projectSerializer : new XmlSerializer(obj.GetType(), rootAttribute);

            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = Encoding.UTF8;
            writerSettings.Indent = true;
            writerSettings.NewLineChars = Environment.NewLine;
            writerSettings.ConformanceLevel = ConformanceLevel.Document;

            //we now serialize the object:
            using (XmlWriter writer = XmlWriter.Create(output, writerSettings))
            {
                s.Serialize(writer, obj);
            }

        }

        /// <summary>
        /// The StreamReader is not disposed, so aFile stays open and remains the caller's to close.
        /// </summary>
        public static Project DeserializeProject(Stream aFile)
        {
            //we create our attributes

            XmlRootAttribute rootAttribute = new XmlRootAttribute();
            rootAttribute.ElementName = "ProjectXML";
            rootAttribute.IsNullable = true;

            StreamReader sr = new StreamReader(aFile, Encoding.UTF8);
            // Shares the cached serializer with SerializeProject, whichever method creates it
            // first.
            if (projectSerializer == null) projectSerializer = new XmlSerializer(typeof(Project), rootAttribute);
            return (Project)projectSerializer.Deserialize(sr);
        }

        /// <summary>
        /// Disposes every tube and sets Tubes to null; after this, any member that iterates Tubes
        /// throws.
        /// </summary>
        public void Dispose()
        {
            foreach (Tube t in Tubes)
            {
                t.Dispose();
            }
            Tubes = null;
            GC.Collect();
        }

    }

}
