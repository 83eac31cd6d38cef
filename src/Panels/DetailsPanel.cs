using System;
using System.Drawing;
using System.Windows.Forms;

namespace RootSnap.Panels
{
    /// <summary>
    /// The common frame of the side panels: a title bar that expands or collapses the panel and a
    /// content area that the panel fills. Collapsed, only the title bar's width remains.
    /// </summary>
    public class DetailsPanel : Panel
    {
        protected const int CollapsedWidth = 60;

        protected Button btnToggle;
        protected Panel pnlContent;
        private Timer delayedUpdate;
        private int expandedWidth;
        private bool expanded = false;

        public DetailsPanel(string aTitle, int aExpandedWidth)
        {
            expandedWidth = aExpandedWidth;

            btnToggle = new Button();
            btnToggle.Dock = DockStyle.Top;
            btnToggle.Height = 32;
            btnToggle.FlatStyle = FlatStyle.Flat;
            btnToggle.ForeColor = Color.White;
            btnToggle.Text = aTitle;
            btnToggle.Click += delegate
            {
                if (expanded)
                {
                    CollapsePanel();
                }
                else
                {
                    ExpandPanel();
                    UpdatePanel();
                }
            };

            pnlContent = new Panel();
            pnlContent.Dock = DockStyle.Fill;
            pnlContent.AutoScroll = true;
            pnlContent.ForeColor = Color.White;
            pnlContent.Visible = false;

            delayedUpdate = new Timer();
            delayedUpdate.Interval = 250;
            delayedUpdate.Tick += delegate
            {
                delayedUpdate.Stop();
                UpdatePanel();
            };

            this.Controls.Add(pnlContent);
            this.Controls.Add(btnToggle);
        }

        public bool Expanded
        {
            get { return expanded; }
        }

        public virtual void UpdatePanel()
        {
        }

        /// <summary>
        /// Updates the panel once input has paused for a quarter of a second, so a burst of
        /// changes (a wheel turn, a drag) costs one update.
        /// </summary>
        public void UpdatePanelDelayed()
        {
            delayedUpdate.Stop();
            delayedUpdate.Start();
        }

        public void ExpandPanel()
        {
            expanded = true;
            this.Width = expandedWidth;
            pnlContent.Visible = true;
        }

        public void CollapsePanel()
        {
            expanded = false;
            pnlContent.Visible = false;
            this.Width = CollapsedWidth;
        }

        /// <summary>
        /// Adds a caption and a value label one row below the last, returning the value label.
        /// </summary>
        protected Label AddValueRow(string aCaption, ref int aTop)
        {
            Label caption = new Label();
            caption.Text = aCaption;
            caption.ForeColor = Color.Silver;
            caption.SetBounds(8, aTop, 110, 20);
            Label value = new Label();
            value.SetBounds(118, aTop, expandedWidth - 130, 20);
            pnlContent.Controls.Add(caption);
            pnlContent.Controls.Add(value);
            aTop += 22;
            return value;
        }
    }
}
