/*
 * Shows a bitmap in a zoomable picture box that repaints through off-screen bitmaps and scales the
 * image with touch pinches. Setting BackgroundImage stores the bitmap and calls setMinAndMax,
 * which fixes the zoom range and may reset the zoom. Pinch deltas from the manipulation processor
 * multiply the zoom through the Zoom property, which clamps it and invalidates the control.
 * OnPaint creates the control-sized buffer before ManuallyPaint draws the centred, scaled image
 * into it, then copies the result to the screen through a clip-sized bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Windows7.Multitouch;
using Windows7.Multitouch.Manipulation;

namespace RootSnap.UI.Controls
{
    /// <summary>
    /// Its own Bitmap-typed BackgroundImage hides the base PictureBox property, so the drawing code
    /// reads the raw bitmap held in mRawImage.
    /// </summary>
    public class PointImageTileBase : PictureBox
    {
        private readonly TouchHandler _touchHandler;
        private readonly ManipulationProcessor _processor;


        /// <summary>
        /// Set to true by ProcessManipulationDelta; nothing in this class sets it back to false.
        /// </summary>
        public bool skip = false;
        /// <summary>
        /// Does nothing without an image. Whatever the search finds, the range ends up as 0.1 to
        /// 500, and the found zoom replaces zoomFactor only when zoomFactor lies outside that
        /// range.
        /// </summary>
        private void setMinAndMax(int aMaxSize)
	    {
	        if (BackgroundImage == null)
	        {
	            return;
	        }

            bool start = true;
		    // Steps down from the current maxZoom in 0.01 steps until half the image width at that
		    // zoom, truncated, reaches aMaxSize. For an 800 px image and aMaxSize 200 this stops
		    // near 2.0, where 800/2/2 = 200. A step may pass over the exact value, so reaching it
		    // is enough.
		    double zoom = this.maxZoom;
		    while (start)
		    {
                    float halfWidth = BackgroundImage.Width / (float)zoom;
                    halfWidth /= 2;
                    int halfWidthPixels = (int)halfWidth;
                    if (halfWidthPixels >= aMaxSize)
			{
                break;
			}
		    zoom = zoom - .01;
		    }
            maxZoom = 500.0;
            minZoom = 0.1f;
		    if (zoomFactor > maxZoom || zoomFactor < minZoom)
		    {
				zoomFactor = zoom;
		    }
	    }

        /// <summary>
        /// The setter records the previous value in oldZoom, clamps the new one into
        /// minZoom..maxZoom and requests a repaint; with the range 0.1 to 500, setting 800 stores
        /// 500 and 0.05 stores 0.1.
        /// </summary>
        public double Zoom
        {
            get
            {
                return this.zoomFactor;
            }
            set
            {
                this.oldZoom = this.zoomFactor;
                this.zoomFactor = Math.Max(Math.Min(value, this.maxZoom), this.minZoom);
                this.Invalidate();
            }
        }

        /// <summary>
        /// A non-null bitmap recomputes the zoom range with a target half-width of 200 px; null
        /// only clears the image and leaves the zoom as it was.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return this.mRawImage;
            }
            set
            {
                this.mRawImage = value;
            if (value != null)
            {
                setMinAndMax(200);
            }
            }
        }

        private double zoomFactor = 1;
        /// <summary>
        /// Zoom before the last pinch step whose result stayed within range.
        /// </summary>
        private double lastZoomFactor = .5f;
        private double oldZoom = 0;
        private double maxZoom = 500.0;
        /// <summary>
        /// Above the default zoom of 1 until setMinAndMax replaces the range with 0.1 to 500.
        /// </summary>
        private double minZoom = 10.0;
        public int currentX = 0;
        public int currentY = 0;
        private Bitmap mRawImage = null;
        /// <summary>
        /// Control-sized bitmap that ManuallyPaint draws the scaled image into.
        /// </summary>
        private Bitmap buffer = null;
        /// <summary>
        /// Spans from the origin to the far corner of the last clip rectangle.
        /// </summary>
        private Bitmap clipBuffer = null;
        /// <summary>
        /// True selects nearest-neighbour drawing, so zoomed pixels stay hard-edged.
        /// </summary>
        private bool showPixels = true;
        public PointF drawingOffset = PointF.Empty;
        private PointF realDrawingOffset = PointF.Empty;
        /// <summary>
        /// Graphics over buffer, recreated on each ManuallyPaint and disposed at the next.
        /// </summary>
        private Graphics bg = null;

        /// <summary>
        /// DateTime ticks of the last pinch step that changed the scale.
        /// </summary>
        private long lastPinch = 0L;
        public bool processingMultiTouch = false;
        /// <summary>
        /// Kept rounded to three decimals for comparing with the next delta.
        /// </summary>
        private float lastScaleDelta = 0F;

        private IContainer components = null;

        public PointImageTileBase()
        {
            InitializeComponent();
            // Pinches reach ProcessManipulationDelta through the touch handler and its processor.
            _touchHandler = Windows7.Multitouch.WinForms.Factory.CreateHandler<TouchHandler>(this);
            _processor = new ManipulationProcessor(ProcessorManipulations.Scale);
            _touchHandler.TouchDown += (s, e) => _processor.ProcessDown((uint)e.Id, e.Location);
            _touchHandler.TouchUp += (s, e) => _processor.ProcessUp((uint)e.Id, e.Location);
            _touchHandler.TouchMove += (s, e) => _processor.ProcessMove((uint)e.Id, e.Location);
            _processor.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(ProcessManipulationDelta);
        }

        #region Drawing

        /// <summary>
        /// Left empty, so no separate background pass runs; OnPaint fills the area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {}

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // A zero-width clip has nothing to draw.
                if (e.ClipRectangle.Width != 0)
                {
                    if (this.BackgroundImage == null)
                    {
                        e.Graphics.Clear(Color.SlateGray);
                    }
                    else
                    {
                        // Create a new buffer image if needed
                        if ((this.buffer == null) || (this.buffer.Width != Width) || (this.buffer.Height != Height))
                        {
                            buffer = new Bitmap(Width, Height);
                        }

                        // create a buffer reaching to the clipping's far corner to save processing power
                        if ((this.clipBuffer == null) || (e.ClipRectangle.Right != this.clipBuffer.Width) ||
                            (e.ClipRectangle.Bottom != this.clipBuffer.Height))
                        {
                            // The old clip bitmap is released before its replacement is made.
                            if (this.clipBuffer != null)
                                this.clipBuffer.Dispose();
                            // The bitmap takes its resolution from the screen Graphics. It spans
                            // from the origin, because it is drawn back at 0,0.
                            this.clipBuffer = new Bitmap(e.ClipRectangle.Right, e.ClipRectangle.Bottom, e.Graphics);
                        }

                        // Everything is drawn into clipBuffer first and reaches the screen in a
                        // single copy.
                        Graphics bufferGraphics = Graphics.FromImage(clipBuffer);

                        ManuallyPaint(bufferGraphics);

                        // The base paint runs against the clip bitmap, so whatever the PictureBox
                        // draws itself lands on top of the zoomed image before the copy.
                        base.OnPaint(new PaintEventArgs(bufferGraphics, e.ClipRectangle));
                        e.Graphics.DrawImageUnscaled(clipBuffer, 0, 0);
                        bufferGraphics.Dispose();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Drawing

        /// <summary>
        /// Relies on buffer, which OnPaint creates; while buffer is null, the call fails inside the
        /// try and draws nothing. The finished buffer is copied to g at 0,0.
        /// </summary>
        public void ManuallyPaint(Graphics g)
        {
            if (this.BackgroundImage == null) return;
            try
            {
                realDrawingOffset.X = 0;
                realDrawingOffset.Y = 0;
                if (bg != null) bg.Dispose();
                bg = Graphics.FromImage(buffer);
                bg.Clear(Color.SlateGray);

                // Draw the image
                if (showPixels)
                {
                    bg.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.AssumeLinear;
                    bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    bg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    bg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                }
                else
                {
                    bg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                    bg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
                    bg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Default;
                }
                // Scales by zoomFactor about the control centre, with translation W/2 - W/2*z. For
                // width 564 and zoom 2 the x offset is 282 - 564 = -282, so centre x 282 maps to
                // 2*282 - 282 = 282 and stays put.
                System.Drawing.Drawing2D.Matrix mtrx = new System.Drawing.Drawing2D.Matrix((float)this.zoomFactor, 0, 0, (float)this.zoomFactor, (float)((float)this.Width / 2 - (float)this.Width / 2 * this.zoomFactor), (float)((float)this.Height / 2 - (float)this.Height / 2 * this.zoomFactor));

                bg.Transform = mtrx;
                // The image is drawn centred on the control, pixel for pixel, before the zoom
                // transform applies.
                bg.DrawImage(this.BackgroundImage, new Rectangle((this.Width - this.BackgroundImage.Width) / 2, (this.Height - this.BackgroundImage.Height) / 2, this.BackgroundImage.Width, this.BackgroundImage.Height));

                bg.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
                g.DrawImage(buffer, 0, 0);
            } catch (Exception){
            }
        }

        /// <summary>
        /// Every event marks multi-touch as active. The scale is compared after rounding to three
        /// decimals, so a delta equal to the previous one is not applied again.
        /// </summary>
        void ProcessManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            try {
            this.processingMultiTouch = true;
            if ((float)(Math.Round(e.ScaleDelta, 3)) != this.lastScaleDelta)
            {

                lastPinch = DateTime.Now.Ticks;
                this.skip = true;
                this.processingMultiTouch = true;

                this.lastScaleDelta = (float)(Math.Round(e.ScaleDelta, 3));

                double delta = e.ScaleDelta;

                // The pinch scales the zoom once.
                double newValue = this.zoomFactor * delta;
                // Out-of-range results are pinned to the limit without updating lastZoomFactor.
                // Zoom 2 with delta 1.1 gives 2.2, which is stored after saving 2 as
                // lastZoomFactor.
                if (newValue > this.maxZoom)
                {
                    this.Zoom = this.maxZoom;
                }
                else
                {
                    if (newValue < this.minZoom)
                    {
                        this.Zoom = this.minZoom;
                    }
                    else
                    {
                        this.lastZoomFactor = this.zoomFactor;
                        this.Zoom = newValue;
                    }
                }
            }
            else
            {
                // A repeated delta within 500 ms of the last applied one still sets skip.
                TimeSpan currentTime = TimeSpan.FromTicks(DateTime.Now.Ticks);
                currentTime = currentTime.Subtract(TimeSpan.FromTicks(lastPinch));
                if (currentTime.TotalMilliseconds < 500)
                    this.skip = true;
            }
            }catch (Exception){
            }
        }
        private void PictureBoxEx_MouseDown(object sender, MouseEventArgs e)
        {
            float width = (float)(this.Width * this.zoomFactor);
            float height = (float)(this.Height * this.zoomFactor);
        }

        private void PictureBoxEx_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears the multi-touch flag that ProcessManipulationDelta sets.
            this.processingMultiTouch = false;
        }

        /// <summary>
        /// Releases the components container when disposing, then the PictureBox itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 564 by 462 and hooks the mouse handlers, with initialisation
        /// and layout held until both are in place.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            this.Size = new Size(564, 462);
            this.MouseDown += new MouseEventHandler(this.PictureBoxEx_MouseDown);
            this.MouseUp += new MouseEventHandler(this.PictureBoxEx_MouseUp);
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

    }
}
