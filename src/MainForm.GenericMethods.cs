/*
 * Handles the main window's menu commands for a root-imaging project: reloading the current scan,
 * saving, importing image files, exporting, and toggling edit, view, toolbar and panel state.
 * Project state is read and written through the static AppEnvironment.CurrentProject. Project's
 * static collections of unsaved thumbnail and original images are emptied after each completed
 * save, together with the ChangedSinceLastSave flag. Importing is refused while that flag is set
 * or unsaved originals remain, so an import from the File menu starts from a saved project.
 * Drop-down opening handlers recompute enablement, captions and check marks from the current
 * project, root and canvas just before a menu shows, and click handlers push changes back into the
 * canvas, toolbar and detail panels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using RootSnap.Data;

namespace RootSnap
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Reloads the selected tube, window and scan into the view, selects the first root that
        /// has any points, and refreshes the four detail panels and the tube's window list. With
        /// aClearUndo set, both undo and redo histories are emptied and their toolbar buttons
        /// disabled, so no entry can be replayed against the freshly loaded data.
        /// </summary>
        private void loadProject(bool aClearUndo)
        {
            if (aClearUndo)
            {
                undoStack.Entries.Clear();
                redoStack.Entries.Clear();
                pnlToolbar.toolbarModel.UndoEnabled = false;
                pnlToolbar.toolbarModel.RedoEnabled = false;
            }

            // The previous cursor is kept so it can be put back at the end; DoEvents just before
            // that lets queued paint messages run while the busy cursor is still showing.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.AppStarting;
            
            UpdateRootStatusList();

            // LoadScan is given the numbers of the current selection, so this reloads what is
            // already selected rather than moving to another tube, window or scan.
            RootSnap.Data.AppEnvironment.CurrentProject.LoadScan(RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber);
            UpdateSessionImage(true);
            // Only the first root with at least one point is selected, at its first point. If no
            // root has points, CurrentRoot and CurrentPoint keep whatever they held before.
            foreach (var root in Roots)
            {
                if (root.Points.Count > 0)
                {
                    CurrentRoot = root;
                    CurrentPoint = CurrentRoot.Points[0];
                    Program.MainForm.ShowAndSelectPoint(CurrentRoot, Program.MainForm.CurrentPoint, Program.MainForm.CurrentPoint);

                    break;
                }
            }

            // The panels are refreshed after the selection step so they show the root and point
            // just chosen.
            pnlTubeDetails.UpdatePanel();
            pnlImageDetails.UpdatePanel();
            pnlRootDetails.UpdatePanel();
            pnlPointDetails.UpdatePanel();
            pnlTubeDetails.UpdateWindows(true);

            Application.DoEvents();

            Cursor.Current = oldCursor;
        }


        /// <summary>
        /// A project whose Filename does not exist on disk, such as one never saved, is routed to
        /// Save As so the user picks a location. Otherwise it is saved in place, and clearing the
        /// unsaved image collections and the changed flag afterwards is what lets
        /// mnuFileImport_Click accept an import.
        /// </summary>
        private void mnuFile_Save_Click(object sender, EventArgs e)
        {
            if (!File.Exists(RootSnap.Data.AppEnvironment.CurrentProject.Filename))
            {
                this.mnuFile_SaveAs_Click(sender, e);
            }
            else
            {
                // Progress is reported as 5 before the save and 100 after it, with no steps in
                // between.
                Program.SetAppTaskProgress("Saving Project", 5);

                RootSnap.Data.AppEnvironment.CurrentProject.Save();
                UpdateSessionImage(true);
                RootSnap.Data.Project.UnsavedAdjustedThumbnailImages.Clear();
                RootSnap.Data.Project.UnsavedCroppedThumbnailImages.Clear();
                RootSnap.Data.Project.UnsavedOriginalImages.Clear();

                RootSnap.Data.AppEnvironment.CurrentProject.ChangedSinceLastSave = false;

                Program.SetAppTaskProgress("Saving Project", 100);
            }
        }

        /// <summary>
        /// Offers the current filename as the default. FilterIndex is one-based, so 2 preselects
        /// the compressed entry. Both entries use the same *.rsp pattern, so the entry chosen only
        /// decides the compression flag passed to Save, not the extension. Cancelling the dialog
        /// changes nothing.
        /// </summary>
        private void mnuFile_SaveAs_Click(object sender, EventArgs e)
        {
            saveProject.FileName = RootSnap.Data.AppEnvironment.CurrentProject.Filename;
            saveProject.Filter = "RootSnap Project File|*.rsp|Compressed RootSnap Project File|*.rsp";
            saveProject.FilterIndex = 2;

            if (saveProject.ShowDialog() == DialogResult.OK)
            {
                Program.SetAppTaskProgress("Saving Project", 5);

                // The existing file is copied to a new name first, overwriting any file already
                // there, and then saved over. This suggests Save updates the file in place. A file
                // kept under its own name is saved over as it is.
                if (File.Exists(RootSnap.Data.AppEnvironment.CurrentProject.Filename) && Path.GetFullPath(RootSnap.Data.AppEnvironment.CurrentProject.Filename) != Path.GetFullPath(saveProject.FileName))
                {
                    File.Copy(RootSnap.Data.AppEnvironment.CurrentProject.Filename, saveProject.FileName, true);
                }

                // Compression is on only when the second filter entry is selected as the dialog
                // closes.
                RootSnap.Data.AppEnvironment.CurrentProject.Save(saveProject.FileName, saveProject.FilterIndex == 2);
                UpdateSessionImage(true);
                RootSnap.Data.Project.UnsavedAdjustedThumbnailImages.Clear();
                RootSnap.Data.Project.UnsavedCroppedThumbnailImages.Clear();
                RootSnap.Data.Project.UnsavedOriginalImages.Clear();

                RootSnap.Data.AppEnvironment.CurrentProject.ChangedSinceLastSave = false;

                Program.SetAppTaskProgress("Saving Project", 100);
            }
        }

        /// <summary>
        /// Import is blocked while either the changed flag is set or original images are waiting to
        /// be saved; otherwise ICAP name parsing and multi-file selection are both switched on.
        /// </summary>
        private void mnuFileImport_Click(object sender, EventArgs e)
        {
            if ((RootSnap.Data.AppEnvironment.CurrentProject.ChangedSinceLastSave) || (RootSnap.Data.Project.UnsavedOriginalImages.Count > 0))
            {
                MessageBox.Show("You must save this project before importing additional images.", "RootSnap!");
            }
            else
            {
                this.ImportImages(true, true);
            }
        }

        /// <summary>
        /// Lets the user pick image files, then for each one works out a tube, window and scan
        /// number, clears cached data for that slot, loads the file there, resets its image
        /// adjustments and sets its physical size. Mouse input to RootCanvas is ignored from before
        /// the dialog until the end, and is restored whether the dialog was accepted or cancelled.
        /// </summary>
        public void ImportImages(bool aUseICAP, bool aMultiselect)
        {
            Program.MainForm.OpenFileDialog.Multiselect = aMultiselect;
            this.RootCanvas.IgnoreMouse = true;
            if (Program.MainForm.OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                #region setup the import dialog

                Program.SetAppTaskProgress("Importing Images", 10);

                // Integer division: 4 files give 22, so progress goes 10, 32, 54, 76 and then 100
                // after the loop. With more than 90 files the increment is 0 and progress stays at
                // 10 until the end.
                int progressIncrement = 90 / Program.MainForm.OpenFileDialog.FileNames.Length; //10% for the description above, 90% for the import progress

                // window is the running window number for multi-file plain imports; a current
                // WindowNumber of -1 is treated as 0 so the first file goes to window 0.
                int window = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber;
                if (window == -1)
                {
                    window = 0;
                }

                // The starting selection is captured before the loop because LoadScan and the ICAP
                // branch further down change the current tube and scan while files are processed.
                int originalWindow = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber;
                int originalScan = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber;
                int originalTube = RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber;

                #endregion

                #region do the imports

                for (int i = 0; i < Program.MainForm.OpenFileDialog.FileNames.Length; i++)
                {
                    #region setup the import session values

                    string tmpFilename = Program.MainForm.OpenFileDialog.FileNames[i];
                    FileInfo tmpFileInfo = new FileInfo(tmpFilename);
                    // Only a name that splits on underscores into exactly seven parts is tried as
                    // ICAP or WinRhizo; any other count, such as a project part that itself holds
                    // an underscore, takes the plain route.
                    string[] filenameParts = tmpFileInfo.Name.Split('_'); //ICAP file name parsing
                    // Defaults are zero numbers, empty experiment and user, and the current time;
                    // each branch below overwrites what it can work out.
                    Scan s = null;
                    int tube = 0;
                    int win = 0;
                    int sesh = 0;
                    string experiment = "";
                    string user = "";
                    DateTime date = DateTime.Now;

                    #endregion

                    //is this image named anything special - if not just put it onto the screen
                    if ((filenameParts.Length != 7) || (!aUseICAP))
                    {
                        #region the image is simply named xxx.jpg

                        s = new Scan();

                        // Plain imports keep the current scan number and take the file's
                        // last-write time as the scan date.
                        s.ScanNumber = originalScan;
                        date = tmpFileInfo.LastWriteTime;
                        s.Created = date;

                        // With several files, each one goes to the next window in turn: a current
                        // window of 3 and three files give windows 3, 4 and 5. tube is set one
                        // above the original so that tube - 1 later lands on the current tube.
                        if (Program.MainForm.OpenFileDialog.FileNames.Length > 1) //one or more, new window numbers
                        {
                            s.WindowNumber = window;
                            win = s.WindowNumber;
                            tube = originalTube + 1;
                            sesh = s.ScanNumber + 1;

                            window++;
                        }
                        else //single file so should replace the current image
                        {
                            // A single file lands on the current window and replaces its image;
                            // originalWindow is used as it stands here, so -1 is not mapped to 0
                            // as in the multi-file case.
                            s.WindowNumber = originalWindow;
                            win = s.WindowNumber;
                            tube = originalTube + 1;
                            sesh = s.ScanNumber;
                        }

                        #endregion
                    }
                    else
                    {
                        #region the image is an ICAP shaped file

                        // The two formats differ in where the T and L parts sit: ICAP has them in
                        // parts 1 and 2, WinRhizo in parts 2 and 3. Part 2 cannot start with both
                        // T and L, so at most one flag is true; a name matching neither reaches
                        // the last else.
                        bool icapFormatSatisfied = filenameParts[1].StartsWith("T") && filenameParts[2].StartsWith("L");
                        bool winrhizoFormatSatisfied = filenameParts[2].StartsWith("T") && filenameParts[3].StartsWith("L");

                        if (icapFormatSatisfied)
                        {
                            try
                            {
                                // For the example name in the error text below, this gives tube 1,
                                // window 2, session 11, experiment PROJECTX and user BMS, the text
                                // before the first dot of the last part. These numbers are
                                // one-based and are reduced by one when the scan is built.
                                tube = int.Parse(filenameParts[1].Replace("T", "").Replace("t", ""));
                                win = int.Parse(filenameParts[2].Replace("L", "").Replace("l", ""));
                                sesh = int.Parse(filenameParts[5]);

                                experiment = filenameParts[0];
                                user = filenameParts[6].Substring(0, filenameParts[6].IndexOf('.'));

                                bool parseError = false;
                                //try to get a proper date from the file name, if that fails use the current date/time
                                if (!DateTime.TryParseExact(filenameParts[3] + " " + filenameParts[4], "dd.MM.yy hhmmsstt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                {
                                    if (!DateTime.TryParseExact(filenameParts[3] + " " + filenameParts[4], "dd.MM.yy hhmmss tt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                    {
                                        if (!DateTime.TryParseExact(filenameParts[3] + " " + filenameParts[4], "dd.MM.yy hhmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                        {
                                            if (!DateTime.TryParseExact(filenameParts[3] + " " + filenameParts[4], "dd.MM.yy HHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                            {
                                                parseError = true;
                                            }
                                        }
                                    }
                                }

                                if (parseError)
                                {
                                    date = DateTime.Now;
                                }
                            }
                            catch
                            {
                                MessageBox.Show("Error parsing user initials from ICAP file name.\n\nThe correct ICAP syntax is...\n [project]_T[tube]_L[window]_[date]_[time]_[session]_[user].[extension]\n\nFor example a file could be named: PROJECTX_T001_L002_20.06.08_045021PM_011_BMS.JPG", "Error parsing ICAP filename");
                                // On a parse failure the image goes one tube, window and session
                                // past the current selection: these numbers are one-based, so the
                                // current ones + 2. Any experiment and user already read before
                                // the failure are kept.
                                tube = RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber + 2;
                                win = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber + 2;
                                sesh = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber + 2;
                            }
                        }
                        else if (winrhizoFormatSatisfied)
                        {
                            try
                            {
                                // For the example name in the error text below, session 11 comes
                                // from part 0, experiment PROJECTX from part 1, tube 1 and window
                                // 2 from parts 2 and 3, and user BMS from the last part.
                                tube = int.Parse(filenameParts[2].Replace("T", "").Replace("t", ""));
                                win = int.Parse(filenameParts[3].Replace("L", "").Replace("l", ""));
                                sesh = int.Parse(filenameParts[0]);

                                experiment = filenameParts[1];
                                user = filenameParts[6].Substring(0, filenameParts[6].IndexOf('.'));

                                bool parseError = false;
                                //try to get a proper date from the file name, if that fails use the current date/time
                                //try a few combinations to determine if the date is a combination or a date only
                                if (!DateTime.TryParseExact(filenameParts[4] + " " + filenameParts[5], "dd.MM.yy hhmmsstt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                {
                                    if (!DateTime.TryParseExact(filenameParts[4] + " " + filenameParts[5], "dd.MM.yy hhmmss tt", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                    {
                                        if (!DateTime.TryParseExact(filenameParts[4] + " " + filenameParts[5], "dd.MM.yy hhmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                        {
                                            if (!DateTime.TryParseExact(filenameParts[4] + " " + filenameParts[5], "dd.MM.yy HHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                            {
                                                if (!DateTime.TryParseExact(filenameParts[4] + " " + filenameParts[5], "ddMMyyyy HHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                                {
                                                    if (!DateTime.TryParseExact(filenameParts[4], "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out date))
                                                    {
                                                        parseError = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (parseError)
                                {
                                    date = DateTime.Now;
                                }
                            }
                            catch
                            {
                                MessageBox.Show("Error parsing user initials from WinRhizo file name.\n\nThe correct WinRhizo syntax is...\n [session]_[project]_T[tube]_L[window]_[date]_[time]_[user].[extension]\n\nFor example a file could be named: 011_PROJECTX_T001_L002_20.06.08_045021PM_BMS.JPG", "Error parsing WinRhizo filename");
                                tube = RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber + 2;
                                win = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber + 2;
                                sesh = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber + 2;
                            }
                        }
                        else
                        {
                            // A seven-part name matching neither format gets the same placement as
                            // a parse failure, with empty experiment and user and the current
                            // time.
                            tube = RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber + 2;
                            win = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber + 2;
                            sesh = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber + 2;
                        }

                        // Converts to zero-based numbers: from the ICAP example, window 2 and
                        // session 11 become WindowNumber 1 and ScanNumber 10.
                        s = new Scan();
                        s.WindowNumber = win - 1;
                        s.ScanNumber = sesh - 1;
                        #endregion
                    }

                    #region generic file settings

                    // These values go on the temporary scan s, which DeleteScanCache receives
                    // below when no scan exists yet at the target slot.
                    s.Brightness = 1.0f;
                    s.Contrast = 1.0f;
                    s.Gamma = 1.0f;
                    s.Experiment = experiment;
                    s.User = user;
                    s.Created = date;
                    s.Rotation = 0;
                    s.FlipX = false;
                    s.FlipY = false;
                    s.SourceImagePhysicalSizeInMM = SizeF.Empty;
                    s.SoilRootRatio = 0;
                    s.CroppedArea = new CropData();
                    s.ImageOffset = new PointF(0,0);

                    #endregion

                    // The erase question is asked only when the current scan already has roots and
                    // the new image targets the same window and scan numbers; the tube number is
                    // not compared. Answering No keeps the existing roots.
                    if ((RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.Roots.Count > 0) && (RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber == s.ScanNumber) && (RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber == s.WindowNumber))
                    {
                        if (MessageBox.Show("Would you like to erase the existing root mappings in this session?", "RootSnap!", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            s.Roots.Clear();
                            RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.Roots.Clear();
                        }
                    }
                    else
                    {
                        s.Roots.Clear();
                    }

                    //clear cached image data - don't want stale data hanging around, e.g. they may be opening a new image
                    //for an existing window or one they've opened and saved previously so we wipe the decks
                    RootSnap.Data.AppEnvironment.CurrentProject.DeleteScanCache(RootSnap.Data.AppEnvironment.CurrentProject.GetScan(tube - 1, s.ScanNumber, s.WindowNumber) ?? s, true);
                    RootSnap.Data.AppEnvironment.CurrentProject.LoadScan(tube - 1, s.WindowNumber, s.ScanNumber, tmpFilename);

                    //copy the new source image into the session fields - resolution from the source image has already been calculated
                    s = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan;
                    // The adjustments are set again here because the earlier ones went on the
                    // temporary s; these go on the scan that LoadScan left as CurrentScan.
                    s.Brightness = 1.0f;
                    s.Contrast = 1.0f;
                    s.Gamma = 1.0f;
                    s.Experiment = experiment;
                    s.User = user;
                    s.Created = date;
                    s.Rotation = 0;
                    s.FlipX = false;
                    s.FlipY = false;
                    s.SourceImagePhysicalSizeInMM = SizeF.Empty;
                    s.SoilRootRatio = 0;
                    s.CroppedArea = new CropData();
                    s.ImageOffset = new PointF(0, 0);

                    // Width over height rounded to two decimals decides the physical size. A 1120
                    // by 1000 pixel image gives exactly 1.12 and takes the default size through
                    // AdjustSize; 1024 by 768 gives 1.33 and is sized from each axis's pixel count
                    // and resolution instead.
                    float ratio = (float)Math.Round((float)s.AdjustedImage.Width / (float)s.AdjustedImage.Height, 2);
                    if (ratio == 1.12f)
                    {
                        RootSnap.Data.Scan.AdjustSize(s, RootSnap.Data.Scan.DefaultPhysicalSize);//set scan with default size
                    }
                    else
                    {
                        s.CroppedImagePhysicalSizeInMM = new SizeF(RootSnap.Utilities.GraphicsUtil.PixelsToMM(s.AdjustedImage.Width, s.AdjustedImage.HorizontalResolution), RootSnap.Utilities.GraphicsUtil.PixelsToMM(s.AdjustedImage.Height, s.AdjustedImage.VerticalResolution));
                    }
                    
                    // The loaded scan's zero-based numbers, and tube less one, are compared with the
                    // original selection. Only an image that lands on the original selection resets zoom and
                    // view position and redraws. The view offset skips past whichever side panels
                    // are visible.
                    if ((s.WindowNumber == originalWindow) && (s.ScanNumber == originalScan) && (tube - 1 == originalTube))
                    {
                        s.LastRootCanvasZoom = 1.0;
                        s.LastRootCanvasLocation = new PointF((this.pnlTubeDetails.Visible ? this.pnlTubeDetails.Width : 0) + (this.pnlImageDetails.Visible ? this.pnlImageDetails.Width : 0), 0);
                        UpdateSessionImage(true); //don't do for those outside the current selection on a window,scan basis
                        Program.MainForm.pnlToolbar.UpdateToolbar();
                    }
                    else
                    {
                        // An ICAP or WinRhizo named file that lands outside the original selection
                        // writes its zero-based tube, window and scan numbers onto the current
                        // tube and scan. Plain-named files skip this.
                        if ((filenameParts.Length == 7) && (aUseICAP))
                        {
                            RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber = tube - 1;
                            RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber = win - 1;
                            RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber = sesh - 1;
                        }
                    }

                    // After file i the reported value is 10 + increment * i, so the last file
                    // reports below 100 and the final 100 is sent after the loop.
                    Program.SetAppTaskProgress("Importing Images", 10 + (progressIncrement * i));
                }

                #endregion

                // The view, tube window list and two panels are refreshed once after all files,
                // and IsImportingImages is set only when files were actually imported.
                UpdateSessionImage(false);
                pnlTubeDetails.UpdateWindows(true);
                IsImportingImages = true;

                pnlTubeDetails.UpdatePanel();
                pnlImageDetails.UpdatePanel();

                Program.SetAppTaskProgress("Importing Images", 100);

                Application.DoEvents();
            }

            // Reached on both the accepted and the cancelled path of the file dialog.
            this.RootCanvas.IgnoreMouse = false;
        }

        /// <summary>
        /// The ExportData dialog performs the export, and OK means it finished. The follow-up
        /// question mentions the image folder only when an images file name was recorded.
        /// </summary>
        private void exportProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportData exportData = new ExportData();
            exportData.StartPosition = FormStartPosition.CenterScreen;
            if (exportData.ShowDialog() == DialogResult.OK)
            {
                DialogResult result = DialogResult.None;


                if (exportData.exportedImagesFileName.Length > 0)
                {
                    result = MessageBox.Show(this, "Data Export Complete!\r\n\r\nWould you like to open the export file and folder containing exported images?\r\n", "RootSnap", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    result = MessageBox.Show(this, "Data Export Complete!\r\n\r\nWould you like to open the export file?\r\n", "RootSnap", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                }

                if (result == DialogResult.Yes)
                {
                    try
                    {
                        // With images, the folder holding the data file is opened and then the
                        // data file itself; without images, only the data file. Any exception from
                        // opening is swallowed and nothing is shown.
                        if (exportData.exportedImagesFileName.Length > 0)
                        {
                            Utilities.AppUtil.OpenFile(Path.GetDirectoryName(exportData.exportedDataFileName));
                            Utilities.AppUtil.OpenFile(exportData.exportedDataFileName);
                        }
                        else
                        {
                            Utilities.AppUtil.OpenFile(exportData.exportedDataFileName);


                        }
                    }
                    catch (Exception) { ; }
                }
            }
        }

        private void mnuFile_Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Recomputes the Edit menu from current state each time it opens. Migrating roots is
        /// enabled only when the current scan number is above 0, that is, when the current scan is
        /// not the first.
        /// </summary>
        private void tsEdit_DropDownOpening(object sender, EventArgs e)
        {
            mnuMigrateRoots.Enabled = Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber > 0;

            undoToolStripMenuItem.Enabled = this.undoStack.Entries.Count > 0;
            redoToolStripMenuItem.Enabled = this.redoStack.Entries.Count > 0;
            tsView.DropDown.Close();

            // The angle box is disabled with no current tube. The angle is shown with up to two
            // decimals, so 45.678 appears as "45.68°" and 45 as "45°"; setting Text raises
            // cboTubeAngle_TextChanged, which parses it back, so the stored angle becomes 45.68.
            cboTubeAngle.Enabled = !(Data.AppEnvironment.CurrentProject.CurrentTube == null);
            // Setting this text raises txtDefaultRootStatus_TextChanged, which writes the same
            // value back to the project.
            txtDefaultRootStatus.Text = Data.AppEnvironment.CurrentProject.DefaultRootStatus;

            if (cboTubeAngle.Enabled)
            {
                cboTubeAngle.Text = Data.AppEnvironment.CurrentProject.CurrentTube.Angle.ToString("0.##") + "°";
            }

            if (CurrentRoot != null)
            {
                tsEdit1.Visible = true;

                //set the text of the menu item
                if (CurrentRoot.Points.All(x => Data.Root.HasPointLock(x, CurrentRoot)))
                {
                    mnuEditDeleteCurrentRoot.Visible = false;
                    mnuEditLockCurrentRoot.Text = "Unlock Current Root";
                }
                else
                {
                    mnuEditDeleteCurrentRoot.Visible = true;
                    mnuEditLockCurrentRoot.Text = "Lock Current Root";
                }

                mnuEditLockCurrentRoot.Visible = true;
            }
            else
            {
                tsEdit1.Visible = false;

                mnuEditDeleteCurrentRoot.Visible = false;
                mnuEditLockCurrentRoot.Visible = false;
            }
        }

        /// <summary>
        /// The direction comes from the menu caption set when the Edit menu opened: a caption
        /// containing "unlock" in any case unlocks every point, any other caption locks them.
        /// </summary>
        private void mnuEditLockCurrentRoot_Click(object sender, EventArgs e)
        {
            if (CurrentRoot == null)
            {
                return;
            }

            // A fresh CurrentActionID is taken before the calls, so all of them share one id, and
            // again after, so later actions do not share it.
            this.CurrentActionID = Guid.NewGuid();

            // The loop runs over a copy, so it does not depend on CurrentRoot.Points staying
            // unchanged during the SetPointLock calls.
            List<PointF> points = new List<PointF>(CurrentRoot.Points);

            foreach (PointF point in points)
            {
                Root.SetPointLock(point, CurrentRoot, false, mnuEditLockCurrentRoot.Text.ToLower().Contains("unlock") ? false : true);
            }

            this.CurrentActionID = Guid.NewGuid();
            this.pnlRootDetails.UpdatePanel();
            this.pnlPointDetails.UpdatePanel();
            this.pnlImageDetails.UpdatePanel();
            this.RootCanvas.Invalidate();
        }

        /// <summary>
        /// An undo entry is recorded before removal, holding the original root and a clone with the
        /// same Parent but no points or point data. CurrentActionID is renewed before the entry and
        /// again before removal, so the two steps carry different ids.
        /// </summary>
        private void mnuEditDeleteCurrentRoot_Click(object sender, EventArgs e)
        {
            if (CurrentRoot == null)
            {
                return;
            }

            this.CurrentActionID = Guid.NewGuid();

            Root r = (Root)CurrentRoot.Clone();
            r.Parent = CurrentRoot.Parent;
            r.Points.Clear();
            r.PointData.Clear();
            List<Root> orRoots = new List<Root>();
            orRoots.Add(CurrentRoot);
            List<Root> newRoots = new List<Root>();
            newRoots.Add(r);

            Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.DeletePoint, new DeletePointUndoArgs(orRoots, newRoots)));

            this.CurrentActionID = Guid.NewGuid();
            Root.RemoveRoot(Roots, CurrentRoot);

            // References to the deleted root are cleared on the form and both detail panels so no
            // panel keeps showing it, and the find-roots toolbar status is set to false.
            this.CurrentRoot = null;
            pnlPointDetails.CurrentRoot = null;
            pnlRootDetails.CurrentRoot = null;
            pnlToolbar.SetStatus_btnFindRoots(false);

            this.pnlRootDetails.UpdatePanel();
            this.pnlPointDetails.UpdatePanel();
            this.pnlImageDetails.UpdatePanel();
            this.RootCanvas.Invalidate();
        }

        /// <summary>
        /// The degree sign is stripped and the rest parsed with the current culture. Only 0 to 90
        /// inclusive is stored; 91, -5 or text that does not parse leaves the angle unchanged
        /// without any message. Root details are refreshed only while that panel is visible.
        /// </summary>
        private void cboTubeAngle_TextChanged(object sender, EventArgs e)
        {
            string angleText = cboTubeAngle.Text.Replace("°", "");
            float angle = 0;

            if (float.TryParse(angleText, out angle))
            {
                if ((angle >= 0) && (angle <= 90))
                {
                    Data.AppEnvironment.CurrentProject.CurrentTube.Angle = angle;

                    if (pnlRootDetails.Visible)
                    {
                        pnlRootDetails.RefreshRootDetails();
                    }
                }
            }
        }

        /// <summary>
        /// Zooming uses factors 0.9 and 1.1, which are not inverses: zooming in and then out from
        /// 1.0 gives 0.99.
        /// </summary>
        private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RootCanvas.Zoom = RootCanvas.Zoom * 0.9;
            this.RootCanvas.Invalidate();
        }

        private void zoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RootCanvas.Zoom = RootCanvas.Zoom * 1.1;
            this.RootCanvas.Invalidate();
        }

        /// <summary>
        /// The large-icon and label items are enabled only while the toolbar is visible, the same
        /// rule showToolbarToolStripMenuItem_Click applies. Navigation and zoom items are disabled
        /// while the current scan has no adjusted image.
        /// </summary>
        private void tsView_DropDownOpening(object sender, EventArgs e)
        {
            if (pnlToolbar.Visible)
            {
                mnuShowLargeIcons.Enabled = true;
                mnuIconLabels.Enabled = true;
            }
            else
            {
                mnuShowLargeIcons.Enabled = false;
                mnuIconLabels.Enabled = false;

            }

            if (Data.AppEnvironment.CurrentProject.CurrentScan.AdjustedImage == null)
            {
                mnuNavigationWindow.Enabled = false;
                mnuNavigationWindow.DropDown.Enabled = false;
                mnuViewZoom.Enabled = false;
                mnuViewZoom.DropDown.Enabled = false;
            }
            else
            {
                mnuNavigationWindow.Enabled = true;
                mnuNavigationWindow.DropDown.Enabled = true;
                mnuViewZoom.Enabled = true;
                mnuViewZoom.DropDown.Enabled = true;
            }
        }

        /// <summary>
        /// The check marks are copied from the canvas each time this drop-down opens, so they show
        /// the canvas's current settings.
        /// </summary>
        private void DropDown_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.mnuNavWindowVisible.Checked = this.RootCanvas.ShowNavWindow;
            this.mnuNavWindowShowGrid.Checked = this.RootCanvas.ShowGrid;
            this.mnuNavWindowSnapToGrid.Checked = this.RootCanvas.SnapToGrid;
        }

        private void mnuView_ShowNavigationBar_Click(object sender, EventArgs e)
        {
            // The new check state is the negation of the canvas setting rather than of the item's
            // own check, so item and canvas agree after the click even if the check was out of
            // date. Invalidate followed by Refresh repaints at once.
            this.mnuNavWindowVisible.Checked = !this.RootCanvas.ShowNavWindow;
            this.RootCanvas.ShowNavWindow = this.mnuNavWindowVisible.Checked;
            this.RootCanvas.Invalidate();
            this.RootCanvas.Refresh();
        }

        private void mnuView_SnapToGrid_Click(object sender, EventArgs e)
        {
            this.mnuNavWindowSnapToGrid.Checked = !this.RootCanvas.SnapToGrid;
            this.RootCanvas.SnapToGrid = this.mnuNavWindowSnapToGrid.Checked;
            this.RootCanvas.Invalidate();
            this.RootCanvas.Refresh();
        }

        private void mnuView_ShowNavigationGrid_Click(object sender, EventArgs e)
        {
            this.mnuNavWindowShowGrid.Checked = !this.RootCanvas.ShowGrid;
            this.RootCanvas.ShowGrid = this.mnuNavWindowShowGrid.Checked;
            this.RootCanvas.Invalidate();
            this.RootCanvas.Refresh();
        }

        private void mnuView_ZoomValue_Click(object sender, EventArgs e)
        {
            // The clicked item's caption, with its percent sign removed, is divided by 100: "150%"
            // gives a zoom of 1.5.
            this.RootCanvas.Zoom = double.Parse(sender.ToString().Replace("%","")) / 100;
        }

        private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Cancelling the close when an item is clicked keeps the drop-down open so several
            // toggles can be made in one visit; any other close reason, such as clicking outside,
            // closes it as usual.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }
        #region PANEL META STUFF

        private void mnuShowPointDetails_Click(object sender, EventArgs e)
        {
            SetPointPanelVisibility(!mnuShowPointDetails.Checked);
        }

        /// <summary>
        /// Showing brings the point panel to front, expands it and refreshes its content before it
        /// becomes visible; hiding only clears Visible. In both cases the nav window location is
        /// recomputed and the canvas repainted.
        /// </summary>
        public void SetPointPanelVisibility(bool aVisible)
        {
            mnuShowPointDetails.Checked = aVisible;

            if (mnuShowPointDetails.Checked)
            {
                pnlPointDetails.BringToFront();
                pnlPointDetails.ExpandPanel();

                pnlPointDetails.UpdatePanel();

                pnlPointDetails.Visible = true;
            }
            else
            {
                pnlPointDetails.Visible = false;
            }

            UpdateRootCanvasNavWindowLocation();

            Program.MainForm.RootCanvas.Invalidate();
        }

        private void pnlPointDetails_Resize(object sender, EventArgs e)
        {
            this.RootCanvas.Invalidate();
        }

        private void mnuShowRootDetails_Click(object sender, EventArgs e)
        {
            SetRootPanelVisibility(!mnuShowRootDetails.Checked);
        }

        /// <summary>
        /// Showing expands the root panel and refreshes it after it becomes visible; hiding
        /// collapses it before hiding. The nav window location is recomputed and the canvas
        /// repainted afterwards.
        /// </summary>
        public void SetRootPanelVisibility(bool aVisible)
        {
            mnuShowRootDetails.Checked = aVisible;

            if (mnuShowRootDetails.Checked)
            {
                pnlPointDetails.BringToFront();
                pnlRootDetails.ExpandPanel();

                pnlRootDetails.Visible = true;

                pnlRootDetails.UpdatePanel();
            }
            else
            {
                pnlRootDetails.CollapsePanel();
                pnlRootDetails.Visible = false;
            }

            UpdateRootCanvasNavWindowLocation();

            Program.MainForm.RootCanvas.Invalidate();
        }

        private void pnlRootDetails_Resize(object sender, EventArgs e)
        {
            this.RootCanvas.Invalidate();
        }

        private void mnuShowImagePanel_Click(object sender, EventArgs e)
        {
            SetImagePanelVisibility(!mnuShowImagePanel.Checked);
        }

        /// <summary>
        /// Showing refreshes and expands the image panel before making it visible; hiding collapses
        /// it first. Unlike the point and root panels, this does not recompute the nav window
        /// location or repaint the canvas.
        /// </summary>
        public void SetImagePanelVisibility(bool aVisible)
        {
            mnuShowImagePanel.Checked = aVisible;

            if (mnuShowImagePanel.Checked)
            {
                pnlImageDetails.UpdatePanel();

                pnlImageDetails.ExpandPanel();

                pnlImageDetails.BringToFront();
                pnlImageDetails.Visible = true;
            }
            else
            {
                pnlImageDetails.CollapsePanel();
                pnlImageDetails.Visible = false;
            }
        }

        private void mnuShowTubePanel_Click(object sender, EventArgs e)
        {
            SetTubePanelVisibility(!mnuShowTubePanel.Checked);
        }

        /// <summary>
        /// Only Visible changes for the tube panel; its width, with the image panel's, sets the
        /// view offset used after an import onto the current selection.
        /// </summary>
        public void SetTubePanelVisibility(bool aVisible)
        {
            mnuShowTubePanel.Checked = aVisible;

            if (mnuShowTubePanel.Checked)
            {
                pnlImageDetails.BringToFront();
                pnlTubeDetails.Visible = true;
            }
            else
            {
                pnlTubeDetails.Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// toolbarShouldBeVisible keeps the user's choice separately from the panel's Visible
        /// property. Icon size and label items follow the same enabled rule as in
        /// tsView_DropDownOpening.
        /// </summary>
        private void showToolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showToolbarToolStripMenuItem.Checked = !showToolbarToolStripMenuItem.Checked;
            pnlToolbar.Visible = showToolbarToolStripMenuItem.Checked;
            this.toolbarShouldBeVisible = pnlToolbar.Visible;
            if (pnlToolbar.Visible)
            {
                mnuShowLargeIcons.Enabled = true;
                mnuIconLabels.Enabled = true;
            }
            else
            {
                mnuShowLargeIcons.Enabled = false;
                mnuIconLabels.Enabled = false;

            }
        }

        private void mnuIconLabels_Click(object sender, EventArgs e)
        {
            // The label choice is stored in the toolbar model, and UpdateToolbar is called so the
            // toolbar shows it.
            mnuIconLabels.Checked = !mnuIconLabels.Checked;
            pnlToolbar.toolbarModel.ShowIconTitles = mnuIconLabels.Checked;
            pnlToolbar.UpdateToolbar();
        }

        private void mnuShowLargeIcons_Click(object sender, EventArgs e)
        {
            mnuShowLargeIcons.Checked = !mnuShowLargeIcons.Checked;
            if (mnuShowLargeIcons.Checked)
            {
                pnlToolbar.ShowLargeIcons();
            }
            else
            {
                pnlToolbar.ShowSmallIcons();
            }
        }

        #region HELP

        private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The View drop-down is closed explicitly when Help opens, as it is when Edit opens.
            tsView.DropDown.Close();
        }

        private void releaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ReleaseNotes.txt is looked for in the application's startup folder.
            Utilities.AppUtil.OpenFile(Path.Combine(Application.StartupPath, "ReleaseNotes.txt"));
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The About dialog is kept in Program.splashDialog, switched to about mode and shown
            // modally.
            Program.splashDialog = new RootSnap.UI.About();

            Program.splashDialog.SetupAboutMode();

            Program.splashDialog.ShowDialog();

        }

        #endregion

        private void GenericMenuItem_DropDownClosed(object sender, EventArgs e)
        {
            // Repaints the canvas when a menu wired to this handler closes.
            this.RootCanvas.Invalidate();
        }

        private void txtDefaultRootStatus_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke writes straight to the project's DefaultRootStatus.
            RootSnap.Data.AppEnvironment.CurrentProject.DefaultRootStatus = this.txtDefaultRootStatus.Text;
        }

        /// <summary>
        /// Coordinates are truncated to whole pixels, so (10.7, 3.2) reads pixel (10, 3). The pixel
        /// comes from GradientDistribution's static SourceImage and is converted from RGB to
        /// CIELab.
        /// </summary>
        private Utilities.Colorimetry.CIELab GetColorAtPointOnImage(PointF aPoint)
        {
            return Utilities.Colorimetry.ColorSpaceHelper.RGBtoLab(Utilities.RootDetection.GradientDistribution.GradientDistribution.SourceImage.GetPixel((int)aPoint.X, (int)aPoint.Y));
        }

        /// <summary>
        /// The int cast truncates toward zero rather than rounding: (2.9, -1.5) becomes (2, -1).
        /// </summary>
        private Point GetPointFromPointF(PointF aPoint)
        {
            return new Point((int)aPoint.X, (int)aPoint.Y);
        }

        /// <summary>
        /// Runs growth detection root by root; a null list does nothing. abortDetectingGrowth is
        /// checked after each root, so the root in progress finishes before the loop stops. The
        /// flag is only read here, never reset.
        /// </summary>
        public void DetectGrowth(List<Data.Root> aRoots, bool aReverse)
        {
            if (aRoots != null)
            {
                foreach (var root in aRoots)
                {
                    this.DetectGrowth(root, aReverse);

                    if (this.abortDetectingGrowth)
                    {
                        break;
                    }
                }
            }
        }
    }
}
