/*
 * Fills the Image side panel with the current scan's details and totals. The constructor stacks a
 * thumbnail, a column of caption and value rows, and a statistics panel. UpdatePanel fills the
 * labels and then recomputes the totals. RefreshImageStatistics walks the whole root tree,
 * measures each root on its own through InternalStatistics and builds four Statistic entries;
 * these are kept in Statistics and handed to the statistics panel only while this panel is visible
 * and expanded. The parameterless UpdatePanel keeps an existing thumbnail, so a new thumbnail is
 * taken only when true is passed or none exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Dialogs.Controls;
using RootSnap.Utilities;
using RootSnap.Utilities.RootStatistics;

namespace RootSnap.Panels
{
    /// <summary>
    /// Image Details: the current scan's numbers and image, its totals over all roots, and the
    /// estimated share of root pixels.
    /// </summary>
    public class ImagePanel : DetailsPanel
    {
        /// <summary>
        /// The totals last shown.
        /// </summary>
        public List<Statistic> Statistics = new List<Statistic>();

        public PictureBox picThumbnail;
        public Label lblTube;
        public Label lblWindow;
        public Label lblSession;
        public Label lblCreated;
        public Label lblExperiment;
        public Label lblSize;
        public Label lblRootRatio;
        private StatisticsPanel pnlStatistics;

        /// <summary>
        /// 300 is the expanded width, which AddValueRow also uses to size its value labels.
        /// </summary>
        public ImagePanel() : base("Image", 300)
        {
            int top = 8;
            picThumbnail = new PictureBox();
            picThumbnail.SizeMode = PictureBoxSizeMode.Zoom;
            picThumbnail.SetBounds(8, top, 280, 160);
            pnlContent.Controls.Add(picThumbnail);
            // 160 for the thumbnail plus a 6-pixel gap before the first row.
            top += 166;

            lblTube = AddValueRow("Tube", ref top);
            lblWindow = AddValueRow("Window", ref top);
            lblSession = AddValueRow("Session", ref top);
            lblCreated = AddValueRow("Created", ref top);
            lblExperiment = AddValueRow("Experiment", ref top);
            lblSize = AddValueRow("Size", ref top);
            // This row is filled by RefreshImageStatistics, not by UpdatePanel.
            lblRootRatio = AddValueRow("Root %", ref top);

            pnlStatistics = new StatisticsPanel();
            // Placed 6 pixels below the last row, at the full expanded width.
            pnlStatistics.SetBounds(0, top + 6, 300, 260);
            pnlStatistics.BackColor = Color.FromArgb(32, 32, 32);
            pnlContent.Controls.Add(pnlStatistics);
        }

        public override void UpdatePanel()
        {
            // The base class's toggle button and delayed timer call this, so they never reload the
            // thumbnail.
            UpdatePanel(false);
        }

        /// <summary>
        /// Shows the current scan; aReloadImage also takes a fresh thumbnail of its image.
        /// </summary>
        public void UpdatePanel(bool aReloadImage)
        {
            Project project = AppEnvironment.CurrentProject;
            // Returns without change if any of project, scan or tube is missing, leaving the old
            // values shown.
            if (project == null || project.CurrentScan == null || project.CurrentTube == null) return;
            Scan scan = project.CurrentScan;

            // Tube, window and session numbers are shown one higher than stored, so the first is
            // 1.
            lblTube.Text = (project.CurrentTube.TubeNumber + 1).ToString();
            lblWindow.Text = (scan.WindowNumber + 1).ToString();
            lblSession.Text = (scan.ScanNumber + 1).ToString();
            lblCreated.Text = scan.Created.ToString("g");
            lblExperiment.Text = scan.Experiment;
            // One decimal at most, for example 210 x 148.5 mm.
            lblSize.Text = string.Format("{0:0.#} x {1:0.#} mm", scan.ActualCroppedImagePhysicalSizeInMM.Width, scan.ActualCroppedImagePhysicalSizeInMM.Height);

            if (aReloadImage || picThumbnail.Image == null)
            {
                // The thumbnail is 280 wide and keeps the image's aspect ratio. For example, a
                // 4000 × 3000 image gives 280 × 3000 / 4000 = 210 high. The Max calls guard
                // against a zero width and a zero height.
                picThumbnail.Image = scan.AdjustedImage == null ? null : new Bitmap(scan.AdjustedImage, new Size(280, Math.Max(1, 280 * scan.AdjustedImage.Height / Math.Max(1, scan.AdjustedImage.Width))));
            }
            RefreshImageStatistics();
        }

        /// <summary>
        /// Totals over every root of the scan, measured as the export measures each root: its own
        /// points, without its sub roots, which are counted as roots of their own.
        /// </summary>
        public void RefreshImageStatistics()
        {
            Project project = AppEnvironment.CurrentProject;
            // Nothing changes when no scan is open.
            if (project == null || project.CurrentScan == null) return;
            Scan scan = project.CurrentScan;

            float length = 0, diameter = 0;
            int count = 0, diameterCount = 0;
            // The four totals are summed by reference across the whole tree.
            AddRootTotals(scan.Roots, scan, ref length, ref diameter, ref count, ref diameterCount);

            Statistic roots = new Statistic();
            roots.Title = "Roots";
            // The count includes roots at every depth, not only top level ones.
            roots.Data = count;
            roots.FormatMask = "0";
            roots.UOM = "";

            Statistic totalLength = new Statistic();
            totalLength.Title = "Total Root Length";
            totalLength.Data = length;
            // FixUOM takes the unit and the value by reference, so it may change both. FormatMask
            // is set afterwards.
            StatUtil.FixUOM(ref totalLength.UOM, ref totalLength.Data, false, false);
            totalLength.FormatMask = "0.0";

            Statistic averageDiameter = new Statistic();
            averageDiameter.Title = "Avg Diameter";
            // The divisor is the number of diameter samples, not of roots. For example, a sum of 6
            // over 4 samples gives 1.5, and no samples gives 0.
            averageDiameter.Data = diameterCount == 0 ? 0 : diameter / diameterCount;
            StatUtil.FixUOM(ref averageDiameter.UOM, ref averageDiameter.Data, false, false);
            averageDiameter.FormatMask = "0.00";

            Statistic ratio = new Statistic();
            ratio.Title = "Root %";
            // The ratio is multiplied by 100, so 0.125 is shown as 12.5.
            ratio.Data = scan.SoilRootRatio * 100f;
            ratio.FormatMask = "0.0";
            ratio.UOM = "%";

            Statistics = new List<Statistic> { roots, totalLength, averageDiameter, ratio };
            // The label updates even while the panel is collapsed.
            lblRootRatio.Text = ratio.Data.ToString("0.0") + " %";
            // While hidden or collapsed, only Statistics is refreshed. Expanding through the
            // toggle button calls UpdatePanel, which recomputes the totals and shows them.
            if (Visible && Expanded)
            {
                pnlStatistics.SetStatistics(Statistics);
            }
        }

        private static void AddRootTotals(List<Root> aRoots, Scan aScan, ref float aLength, ref float aDiameter, ref int aCount, ref int aDiameterCount)
        {
            foreach (Root r in aRoots)
            {
                // A bare Root holding only this root's points and point data is what gets
                // measured, so r itself is never passed to InternalStatistics.
                Root own = new Root();
                own.Points.AddRange(r.Points);
                own.PointData.AddRange(r.PointData);
                InternalStatistics.RootDetailTotals totals = InternalStatistics.GetRootDetailTotals(own, aScan);
                aLength += totals.Length;
                aDiameter += totals.Diameter;
                // totals.Count adds to the divisor of the average diameter.
                aDiameterCount += totals.Count;
                aCount++;
                // Depth first, so each sub root is measured right after its parent.
                AddRootTotals(r.Roots, aScan, ref aLength, ref aDiameter, ref aCount, ref aDiameterCount);
            }
        }
    }
}
