/*
 * Shows the windows of the project's current scan on its current tube as a vertical list of
 * owner-drawn thumbnail rows, each labelled with the depth where that window starts.
 * UpdateSessions drives a reload: it clears the items, has SetSizesAndImages rebuild the
 * per-window bitmaps, sizes and start depths, and then adds one item per window. It must fill
 * those lists before adding items, because OnMeasureItem and OnDrawItem look them up by item
 * index. OnMouseDown turns two nearby, quick left presses on the same selected row into a double
 * click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Utilities;

namespace RootSnap.UI.Controls
{
    public class ScanImageListBox : ListBox
    {
        public Bitmap BufferedImage = null;

        /// <summary>
        /// Running start depth of each window in whole millimetres: entry i is the sum of the
        /// heights of windows 0 to i-1, so heights of 200, 215 and 210 give 0, 200 and 415.
        /// </summary>
        private int[] windowHeightsInMM = new int[0];
        public float DrawingRatioX_ForWidestScan = 0;
        /// <summary>
        /// Physical size of the largest window, taken either from the widest or from the tallest
        /// window; the second pass in SetSizesAndImages scales every row against it.
        /// </summary>
        public SizeF LargestScanInMM = SizeF.Empty;
        public SizeF LargestScanInMMDPI = SizeF.Empty;
        /// <summary>
        /// Images, ImageSizes and ImageTotalOffsets are replaced together at the end of
        /// SetSizesAndImages, so entry i in each belongs to list item i.
        /// </summary>
        public List<Bitmap> Images = new List<Bitmap>();

        public List<Size> ImageSizes = new List<Size>();
        public List<float> ImageTotalOffsets = new List<float>();
        public List<float> ImageRatios = new List<float>();

        private Bitmap bufferBitmap = null;
        private Graphics bufferedItemGraphics = null;
        /// <summary>
        /// lastTick, lastClick and lastSelectedWindow hold the previous mouse press, which
        /// OnMouseDown compares against to build a double click.
        /// </summary>
        private long lastTick = DateTime.Now.Ticks;
        private PointF lastClick = PointF.Empty;
        private int lastSelectedWindow = -1;

        private IContainer components = null;

        public ScanImageListBox()
        {
            InitializeComponent();
            // Opaque with AllPaintingInWmPaint skips the background erase, since OnDrawItem paints
            // every pixel of each row itself.
            SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
            DoubleBuffered = true;
            ScrollAlwaysVisible = true;
            // OwnerDrawVariable makes the list call OnMeasureItem for each item, so rows can take
            // the heights of their own bitmaps.
            DrawMode = DrawMode.OwnerDrawVariable;
            SelectionMode = SelectionMode.One;
            // With IntegralHeight off, the control keeps whatever height it is given, even when
            // the last row is only partly visible.
            IntegralHeight = false;
        }

        public void UpdateSessions(bool aKeepSelection, bool aReloadImages)
        {
            int lastSelection = SelectedIndex;

            // When no reload is asked for, the list is left exactly as it is.
            if (aReloadImages == false)
            {
                return;
            }
            else
            {
                Items.Clear();
                Invalidate();
                Refresh();

                if (aReloadImages || Images.Count == 0)
                {
                    // Rebuilds the bitmaps and depths; it has to run before the items are added
                    // below.
                    SetSizesAndImages();
                }

                for (int i = 0; i < windowHeightsInMM.Count(); i++)
                {
                    // The item value is just the window index; drawing and measuring look
                    // everything up by that index.
                    Items.Add(i);
                }

                if (aKeepSelection)
                {
                    // The earlier selection is restored only if it still exists; with 3 selected
                    // before and only 2 items now, the selection falls back to 0.
                    if (Items.Count > lastSelection && lastSelection != -1)
                    {
                        SelectedIndex = lastSelection;
                    }
                    else if (Items.Count > 0)
                    {
                        SelectedIndex = 0;
                    }
                }
                else
                {
                    if (Items.Count > 0)
                    {
                        SelectedIndex = 0;
                    }
                }
            }
        }

        private void SetSizesAndImages()
        {
            List<Bitmap> imgs = new List<Bitmap>();
            List<float> imgTotalOffsets = new List<float>();
            List<Size> imgSizes = new List<Size>();
            ImageRatios.Clear();

            Size canvasSize;
            List<int> imgMinimumSize = new List<int>();
            float currentEnd = 0;
            SizeF maxDimensionWidth = SizeF.Empty;
            SizeF maxDimensionHeight = SizeF.Empty;
            SizeF maxDimensionWidthInch = SizeF.Empty;
            SizeF maxDimensionHeightInch = SizeF.Empty;

            int cnt = 0;
            // First pass: records each window's start depth and finds the widest and the tallest
            // windows together with their DPI.
            foreach (int windowScan in AppEnvironment.CurrentProject.CurrentTube.GetWindows(AppEnvironment.CurrentProject.CurrentScan.ScanNumber))
            {
                // Adds the depth before this window's height is added, so each entry is where the
                // window begins.
                imgMinimumSize.Add((int)currentEnd);
                Scan scan = AppEnvironment.CurrentProject.GetScan(AppEnvironment.CurrentProject.CurrentTube.TubeNumber, AppEnvironment.CurrentProject.CurrentScan.ScanNumber, windowScan);
                
                if (scan != null)
                {
                    Scan.LoadThumbnailImages(scan, AppEnvironment.CurrentProject.Filename);
                }

                if (scan == null || scan.AdjustedImageThumbnail == null)
                {
                    currentEnd += scan.ActualCroppedImagePhysicalSizeInMM.Height;
                    
                    if (scan.ActualCroppedImagePhysicalSizeInMM.Width > maxDimensionWidth.Width)
                    {
                        maxDimensionWidth = scan.ActualCroppedImagePhysicalSizeInMM;
                        // A window without a thumbnail is counted at 96 DPI, the same resolution
                        // used to size its placeholder below.
                        maxDimensionWidthInch = new SizeF(96, 96);
                    }
                    if (scan.ActualCroppedImagePhysicalSizeInMM.Height > maxDimensionHeight.Height)
                    {
                        maxDimensionHeight = scan.ActualCroppedImagePhysicalSizeInMM;
                        maxDimensionHeightInch = new SizeF(96, 96);
                    }
                }
                else
                {
                    currentEnd += scan.ActualCroppedImagePhysicalSizeInMM.Height;
                    
                    if (scan.ActualCroppedImagePhysicalSizeInMM.Width > maxDimensionWidth.Width)
                    {
                        maxDimensionWidth = scan.ActualCroppedImagePhysicalSizeInMM;
                        maxDimensionWidthInch = scan.DPI;
                    }
                    if (scan.ActualCroppedImagePhysicalSizeInMM.Height > maxDimensionHeight.Height)
                    {
                        maxDimensionHeight = scan.ActualCroppedImagePhysicalSizeInMM;
                        maxDimensionHeightInch = scan.DPI;
                    }
                }
                cnt++;
            }

            // Picks the largest window by comparing the tallest height with the widest width; with
            // a widest window of 60×180 mm and a tallest of 50×200 mm, 200 > 60, so
            // LargestScanInMM becomes 50×200.
            if (maxDimensionHeight.Height > maxDimensionWidth.Width)
            {
                LargestScanInMM.Height = maxDimensionHeight.Height;
                LargestScanInMM.Width = maxDimensionHeight.Width;
                LargestScanInMMDPI = maxDimensionHeightInch;
                DrawingRatioX_ForWidestScan = 1f;
            }
            else
            {
                LargestScanInMM.Height = maxDimensionWidth.Height;
                LargestScanInMM.Width = maxDimensionWidth.Width;
                LargestScanInMMDPI = maxDimensionWidthInch;
                DrawingRatioX_ForWidestScan = 1f;
            }

            windowHeightsInMM = imgMinimumSize.ToArray();

            int count = 0;
            // Second pass: builds one bitmap per window at a scale relative to LargestScanInMM, in
            // the same order as the first pass.
            foreach (int windowScan in AppEnvironment.CurrentProject.CurrentTube.GetWindows(AppEnvironment.CurrentProject.CurrentScan.ScanNumber))
            {
                Scan scan = AppEnvironment.CurrentProject.GetScan(AppEnvironment.CurrentProject.CurrentTube.TubeNumber, AppEnvironment.CurrentProject.CurrentScan.ScanNumber, windowScan);
                canvasSize = new Size();
                Bitmap tempImage = null;
                float ratioForNonImage;

                // figure out the offset for the original image
                float orgOffsetAddition = 0;
                // The first window starts at offset 0; each later one adds its own ImageOffset.X
                // to the total of the window before it.
                if (imgTotalOffsets.Count == 0)
                {
                    orgOffsetAddition = 0;
                }
                else
                {
                    orgOffsetAddition = imgTotalOffsets[count - 1] + scan.ImageOffset.X;
                }

                if (scan == null || scan.AdjustedImageThumbnail == null)
                {
                    // The ratio compares this window's longer side with the largest window's
                    // longer side; a 50×100 mm window against a 50×200 mm largest takes the height
                    // branches and gets 100 / 200 = 0.5.
                    if (scan.ActualCroppedImagePhysicalSizeInMM.Width > scan.ActualCroppedImagePhysicalSizeInMM.Height)
                    {
                        if (LargestScanInMM.Width > LargestScanInMM.Height)
                        {
                            ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Width / LargestScanInMM.Width;
                        }
                        else
                        {
                            ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Width / LargestScanInMM.Height;
                        }
                    }
                    else
                    {
                        if (LargestScanInMM.Width > LargestScanInMM.Height)
                        {
                            ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Height / LargestScanInMM.Width;
                        }
                        else
                        {
                            ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Height / LargestScanInMM.Height;
                        }
                    }

                    // Without a thumbnail, the physical size is converted to pixels at 96 DPI,
                    // fitted within 225×225 keeping its shape, and then scaled by the ratio.
                    Size maxSize = GeometryUtil.ResizeMaintainAspectRatio(
                        225,
                        225,
                        (int)GraphicsUtil.MMToPixels(scan.ActualCroppedImagePhysicalSizeInMM.Width, 96f),
                        (int)GraphicsUtil.MMToPixels(scan.ActualCroppedImagePhysicalSizeInMM.Height, 96f));

                    canvasSize.Height = (int)(maxSize.Height * ratioForNonImage);
                    canvasSize.Width = (int)(maxSize.Width * ratioForNonImage);


                    // A zero-height canvas still gets a 1-pixel-high bitmap, because Bitmap will
                    // not take a height of zero.
                    if (canvasSize.Height == 0)
                    {
                        tempImage = new Bitmap(canvasSize.Width, 1);
                    }
                    else
                    {
                        tempImage = new Bitmap(canvasSize.Width, canvasSize.Height);
                        bufferedItemGraphics = Graphics.FromImage(tempImage);
                        bufferedItemGraphics.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(0, 0, canvasSize.Width, canvasSize.Height));
                        // The placeholder is a half-transparent white panel inset by one pixel,
                        // which leaves a one-pixel border in the background colour.
                        bufferedItemGraphics.FillRectangle(new SolidBrush(Color.FromArgb(128, 255, 255, 255)), new Rectangle(1, 1, canvasSize.Width - 2, canvasSize.Height - 2));
                    }
                }
                else
                {
                    if (scan.ActualCroppedImagePhysicalSizeInMM.Width > scan.ActualCroppedImagePhysicalSizeInMM.Height)
                    {
                        if (LargestScanInMM.Width > LargestScanInMM.Height)
                        {
                            ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Width / LargestScanInMM.Width;
                        }
                        else
                        {
                            ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Height / LargestScanInMM.Height;
                        }
                    }
                    else
                    {
                        // A portrait window with the same DPI as the largest window is drawn at
                        // its thumbnail's own size.
                        if (LargestScanInMMDPI == scan.DPI)
                        {
                            ratioForNonImage = 1;
                        }
                        else
                        {
                            if (LargestScanInMM.Width > LargestScanInMM.Height)
                            {
                                ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Width / LargestScanInMM.Width;
                            }
                            else
                            {
                                ratioForNonImage = scan.ActualCroppedImagePhysicalSizeInMM.Height / LargestScanInMM.Height;
                            }
                        }
                    }

                    canvasSize.Width = (int)((scan.AdjustedImageThumbnail.Width) * ratioForNonImage);
                    canvasSize.Height = (int)((scan.AdjustedImageThumbnail.Height) * ratioForNonImage);

                    tempImage = new Bitmap(canvasSize.Width, canvasSize.Height);
                    bufferedItemGraphics = Graphics.FromImage(tempImage);
                    bufferedItemGraphics.FillRectangle(new SolidBrush(this.BackColor), new Rectangle(0, 0, canvasSize.Width, canvasSize.Height));

                    float thumbOffsetX = scan.ImageOffset.X;
                    // Negative image offsets are clamped to 0, so the thumbnail is never placed
                    // left of the canvas edge.
                    if (thumbOffsetX < 0)
                    {
                        thumbOffsetX = 0;
                    }

                    float OffsetAmount = (thumbOffsetX + orgOffsetAddition) * ratioForNonImage;
                    bufferedItemGraphics.DrawImage(scan.AdjustedImageThumbnail, OffsetAmount * ratioForNonImage, 0, scan.AdjustedImageThumbnail.Width * ratioForNonImage, scan.AdjustedImageThumbnail.Height * ratioForNonImage);
                }

                // The total offset is stored even for placeholder windows, so the chain of offsets
                // continues through them.
                imgTotalOffsets.Add(orgOffsetAddition);
                imgSizes.Add(canvasSize);
                imgs.Add(tempImage);
                count++;
            } //foreach scan windows

            Images = imgs;
            ImageSizes = imgSizes;
            ImageTotalOffsets = imgTotalOffsets;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            try
            {
                // Row size comes straight from the canvas built for that window in
                // SetSizesAndImages.
                e.ItemWidth = ImageSizes[e.Index].Width;
                e.ItemHeight = ImageSizes[e.Index].Height;
            }
            catch (Exception)
            {
                // eating the exception, efficient but bad
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == -1) return;

            Brush textBrush = null;
            Font textFont = null;

            // Each row is composed on a 226-pixel-wide off-screen bitmap and copied to the screen
            // in one call.
            bufferBitmap = new Bitmap(226, Images[e.Index].Height);
            bufferedItemGraphics = Graphics.FromImage(bufferBitmap);
            bufferedItemGraphics.Clear(this.BackColor);

            // draw the gray chamber line
            Pen grayWindowLine = new Pen(Color.FromArgb(128, 128, 128, 128), 50f);
            // A 50-pixel-wide pen centred on x = 25 paints a translucent gray band over x 0 to 50,
            // behind the thumbnail.
            bufferedItemGraphics.DrawLine(grayWindowLine, 25, 0, 25, e.Bounds.Height);

            bufferedItemGraphics.DrawImageUnscaled(Images[e.Index], 0, 0);

            // The selected row gets a thin white border and bold white text; other rows are dimmed
            // by a half-transparent black overlay and get regular silver text.
            if (e.Index == SelectedIndex)
            {
                bufferedItemGraphics.DrawRectangle(new Pen(Color.FromArgb(200, 255, 255, 255), 1f),
                    new Rectangle(0, 0, e.Bounds.Width - 1, e.Bounds.Height - 1));

                textBrush = new SolidBrush(Color.White);
                textFont = new Font("Segoe UI", 10f, System.Drawing.FontStyle.Bold);
            }
            else
            {
                bufferedItemGraphics.FillRectangle(new SolidBrush(Color.FromArgb(128, 0, 0, 0)),
                    new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height));

                textBrush = new SolidBrush(Color.Silver);
                textFont = new Font("Segoe UI", 10f, System.Drawing.FontStyle.Regular);
            }

            StringFormat sf = StringFormat.GenericDefault;
            sf.Alignment = StringAlignment.Center;
            if (windowHeightsInMM.Count() > 0)
            {
                // The label is the window's start depth, converted by StatUtil.FixUOM from
                // millimetres into the unit it picks and shown with two decimals.
                float heightInUOM = windowHeightsInMM[e.Index];
                string uom = "mm";
                StatUtil.FixUOM(ref uom, ref heightInUOM, false, false);
                SizeF textSize = e.Graphics.MeasureString(heightInUOM.ToString("0.00") + " " + uom, textFont);

                // With centre alignment, placing the text at half its measured width puts its left
                // edge at x = 0.
                bufferedItemGraphics.DrawString(heightInUOM.ToString("0.00") + " " + uom, textFont, textBrush, textSize.Width / 2, 0, sf);
            }

            bufferedItemGraphics.Flush();

            // render the canvas back to the listItem
            e.Graphics.DrawImageUnscaled(bufferBitmap, e.Bounds.X, e.Bounds.Y);
            e.Graphics.Flush();
            // Both the buffer graphics and the buffer bitmap are disposed once the row has been
            // copied, and a new pair is made on the next draw.
            bufferedItemGraphics.Dispose();
            bufferBitmap.Dispose();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // only process the event if focused
            if (!(this.Focused))
            {
                // Selection changes made while the control lacks focus, such as SelectedIndex
                // being set in UpdateSessions, return here, so SelectedIndexChanged subscribers
                // are not raised for them.
                return;
            }

            // Clearing the last press point means a press that follows a selection change has
            // nothing to pair with for a double click.
            lastClick = PointF.Empty;
            // Repaints every row so the highlight moves to the new selection.
            this.Invalidate();
            base.OnSelectedIndexChanged(e);
        }

        // recreating the double click event from repeated
        // mouse downs on the same item close in time and position
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A double click needs a left press on the same selected index as the previous
                // press, at most 20 pixels away and within 2 seconds of it; presses at (10,10) and
                // then (15,20) one second later are about 11.2 pixels apart, so they count.
                if (lastSelectedWindow == this.SelectedIndex)
                {
                    // get the time difference between last and current
                    TimeSpan diff = new TimeSpan(DateTime.Now.Ticks - lastTick);

                    if (lastClick != PointF.Empty)
                    {
                        double dist = GeometryUtil.GetDistance(new PointF(e.X, e.Y), lastClick);

                        if (dist < 20) // if within 20 pixels of each other
                        {
                            if (diff.TotalSeconds < 2)
                            {
                                // OnDoubleClick is protected on Control, so it is called through
                                // reflection, with the MouseEventArgs passed as its EventArgs.
                                typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, new object[] { e });
                            }
                        }
                    }
                }
            }

            // The press state is updated for every press, of any button, so each press is compared
            // only with the one just before it.
            lastSelectedWindow = this.SelectedIndex;
            lastClick = new PointF(e.X, e.Y);
            lastTick = DateTime.Now.Ticks;

            base.OnMouseDown(e);
        }

        #region Dispose and stuff

        protected override void Dispose(bool disposing)
        {
            // Only the designer container made in InitializeComponent is released here; the
            // bitmaps in Images are left as they are.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose and stuff

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
