/*
 * Collects a requester's name, organization, e-mail, phone and comments, checks the required
 * fields, and submits them as an activation request over HTTP. The validating handlers tint a
 * failing box light pink, and the send handler reads that colour back as its error flag, so the
 * tint is state shared between validation and sending. On send, the fields are HTML-encoded into a
 * message, each query value is URL-escaped, and the server reply must contain "sent" before the
 * request is recorded in user settings and the dialog closes. Any failure leaves the dialog open
 * and shows an error box.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Net;
using System.IO;
using RootSnap.Utilities;

namespace RootSnap.UI
{
    internal partial class LicenseActivation : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseActivation()
        {
            InitializeComponent();

            txtName.Focus();
        }

        #region Local functions

        public bool isEmail(string inputEmail)
        {
            string strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
                @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\." +
                @")+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            Regex re = new Regex(strRegex);
            if (re.IsMatch(inputEmail))
                return (true);
            else
                return (false);
        } 

        #endregion

        #region Event handlers

        /// <summary>
        /// Cancelling keeps focus in the e-mail box until it holds a matching address, and an empty
        /// box counts as not matching. The pink tint also marks the box for btnSend_Click.
        /// </summary>
        private void textBox3_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !isEmail(txtEmailAddress.Text);
            if (e.Cancel)
            {
                txtEmailAddress.BackColor = System.Drawing.Color.LightPink;
            }
            else
            {
                txtEmailAddress.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// The name and organization boxes share this handler, so sender is cast to whichever box
        /// is validating. Only an empty box changes Cancel, setting it to false, and the tint then
        /// follows Cancel as it stands.
        /// </summary>
        private void textBox2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (((TextBox)sender).Text.Length == 0)
            {
                e.Cancel = false;
            }
            if (e.Cancel)
            {
                ((TextBox)sender).BackColor = System.Drawing.Color.LightPink;
            }
            else
            {
                ((TextBox)sender).BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Checks name, then organization, then e-mail. It stops at the first box that is pink or
        /// empty and tints and focuses it. The request is built and sent only when all three pass.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtName.BackColor == System.Drawing.Color.LightPink || txtName.Text.Length == 0)
                {
                    txtName.BackColor = System.Drawing.Color.LightPink;
                    txtName.Focus();
                    return;
                }

                if (txtOrganization.BackColor == System.Drawing.Color.LightPink || txtOrganization.Text.Length == 0)
                {
                    txtOrganization.BackColor = System.Drawing.Color.LightPink;
                    txtOrganization.Focus();
                    return;
                }

                if (txtEmailAddress.BackColor == System.Drawing.Color.LightPink || txtEmailAddress.Text.Length == 0)
                {
                    txtEmailAddress.BackColor = System.Drawing.Color.LightPink;
                    txtEmailAddress.Focus();
                    return;
                }

                string applicationInfo = "RootSnap v" + AppUtil.AssemblyVersion;
                // User text is HTML-encoded before it goes into the HTML body. Comment newlines
                // become <br/> only after encoding, so those tags are not escaped.
                string messageInfo = 
                    "Instructions to complete license activation request...<br/><br/>" + 
                    "1. If you haven't already, install the RootSnap License Activation Tool at this URL: http://www.licensing.example/Software/CI-690/Licenses/Tool/clickonce.html<br/>" + 
                    "2. Double-click on the attached CIDRSL file.  This will cause the RootSnap License Activation Tool to open, and pre-populate the License Key.<br/>" + 
                    "3. You will be prompted to enter a password.  Currently the password for this tool is the same password used internally at RENTELIO for the WiFi network.<br/>" + 
                    "4. Click the <b>Activate License</b> button.  This will return a message saying the license key has been activated.<br/>" + 
                    "5. Send an email to the address of the person who submitted this request (see information below).<br/><br/>" +
                    "Information included with this request...<br/><br/>" + 
                    "Name: <b>" +
                    WebUtility.HtmlEncode(txtName.Text) +
                    "</b><br/>Organization: <b>" +
                    WebUtility.HtmlEncode(txtOrganization.Text) +
                    "</b><br/>E-mail: <b>" +
                    WebUtility.HtmlEncode(txtEmailAddress.Text) +
                    "</b><br/>Phone Number: <b>" +
                    WebUtility.HtmlEncode(txtPhoneNumber.Text) +
                    "</b><br/>Comments: <b>" +
                    WebUtility.HtmlEncode(txtComments.Text).Replace("\n", "<br/>") +
                    "</b>";
                string emailAddress = txtEmailAddress.Text;
                string name = txtName.Text;
                // Every value goes into the query string, so each is escaped. Otherwise characters
                // such as & or spaces in a name would split or break the URL.
                messageInfo = Uri.EscapeDataString(messageInfo);
                emailAddress = Uri.EscapeDataString(emailAddress);
                name = Uri.EscapeDataString(name);
                applicationInfo = Uri.EscapeDataString(applicationInfo);

                // The request is a GET that carries the license key, formatted with the "n"
                // specifier, plus the escaped values. GetResponse blocks the UI thread until the
                // server answers or fails.
                WebRequest webRequest = WebRequest.Create("http://www.licensing.example/Software/CI-690/Licenses/CGI/activate.php?key=" + Properties.Settings.Default.LicenseKey.ToString("n") + "&user=" + name + "&email=" + emailAddress + "&ver=" + applicationInfo + "&msg=" + messageInfo);
                // Get response
                WebResponse webResponse = webRequest.GetResponse(); 
                // Get the stream containing content returned by the server.
                Stream dataStream = webResponse.GetResponseStream(); 
                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream); 
                // Read the content.
                string responseFromServer = reader.ReadToEnd();

                // The reply is only checked for the substring "sent". Any other reply becomes an
                // exception, so it reaches the same error box as network failures.
                if (!responseFromServer.Contains("sent"))
                {
                    // was not a properly formed response message...
                    throw new Exception("Unexpected HTML result.");
                }
                MessageBox.Show(this, "Your request has been submitted.\n\nYou will be sent an email at the address specified when this request has been processed.", "License Key Activation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // remember in settings that we made an activation request...
                Properties.Settings.Default.HasRequestedActivation = true;
                // The flag is saved only after a confirmed reply, so a failed attempt leaves it
                // unset.
                Properties.Settings.Default.Save();

                Close();
            }
            catch (Exception)
            {
                // Any exception from building, sending or saving lands here. The dialog stays open
                // so the user can try again.
                MessageBox.Show(this, "An exception occured processing your request.  Please contact RENTELIO by email at support@licensing.example.  Be sure to include your license key in the activation request.", "License Key Activation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void txtComments_TextChanged(object sender, EventArgs e)
        {
            // MaxLength is 1024, so the count stays between 0 and 1024; for example, 1000 typed
            // characters shows 24. Each Enter adds two characters, a carriage return and a line
            // feed.
            lblCharactersRemaining.Text = (1024 - txtComments.Text.Length) + " characters remaining.";
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without sending anything or changing settings.
            Close();
        }

        private void ActivationDialog_Load(object sender, EventArgs e)
        {
        }

        private void ActivationDialog_Activated(object sender, EventArgs e)
        {
        } 

        #endregion
    }
}
