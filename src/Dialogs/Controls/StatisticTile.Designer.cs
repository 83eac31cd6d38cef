using System.Windows.Forms;

namespace RootSnap.Dialogs.Controls{
    partial class StatisticTile {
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

        #region Component Designer generated code

     

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
                this.lblUOM = new System.Windows.Forms.Label();
                this.lblTitle = new System.Windows.Forms.Label();
                this.lblValue = new System.Windows.Forms.Label();
                this.lblError = new System.Windows.Forms.Label();
                this.SuspendLayout();

     
                this.lblUOM.BackColor = System.Drawing.Color.WhiteSmoke;
                this.lblUOM.BorderStyle = BorderStyle.Fixed3D;
                this.lblUOM.Font = new System.Drawing.Font("Segoe UI", 7F*Program.scaleFactor);
                this.lblUOM.ForeColor = System.Drawing.Color.Black;
                this.lblUOM.Location = new System.Drawing.Point(0, 52);
                this.lblUOM.Margin = new System.Windows.Forms.Padding(0);
                this.lblUOM.Name = "lblUOM";
                this.lblUOM.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
                this.lblUOM.Size = new System.Drawing.Size(115, 16);
                this.lblUOM.TabIndex = 80;
                this.lblUOM.Text = "\\";
                this.lblUOM.TextAlign = System.Drawing.ContentAlignment.TopCenter;
                this.lblTitle.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
                this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 9F*Program.scaleFactor);
                this.lblTitle.ForeColor = System.Drawing.Color.White;
                this.lblTitle.Location = new System.Drawing.Point(0, 68);
                this.lblTitle.Name = "lblTitle";
                this.lblTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
                this.lblTitle.Size = new System.Drawing.Size(115, 32);
                this.lblTitle.TabIndex = 78;
                this.lblTitle.Text = "\\";
                this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.lblValue.BackColor = System.Drawing.Color.White;
                this.lblValue.BorderStyle = BorderStyle.FixedSingle;
                this.lblValue.Font = new System.Drawing.Font("Segoe UI", 32F*Program.scaleFactor);
                this.lblValue.ForeColor = System.Drawing.Color.Black;
                this.lblValue.Location = new System.Drawing.Point(0, -1);
                this.lblValue.Margin = new System.Windows.Forms.Padding(0);
                this.lblValue.Name = "lblValue";
                this.lblValue.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
                this.lblValue.Size = new System.Drawing.Size(115, 68);
                this.lblValue.TabIndex = 79;
                this.lblValue.Text = "\\";
                this.lblValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
                // 
                // lblError
                // 
                this.lblError.ForeColor = System.Drawing.Color.Red;
                this.lblError.Location = new System.Drawing.Point(0, 0);
                this.lblError.Name = "lblError";
                this.lblError.Size = new System.Drawing.Size(115, 67);
                this.lblError.TabIndex = 81;
                this.lblError.Text = "error text";
                this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.lblError.Visible = false;
     
                // 
                // StatisticControl
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F*Program.scaleFactor);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                this.Controls.Add(this.lblUOM);
                this.Controls.Add(this.lblError);
                this.Controls.Add(this.lblTitle);
                this.Controls.Add(this.lblValue);
                this.Name = "StatisticControl";
                this.Size = new System.Drawing.Size(115, 100);
                this.ResumeLayout(false);

        }

        #endregion
        private Label lblUOM;
        private Label lblTitle;
        private Label lblValue;
        private Label lblError;
    }

}
