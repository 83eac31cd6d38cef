/*
 * Shows a scanned image that can be panned by dragging, zoomed by pinch or through the Zoom
 * property, and navigated with a thumbnail panel whose white rectangle marks the visible area. The
 * view state is currentX/currentY, an offset in image pixels, plus zoomFactor: a screen point is
 * (image point + currentX) * zoomFactor. Mouse drag, thumbnail clicks and the Zoom setter each
 * update that state, recompute selectedArea, and invalidate. OnPaint builds off-screen bitmaps and
 * calls ManuallyPaint to draw the image and scale bar, then base.OnPaint so Paint handlers draw on
 * top. Touch input goes to a manipulation processor whose deltas either zoom (Move tool) or set
 * the nearest root point's diameter with an undo entry. Without a BackgroundImage the control is
 * disabled and the Zoom setter, drags and thumbnail clicks do nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using RootSnap.Data;
using RootSnap.Dialogs;
using RootSnap.Utilities;

using Windows7.Multitouch;
using Windows7.Multitouch.Manipulation;
using Windows7.Multitouch.WinForms;


namespace RootSnap.Dialogs.Controls
{
    public partial class ScanCanvas : UserControl
    {
        #region "Multi-touch stuff"
        [DllImport("User32")]
        private static extern bool SetCursorPos(int X, int Y);

        /// <summary>
        /// Both stay null when the OS check fails or loading throws, and the control then works
        /// with the mouse only.
        /// </summary>
        TouchHandler _touchHandler;
        ManipulationProcessor _processor;

        protected long lastPinch = 0;
        /// <summary>
        /// Set while a manipulation delta is being handled; Control_MouseMove returns early while
        /// it is true, and Control_MouseDown clears it.
        /// </summary>
        private bool processingMultiTouch = false;
        /// <summary>
        /// Set by a non-touch mouse up and read by undoRedoTimer_Tick.
        /// </summary>
        private bool undoRedoMouseUpFlag = false;
        #endregion
        public ScanCanvas()
        {
            _processor = null;
            _touchHandler = null;
            InitializeComponent();
            // selectedArea is a plain rectangle holder, not a child control, so it has to exist
            // before any code that sizes or moves it.
            selectedArea = new TransparentPanel();
            // zoomFactor is still its initial 1.0 here, so the rectangle starts at a tenth of the
            // control, e.g. 790 x 695 gives 79 x 69.
            selectedArea.Size = new Size((int)((this.Size.Width*0.1) / zoomFactor), (int)((this.Size.Height*0.1) / zoomFactor));

            #region "Multi-touch stuff"
            // On any exception a message box is shown and construction continues, leaving
            // _touchHandler and _processor null.
            try
            {
                // Multitouch is only available from Windows 7 on
                if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 1)
                {
                    // Only runs when the OS major version is at least 6 and the minor version at
                    // least 1.
                    _touchHandler = Factory.CreateHandler<TouchHandler>(this);
                    _processor = new ManipulationProcessor(
                        ProcessorManipulations.TranslateX
                        | ProcessorManipulations.TranslateY
                        | ProcessorManipulations.Scale);

                    // Raw touch events are forwarded to the processor with their contact ids; it
                    // combines the contacts into ManipulationDelta events.
                    _touchHandler.TouchDown += (s, e) => _processor.ProcessDown((uint)e.Id, e.Location);
                    _touchHandler.TouchUp += (s, e) => _processor.ProcessUp((uint)e.Id, e.Location);
                    _touchHandler.TouchMove += (s, e) => _processor.ProcessMove((uint)e.Id, e.Location);

                    // ManipulationCompleted resets the per-gesture anchors so that the next
                    // gesture picks fresh ones.
                    _processor.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(ProcessManipulationDelta);   // << this is important - manipulation events are handled here
                    _processor.PivotRadius = 2;
                    _processor.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(_processor_ManipulationCompleted);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error loading multitouch DLL.  Pinch-to-Zoom, etc. will not function.");
            }
            #endregion

            // Thumbnail MouseDown is wired in the designer; these two finish the drag behaviour,
            // re-centering the view while the button is held.
            picThumbnail.MouseMove += new MouseEventHandler(picThumbnail_MouseMove);
            picThumbnail.MouseUp += new MouseEventHandler(picThumbnail_MouseUp);
        }
        void picThumbnail_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends thumbnail dragging, so later moves over the thumbnail no longer pan the view.
            thumbnailMouseDown = false;
        }
        void picThumbnail_MouseMove(object sender, MouseEventArgs e)
        {
            if (thumbnailMouseDown)
            {
                UpdateThumbnail(e.Location);
            }
        }
        #region "Multi-touch stuff"
        private float lastScaleDelta = 0;
        private PointF pinchCenter;
        private bool pinchCenterLoaded = false;
        private Point multiTouchPoint = new Point();
        /// <summary>
        /// Runs when a gesture ends: the empty multiTouchPoint makes the next pinch pick a new zoom
        /// anchor, and the empty lastMovePoint blocks resizing until a new move point arrives.
        /// </summary>
        void _processor_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            pinchCenterLoaded = false;
            multiTouchPoint = Point.Empty;
            lastResizePointDiameter = float.NaN;
            lastMovePoint = Point.Empty;
        }
        /// <summary>
        /// Removes the pan offset from a screen point and leaves it scaled by Zoom; getImagePos
        /// then divides by Zoom. Example: screen x 300, currentX -100, Zoom 2 gives 300 + 200 =
        /// 500, then 250 in image pixels, which maps back to (250 - 100) * 2 = 300.
        /// </summary>
        public Point getScreenPointWithOffset(PointF aPoint)
        {
            Point newPoint = new Point((int)aPoint.X, (int)aPoint.Y);
            newPoint.Offset((int)(currentX*Zoom)*-1, (int)(currentY*Zoom)*-1);
            return newPoint;
        }
        public PointF getImagePos(PointF aScreenPos)
        {
            return new PointF((float)(aScreenPos.X * (1 / this.Zoom)), (float)(aScreenPos.Y * (1 / this.Zoom)));
        }
        private float lastResizePointDiameter = float.NaN;
        /// <summary>
        /// Handles each pinch delta. With the Move navigation tool it zooms; with any other tool it
        /// sets the diameter of the root point nearest the touch.
        /// </summary>
        void ProcessManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            processingMultiTouch = true;
            if (Program.MainForm.pnlToolbar.toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.Move)
            {
                
                if (e.ExpansionDelta != 0)
                {
                    // The anchor is fixed once per gesture. It becomes cursorPos, which the Zoom
                    // setter keeps still on screen while scaling.
                    if (multiTouchPoint == Point.Empty)
                    {
                        multiTouchPoint = new Point((int)(e.Location.X + e.CumulativeExpansion), (int)(e.Location.Y + e.CumulativeExpansion));
                        cursorPos = multiTouchPoint;
                    }
                    // Tells Control_MouseUp and Control_MouseMove to treat the mouse events raised
                    // by this touch as part of the gesture.
                    wasMultiTouch = true;
                    // Zoom
                    if (e.ExpansionDelta >= 0)
                    {
                        // Zoom in
                        this.Zoom = Zoom + (Zoom * .1 * (e.ExpansionDelta / 10));
                    }
                    else
                    {
                        // ZOOM OUT
                        this.Zoom = Zoom - (Zoom * .1 * ((e.ExpansionDelta * -1) / 10));
                    }
                }
            }
            else // Resizing point
            {
                // Resizing is not done while pointsAdded holds any entries.
                if (Program.MainForm.pointsAdded.Count > 0) return;
                // Expansion changes of 0.3 or less are ignored, which filters out jitter from two
                // fingers that are not really spreading.
                if (Math.Abs(e.ExpansionDelta) > .3)
                {
                    wasMultiTouch = true;
                    // lastMovePoint is filled by Control_MouseMove while wasMultiTouch is set, so
                    // it acts as the second finger's position for measuring the spread.
                    if (lastMovePoint != Point.Empty)
                    {
                        
                        // Resize
                        multiTouchPoint = new Point((int)(e.Location.X), (int)(e.Location.Y));
                        // The distance between the two contacts is doubled, and below it is
                        // divided by zoomFactor to give image pixels. Example: 30 screen pixels
                        // apart at zoom 2 gives 60, then a diameter of 30.
                        double newRadiusSize = GeometryUtil.GetDistance(multiTouchPoint, lastMovePoint)  * 2;

                        wasMultiTouch = true;
                        
                        PointF screenPoint = getScreenPointWithOffset(e.Location);
                        PointF imagePoint = getImagePos(screenPoint);
                        // The search radius is 500 / zoomFactor image pixels (250 at zoom 2), so
                        // it shrinks on screen-independent terms as the view zooms in.
                        Root.FindNearestPointResult result = Root.FindNearestPoint(Program.MainForm.CurrentRoot, imagePoint, (int)(500 / zoomFactor));
                        
                        
                        if (result != null)
                        {

                            // The nearest point and its root become the main form's current
                            // selection before their data is edited.
                            Program.MainForm.CurrentPoint = result.Point;
                            Program.MainForm.CurrentRoot = result.Root;
                            int index;
                            PointData pd;
                            // If the point has no PointData entry yet, one is created at the
                            // point's location and appended, and its index is looked up again.
                            if ((index = PointData.FindPointDataIndex(Program.MainForm.CurrentPoint, Program.MainForm.CurrentRoot.PointData)) != -1)
                            {
                                pd = Program.MainForm.CurrentRoot.PointData[index];
                            }
                            else
                            {
                                pd = new PointData();
                                pd.Location = result.Point;
                                Program.MainForm.CurrentRoot.PointData.Add(pd);
                                index = PointData.FindPointDataIndex(Program.MainForm.CurrentPoint, Program.MainForm.CurrentRoot.PointData);
                            }

                            // Locked points keep their diameter, and no undo entry is added for
                            // them.
                            if (!pd.Locked)
                            {
                                // A clone made before the change is the "before" state the undo
                                // entry needs; pd itself is then changed in place.
                                PointData oldPD = (PointData)pd.Clone();
                                if (e.CumulativeExpansion >= 0)
                                {
                                    pd.Diameter = (float)(newRadiusSize / zoomFactor);
                                }
                                else
                                {
                                    pd.Diameter = (float)(newRadiusSize / zoomFactor);
                                }

                                Program.MainForm.CurrentRoot.PointData[index] = pd;
                                // A new action id starts only when the edited point differs from
                                // the last one, so repeated resizes of the same point share an id.
                                if (Program.MainForm.CurrentMouseWheelPoint != Program.MainForm.CurrentPoint)
                                {
                                    Program.MainForm.CurrentMouseWheelPoint = Program.MainForm.CurrentPoint;
                                    Program.MainForm.CurrentActionID = Guid.NewGuid();
                                }
                                Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.AdjustDiameter, new AdjustDiameterUndoArgs(Program.MainForm.CurrentRoot.GUID, Program.MainForm.CurrentPoint, oldPD, pd)));
                                Program.MainForm.RootCanvas.Invalidate();
                            }
                        }
                        
                    }
                }
            }
            // Cleared at the end of a handled delta so that mouse moves are processed again.
            processingMultiTouch = false;
        }
        #endregion

        /// <summary>
        /// Reduced copy built by SetupNavigationWindow; its width and height over the full image's
        /// give the ratio that maps image offsets to thumbnail pixels.
        /// </summary>
        public Bitmap thumbnailImage = null;
        public Bitmap originalThumbnailImage = null;
        
        /// <summary>
        /// When true, a left or middle drag on the canvas pans the view.
        /// </summary>
        public bool PanMode = true;
        private bool mShowNavWindow = true;
        /// <summary>
        /// True from a thumbnail mouse down until mouse up; while true, each thumbnail move
        /// re-centers the view.
        /// </summary>
        private bool thumbnailMouseDown = false;
        /// <summary>
        /// Pan offset captured at mouse down; a drag adds the mouse travel to these values instead
        /// of accumulating per move.
        /// </summary>
        private int mouseDownCurrentX = 0;
        private int mouseDownCurrentY = 0;
        /// <summary>
        /// Set by touch handling; while true, mouse moves only record lastMovePoint and the next
        /// mouse up skips its normal work and clears it.
        /// </summary>
        public bool wasMultiTouch = false;
        private Point firstPoint = Point.Empty;
        private Point secondPoint = Point.Empty;
        /// <summary>
        /// Screen pixels per image pixel; the Zoom property reads and writes it within its bounds.
        /// </summary>
        private double zoomFactor = 1.0;
        private Image imgT = null;
        /// <summary>
        /// Full-size off-screen bitmap that ManuallyPaint draws into; its HorizontalResolution
        /// feeds the scale bar and the Zoom upper bound.
        /// </summary>
        private Bitmap bufferImage = null;
        /// <summary>
        /// Bitmap sized to the clip rectangle's right and bottom edges, into which a whole paint
        /// pass is composed before one blit to the screen.
        /// </summary>
        private Bitmap clipBuffer = null;
        Font rulerFont = new Font("Segoe UI", 18, FontStyle.Bold);
        Brush rulerBrush = new SolidBrush(Color.FromArgb(200,Color.White));
        Pen rulerPen = new Pen(Color.FromArgb(200, Color.White), 3);
        Pen rulerPen2 = new Pen(Color.FromArgb(200, Color.White), 6);
        private double lastZoomFactor = .5;
        /// <summary>
        /// Chooses nearest-neighbour scaling in ManuallyPaint so that individual scan pixels stay
        /// sharp when zoomed.
        /// </summary>
        public bool showPixels = true;
        private Graphics bufferGraphics = null;
        /// <summary>
        /// Extra pixels the navigation panel is moved left from its usual 25-pixel margin to the
        /// right edge.
        /// </summary>
        public int NavigationWindowOffset = 0;
        public string scaleUOM = "mm";
        public double scaleText = 10f;
        private double lastLastZoomFactor = 0;
        /// <summary>
        /// View offset in image pixels. The image is drawn at currentX * zoomFactor, so panning
        /// toward the image's right or bottom makes these negative.
        /// </summary>
        public float currentX = 0f;
        public float currentY = 0f;
        private double oldZoom = 0;
        /// <summary>
        /// Visible area of the canvas expressed in thumbnail pixels; pictureBox1_Paint outlines it
        /// and sizes grid cells from it.
        /// </summary>
        public TransparentPanel selectedArea;
        public bool SnapToGrid = true;
        private bool mShowGrid = true;
        #region "Handle Multi-Touch Zoom"
        /// <summary>
        /// Screen point the Zoom setter keeps fixed while scaling; it is updated by mouse moves,
        /// mouse ups and the first pinch delta.
        /// </summary>
        Point cursorPos = new Point();
        Point lastMovePoint = Point.Empty;
        #endregion
        /// <summary>
        /// When set, one drag move is not applied and the flag is cleared instead.
        /// </summary>
        private bool skip = false;
        /// <summary>
        /// When true, mouse moves only update cursorPos and do not pan.
        /// </summary>
        public bool IgnoreMouse = false;

        #region "Undo and Redo command stack + weighting"
        /// <summary>
        /// Net weight tested by undoRedoTimer_Tick against a threshold of 20 in either direction.
        /// </summary>
        private int undoRedoCommandWeight = 0;
        private int undoRedoStackPosition = 0;
        #endregion
        #region "Override Background Image"
        /// <summary>
        /// Getter/setter for the background image
        /// </summary>
        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                // base.BackgroundImage has to be assigned before SetupNavigationWindow, which
                // reads the image's size to build the thumbnail.
                if (value != null)   // Has image
                {
                    Scan scan = AppEnvironment.CurrentProject.CurrentScan;
                    base.BackgroundImage = value;
                    double thumbFactor = GeometryUtil.GetAspectRatio(this.ClientSize.Height / 2f, this.ClientSize.Height / 2f, BackgroundImage.Width, BackgroundImage.Height);
                    SetupNavigationWindow();
                    // The panel becomes visible only when the navigation window is allowed and the
                    // current scan has an image for the project file.
                    if (mShowNavWindow && Scan.HasImage(scan, AppEnvironment.CurrentProject.Filename))
                    {
                        pnlPreview.Visible = true;
                    }
                    this.Enabled = true;
                }
                else                // Doesn't have image
                {
                    // Clearing disposes the old image and disables the control, which makes
                    // Control_MouseMove return early.
                    if (base.BackgroundImage != null)
                    {
                        base.BackgroundImage.Dispose();
                    }
                    base.BackgroundImage = null;
                    thumbnailImage = null;
                    pnlPreview.Visible = false;
                    this.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Getter/setter for the zoom preview image
        /// </summary>
        public Image ZoomPreviewImage
        {
            get
            {
                return picThumbnail.Image;
            }
            set
            {
                // Repaints at once so that the new image shows without waiting for another
                // invalidation.
                picThumbnail.Image = value;
                picThumbnail.Invalidate();
            }
        }
        /// <summary>
        /// Getter/setter for the navigation window visibility
        /// </summary>
        public bool ShowNavWindow
        {
            get
            {
                return mShowNavWindow;
            }
            set
            {
                mShowNavWindow = value;
                // ManuallyPaint also checks this flag before excluding the panel's area from
                // drawing.
                pnlPreview.Visible = mShowNavWindow;
            }
        }
        /// <summary>
        /// Getter/setter for the grid on the navigation window, which is redrawn at once
        /// </summary>
        public bool ShowGrid
        {
            get
            {
                return mShowGrid;
            }
            set
            {
                mShowGrid = value;
                // The grid is drawn only by pictureBox1_Paint, so the thumbnail alone is
                // invalidated.
                picThumbnail.Invalidate();
            }
        }
        #endregion

        private void picThumbnail_MouseDown(object sender, MouseEventArgs e)
        {
            thumbnailMouseDown = true;
            UpdateThumbnail(e.Location);
        }
        private void UpdateThumbnail(Point aMousePos)
        {
            // Returns early without an image, since the mapping below divides by the image's size.
            if (BackgroundImage == null) return;
            double tempx, tempy;
            // Offsetting by half the rectangle centers the view on the click; with snapping, the
            // grid cell's top-left is used instead.
            tempx = aMousePos.X - (selectedArea.Width / 2);
            tempy = aMousePos.Y - (selectedArea.Height / 2);
            if (SnapToGrid)
            {
                Point snapPoint = getPointSnappedToGrid(new Point(aMousePos.X, aMousePos.Y));
                tempx = snapPoint.X;
                tempy = snapPoint.Y;

            }
            // Thumbnail pixels are scaled up to image pixels and negated. Example: image 4000
            // wide, thumbnail 400 wide, tempx 150 gives currentX = -1500.
            currentX = (int)((tempx) * ((double)BackgroundImage.Width / (double)picThumbnail.Width)) * -1;
            currentY = (int)((tempy) * ((double)BackgroundImage.Height / (double)picThumbnail.Height)) * -1;
            
            
            // The canvas width in image pixels (Width / zoomFactor) is scaled into the thumbnail.
            // Example: 790 wide, ratio 400/4000 = 0.1, zoom 1 gives 79, and zoom 2 gives 39.
            selectedArea.Width = (int)((this.Width * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))/zoomFactor);
            selectedArea.Height = (int)((this.Height * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))/zoomFactor);
            // Back-maps the offset into the thumbnail, e.g. currentX -1500 times 0.1, negated,
            // puts the rectangle at x 150.
            selectedArea.Location = new Point((int)(currentX * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))*-1, (int)(currentY * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))*-1);
            
            picThumbnail.Invalidate();
            // Refresh paints the thumbnail at once, so the rectangle follows a drag without lag.
            picThumbnail.Refresh();
            this.Invalidate();
        }
        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            // A real mouse press ends any touch processing and records the pan start, which
            // Control_MouseMove measures the drag from.
            processingMultiTouch = false;
            mouseDownCurrentX = (int)currentX;
            mouseDownCurrentY = (int)currentY;
            firstPoint = e.Location;
            secondPoint = Point.Empty;
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            // Mouse ups raised by a touch gesture are not treated as clicks; the flag is cleared
            // either way so the next real mouse up is handled.
            if (!wasMultiTouch)
            {
                cursorPos = e.Location;
                secondPoint = e.Location;
                undoRedoMouseUpFlag = true;
            }
            wasMultiTouch = false;
        }
        /// <summary>
        /// Erasing the background is skipped because OnPaint covers the whole control, which avoids
        /// flicker between erase and paint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            return;
        }
        public void ManuallyPaint(Graphics g)
        {

            // The previous paint's Graphics is released before the next one is made.
            if (bufferGraphics != null) bufferGraphics.Dispose();
            // Every pass draws into the full-size bufferImage, which is then copied onto the
            // graphics object passed in.
            bufferGraphics = Graphics.FromImage(bufferImage);

            // Don't draw screen under the preview window
            if (mShowNavWindow)
            {
                if (pnlPreview.Visible)
                {
                    // Excluding the panel's rectangle keeps the image from being drawn under the
                    // navigation window.
                    bufferGraphics.ExcludeClip(new Rectangle(pnlPreview.Left, pnlPreview.Top, pnlPreview.Width, pnlPreview.Height));
                    pnlPreview.Invalidate();
                }
            }
            // The destination rectangle places image pixel (0,0) at currentX * zoomFactor.
            // Example: currentX -500, zoom 0.5, a 4000-wide image gives x -250 and width 2000.
            int xx = (int)(currentX * zoomFactor);
            int yy = (int)(currentY * zoomFactor);
            int ww = (int)(BackgroundImage.Width * zoomFactor);
            int hh = (int)(BackgroundImage.Height * zoomFactor);
            Rectangle destinationRectangle = new Rectangle(xx, yy, ww, hh);
            var sourceRectangle = new Rectangle(0, 0, BackgroundImage.Width, BackgroundImage.Height);
            
            // Clearing first leaves slate grey around the image wherever it does not cover the
            // canvas.
            bufferGraphics.Clear(Color.SlateGray);

            
            if (showPixels)
            {
                // Nearest-neighbour with half-pixel offset draws each scan pixel as a crisp block,
                // with no blurring between pixels.
                bufferGraphics.CompositingQuality = CompositingQuality.AssumeLinear;
                bufferGraphics.SmoothingMode = SmoothingMode.None;
                bufferGraphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                bufferGraphics.PixelOffsetMode = PixelOffsetMode.Half;
                bufferGraphics.DrawImage(this.BackgroundImage, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            else
            {
                bufferGraphics.SmoothingMode = SmoothingMode.Default;
                bufferGraphics.InterpolationMode = InterpolationMode.Default;
                bufferGraphics.PixelOffsetMode = PixelOffsetMode.Default;
                bufferGraphics.PixelOffsetMode = PixelOffsetMode.Half;
                bufferGraphics.DrawImage(this.BackgroundImage, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            bufferGraphics.CompositingQuality = CompositingQuality.Default;
            // The label converts HorizontalResolution / zoomFactor pixels to millimetres at the
            // scan's horizontal DPI, formatted with up to two decimals.
            string rulerText = GraphicsUtil.PixelsToMM((float)(bufferImage.HorizontalResolution / zoomFactor), AppEnvironment.CurrentProject.CurrentScan.DPI.Width).ToString("##.##") + " mm";
            int rightPanelOffset = 0;
            // The scale bar moves left by the width of each visible details panel plus a 50-pixel
            // margin, so those panels do not cover it.
            if (Program.MainForm.pnlRootDetails.Visible || Program.MainForm.pnlPointDetails.Visible)
            {
                if (Program.MainForm.pnlRootDetails.Visible) rightPanelOffset += Program.MainForm.pnlRootDetails.Width;
                if (Program.MainForm.pnlPointDetails.Visible) rightPanelOffset += Program.MainForm.pnlPointDetails.Width;
                rightPanelOffset += 50;
            }
            bufferGraphics.DrawString(rulerText, rulerFont, rulerBrush, (this.Width - 60 - rightPanelOffset) - bufferGraphics.MeasureString(rulerText, rulerFont).Width / 2f, this.Height - 50);

            // Draws two 65-pixel horizontal ticks, 100 pixels apart, with a thicker 100-pixel
            // vertical bar between them near the bottom right.
            bufferGraphics.DrawLine(rulerPen, this.Width - 25 - rightPanelOffset - 65, this.Height - 50 - 10, this.Width - 25 - rightPanelOffset, this.Height - 50 - 10);
            bufferGraphics.DrawLine(rulerPen2, this.Width - 59 - rightPanelOffset, this.Height - 59, this.Width - 59 - rightPanelOffset, this.Height - 59 - 100);

            bufferGraphics.DrawLine(rulerPen, this.Width - 25 - rightPanelOffset - 65, this.Height - 50 - 110, this.Width - 25 - rightPanelOffset, this.Height - 50 - 110);
            bufferGraphics.Flush();
            g.DrawImage(bufferImage, 0, 0);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            
            // A zero-width clip has nothing to draw.
            if (e.ClipRectangle.Width == 0) return;
            // Without an image, the screen and any existing buffer are cleared to the same slate
            // grey, so a later image does not appear over stale pixels.
            if (BackgroundImage == null)
            {
                pnlPreview.Visible = false;
                e.Graphics.ResetClip();
                e.Graphics.Clear(Color.SlateGray);
                if (bufferImage != null)
                {
                    if (bufferGraphics != null) bufferGraphics.Dispose();
                    bufferGraphics = Graphics.FromImage(bufferImage);
                    bufferGraphics.ResetClip();
                    bufferGraphics.Clear(Color.SlateGray);

                }
            }
            else
            {

                // The buffer runs from the origin to the clip's right and bottom edges. Example: a
                // clip at (100,50) sized 200 x 100 gives 300 x 150.
                Rectangle bufferArea = new Rectangle(0, 0, e.ClipRectangle.Width + e.ClipRectangle.Left, e.ClipRectangle.Height + e.ClipRectangle.Top);
                // Rebuilt only when the control's size changes.
                if (bufferImage == null || (bufferImage.Width != this.Width || bufferImage.Height != this.Height))
                {
                    // Made from the screen Graphics so it carries the screen resolution, which the zoom
                    // bounds and the scale bar read; a plain new Bitmap has none under Mono.
                    bufferImage = new Bitmap(this.Width, this.Height, e.Graphics);
                }
                // clipBuffer is disposed and rebuilt only when the clip extent changes, so
                // repeated paints of the same area reuse it.
                if ((clipBuffer == null || clipBuffer.Width != bufferArea.Width || clipBuffer.Height != bufferArea.Height))
                {

                    if (clipBuffer != null)
                    {
                        clipBuffer.Dispose();
                    }
                    clipBuffer = new Bitmap(bufferArea.Width, bufferArea.Height, e.Graphics);
                }

                try
                {

                    Graphics g = Graphics.FromImage(clipBuffer);
                    // The image and scale bar are drawn first, then base.OnPaint runs on the same
                    // graphics object, so Paint subscribers draw over them before the single blit.
                    ManuallyPaint(g);
                    try
                    {
                        base.OnPaint(new PaintEventArgs(g, e.ClipRectangle));
                    }
                    catch (Exception ex)
                    {
                        // A failing Paint subscriber is logged to the console, and the
                        // already-drawn image is still shown.
                        Console.WriteLine(ex.ToString());
                    }
                    e.Graphics.DrawImageUnscaled(clipBuffer, 0, 0);
                    g.Dispose();
                }
                catch (Exception ex)
                {
                    // Any failure in composing or blitting is logged to the console rather than
                    // raised out of the paint cycle.
                    Console.WriteLine(ex.ToString());
                }
            }
        }
        public void updatePreviewLocation()
        {
            // Keeps the panel's top and right-aligns it 25 pixels plus NavigationWindowOffset from
            // the control's right edge.
            pnlPreview.Location = new Point(this.Width - (pnlPreview.Width + 25) - NavigationWindowOffset, pnlPreview.Top);
        }
        public void SetupNavigationWindow()
        {
            // The thumbnail box is the client height / 2.2, clamped to 50–600. Example: height 695
            // gives about 315.9.
            float minDimention = Math.Max(Math.Min(this.ClientSize.Height / 2.2f, 600), 50);


            double thumbFactor = GeometryUtil.GetAspectRatio(minDimention, minDimention, BackgroundImage.Width, BackgroundImage.Height);
            // Builds the thumbnail by scaling the image by the factor GeometryUtil.GetAspectRatio
            // returns for that square box.
            thumbnailImage = (Bitmap)BackgroundImage.GetThumbnailImage((int)(BackgroundImage.Width * thumbFactor), (int)(BackgroundImage.Height * thumbFactor), null, System.IntPtr.Zero);
            selectedArea.Width = (int)((this.Width * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))/zoomFactor);
            selectedArea.Height = (int)((this.Height * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))/zoomFactor);
            selectedArea.Location = new Point((int)(currentX * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))*-1, (int)(currentY * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))*-1);
            // The panel takes the thumbnail's size and is right-aligned the same way as
            // updatePreviewLocation.
            pnlPreview.Size = thumbnailImage.Size;
            pnlPreview.Location = new Point(this.Width - (pnlPreview.Width + 25) - NavigationWindowOffset, pnlPreview.Top);
            picThumbnail.Image = thumbnailImage;
        }
        /// <summary>
        /// Recomputes the visible-area rectangle from the control's size, pan offset and zoom, then
        /// repaints both surfaces; the Zoom setter also calls it with null arguments.
        /// </summary>
        private void Control_Resize(object sender, EventArgs e)
        {
            try
            {
                // Both images are needed for the ratios below; without them only the repaint
                // happens.
                if (BackgroundImage != null && thumbnailImage != null)
                {
                    selectedArea.Width = (int)((this.Width * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))/zoomFactor);
                    selectedArea.Height = (int)((this.Height * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))/zoomFactor);
                    selectedArea.Location = new Point((int)(currentX * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))*-1, (int)(currentY * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))*-1);
                }
                this.Text = ((double)picThumbnail.Height / (double)this.Height).ToString();
                if (zoomFactor != lastLastZoomFactor)
                {
                    lastLastZoomFactor = zoomFactor;
                }
                picThumbnail.Invalidate();
                this.Invalidate();
            }
            catch (Exception)
            {

            }
        }

        #region "Zoom property"
        public double Zoom
        {
            get
            {
                return zoomFactor;
            }
            set
            {
                if (BackgroundImage == null)
                {
                    return;
                }
                else
                {
                    // Lower bound: zooms that would make the whole image narrower than 100 screen
                    // pixels are rejected, e.g. below 0.05 for a 2000-pixel-wide image.
                    if (BackgroundImage.Width * value < 100) return;
                    // Upper zoom bound: stops once HorizontalResolution screen pixels would span
                    // 0.5 mm or less of the scan. This reads bufferImage, which is only allocated
                    // by the first OnPaint with an image; before it the screen's own resolution,
                    // which the buffer takes on, is read.
                    float screenDpi;
                    if (bufferImage != null) screenDpi = bufferImage.HorizontalResolution; else using (Graphics g = CreateGraphics()) screenDpi = g.DpiX;
                    if (GraphicsUtil.PixelsToMM((float)(screenDpi / value), AppEnvironment.CurrentProject.CurrentScan.DPI.Width) <= .5) return;
                    oldZoom = zoomFactor;
                    zoomFactor = value;
                    // Keeps the image point under cursorPos fixed. Example: cursor x 200, zoom 1
                    // to 2, currentX 0 becomes 100 - 200 = -100, and image x 200 stays under the
                    // cursor, since 200/2 + 100 = 200.
                    currentX += cursorPos.X / (float)zoomFactor - cursorPos.X / (float)oldZoom;
                    currentY += cursorPos.Y / (float)zoomFactor - cursorPos.Y / (float)oldZoom;

                    if (BackgroundImage != null)
                    {
                        // Only an actual change recomputes the thumbnail rectangle and repaints.
                        if (zoomFactor != oldZoom)
                        {
                            Control_Resize(null, null);
                            this.Invalidate();
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Paints the navigation thumbnail's overlay: slate grey without an image; otherwise a
        /// faint dark wash, an optional grid of viewport-sized cells, and a white outline of the
        /// visible area.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (BackgroundImage == null)
            {
                e.Graphics.Clear(Color.SlateGray);
                pnlPreview.BackColor = Color.SlateGray;
                return;
            }
            else
            {
                if (pnlPreview.BackColor == Color.SlateGray) pnlPreview.BackColor = Color.Black;
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(10, Color.Black)), 0, 0, picThumbnail.Width, picThumbnail.Height);
                // Average cell side uses integer division before widening, e.g. 79 + 73 = 152
                // gives 76. The grid is drawn only above 30 pixels, and its alpha equals the size,
                // capped at 255.
                double cellSize = (selectedArea.Height + selectedArea.Width) / 2;
                if (ShowGrid == true && cellSize > 30)
                {
                    int x = 0;
                    int y = 0;
                    Pen gridPen = new Pen(Color.FromArgb((int)Math.Min(cellSize, 255), 96, 96, 96), 1);
                    // Float row and column counts let the loops draw a partial last cell. Example:
                    // 362 / 73 = 4.96 gives five rows.
                    float rows = (float)picThumbnail.Height / (float)selectedArea.Height;
                    float cols = (float)picThumbnail.Width / (float)selectedArea.Width;
                    for (y = 0; y < rows; y++)
                    {
                        for (x = 0; x < cols; x++)
                        {
                            e.Graphics.DrawRectangle(gridPen, new Rectangle(x * selectedArea.Width, y * selectedArea.Height, selectedArea.Width, selectedArea.Height));
                        }
                    }
                }
                // Width and height are kept at least 1 so the outline stays visible at very high
                // zoom.
                int height = Math.Max(selectedArea.Height, 1);
                int width = Math.Max(selectedArea.Width, 1);
                e.Graphics.DrawRectangle(new Pen(Color.White, 3), new Rectangle(selectedArea.Left, selectedArea.Top, width,height));
            }
        }

        /// <summary>
        /// Returns the top-left of the first thumbnail grid cell containing the point, scanning row
        /// by row with inclusive edges, so a point on a shared edge goes to the earlier cell.
        /// Example: cells 79 x 73 and point (200,100) give (158,73). A point outside the grid gives
        /// (0,0).
        /// </summary>
        private Point getPointSnappedToGrid(Point aActualPoint)
        {
            Point pointSnappedToMouse = Point.Empty;
            int x = 0;
            int y = 0;

            // A zero-sized cell would keep the loops from advancing, so the point is returned
            // unchanged.
            if (selectedArea.Height == 0 || selectedArea.Width == 0)
            {
                return aActualPoint;
            }
            for (y = 0; y < picThumbnail.Height + selectedArea.Height; y += selectedArea.Height)
            {
                for (x = 0; x < picThumbnail.Width + selectedArea.Width; x += selectedArea.Width)
                {
                    if (aActualPoint.X >= x && aActualPoint.X <= x + selectedArea.Width)
                    {
                        if (aActualPoint.Y >= y && aActualPoint.Y <= y + selectedArea.Height)
                        {
                            return new Point(x, y);
                        }
                    }
                }
            }
            return pointSnappedToMouse;
        }

        #region Refresh timer
        /// <summary>
        /// Setter for the navigation window refresh delay
        /// </summary>
        public int RefreshDelay
        {
            get
            {
                return refreshTimer.Interval;
            }
            set
            {
                // Only the first tick uses this delay, since pictureTimer_Tick resets the interval
                // to 10 ms.
                refreshTimer.Interval = value;
            }
        }
        #endregion
        /// <summary>
        /// One-shot repaint after a drag move: the timer disables itself, so a burst of moves gives
        /// one repaint each time Control_MouseMove enables it again.
        /// </summary>
        private void pictureTimer_Tick(object sender, EventArgs e)
        {

            refreshTimer.Interval = 10;
            refreshTimer.Enabled = false;
            picThumbnail.Invalidate();
            this.Invalidate();
            // Pumps pending messages so that the repaints are processed straight away.
            Application.DoEvents();
        }


        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // During a touch gesture, mouse moves only supply the second contact point used for
            // resizing.
            if (this.wasMultiTouch)
            {
                lastMovePoint = e.Location;
                return;
            }


            // cursorPos is recorded before the early returns, so it still anchors zooming when
            // mouse input is otherwise ignored.
            cursorPos = e.Location;
            if (IgnoreMouse) return;
            if (processingMultiTouch) return;
            if (!this.Enabled) { return; }
            if (thumbnailImage == null || BackgroundImage == null) return;
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                if (PanMode == true && skip == false)
                {
                    // Offset is the mouse-down offset plus the drag distance in image pixels,
                    // truncated to whole pixels. Example: a 100-pixel drag at zoom 2 moves the
                    // view 50 image pixels.
                    currentX = (int)(mouseDownCurrentX + (e.X - firstPoint.X) / zoomFactor);
                    currentY = (int)(mouseDownCurrentY + (e.Y - firstPoint.Y) / zoomFactor);

                    selectedArea.Width = (int)((this.Width * ((double)thumbnailImage.Width / (double)BackgroundImage.Width)) /zoomFactor);
                    selectedArea.Height = (int)((this.Height * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))/ zoomFactor);
                    selectedArea.Location = new Point((int)(currentX * ((double)thumbnailImage.Width / (double)BackgroundImage.Width))*-1, (int)(currentY * ((double)thumbnailImage.Height / (double)BackgroundImage.Height))*-1);
 
                    // Repainting is left to the refresh timer rather than done on every move.
                    refreshTimer.Enabled = true;
                }
                else
                {
                    skip = false;
                }
            }
        }
        /// <summary>
        /// After a mouse up, a weight past ±20 moves undoRedoStackPosition one step in the weight's
        /// sign, resets the weight and plays the click sound; in every flagged case the timer
        /// stops.
        /// </summary>
        private void undoRedoTimer_Tick(object sender, EventArgs e)
        {
            if (undoRedoMouseUpFlag)
            {
                if (undoRedoCommandWeight > 20 || undoRedoCommandWeight < -20)
                {
                    if (undoRedoCommandWeight > 0) undoRedoStackPosition++; else undoRedoStackPosition--;
                    undoRedoCommandWeight = 0;
                    Console.WriteLine("undoRedoStackPosition: "+undoRedoStackPosition);
                    undoRedoTimer.Enabled = false;
                    Program.clickEffect.Play();
                }
                else
                {
                    undoRedoTimer.Enabled = false;
                }
            }
        }

        private void mnuView_ShowNavigationGrid_Click(object sender, EventArgs e)
        {
            // Toggles the check mark and copies it into ShowGrid, which repaints the thumbnail.
            mnuShowGrid.Checked = !mnuShowGrid.Checked;
            ShowGrid = mnuShowGrid.Checked;
            Invalidate();
            this.Refresh();
        }

        private void mnuView_SnapToGrid_Click(object sender, EventArgs e)
        {
            // Toggles the check mark and copies it into SnapToGrid, which UpdateThumbnail reads on
            // the next thumbnail click or drag.
            mnuSnapToGrid.Checked = !mnuSnapToGrid.Checked;
            SnapToGrid = mnuSnapToGrid.Checked;
            Invalidate();
            this.Refresh();
        }

        private void mnuShowGrid_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Syncs the check marks with the properties, since code can change ShowGrid or SnapToGrid
        /// without touching the menu.
        /// </summary>
        private void mnuZoomThumbnailOptions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mnuShowGrid.Checked = ShowGrid;
            mnuSnapToGrid.Checked = SnapToGrid;
        }

        private void hideNavigationWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Through ShowNavWindow this hides the panel and stops ManuallyPaint excluding its
            // area.
            ShowNavWindow = false;
            this.Invalidate();
            this.Refresh();
        }

        /// <summary>
        /// Rectangle describing the visible area inside the navigation window
        /// </summary>
        public class TransparentPanel
        {
            public Point Location
            {
                get
                {
                    return new Point(Left, Top);
                }
                set
                {
                    Left = value.X;
                    Top = value.Y;
                }
            }
            public Size Size
            {
                get
                {
                    return new Size(Width, Height);
                }
                set
                {
                    Height = value.Height;
                    Width = value.Width;
                }
            }
            public int Height = 0;
            public int Width = 0;
            public int Left = 0;
            public int Top = 0;
        }
    }
}
