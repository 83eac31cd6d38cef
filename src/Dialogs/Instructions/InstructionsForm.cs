/*
 * Gives each toolbar tool a small dark help window. InstructionsForm lays out a label filled with
 * the passed text above a Close button, and each subclass only hands its own title and steps to
 * the base constructor. Beyond that, the subclasses share no state and need no particular order of
 * use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RootSnap.Dialogs.Instructions
{
    /// <summary>
    /// A window that tells how one toolbar tool is used. Each tool's window passes its own title
    /// and steps.
    /// </summary>
    public class InstructionsForm : Form
    {
        /// <summary>
        /// Public, so other code can read or replace the shown text after construction.
        /// </summary>
        public Label lblInstructions;

        public InstructionsForm(string aTitle, string aInstructions)
        {
            this.Text = aTitle;
            this.ShowInTaskbar = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // The label takes this dark background and white text from the form, since it sets no
            // colours of its own.
            this.BackColor = Color.FromArgb(48, 48, 48);
            this.ForeColor = Color.White;
            this.Size = new Size(460, 300);

            lblInstructions = new Label();
            lblInstructions.Dock = DockStyle.Fill;
            lblInstructions.Padding = new Padding(12);
            lblInstructions.Font = new Font("Segoe UI", 11F);
            lblInstructions.Text = aInstructions;

            Button btnClose = new Button();
            btnClose.Text = "Close";
            btnClose.Dock = DockStyle.Bottom;
            btnClose.Height = 36;
            // ForeColor is an ambient property in WinForms, so the form's white would carry into
            // the button; black text on the system control colour keeps the button readable.
            btnClose.ForeColor = Color.Black;
            btnClose.BackColor = SystemColors.Control;
            // The button does nothing but close the window.
            btnClose.Click += delegate { Close(); };

            // The order of adding matters: WinForms docks the control added last first, so the
            // button claims its bottom strip and the label fills what is left. Added the other way
            // round, the label would run under the button.
            this.Controls.Add(lblInstructions);
            this.Controls.Add(btnClose);
        }
    }

    /// <summary>
    /// The subclasses below are only a title and a text for the base. To change a tool's help, edit
    /// its strings here.
    /// </summary>
    public class PanAndZoomTool : InstructionsForm
    {
        public PanAndZoomTool() : base("Pan and Zoom",
            "Drag the image with the left or middle mouse button to pan.\n\n" +
            "Turn the mouse wheel to zoom in and out; View > Zoom sets 100%.\n\n" +
            "Click in the navigation window to jump to that part of the image.")
        {
        }
    }

    public class AddMovePointTool : InstructionsForm
    {
        public AddMovePointTool() : base("Add / Move Points",
            "Click on the image to start a new root, then drag along it to add points.\n\n" +
            "Click between two points of a root to insert a point there.\n\n" +
            "Hold the mouse on a point for a moment, then drag, to move it. Release an end point near the end of another root to join the two.\n\n" +
            "Turn the mouse wheel over a point to change its diameter.")
        {
        }
    }

    public class DetectGrowthTool : InstructionsForm
    {
        public DetectGrowthTool() : base("Detect Growth",
            "Select a root, then click the wand (or double-click the root) to extend it along the image from both ends.\n\n" +
            "Growth stops where the image no longer matches the colour of the root, at a locked end point, or near another root. Press Esc to stop.")
        {
        }
    }

    /// <summary>
    /// Two newlines leave a blank line between steps, and the label wraps each step within its
    /// padding.
    /// </summary>
    public class DeletePointTool : InstructionsForm
    {
        public DeletePointTool() : base("Remove Points",
            "Click or drag over points to remove them; the right mouse button does the same with any tool.\n\n" +
            "With Split Roots on, removing a point in the middle of a root splits it in two.\n\n" +
            "Remove All clears every root of this session. Locked points are not removed.")
        {
        }
    }

    public class LockPointsTool : InstructionsForm
    {
        public LockPointsTool() : base("Lock Points",
            "Click or drag over points to lock them, so they cannot be moved, removed or resized.\n\n" +
            "Clicking a locked point unlocks it. Lock All and Unlock All act on every root of this session.")
        {
        }
    }

    public class ManualMeasurementTool : InstructionsForm
    {
        public ManualMeasurementTool() : base("Measure",
            "Drag across the image to draw a ruler.\n\n" +
            "The distance between its ends is shown in millimetres, using the resolution of the scan.")
        {
        }
    }
}
