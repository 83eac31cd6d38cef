using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Drawing.Imaging;
using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;

namespace RootSnap.Dialogs.Controls
{
    public partial class StatisticsPanel : Panel
    {
        /// <summary>
        /// While true, OnPaint draws nothing, so a half-rebuilt image is never painted.
        /// </summary>
        bool loading = false;

        public StatisticsPanel()
        {
            InitializeComponent();
            this.Scroll += new ScrollEventHandler(this_Scroll);
        }

        public void SetStatistics(List<Data.Statistic> aStatistics)
        {

            // we need to tell the drawing methods to not be sooooo busy
            loading = true;
            this.BackgroundImageLayout = ImageLayout.None;
 
            // 2 tiles wide, n rows tall; max difference will be 115 high and 10 width. this spaces them even
            Panel buffPanel = new Panel();
            buffPanel.Width = 300;
            // Rows are the count halved and rounded up, each 115 high (tile 100 plus 15 gap), plus
            // 20. Five statistics: 2.5 rounds to 3, 3 * 115 + 20 = 365. An empty list gives 20.
            buffPanel.Height = (int)(Math.Round((double)(aStatistics.Count / 2f), MidpointRounding.AwayFromZero) * 115) + 20;
            buffPanel.BackColor = this.BackColor;
            int left = 10;
            int top = 0;

            // clear all the controls on this
            this.Controls.Clear();
            buffPanel.Controls.Clear();
            // create each control.
            List<Control> tiles = new List<Control>();
            foreach (Data.Statistic s in aStatistics)
            {
                StatisticTile st = new StatisticTile();
                st.LoadStatistic(s);
                st.Left = left;
                st.Top = top;
                tiles.Add(st);

                // A left beyond 10 means this tile took the second column (10 + 115 + 10 = 135),
                // so the next starts a new row.
                if (left > 10)
                {
                    // move down a bit and to the left
                    top += st.Height + 15;
                    left = 10;
                }
                else
                {
                    // move to the right a bit
                    left += st.Width + 10;
                }
            }
            buffPanel.Controls.AddRange(tiles.ToArray());

            // allocate a new backgroundImage if the size is different
            if (this.BackgroundImage == null || this.BackgroundImage.Height != buffPanel.Height || this.BackgroundImage.Width != buffPanel.Width)
            {
                if (this.BackgroundImage != null) this.BackgroundImage.Dispose();
                this.BackgroundImage = new Bitmap(buffPanel.Width, buffPanel.Height);
            }
            // buffPanel is never added to this panel; its tiles exist only as this image, and the
            // panel and its tiles are released once drawn.
            DrawWithChildren(buffPanel, (Bitmap)this.BackgroundImage, buffPanel.Bounds);
            buffPanel.Dispose();
            // placeholder controls give the scroll area the height of the drawn image

            if (this.Controls.Count == 0)
            {
                PictureBox bottomControl = new PictureBox();
                bottomControl.Height = 1;
                bottomControl.Width = buffPanel.Width-50;
                bottomControl.Name = "bottomPlaceHolder";
                this.Controls.Add(bottomControl);

                PictureBox topControl = new PictureBox();
                topControl.Height = 1;
                topControl.Width = 1;
                topControl.Top = 0;
                topControl.Name = "topPlaceHolder";
                this.Controls.Add(topControl);
            }
            // move the bottom placeholder to the end of the image.
            this.Controls["bottomPlaceHolder"].Top = buffPanel.Height;
            this.ResumeLayout(true);

            // Toggling AutoScroll makes the panel recompute its scroll range from the moved
            // placeholder.
            this.AutoScroll = false;
            this.AutoScroll = true;
            loading = false;
        }


        /// <summary>
        /// Draws the control and then each of its children over it, bottom first, each clipped to
        /// its own bounds. Mono's DrawToBitmap leaves the children out, which would leave the tiles
        /// blank.
        /// </summary>
        private static void DrawWithChildren(Control aControl, Bitmap aBitmap, Rectangle aBounds)
        {
            using (Bitmap own = new Bitmap(Math.Max(aControl.Width, 1), Math.Max(aControl.Height, 1)))
            using (Graphics g = Graphics.FromImage(aBitmap))
            {
                aControl.DrawToBitmap(own, new Rectangle(0, 0, own.Width, own.Height));
                g.DrawImageUnscaled(own, aBounds.X, aBounds.Y);
            }
            for (int i = aControl.Controls.Count - 1; i >= 0; i--)
            {
                Control child = aControl.Controls[i];
                if (child.Visible)
                {
                    DrawWithChildren(child, aBitmap, new Rectangle(aBounds.X + child.Left, aBounds.Y + child.Top, child.Width, child.Height));
                }
            }
        }

        private void this_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Left empty so the base class does not paint BackgroundImage; OnPaint draws it at the
        /// scroll offset instead.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (!loading)
            {
                if (this.BackgroundImage != null)
                {
                    // AutoScrollPosition.Y is zero or negative, shifting the image up by the
                    // scrolled distance.
                    pe.Graphics.DrawImage(this.BackgroundImage, 0, this.AutoScrollPosition.Y,this.BackgroundImage.Width,this.BackgroundImage.Height);
                    pe.Graphics.Flush();
                }
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {

        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

    }



}
