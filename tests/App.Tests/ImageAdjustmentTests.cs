/*
 * Runs brightness, contrast, gamma and root-share estimation through the main toolbar's handlers,
 * then checks the scan's stored factors, its adjusted image, the canvas and the tube thumbnail.
 * Adjust registers a WhenShown callback before calling a button handler, so the callback is in
 * place when the preview window opens; it picks an option there and presses Apply. Each test
 * starts from a generated light image with an 8 pixel dark line along row 150, so pixel (10, 10)
 * is soil and (10, 150) is root.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Controls;
using RootSnap.Data;
using RootSnap.Dialogs.MainForm;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class ImageAdjustmentTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        /// <summary>
        /// Opens an adjustment from its toolbar button and, in its preview window, runs aChoose and
        /// then Apply.
        /// </summary>
        private static void Adjust(string aButtonHandler, Action<PreviewImageEffect> aChoose)
        {
            // Returns false until a visible preview window exists, and true once the choice has
            // been applied.
            TestHelpers.WhenShown(() =>
            {
                PreviewImageEffectsForm window = Application.OpenForms.OfType<PreviewImageEffectsForm>().FirstOrDefault(f => f.Visible);
                if (window == null) return false;
                // The preview control is private to the window, so it is read through its field
                // name.
                PreviewImageEffect preview = (PreviewImageEffect)TestHelpers.Field(window, "previewImageEffect1");
                aChoose(preview);
                TestHelpers.Click(preview, "btnApply_Click");
                return true;
            });
            TestHelpers.Call(Form.pnlToolbar, aButtonHandler, Form.pnlToolbar, EventArgs.Empty);
        }

        private static void PickPreview(PreviewImageEffect aPreview, string aPicture)
        {
            // The chosen picture is passed as sender, as a real click would pass it; in these
            // tests picture 1 gives a factor of 0.85 and picture 6 gives 1.1.
            TestHelpers.Call(aPreview, "picPreviewImage_Click", TestHelpers.Field(aPreview, aPicture), EventArgs.Empty);
        }

        [Fact]
        public void BrightnessContrastAndGammaChangeShownImageAndThumbnail()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "adjust.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                Scan scan = AppEnvironment.CurrentProject.CurrentScan;
                Color soil = scan.AdjustedImage.GetPixel(10, 10);
                // This thumbnail pixel of the first window is kept to show that the list image is
                // redrawn after adjusting.
                Color thumbnail = Form.pnlTubeDetails.lstWindows.Images[0].GetPixel(20, 10);

                Adjust("btnBrightness_Click", p => PickPreview(p, "picPreviewImage6"));
                scan = AppEnvironment.CurrentProject.CurrentScan;
                Assert.Equal(1.1f, scan.Brightness, 3);
                Color brighter = scan.AdjustedImage.GetPixel(10, 10);
                Assert.True(brighter.R > soil.R && brighter.B > soil.B);
                // The canvas background must show the same adjusted pixel as the scan.
                Assert.Equal(brighter, ((Bitmap)Form.RootCanvas.BackgroundImage).GetPixel(10, 10));
                Assert.NotEqual(thumbnail, Form.pnlTubeDetails.lstWindows.Images[0].GetPixel(20, 10));
                // Either the project's changed flag or a pending unsaved image counts as a
                // recorded change.
                Assert.True(AppEnvironment.CurrentProject.ChangedSinceLastSave || Project.UnsavedOriginalImages.Count > 0);

                Adjust("btnContrast_Click", p => PickPreview(p, "picPreviewImage1"));
                scan = AppEnvironment.CurrentProject.CurrentScan;
                Assert.Equal(0.85f, scan.Contrast, 3);
                Assert.NotEqual(brighter, scan.AdjustedImage.GetPixel(10, 10));

                Color beforeGamma = scan.AdjustedImage.GetPixel(10, 10);
                Adjust("btnGamma_Click", p => PickPreview(p, "picPreviewImage6"));
                scan = AppEnvironment.CurrentProject.CurrentScan;
                Assert.Equal(1.1f, scan.Gamma, 3);
                Assert.NotEqual(beforeGamma, scan.AdjustedImage.GetPixel(10, 10));
                // After Apply, no image tool stays selected on the toolbar.
                Assert.Equal(MainToolbarModel.ImageTools.None, Form.pnlToolbar.toolbarModel.ImageTool);
            });
        }

        [Fact]
        public void BrightnessBelowOneStopsDarkChannelsAtZero()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "darken.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                // The root pixel (60, 40, 25) loses 0.15 x 255 in each channel.
                Adjust("btnBrightness_Click", p => PickPreview(p, "picPreviewImage1"));
                Scan scan = AppEnvironment.CurrentProject.CurrentScan;
                Assert.Equal(0.85f, scan.Brightness, 3);
                // Trace with 0.15 x 255 = 38.25: R 60 becomes about 21.75 and G 40 about 1.75,
                // while B 25 would go negative, so it stops at 0.
                Color root = scan.AdjustedImage.GetPixel(10, 150);
                Assert.InRange(root.R, 20, 23);
                Assert.InRange(root.G, 0, 3);
                Assert.Equal(0, root.B);
            });
        }

        [Fact]
        public void EstimateRootShareFollowsSoilColourAndThreshold()
        {
            // An 8 pixel dark root across a 400 by 300 light image: 3200 of 120000 pixels.
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "ratio.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                // The image panel is shown so its root-ratio label can be read, and it is hidden
                // again at the end.
                Form.SetImagePanelVisibility(true);
                // Index 1 of the soil list gives light soil, so DarkSoil is false and the dark
                // pixels count as root.
                Adjust("btnEstimateRootSoilRatio_Click", p => ((ComboBox)TestHelpers.Field(p, "cboSoil")).SelectedIndex = 1);
                Scan scan = AppEnvironment.CurrentProject.CurrentScan;
                Assert.False(scan.DarkSoil);
                // 3200 / 120000 = 0.0267, which the label rounds to 2.7 %.
                Assert.Equal(0.0267, scan.SoilRootRatio, 3);
                Assert.Equal("2.7 %", Form.pnlImageDetails.lblRootRatio.Text);

                // On dark soil the light pixels count as root: here the soil itself.
                Adjust("btnEstimateRootSoilRatio_Click", p => ((ComboBox)TestHelpers.Field(p, "cboSoil")).SelectedIndex = 0);
                // This is the complement, 1 - 0.0267 = 0.9733.
                Assert.Equal(0.9733, AppEnvironment.CurrentProject.CurrentScan.SoilRootRatio, 3);
                Form.SetImagePanelVisibility(false);
            });
        }

        [Fact]
        public void ShowPixelsSwitchesCanvasSmoothing()
        {
            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "pixels.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                // A new project shows pixels; each click toggles showPixels, and the refresh
                // paints the canvas once in the other mode before it is switched back.
                Assert.True(Form.RootCanvas.showPixels);
                TestHelpers.Call(Form.pnlToolbar, "btnShowHidePixels_Click", Form.pnlToolbar, EventArgs.Empty);
                Assert.False(Form.RootCanvas.showPixels);
                Form.RootCanvas.Refresh();
                TestHelpers.Call(Form.pnlToolbar, "btnShowHidePixels_Click", Form.pnlToolbar, EventArgs.Empty);
                Assert.True(Form.RootCanvas.showPixels);
            });
        }
    }
}
