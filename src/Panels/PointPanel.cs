/*
 * Shows the current point's location, diameter, angle, mapping method and lock state, with a
 * magnified round clip of the scan image around it. UpdatePanel pulls the current root and point
 * from the main form and passes them to LoadPointDetails, which fills the labels and hands the
 * point's data to the image tile. The tile's mouse events close the loop: a press adds that data
 * to the root if it is new, and a release reloads the details. A shared updating flag keeps
 * programmatic changes to the lock box from being written back as user edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.UI.Controls;
using RootSnap.Utilities;

namespace RootSnap.Panels
{
    /// <summary>
    /// Point Details: the current point's data and a magnified view of it, where dragging sets the
    /// point's angle.
    /// </summary>
    public class PointPanel : DetailsPanel
    {
        /// <summary>
        /// Kept from the last LoadPointDetails call so the tile's mouse handlers and the lock box
        /// act on the point that is on screen.
        /// </summary>
        public Root CurrentRoot = null;
        public PointF CurrentPoint = PointF.Empty;

        public PointImageTile pointImageTile;
        public Label lblLocation;
        public Label lblDiameter;
        public Label lblAngle;
        public Label lblMappingMethod;
        public CheckBox chkLocked;
        /// <summary>
        /// True while LoadPointDetails fills the controls, so chkLocked_CheckedChanged can tell its
        /// own changes from the user's.
        /// </summary>
        private bool updating = false;

        public PointPanel() : base("Point", 270)
        {
            int top = 8;
            lblLocation = AddValueRow("Location", ref top);
            lblDiameter = AddValueRow("Diameter", ref top);
            lblAngle = AddValueRow("Angle", ref top);
            lblMappingMethod = AddValueRow("Mapping", ref top);

            chkLocked = new CheckBox();
            chkLocked.Text = "Locked";
            chkLocked.SetBounds(8, top, 200, 22);
            chkLocked.CheckedChanged += chkLocked_CheckedChanged;
            pnlContent.Controls.Add(chkLocked);
            top += 28;

            pointImageTile = new PointImageTile();
            pointImageTile.Location = new Point(8, top);
            // For a point that had no data yet, LoadPointDetails built a new PointData without
            // adding it. This press adds it to the root, and the Contains check keeps repeated
            // presses from adding it twice.
            pointImageTile.MouseDown += delegate
            {
                if (CurrentRoot != null && SampleData != null && !CurrentRoot.PointData.Contains(SampleData))
                {
                    CurrentRoot.PointData.Add(SampleData);
                }
            };
            // Reloads after a release so the labels show whatever the tile changed during the
            // drag.
            pointImageTile.MouseUp += delegate { LoadPointDetails(CurrentRoot, CurrentPoint); };
            pnlContent.Controls.Add(pointImageTile);
        }

        /// <summary>
        /// The data of the point shown, handed on to the magnified view.
        /// </summary>
        public PointData SampleData
        {
            get { return pointImageTile.SampleData; }
            set { pointImageTile.SampleData = value; }
        }

        public override void UpdatePanel()
        {
            if (Program.MainForm != null)
            {
                LoadPointDetails(Program.MainForm.CurrentRoot, Program.MainForm.CurrentPoint);
            }
        }

        /// <summary>
        /// Shows aPoint of aRoot; a null root or a point the root does not hold clears the panel. A
        /// point with no data yet is shown with new data, which joins the root once the angle is
        /// set in the magnified view.
        /// </summary>
        public void LoadPointDetails(Root aRoot, PointF aPoint)
        {
            // Stored before the checks below, so a cleared panel still remembers the root and
            // point it was given.
            CurrentRoot = aRoot;
            CurrentPoint = aPoint;
            // The finally block resets the flag on the early return for a cleared panel as well as
            // on an exception.
            updating = true;
            try
            {
                if (aRoot == null || !aRoot.Points.Contains(aPoint))
                {
                    lblLocation.Text = lblDiameter.Text = lblAngle.Text = lblMappingMethod.Text = "";
                    chkLocked.Checked = false;
                    chkLocked.Enabled = false;
                    pointImageTile.BackgroundImage = null;
                    SampleData = null;
                    return;
                }

                // When no data is found, the new data is not added to the root here; the tile's
                // MouseDown handler adds it.
                PointData data = PointData.FindPointData(aPoint, aRoot.PointData);
                if (data == null)
                {
                    data = new PointData();
                    data.Location = aPoint;
                }

                // Read without a null check, so showing a point needs a loaded project with a
                // current scan.
                Scan scan = AppEnvironment.CurrentProject.CurrentScan;
                lblLocation.Text = string.Format("{0:0.#}, {1:0.#} px", aPoint.X, aPoint.Y);
                // Diameter is shown in pixels and converted to millimetres with the scan's
                // horizontal DPI.
                lblDiameter.Text = string.Format("{0:0.##} px ({1:0.###} mm)", data.Diameter, GraphicsUtil.PixelsToMM(data.Diameter, scan.ActualDPI.Width));
                lblAngle.Text = data.ContainsRootPath() ? data.Angle.ToString("0.#") + "°" : "none";
                // Every method other than Automatic is shown as "User".
                lblMappingMethod.Text = data.MappingMethod == PointData.MappingMethodEnum.Automatic ? "Automatic" : "User";
                chkLocked.Enabled = true;
                chkLocked.Checked = data.Locked;

                // The 1000×1000 clip is built only while the panel is visible and expanded.
                // Otherwise the previous background is kept.
                if (Visible && Expanded && scan.AdjustedImage != null)
                {
                    pointImageTile.BackgroundImage = GraphicsUtil.getRoundBitmapClip(scan.AdjustedImage, new Size(1000, 1000), aPoint);
                }
                SampleData = data;
            }
            finally
            {
                updating = false;
            }
        }

        private void chkLocked_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores changes made by LoadPointDetails and clicks made when no root is loaded.
            if (updating || CurrentRoot == null) return;
            // A fresh action id is set before the lock change, so that change carries its own id.
            Program.MainForm.CurrentActionID = Guid.NewGuid();
            Root.SetPointLock(CurrentPoint, CurrentRoot, false, chkLocked.Checked);
            Program.MainForm.RootCanvas.Invalidate();
        }
    }
}
