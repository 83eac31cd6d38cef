/*
 * Lets the user line up two scans by sliding the bottom image against the top one and turning the
 * result into crop values. Setup loads both adjusted images and seeds the bottom offset from the
 * scan's saved crop. Mouse drags, arrow keys and a timer-driven on-screen d-pad all pass pixel
 * deltas to UpdateCurrentImage, which moves bottomOffset, rewrites the crop text and repaints.
 * OnPaint draws the top image ending at the control's middle and the bottom image starting at or
 * above that line, both faded by the transparency slider. Apply converts the offsets into
 * millimetre crop margins in CropArea.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Xml.Serialization;

using RootSnap.Utilities;
using RootSnap.Properties;

#endregion

namespace RootSnap.UI.Controls
{
    public class WindowAlignment : UserControl
    {
        bool drag = false;              // Flag for whether we are in drag mode
        Point cursorInputStartPoint = new Point(0, 0);  //Canvas Point in Cursor coords
        public int ImageRotation = 0;
        /// <summary>
        /// UpdateCurrentImage moves the top image only when this is 0; MouseDown and Setup set it
        /// to 1, after which input moves the bottom image.
        /// </summary>
        public int currentImageIndex = 0;             // Current Image Flag for Drag mode 
        Bitmap originalTopImage = null;         // Original Unadjusted Image 
        Bitmap originalBottomImage = null;       // Original Unadjusted Image 
        Bitmap topImage = null;           // Current Image
        Bitmap bottomImage = null;         // Current Image
        Point originalTopOffset = Point.Empty;       // Save Original Image Position
        Point originalBottomOffset = Point.Empty;       // Save Original Image Position
        /// <summary>
        /// Only X is used when drawing; OnPaint overwrites Y on every paint.
        /// </summary>
        public Point topOffset = Point.Empty;     // Current Image Position
        /// <summary>
        /// In bottom-image pixels; Y is how far the bottom image is pulled up over the top one and
        /// is kept at 0 or more.
        /// </summary>
        public Point bottomOffset = Point.Empty;     // Current Image Position
        public Scan TopScan = new Scan();
        public Scan BottomScan = new Scan();
        /// <summary>
        /// Holds the result of the last Apply; nothing else here writes it.
        /// </summary>
        public CropData CropArea = new CropData(0, 0, 0, 0);

        private System.Windows.Forms.Panel pnlUpperToolbar;
        private System.Windows.Forms.TrackBar trkTransparency;
        private System.Windows.Forms.PictureBox pictureBox1;


        private System.Windows.Forms.PictureBox picOrientation;
        private System.Windows.Forms.ComboBox cboOrientation;
        private System.Windows.Forms.PictureBox pictureBox2;


        private Label lblCrop;
        private TextBox txtCrop;
        public Button btnApply;
        private Label label1;

        /// <summary>
        /// Gets or sets the button used to Cancel the alignment.
        /// </summary>
        public Button btnCancel;

        /// <summary>
        /// Converts bottomOffset to millimetres, X by the horizontal and Y by the vertical
        /// resolution of the bottom image, so Setup must have loaded that image first.
        /// </summary>
        public PointF ImageOffset
        {
            get
            {
                return new PointF(
                    GraphicsUtil.PixelsToMM(
                        bottomOffset.X,
                        bottomImage.HorizontalResolution),
                    GraphicsUtil.PixelsToMM(
                        bottomOffset.Y,
                        bottomImage.VerticalResolution));
            }
        }

        /// <summary>
        /// Holds the DateTime ticks of the last press and is 0 while no button is down. HandleDPad
        /// uses it both as a held flag and to grow the step size.
        /// </summary>
        private long mouseDownTime = 0;             // For drill-down increasing functionality
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// True only while timer1_Tick is running HandleDPad; MouseDown waits on it before starting
        /// a new press.
        /// </summary>
        private bool timerExecuting = false;

        /// <summary>
        /// A 150-pixel square placed 50 pixels in from the left and bottom edges; at the designer
        /// height of 733 it starts at (50, 533).
        /// </summary>
        private Rectangle dpadLocation = Rectangle.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public WindowAlignment()
        {
            InitializeComponent();
            // The designer enables the timer, but it should run only while the d-pad is held, so
            // it starts off here.
            timer1.Enabled = false;
            // Set here as well as on Resize, so the d-pad has a position before any resize
            // happens.
            dpadLocation = new Rectangle(50, this.Height - 150 - 50, 150, 150);

            this.MouseDown += new MouseEventHandler(Form_MouseDown);
            this.MouseUp += new MouseEventHandler(Form_MouseUp);
            this.MouseMove += new MouseEventHandler(Form_MouseMove);
            this.DoubleBuffered = true;
            this.cboOrientation.Text = "0°";
        }


        /// <summary>
        /// Both scans are drawn with one alpha scale taken from the slider. Matrix33 multiplies
        /// alpha, so the Setup value 127 gives about 0.5, and the slider minimum of 8 keeps the
        /// images from vanishing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.AssumeLinear;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
            e.Graphics.Clear(System.Drawing.Color.SlateGray); 
            
            if (topImage != null && bottomImage != null)
            {
                // setup the transparency slider
                int alpha = trkTransparency.Value;
                System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();
                matrix.Matrix33 = alpha / 255f;
                System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
                attributes.SetColorMatrix(matrix);

                // This is recomputed on every paint, so vertical moves of the top image never
                // persist. Its bottom edge always sits at the middle of the control, whatever part
                // of it is repainted.
                topOffset.Y = (-1 * topImage.Height) + (this.Height / 2);

                e.Graphics.DrawImage(topImage, new Rectangle(topOffset.X, topOffset.Y, topImage.Width, topImage.Height),
                    0, 0, topImage.Width, topImage.Height, GraphicsUnit.Pixel, attributes);
                // The bottom image's top edge sits bottomOffset.Y pixels above the middle, so a
                // larger Y overlaps more of the top image.
                e.Graphics.DrawImage(bottomImage, new Rectangle(bottomOffset.X, (this.Height / 2) - bottomOffset.Y, bottomImage.Width, bottomImage.Height),
	                0, 0, bottomImage.Width, bottomImage.Height, GraphicsUnit.Pixel, attributes);
                
                // Drawn last so the d-pad stays visible over both scans.
                e.Graphics.DrawImage(Resources.dpad, dpadLocation);
            }
        }

        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            // Stops repeats and lets a running tick finish before resetting the press state that
            // the tick reads.
            this.timer1.Enabled = false;
            while (this.timerExecuting)
            {
                Application.DoEvents();
            }

            drag = true;
            cursorInputStartPoint = new Point(e.X, e.Y);
            Console.WriteLine(DateTime.Now.Ticks);
            mouseDownTime = DateTime.Now.Ticks;     // Used in calculating time since MouseDown
            currentImageIndex = 1;

            // A press inside the d-pad nudges at once, again after 1000 ms, then every 250 ms once
            // HandleDPad shortens the interval.
            if (dpadLocation.Contains(cursorInputStartPoint))
            {
                this.timer1.Enabled = true;
                this.timer1.Interval = 1000;
                HandleDPad();
            }
        }

        private void Form_MouseUp(object sender, MouseEventArgs e)
        {
            drag = false;             // Clear Flag
            mouseDownTime = 0;
            // Moves focus to the slider, whose KeyDown is wired to HandleKeyDown, so arrow keys
            // keep nudging after a mouse action.
            this.trkTransparency.Focus();
            this.timer1.Enabled = false;
        }

        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            // cursorInputStartPoint is not updated during d-pad presses, so where the press began
            // fixes the direction and moving the mouse does nothing until release.
            if (dpadLocation.Contains(cursorInputStartPoint))
            {
            }
            else if (drag)
            {
                Point cursorInputCurrentPoint = new Point(e.X, e.Y);
                // This is the delta from the previous event: (100,100) to (105,98) gives (5,-2).
                // The start point then advances, so each event applies only its own step.
                Point cursorInputMoveVector = new Point(cursorInputCurrentPoint.X - cursorInputStartPoint.X, cursorInputCurrentPoint.Y - cursorInputStartPoint.Y);

                cursorInputStartPoint = cursorInputCurrentPoint;
                UpdateCurrentImage(cursorInputMoveVector);
            }
        }

        /// <summary>
        /// Applies a screen-direction delta, where negative Y means up, then writes the bottom
        /// offset into the crop text and repaints. A zero delta only refreshes both.
        /// </summary>
        private void UpdateCurrentImage(Point p3)
        {
            // Move only the current image
            if (currentImageIndex == 0)
            {
                p3 = new Point(topOffset.X - p3.X, topOffset.Y - p3.Y);
                topOffset = p3;
            }
            else
            {
                // X follows the delta, while Y is subtracted because OnPaint counts it upward; the
                // (5,-2) drag moves the image 5 pixels right and 2 up.
                p3 = new Point(bottomOffset.X + p3.X, bottomOffset.Y - p3.Y);
                bottomOffset = p3;
                // With Y at 0 or more, the bottom image never starts below the middle line where
                // the top image ends, so no gap can open between them.
                if(bottomOffset.Y < 0)
                {
                    bottomOffset.Y = 0; // cannot move above paper top
                }
            }

            // update the crop box
            CropData crop = CropData.Parse(txtCrop.Text);
            // Only Top is rewritten; the other three margins keep whatever the text held.
            crop.Top = GraphicsUtil.PixelsToMM(bottomOffset.Y, bottomImage.VerticalResolution);
            txtCrop.Text = crop.ToString();
            
			this.Invalidate();
        }

        /// <summary>
        /// Left empty because OnPaint clears the whole surface itself before drawing.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

		protected override void OnParentBackgroundImageChanged(EventArgs e)
		{
		}

        /// <summary>
        /// Must run before any input reaches UpdateCurrentImage, which reads bottomImage.
        /// </summary>
        public void Setup(Scan aTopScan, Scan aBottomScan)
        {
            Program.SetAppTaskProgress("Loading Original Image", 1);

            Scan.LoadAdjustedImage(aTopScan, AppEnvironment.CurrentProject.Filename);

            // make sure we re-load the entire image for alignment, keeping the saved crop and
            // offset to start from and to give back
            CropData tempCrop = aBottomScan.CroppedArea;
            PointF tempOffset = aBottomScan.ImageOffset;
            aBottomScan.CroppedArea = new CropData();
            aBottomScan.ImageOffset = new PointF(0, 0);

            Scan.LoadAdjustedImage(aBottomScan, AppEnvironment.CurrentProject.Filename);

            TopScan = aTopScan;
            BottomScan = aBottomScan;
            currentImageIndex = 1;

            // Original Images
            Scan.LoadAdjustedImage(aTopScan, AppEnvironment.CurrentProject.Filename);
            originalTopImage = aTopScan.AdjustedImage;
            topImage = originalTopImage;

            originalBottomImage = aBottomScan.AdjustedImage;
            bottomImage = originalBottomImage;
            // The scan gets its saved crop and offset back only after its full image has been
            // taken.
            aBottomScan.CroppedArea = tempCrop; 
            aBottomScan.ImageOffset = tempOffset;

            // Setting the value raises ValueChanged, which runs UpdateCurrentImage. The images are
            // assigned by now, but bottomOffset still holds its earlier value, so the crop text
            // written then is replaced at the end of Setup.
            trkTransparency.Value = trkTransparency.Maximum / 2;
            trkTransparency.Visible = true; 

            // OnPaint replaces this Y on the first paint; only X = 0 carries over.
            topOffset = new Point(0, (topImage.Height / 2) * (-1));       // Start off centered on the paper
            bottomOffset = aBottomScan.ImageOffsetInPixels();
            // Rebuilds Y from the saved crop top, converted to bottom-image pixels and scaled into
            // top-image pixels. For example, 200 pixels with a 150 dpi top and a 300 dpi bottom
            // gives 100, truncated by the cast.
            bottomOffset.Y = (int)(GraphicsUtil.MMToPixels(aBottomScan.CroppedArea.Top, bottomImage.VerticalResolution) * (topImage.VerticalResolution / bottomImage.VerticalResolution));

            originalTopOffset = new Point(0, 0);
            originalBottomOffset = bottomOffset;

            this.txtCrop.Text = aBottomScan.CroppedArea.ToString();

            Program.SetAppTaskProgress("Loading Original Image", 100);
           
			this.Invalidate();
        }

        private void trkTransparency_ValueChanged(object sender, EventArgs e)
        {
            // A zero move repaints with the new opacity and rewrites the crop text.
            UpdateCurrentImage(Point.Empty);
        }

        /// <summary>
        /// Arrow keys move one pixel, or ten with Ctrl; Up lowers Y, which UpdateCurrentImage turns
        /// into moving the bottom image up. Other keys still pass a zero delta, so they only
        /// refresh and repaint.
        /// </summary>
        public void HandleKeyDown(object sender, KeyEventArgs e)
        {
            Point p = new Point(0, 0);
            int adjustUnits = 1;
            
            if (e.Control)
            {
                adjustUnits = 10;
            }
            if(e.KeyCode == Keys.Up)
            {
                p.Y -= adjustUnits;
                e.Handled = true;
            }
            else if(e.KeyCode == Keys.Down)
            {
                p.Y += adjustUnits;
                e.Handled = true;
            }
            else if(e.KeyCode == Keys.Right)
            {
                p.X += adjustUnits;
                e.Handled = true;
            }
            else if(e.KeyCode == Keys.Left)
            {
                p.X -= adjustUnits;
                e.Handled = true;
            }

            UpdateCurrentImage(p);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void ImageAlignment_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed characters go through the same handler; only arrow key codes move anything,
            // and a character the converter cannot turn into a key is ignored.
            KeyEventArgs ke;
            try { ke = new KeyEventArgs((Keys)new KeysConverter().ConvertFrom(e.KeyChar)); } catch (NotSupportedException) { return; }
            HandleKeyDown(sender, ke);
        }

        /// <summary>
        /// Turns the on-screen offsets into crop margins in millimetres and stores them in
        /// CropArea; txtCrop itself is left unchanged.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        { 
            // Copy the paper transformations to the crop area.

            // update the cropdata with the new top alignment in mm.
            CropData crop = CropData.Parse(txtCrop.Text);
			// Top is scaled by the bottom-to-top horizontal resolution ratio, so a 300 dpi bottom
			// over a 150 dpi top doubles the millimetres.
			crop.Top = GraphicsUtil.PixelsToMM(bottomOffset.Y, bottomImage.VerticalResolution) * (bottomImage.HorizontalResolution / topImage.HorizontalResolution);
            // Once the crop carries the vertical shift, the offset is reset, so the repaint puts
            // the bottom image back at the middle line.
            bottomOffset.Y = 0;

            // remove the extra white space from the left or right, depending on the offset
            // this is merely a cosmetic thing, since the rendering location of the image
            // is assumed to be in the top left corner of the cropped image.
            if (bottomOffset.X > 0)
            {
				crop.Right = GraphicsUtil.PixelsToMM(bottomOffset.X, bottomImage.HorizontalResolution);
            }
            else
            {
				// X of 0 or less lands here; negating the millimetre value of, say, -30 pixels
				// gives a positive left margin. Only one of Left and Right changes, and the other
				// keeps its parsed value.
				crop.Left = GraphicsUtil.PixelsToMM(bottomOffset.X, bottomImage.HorizontalResolution) * -1;
            }

            this.CropArea = crop;
            this.Invalidate();
        }

        private void cboOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.BottomScan.AdjustedImage != null)
            {
                if (cboOrientation.Text != "0°")
                {
                }
            }
        }

        private void lblCrop_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Normalizes the text through Parse and ToString. Any exception cancels validation, so
        /// focus stays in the box until the text parses.
        /// </summary>
        private void txtCrop_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                txtCrop.Text = CropData.Parse(txtCrop.Text).ToString();
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        private void btnRotate_Click(object sender, EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The flag brackets the call so that MouseDown's wait loop can tell a tick is still
            // running.
            this.timerExecuting = true;
            HandleDPad();
            this.timerExecuting = false;
        }

        private void HandleDPad()
        {
            // Zero means the button was released, so a tick that fires late does nothing.
            if (mouseDownTime == 0) 
                return;

            if (dpadLocation.Contains(cursorInputStartPoint))
            {
                // After the first nudge, the repeat rate rises from the 1000 ms set by MouseDown
                // to every 250 ms.
                this.timer1.Interval = 250;
                Point p = cursorInputStartPoint;
                p.Offset(dpadLocation.X * -1, dpadLocation.Y * -1);

                // The step grows by one pixel per whole second held: 2.6 s gives 1 + 2 = 3 pixels
                // per tick.
                int adjustUnits = 1 + (int)(1.00 * new TimeSpan(DateTime.Now.Ticks - mouseDownTime).TotalSeconds);
                Point displacement = new Point(0, 0);


                // The 150-pixel pad is split into thirds, so the top arrow is p.Y 0–49 with p.X
                // 50–99. Corner and centre cells match no branch and give a zero move.
                if (p.Y < dpadLocation.Height * 0.3333)
                {
                    if (p.X > dpadLocation.Width * 0.3333 && p.X < dpadLocation.Width * 0.6666)
                    {
                        displacement.Y -= adjustUnits;
                    }
                }

                if (p.Y > dpadLocation.Height * 0.6666)
                {
                    if (p.X > dpadLocation.Width * 0.3333 && p.X < dpadLocation.Width * 0.6666)
                    {
                        displacement.Y += adjustUnits;
                    }
                }

                if (p.X < dpadLocation.Width * 0.3333)
                {
                    if (p.Y > dpadLocation.Height * 0.3333 && p.Y < dpadLocation.Height * 0.6666)
                    {
                        displacement.X -= adjustUnits;
                    }
                }

                if (p.X > dpadLocation.Width * 0.6666)
                {
                    if (p.Y > dpadLocation.Height * 0.3333 && p.Y < dpadLocation.Height * 0.6666)
                    {
                        displacement.X += adjustUnits;
                    }
                }

                UpdateCurrentImage(displacement);
            }
        }

        /// <summary>
        /// Keeps the d-pad 50 pixels in from the bottom-left corner at any size.
        /// </summary>
        private void WindowAlignment_Resize(object sender, EventArgs e)
        {
            dpadLocation = new Rectangle(50, this.Height - 150 - 50, 150, 150);
        }

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Several crop and orientation controls start hidden, and the slider runs from 8 to 255.
        /// The timer's Enabled = true set here is undone by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlUpperToolbar = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblCrop = new System.Windows.Forms.Label();
            this.txtCrop = new System.Windows.Forms.TextBox();
            this.cboOrientation = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.trkTransparency = new System.Windows.Forms.TrackBar();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picOrientation = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pnlUpperToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkTransparency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrientation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlUpperToolbar
            // 
            this.pnlUpperToolbar.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.pnlUpperToolbar.Controls.Add(this.label1);
            this.pnlUpperToolbar.Controls.Add(this.lblCrop);
            this.pnlUpperToolbar.Controls.Add(this.txtCrop);
            this.pnlUpperToolbar.Controls.Add(this.pictureBox2);
            this.pnlUpperToolbar.Controls.Add(this.cboOrientation);
            this.pnlUpperToolbar.Controls.Add(this.picOrientation);
            this.pnlUpperToolbar.Controls.Add(this.btnCancel);
            this.pnlUpperToolbar.Controls.Add(this.pictureBox1);
            this.pnlUpperToolbar.Controls.Add(this.btnApply);
            this.pnlUpperToolbar.Controls.Add(this.trkTransparency);
            this.pnlUpperToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUpperToolbar.Location = new System.Drawing.Point(0, 0);
            this.pnlUpperToolbar.Name = "pnlUpperToolbar";
            this.pnlUpperToolbar.Size = new System.Drawing.Size(1191, 115);
            this.pnlUpperToolbar.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(1257, 89);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(162, 19);
            this.label1.TabIndex = 119;
            this.label1.Text = "(Top, Right, Bottom, Left)";
            this.label1.Visible = false;
            // 
            // lblCrop
            // 
            this.lblCrop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCrop.AutoSize = true;
            this.lblCrop.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblCrop.ForeColor = System.Drawing.Color.White;
            this.lblCrop.Location = new System.Drawing.Point(1257, 13);
            this.lblCrop.Name = "lblCrop";
            this.lblCrop.Size = new System.Drawing.Size(44, 21);
            this.lblCrop.TabIndex = 118;
            this.lblCrop.Text = "Crop";
            this.lblCrop.Visible = false;
            this.lblCrop.Click += new System.EventHandler(this.lblCrop_Click);
            // 
            // txtCrop
            // 
            this.txtCrop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtCrop.Font = new System.Drawing.Font("Segoe UI", 19.5F);
            this.txtCrop.Location = new System.Drawing.Point(1261, 41);
            this.txtCrop.Name = "txtCrop";
            this.txtCrop.Size = new System.Drawing.Size(308, 42);
            this.txtCrop.TabIndex = 117;
            this.txtCrop.Text = "0, 0, 0, 0";
            this.txtCrop.Visible = false;
            this.txtCrop.Validating += new System.ComponentModel.CancelEventHandler(this.txtCrop_Validating);
            // 
            // cboOrientation
            // 
            this.cboOrientation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOrientation.Font = new System.Drawing.Font("Segoe UI", 19.5F);
            this.cboOrientation.FormattingEnabled = true;
            this.cboOrientation.Items.AddRange(new object[] {
            "0°",
            "90°",
            "180°",
            "270°"});
            this.cboOrientation.Location = new System.Drawing.Point(1351, 45);
            this.cboOrientation.Name = "cboOrientation";
            this.cboOrientation.Size = new System.Drawing.Size(100, 44);
            this.cboOrientation.TabIndex = 114;
            this.cboOrientation.Visible = false;
            this.cboOrientation.SelectedIndexChanged += new System.EventHandler(this.cboOrientation_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnCancel.Location = new System.Drawing.Point(953, 38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnApply.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnApply.Location = new System.Drawing.Point(1059, 38);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(100, 40);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            this.btnApply.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // trkTransparency
            // 
            this.trkTransparency.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.trkTransparency.AutoSize = false;
            this.trkTransparency.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.trkTransparency.LargeChange = 64;
            this.trkTransparency.Location = new System.Drawing.Point(97, 33);
            this.trkTransparency.Maximum = 255;
            this.trkTransparency.MaximumSize = new System.Drawing.Size(32767, 45);
            this.trkTransparency.Minimum = 8;
            this.trkTransparency.MinimumSize = new System.Drawing.Size(260, 45);
            this.trkTransparency.Name = "trkTransparency";
            this.trkTransparency.Size = new System.Drawing.Size(582, 45);
            this.trkTransparency.SmallChange = 25;
            this.trkTransparency.TabIndex = 0;
            this.trkTransparency.TabStop = false;
            this.trkTransparency.TickFrequency = 25;
            this.trkTransparency.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trkTransparency.Value = 72;
            this.trkTransparency.ValueChanged += new System.EventHandler(this.trkTransparency_ValueChanged);
            this.trkTransparency.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox2.Image = Resources.crop;
            this.pictureBox2.Location = new System.Drawing.Point(1203, 41);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(51, 50);
            this.pictureBox2.TabIndex = 116;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // picOrientation
            // 
            this.picOrientation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picOrientation.Image = Resources.RotateImage;
            this.picOrientation.Location = new System.Drawing.Point(1294, 41);
            this.picOrientation.Name = "picOrientation";
            this.picOrientation.Size = new System.Drawing.Size(51, 50);
            this.picOrientation.TabIndex = 113;
            this.picOrientation.TabStop = false;
            this.picOrientation.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.Transparency;
            this.pictureBox1.Location = new System.Drawing.Point(33, 30);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(51, 50);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // WindowAlignment
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.SlateGray;
            this.Controls.Add(this.pnlUpperToolbar);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(1024, 500);
            this.Name = "WindowAlignment";
            this.Size = new System.Drawing.Size(1191, 733);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ImageAlignment_KeyPress);
            this.Resize += new System.EventHandler(this.WindowAlignment_Resize);
            this.pnlUpperToolbar.ResumeLayout(false);
            this.pnlUpperToolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkTransparency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOrientation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
