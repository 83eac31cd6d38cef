/*
 * Draws the root-tracing overlay for the current scan, and rebinds the canvas when the session
 * changes. visibleCanvas_Paint paints roots from earlier scans of the same window, then the
 * current Roots, then the tool feedback circles and the ruler, all shifted by the scan's
 * RootsOffset. UpdateSessionImage resets the panels, zoom, background image and detection source
 * image from AppEnvironment.CurrentProject.CurrentScan, reporting progress as it goes.
 * UpdateRootStatusList gathers every status string used across all tubes and scans. FindRoots runs
 * growth detection on the selected root's whole tree while the toolbar shows the FindPoints tool.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using RootSnap.Data;
using RootSnap.Utilities;
using RootSnap.Utilities.RootDetection;
using RootSnap.Utilities.RootDetection.GradientDistribution;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using System.Linq;
using System.Security.Permissions;
using RootSnap.Controls;
using System.Runtime.InteropServices;
using RootSnap.Dialogs;
#pragma warning disable 0612 

namespace RootSnap
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Each drawing step reads form state set by the mouse and toolbar handlers, such as the
        /// toolbar model, the mouse fields and RootCanvas.Zoom. Nothing but the final Flush happens
        /// unless the toolbar's ShowRoots is on.
        /// </summary>
        private void visibleCanvas_Paint(object sender, PaintEventArgs e)
        {
            #region Cached Vars
            // Each brush and the pen is created only when its overlay is actually drawn during
            // this call.
            Brush brushDynamicInsertPoint = null;
            Brush brushPossibleInsertPoint = null;
            Brush brushDeletePoint = null;
            Brush brushLockPoints = null;

            Pen penRuler = null;
            #endregion

            if (pnlToolbar.toolbarModel.ShowRoots)
            {
                if (RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.RootsOffset != PointF.Empty)
                {
                    // The translation stays on the Graphics for the rest of this call, so previous
                    // roots, current roots, tool circles and the ruler are all shifted by
                    // RootsOffset.
                    e.Graphics.TranslateTransform(RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.RootsOffset.X, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.RootsOffset.Y);
                }

                if (mnuShowPreviousRoots.Checked)
                {
                    if (RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber > 0)
                    {
                        // Each pass draws one earlier scan i of the current window, newest first; a
                        // session the window lacks is skipped.
                        for (int i = RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.ScanNumber - 1; i > -1; i--)
                        {
                            // The earlier scan is looked up by the current tube number, scan index
                            // i and the current window number.
                            Scan s = RootSnap.Data.AppEnvironment.CurrentProject.GetScan(RootSnap.Data.AppEnvironment.CurrentProject.CurrentTube.TubeNumber, i, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.WindowNumber);
                            if (s == null) continue;
                            foreach (Root r in s.Roots)
                            {
                                DrawRoot(e.Graphics, r, s);
                            }
                        }
                    }
                }
                // Current roots are drawn after the earlier scans so they paint on top; they are
                // passed with a null scan, unlike the earlier ones.
                foreach (Root r in Roots)
                {
                    DrawRoot(e.Graphics, r, null);
                }

                #region DynamicPoints
                // After a multitouch gesture on the canvas, none of the add-point circles are
                // drawn.
                if (!(RootCanvas.wasMultiTouch))
                {
                    if (mouseIsDown && pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint)
                    {
                        // White dock circle: shown when the pointer is near a point and either the
                        // current or the nearby root may join, or when no points have been added
                        // or moved during this press.
                        if ((m_NearPoint && (m_currentRootEligibleJoin || m_nearbyRootEligibleJoin)) || (mouseMovePoints.Count == 0 && pointsAdded.Count == 0))
                        {
                            if (brushPossibleInsertPoint == null) { brushPossibleInsertPoint = new SolidBrush(Color.FromArgb(100, Color.White)); }

                            // The diameter is the dock range converted from millimetres to pixels
                            // at the scan's horizontal DPI, then scaled by zoom and centred on the
                            // pointer; for example 40 px at zoom 1.5 gives a 60 px circle whose
                            // corner sits 30 px left of and above the pointer.
                            double size = GraphicsUtil.MMToPixels((float)AppEnvironment.DockPointRange, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                            PointF p = getScreenPos(mouseMoveImagePoint);

                            e.Graphics.FillEllipse(brushPossibleInsertPoint,
                                (int)(p.X - (size * RootCanvas.Zoom / 2.0))
                                , (int)(p.Y - (size * RootCanvas.Zoom / 2.0))
                                , (int)(size * RootCanvas.Zoom), (int)(size * RootCanvas.Zoom));
                        }
                        else
                        {
                            // Green circle: appears once at least one point has been added in this
                            // press.
                            if (pointsAdded.Count > 0)
                            {
                                if (brushDynamicInsertPoint == null) { brushDynamicInsertPoint = new SolidBrush(Color.FromArgb(100, Color.Green)); }

                                double dockSize = GraphicsUtil.MMToPixels((float)AppEnvironment.DockPointRange, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                                // Its diameter comes from SnapPointRange, scaled and centred as
                                // for the white circle.
                                double size = GraphicsUtil.MMToPixels((float)AppEnvironment.SnapPointRange, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                                PointF p = getScreenPos(mouseMoveImagePoint);

                                e.Graphics.FillEllipse(brushDynamicInsertPoint,
                                    (int)(p.X - (size * RootCanvas.Zoom / 2.0))
                                    , (int)(p.Y - (size * RootCanvas.Zoom / 2.0))
                                    , (int)(size * RootCanvas.Zoom), (int)(size * RootCanvas.Zoom));
                            }
                        }
                    }
                }

                #endregion
                
                #region DeletePoint

                // The red delete circle is hidden while the pointer is near a point or while
                // ShowDeleteCircle is off; its diameter follows DeletePointRange.
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RemovePoint && !m_NearPoint)
                {
                    if (ShowDeleteCircle)
                    {
                        if (brushDeletePoint == null) { brushDeletePoint = new SolidBrush(Color.FromArgb(100, Color.Red)); }

                        double size = GraphicsUtil.MMToPixels((float)AppEnvironment.DeletePointRange, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        PointF p = getScreenPos(mouseMoveImagePoint);

                        e.Graphics.FillEllipse(brushDeletePoint,
                            (int)(p.X - (size * RootCanvas.Zoom / 2.0)) 
                            , (int)(p.Y - (size * RootCanvas.Zoom/2.0))
                            , (int)(size * RootCanvas.Zoom), (int)(size * RootCanvas.Zoom));
                    }
                }
                #endregion

                #region LockPoints
                // The translucent blue lock circle is sized from LockPointRange and drawn only
                // while ShowLockPointCirlce is set.
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.LockPoints)
                {
                    if (ShowLockPointCirlce)
                    {
                        if (brushLockPoints == null) { brushLockPoints = new SolidBrush(Color.FromArgb(64, 0, 64, 255)); }

                        double size = GraphicsUtil.MMToPixels((float)RootSnap.Data.AppEnvironment.LockPointRange, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        PointF p = getScreenPos(mouseMoveImagePoint);

                        e.Graphics.FillEllipse(brushLockPoints,
                            (int)(p.X - (size * RootCanvas.Zoom / 2.0))
                            , (int)(p.Y - (size * RootCanvas.Zoom / 2.0))
                            , (int)(size * RootCanvas.Zoom), (int)(size * RootCanvas.Zoom));
                    }
                }
                #endregion

                #region Ruler
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.Ruler)
                {
                    // Point.Empty marks an unset end, so an end exactly at (0,0) hides the ruler,
                    // as does a zero-length ruler.
                    if (RulerStart != Point.Empty && RulerEnd != Point.Empty && RulerStart != RulerEnd)
                    {
                        if (penRuler == null)
                        {
                            penRuler = new Pen(new SolidBrush(Color.FromArgb(128, 255, 255, 255)), 3);
                            penRuler.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            penRuler.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
                            penRuler.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
                            penRuler.SetLineCap(System.Drawing.Drawing2D.LineCap.Flat, System.Drawing.Drawing2D.LineCap.Flat, System.Drawing.Drawing2D.DashCap.Flat);
                            penRuler.DashOffset = 20;
                        }
                        // These quality settings stay on the Graphics for any drawing that follows
                        // in this call.
                        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        e.Graphics.DrawLine(penRuler, (float)RulerStart.X, (float)RulerStart.Y, (float)RulerEnd.X, (float)RulerEnd.Y);

                        PointF p = GeometryUtil.GetPointBetween(RulerStart, RulerEnd);
                        // The distance from GetDistance, measured against the current scan, is
                        // divided by zoom so the label reads the same at any zoom level.
                        float dist = (float)GeometryUtil.GetDistance(RulerStart, RulerEnd, RootSnap.Data.AppEnvironment.CurrentProject.CurrentScan) / (float)RootCanvas.Zoom;
                        // The "#.####" format keeps at most four decimals and drops a leading
                        // zero, so 0.5 shows as ".5mm" and 12.5 as "12.5mm"; the leading spaces
                        // push the text right of the midpoint.
                        e.Graphics.DrawString(("   " + dist.ToString("#.####")) + "mm", new System.Drawing.Font("Segoe UI", 26F, FontStyle.Bold), new SolidBrush(Color.FromArgb(220, 255, 255, 255)), p);
                    }
                }
                #endregion

            }
            // Flush asks GDI+ to carry out pending drawing before the handler returns.
            e.Graphics.Flush();
        }

        /// <summary>
        /// Rebinds the canvas and side panels to the current scan, reporting "Loading Session"
        /// progress up to 100, and aForceRefresh also resets zoom and scroll position. CurrentRoot
        /// and image inversion are cleared first, so no root stays selected across sessions. With
        /// no session loaded, or a session without an adjusted image, the old background is
        /// disposed and removed.
        /// </summary>
        public void UpdateSessionImage(bool aForceRefresh)
        {
            int tube = 0;
            int window = 0;
            int scan = 0;
            Program.SetAppTaskProgress("Loading Session", 10);
            this.CurrentRoot = null;
            pnlToolbar.toolbarModel.InvertImage = false;
            if (AppEnvironment.CurrentProject.IsSessionLoaded())
            {
                float currentDPI = 96;
                try
                {
                    // The DPI of the image still on the canvas is read before it is replaced; if
                    // reading it throws, as when no background image is set yet, 96 is used.
                    currentDPI = Program.MainForm.RootCanvas.BackgroundImage.VerticalResolution;
                }
                catch { currentDPI = 96; }

                Program.SetAppTaskProgress("Loading Session", 10);
                Program.MainForm.RootCanvas.Invalidate();

                Program.SetAppTaskProgress("Loading Session", 20);
                Program.MainForm.pnlImageDetails.UpdatePanel(true);

                Program.SetAppTaskProgress("Loading Session", 25);
                Program.MainForm.pnlRootDetails.CurrentRoot = null;
                Program.MainForm.pnlRootDetails.UpdatePanel();

                Program.SetAppTaskProgress("Loading Session", 30);
                Program.MainForm.pnlPointDetails.CurrentRoot = null;
                Program.MainForm.pnlPointDetails.UpdatePanel();

                Program.SetAppTaskProgress("Loading Session", 35);
                Program.MainForm.pnlImageDetails.Invalidate();
                Program.MainForm.pnlRootDetails.Invalidate();
                Program.MainForm.pnlPointDetails.Invalidate();

                pnlTubeDetails.UpdatePanel();

                Program.SetAppTaskProgress("Loading Session", 60);

                Program.SetAppTaskProgress("Loading Session", 70);

                if (AppEnvironment.CurrentProject.CurrentScan.AdjustedImage != null)
                {
                    Scan s = AppEnvironment.CurrentProject.CurrentScan;

                    Program.SetAppTaskProgress("Loading Session", 85);
                    UpdateRootCanvasNavWindowLocation();

                    Program.SetAppTaskProgress("Loading Session", 90);
                    if ((tube != AppEnvironment.CurrentProject.CurrentTube.TubeNumber) || (window != AppEnvironment.CurrentProject.CurrentScan.WindowNumber))
                    {
                        RootCanvas.selectedArea.Location = new Point(0, 0);
                    }
                    tube = AppEnvironment.CurrentProject.CurrentTube.TubeNumber;
                    window = AppEnvironment.CurrentProject.CurrentScan.WindowNumber;
                    scan = AppEnvironment.CurrentProject.CurrentScan.ScanNumber;

                    if (aForceRefresh)
                    {
                        // A value of -1 means no zoom was stored for this scan, so the zoom is
                        // scaled by old DPI over new DPI; for example, moving from a 96 DPI image
                        // to a 300 DPI one multiplies it by 0.32.
                        if (s.LastRootCanvasZoom == -1)
                        {
                            RootCanvas.Zoom = RootCanvas.Zoom * (currentDPI / s.AdjustedImage.VerticalResolution);
                        }
                        else
                        {
                            RootCanvas.Zoom = s.LastRootCanvasZoom;
                        }
                        RootCanvas.currentY = 0;
                        RootCanvas.currentX = 0;
                        if ((RootCanvas.currentX == 0) && (RootCanvas.currentY == 0))
                        {
                            RootCanvas.Zoom = 1; 
                            // The view starts at zoom 1, shifted right past whichever of the tube
                            // and image panels are visible; for example 200 + 250 = 450 px when
                            // both show.
                            RootCanvas.currentX = (this.pnlTubeDetails.Visible ? this.pnlTubeDetails.Width : 0) + (this.pnlImageDetails.Visible ? this.pnlImageDetails.Width : 0);
                            RootCanvas.currentY = 0;
                        }
                    }

                    // The scan's AdjustedImage object is shown directly, while the detection
                    // source below gets its own Bitmap copy.
                    RootCanvas.BackgroundImage = s.AdjustedImage;
                    RootCanvas.Visible = true;

                    Program.MainForm.pnlImageDetails.UpdatePanel(false);
                    Program.SetAppTaskProgress("Loading Session", 95);
                    if (AppEnvironment.CurrentProject.CurrentScan.AdjustedImage != null)
                    {
                        // The detection source image is replaced with a fresh copy of the adjusted
                        // image on every session load.
                        GradientDistribution.SourceImage = new Bitmap(AppEnvironment.CurrentProject.CurrentScan.AdjustedImage);
                        // The copy keeps the scan's resolution, which the detection clips take on.
                        GradientDistribution.SourceImage.SetResolution(AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.HorizontalResolution, AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.VerticalResolution);
                    }
                    else
                    {
                        GradientDistribution.SourceImage = null;
                    }
                    Program.SetAppTaskProgress("Loading Session", 99);

                    if (mnuNavWindowVisible.Checked)
                    {
                        RootCanvas.ShowNavWindow = true;
                    }
                    // In this branch the toolbar is enabled only when a background image is set.
                    pnlToolbar.toolbarModel.Enabled = !(RootCanvas.BackgroundImage == null);
                }
                else
                {
                    if (RootCanvas.BackgroundImage != null)
                    {
                        // The previous canvas image is disposed before its reference is dropped.
                        RootCanvas.BackgroundImage.Dispose();
                    }
                    RootCanvas.BackgroundImage = null;
                    RootCanvas.ShowNavWindow = false;
                    
                    RootCanvas.Visible = true;
                    pnlToolbar.toolbarModel.Enabled = true;
                }

            }
            else
            {

                if (RootCanvas.BackgroundImage != null)
                {
                    RootCanvas.BackgroundImage.Dispose();
                }
                RootCanvas.BackgroundImage = null;
                RootCanvas.ShowNavWindow = false;
                pnlToolbar.toolbarModel.Enabled = true;
            }
            this.pnlToolbar.UpdateToolbar(true);
            Program.SetAppTaskProgress("Loading Session", 100);
        }

        /// <summary>
        /// Shifts the canvas navigation window by 65 px for each visible details panel (point and
        /// root), giving 130 for both, 65 for one and 0 for none, then repositions the preview.
        /// </summary>
        public void UpdateRootCanvasNavWindowLocation()
        {
            if (Program.MainForm.pnlPointDetails.Visible && Program.MainForm.pnlRootDetails.Visible)
            {
                Program.MainForm.RootCanvas.NavigationWindowOffset = 130;
            }
            else if (Program.MainForm.pnlPointDetails.Visible || Program.MainForm.pnlRootDetails.Visible)
            {
                Program.MainForm.RootCanvas.NavigationWindowOffset = 65;
            }
            else
            {
                Program.MainForm.RootCanvas.NavigationWindowOffset = 0;
            }
            Program.MainForm.RootCanvas.updatePreviewLocation();
        }

        /// <summary>
        /// Walks the root tree depth first, adding each root's status before the statuses of its
        /// children; duplicates are kept for the caller to remove.
        /// </summary>
        private List<String> GetRootStatusTypes(List<Root> aRoots)
        {
            List<String> result = new List<string>();
            foreach (Root r in aRoots)
            {
                result.Add(r.Status);
                if (r.Roots.Count > 0)
                {
                    result.AddRange(GetRootStatusTypes(r.Roots).ToArray());
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the project's status list from every tube and scan. The list starts with New,
        /// Alive and Dead, and Distinct keeps first occurrences in order, so those three always
        /// lead and custom statuses follow in the order they are found.
        /// </summary>
        public void UpdateRootStatusList()
        {
            List<String> result = new List<string>();
            result.AddRange(new string[] { "New", "Alive", "Dead" });
            foreach (Tube t in RootSnap.Data.AppEnvironment.CurrentProject.Tubes)
            {
                foreach (RootSnap.Data.Scan s in t.Scans)
                {
                    // FixRootsParent runs on each scan's top-level roots, with a null parent,
                    // before their statuses are read.
                    FixRootsParent(null, s.Roots);
                    result.AddRange(GetRootStatusTypes(s.Roots).ToArray());
                }
            }


            RootSnap.Data.AppEnvironment.CurrentProject.RootStatusTypes.Clear();
            RootSnap.Data.AppEnvironment.CurrentProject.RootStatusTypes.AddRange(result.Distinct().ToArray());
        }

        /// <summary>
        /// Runs only when roots are shown, the toolbar is enabled, a root is selected and the
        /// current scan has an image.
        /// </summary>
        public void FindRoots()
        {
            if (pnlToolbar.toolbarModel.ShowRoots == false)
            {
                return;
            }
            if (!(pnlToolbar.toolbarModel.Enabled && Program.MainForm.CurrentRoot != null && RootSnap.Data.Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename)))
            {
                return;
            }
            // The working tool is saved and switched to FindPoints so the toolbar reflects the
            // run. It is restored at the end even if detection throws, because exceptions are
            // caught below.
            MainToolbarModel.WorkingTools currentWorkingTool = pnlToolbar.toolbarModel.WorkingTool;

            pnlToolbar.toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.FindPoints;
            pnlToolbar.UpdateToolbar();
            Program.HandleFindRootsEvent(AppEnvironment.CurrentProject.CurrentScan.AdjustedImageThumbnail, Program.MainForm.CurrentRoot);

            // Both DetectGrowth passes, first with false and then with true, run on the selected
            // root's ultimate parent and carry the same action ID, which is assigned again before
            // the second pass.
            Guid actionID = Guid.NewGuid();
            try
            {
                Program.MainForm.CurrentActionID = actionID;
                Program.MainForm.DetectGrowth(Root.GetUltimateParent(Program.MainForm.CurrentRoot), false);
                Program.MainForm.CurrentActionID = actionID;
                Program.MainForm.DetectGrowth(Root.GetUltimateParent(Program.MainForm.CurrentRoot), true);
            }
            catch (Exception)
            {
            }
            // Invalidate followed by Refresh repaints the canvas immediately so detected points
            // show.
            Program.MainForm.RootCanvas.Invalidate();
            Program.MainForm.RootCanvas.Refresh();

            pnlToolbar.toolbarModel.WorkingTool = currentWorkingTool;
            pnlToolbar.UpdateToolbar();
        }
    }
}
