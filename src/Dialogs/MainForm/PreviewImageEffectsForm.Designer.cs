namespace RootSnap.Dialogs.MainForm
{
    partial class PreviewImageEffectsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.previewImageEffect1 = new RootSnap.Controls.PreviewImageEffect();
            this.SuspendLayout();
            // 
            // previewImageEffect1
            // 
            this.previewImageEffect1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.previewImageEffect1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewImageEffect1.Location = new System.Drawing.Point(0, 0);
            this.previewImageEffect1.Name = "previewImageEffect1";
            this.previewImageEffect1.Size = new System.Drawing.Size(956, 675);
            this.previewImageEffect1.TabIndex = 0;
            // 
            // PreviewImageEffectsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(956, 675);
            this.ControlBox = false;
            this.Controls.Add(this.previewImageEffect1);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "PreviewImageEffectsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PreviewImageEffectsForm";
            this.TopMost = true;
            this.SizeChanged += new System.EventHandler(this.PreviewImageEffectsForm_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion

        public RootSnap.Controls.PreviewImageEffect previewImageEffect1;


    }
}
