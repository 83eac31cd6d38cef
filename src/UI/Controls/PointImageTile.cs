/*
 * Displays one sample point in a tile and lets the user turn its angle by dragging with the left
 * mouse button. Setting SampleData points the view at the sample's location, sets the zoom from
 * the sample's diameter, and renders an overlay into Image. Each accepted drag step also renders
 * the overlay, then invalidates the control. Both paths draw into one shared bitmap and Graphics,
 * which are rebuilt only when the control's size changes.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Drawing;
using RootSnap.Utilities;
using RootSnap.Data;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;
using System.Windows.Forms;

namespace RootSnap.UI.Controls
{
    public partial class PointImageTile : PointImageTileBase
    {
        /// <summary>
        /// Assigning this field directly skips the offset and zoom update that the SampleData
        /// setter performs.
        /// </summary>
        public PointData mSampleData = null;
        private Bitmap bufferGetForegroundImage = null;
        private Graphics graphicsGetForegroundImage = null;

        public PointImageTile()
        {
            this.InitializeComponent();
        }

        private void EditSampleTool_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (mSampleData != null)
                    {    
                        // The angle is measured from the control's centre to the pointer.
                        float angle = GeometryUtil.XYToDegrees(e.Location, new System.Drawing.Point(this.Width / 2, this.Height / 2));

                        // A new angle is taken only within 40 degrees of the current one. The
                        // check above 320 handles wrap-around at 360: with the current angle at
                        // 355 and the pointer at 5, the difference is 350, so the move is
                        // accepted.
                        if (Math.Abs(angle - mSampleData.Angle) < 40 || Math.Abs(angle - mSampleData.Angle) > 320)
                        {
                            mSampleData.Angle = angle;
                            mSampleData.MappingMethod = MappingMethod.Manual; // Changing this manually will change the mapping method.
                            Image = GetForegroundImage();
                            Invalidate();
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private Guid lastRoot = Guid.Empty;
        private Color rootColor = Color.White;

        public PointData SampleData
        {
            get
            {
                return mSampleData;
            }
            set
            {
                try
                {
                    mSampleData = value;

                    if (mSampleData != null)
                    {
                        drawingOffset = mSampleData.Location;
                        // Zoom is inversely proportional to the diameter, so doubling the diameter
                        // halves the zoom.
                        Zoom = GraphicsUtil.PixelsToMM(1000, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / mSampleData.Diameter;
                    }

                    Image = GetForegroundImage();
                }
                catch (Exception ex)
                {
                }
            }
        }
        
        private Bitmap GetForegroundImage()
        {
            // Reuse means Image and this buffer stay the same object across calls until the size
            // changes.
            if (bufferGetForegroundImage == null || (bufferGetForegroundImage.Width != this.Width || bufferGetForegroundImage.Height != this.Height))
            {
                bufferGetForegroundImage = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                graphicsGetForegroundImage = Graphics.FromImage(bufferGetForegroundImage);
            }

            try
            {
                if (mSampleData != null)
                {                    
                    graphicsGetForegroundImage.Clear(Color.Transparent);
                    graphicsGetForegroundImage.InterpolationMode = InterpolationMode.NearestNeighbor;
                    graphicsGetForegroundImage.SmoothingMode = SmoothingMode.None;
                    graphicsGetForegroundImage.CompositingQuality = CompositingQuality.AssumeLinear;
                    
                    graphicsGetForegroundImage.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphicsGetForegroundImage.SmoothingMode = SmoothingMode.HighQuality;

                    // Draws a 90-pixel disc centred in the tile, in black at alpha 80 of 255.
                    graphicsGetForegroundImage.FillEllipse(new SolidBrush(Color.FromArgb(80, Color.Black)), new Rectangle(this.Width / 2 - 45, this.Height / 2 - 45, 90, 90));
                }
            }
            catch (Exception ex)
            {
            }
            
            return bufferGetForegroundImage;
        }

        /// <summary>
        /// Recursively follows Parent links and returns the topmost root. A root with no parent
        /// returns itself.
        /// </summary>
        private Root getUltimateParentRoot(Root aRoot)
        {
            if (aRoot.Parent != null)
                return getUltimateParentRoot(aRoot.Parent);
            else
                return aRoot;
        }
    }
}
