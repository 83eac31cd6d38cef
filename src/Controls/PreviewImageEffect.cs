/*
 * Previews one adjustment (brightness, contrast, gamma or a black-and-white threshold) on the
 * current scan before it is committed. Setup must run first: it cuts two thumbnails of the scan, a
 * large one for the centre tile and a small one for the four side tiles, seeds the slider and
 * working values from the scan, and draws the first previews. Slider releases and tile clicks
 * change only the working value of the active mode, then redraw all five tiles at 85%, 90%, 100%,
 * 105% and 110% of it. Apply passes that value to the main form, which adjusts the real image, and
 * closes the host form. Close resets the toolbar and closes without applying.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Utilities;

namespace RootSnap.Controls
{

    /// <summary>
    /// Panel laid out at 1920 by 1080 for one adjustment session; either button closes the form
    /// that hosts it.
    /// </summary>
    public class PreviewImageEffect : UserControl
    {
        /// <summary>
        /// Palette and threshold statistics of the small thumbnail, filled only when Setup runs in
        /// threshold mode.
        /// </summary>
        private SortedList<int, int> palletStats;
        private GraphicsUtil.ThresholdStats thresholdStats;
        private PictureBox picPreviewImage6;
        private PictureBox picPreviewImage5;
        private PictureBox picPreviewImage2;
        private PictureBox picPreviewImage1;
        private PictureBox picPreviewImage4;
        private Button btnClosePreview;
        private Button btnApplyPreview;
        private Label lblPreviewPanelValue;
        private TrackBar trkStrength;
        private Label lblPreviewPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox cboSoil;
        /// <summary>
        /// Working values for the four adjustments. Only the one matching currentPreviewMode
        /// changes through the slider or a tile click. The others keep the scan's values from Setup
        /// and go unchanged into every preview, so the tiles show the combined effect.
        /// </summary>
        float currentThresholdValue = 1.0f;
        float currentContrastValue = 1.0f;
        float currentBrightnessValue = 1.0f;
        float currentGammaValue = 1.0f;

        /// <summary>
        /// Large thumbnail fitted into 876 by 715 and drawn only in the centre tile. The second
        /// field is the small one fitted into 438 by 356 for the four side tiles. The control owns
        /// both and disposes them in Dispose.
        /// </summary>
        Bitmap previewPanelThumbnailImage = null;
        Bitmap previewPanelThumbnailImage2 = null;

        /// <summary>
        /// Adjustment the panel edits; Setup sets it and every handler reads it to pick the working
        /// value.
        /// </summary>
        MainForm.ImageAdjustmentType currentPreviewMode = MainForm.ImageAdjustmentType.Brightness;

        float originalValue = 0;

        private System.ComponentModel.IContainer components = null;

        public PreviewImageEffect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the panel for one mode and must run before it is shown, because the thumbnails
        /// and the first previews are built only here. It reports progress from 25 to 98 under one
        /// task label and needs a current project and scan with a thumbnail to size from.
        /// </summary>
        public void Setup(MainForm.ImageAdjustmentType aPreviewMode)
        {
            trkStrength.Maximum = 200;
            trkStrength.Minimum = 1;

            currentPreviewMode = aPreviewMode;

            // Threshold previews start from the adjusted image, which already has brightness,
            // contrast and gamma applied. The other modes start from the original, where
            // AdjustGamma applies all three values afresh.
            if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                cboSoil.Visible = true;
                // Index 0 is the "Dark Soil / Light Roots" entry, matching DarkSoil true. Setting
                // it here causes no redraw because the combo box is not focused.
                cboSoil.SelectedIndex = AppEnvironment.CurrentProject.CurrentScan.DarkSoil ? 0 : 1;
                // Only the stored thumbnail's width and height are used here, for the aspect
                // ratio; the preview pixels are sampled from the full image below.
                Size size1 = GeometryUtil.ResizeMaintainAspectRatio(438, 356,
                    AppEnvironment.CurrentProject.CurrentScan.AdjustedImageThumbnail.Width,
                    AppEnvironment.CurrentProject.CurrentScan.AdjustedImageThumbnail.Height);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 25);

                Size size2 = GeometryUtil.ResizeMaintainAspectRatio(876, 715,
                    AppEnvironment.CurrentProject.CurrentScan.AdjustedImageThumbnail.Width,
                    AppEnvironment.CurrentProject.CurrentScan.AdjustedImageThumbnail.Height);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 50);

                previewPanelThumbnailImage2 = (Bitmap)AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.GetThumbnailImage(size1.Width,
                    size1.Height, null, IntPtr.Zero);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 75);

                previewPanelThumbnailImage = (Bitmap)AppEnvironment.CurrentProject.CurrentScan.AdjustedImage.GetThumbnailImage(size2.Width,
                    size2.Height, null, IntPtr.Zero);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 80);
            }
            else
            {
                cboSoil.Visible = false;
                Size size1 = GeometryUtil.ResizeMaintainAspectRatio(438, 356,
                    AppEnvironment.CurrentProject.CurrentScan.CroppedImageThumbnail.Width,
                    AppEnvironment.CurrentProject.CurrentScan.CroppedImageThumbnail.Height);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 25);

                Size size2 = GeometryUtil.ResizeMaintainAspectRatio(876, 715,
                    AppEnvironment.CurrentProject.CurrentScan.CroppedImageThumbnail.Width,
                    AppEnvironment.CurrentProject.CurrentScan.CroppedImageThumbnail.Height);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 50);

                // The original is loaded on demand and released again once the thumbnails are cut,
                // so the full-size bitmap is not kept while the dialog is open.
                if (AppEnvironment.CurrentProject.CurrentScan.OriginalImage == null)
                {
                    Scan.LoadOriginalImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename);
                }

                previewPanelThumbnailImage2 = (Bitmap)AppEnvironment.CurrentProject.CurrentScan.OriginalImage.GetThumbnailImage(size1.Width,
                    size1.Height, null, IntPtr.Zero);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 75);

                previewPanelThumbnailImage = (Bitmap)AppEnvironment.CurrentProject.CurrentScan.OriginalImage.GetThumbnailImage(size2.Width,
                    size2.Height, null, IntPtr.Zero);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 80);

                // GetThumbnailImage returns new bitmaps, so disposing the original here leaves
                // both thumbnails usable.
                if (AppEnvironment.CurrentProject.CurrentScan.OriginalImage != null)
                {
                    AppEnvironment.CurrentProject.CurrentScan.OriginalImage.Dispose();
                    AppEnvironment.CurrentProject.CurrentScan.OriginalImage = null;
                }
            }

            if (aPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                // Statistics come from the small thumbnail, not the full image.
                palletStats = GraphicsUtil.GetPalleteStats(previewPanelThumbnailImage2);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 85);

                thresholdStats = GraphicsUtil.GetThresholdStats(palletStats);

                Program.SetAppTaskProgress("Loading Image Effects Dialog", 95);
            }

            // Working values start from the scan so the three adjustments not being edited are
            // reproduced in each preview.
            currentThresholdValue = AppEnvironment.CurrentProject.CurrentScan.Threshold;
            currentContrastValue = AppEnvironment.CurrentProject.CurrentScan.Contrast;
            currentGammaValue = AppEnvironment.CurrentProject.CurrentScan.Gamma;
            currentBrightnessValue = AppEnvironment.CurrentProject.CurrentScan.Brightness;

            if (aPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                trkStrength.Maximum = 200;
                trkStrength.Minimum = 1;

                lblPreviewPanel.Text = "Image Brightness";
                // The slider works in hundredths and is clamped to its range: brightness 1.237
                // gives 123, and 2.5 gives 200.
                trkStrength.Value = Math.Min(Math.Max((int)(AppEnvironment.CurrentProject.CurrentScan.Brightness * 100), trkStrength.Minimum), trkStrength.Maximum);
            }
            else if (aPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                trkStrength.Maximum = 200;
                trkStrength.Minimum = 1;

                lblPreviewPanel.Text = "Image Contrast";
                trkStrength.Value = Math.Min(Math.Max((int)(AppEnvironment.CurrentProject.CurrentScan.Contrast * 100), trkStrength.Minimum), trkStrength.Maximum);
            }
            else if (aPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                // Gamma's slider stops at 199, matching the 1.99 ceiling used for gamma previews.
                trkStrength.Maximum = 199;
                trkStrength.Minimum = 1;

                lblPreviewPanel.Text = "Image Gamma";
                trkStrength.Value = Math.Min(Math.Max((int)(AppEnvironment.CurrentProject.CurrentScan.Gamma * 100), trkStrength.Minimum), trkStrength.Maximum);
            }
            else if (aPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                trkStrength.Maximum = 100;
                trkStrength.Minimum = 0;

                lblPreviewPanel.Text = "Threshold";
                // Threshold is clamped to 0.01..1 and truncated to a whole percent, so 0.456
                // becomes 45. Dragging can still reach the slider's 0.
                trkStrength.Value = (int)(100 * getValue(AppEnvironment.CurrentProject.CurrentScan.Threshold, .01f, 1f));
            }

            // The label shows the slider as a percent with two decimals, so 123 reads "123.00%".
            // The click and release handlers repeat the same value/100 formula.
            float value = ((float)trkStrength.Value / 100.0f);
            lblPreviewPanelValue.Text = (value * 100).ToString("0.00") + "%";
            
            // The active working value is replaced by the slider's reading, so the scan's stored
            // value is truncated to a hundredth and clamped before the first preview. Brightness
            // 1.237 previews as 1.23.
            if (currentPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                currentGammaValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                currentBrightnessValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                currentContrastValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                currentThresholdValue = value;
            }

            updatePreviewPanelThumbnails();
            Program.SetAppTaskProgress("Loading Image Effects Dialog", 98);
        }

        /// <summary>
        /// Commits the active mode's working value through MainForm.ApplyImageAdjustment, refreshes
        /// the main view and closes the host form. Disabling the control first blocks a second
        /// click while the full image is processed.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            float adjustmentValue = 0;
            float imageParameter = 0;

            if (currentPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                imageParameter = AppEnvironment.CurrentProject.CurrentScan.Gamma;
                adjustmentValue = currentGammaValue;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                imageParameter = AppEnvironment.CurrentProject.CurrentScan.Brightness;
                adjustmentValue = currentBrightnessValue;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                imageParameter = AppEnvironment.CurrentProject.CurrentScan.Contrast;
                adjustmentValue = currentContrastValue;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                // The soil choice is saved to the scan before applying, with index 0 meaning dark
                // soil. The threshold is clamped again to 0.01..1 because the slider's 0 step
                // leaves a working value of 0.
                AppEnvironment.CurrentProject.CurrentScan.DarkSoil = (cboSoil.SelectedIndex == 0 ? true : false);
                float threshold = getValue(currentThresholdValue, .01f, 1f);
                imageParameter = AppEnvironment.CurrentProject.CurrentScan.Threshold;
                adjustmentValue = threshold;
            }

            Scan scan = AppEnvironment.CurrentProject.CurrentScan;
            // The canvas background and the gradient source image are released and a collection is
            // forced before the adjustment runs on the full image.
            Program.MainForm.RootCanvas.BackgroundImage = null;
            if (RootSnap.Utilities.RootDetection.GradientDistribution.GradientDistribution.SourceImage != null)
            {
                RootSnap.Utilities.RootDetection.GradientDistribution.GradientDistribution.SourceImage.Dispose();
            }
            GC.Collect();

            // The image is adjusted first; the tube panel and session image are then rebuilt from
            // the result.
            Program.MainForm.ApplyImageAdjustment(currentPreviewMode, adjustmentValue);
            Program.MainForm.pnlTubeDetails.UpdateWindows(true);
            Program.MainForm.UpdateSessionImage(true);

            // After closing, the toolbar is reset to no image tool with inversion off, the same
            // reset Close performs.
            this.Visible = false;
            Program.MainForm.RootCanvas.Invalidate();
            this.ParentForm.Close();
            Program.MainForm.pnlToolbar.toolbarModel.InvertImage = false;
            Program.MainForm.pnlToolbar.toolbarModel.ImageTool = MainToolbarModel.ImageTools.None;
            Program.MainForm.pnlToolbar.UpdateToolbar(true);
        }

        /// <summary>
        /// Rebuilds all five tiles around the active working value: factors 0.85 and 0.9 on the
        /// left, 1.0 in the large centre tile, and 1.05 and 1.1 on the right, each clamped to the
        /// mode's range. Each Tag keeps the value its tile was drawn with, so a click can adopt it.
        /// For brightness 1.9 the tiles use 1.615, 1.71, 1.9, 1.995 and 2.0, the last clamped from
        /// 2.09.
        /// </summary>
        private void updatePreviewPanelThumbnails()
        {
            // The previews made last time are released before new ones replace them.
            disposePreviewImages();
            // Gamma is clamped to 0.01..1.99; brightness and contrast pass through as they are.
            if (currentPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                originalValue = 1;
                picPreviewImage1.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, currentContrastValue, getValue(currentGammaValue * .85f, .01f, 1.99f));
                picPreviewImage1.Tag = getValue(currentGammaValue * .85f, .01f, 1.99f);
                picPreviewImage2.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, currentContrastValue, getValue(currentGammaValue * .9f, .01f, 1.99f));
                picPreviewImage2.Tag = getValue(currentGammaValue * .9f, .01f, 1.99f);

                picPreviewImage4.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage, currentBrightnessValue, currentContrastValue, getValue(currentGammaValue * 1f, .01f, 1.99f));
                picPreviewImage4.Tag = getValue(currentGammaValue * 1f, .01f, 1.99f);

                picPreviewImage5.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, currentContrastValue, getValue(currentGammaValue * 1.05f, .01f, 1.99f));
                picPreviewImage5.Tag = getValue(currentGammaValue * 1.05f, .01f, 1.99f);
                picPreviewImage6.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, currentContrastValue, getValue(currentGammaValue * 1.1f, .01f, 1.99f));
                picPreviewImage6.Tag = getValue(currentGammaValue * 1.1f, .01f, 1.99f);
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                // AdjustGamma takes brightness, contrast and gamma in that order; only the
                // brightness argument varies here.
                picPreviewImage1.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, getValue( currentBrightnessValue * .85f, .01f, 2f), currentContrastValue, currentGammaValue);
                picPreviewImage1.Tag = getValue(currentBrightnessValue * .85f, .01f, 2f);
                picPreviewImage2.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, getValue( currentBrightnessValue * .9f, .01f, 2f), currentContrastValue, currentGammaValue);
                picPreviewImage2.Tag = getValue(currentBrightnessValue * .9f, .01f, 2f);

                picPreviewImage4.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage, getValue(currentBrightnessValue, .01f, 2f), currentContrastValue, currentGammaValue);
                // The centre tag holds the working value itself, which the slider and tile clicks
                // already keep within 0.01..2.
                picPreviewImage4.Tag = currentBrightnessValue;

                picPreviewImage5.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, getValue(currentBrightnessValue * 1.05f, .01f, 2f), currentContrastValue, currentGammaValue);
                picPreviewImage5.Tag = getValue(currentBrightnessValue * 1.05f, .01f, 2f);
                picPreviewImage6.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, getValue(currentBrightnessValue * 1.1f, .01f, 2f), currentContrastValue, currentGammaValue);
                picPreviewImage6.Tag = getValue(currentBrightnessValue * 1.1f, .01f, 2f);
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                // Same pattern, with only the contrast argument varied.
                picPreviewImage1.Image = GraphicsUtil.AdjustGamma( previewPanelThumbnailImage2, currentBrightnessValue, getValue( currentContrastValue * .85f, .01f, 2f ), currentGammaValue);
                picPreviewImage1.Tag = getValue(currentContrastValue * .85f, .01f, 2f);
                picPreviewImage2.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, getValue(currentContrastValue * .9f, .01f, 2f), currentGammaValue);
                picPreviewImage2.Tag = getValue(currentContrastValue * .9f, .01f, 2f);

                picPreviewImage4.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage, currentBrightnessValue, getValue(currentContrastValue, .01f, 2f), currentGammaValue);
                picPreviewImage4.Tag = currentContrastValue;

                picPreviewImage5.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, getValue(currentContrastValue * 1.05f, .01f, 2f), currentGammaValue);
                picPreviewImage5.Tag = getValue(currentContrastValue * 1.05f, .01f, 2f);
                picPreviewImage6.Image = GraphicsUtil.AdjustGamma(previewPanelThumbnailImage2, currentBrightnessValue, getValue(currentContrastValue * 1.1f, .01f, 2f), currentGammaValue);
                picPreviewImage6.Tag = getValue(currentContrastValue * 1.1f, .01f, 2f);
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                // Index 1, light soil with dark roots, inverts the binary output.
                Boolean invert = (cboSoil.SelectedIndex == 1 ? true : false);
                
                // Thresholds stay within 0.01..1, so a working value of 0.95 gives 0.8075, 0.855,
                // 0.95, 0.9975 and 1.0.
                float threshold1 = getValue(currentThresholdValue * .85f, .01f, 1f);
                float threshold2 = getValue(currentThresholdValue * .9f, .01f, 1f);

                float threshold4 = getValue(currentThresholdValue, .01f, 1f);

                float threshold5 = getValue(currentThresholdValue * 1.05f, .01f, 1f);
                float threshold6 = getValue(currentThresholdValue * 1.1f, .01f, 1f);

                picPreviewImage1.Image = GraphicsUtil.GetBinary(previewPanelThumbnailImage2, threshold1, invert);
                picPreviewImage1.Tag = threshold1;
                picPreviewImage2.Image = GraphicsUtil.GetBinary(previewPanelThumbnailImage2, threshold2, invert);
                picPreviewImage2.Tag = threshold2;

                picPreviewImage4.Image = GraphicsUtil.GetBinary(previewPanelThumbnailImage, threshold4, invert);
                picPreviewImage4.Tag = threshold4;

                picPreviewImage5.Image = GraphicsUtil.GetBinary(previewPanelThumbnailImage2, threshold5, invert);
                picPreviewImage5.Tag = threshold5;

                picPreviewImage6.Image = GraphicsUtil.GetBinary(previewPanelThumbnailImage2, threshold6, invert);
                picPreviewImage6.Tag = threshold6;
            }
        }

        /// <summary>
        /// Clamps aValue into aMin..aMax, checking the upper bound first. NaN fails both
        /// comparisons and comes back unchanged.
        /// </summary>
        public float getValue(float aValue, float aMin, float aMax )
        {
            if (aValue > aMax)
            {
                aValue = aMax;
            }
            else if (aValue < aMin)
            {
                aValue = aMin;
            }
            return aValue;
        }

        /// <summary>
        /// Shared click handler for all five tiles. The tile's Tag becomes the new working value
        /// and the previews are redrawn around it, so repeated clicks on an outer tile keep
        /// stepping the value: from 1.0, clicking 1.1 recentres the tiles on 1.1. A missing Tag
        /// counts as 1, and the Tag is unboxed as float, so it must have been stored as a float.
        /// </summary>
        private void picPreviewImage_Click(object sender, EventArgs e)
        {
            PictureBox picPreviewImg = (PictureBox)sender;
            float tagValue = 1;
            if ( picPreviewImg.Tag != null)
            {
                tagValue = (float)picPreviewImg.Tag;
            }
            // The working value is clamped to 0..2 and keeps the tile's full precision.
            float newValue = getValue(tagValue, 0f, 2f);
             
            if (currentPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                currentGammaValue = newValue;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                currentBrightnessValue = newValue;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                currentContrastValue = newValue;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                currentThresholdValue =  newValue ;
            }

            // The slider gets the tag in hundredths, clamped to its own range and truncated, so
            // the label can differ slightly from the working value. A threshold tile of 0.8075
            // sets the slider to 80 and the label to "80.00%".
            trkStrength.Value = (int)(getValue(tagValue * 100, (float)trkStrength.Minimum, (float)trkStrength.Maximum));

            float value = ((float)trkStrength.Value / 100.0f);
            lblPreviewPanelValue.Text = (value * 100).ToString("0.00") + "%";

            updatePreviewPanelThumbnails();
        }

        /// <summary>
        /// Discards the working values and closes the host form; nothing is written to the scan.
        /// </summary>
        private void btnClosePreview_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            Program.MainForm.pnlToolbar.toolbarModel.ImageTool = MainToolbarModel.ImageTools.None;
            Program.MainForm.pnlToolbar.UpdateToolbar(true);
            Program.MainForm.pnlToolbar.toolbarModel.InvertImage = false;
            this.Visible = false;
            this.ParentForm.Close();
            Program.MainForm.RootCanvas.Invalidate();
        }

        private void tableLayoutPanel1_Paint(Object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Previews are redrawn only when the mouse is released, not on every slider change.
        /// </summary>
        private void GammaTrackBar_MouseUp(Object sender, MouseEventArgs e)
        {
            float value = ((float)trkStrength.Value / 100.0f);
            lblPreviewPanelValue.Text = (value * 100).ToString("0.00") + "%";
  
            if (currentPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                currentGammaValue = value; 
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                currentBrightnessValue = value; 
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                currentContrastValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                currentThresholdValue = value;
            }

            updatePreviewPanelThumbnails();
        }

        /// <summary>
        /// Same as the mouse handler, for keyboard moves. LargeChange is 1, so a page key moves the
        /// slider one hundredth like an arrow key.
        /// </summary>
        private void GammaTrackBar_KeyUp(Object sender, KeyEventArgs e)
        {
            float value = ((float)trkStrength.Value / 100.0f);
            lblPreviewPanelValue.Text = (value * 100).ToString("0.00") + "%";

            if (currentPreviewMode == MainForm.ImageAdjustmentType.Gamma)
            {
                currentGammaValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Brightness)
            {
                currentBrightnessValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Contrast)
            {
                currentContrastValue = value;
            }
            else if (currentPreviewMode == MainForm.ImageAdjustmentType.Threshold)
            {
                currentThresholdValue = value;
            }

            updatePreviewPanelThumbnails();
        }

        /// <summary>
        /// The focus check keeps the selection made in code during Setup, before the thumbnails
        /// exist, from starting a redraw.
        /// </summary>
        private void cboSoil_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (cboSoil.Focused)
            {
                updatePreviewPanelThumbnails();
            }
        }

        /// <summary>
        /// Disposes the bitmaps shown in the five tiles but leaves them assigned; callers either
        /// assign new images at once or are disposing the control.
        /// </summary>
        private void disposePreviewImages()
        {
            foreach (PictureBox pic in new PictureBox[] { picPreviewImage1, picPreviewImage2, picPreviewImage4, picPreviewImage5, picPreviewImage6 })
            {
                if (pic.Image != null) pic.Image.Dispose();
            }
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true; a finalizer call goes straight to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The thumbnails and the previews made from them go with the control.
            if (disposing)
            {
                disposePreviewImages();
                if (previewPanelThumbnailImage != null) previewPanelThumbnailImage.Dispose();
                if (previewPanelThumbnailImage2 != null) previewPanelThumbnailImage2.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a three-column table of 25%, 50% and 25% with two rows. Tile 4 spans both rows in
        /// the centre, tiles 1 and 2 sit on the left and tiles 5 and 6 on the right. Fonts are
        /// multiplied by Program.scaleFactor, and the slider, tiles, buttons and combo box are
        /// wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClosePreview = new Button();
            this.btnApplyPreview = new Button();
            this.lblPreviewPanelValue = new Label();
            this.trkStrength = new TrackBar();
            this.lblPreviewPanel = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.picPreviewImage4 = new PictureBox();
            this.picPreviewImage6 = new PictureBox();
            this.picPreviewImage1 = new PictureBox();
            this.picPreviewImage5 = new PictureBox();
            this.picPreviewImage2 = new PictureBox();
            this.cboSoil = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.trkStrength)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClosePreview
            // 
            this.btnClosePreview.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClosePreview.Font = new Font("Segoe UI", 11F * Program.scaleFactor);
            this.btnClosePreview.Location = new Point(1783, 1013);
            this.btnClosePreview.Name = "btnClosePreview";
            this.btnClosePreview.Size = new Size(110, 40);
            this.btnClosePreview.TabIndex = 51;
            this.btnClosePreview.Text = "Close";
            this.btnClosePreview.UseVisualStyleBackColor = true;
            this.btnClosePreview.Click += new EventHandler(this.btnClosePreview_Click);
            // 
            // btnApplyPreview
            // 
            this.btnApplyPreview.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnApplyPreview.Font = new Font("Segoe UI", 11F * Program.scaleFactor);
            this.btnApplyPreview.Location = new Point(1670, 1013);
            this.btnApplyPreview.Name = "btnApplyPreview";
            this.btnApplyPreview.Size = new Size(110, 40);
            this.btnApplyPreview.TabIndex = 50;
            this.btnApplyPreview.Text = "Apply";
            this.btnApplyPreview.UseVisualStyleBackColor = true;
            this.btnApplyPreview.Click += new EventHandler(this.btnApply_Click);
            // 
            // lblPreviewPanelValue
            // 
            this.lblPreviewPanelValue.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.lblPreviewPanelValue.Font = new Font("Segoe UI", 24F * Program.scaleFactor, ((FontStyle)((FontStyle.Bold))), GraphicsUnit.Point, ((Byte)(0)));
            this.lblPreviewPanelValue.ForeColor = Color.WhiteSmoke;
            this.lblPreviewPanelValue.Location = new Point(1560, 850);
            this.lblPreviewPanelValue.Name = "lblPreviewPanelValue";
            this.lblPreviewPanelValue.Size = new Size(293, 46);
            this.lblPreviewPanelValue.TabIndex = 49;
            this.lblPreviewPanelValue.Text = "12";
            this.lblPreviewPanelValue.TextAlign = ContentAlignment.TopRight;
            // 
            // trkStrength
            // 
            this.trkStrength.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
            this.trkStrength.LargeChange = 1;
            this.trkStrength.Location = new Point(70, 905);
            this.trkStrength.Maximum = 200;
            this.trkStrength.Name = "trkStrength";
            this.trkStrength.Size = new Size(1774, 45);
            this.trkStrength.TabIndex = 48;
            this.trkStrength.TickFrequency = 5;
            this.trkStrength.TickStyle = TickStyle.Both;
            this.trkStrength.Value = 100;
            this.trkStrength.KeyUp += new KeyEventHandler(this.GammaTrackBar_KeyUp);
            this.trkStrength.MouseUp += new MouseEventHandler(this.GammaTrackBar_MouseUp);
            // 
            // lblPreviewPanel
            // 
            this.lblPreviewPanel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblPreviewPanel.AutoSize = true;
            this.lblPreviewPanel.Font = new Font("Segoe UI", 18F * Program.scaleFactor);
            this.lblPreviewPanel.ForeColor = Color.WhiteSmoke;
            this.lblPreviewPanel.Location = new Point(76, 850);
            this.lblPreviewPanel.Name = "lblPreviewPanel";
            this.lblPreviewPanel.Size = new Size(177, 32);
            this.lblPreviewPanel.TabIndex = 46;
            this.lblPreviewPanel.Text = "Image Contrast";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.picPreviewImage4, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.picPreviewImage6, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.picPreviewImage1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.picPreviewImage5, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.picPreviewImage2, 0, 1);
            this.tableLayoutPanel1.Location = new Point(39, 37);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(1854, 793);
            this.tableLayoutPanel1.TabIndex = 52;
            this.tableLayoutPanel1.Paint += new PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // picPreviewImage4
            // 
            this.picPreviewImage4.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.picPreviewImage4.BackgroundImageLayout = ImageLayout.None;
            this.picPreviewImage4.Cursor = Cursors.Hand;
            this.picPreviewImage4.Location = new Point(466, 3);
            this.picPreviewImage4.Name = "picPreviewImage4";
            this.tableLayoutPanel1.SetRowSpan(this.picPreviewImage4, 2);
            this.picPreviewImage4.Size = new Size(921, 787);
            this.picPreviewImage4.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picPreviewImage4.TabIndex = 34;
            this.picPreviewImage4.TabStop = false;
            this.picPreviewImage4.Click += new EventHandler(this.picPreviewImage_Click);
            // 
            // picPreviewImage6
            // 
            this.picPreviewImage6.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.picPreviewImage6.BackgroundImageLayout = ImageLayout.None;
            this.picPreviewImage6.Cursor = Cursors.Hand;
            this.picPreviewImage6.Location = new Point(1393, 399);
            this.picPreviewImage6.Name = "picPreviewImage6";
            this.picPreviewImage6.Size = new Size(458, 391);
            this.picPreviewImage6.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picPreviewImage6.TabIndex = 36;
            this.picPreviewImage6.TabStop = false;
            this.picPreviewImage6.Click += new EventHandler(this.picPreviewImage_Click);
            // 
            // picPreviewImage1
            // 
            this.picPreviewImage1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.picPreviewImage1.BackgroundImageLayout = ImageLayout.None;
            this.picPreviewImage1.Cursor = Cursors.Hand;
            this.picPreviewImage1.Location = new Point(3, 3);
            this.picPreviewImage1.Name = "picPreviewImage1";
            this.picPreviewImage1.Size = new Size(457, 390);
            this.picPreviewImage1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picPreviewImage1.TabIndex = 26;
            this.picPreviewImage1.TabStop = false;
            this.picPreviewImage1.Click += new EventHandler(this.picPreviewImage_Click);
            // 
            // picPreviewImage5
            // 
            this.picPreviewImage5.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.picPreviewImage5.BackgroundImageLayout = ImageLayout.None;
            this.picPreviewImage5.Cursor = Cursors.Hand;
            this.picPreviewImage5.Location = new Point(1393, 3);
            this.picPreviewImage5.Name = "picPreviewImage5";
            this.picPreviewImage5.Size = new Size(458, 390);
            this.picPreviewImage5.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picPreviewImage5.TabIndex = 32;
            this.picPreviewImage5.TabStop = false;
            this.picPreviewImage5.Click += new EventHandler(this.picPreviewImage_Click);
            // 
            // picPreviewImage2
            // 
            this.picPreviewImage2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.picPreviewImage2.BackgroundImageLayout = ImageLayout.None;
            this.picPreviewImage2.Cursor = Cursors.Hand;
            this.picPreviewImage2.Location = new Point(3, 399);
            this.picPreviewImage2.Name = "picPreviewImage2";
            this.picPreviewImage2.Size = new Size(457, 391);
            this.picPreviewImage2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picPreviewImage2.TabIndex = 28;
            this.picPreviewImage2.TabStop = false;
            this.picPreviewImage2.Click += new EventHandler(this.picPreviewImage_Click);
            // 
            // cboSoil
            // 
            this.cboSoil.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.cboSoil.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSoil.Font = new Font("Segoe UI", 18F * Program.scaleFactor);
            this.cboSoil.FormattingEnabled = true;
            this.cboSoil.Items.AddRange(new Object[] {
            "Dark Soil / Light Roots",
            "Light Soil / Dark Roots"});
            this.cboSoil.Location = new Point(82, 976);
            this.cboSoil.Name = "cboSoil";
            this.cboSoil.Size = new Size(351, 40);
            this.cboSoil.TabIndex = 53;
            this.cboSoil.Visible = false;
            this.cboSoil.SelectedIndexChanged += new EventHandler(this.cboSoil_SelectedIndexChanged);
            // 
            // PreviewImageEffect
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Controls.Add(this.cboSoil);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.btnClosePreview);
            this.Controls.Add(this.btnApplyPreview);
            this.Controls.Add(this.lblPreviewPanelValue);
            this.Controls.Add(this.trkStrength);
            this.Controls.Add(this.lblPreviewPanel);
            this.DoubleBuffered = true;
            this.Name = "PreviewImageEffect";
            this.Size = new Size(1920, 1080);
            ((System.ComponentModel.ISupportInitialize)(this.trkStrength)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
