/*
 * A modal error dialog: creating it clears the application's tasks through Program, then it shows
 * a red heading, advice text and a details box that outside code can fill through the public
 * txtErrorDetails. Exit closes with Abort and Ignore & Continue closes with Ignore. Show Details
 * changes the window height to reveal or hide the details box.
 */
#region using

using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ionic.Zip;
using RootSnap.Utilities;
using System.ComponentModel;
using RootSnap.UI;

#endregion

namespace RootSnap
{
    /// <summary>
    /// A dialog which displays information about an error which occurred at runtime.
    /// </summary>
    public class ErrorHandler : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnIgnore;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnShowDetails;
        public System.Windows.Forms.TextBox txtErrorDetails;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorHandler"/> class.
        /// </summary>
        public ErrorHandler()
        {
            InitializeComponent();
            Program.ClearAllTasks();
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Handles the Click event of the btnShowDetails control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnShowDetails_Click(object sender, EventArgs e)
        {
            // The button caption is the only record of the toggle state, and the test includes the
            // ampersand mnemonic, so any caption change in the designer must be made here too.
            if(btnShowDetails.Text.Equals("&Show Details", StringComparison.InvariantCultureIgnoreCase))
            {
                this.btnShowDetails.Text = "&Hide Details";
                // At 493 the window fits the details box, which spans 224 to 430 vertically; 261
                // returns to the collapsed height that hides it.
                this.Size = new System.Drawing.Size(705, 493);
            }
            else
            {
                this.btnShowDetails.Text = "&Show Details";
                this.Size = new System.Drawing.Size(705, 261);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnExit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the btnIgnore control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnIgnore_Click(object sender, EventArgs e)
        {
            // This runs after the button's own Cancel result has been applied, so the dialog ends
            // with Ignore. Enter and Escape also reach this handler, because btnIgnore is both the
            // AcceptButton and the CancelButton.
            DialogResult = DialogResult.Ignore;
            Close();
        }

	#region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

 

        /// <summary>
        /// With ControlBox off the window has no close box. The client area starts 223 high, so the
        /// details box at 224 sits below it until it is expanded.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnIgnore = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtErrorDetails = new System.Windows.Forms.TextBox();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 18F);
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(23, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(374, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "An unexpected error has occured.";
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) ;
            this.btnExit.Location = new System.Drawing.Point(493, 164);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(160, 40);
            this.btnExit.TabIndex = 55;
            this.btnExit.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnExit.Text = "&Exit Application";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnIgnore
            // 
            this.btnIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) ;
            this.btnIgnore.Location = new System.Drawing.Point(327, 164);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(160, 40);
            this.btnIgnore.TabIndex = 56;
            this.btnIgnore.DialogResult = DialogResult.Cancel;
            this.btnIgnore.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnIgnore.Text = "&Ignore && Continue";
            this.btnIgnore.UseVisualStyleBackColor = true;
            this.btnIgnore.Click += new System.EventHandler(this.btnIgnore_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.label2.Location = new System.Drawing.Point(25, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(615, 61);
            this.label2.TabIndex = 59;
            this.label2.Text = "If this is the first time you have seen this message try clicking Ignore && Continue, if this problem persists click Exit Application." +
                "";
            // 
            // txtErrorDetails
            // 
            this.txtErrorDetails.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtErrorDetails.Location = new System.Drawing.Point(31, 224);
            this.txtErrorDetails.Multiline = true;
            this.txtErrorDetails.Name = "txtErrorDetails";
            this.txtErrorDetails.ScrollBars = ScrollBars.Both;
            this.txtErrorDetails.Size = new System.Drawing.Size(622, 206);
            this.txtErrorDetails.TabIndex = 2;
            // 
            // btnShowDetails
            // 
            this.btnShowDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top)) ;
            this.btnShowDetails.Location = new System.Drawing.Point(161, 164);
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.Size = new System.Drawing.Size(160, 40);
            this.btnShowDetails.TabIndex = 60;
            this.btnShowDetails.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.btnShowDetails.Text = "&Show Details";
            this.btnShowDetails.UseVisualStyleBackColor = true;
            this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
            // 
            // ErrorDialog
            // 
            this.AcceptButton = this.btnIgnore;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnIgnore;
            this.ClientSize = new System.Drawing.Size(689, 223);
            this.ControlBox = false;
            this.Controls.Add(this.btnShowDetails);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnIgnore);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.txtErrorDetails);
            this.Controls.Add(this.label1);
            this.Name = "ErrorDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Unhandled Exception";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
 
	#endregion
    }
}
