/*
 * Handles pointer input on the root canvas: moving, releasing, double-clicking and wheeling drive
 * point dragging, point adding, deleting, locking, rubber-banding, joining, diameter changes and
 * zoom. A gesture is split across handlers: MouseMove builds up state (pointMoved, pointsAdded,
 * rootsBeforeDeletes/rootsAfterDeletes, recentlyLockedPoints, wasLocked, m_NearPoint and the two
 * join-eligibility flags), and MouseUp turns that state into undo entries and joins, then resets
 * it. Edits are recorded through AddUndoEntry, which also empties the redo stack. ProcessUndo and
 * ProcessRedo replay every entry on top of a stack that shares one ActionID. ApplyImageAdjustment
 * reloads the scan image after a threshold, brightness, contrast or gamma change.
 */
using RootSnap.Dialogs.Controls;
using RootSnap.Dialogs.MainForm.Controls;
using RootSnap.Panels;
using RootSnap.Utilities;
using RootSnap.Utilities.Colorimetry;
using RootSnap.Utilities.RootDetection.GradientDistribution;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Deployment.Application;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using RootSnap.Data;

namespace RootSnap
{
    /// <summary>
    /// Main Form for RootSnap
    /// </summary>
    public partial class MainForm : Form
    {
        #region Mouse Events

        /// <summary>
        /// Processs the movement of the mouse over the visible canvas
        /// </summary>
        /// <param name="sender">
        /// Sender of Event
        /// </param>
        /// <param name="e">
        /// Mouse Event Arguments
        /// <see cref="System.Windows.Forms.MouseEventArgs"/>
        /// </param>
        private void visibleCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            long nowTicks = 0;

            PointF p1 = PointF.Empty;
            PointF p2 = PointF.Empty;

            // While any background task is still queued in Program.Tasks, pointer movement is
            // ignored entirely: no edits, no position tracking and no repaint happen until the
            // queue is empty.
            if (Program.Tasks.Count > 0)
            {
                return;
            }

            // After a multitouch gesture, tool logic is skipped. Only single-point leftovers are
            // cleaned and the tracked pointer positions are kept current.
            if (RootCanvas.wasMultiTouch)
            {
                Root.CleanRoots(this.Roots);
                // Control coordinates are first offset for the canvas scroll, then mapped into
                // image space. The image-space point is what every tool branch below edits with.
                mouseMovePointWithOffset = getScreenPointWithOffset(e.Location);
                mouseMoveImagePoint = getImagePos(mouseMovePointWithOffset);
            }
            else
            {
                // In pan mode, no tool reacts to movement, and the toolbar undo/redo refresh at
                // the end is skipped as well.
                if (RootCanvas.PanMode)
                {
                    return;
                }

                if (!pnlToolbar.toolbarModel.Enabled)
                    return;

                // The ruler end follows the pointer only while the button is held. It is kept in
                // control coordinates (e.Location), not in image coordinates.
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.Ruler && mouseIsDown)
                {
                    RulerEnd = e.Location;
                    RootCanvas.Invalidate();
                }

                mouseMovePointWithOffset = getScreenPointWithOffset(e.Location);
                mouseMoveImagePoint = getImagePos(mouseMovePointWithOffset);
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RubberBand)
                {
                    // In rubber-band mode, when CurrentPoint is found on a root, dragging moves
                    // that point: its entry in the root's Points list is overwritten at the found
                    // index.
                    Root.FindTopPointResults findTopPointResults = Root.FindPoint(CurrentRoot, CurrentPoint);
                    if (findTopPointResults != null && findTopPointResults.PointIndex != -1)
                    {
                        p1 = PointF.Empty;
                        p2 = PointF.Empty;

                        // FindPoint looks CurrentPoint up by value, so CurrentPoint must follow
                        // the new location. Otherwise the next move event would no longer find the
                        // point and would fall into the rectangle branch.
                        findTopPointResults.Root.Points[findTopPointResults.PointIndex] = mouseMoveImagePoint;
                        CurrentPoint = mouseMoveImagePoint;
                    }
                    else
                    {
                        // With no point under drag, p1 and p2 become the top-left and bottom-right
                        // corners spanning the press position and the pointer. For example, a
                        // press at (50,80) with the pointer at (20,100) gives p1=(20,80) and
                        // p2=(50,100).
                        if (rubberBandMouseDown.X < mouseMoveImagePoint.X)
                        {
                            p1.X = rubberBandMouseDown.X;
                            p2.X = mouseMoveImagePoint.X;
                        }
                        else
                        {
                            p1.X = mouseMoveImagePoint.X;
                            p2.X = rubberBandMouseDown.X;
                        }

                        if (rubberBandMouseDown.Y < mouseMoveImagePoint.Y)
                        {
                            p1.Y = rubberBandMouseDown.Y;
                            p2.Y = mouseMoveImagePoint.Y;
                        }
                        else
                        {
                            p1.Y = mouseMoveImagePoint.Y;
                            p2.Y = rubberBandMouseDown.Y;
                        }
                        RootCanvas.Invalidate();
                    }

                    // Undo/redo availability mirrors whether each stack has entries.
                    pnlToolbar.toolbarModel.UndoEnabled = undoStack.Entries.Count == 0 ? false : true;
                    pnlToolbar.toolbarModel.RedoEnabled = redoStack.Entries.Count == 0 ? false : true;
                    pnlToolbar.UpdateToolbar();
                }
                // With the left button held, AddPoint does one of two things. When Moving is false
                // it drags the current point; when Moving is true it appends new points along the
                // pointer path.
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        mouseMovePoints.Add(e.Location);
                        Root.FindTopPointResults findTopPointResults = Root.FindPoint(CurrentRoot, CurrentPoint);
                        PointData pointData = null;
                        if (findTopPointResults != null && findTopPointResults.Root != null)
                        {
                            // The point's metadata is looked up so that a locked point is never
                            // moved or extended from.
                            pointData = PointData.FindPointData(findTopPointResults.Root.Points[findTopPointResults.PointIndex], findTopPointResults.Root.PointData);
                        }
                        if (pointData != null && pointData.Locked)
                        {
                            // wasLocked makes MouseUp return early after its move bookkeeping, so
                            // no join or panel update follows a drag that started on a locked
                            // point.
                            wasLocked = pointData.Locked;
                            return;
                        }
                        else
                        {
                            wasLocked = false;
                        }

                        double dockPointRange = 0;
                        // The docking tolerance is stored in millimetres and is turned into image
                        // pixels using the scan's horizontal DPI.
                        dockPointRange = GraphicsUtil.MMToPixels(AppEnvironment.DockPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                        Root.FindNearestPointResult nearestPoint = Root.FindNearestPoint(this.Roots, mouseMoveImagePoint, (int)dockPointRange, CurrentPoint);

                        #region Eligibility for Join Check

                        // Joining is only considered toward a point on a different root family,
                        // meaning the ultimate parents differ by GUID. In addition, either the
                        // current point must be the first or last of its root, or the nearby point
                        // must be an end point.
                        if (nearestPoint != null)
                        {
                            Root r1 = Root.GetUltimateParent(nearestPoint.Root);
                            Root r2 = Root.GetUltimateParent(this.CurrentRoot);

                            if (r1 != null && r2 != null && r1.GUID != r2.GUID)
                            {
                                int currentRootPointIndex = this.CurrentRoot.Points.IndexOf(this.CurrentPoint);
                                int nearestRootPointIndex = nearestPoint.Root.Points.IndexOf(nearestPoint.Point);

                                if (currentRootPointIndex == CurrentRoot.Points.Count - 1 || currentRootPointIndex == 0 || nearestPoint.isFirstOrLastPoint())
                                {
                                    // The distance must be strictly below the dock range. Each
                                    // eligibility flag also needs three things: no points added
                                    // yet in this drag, a top-level root (Parent null), and the
                                    // point sitting at index 0 or at the last index.
                                    this.m_NearPoint = (nearestPoint.Distance < dockPointRange);

                                    // Cleared so that MouseUp takes the AddPoint/join path rather
                                    // than the point-selection path.
                                    selectedNewCurrentPoint = false;

                                    m_currentRootEligibleJoin = (pointsAdded.Count == 0 &&
                                                                 this.CurrentRoot != null &&
                                                                 this.CurrentRoot.Parent == null &&
                                                                 (currentRootPointIndex == 0 ||
                                                                  currentRootPointIndex == this.CurrentRoot.Points.Count - 1)
                                                                );

                                    m_nearbyRootEligibleJoin = (pointsAdded.Count == 0 &&
                                                                 nearestPoint.Root != null &&
                                                                 nearestPoint.Root.Parent == null &&
                                                                 (nearestRootPointIndex == 0 ||
                                                                  nearestRootPointIndex == nearestPoint.Root.Points.Count - 1)
                                                                );
                                }
                            }
                        }
                        else
                        {
                            // When a nearby point exists but is in the same family, or neither
                            // point is an end point, m_NearPoint and the join flags keep their
                            // earlier values. MouseUp resets all three after each release.
                            this.m_NearPoint = false;
                        }

                        #endregion

                        if (!Moving)
                        {
                            // Dragging an existing point starts only after 250 ms since
                            // mouseMoveStartTime, which is 2,500,000 ticks of 100 ns. A quick
                            // click therefore does not nudge the point.
                            if (TimeSpan.FromTicks(DateTime.Now.Ticks - mouseMoveStartTime).TotalMilliseconds >= 250)
                            {
                                // pointMoved captures the position before the first move of this
                                // drag only. MouseUp then records a single MovePoint undo entry
                                // running from that start to the final CurrentPoint.
                                if (pointMoved == PointF.Empty)
                                {
                                    pointMoved = CurrentPoint;
                                }
                                RootUtil.MovePoint(CurrentRoot, CurrentPoint, mouseMoveImagePoint);
                                // CurrentPoint is tracked by value, so it must follow the moved
                                // point for the next event and for MouseUp's undo entry.
                                CurrentPoint = mouseMoveImagePoint;
                                RootCanvas.Invalidate();
                            }
                        }
                        else if (Moving)
                        {
                            // A new point is added only once the pointer has travelled more than
                            // the minimum spacing, converted from millimetres to pixels, from the
                            // last added point. This thins a fast drag into evenly spaced points.
                            double minimumPointSpacing = GraphicsUtil.MMToPixels(AppEnvironment.MinimumPointSpacing, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                            double distance = Utilities.GeometryUtil.GetDistance(lastMouseMoveImagePointForAddPoint, mouseMoveImagePoint);
                            if (distance > minimumPointSpacing)
                            {
                                if (CurrentRoot == null)
                                {
                                    // With no current root, a new top-level root is started. It
                                    // gets the next free ID, an empty point list, the toolbar
                                    // colour, and the project's default status as its Alias.
                                    Root root = new Root(CurrentRoot, Root.GetNextID(Roots), new System.Collections.Generic.List<PointF>(), pnlToolbar.currentColor);
                                    root.Alias = AppEnvironment.CurrentProject.DefaultRootStatus;
                                    CurrentRoot = root;
                                }

                                PointF p = mouseMoveImagePoint;
                                lastMouseMoveImagePointForAddPoint = p;
                                CurrentPoint = p;

                                // New points are appended, so a traced root grows from its last
                                // point.
                                CurrentRoot.Points.Add(CurrentPoint);

                                //add undo
                                Guid pGuid = Guid.Empty;
                                if (CurrentRoot.Parent != null) pGuid = CurrentRoot.Parent.GUID;
                                // The undo entry records the root and parent GUIDs (empty parent
                                // GUID for a top-level root), the point and its index, and the
                                // root's colour, alias and status.
                                AddUndoEntry(new UndoEntry(UndoStackType.AddPoint, new AddPointUndoArgs(CurrentRoot.GUID, pGuid, CurrentPoint, CurrentRoot.Points.IndexOf(CurrentPoint), CurrentRoot.Color, CurrentRoot.Alias, CurrentRoot.Status)));
                                // pointsAdded counts points added in this gesture. A non-zero
                                // count makes both join-eligibility flags false on later moves.
                                pointsAdded.Add(CurrentPoint);

                                // The snap window is a square of SnapPointRange millimetres
                                // converted to pixels. It is centred on nothing more than the
                                // request data passed here.
                                int snapSize = (int)GraphicsUtil.MMToPixels(AppEnvironment.SnapPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                                List<Color> soilColors = new List<Color>();
                                try
                                {
                                    // The image colour at the new point is converted from CIE Lab
                                    // to RGB and sent as the soil colour sample with the snap
                                    // request.
                                    Utilities.Colorimetry.CIELab lab = GetColorAtPointOnImage(CurrentPoint);
                                    Utilities.Colorimetry.RGB rgb = ColorSpaceHelper.LabtoRGB(lab);
                                    soilColors.Add(Color.FromArgb(rgb.Red, rgb.Green, rgb.Blue));
                                    if (AppEnvironment.SnapToRoot)
                                    {
                                        // When snapping is on, a request is queued on
                                        // GradientDistribution rather than processed here. While
                                        // it is pending, Program.Tasks is non-empty, and MouseMove
                                        // ignores movement.
                                        GradientDistribution.AddTask(new TaskRequest(CurrentRoot, CurrentPoint, new Size(snapSize, snapSize), soilColors.ToArray()));
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                RootCanvas.Invalidate();
                                nowTicks = DateTime.Now.Ticks;
                            }
                        }


                    } //e.Button == MouseButtons.Left
                } //pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint

                // Delete runs on every move while the button is held, so dragging erases every
                // point within DeletePointRange along the path. The undo entry is built on
                // MouseUp.
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RemovePoint && mouseIsDown)
                {
                    /*
                     * MouseUp will trigger the clean up
                     * This is because you can search by point number and it is better to wait
                     * for that always
                     */

                    double removePointRange = GraphicsUtil.MMToPixels(AppEnvironment.DeletePointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);

                    List<Root.FindNearestPointResult> findNearestPointResults = Root.GetPointsNearby(Roots, mouseMoveImagePoint, (int)removePointRange);
                    if (findNearestPointResults.Count > 0)
                    {
                        foreach (var item in findNearestPointResults)
                        {
                            // Each root is cloned at most once per gesture, keyed by GUID, before
                            // its first deletion. rootsBeforeDeletes therefore holds the state
                            // from before the whole drag.
                            if (rootsBeforeDeletes.Where(x => x.GUID == item.Root.GUID).Count() == 0)
                            {
                                rootsBeforeDeletes.Add((Root)item.Root.Clone());
                            }

                            Root.DeletePointFromRoot(Roots, item.Root, item.Point);

                            // The after-clone is taken again after every deletion, so the undo
                            // entry on MouseUp holds the state after the whole drag.
                            rootsAfterDeletes.RemoveAll(x => x.GUID == item.Root.GUID);
                            rootsAfterDeletes.Add((Root)item.Root.Clone());
                        }

                        // If deletion emptied all roots or the current root, the selection is
                        // cleared so no later code works on an empty root.
                        if (Roots.Count == 0 || (CurrentRoot != null && CurrentRoot.Points.Count == 0))
                        {
                            CurrentRoot = null;
                            pnlToolbar.UpdateToolbar();
                        }
                        else
                        {
                            #region Adjust Current Root and Point After Deletion
                            if (CurrentRoot != null)
                            {
                                // CurrentPoint may just have been deleted, so it is re-picked as
                                // the nearest surviving point of the current root within the
                                // delete range. If no such point is found, it is left unchanged.
                                Root.FindNearestPointResult nearestPointOfCurrentRoot = Root.FindNearestPoint(this.CurrentRoot, mouseMoveImagePoint, (int)removePointRange);
                                if (nearestPointOfCurrentRoot != null && nearestPointOfCurrentRoot.Root == this.CurrentRoot)
                                {
                                    CurrentPoint = nearestPointOfCurrentRoot.Point;
                                }
                            }
                            #endregion
                        }
                    }

                    // Cleanup runs after each pass. MouseUp runs a second cleanup with the extra
                    // flag once the drag ends.
                    Root.CleanRoots(Roots);
                    RootCanvas.Invalidate();
                }
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.LockPoints && mouseIsDown)
                {
                    // Locking also works as a brush: each nearby point is locked while the button
                    // is held.
                    double lockPointRange = GraphicsUtil.MMToPixels(AppEnvironment.LockPointRange, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);
                    List<Root.FindNearestPointResult> findNearestPointResults = Root.GetPointsNearby(Roots, mouseMoveImagePoint, (int)lockPointRange);
                    if (findNearestPointResults.Count > 0)
                    {
                        foreach (var item in findNearestPointResults)
                        {
                            // recentlyLockedPoints, compared by PointF value, stops SetPointLock
                            // being called repeatedly for the same point during one drag. MouseUp
                            // clears the set.
                            if (!recentlyLockedPoints.Contains(item.Point))
                            {
                                Root.SetPointLock(item.Point, item.Root, true, true);
                                recentlyLockedPoints.Add(item.Point);
                            }
                        }
                    }
                    RootCanvas.Invalidate();
                }
                // With neither a navigation nor a working tool selected, the canvas still repaints
                // on every move.
                if (pnlToolbar.toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.None &&
                    pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.None)
                {
                    RootCanvas.Invalidate();
                }

                pnlToolbar.toolbarModel.UndoEnabled = undoStack.Entries.Count == 0 ? false : true;
                pnlToolbar.toolbarModel.RedoEnabled = redoStack.Entries.Count == 0 ? false : true;
                pnlToolbar.UpdateToolbar();
            }
        }


        /// <summary>
        /// Occurs when the mouse is lifted over the visible canvas
        /// </summary>
        /// <param name="sender">
        /// Sender of Event
        /// </param>
        /// <param name="e">
        /// Mouse Event Arguments
        /// <see cref="System.Windows.Forms.MouseEventArgs"/>
        /// </param>
        private void visibleCanvas_MouseUp(object sender, MouseEventArgs e)
        {

            // While the align-roots dialog is visible, releases are ignored completely. This
            // includes the resets below, so mouseIsDown and Moving keep their values.
            if (AlignRootsDialog != null && AlignRootsDialog.Visible)
            {
                return;
            }

            // Emptying the wheel point means the next wheel adjustment, even on the same point,
            // draws a new CurrentActionID.
            CurrentMouseWheelPoint = PointF.Empty;


            // Gesture flags are reset before the early returns below, so those exits still leave
            // the canvas in a released state.
            mouseIsDown = false;
            ShowLockPointCirlce = false;
            ShowDeleteCircle = false;
            Moving = false;

            if (AppEnvironment.CurrentProject != null && AppEnvironment.CurrentProject.CurrentScan != null)
            {
                // The view position and zoom are saved on the scan after every release.
                AppEnvironment.CurrentProject.CurrentScan.LastRootCanvasLocation = new PointF(RootCanvas.currentX, RootCanvas.currentY);
            }

            if (AppEnvironment.CurrentProject != null && AppEnvironment.CurrentProject.CurrentScan != null)
            {
                AppEnvironment.CurrentProject.CurrentScan.LastRootCanvasZoom = RootCanvas.Zoom;
            }

            // A multitouch release only removes leftovers such as single-point roots. No undo
            // entries or joins are made.
            if (RootCanvas.wasMultiTouch)
            {
                //this is intended to clean out the roots for single point roots
                Root.CleanRoots(Roots);
            }
            else
            {
                // Without an image or event data there is nothing to map into image space. In that
                // case the delete and move bookkeeping below is skipped.
                if (RootCanvas.BackgroundImage == null || e == null)
                {
                    return;
                }

                PointF mouseUpPointWithOffset = getScreenPointWithOffset(e.Location);
                PointF mouseUpImagePoint = getImagePos(mouseUpPointWithOffset);

                this.recentlyLockedPoints.Clear();

                // When roots are not being split, a delete gesture becomes one DeletePoint undo
                // entry. It pairs the pre-drag clones with the clones taken after the last
                // deletion of each root.
                if (!AppEnvironment.SplitRoots)
                {
                    if (this.rootsBeforeDeletes != null)
                    {
                        if (this.rootsBeforeDeletes.Count > 0)
                        {
                            Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.DeletePoint, new DeletePointUndoArgs(this.rootsBeforeDeletes, this.rootsAfterDeletes)));
                        }
                    }
                }

                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RubberBand)
                {
                    // Resetting the press position ends the rubber-band rectangle.
                    rubberBandMouseDown = PointF.Empty;
                    this.RootCanvas.Invalidate();
                }
                else
                {
                    if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RemovePoint)
                    {
                        // The delete brush only ran the plain cleanup during the drag. The final
                        // cleanup with the extra flag runs once, here.
                        Root.CleanRoots(Roots, true);
                    }


                    // A right-button release skips every edit finalisation. It only restores tools
                    // below.
                    if (e != null
                        && e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                    }
                    else
                    {
                        // A dragged point yields one MovePoint entry from its start position
                        // (pointMoved) to its final CurrentPoint. pointMoved is then emptied so
                        // the next drag captures a fresh start.
                        if (CurrentRoot != null && pointMoved != PointF.Empty)
                        {
                            if (!Moving) AddUndoEntry(new UndoEntry(UndoStackType.MovePoint, new MovePointUndoArgs(CurrentRoot.GUID, CurrentPoint, pointMoved)));
                            pointMoved = PointF.Empty;
                        }
                        // A drag that began on a locked point ends here. It also skips the
                        // join-flag resets at the end of this handler.
                        if (wasLocked)
                        {
                            wasLocked = false;
                            return;
                        }

                        // A release that only selected a point shows the point details panel if
                        // the menu option is checked, and makes no root edits.
                        if (selectedNewCurrentPoint)
                        {
                            pnlPointDetails.Visible = mnuShowPointDetails.Checked;
                            selectedNewCurrentPoint = false;
                        }
                        else if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint)
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                if (RootCanvas.PanMode)
                                {
                                }
                                else
                                {
                                    if (pnlToolbar.toolbarModel.ShowRoots)
                                    {
                                        // Joining Two Together? If so, remove from Roots list
                                        if (this.m_NearPoint && (m_currentRootEligibleJoin || m_nearbyRootEligibleJoin))
                                        {
                                            double dockPointRange = 0;
                                            dockPointRange = GraphicsUtil.MMToPixels(AppEnvironment.DockPointRange / 2f, AppEnvironment.CurrentProject.CurrentScan.DPI.Width);

                                            Root parent = Root.DockToPoint(Roots, Roots, CurrentPoint, CurrentRoot, dockPointRange);
                                            if (parent != null)
                                            {
                                                // When docking returns a root, it becomes the
                                                // current root.
                                                CurrentRoot = parent;
                                            }
                                        }

                                        // The flagged cleanup may remove the current root, for
                                        // example a one-point root. A root no longer in Roots is
                                        // dropped from the selection so the panels don't show it.
                                        Root.CleanRoots(Roots, true);
                                        // If current root was removed during add, set current root to null
                                        if (Roots.IndexOf(this.CurrentRoot) == -1)
                                        {
                                            this.CurrentRoot = null;
                                        }
                                        pnlRootDetails.CurrentRoot = CurrentRoot;
                                    }
                                }
                            }

                        }

                        pnlRootDetails.UpdatePanel();
                        pnlPointDetails.UpdatePanel();
                        this.pnlImageDetails.RefreshImageStatistics();

                        this.RootCanvas.Invalidate();
                    }


                    // A middle-button release ends a temporary navigation: navigation is cleared
                    // and the previous working tool returns. Application.DoEvents lets pending
                    // messages run so the toolbar repaints at once.
                    if (e.Button == MouseButtons.Middle)
                    {
                        if (temporaryMiddleMouseButtonAction)
                        {
                            pnlToolbar.toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
                            pnlToolbar.toolbarModel.WorkingTool = this.pnlToolbar.lastWorkingTool;
                            pnlToolbar.UpdateToolbar(true);
                            Application.DoEvents();
                        }
                    }

                    // A right-button release restores both the previous navigation tool and the
                    // previous working tool, then refreshes the canvas and panels.
                    if (e.Button == MouseButtons.Right)
                    {
                        pnlToolbar.toolbarModel.NavigationTool = this.pnlToolbar.lastNavigationTool;
                        pnlToolbar.toolbarModel.WorkingTool = this.pnlToolbar.lastWorkingTool;
                        pnlToolbar.UpdateToolbar(true);
                        Application.DoEvents();
                        this.RootCanvas.Invalidate();
                        pnlRootDetails.UpdatePanel();
                        pnlPointDetails.UpdatePanel();
                        this.pnlImageDetails.RefreshImageStatistics();
                    }

                    // The join state is cleared after every non-locked release, so eligibility
                    // never carries over into the next gesture.
                    m_NearPoint = false;

                    m_currentRootEligibleJoin = false;

                    m_nearbyRootEligibleJoin = false;
                }
            }
        }

        /// <summary>
        /// A double-click in pan mode leaves pan mode and restores the previous working tool. In
        /// AddPoint mode, with the toolbar enabled and a root selected, it runs FindRoots on the
        /// current root.
        /// </summary>
        private void visibleCanvas_DoubleClick(object sender, EventArgs e)
        {
            if (this.RootCanvas.PanMode)
            {
                //revert to the previous working tool
                pnlToolbar.toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
                pnlToolbar.toolbarModel.WorkingTool = this.pnlToolbar.lastWorkingTool;
                pnlToolbar.UpdateToolbar(true);
            }
            else
            {
                if (pnlToolbar.toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint)
                {
                    if (pnlToolbar.toolbarModel.Enabled)
                    {
                        if (CurrentRoot != null)
                        {
                            FindRoots();
                        }
                    }
                }
            }
        }

        private void visibleCanvas_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.pnlToolbar.toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.Move)
            {
                // Each wheel notch changes zoom by 10 percent of its current value. Up then down
                // does not return to the start: 2.0 becomes 2.2, then 1.98.
                if (e.Delta > 0)
                {
                    RootCanvas.Zoom += RootCanvas.Zoom * 0.10;
                }
                else
                {
                    RootCanvas.Zoom -= RootCanvas.Zoom * 0.10;
                }
            }
            else
            {
                // The wheel adjusts a point's diameter only when no points have been added or the
                // button is up. This keeps wheel use during an active trace from changing points.
                if (pointsAdded.Count == 0 || !this.mouseIsDown)
                {
                    // The wheel position is written into the mouse-down fields, replacing whatever
                    // a press stored there.
                    mouseDownPointWithOffset = getScreenPointWithOffset(e.Location);
                    mouseDownImagePoint = getImagePos(mouseDownPointWithOffset);

                    // The search radius is 100 screen pixels expressed in image pixels, so it
                    // narrows as zoom grows: zoom 2 gives 50. Integer truncation makes it 0 above
                    // zoom 100.
                    Root.FindNearestPointResult findNearestPoint = Root.FindNearestPoint(Program.MainForm.CurrentRoot, mouseDownImagePoint, (int)((100 / RootCanvas.Zoom)));

                    if (findNearestPoint != null)
                    {
                        // The point under the wheel becomes the current point and its root the
                        // current root.
                        Program.MainForm.CurrentPoint = findNearestPoint.Point;
                        Program.MainForm.CurrentRoot = findNearestPoint.Root;

                        int ind = PointData.FindPointDataIndex(Program.MainForm.CurrentPoint, Program.MainForm.CurrentRoot.PointData);
                        PointData pd;
                        // A point without metadata gets a new record at its location with diameter
                        // 10. Its index is then looked up again so the write-back below has a
                        // valid slot.
                        if (ind == -1)
                        {
                            pd = new PointData();
                            pd.Location = findNearestPoint.Point;
                            pd.Diameter = 10f;
                            Program.MainForm.CurrentRoot.PointData.Add(pd);
                            ind = PointData.FindPointDataIndex(Program.MainForm.CurrentPoint, Program.MainForm.CurrentRoot.PointData);
                        }
                        else
                        {
                            pd = Program.MainForm.CurrentRoot.PointData[ind];
                        }

                        // Locked points keep their diameter, and no undo entry is added for them.
                        if (!pd.Locked)
                        {

                            // A copy taken before the change becomes the old value in the undo
                            // entry.
                            PointData oldData = (PointData)pd.Clone();

                            if (e.Delta > 0)
                            {
                                // Growing first raises a diameter below 1, including 0, to 1,
                                // because 10 percent of 0 would leave it at 0. For example, 0
                                // becomes 1 and then 1.1, and 10 becomes 11.
                                if (pd.Diameter < 1.0f)
                                {
                                    pd.Diameter = 1.0f;
                                }
                                pd.Diameter += pd.Diameter * 0.10f;
                            }
                            else
                            {
                                // Shrinking takes 10 percent off and snaps anything below 1 to 0.
                                // For example, 10 becomes 9, and 1.05 becomes 0.945 and then 0.
                                pd.Diameter -= pd.Diameter * 0.10f;
                                if (pd.Diameter < 1.0f) pd.Diameter = 0;
                            }

                            // A new CurrentActionID is drawn only when the wheel reaches a
                            // different point than on the previous step. Steps on the same point
                            // keep the same ID.
                            if (CurrentMouseWheelPoint != Program.MainForm.CurrentPoint)
                            {
                                CurrentMouseWheelPoint = Program.MainForm.CurrentPoint;
                                CurrentActionID = Guid.NewGuid();
                            }

                            Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.AdjustDiameter, new AdjustDiameterUndoArgs(Program.MainForm.CurrentRoot.GUID, Program.MainForm.CurrentPoint, oldData, pd)));

                            Program.MainForm.CurrentRoot.PointData[ind] = pd;

                            Program.MainForm.RootCanvas.Invalidate();
                            // The delayed panel updates avoid a full refresh for each wheel notch
                            // in a quick series.
                            this.pnlRootDetails.UpdatePanelDelayed();
                            this.pnlPointDetails.UpdatePanelDelayed();
                        }
                    }
                    else
                    {
                        // With no point in reach, the wheel zooms just as the Move tool does.
                        if (e.Delta > 0)
                        {
                            RootCanvas.Zoom += RootCanvas.Zoom * 0.10;
                        }
                        else
                        {
                            RootCanvas.Zoom -= RootCanvas.Zoom * 0.10;
                        }
                    }
                }
            }
            // Position and zoom are saved after every wheel event, including steps that changed
            // neither.
            if (AppEnvironment.CurrentProject != null && AppEnvironment.CurrentProject.CurrentScan != null)
            {
                AppEnvironment.CurrentProject.CurrentScan.LastRootCanvasLocation = new PointF(RootCanvas.currentX, RootCanvas.currentY);
            }

            if (AppEnvironment.CurrentProject != null && AppEnvironment.CurrentProject.CurrentScan != null)
            {
                AppEnvironment.CurrentProject.CurrentScan.LastRootCanvasZoom = RootCanvas.Zoom;
            }
        }

        #endregion


        #region Undo/Redo Events

        /// <summary>
        /// Performs an UNDO operation
        /// </summary>
        /// <param name="sender">
        /// Sender of Event
        /// </param>
        /// <param name="e">
        /// EventArgs of Event
        /// </param>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessUndo();
        }

        /// <summary>
        /// Performs an REDO operation
        /// </summary>
        /// <param name="sender">
        /// Sender of Event
        /// </param>
        /// <param name="e">
        /// EventArgs of Event
        /// </param>
        private void redoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessRedo();
        }


        #endregion

        /// <summary>
        /// There are two reload paths. Threshold changes recompute SoilRootRatio from the adjusted
        /// image and then reload the scan. Other adjustments empty the cached image and reload it
        /// as the canvas background. The progress bar steps through fixed percentages and ends at
        /// 100 on both paths.
        /// </summary>
        public void ApplyImageAdjustment(ImageAdjustmentType aType, float newValue)
        {
            Program.SetAppTaskProgress("Apply", 10);
            if (aType == ImageAdjustmentType.Threshold)
            {
                Program.SetAppTaskProgress("Apply", 20);
                AppEnvironment.CurrentProject.CurrentScan.Threshold = newValue;
                Program.SetAppTaskProgress("Apply", 30);
                // The scan is reloaded later by tube, window and scan number, so the window and
                // scan numbers are taken from this reference before releasing it.
                RootSnap.Data.Scan lastScan = AppEnvironment.CurrentProject.CurrentScan;
                AppEnvironment.CurrentProject.ReleaseCurrentScan();
                Scan.LoadAdjustedImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename);
                // The last argument of GetBinaryPercStat is false for dark soil and true
                // otherwise, so the pixel count is taken from opposite sides of the threshold.
                if (AppEnvironment.CurrentProject.CurrentScan.DarkSoil)
                {
                    AppEnvironment.CurrentProject.CurrentScan.SoilRootRatio = GraphicsUtil.GetBinaryPercStat(AppEnvironment.CurrentProject.CurrentScan.AdjustedImage, newValue, false);
                }
                else
                {
                    AppEnvironment.CurrentProject.CurrentScan.SoilRootRatio = GraphicsUtil.GetBinaryPercStat(AppEnvironment.CurrentProject.CurrentScan.AdjustedImage, newValue, true);
                }
                AppEnvironment.CurrentProject.ReleaseCurrentScan();
                AppEnvironment.CurrentProject.LoadScan(AppEnvironment.CurrentProject.CurrentTube.TubeNumber, lastScan.WindowNumber, lastScan.ScanNumber);
                Program.SetAppTaskProgress("Apply", 60);
                Program.MainForm.pnlImageDetails.RefreshImageStatistics();
                Program.SetAppTaskProgress("Apply", 80);
            }
            else
            {
                // Only the one property matching aType is changed. Any other non-threshold type
                // still deletes the cache and reloads the image unchanged.
                if (aType == ImageAdjustmentType.Brightness)
                {
                    AppEnvironment.CurrentProject.CurrentScan.Brightness = newValue;
                }
                else if (aType == ImageAdjustmentType.Contrast)
                {
                    AppEnvironment.CurrentProject.CurrentScan.Contrast = newValue;
                }
                else if (aType == ImageAdjustmentType.Gamma)
                {
                    AppEnvironment.CurrentProject.CurrentScan.Gamma = newValue;
                }
                Program.SetAppTaskProgress("Apply", 40);
                Scan.DeleteCache(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename, false);
                Scan.LoadAdjustedImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename);

                Program.MainForm.RootCanvas.BackgroundImage = AppEnvironment.CurrentProject.CurrentScan.AdjustedImage;
                Program.SetAppTaskProgress("Apply", 80);
                Program.MainForm.pnlTubeDetails.UpdatePanel();
                Program.SetAppTaskProgress("Apply", 90);
            }
            Program.SetAppTaskProgress("Apply", 100);
        }

        /// <summary>
        /// Each recorded edit marks the project as changed and clears the redo stack. A new edit
        /// after an undo therefore discards the undone steps.
        /// </summary>
        public void AddUndoEntry(UndoEntry aEntry)
        {
            if (AppEnvironment.CurrentProject != null)
            {
                AppEnvironment.CurrentProject.ChangedSinceLastSave = true;
            }

            pnlToolbar.toolbarModel.UndoEnabled = true;
            redoStack.Entries.Clear();
            pnlToolbar.toolbarModel.RedoEnabled = false;
            undoStack.Entries.Push(aEntry);
        }

        /// <summary>
        /// The ActionID of the top entry sets the group, and entries keep being undone while the
        /// top entry has that ID. For example, with Z and Y (both ID 2) above X (ID 1), one undo
        /// processes Z and Y and stops at X. The loop relies on ProcessUndoStack removing the top
        /// entry from its first stack.
        /// </summary>
        public void ProcessUndo()
        {
            Guid actionGuid = Guid.Empty;

            while (undoStack.Entries.Count > 0)
            {
                UndoEntry ue = undoStack.Entries.Peek();
                if (actionGuid == Guid.Empty) actionGuid = ue.ActionID;
                if (ue.ActionID != actionGuid) break;
                ProcessUndoStack(undoStack, redoStack);
            }

            // Undone edits can leave single-point roots, so cleanup runs before the panels read
            // Roots.
            Root.CleanRoots(Roots);

            Program.MainForm.pnlPointDetails.UpdatePanel();
            Program.MainForm.pnlRootDetails.UpdatePanel();

            RootCanvas.Invalidate();
            // Refresh repaints synchronously, so the undone state shows before the toolbar update.
            RootCanvas.Refresh();

            pnlToolbar.toolbarModel.UndoEnabled = undoStack.Entries.Count == 0 ? false : true;
            pnlToolbar.toolbarModel.RedoEnabled = redoStack.Entries.Count == 0 ? false : true;
            pnlToolbar.UpdateToolbar();
        }

        /// <summary>
        /// Mirrors ProcessUndo with the stacks swapped. One call reapplies every redo entry sharing
        /// the top entry's ActionID and moves them back to the undo stack.
        /// </summary>
        public void ProcessRedo()
        {
            Guid actionGuid = Guid.Empty;

            while (redoStack.Entries.Count > 0)
            {
                UndoEntry ue = redoStack.Entries.Peek();
                if (actionGuid == Guid.Empty) actionGuid = ue.ActionID;
                if (ue.ActionID != actionGuid) break;
                ProcessUndoStack(redoStack, undoStack);
            }
            Root.CleanRoots(Roots);

            Program.MainForm.pnlPointDetails.UpdatePanel();
            Program.MainForm.pnlRootDetails.UpdatePanel();

            RootCanvas.Invalidate();
            RootCanvas.Refresh();

            pnlToolbar.toolbarModel.UndoEnabled = undoStack.Entries.Count == 0 ? false : true;
            pnlToolbar.toolbarModel.RedoEnabled = redoStack.Entries.Count == 0 ? false : true;
            pnlToolbar.UpdateToolbar();
        }
    }
}
