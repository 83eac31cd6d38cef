/*
 * Grows a traced root across the scan image and handles mouse presses on the colour picker, the
 * toolbar and the root canvas. DetectGrowth starts at one end of a root and steps onto the nearby
 * pixel whose colour is closest to a mix of sampled root colours. It snaps each added point to the
 * root centre found around it and stores that diameter in the root's PointData. All the points
 * added in one call go into a single undo entry, and the root's Roots are then passed on to
 * DetectGrowth. visibleCanvas_MouseDown recomputes the automatic ranges from the zoom, records
 * where the press happened, and acts on the working tool, which a right or middle press may switch
 * first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Linq;

using RootSnap.Data;
using RootSnap.Utilities;

using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using RootSnap.Dialogs.Controls;
using Ionic.Zip;


using RootSnap.Dialogs.MainForm.Controls;
using RootSnap.Dialogs;
using RootSnap.Dialogs.MainForm;
using RootSnap.Utilities.RootDetection.GradientDistribution;
using RootSnap.Utilities.Colorimetry;

namespace RootSnap
{
    public partial class MainForm : Form
    {
        #region AutoGrowDetection
		/// <summary>
		/// Detect growth.
		/// </summary>
		/// <param name="aRoot">A root.</param>
		/// <param name="aReverse">If set to <c>true</c> a reverse.</param>
		public void DetectGrowth(Root aRoot, bool aReverse)
        {
            // Clearing the flag here means an abort requested before this call has no effect. Only
            // a request made while the loop below runs stops it, and the loop checks once per
            // step.
            abortDetectingGrowth = false;
            // A root with no points returns before the progress report starts, so no progress is
            // shown for it.
            if (aRoot.Points.Count == 0)
                return;
            Program.SetAppTaskProgress("Detecting growth", 1);

            try
            {
                List<AddPointUndoArgs> addedPoints = new List<AddPointUndoArgs>();

                PointF point1;
                PointF point2 = PointF.Empty;

                CIELab point1Color;

                double minDistance = 0;
                double maxDistance = 0;

                // point1 is the fixed end opposite the growing one (the last point when reversing,
                // the first otherwise), and point2 is its neighbour. With two or more points,
                // minDistance starts at 5 pixels. With a single point, point2 equals point1 and
                // minDistance stays 0, which the candidate test below accepts in any direction.
                if (aReverse)
                {
                    point1 = GetPointFromPointF(aRoot.Points[aRoot.Points.Count - 1]);
                    point1Color = GetColorAtPointOnImage(point1);
                    if (aRoot.Points.Count > 1)
                    {
                        point2 = aRoot.Points[aRoot.Points.Count - 2];
                        minDistance = 5;
                        maxDistance = GeometryUtil.GetDistance(point1, point2);
                    }
                    else
                        point2 = point1;
                }
                else
                {
                    point1 = GetPointFromPointF(aRoot.Points[0]);
                    point1Color = GetColorAtPointOnImage(point1);
                    if (aRoot.Points.Count > 1)
                    {
                        point2 = aRoot.Points[1];
                        minDistance = 5;
                        maxDistance = GeometryUtil.GetDistance(point1, point2);
                    }
                    else
                        point2 = point1;
                }

                int loopCount = 0;

                bool searching = true;

                PointF nextPixel;

                // nextPixel is the growing end. When reversing it is the first point, since new
                // points are inserted at index 0; otherwise it is the last point, since new points
                // are appended.
                if (aReverse)
                    nextPixel = aRoot.Points[0];
                else
                    nextPixel = aRoot.Points[aRoot.Points.Count - 1];


                PointF pointsToCheck = GetPointFromPointF(nextPixel);

                // The reference colour mixes the colours under every point of the current root or,
                // with no current root, under every point of every root in the scan. Coordinates
                // are truncated to ints for GetPixel.
                List<CIELab> otherPointColors = new List<CIELab>();

                if (Program.MainForm.CurrentRoot != null)
                {
                    foreach (PointF rootPoint in Program.MainForm.CurrentRoot.Points)
                    {
                        otherPointColors.Add(ColorSpaceHelper.RGBtoLab(GradientDistribution.SourceImage.GetPixel((int)rootPoint.X, (int)rootPoint.Y)));
                    }
                }
                else
                {
                    foreach (Root r in AppEnvironment.CurrentProject.CurrentScan.Roots)
                    {
                        foreach (PointF rootPoint in r.Points)
                        {
                            otherPointColors.Add(ColorSpaceHelper.RGBtoLab(GradientDistribution.SourceImage.GetPixel((int)rootPoint.X, (int)rootPoint.Y)));
                        }
                    }
                }

                CIELab rootMixedColor = ColorSpaceHelper.MixColors(otherPointColors);

                // If the growing end has a locked PointData entry, the walk is skipped. The
                // details panel update and the pass on to child roots below still run.
                PointData pointData = PointData.FindPointData(nextPixel, aRoot.PointData);
                if (pointData == null || !pointData.Locked)
                {
                    while (searching == true)
                    {
                        if (abortDetectingGrowth == true)
                            break;
                        loopCount++;
                        // Hard cap of 100000 steps. A step that only moves the search centre
                        // without adding a point counts too.
                        if (loopCount > 100000)
                            break;
                        CIELab pointColor = GetColorAtPointOnImage(pointsToCheck);

                        List<PointF> points = new List<PointF>();
                        List<double> euclideanDistances = new List<double>();

                        // Each step scans an 11x11 window centred on pointsToCheck. Skipping the
                        // centre row and column leaves 100 candidate pixels, visited with X in the
                        // outer loop and Y in the inner loop.
                        for (int tempX = (int)pointsToCheck.X - 5; tempX <= pointsToCheck.X + 5; tempX++)
                        {
                            for (int tempY = (int)pointsToCheck.Y - 5; tempY <= pointsToCheck.Y + 5; tempY++)
                            {
                                // Both coordinates must differ from the centre, so the whole
                                // centre row and centre column of the 11x11 window are skipped,
                                // not just the centre pixel.
                                // Pixels outside the image are no candidates, so growth ends at the
                                // image's edge like anywhere else and its undo entry is kept.
                                if (tempX != pointsToCheck.X && tempY != pointsToCheck.Y && tempX >= 0 && tempY >= 0 && tempX < GradientDistribution.SourceImage.Width && tempY < GradientDistribution.SourceImage.Height)
                                {
                                    double point1Distance = GeometryUtil.GetDistance(new PointF(tempX, tempY), point1);
                                    double point2Distance = GeometryUtil.GetDistance(new PointF(tempX, tempY), point2);

                                    // A candidate must lie farther from point1 than minDistance,
                                    // and closer to point2 than to point1 unless the root had one
                                    // point. Example: with point1 (0,0) and point2 (10,0),
                                    // candidate (12,3) is 12.4 from point1 and 3.6 from point2, so
                                    // it passes when minDistance is below 12.4.
                                    if (point1Distance > minDistance && (point1Distance > point2Distance || point1 == point2))
                                    {
                                        CIELab curColor = ColorSpaceHelper.RGBtoLab(GradientDistribution.SourceImage.GetPixel(tempX, tempY));
                                        double d = GraphicsUtil.GetEuclideanNumberForColor(curColor, rootMixedColor);

                                        // Only pixels whose colour distance to the mixed root
                                        // colour is below 15 become candidates.
                                        if (d < 15)
                                        {
                                            points.Add(new PointF(tempX, tempY));
                                            euclideanDistances.Add(d);
                                        }

                                    }
                                }
                            }
                        }
                        // A window with no matching pixel ends the walk.
                        if (euclideanDistances.Count == 0)
                        {
                            searching = false;
                            break;
                        }

                        PointF newPoint = PointF.Empty;
                        double newPoint1Distance = 0;
                        double newPoint2Distance = 0;

                        // The best candidate has the smallest colour distance. On a tie IndexOf
                        // returns the first, which is the one with the lowest X and then the
                        // lowest Y.
                        newPoint = points[euclideanDistances.IndexOf(euclideanDistances.Min())];
                        // newPoint1Distance is measured from nextPixel, the growing end, not from
                        // point1. Raising minDistance to the chosen pixel's distance from point1
                        // means later steps can only move farther from the fixed end.
                        newPoint1Distance = GeometryUtil.GetDistance(nextPixel, newPoint);
                        minDistance = GeometryUtil.GetDistance(point1, newPoint);
                        newPoint2Distance = GeometryUtil.GetDistance(point2, newPoint);

                        Color pointColorX = GradientDistribution.SourceImage.GetPixel((int)newPoint.X, (int)newPoint.Y);

                        // The snap range in millimetres is converted to pixels with the scan's DPI
                        // width and truncated. It is both the spacing threshold below and the side
                        // of the square clip used to find the root centre.
                        int finalPointRangeInPixels = (int)GraphicsUtil.MMToPixels(AppEnvironment.SnapPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        Bitmap searchBitmap = GraphicsUtil.getRoundBitmapClip(GradientDistribution.SourceImage, new Size(finalPointRangeInPixels, finalPointRangeInPixels), newPoint);

                        // A point is only added once the candidate is more than one snap range
                        // away from the root's current end. Closer candidates just move the search centre on
                        // without adding a point, so points end up spaced at least about the snap
                        // range apart.
                        if (newPoint1Distance > finalPointRangeInPixels)
                        {
                            Program.MainForm.CurrentPoint = newPoint;

                            // In both directions the new point lands at the growing end of Points.
                            if (aReverse)
                                aRoot.Points.Insert(0, newPoint);
                            else
                                aRoot.Points.Add(newPoint);

                            // The new point becomes the end the walk measures its next step from.
                            nextPixel = newPoint;
                            point2 = nextPixel;

                            Guid parentID = Guid.Empty;
                            if (aRoot.Parent != null)
                                parentID = aRoot.Parent.GUID;

                            Color color = GradientDistribution.SourceImage.GetPixel((int)newPoint.X, (int)newPoint.Y);

                            searchBitmap.Dispose();
                            searchBitmap = GraphicsUtil.getRoundBitmapClip(GradientDistribution.SourceImage, new Size(finalPointRangeInPixels, finalPointRangeInPixels), newPoint);

                            // The statistics find the clip pixel most like the mixed root colour.
                            // findCenterOfRoot starts from that pixel and returns an object array
                            // holding the centre as a PointF in clip coordinates, plus the
                            // diameter, which is unboxed as float.
                            GraphicsUtil.SnapToPointStatistics stats = GraphicsUtil.GetSnapToPointStatistics(searchBitmap,  new Color[]{ColorSpaceHelper.LabtoColor(rootMixedColor)});

                            object[] result = GraphicsUtil.findCenterOfRoot(searchBitmap, stats.MostSimilarToRootColorPoint, new Color[] { ColorSpaceHelper.LabtoColor(rootMixedColor) }, 5);
                            PointF rootCenterAtNewPoint = (PointF)result[0];
                            double diameter = (float)result[1];

                            // The index is looked up by value before the point is moved, because
                            // the adjusted point would not be found in Points.
                            int newPointIndex = aRoot.Points.IndexOf(newPoint);
                            // The centre's offset from the clip's middle (half the range) is added
                            // to the point. Example: with range 20, newPoint (100,50) and centre
                            // (13,8), X = 100 - (10 - 13) = 103 and Y = 50 - (10 - 8) = 48.
                            newPoint = new PointF(newPoint.X - ((finalPointRangeInPixels / 2f) - rootCenterAtNewPoint.X), newPoint.Y - ((finalPointRangeInPixels / 2f) - rootCenterAtNewPoint.Y));
                            aRoot.Points[newPointIndex] = newPoint;

                            Program.MainForm.CurrentPoint = newPoint;

                            searchBitmap.Dispose();

         
                            // PointData entries are found by location, so the lookup uses the
                            // adjusted point. An existing entry there is reused and only its
                            // diameter is overwritten.
                            int pointDataIndex2 = PointData.FindPointDataIndex(newPoint, aRoot.PointData);
                            PointData newPointData;
                            if (pointDataIndex2 != -1)
                            {
                                newPointData = aRoot.PointData[pointDataIndex2];
                            }
                            else
                            {
                                newPointData = new PointData();
                                newPointData.Location = newPoint;
                                aRoot.PointData.Add(newPointData);
                                pointDataIndex2 = PointData.FindPointDataIndex(newPoint, aRoot.PointData);
                            }

                            aRoot.PointData[pointDataIndex2].Diameter = (float)diameter;



                            // The next window is centred on the adjusted point, while nextPixel
                            // and point2 keep the unadjusted candidate position.
                            pointsToCheck = newPoint;

                            // The undo record takes the point's index after insertion, so a
                            // reverse step records index 0.
                            addedPoints.Add(new AddPointUndoArgs(aRoot.GUID, parentID, newPoint, aRoot.Points.IndexOf(newPoint), aRoot.Color, aRoot.Alias, aRoot.Status));
                        }
                        else
                        {
                            searchBitmap.Dispose();
                            // A candidate within the snap range of the growing end only moves the
                            // search centre; nothing is added or recorded.
                            pointsToCheck = newPoint;
                        }

                        // After every step, any point of another root within 5 pixels of newPoint
                        // stops the walk. The break only leaves the foreach; setting searching to
                        // false ends the while.
                        List<Root.FindNearestPointResult> nearbyPointsOnOtherRoots = Root.GetPointsNearby(Program.MainForm.Roots, newPoint, 5);
                        foreach (Root.FindNearestPointResult result in nearbyPointsOnOtherRoots)
                        {
                            if (result.Root != aRoot)
                            {
                                searching = false;
                                break;
                            }
                        }
                    }

                    // One undo entry covers every point added in this call, even when the walk
                    // stopped on abort, on the step cap or on touching another root. A call that
                    // added nothing leaves the undo stack unchanged.
                    if (addedPoints.Count > 0)
                        AddUndoEntry(new UndoEntry(UndoStackType.DetectGrowth, new DetectGrowthUndoArgs(addedPoints)));
                }

                if (aRoot == CurrentRoot)
                    pnlRootDetails.UpdatePanel();
                // This root's Roots are then passed to DetectGrowth with the same direction.
                DetectGrowth(aRoot.Roots, aReverse);
            }
            catch (Exception)
            {
                
            }
            // Reached after success, after a locked end or after a swallowed exception, so the
            // progress report started above always finishes.
            Program.SetAppTaskProgress("Detecting growth", 100);

        }

        #endregion

        private void picColors_MouseDown(object sender, MouseEventArgs e)
        {
            // The colour is read from the picker bitmap at the mouse coordinates. It is applied to
            // the current root and its ancestors, then the picker is hidden. DoEvents lets the
            // hidden area repaint before the toolbar and canvas are redrawn.
            Color color = ((Bitmap)picColors.Image).GetPixel(e.X, e.Y);

            ChangeRootColor(CurrentRoot, color);
            pnlToolbar.UpdateRootColorBitmap(e.Location, color);

            picColors.Visible = false;
            Application.DoEvents();
            pnlToolbar.UpdateToolbar();
            RootCanvas.Refresh();
        }

        private void picColors_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the picker sets the working tool back to AddPoint without hiding the picker.
            pnlToolbar.toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.AddPoint;
            pnlToolbar.UpdateToolbar();
            RootCanvas.Invalidate();
        }

        /// <summary>
        /// Walks up the Parent chain, so the root and every ancestor get the colour while child
        /// roots keep theirs. The alias list is rebuilt once per level, and a null root does
        /// nothing.
        /// </summary>
        private void ChangeRootColor(Root aRoot, Color aColor)
        {
            if (aRoot != null)
            {
                aRoot.Color = aColor;
                pnlRootDetails.BuildRootAliases(Roots);
                if (aRoot.Parent != null)
                    ChangeRootColor(aRoot.Parent, aColor);
            }
        }

        private void pnlToolbar_Resize(object sender, EventArgs e)
        {
            // Keeps the canvas directly below the toolbar and stretches it to the bottom of the
            // form. Layout is suspended so both changes apply together.
            this.SuspendLayout();
            RootCanvas.Top = pnlToolbar.Top + pnlToolbar.Height;
            RootCanvas.Height = this.Height - RootCanvas.Top;
            this.ResumeLayout();
        }

        /// <summary>
        /// The order matters here. Per-press state is reset first, and a right press switches the
        /// working tool to RemovePoint before the tool branches are tested, so it lands in the
        /// RemovePoint branch.
        /// </summary>
        private void visibleCanvas_MouseDown(object sender, MouseEventArgs e)
        {


            // While the align roots dialog is visible, canvas presses are ignored before any state
            // is reset.
            if (this.AlignRootsDialog != null && this.AlignRootsDialog.Visible == true)
                return;

            temporaryMiddleMouseButtonAction = false;

            rootsBeforeDeletes = new List<Root>();
            rootsAfterDeletes = new List<Root>();

            CurrentActionID = Guid.NewGuid();

            if (AppEnvironment.SnapRangeAutomatic || AppEnvironment.DeletePointRangeAutomatic || AppEnvironment.LockPointRangeAutomatic)
            {
                using (Graphics g = CreateGraphics())
                {
                    // The automatic range is DpiX * 2 / Zoom * 0.5, that is DpiX / Zoom pixels,
                    // converted to millimetres with the scan's actual DPI. With DpiX 96 and Zoom 2
                    // that is 48 pixels. It shrinks as the zoom grows, which is why it is
                    // recomputed on every press.
                    float sizeInMM = GraphicsUtil.PixelsToMM((float)(g.DpiX * 2 / RootCanvas.Zoom) * 0.5f, AppEnvironment.CurrentProject.CurrentScan.ActualDPI.Width);
                    g.Dispose();
            
                    if (AppEnvironment.DeletePointRangeAutomatic == true)
                        AppEnvironment.DeletePointRange = sizeInMM;
                    if (AppEnvironment.LockPointRangeAutomatic == true)
                        AppEnvironment.LockPointRange = sizeInMM;
                    if (AppEnvironment.SnapRangeAutomatic == true)
                    {
                        AppEnvironment.SnapPointRange = sizeInMM;
                        AppEnvironment.SelectPointRange = sizeInMM;
                        AppEnvironment.DockPointRange = sizeInMM;
                        // Minimum point spacing is half the automatic range; the select, dock and
                        // snap ranges take the full range.
                        AppEnvironment.MinimumPointSpacing = sizeInMM / 2;
                    }

                }
            }
            // mouseIsDown is set before the background image check, so a press on an empty canvas
            // still counts as held.
            pointsAdded.Clear();
            mouseMovePoints.Clear();
            mouseIsDown = true;

            if (RootCanvas.BackgroundImage == null)
                return;

            mouseMoveStartTime = DateTime.Now.Ticks;

            // The press is stored in screen and image coordinates, and the last-add and move image
            // positions start at the press point.
            mouseDownPointWithOffset = getScreenPointWithOffset(e.Location);
            mouseDownImagePoint = getImagePos(mouseDownPointWithOffset);
            lastMouseMoveImagePointForAddPoint = mouseDownImagePoint;
            mouseDownPoint = e.Location;
            mouseMoveImagePoint = mouseDownImagePoint;

            if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.Ruler && e.Button == MouseButtons.Left)
            {
                // The ruler starts with zero length at the press, in control coordinates rather
                // than image coordinates.
                RulerStart = e.Location;
                RulerEnd = RulerStart;
            }
            if (e.Button == MouseButtons.Middle)
            {
                // With a working tool active, a middle press switches to the Move navigation tool
                // and clears the ruler. It remembers the working tool in lastWorkingTool and flags
                // the action as temporary.
                if (pnlToolbar.toolbarModel.WorkingTool != MainToolbarModel.WorkingTools.None)
                {
                    temporaryMiddleMouseButtonAction = true;
                    RulerStart = Point.Empty;
                    RulerEnd = Point.Empty;
                    pnlToolbar.lastWorkingTool = pnlToolbar.toolbarModel.WorkingTool;
                    pnlToolbar.toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.None;
                    pnlToolbar.toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.Move;
                    pnlToolbar.UpdateToolbar();
                    pnlToolbar.Invalidate();
                    pnlToolbar.Refresh();
                    Application.DoEvents();
                }
            }
            else
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Both tools are remembered before the right button selects RemovePoint with
                    // no navigation tool.
                    pnlToolbar.lastNavigationTool = pnlToolbar.toolbarModel.NavigationTool;
                    pnlToolbar.lastWorkingTool = pnlToolbar.toolbarModel.WorkingTool;
                    pnlToolbar.toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.RemovePoint;
                    pnlToolbar.toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
                    pnlToolbar.UpdateToolbar();
                    pnlToolbar.Invalidate();
                    pnlToolbar.Refresh();
                }
                // Tool actions run only outside pan mode and while roots are shown.
                if (RootCanvas.PanMode == false && pnlToolbar.toolbarModel.ShowRoots == true)
                {
                    if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RubberBand)
                    {
                        // A press near an existing point selects it instead of rubber-banding. A
                        // press on empty space keeps the press point as the band's start and sets
                        // Moving.
                        rubberBandMouseDown = mouseDownImagePoint;
                        double selectRangeSizeInPixels = GraphicsUtil.MMToPixels(AppEnvironment.SelectPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        Root.FindNearestPointResult nearestPoint = Root.FindNearestPoint(Roots, mouseDownImagePoint, (int)selectRangeSizeInPixels);
                        if (nearestPoint != null)
                        {
                            CurrentRoot = nearestPoint.Root;
                            CurrentPoint = nearestPoint.Point;
                            Moving = false;
                        }
                        else
                        {
                            //Don't select/deselect points, we're rubberbanding
                            CurrentPoint = mouseDownImagePoint;
                            Moving = true;
                        }
                        RootCanvas.Invalidate();
                    }
                    else if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.LockPoints)
                    {
                        // Every point within the lock range, on any root, is handled. The lock
                        // circle is shown even when none was found.
                        double lockRangeSizeInPixels = GraphicsUtil.MMToPixels(AppEnvironment.LockPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        List<Root.FindNearestPointResult> nearestPoints = Root.GetPointsNearby(Roots, mouseDownImagePoint, (int)lockRangeSizeInPixels);
                        if (nearestPoints.Count > 0)
                        {
                            foreach (Root.FindNearestPointResult nearestPoint in nearestPoints)
                            {
                                // Points with no PointData are created as locked. Points that
                                // already have an entry have their lock toggled, so one click can
                                // lock some points and unlock others.
                                // SetPointLock records the change for undo, and the point is
                                // remembered so the drag that follows does not toggle it back.
                                Root.SetPointLock(nearestPoint.Point, nearestPoint.Root, true, true);
                                recentlyLockedPoints.Add(nearestPoint.Point);
                            }
                        }
                        ShowLockPointCirlce = true;
                        RootCanvas.Invalidate();
                    }
                    else if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RemovePoint)
                    {
                        ShowDeleteCircle = true;
                        RootCanvas.Invalidate();
                        Application.DoEvents();
                    }
                    else if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint)
                    {
                        // The steps run in this order: select an existing point within the select
                        // range, insert between the two nearest points of a root, or start a new
                        // root.
                        double selectRangeSizeInPixels = GraphicsUtil.MMToPixels(AppEnvironment.SelectPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        Root.FindNearestPointResult nearestPoint = Root.FindNearestPoint(Roots, mouseDownImagePoint, (int)selectRangeSizeInPixels);
                        if (nearestPoint == null)
                        {
                            //regardless of snap between roots setting, always try to link new points onto existing roots.
                            Root.FindTwoNearestPointsResult twoNearestPoints = Root.FindTwoNearestPoints(Roots, mouseDownImagePoint);
                            if (twoNearestPoints != null)
                            {
                                CurrentRoot = twoNearestPoints.Root;
                                // Inserting at SecondPoint's index places the new point just
                                // before SecondPoint. The press then returns early, which skips
                                // the snap task and the repaint at the end.
                                CurrentRoot.Points.Insert(twoNearestPoints.Root.Points.IndexOf(twoNearestPoints.SecondPoint), mouseDownImagePoint);
                                CurrentPoint = mouseDownImagePoint;

                                Guid parentID = Guid.Empty;
                                if (CurrentRoot.Parent != null)
                                    parentID = CurrentRoot.Parent.GUID;

                                AddUndoEntry(new UndoEntry(UndoStackType.AddPoint, new AddPointUndoArgs(CurrentRoot.GUID, parentID, CurrentPoint, CurrentRoot.Points.IndexOf(CurrentPoint), CurrentRoot.Color, CurrentRoot.Alias, CurrentRoot.Status)));

                                Moving = false;
                                return;
                            }
                            // The second search uses twice the select range. A new root is started
                            // when it finds nothing or when the found point's Distance is at most
                            // 1000.
                            nearestPoint = Root.FindNearestPoint(Roots, mouseDownImagePoint, (int)(selectRangeSizeInPixels * 2));
                            if (nearestPoint == null || nearestPoint.Distance <= 1000)
                            {
                                // With a root selected, the colour advances before the new root
                                // takes it. With none, the new root takes the current colour and
                                // the colour advances afterwards.
                                if (CurrentRoot != null)
                                {
                                    pnlToolbar.setNextColor();
                                }

                                Root temp = new Root(null, Root.GetNextID(Roots), new List<PointF>(), pnlToolbar.currentColor);
                                if (CurrentRoot == null)
                                    pnlToolbar.setNextColor();
                                temp.Status = AppEnvironment.CurrentProject.DefaultRootStatus;
                                Roots.Add(temp);
                                // cleanOnCurrentRootChange is off only while the new, still empty
                                // root is assigned.
                                cleanOnCurrentRootChange = false;
                                CurrentRoot = temp;
                                cleanOnCurrentRootChange = true;
                                CurrentRoot.Points.Add(mouseDownImagePoint);
                                pointsAdded.Add(mouseDownImagePoint);
                                CurrentPoint = mouseDownImagePoint;

                                Guid parentID = Guid.Empty;
                                if (CurrentRoot.Parent != null)
                                    parentID = CurrentRoot.Parent.GUID;
                                AddUndoEntry(new UndoEntry(UndoStackType.AddPoint, new AddPointUndoArgs(CurrentRoot.GUID, parentID, CurrentPoint, CurrentRoot.Points.IndexOf(CurrentPoint), CurrentRoot.Color, CurrentRoot.Alias, CurrentRoot.Status)));

                                if (AppEnvironment.SnapToRoot == true)
                                {
                                    int finalPointRangeInPixels = (int)GraphicsUtil.MMToPixels(AppEnvironment.SnapPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);

                                    // Queues a gradient distribution task at the press point, with
                                    // the snap range as the search size and no colours to find.
                                    GradientDistribution.AddTask(new TaskRequest(CurrentRoot, mouseDownImagePoint, new Size(finalPointRangeInPixels, finalPointRangeInPixels), new Color[] { }));
                                }

                                Moving = true;
                                pnlToolbar.toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.AddPoint;
                                pnlToolbar.UpdateToolbar();
                            }
                            //try to link again
                            if (AppEnvironment.SnapToRoot == true)
                            {
                                // Runs whenever snapping is on, including after a new root was
                                // started above, which then queues a second task at the same
                                // point. The point must lie strictly inside the image, so row and
                                // column 0 are excluded.
                                if (mouseDownImagePoint.X < AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.Width)
                                {
                                    if (mouseDownImagePoint.Y < AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.Height)
                                    {
                                        if (mouseDownImagePoint.X > 0)
                                        {
                                            if (mouseDownImagePoint.Y > 0)
                                            {
                                                int finalPointRangeInPixels = (int)GraphicsUtil.MMToPixels(AppEnvironment.SnapPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                                                List<Color> colorsToFind = new List<Color>();
                                                GradientDistribution.AddTask(new TaskRequest(CurrentRoot, CurrentPoint, new Size(finalPointRangeInPixels, finalPointRangeInPixels), colorsToFind.ToArray()));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Pressing near an existing point selects it. selectedNewCurrentPoint
                            // is set only when that point differs from the current one, and Moving
                            // is cleared.
                            PointData oldPointData = PointData.FindPointData(nearestPoint.Point, nearestPoint.Root.PointData);
                            if (CurrentPoint != nearestPoint.Point)
                                selectedNewCurrentPoint = true;
                            CurrentRoot = nearestPoint.Root;
                            CurrentPoint = nearestPoint.Point;
                            Moving = false;
                        }
                        this.RootCanvas.Invalidate();

                    }

                }
                // With neither a navigation tool nor a working tool, the canvas is still repainted
                // after the press.
                if (pnlToolbar.toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.None)
                    if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.None)
                        this.RootCanvas.Invalidate();

            }
        }



	}
}
