/*
 * Handles File-menu actions: starting a blank project and opening a project file in one of three
 * formats. Opening disables the panels, toolbar and menu, asks about unsaved changes, then
 * inspects the chosen file. A leading XML declaration marks a legacy plain-XML project, an archive
 * holding RootData.xml is read directly, and anything else is converted from the deprecated
 * tube/window/session model into the current tube/scan model. Every successful path sets
 * AppEnvironment.CurrentProject with its first tube and scan selected, then calls
 * loadProject(true).
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RootSnap.Data;
using System.IO;
using RootSnap.Utilities;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using RootSnap.Utilities.RootDetection.GradientDistribution;
using System.Collections.Generic;
using RootSnap.Controls;
using RootSnap.Utilities.RootDetection;
using System.Text;
using System.Threading;
using RootSnap.Dialogs;
#pragma warning disable 0612 

namespace RootSnap
{
    public partial class MainForm : Form
    {
        public event EventHandler<RootDataChangedEventArgs> RootDataChanged;

        /// <summary>
        /// Invokes the handlers directly, so at least one must be subscribed before this is called.
        /// </summary>
        public void RaiseRootDataChanged(RootDataChangedEventArgs aEventArgs)
        {
            RootDataChanged(this, aEventArgs);
        }

        /// <summary>
        /// Opening the File menu closes the View drop-down; Import is enabled only while a project
        /// exists.
        /// </summary>
        private void tsFile_DropDownOpening(object sender, EventArgs e)
        {
            this.tsView.DropDown.Close();
            mnuFileImport.Enabled = (AppEnvironment.CurrentProject != null);
        }

        private void mnuFile_New_Click(object sender, EventArgs e)
        {
            // Confirmation is needed when the project has changed since its last save or any
            // original images are still unsaved; answering No leaves everything untouched.
            if (AppEnvironment.CurrentProject.ChangedSinceLastSave || Project.UnsavedOriginalImages.Count > 0)
            {
                if (MessageBox.Show("Unsaved changes to the current project will be lost, are you sure you want to continue?", "RootSnap!", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }
            Project.UnsavedOriginalImages.Clear();

            SetupBlankProject();
            loadProject(true);

            this.pnlToolbar.UpdateToolbar(true);
        }
         
        /// <summary>
        /// Builds a project with one tube 0 holding one scan 0 in window 0, makes both current, and
        /// refreshes every details panel so none keeps showing the previous project.
        /// </summary>
        private void SetupBlankProject()
        {
            Scan s = new Scan();
            s.ScanNumber = 0;
            s.WindowNumber = 0;

            Tube t = new Tube();
            t.TubeNumber = 0;
            t.Scans.Add(s);

            AppEnvironment.CurrentProject = new Project();
            AppEnvironment.CurrentProject.Tubes.Add(t);

            AppEnvironment.CurrentProject.CurrentTube = t;
            AppEnvironment.CurrentProject.CurrentScan = s;
            CurrentRoot = null;

            pnlRootDetails.CurrentRoot = null;
            pnlRootDetails.UpdatePanel();
            pnlTubeDetails.UpdatePanel();
            pnlImageDetails.UpdatePanel();
            pnlPointDetails.UpdatePanel();

            if (mnuShowTubePanel.Checked)
            {
                pnlTubeDetails.Visible = true;
            }
        }
      
        /// <summary>
        /// All input is disabled while opening; the finally block re-enables it after success,
        /// cancel, early return or error.
        /// </summary>
        private void mnuFile_Open_Click(object sender, EventArgs e)
        {
            pnlTubeDetails.Enabled = false;
            pnlImageDetails.Enabled = false;
            pnlPointDetails.Enabled = false;
            pnlRootDetails.Enabled = false;
            pnlToolbar.Enabled = false;
            mnuMainMenu.Enabled = false;
            this.pnlToolbar.UpdateToolbar(true);

            try
            {
                // Setting retry sends the user back to the file dialog after declining a
                // conversion prompt.
                bool retry = true;
                //Determine the filetype...
                while (retry)
                {
                    retry = false;
                    if (AppEnvironment.CurrentProject.ChangedSinceLastSave || Project.UnsavedOriginalImages.Count > 0)
                    {
                        if (MessageBox.Show("Unsaved changes to the current project will be lost, are you sure you want to continue?", "RootSnap!", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            return;
                        }
                    }

                    if (openProject.ShowDialog() == DialogResult.OK)
                    {
                        Program.SetAppTaskProgress("Opening File", 1);

                        Program.SetAppTaskProgress("Opening File", 10);
                        // projectType 1 is legacy XML text and 3 is an archive containing
                        // RootData.xml; the default 2 covers everything else, which is converted
                        // as a version 1 project.
                        int projectType = 2;
                        // A declaration line sets type 1 and the loop reads on; the next line
                        // decides between type 3 and the current value, and then the loop stops. A
                        // file starting with a declaration stays type 1 unless it is also an
                        // archive with RootData.xml, and an empty file stays type 2.
                        foreach (string line in File.ReadLines(openProject.FileName))
                        {
                            string fileLine = line;

                            if( fileLine.StartsWith("<?xml version=\"1.0\""))
                            {
                                projectType = 1;
                            }
                            else
                            {
                                if (CompressionUtil.FileExists("RootData.xml", openProject.FileName))
                                {
                                    projectType = 3;
                                }
                                break;
                            }
                        }

                        bool cancelOperation = false;
                        if ( projectType == 1)
                        {
                            if (MessageBox.Show("This project was created with an older version of RootSnap.  It may take minutes to load this file.  \n\nAre you sure you want to continue?", "Open Project", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                            {
                                // The legacy XML is rewritten line by line into a temporary file,
                                // which is then deserialized and deleted.
                                string tempFilename = Path.GetTempFileName();
                                FileInfo currentFile = new FileInfo(openProject.FileName);

                                FileStream fs = new FileStream(tempFilename, FileMode.Append, FileAccess.Write);
                                StreamWriter sw = new StreamWriter(fs, UTF8Encoding.UTF8);
                                fs.Lock(0, Int64.MaxValue);


                                using (StreamReader sr = new StreamReader(openProject.FileName))
                                {
                                    long length = sr.BaseStream.Length;
                                    float progress = 0;
                                    string line;
                                    while ((line = sr.ReadLine()) != null)
                                    {
                                        // Progress is reported only when the whole-number
                                        // percentage read changes, and it is mapped onto 0 to 50;
                                        // for example 37.6% read reports 18. DoEvents keeps the
                                        // window responsive during long reads.
                                        if ((int)progress != (int)((float)(((float)sr.BaseStream.Position / (float)length) * 100)))
                                        {
                                            progress = ((float)sr.BaseStream.Position / (float)length) * 100;
                                            Program.SetAppTaskProgress("Opening File", (int)(progress * .5f));
                                            Application.DoEvents();
                                        }

                                        // The declaration's encoding is changed to utf-8 to match
                                        // the UTF-8 writer used for the temp file.
                                        string newLine = line.Replace("utf-16", "utf-8");
                                        newLine = newLine.Replace("BrightnessDistributionConfidence", "BrightnessDistributionConfidence");
                                        newLine = newLine.Replace("BrightnessGradientAngle", "BrightnessGradientAngle");

                                        //<Session>
                                        newLine = newLine.Replace("Session>", "Scan>");
                                        // The Session rename above matches "Session>", so it
                                        // covers both opening and closing tags. Here a filename
                                        // element holding only the file's name is rewritten to the
                                        // full path the user chose.
                                        newLine = newLine.Replace("<filename>" + currentFile.Name + "</filename>", "<filename>" + openProject.FileName + "</filename>");
                                        // ReadLine strips line endings, so CRLF is added back.
                                        newLine += "\r\n";

                                        // The line is encoded as UTF-16, converted to UTF-8 bytes
                                        // and decoded back to characters before the writer stores
                                        // it as UTF-8.
                                        sw.Write(Encoding.UTF8.GetChars(Encoding.Convert(Encoding.Unicode, Encoding.UTF8, Encoding.Unicode.GetBytes(newLine.ToCharArray()))));
                                    }
                                }
                                if (cancelOperation == false)
                                {
                                    // The writer and the stream are flushed and the stream is
                                    // closed, so the temp file is complete before it is reopened
                                    // for reading.
                                    sw.Flush();
                                    fs.Flush();
                                    fs.Close();
                                    GC.Collect();

                                    Program.SetAppTaskProgress("Opening File", 75);

                                    fs = new FileStream(tempFilename, FileMode.Open, FileAccess.Read);
                                    Project p = Project.DeserializeProject(fs);
                                    fs.Close();
                                    File.Delete(tempFilename);
                                    // As with the current format, the first tube and its first
                                    // scan are selected.
                                    p.CurrentTube = p.Tubes[0];
                                    p.CurrentScan = p.CurrentTube.Scans[0];

                                    AppEnvironment.CurrentProject = p;
                                    if (mnuShowTubePanel.Checked)
                                    {
                                        pnlTubeDetails.Visible = true;
                                    }
                                    this.loadProject(true);
                                }
                                else
                                {
                                    retry = true;
                                }
                            }
                            else
                            {
                                // Declining the slow-load warning sends the loop back to the file
                                // dialog.
                                cancelOperation = true;
                                retry = true;
                            }
                        }
                        else
                        {
                            Program.SetAppTaskProgress("Opening File", 25);
                            System.Windows.Forms.Application.DoEvents();

                            if ( projectType == 3)
                            {
                                // Current format: RootData.xml is decompressed into memory and
                                // rewound before deserializing, and the project's Filename is set
                                // to the opened path.
                                MemoryStream ms = CompressionUtil.DecompressFile("RootData.xml", openProject.FileName);
                                ms.Position = 0;
                                Program.SetAppTaskProgress("Opening File", 75);
                                System.Windows.Forms.Application.DoEvents();
                                Project p = Project.DeserializeProject(ms);
                                p.CurrentTube = p.Tubes[0];
                                p.CurrentScan = p.CurrentTube.Scans[0];

                                AppEnvironment.CurrentProject = p;
                                AppEnvironment.CurrentProject.Filename = openProject.FileName;

                                if (mnuShowTubePanel.Checked)
                                {
                                    pnlTubeDetails.Visible = true;
                                }
                                this.loadProject(true);

                            }
                            else
                            {
                                //Version 1 - import project...
                                string currentFilename = openProject.FileName;
                                // A file "plot.rsp" gets the backup "plot.backup.rsp". If that
                                // exists, each pass replaces the extension with the counter plus
                                // the old extension, giving "plot.backup.1.rsp" and then
                                // "plot.backup.1.2.rsp".
                                string projectFilename = Path.Combine(Path.GetDirectoryName(openProject.FileName), Path.ChangeExtension(Path.GetFileName(openProject.FileName), "backup.rsp"));
                                int index = 0;
                                while (File.Exists(projectFilename))
                                {
                                    index++;
                                    projectFilename = Path.ChangeExtension(projectFilename, index + Path.GetExtension(projectFilename));
                                }

                                // Declining leaves every file unchanged and returns to the file
                                // dialog.
                                if (MessageBox.Show("This project was created with an older version of RootSnap.  This project's file must be converted to the current version's file format.\n\nNote:\n 1) It may take several minutes to import this file.\n 2) A backup of the original file will be created in the same folder with the name '" + Path.GetFileName(projectFilename) + "'.\n\nAre you sure you want to continue?", "Open Project", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                {
                                    cancelOperation = true;
                                    retry = true;
                                }
                                else
                                {
                                    Program.SetAppTaskProgress("Converting file", 5);
                                    // The untouched original is copied to the backup name before
                                    // any other file work, so the catch below can restore it.
                                    File.Copy(openProject.FileName, projectFilename);

                                    // GetTempFileName creates an empty file, which is removed
                                    // before the original is copied to that path; all conversion
                                    // work then happens on this temp copy.
                                    string currentRSPFile = Path.GetTempFileName();
                                    string convertedRSPFile = openProject.FileName;
                                    File.Delete(currentRSPFile);
                                    File.Copy(convertedRSPFile, currentRSPFile, true);
                                    Program.SetAppTaskProgress("Converting file", 10);
                                    // From here on, openProject.FileName points at the temp copy,
                                    // so the project's Filename and the Save below target it.
                                    openProject.FileName = currentRSPFile;
                                    // RenameFile is given ".rsp" and "RootData.xml", and the
                                    // following DecompressFile reads the entry by the second name.
                                    CompressionUtil.RenameFile(".rsp", "RootData.xml", openProject.FileName);
                                    try
                                    {

                                        MemoryStream ms2 = CompressionUtil.DecompressFile("RootData.xml", openProject.FileName);
                                        ms2.Position = 0;

                                        Program.SetAppTaskProgress("Converting file", 15);
                                        // The deprecated model is read first and then mapped field
                                        // by field into the current one.
                                        RootSnap.Data.Deprecated.Project oldProject =
                                            RootSnap.Data.Deprecated.Project.DeserializeProject(ms2);

                                        Program.SetAppTaskProgress("Converting file", 20);
                                        //Convert to Version3

                                        var tempProject = new RootSnap.Data.Project();
                                        tempProject.RootStatusTypes.Clear();
                                        tempProject.RootStatusTypes.AddRange(oldProject.RootStatusTypes);
                                        tempProject.ID = oldProject.ID;
                                        // The first status type becomes the default, so the old
                                        // project must list at least one.
                                        tempProject.DefaultRootStatus = tempProject.RootStatusTypes[0];

                                        int numScans = 0;
                                        int i = 0;
                                        #region Mapping
                                        // Each old tube i becomes Tube(i), and each session k of
                                        // window j becomes Scan(j, k) in that tube, so windows are
                                        // flattened into the tube's scan list.
                                        foreach (RootSnap.Data.Deprecated.Tube t in oldProject.Tubes)
                                        {
                                            RootSnap.Data.Deprecated.Tube oldT = t;
                                            Tube projT = new Tube(i);
                                            projT.ID = oldT.ID;
                                            projT.Angle = oldT.Angle;
                                            int j = 0;
                                            foreach (RootSnap.Data.Deprecated.Window w in oldT.Windows)
                                            {
                                                RootSnap.Data.Deprecated.Window oldW = w;
                                                int k = 0;
                                                foreach (RootSnap.Data.Deprecated.Scan s in oldW.Sessions)
                                                {
                                                    RootSnap.Data.Deprecated.Scan oldS = s;
                                                    Scan projS = new Scan(j, k);
                                                    projS.Roots = oldS.Roots;
                                                    projS.RootsOffset = oldS.RootsOffset;
                                                    projS.ImageOffset = oldS.ImageOffset;
                                                    projS.ID = oldS.ID;
                                                    projS.Created = oldS.Created;
                                                    projS.User = oldS.User;
                                                    projS.Experiment = oldS.Experiment;
                                                    projS.Threshold = oldS.Threshold;
                                                    projS.SoilRootRatio = oldS.SoilRootRatio;
                                                    projS.Contrast = oldS.Contrast;
                                                    projS.Brightness = oldS.Brightness;
                                                    projS.Gamma = oldS.Gamma;
                                                    projS.DarkSoil = oldS.DarkSoil;
                                                    // CroppedArea is rebuilt from its left, top, right
                                                    // and bottom edges as the current CropData type.
                                                    projS.CroppedArea = new CropData(oldS.CroppedArea.Left, oldS.CroppedArea.Top, oldS.CroppedArea.Right, oldS.CroppedArea.Bottom);
                                                    projS.CroppedImagePhysicalSizeInMM = oldS.CroppedImagePhysicalSizeInMM;
                                                    projS.SourceImagePhysicalSizeInMM = oldS.SourceImagePhysicalSizeInMM;
                                                    projS.DPI = oldS.DPI;

                                                    projT.Scans.Add(projS);
                                                    // numScans sizes the progress steps of the loading
                                                    // pass below.
                                                    numScans++;
                                                    k++;
                                                }//scan

                                                j++;
                                            }//window
                                            tempProject.Tubes.Add(projT);
                                            i++;
                                        }
                                        #endregion Mapping

                                        // The converted project becomes current before the second
                                        // pass loads each scan.
                                        AppEnvironment.CurrentProject = tempProject;
                                        AppEnvironment.CurrentProject.Filename = openProject.FileName;
                                        tempProject.CurrentTube = tempProject.Tubes[0];
                                        tempProject.CurrentScan = tempProject.CurrentTube.Scans[0];

                                        // The 20 to 80 progress range is split evenly across
                                        // scans; with 4 scans the step is 15, giving 35, 50, 65
                                        // and 80.
                                        float progressStep = 60 / (float)numScans;
                                        float progress = 0;
                                        i = 0;
                                        foreach (RootSnap.Data.Deprecated.Tube t in oldProject.Tubes)
                                        {
                                            RootSnap.Data.Deprecated.Tube oldT = t;
                                            int j = 0;
                                            foreach (RootSnap.Data.Deprecated.Window w in oldT.Windows)
                                            {
                                                RootSnap.Data.Deprecated.Window oldW = w;
                                                int k = 0;
                                                foreach (RootSnap.Data.Deprecated.Scan s in oldW.Sessions)
                                                {
                                                    RootSnap.Data.Deprecated.Scan oldS = s;
                                                    progress++;
                                                    Program.SetAppTaskProgress("Converting file", (int)(20 + (progressStep * progress)));
                                                    // The second pass walks tubes, windows and sessions
                                                    // in the same order, so LoadScan(i, j, k) gets the
                                                    // indices used during mapping.
                                                    tempProject.LoadScan(i, j, k);
                                                    k++;
                                                }//scan

                                                j++;
                                            }//window
                                            i++;
                                        }
                                        Program.SetAppTaskProgress("Converting file", 90);
                                        // Selection is reset to the first tube and scan after
                                        // loading, and then the project is saved into the temp
                                        // copy.
                                        tempProject.CurrentTube = tempProject.Tubes[0];
                                        tempProject.CurrentScan = tempProject.CurrentTube.Scans[0];
                                        tempProject.Save();

                                        // The original path is replaced by the converted temp
                                        // copy, and the project's Filename moves back to that
                                        // original path.
                                        File.Delete(convertedRSPFile);
                                        //Copy current file back...
                                        File.Copy(currentRSPFile, convertedRSPFile);
                                        AppEnvironment.CurrentProject.Filename = convertedRSPFile;
                                        Program.SetAppTaskProgress("Converting file", 100);

                                        Program.SetAppTaskProgress("Opening File", 75);
                                        System.Windows.Forms.Application.DoEvents();

                                        // The tube panel is shown again only when its menu item is
                                        // checked.
                                        if (mnuShowTubePanel.Checked)
                                        {
                                            pnlTubeDetails.Visible = true;
                                        }
                                        this.loadProject(true);
                                    }
                                    catch (Exception ex)
                                    {
                                        //Revert... the original is put back from its backup
                                        //first, as it may already have been deleted.
                                        if (File.Exists(projectFilename))
                                        {
                                            File.Copy(projectFilename, convertedRSPFile, true);
                                            File.Delete(projectFilename);
                                        }
                                        throw ex;
                                    }
                                }
                            }
                        }
                        Program.SetAppTaskProgress("Opening File", 100);
                        this.Focus();
                        System.Windows.Forms.Application.DoEvents();
                    }
                }//while(retry)
            }
            catch (Exception ex)
            {
                // Any error during the open is rethrown, wrapped with the message "Error importing
                // project.", and the finally block then re-enables the UI.
                throw new Exception("Error importing project.", ex);
            }
            finally
            {
                pnlTubeDetails.Enabled = true;
                pnlImageDetails.Enabled = true;
                pnlPointDetails.Enabled = true;
                pnlRootDetails.Enabled = true;
                pnlToolbar.Enabled = true;
                mnuMainMenu.Enabled = true;
            }
            // Reached only when the open finishes without an early return or an exception.
            this.pnlToolbar.UpdateToolbar(true);
        }
    }
}
