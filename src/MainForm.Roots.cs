/*
 * Holds the main window's editing state for roots. The current root and point have setters that
 * raise RootChanged and PointChanged, which the handlers at the end pass on to the detail panels;
 * alongside sit the mapping between image and canvas coordinates, recursive root drawing, and undo
 * and redo. Both undo and redo go through ProcessUndoStack, which pops an entry off one stack,
 * applies it in the matching direction and pushes it onto the other. Entries name roots by GUID,
 * so each step looks roots up again in the live Roots list of the current scan. Migrate Roots
 * copies the previous session's roots in and opens the alignment window, which is wired to the
 * main form's key handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Utilities;

namespace RootSnap
{
    /// <summary>
    /// The current root and point, the mapping between screen and image, root drawing and the
    /// undo machinery.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Raised on every assignment of CurrentPoint, even when the new value equals the old one.
        /// </summary>
        public event EventHandler PointChanged;

        /// <summary>
        /// Point data taken off by undoing an added point, handed back when it is redone.
        /// </summary>
        private Dictionary<AddPointUndoArgs, PointData> undonePointData = new Dictionary<AddPointUndoArgs, PointData>();

        #region Current root and point

        /// <summary>
        /// The root being edited. Setting it first cleans the roots, unless cleanOnCurrentRootChange
        /// is off, and raises RootChanged.
        /// </summary>
        public Root CurrentRoot
        {
            get { return m_currentRoot; }
            set
            {
                // Cleaning runs before the new root is stored, so it still sees the old selection.
                // With no scan open, Roots is null and cleaning is skipped.
                if (cleanOnCurrentRootChange && Roots != null)
                {
                    Root.CleanRoots(Roots);
                }
                m_currentRoot = value;
                // RootChanged fires even when the same root is assigned again.
                if (RootChanged != null)
                {
                    RootChanged(this, EventArgs.Empty);
                }
            }
        }

        public PointF CurrentPoint
        {
            get { return mCurrentPoint; }
            set
            {
                // ProcessUndoStack writes mCurrentPoint directly, which moves the selection
                // without raising PointChanged.
                mCurrentPoint = value;
                if (PointChanged != null)
                {
                    PointChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The live root list of the current scan.
        /// </summary>
        public List<Root> Roots
        {
            get
            {
                // Null whenever no project or no scan is open, so callers that use Roots need an
                // open scan.
                if (AppEnvironment.CurrentProject == null || AppEnvironment.CurrentProject.CurrentScan == null)
                {
                    return null;
                }
                return AppEnvironment.CurrentProject.CurrentScan.Roots;
            }
        }

        /// <summary>
        /// Makes aRoot and aPoint current and scrolls the canvas to aPointToShow when it lies off
        /// screen.
        /// </summary>
        public void ShowAndSelectPoint(Root aRoot, PointF aPoint, PointF aPointToShow)
        {
            CurrentRoot = aRoot;
            CurrentPoint = aPoint;

            // Goes through getScreenPos so the visibility test uses the same pan and zoom as
            // drawing.
            PointF screen = getScreenPos(aPointToShow);
            // Skipped when no image is loaded. A point already inside the canvas leaves the pan
            // untouched.
            if (RootCanvas.BackgroundImage != null && !RootCanvas.ClientRectangle.Contains(Point.Round(screen)))
            {
                // This pan puts the point at the canvas centre. For example, with Width 800, Zoom
                // 2 and X 1000, currentX becomes 400/2 − 1000 = −800, and getScreenPos then gives
                // (1000 − 800) × 2 = 400, the middle.
                RootCanvas.currentX = (float)(RootCanvas.Width / 2.0 / RootCanvas.Zoom - aPointToShow.X);
                RootCanvas.currentY = (float)(RootCanvas.Height / 2.0 / RootCanvas.Zoom - aPointToShow.Y);
            }
            // Repaints in every case, so the new selection shows even when no scrolling happened.
            RootCanvas.Invalidate();
        }

        /// <summary>
        /// Points every root of aRoots, and all below them, at its parent.
        /// </summary>
        public void FixRootsParent(Root aParent, List<Root> aRoots)
        {
            // Depth first: each root gets its parent before its own sub roots are walked. Passing
            // null as aParent makes the listed roots top level.
            foreach (Root r in aRoots)
            {
                r.Parent = aParent;
                FixRootsParent(r, r.Roots);
            }
        }

        #endregion

        #region Screen and image coordinates

        /// <summary>
        /// Where an image point is drawn on the canvas: the image sits at the pan offset, scaled
        /// by the zoom.
        /// </summary>
        public PointF getScreenPos(PointF aImagePoint)
        {
            // For example, image point (10, 20) with currentX −5, currentY 0 and Zoom 3 lands at
            // ((10 − 5) × 3, (20 + 0) × 3) = (15, 60).
            return new PointF((float)((aImagePoint.X + RootCanvas.currentX) * RootCanvas.Zoom), (float)((aImagePoint.Y + RootCanvas.currentY) * RootCanvas.Zoom));
        }

        public Point getScreenPointWithOffset(Point aScreenPoint)
        {
            // Both conversions pass straight to the canvas, which owns the pan and zoom.
            return RootCanvas.getScreenPointWithOffset(aScreenPoint);
        }

        public PointF getImagePos(PointF aScreenPointWithOffset)
        {
            return RootCanvas.getImagePos(aScreenPointWithOffset);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws a root and its sub roots as lines through their points. aScan is null for the
        /// current scan's roots; an earlier session's roots are drawn faded and never highlighted.
        /// </summary>
        public void DrawRoot(System.Drawing.Graphics g, Root aRoot, Scan aScan)
        {
            // Set once here; the recursive overload below draws every level with it.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            DrawRoot(g, aRoot, aScan, 0);
        }

        private void DrawRoot(System.Drawing.Graphics g, Root aRoot, Scan aScan, int aDepth)
        {
            // Top level roots keep their own colour. Sub roots get a colour from
            // GraphicsUtil.SetSaturation, based on their depth.
            Color color = aDepth == 0 ? aRoot.Color : GraphicsUtil.SetSaturation(aRoot.Color, aDepth);
            if (aScan != null)
            {
                // Color.FromArgb(alpha, color) replaces the alpha rather than scaling it. Earlier
                // sessions' roots therefore get 90 of 255 whatever their colour.
                color = Color.FromArgb(90, color);
            }
            // Only roots of the current scan can be drawn as selected, even if an earlier root is
            // the same object.
            bool current = aScan == null && aRoot == CurrentRoot;

            PointF[] points = new PointF[aRoot.Points.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = getScreenPos(aRoot.Points[i]);
            }

            // DrawLines needs at least two points, so a one-point root is shown only by its dot.
            if (points.Length > 1)
            {
                if (current)
                {
                    // The wide band in the selection colour is drawn first, so the 3-pixel root
                    // line sits on top of it with about 2 pixels of highlight showing on each
                    // side.
                    using (Pen highlight = new Pen(selectionPen.Color, 7f))
                    {
                        g.DrawLines(highlight, points);
                    }
                }
                using (Pen pen = new Pen(color, 3f))
                {
                    g.DrawLines(pen, points);
                }
            }

            // One pen and two brushes serve every point of this root and are disposed after the
            // loop. The diameter circle's alpha of 120 again replaces the root colour's alpha.
            using (Pen diameterPen = new Pen(Color.FromArgb(120, color), 1f))
            using (Brush pointBrush = new SolidBrush(color))
            using (Brush lockedBrush = new SolidBrush(Color.FromArgb(200, 0, 64, 255)))
            {
                for (int i = 0; i < points.Length; i++)
                {
                    // Points without point data get a plain dot and no diameter circle.
                    PointData data = PointData.FindPointData(aRoot.Points[i], aRoot.PointData);
                    if (data != null && data.Diameter > 0)
                    {
                        // Diameter is in image units, so it is scaled by the zoom. For example,
                        // diameter 4 at zoom 2.5 gives a 10-pixel circle centred on the point.
                        float d = (float)(data.Diameter * RootCanvas.Zoom);
                        g.DrawEllipse(diameterPen, points[i].X - d / 2f, points[i].Y - d / 2f, d, d);
                    }
                    // A locked point is an 8-pixel blue square instead of the dot, whatever the
                    // root's colour.
                    if (data != null && data.Locked)
                    {
                        g.FillRectangle(lockedBrush, points[i].X - 4f, points[i].Y - 4f, 8f, 8f);
                    }
                    else
                    {
                        g.FillEllipse(pointBrush, points[i].X - 3f, points[i].Y - 3f, 6f, 6f);
                    }
                }
            }

            // The ring is drawn only when the current point lies on this root. Contains compares
            // PointF values exactly.
            if (current && aRoot.Points.Contains(CurrentPoint))
            {
                PointF p = getScreenPos(CurrentPoint);
                g.DrawEllipse(selectionPen, p.X - 7f, p.Y - 7f, 14f, 14f);
            }

            // Sub roots are drawn after their parent, so they paint over it.
            foreach (Root subRoot in aRoot.Roots)
            {
                DrawRoot(g, subRoot, aScan, aDepth + 1);
            }
        }

        #endregion

        #region Undo

        /// <summary>
        /// Takes the top entry off aFrom, undoes it when aFrom is the undo stack and redoes it
        /// otherwise, and puts the same entry on aTo. It works on the roots directly, since
        /// AddUndoEntry would clear the redo stack.
        /// </summary>
        public void ProcessUndoStack(UndoStack aFrom, UndoStack aTo)
        {
            UndoEntry entry = aFrom.Entries.Pop();
            // The direction is chosen by reference: only the undoStack field undoes, and any other
            // stack redoes.
            bool undo = aFrom == undoStack;

            switch (entry.Type)
            {
                case UndoStackType.MovePoint:
                    MovePointUndoArgs move = (MovePointUndoArgs)entry.Object;
                    Root moved = Root.FindRootByID(Roots, move.RootID);
                    // For example, a drag from (5, 5) to (8, 5) stores Point (8, 5) and
                    // OriginalPoint (5, 5). Undo moves (8, 5) back to (5, 5), and redo moves it
                    // forward again.
                    PointF from = undo ? move.Point : move.OriginalPoint;
                    PointF to = undo ? move.OriginalPoint : move.Point;
                    RootUtil.MovePoint(moved, from, to);
                    // A selection on the moved point follows it.
                    if (mCurrentPoint == from)
                    {
                        mCurrentPoint = to;
                    }
                    break;
                case UndoStackType.AddPoint:
                    ApplyAddPoint((AddPointUndoArgs)entry.Object, undo);
                    break;
                case UndoStackType.DetectGrowth:
                    List<AddPointUndoArgs> added = ((DetectGrowthUndoArgs)entry.Object).AddPointsUndoArgs;
                    if (undo)
                    {
                        // Undo takes the points off newest first. Redo then replays them in
                        // recorded order, so each ordinal refers to the root as it was when that
                        // point was added.
                        for (int i = added.Count - 1; i >= 0; i--)
                        {
                            ApplyAddPoint(added[i], true);
                        }
                    }
                    else
                    {
                        foreach (AddPointUndoArgs args in added)
                        {
                            ApplyAddPoint(args, false);
                        }
                    }
                    break;
                case UndoStackType.DeletePoint:
                    DeletePointUndoArgs delete = (DeletePointUndoArgs)entry.Object;
                    // Delete and join entries hold whole before and after snapshots, so undo and
                    // redo just swap one set of roots for the other.
                    ReplaceRoots(undo ? delete.RootsAfterDelete : delete.RootsBeforeDelete, undo ? delete.RootsBeforeDelete : delete.RootsAfterDelete);
                    break;
                case UndoStackType.JoinRoots:
                    JoinRootsUndoArgs join = (JoinRootsUndoArgs)entry.Object;
                    ReplaceRoots(undo ? join.NewRoots : join.OldRoots, undo ? join.OldRoots : join.NewRoots);
                    break;
                case UndoStackType.LockPoint:
                    LockPointUndoArgs lockArgs = (LockPointUndoArgs)entry.Object;
                    Root locked = Root.FindRootByID(Roots, lockArgs.RootID);
                    if (locked != null)
                    {
                        // The entry stores the locked state after the action, so undo writes its
                        // opposite. A point without data gets fresh data first.
                        GetOrAddPointData(locked, lockArgs.Point).Locked = undo ? !lockArgs.Locked : lockArgs.Locked;
                    }
                    break;
                case UndoStackType.DeleteAll:
                    DeleteAllUndoArgs deleteAll = (DeleteAllUndoArgs)entry.Object;
                    // Each stored root is removed first, so undo cannot add a second copy and redo
                    // just removes them. Undo puts them back at top level.
                    foreach (Root r in deleteAll.Roots)
                    {
                        Root.RemoveRoot(Roots, r);
                        if (undo)
                        {
                            Roots.Add(r);
                        }
                    }
                    break;
                case UndoStackType.AdjustDiameter:
                    AdjustDiameterUndoArgs diameter = (AdjustDiameterUndoArgs)entry.Object;
                    Root resized = Root.FindRootByID(Roots, diameter.RootID);
                    if (resized != null)
                    {
                        // Cloned before use, so the object held by the entry is not the one placed
                        // in the root, and the entry can be applied again later.
                        PointData data = (PointData)(undo ? diameter.OldPointData : diameter.NewPointData).Clone();
                        int index = PointData.FindPointDataIndex(diameter.Point, resized.PointData);
                        // −1 means the point has no data yet, so the data is appended.
                        if (index == -1)
                        {
                            resized.PointData.Add(data);
                        }
                        else
                        {
                            resized.PointData[index] = data;
                        }
                    }
                    break;
            }

            // A root swapped for its copy is looked up again, so the selection follows it.
            if (m_currentRoot != null)
            {
                // This becomes null when the root no longer exists, for example after undoing the
                // add of its only point.
                m_currentRoot = Root.FindRootByID(Roots, m_currentRoot.GUID);
            }
            if (AppEnvironment.CurrentProject != null)
            {
                AppEnvironment.CurrentProject.ChangedSinceLastSave = true;
            }
            // The same entry object moves between the stacks, so one edit can be undone and redone
            // any number of times.
            aTo.Entries.Push(entry);
        }

        /// <summary>
        /// Undo takes the added point off its root; redo puts it back at its ordinal, first
        /// rebuilding the root from the stored GUID, parent, colour, alias and status if the root
        /// has gone.
        /// </summary>
        private void ApplyAddPoint(AddPointUndoArgs aArgs, bool aUndo)
        {
            Root root = Root.FindRootByID(Roots, aArgs.RootID);
            if (aUndo)
            {
                // A root that is already gone leaves nothing to undo.
                if (root == null) return;
                root.Points.Remove(aArgs.Point);
                PointData data = PointData.FindPointData(aArgs.Point, root.PointData);
                // Data is taken off only when no equal point remains on the root. It is kept under
                // this args object so the redo of the same entry can find it.
                if (data != null && !root.Points.Contains(aArgs.Point))
                {
                    root.PointData.Remove(data);
                    undonePointData[aArgs] = data;
                }
                return;
            }

            // When no root has the stored GUID, one is rebuilt with that GUID, so later entries
            // that name it find it again. Its numeric ID is new, from GetNextID.
            if (root == null)
            {
                Root parent = Root.FindRootByID(Roots, aArgs.RootParentID);
                root = new Root(parent, Root.GetNextID(Roots), new List<PointF>(), aArgs.RootColor);
                root.GUID = aArgs.RootID;
                root.Alias = aArgs.RootAlias;
                root.Status = aArgs.RootStatus;
                // If the parent is not found either, the rebuilt root goes to the top level.
                if (parent != null)
                {
                    parent.Roots.Add(root);
                }
                else
                {
                    Roots.Add(root);
                }
            }
            // A negative ordinal appends, and an ordinal past the end is clamped. For example,
            // ordinal 5 on a root with 3 points inserts at 3.
            int ordinal = aArgs.Ordinal < 0 ? root.Points.Count : Math.Min(aArgs.Ordinal, root.Points.Count);
            root.Points.Insert(ordinal, aArgs.Point);
            PointData undone;
            // Data saved by the matching undo is restored once and then dropped from the
            // dictionary.
            if (undonePointData.TryGetValue(aArgs, out undone))
            {
                undonePointData.Remove(aArgs);
                root.PointData.Add(undone);
            }
        }

        /// <summary>
        /// Takes out every root with the GUID of one in aRemove or aAdd, then puts in copies of
        /// aAdd, each under its parent where that parent is present.
        /// </summary>
        private void ReplaceRoots(List<Root> aRemove, List<Root> aAdd)
        {
            foreach (Root r in aRemove)
            {
                Root.RemoveRoot(Roots, r);
            }
            foreach (Root r in aAdd)
            {
                Root.RemoveRoot(Roots, r);
            }
            foreach (Root r in aAdd)
            {
                // The snapshot is cloned so that it stays untouched and can be applied again on
                // the next undo or redo.
                Root copy = (Root)r.Clone();
                // The parent is resolved by GUID in the live tree, because the snapshot's Parent
                // may be an object that was just removed.
                copy.Parent = r.Parent == null ? null : Root.FindRootByID(Roots, r.Parent.GUID);
                if (copy.Parent != null)
                {
                    copy.Parent.Roots.Add(copy);
                }
                else
                {
                    Roots.Add(copy);
                }
                // The copy's sub roots are pointed at the copy rather than at the snapshot's root.
                FixRootsParent(copy, copy.Roots);
            }
        }

        /// <summary>
        /// Creates default data at the point when it has none, so callers can always set a field on
        /// the result.
        /// </summary>
        private static PointData GetOrAddPointData(Root aRoot, PointF aPoint)
        {
            PointData data = PointData.FindPointData(aPoint, aRoot.PointData);
            if (data == null)
            {
                data = new PointData();
                data.Location = aPoint;
                aRoot.PointData.Add(data);
            }
            return data;
        }

        #endregion

        #region Handlers

        private void MainForm_RootDataChanged(object sender, RootDataChangedEventArgs e)
        {
            // The canvas always repaints, but the panels update only when the changed root is the
            // current one.
            RootCanvas.Invalidate();
            if (e.RootUpdated == CurrentRoot)
            {
                pnlRootDetails.UpdatePanelDelayed();
                pnlPointDetails.UpdatePanelDelayed();
            }
        }

        private void MainForm_RootChanged(object sender, EventArgs e)
        {
            // Both panels get the new root before their delayed update, so the update reads the
            // right root.
            pnlRootDetails.CurrentRoot = CurrentRoot;
            pnlPointDetails.CurrentRoot = CurrentRoot;
            pnlRootDetails.UpdatePanelDelayed();
            pnlPointDetails.UpdatePanelDelayed();
        }

        private void MainForm_PointChanged(object sender, EventArgs e)
        {
            pnlPointDetails.UpdatePanelDelayed();
        }

        /// <summary>
        /// Brings the menu bar back when it has been hidden.
        /// </summary>
        private void showMenubar()
        {
            mnuMainMenu.Visible = true;
            pnlShowMenuTrigger.Visible = false;
        }

        private void mnuShowPreviousRoots_Click(object sender, EventArgs e)
        {
            // The check is flipped here, and the canvas repaints so the change shows at once.
            mnuShowPreviousRoots.Checked = !mnuShowPreviousRoots.Checked;
            RootCanvas.Invalidate();
        }

        /// <summary>
        /// Copies the previous session's roots of this window into the current scan and enters
        /// the alignment mode, where the arrow keys move them and Enter or Esc fixes them.
        /// </summary>
        private void mnuMigrateRoots_Click(object sender, EventArgs e)
        {
            Scan previous = AppEnvironment.CurrentProject.GetPreviousScanForCurrentWindow();
            // Stops with a message when there is no previous session or it has no roots, and
            // leaves the current scan unchanged.
            if (previous == null || previous.Roots.Count == 0)
            {
                MessageBox.Show("The previous session of this window has no roots to migrate.", "RootSnap!");
                return;
            }

            CurrentActionID = Guid.NewGuid();
            foreach (Root r in previous.Roots)
            {
                // Clones are added, so the previous session's roots stay as they were.
                Roots.Add((Root)r.Clone());
            }
            // Run over the whole list from null, so every top level root, copied or not, is
            // parentless and every sub root points at its own parent.
            FixRootsParent(null, Roots);
            AppEnvironment.CurrentProject.CurrentScan.RootsOffset = PointF.Empty;
            AppEnvironment.CurrentProject.ChangedSinceLastSave = true;

            pointAlignmentMode = true;
            AlignRootsDialog = new AlignRootsDialog();
            // The alignment window's key events go to the main form's handlers, so the arrow keys,
            // Enter and Esc work whichever of the two windows has the keyboard.
            AlignRootsDialog.PreviewKeyDown += MainForm_PreviewKeyDown;
            AlignRootsDialog.KeyDown += MainForm_KeyDown;
            // Shown owned by the main form and not modal. Activate then hands focus back to the
            // main form.
            AlignRootsDialog.Show(this);
            this.Activate();
            RootCanvas.Invalidate();
        }

        private void mnuLicenseKeyNag_Click(object sender, EventArgs e)
        {
            // The activation dialog is modal and is disposed when it closes.
            using (UI.LicenseActivation activation = new UI.LicenseActivation())
            {
                activation.ShowDialog(this);
            }
        }

        private void tsView_MouseLeave(object sender, EventArgs e)
        {
            RootCanvas.Invalidate();
        }

        private void visibleCanvas_Load(object sender, EventArgs e)
        {
            RootCanvas.showPixels = pnlToolbar.toolbarModel.SmoothPixels;
        }

        private void pnlToolbar_Load(object sender, EventArgs e)
        {
            // Runs the resize layout once at load, so the toolbar is laid out before any real
            // resize happens.
            pnlToolbar_Resize(sender, e);
        }

        #endregion
    }
}
