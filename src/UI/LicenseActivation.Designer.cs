namespace RootSnap.UI
{
    partial class LicenseActivation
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseActivation));
            this.hideDialog = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateDialog = new System.Windows.Forms.Timer(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblCharactersRemaining = new System.Windows.Forms.Label();
            this.lblHeader2 = new System.Windows.Forms.Label();
            this.lblEmailAddressRequired = new System.Windows.Forms.Label();
            this.lblOrganizationRequired = new System.Windows.Forms.Label();
            this.lblNameRequired = new System.Windows.Forms.Label();
            this.lblComments = new System.Windows.Forms.Label();
            this.txtComments = new System.Windows.Forms.TextBox();
            this.txtPhoneNumber = new System.Windows.Forms.TextBox();
            this.lblPhoneNumber = new System.Windows.Forms.Label();
            this.lblEmailAddress = new System.Windows.Forms.Label();
            this.txtEmailAddress = new System.Windows.Forms.TextBox();
            this.lblOrganization = new System.Windows.Forms.Label();
            this.txtOrganization = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblRequiredField1 = new System.Windows.Forms.Label();
            this.lblRequiredField2 = new System.Windows.Forms.Label();
            this.lblHeader1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // hideDialog
            // 
            this.hideDialog.Interval = 1000;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 11F * Program.scaleFactor);
            this.btnCancel.Location = new System.Drawing.Point(457, 466);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.Font = new System.Drawing.Font("Segoe UI", 11F * Program.scaleFactor);
            this.btnSend.Location = new System.Drawing.Point(351, 466);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(100, 40);
            this.btnSend.TabIndex = 27;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.panel1.Controls.Add(this.lblCharactersRemaining);
            this.panel1.Controls.Add(this.lblHeader2);
            this.panel1.Controls.Add(this.lblEmailAddressRequired);
            this.panel1.Controls.Add(this.lblOrganizationRequired);
            this.panel1.Controls.Add(this.lblNameRequired);
            this.panel1.Controls.Add(this.lblComments);
            this.panel1.Controls.Add(this.txtComments);
            this.panel1.Controls.Add(this.txtPhoneNumber);
            this.panel1.Controls.Add(this.lblPhoneNumber);
            this.panel1.Controls.Add(this.lblEmailAddress);
            this.panel1.Controls.Add(this.txtEmailAddress);
            this.panel1.Controls.Add(this.lblOrganization);
            this.panel1.Controls.Add(this.txtOrganization);
            this.panel1.Controls.Add(this.lblName);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.lblHeader1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(578, 452);
            this.panel1.TabIndex = 28;
            // 
            // lblCharactersRemaining
            // 
            this.lblCharactersRemaining.Font = new System.Drawing.Font("Segoe UI", 8F * Program.scaleFactor);
            this.lblCharactersRemaining.ForeColor = System.Drawing.Color.FromArgb(160, 160, 160);
            this.lblCharactersRemaining.Location = new System.Drawing.Point(302, 417);
            this.lblCharactersRemaining.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblCharactersRemaining.Name = "lblCharactersRemaining";
            this.lblCharactersRemaining.Size = new System.Drawing.Size(255, 19);
            this.lblCharactersRemaining.TabIndex = 40;
            this.lblCharactersRemaining.Text = "1024 characters remaining.";
            this.lblCharactersRemaining.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHeader2
            // 
            this.lblHeader2.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lblHeader2.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblHeader2.ForeColor = System.Drawing.Color.FromArgb(196, 196, 196);
            this.lblHeader2.Location = new System.Drawing.Point(0, 43);
            this.lblHeader2.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblHeader2.Name = "lblHeader2";
            this.lblHeader2.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblHeader2.Size = new System.Drawing.Size(578, 71);
            this.lblHeader2.TabIndex = 39;
            this.lblHeader2.Text = resources.GetString("lblHeader2.Text");
            // 
            // lblEmailAddressRequired
            // 
            this.lblEmailAddressRequired.AutoSize = true;
            this.lblEmailAddressRequired.Font = new System.Drawing.Font("Segoe UI", 14F * Program.scaleFactor, System.Drawing.FontStyle.Bold);
            this.lblEmailAddressRequired.ForeColor = System.Drawing.Color.Red;
            this.lblEmailAddressRequired.Location = new System.Drawing.Point(116, 227);
            this.lblEmailAddressRequired.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblEmailAddressRequired.Name = "lblEmailAddressRequired";
            this.lblEmailAddressRequired.Size = new System.Drawing.Size(21, 25);
            this.lblEmailAddressRequired.TabIndex = 38;
            this.lblEmailAddressRequired.Text = "*";
            this.lblEmailAddressRequired.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOrganizationRequired
            // 
            this.lblOrganizationRequired.AutoSize = true;
            this.lblOrganizationRequired.Font = new System.Drawing.Font("Segoe UI", 14F * Program.scaleFactor, System.Drawing.FontStyle.Bold);
            this.lblOrganizationRequired.ForeColor = System.Drawing.Color.Red;
            this.lblOrganizationRequired.Location = new System.Drawing.Point(330, 143);
            this.lblOrganizationRequired.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblOrganizationRequired.Name = "lblOrganizationRequired";
            this.lblOrganizationRequired.Size = new System.Drawing.Size(21, 25);
            this.lblOrganizationRequired.TabIndex = 37;
            this.lblOrganizationRequired.Text = "*";
            this.lblOrganizationRequired.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNameRequired
            // 
            this.lblNameRequired.AutoSize = true;
            this.lblNameRequired.Font = new System.Drawing.Font("Segoe UI", 14F * Program.scaleFactor, System.Drawing.FontStyle.Bold);
            this.lblNameRequired.ForeColor = System.Drawing.Color.Red;
            this.lblNameRequired.Location = new System.Drawing.Point(58, 143);
            this.lblNameRequired.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblNameRequired.Name = "lblNameRequired";
            this.lblNameRequired.Size = new System.Drawing.Size(21, 25);
            this.lblNameRequired.TabIndex = 36;
            this.lblNameRequired.Text = "*";
            this.lblNameRequired.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblComments
            // 
            this.lblComments.AutoSize = true;
            this.lblComments.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblComments.ForeColor = System.Drawing.Color.White;
            this.lblComments.Location = new System.Drawing.Point(17, 312);
            this.lblComments.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(76, 19);
            this.lblComments.TabIndex = 5;
            this.lblComments.Text = "&Comments";
            this.lblComments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtComments
            // 
            this.txtComments.AcceptsReturn = true;
            this.txtComments.AcceptsTab = true;
            this.txtComments.Location = new System.Drawing.Point(19, 337);
            this.txtComments.MaxLength = 1024;
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComments.Size = new System.Drawing.Size(538, 74);
            this.txtComments.TabIndex = 5;
            this.txtComments.TextChanged += new System.EventHandler(this.txtComments_TextChanged);
            // 
            // txtPhoneNumber
            // 
            this.txtPhoneNumber.Location = new System.Drawing.Point(321, 255);
            this.txtPhoneNumber.Name = "txtPhoneNumber";
            this.txtPhoneNumber.Size = new System.Drawing.Size(236, 32);
            this.txtPhoneNumber.TabIndex = 4;
            // 
            // lblPhoneNumber
            // 
            this.lblPhoneNumber.AutoSize = true;
            this.lblPhoneNumber.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblPhoneNumber.ForeColor = System.Drawing.Color.White;
            this.lblPhoneNumber.Location = new System.Drawing.Point(319, 230);
            this.lblPhoneNumber.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblPhoneNumber.Name = "lblPhoneNumber";
            this.lblPhoneNumber.Size = new System.Drawing.Size(102, 19);
            this.lblPhoneNumber.TabIndex = 4;
            this.lblPhoneNumber.Text = "&Phone Number";
            this.lblPhoneNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmailAddress
            // 
            this.lblEmailAddress.AutoSize = true;
            this.lblEmailAddress.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblEmailAddress.ForeColor = System.Drawing.Color.White;
            this.lblEmailAddress.Location = new System.Drawing.Point(17, 230);
            this.lblEmailAddress.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblEmailAddress.Name = "lblEmailAddress";
            this.lblEmailAddress.Size = new System.Drawing.Size(101, 19);
            this.lblEmailAddress.TabIndex = 3;
            this.lblEmailAddress.Text = "&E-Mail Address";
            this.lblEmailAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEmailAddress
            // 
            this.txtEmailAddress.Location = new System.Drawing.Point(19, 255);
            this.txtEmailAddress.Name = "txtEmailAddress";
            this.txtEmailAddress.Size = new System.Drawing.Size(285, 32);
            this.txtEmailAddress.TabIndex = 3;
            this.txtEmailAddress.Validating += new System.ComponentModel.CancelEventHandler(this.textBox3_Validating);
            // 
            // lblOrganization
            // 
            this.lblOrganization.AutoSize = true;
            this.lblOrganization.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblOrganization.ForeColor = System.Drawing.Color.White;
            this.lblOrganization.Location = new System.Drawing.Point(245, 146);
            this.lblOrganization.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblOrganization.Name = "lblOrganization";
            this.lblOrganization.Size = new System.Drawing.Size(88, 19);
            this.lblOrganization.TabIndex = 2;
            this.lblOrganization.Text = "&Organization";
            this.lblOrganization.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOrganization
            // 
            this.txtOrganization.Location = new System.Drawing.Point(247, 171);
            this.txtOrganization.Name = "txtOrganization";
            this.txtOrganization.Size = new System.Drawing.Size(310, 32);
            this.txtOrganization.TabIndex = 2;
            this.txtOrganization.Validating += new System.ComponentModel.CancelEventHandler(this.textBox2_Validating);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblName.ForeColor = System.Drawing.Color.White;
            this.lblName.Location = new System.Drawing.Point(15, 146);
            this.lblName.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(45, 19);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "&Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(19, 171);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(211, 32);
            this.txtName.TabIndex = 1;
            this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.textBox2_Validating);
            // 
            // lblRequiredField1
            // 
            this.lblRequiredField1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRequiredField1.AutoSize = true;
            this.lblRequiredField1.Font = new System.Drawing.Font("Segoe UI", 14F * Program.scaleFactor, System.Drawing.FontStyle.Bold);
            this.lblRequiredField1.ForeColor = System.Drawing.Color.Red;
            this.lblRequiredField1.Location = new System.Drawing.Point(19, 473);
            this.lblRequiredField1.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblRequiredField1.Name = "lblRequiredField1";
            this.lblRequiredField1.Size = new System.Drawing.Size(21, 25);
            this.lblRequiredField1.TabIndex = 39;
            this.lblRequiredField1.Text = "*";
            this.lblRequiredField1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRequiredField2
            // 
            this.lblRequiredField2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRequiredField2.AutoSize = true;
            this.lblRequiredField2.Font = new System.Drawing.Font("Segoe UI", 10F * Program.scaleFactor);
            this.lblRequiredField2.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.lblRequiredField2.Location = new System.Drawing.Point(35, 477);
            this.lblRequiredField2.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblRequiredField2.Name = "lblRequiredField2";
            this.lblRequiredField2.Size = new System.Drawing.Size(92, 19);
            this.lblRequiredField2.TabIndex = 40;
            this.lblRequiredField2.Text = "Required field";
            this.lblRequiredField2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHeader1
            // 
            this.lblHeader1.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            this.lblHeader1.Font = new System.Drawing.Font("Segoe UI", 20F * Program.scaleFactor);
            this.lblHeader1.ForeColor = System.Drawing.Color.White;
            this.lblHeader1.Location = new System.Drawing.Point(-4, 0);
            this.lblHeader1.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
            this.lblHeader1.Name = "lblHeader1";
            this.lblHeader1.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblHeader1.Size = new System.Drawing.Size(582, 43);
            this.lblHeader1.TabIndex = 23;
            this.lblHeader1.Text = "License Key Request Form";
            this.lblHeader1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LicenseActivation
            // 
            this.AcceptButton = this.btnSend;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(577, 517);
            this.ControlBox = false;
            this.Controls.Add(this.lblRequiredField2);
            this.Controls.Add(this.lblRequiredField1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnCancel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Segoe UI", 14F * Program.scaleFactor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseActivation";
            this.Padding = new System.Windows.Forms.Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License Key Activation Request Form";
            this.Activated += new System.EventHandler(this.ActivationDialog_Activated);
            this.Load += new System.EventHandler(this.ActivationDialog_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer hideDialog;
        private System.Windows.Forms.Timer timerUpdateDialog;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.TextBox txtComments;
        private System.Windows.Forms.TextBox txtPhoneNumber;
        private System.Windows.Forms.Label lblPhoneNumber;
        private System.Windows.Forms.Label lblEmailAddress;
        private System.Windows.Forms.TextBox txtEmailAddress;
        private System.Windows.Forms.Label lblOrganization;
        private System.Windows.Forms.TextBox txtOrganization;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblEmailAddressRequired;
        private System.Windows.Forms.Label lblOrganizationRequired;
        private System.Windows.Forms.Label lblNameRequired;
        private System.Windows.Forms.Label lblRequiredField1;
        private System.Windows.Forms.Label lblRequiredField2;
        private System.Windows.Forms.Label lblHeader2;
        private System.Windows.Forms.Label lblCharactersRemaining;
        private System.Windows.Forms.Label lblHeader1;
    }
}
