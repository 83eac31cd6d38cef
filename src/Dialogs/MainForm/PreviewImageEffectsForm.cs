/*
 * Hosts a preview control that fills the form, picks the adjustment it previews from the main
 * toolbar's current image tool, and reports loading progress around that choice. A maximized
 * window is turned back into a normal window covering the screen's working area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Controls;
using RootSnap.Data;
using ImageAdjustmentType = RootSnap.MainForm.ImageAdjustmentType;

namespace RootSnap.Dialogs.MainForm
{
    public partial class PreviewImageEffectsForm : Form
    {
        public PreviewImageEffectsForm()
        {
            InitializeComponent();
            // The designer sets TopMost to true; this overrides it.
            TopMost = false;
            MinimumSize = new Size(704, 607);
        }

        public void Setup()
        {
            Program.SetAppTaskProgress("Loading Image Effects Dialog", 1);
            // If the tool matches none of the four branches, the preview is not set up, but
            // progress still reaches 100.
            if (Program.MainForm.pnlToolbar.toolbarModel.ImageTool == MainToolbarModel.ImageTools.Contrast)
            {
                previewImageEffect1.Setup(ImageAdjustmentType.Contrast);
            }
            else if (Program.MainForm.pnlToolbar.toolbarModel.ImageTool == MainToolbarModel.ImageTools.Gamma)
            {
                previewImageEffect1.Setup(ImageAdjustmentType.Gamma);
            }
            else if (Program.MainForm.pnlToolbar.toolbarModel.ImageTool == MainToolbarModel.ImageTools.Brightness)
            {
                previewImageEffect1.Setup(ImageAdjustmentType.Brightness);
            }
            else if (Program.MainForm.pnlToolbar.toolbarModel.ImageTool == MainToolbarModel.ImageTools.Threshold)
            {
                previewImageEffect1.Setup(ImageAdjustmentType.Threshold);
            }
            Program.SetAppTaskProgress("Loading Image Effects Dialog", 100);
        }

        private void PreviewImageEffectsForm_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                Location = Screen.GetWorkingArea(this).Location;
                WindowState = FormWindowState.Normal;
                // Setting Size raises SizeChanged again, but WindowState is now Normal, so this
                // branch does not repeat.
                Size = new Size(Screen.GetWorkingArea(this).Width, Screen.GetWorkingArea(this).Height);
            }
            previewImageEffect1.Invalidate();
        }
    }
}
