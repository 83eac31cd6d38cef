/*
 * Checks the main window's Help, license and progress behaviour, each test working on the shared
 * form on the UI thread. Dialogs are reached through fields read by name, through
 * Application.OpenForms, and through TestHelpers.WhenShown for modal windows that would block the
 * calling code. Settings and environment values a test changes are saved first and restored in
 * finally blocks. Some tests return to the message loop between steps, with Pump or WaitFor, so
 * timers and external processes can act before their results are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Dialogs.Instructions;
using RootSnap.Properties;
using RootSnap.UI;
using RootSnap.Utilities;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class WindowTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        [Fact]
        public void SplashClosesByItselfOnlyWhileTrialRunsOrLicensed()
        {
            // The expiration date is saved here and restored in finally, because later tests read
            // it.
            DateTime expiration = Settings.Default.ExpirationDate;
            About allowed = null, refused = null;
            try
            {
                ProgramFixture.Ui(() =>
                {
                    // The test needs an unlicensed copy, so only the trial date decides the
                    // outcome.
                    Assert.False(Settings.Default.Licensed);
                    allowed = new About();
                    allowed.Show();
                    // MainForm_Load acts on whichever dialog Program.splashDialog holds, so each
                    // splash is set there before the call.
                    Program.splashDialog = allowed;
                    TestHelpers.Call(Form, "MainForm_Load", Form, EventArgs.Empty);
                    Assert.True(allowed.CloseWhenReady);

                    // An ended trial keeps the splash up.
                    Settings.Default.ExpirationDate = DateTime.Now.AddDays(-1);
                    refused = new About();
                    refused.Show();
                    Program.splashDialog = refused;
                    TestHelpers.Call(Form, "MainForm_Load", Form, EventArgs.Empty);
                    // With a trial that ended a day ago the splash is kept open and names the
                    // ended trial.
                    Assert.False(refused.CloseWhenReady);
                    Assert.Contains("trial ended", (string)((Label)TestHelpers.Field(refused, "lblLicense")).Text);
                    // The license nag menu is shown once the trial has ended.
                    Assert.True(Form.mnuLicenseKeyNag.Visible);
                });
                // Lets messages run so the splash marked CloseWhenReady can close on its own
                // before visibility is checked.
                ProgramFixture.Pump(2500);
                ProgramFixture.Ui(() =>
                {
                    Assert.False(allowed.Visible);
                    Assert.True(refused.Visible);
                    refused.Close();
                });
            }
            finally
            {
                Settings.Default.ExpirationDate = expiration;
            }
        }

        [Fact]
        public void HelpAboutShowsVersionAndTrialEnd()
        {
            ProgramFixture.Ui(() =>
            {
                List<string> shown = new List<string>();
                // The callback returns false until a visible modal About window exists; it then
                // reads both labels and clicks Close so the modal call can return.
                TestHelpers.WhenShown(() =>
                {
                    About about = Application.OpenForms.OfType<About>().FirstOrDefault(f => f.Visible && f.Modal);
                    if (about == null) return false;
                    shown.Add(((Label)TestHelpers.Field(about, "lblVersion")).Text);
                    shown.Add(((Label)TestHelpers.Field(about, "lblLicense")).Text);
                    ((Button)TestHelpers.Field(about, "btnClose")).PerformClick();
                    return true;
                });
                // shown holds the version and then the license text, in the order the callback
                // added them.
                TestHelpers.Click(Form, "aboutToolStripMenuItem_Click");
                Assert.Equal("Version " + AppUtil.AssemblyVersion, shown[0]);
                // The date is written in the short "d" format of the current culture.
                Assert.Equal("Unlicensed copy: trial ends " + Settings.Default.ExpirationDate.ToString("d"), shown[1]);
            });
        }

        [Fact]
        public void ProgressShowsMeanOfRunningTasksAndHidesWhenDone()
        {
            ProgramFixture.Ui(() =>
            {
                // Two tasks at 50 and 30 give a mean of 40.
                Program.SetAppTaskProgress("first", 50);
                Program.SetAppTaskProgress("second", 30);
                // The progress dialog is kept in a private static field, so it is read by
                // reflection.
                Progress dialog = (Progress)typeof(Program).GetField("statusDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                Assert.True(dialog.Visible);
                Assert.Equal(40f, dialog.Status);
                Program.SetAppTaskProgress("first", 100);
                // Once the first task reaches 100 it no longer counts, and the mean is the 30 of
                // the one still running.
                Assert.Equal(30f, dialog.Status, 3);
                Program.SetAppTaskProgress("second", 100);
                // When every task is done the dialog hides and the task list is emptied.
                Assert.False(dialog.Visible);
                Assert.Empty(Program.Tasks);
            });
        }

        [Fact]
        public void ToolMenusOpenTheirInstructions()
        {
            ProgramFixture.Ui(() =>
            {
                // The two arrays are paired by index: each handler must open the window type at
                // the same position.
                string[] handlers = { "mnuPanAndZoomInstructions_Click", "mnuAddPointsInstructions_Click", "mnuDetectGrowthInstructions_Click", "mnuRemovePointsInstructions_Click", "mnuLockPointsInstructions_Click", "mnuManualMeasurementToolInstructions_Click" };
                Type[] windows = { typeof(PanAndZoomTool), typeof(AddMovePointTool), typeof(DetectGrowthTool), typeof(DeletePointTool), typeof(LockPointsTool), typeof(ManualMeasurementTool) };
                for (int i = 0; i < handlers.Length; i++)
                {
                    TestHelpers.Click(Form.pnlToolbar, handlers[i]);
                    // Single needs exactly one visible instructions window, so each one is closed
                    // before the next handler runs.
                    InstructionsForm window = Application.OpenForms.OfType<InstructionsForm>().Single(f => f.Visible);
                    Assert.IsType(windows[i], window);
                    Assert.NotEmpty(window.lblInstructions.Text);
                    window.Close();
                }
            });
        }

        [Fact]
        public void HelpReleaseNotesOpensNotesBesideExe()
        {
            // A stand-in xdg-open records what it is asked to open.
            string folder = TestHelpers.TempFolder();
            string opened = Path.Combine(folder, "opened.txt");
            // The script writes its first argument to opened.txt, so the test can see which path
            // the program asked to open.
            File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The folder goes first in PATH so this script is found before any other xdg-open; the
            // ':' separator is the Unix one.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                ProgramFixture.Ui(() => TestHelpers.Click(Form, "releaseNotesToolStripMenuItem_Click"));
                // The program opens the file outside the test's process, so the test waits until
                // the file has content.
                ProgramFixture.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0, 10);
                // The notes are opened beside the running executable, and they ship beside the
                // program's own build output.
                Assert.Equal(Path.Combine(Application.StartupPath, "ReleaseNotes.txt"), File.ReadAllText(opened).Trim());
                // The notes found beside the test's own build output must name the running
                // version.
                Assert.Contains("Version " + AppUtil.AssemblyVersion, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReleaseNotes.txt")));
            }
            finally
            {
                // PATH is restored even if the click or an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void LicenceRequestIsCheckedAndRefused()
        {
            ProgramFixture.Ui(() =>
            {
                List<string> messages = new List<string>();
                // The callback returns false until the activation dialog is visible, then drives
                // it and closes it itself.
                TestHelpers.WhenShown(() =>
                {
                    LicenseActivation dialog = Application.OpenForms.OfType<LicenseActivation>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return false;
                    // An empty name stops the request at once.
                    TestHelpers.Click(dialog, "btnSend_Click");
                    // With no name entered, the name box turns light pink and nothing is sent.
                    Assert.Equal(System.Drawing.Color.LightPink, ((TextBox)TestHelpers.Field(dialog, "txtName")).BackColor);

                    ((TextBox)TestHelpers.Field(dialog, "txtName")).Text = "A User";
                    ((TextBox)TestHelpers.Field(dialog, "txtName")).BackColor = System.Drawing.SystemColors.Window;
                    ((TextBox)TestHelpers.Field(dialog, "txtOrganization")).Text = "A Lab";
                    ((TextBox)TestHelpers.Field(dialog, "txtEmailAddress")).Text = "user@lab.org";
                    // The next message box is answered with OK and its text is recorded in
                    // messages.
                    TestHelpers.AnswerMessageBox(DialogResult.OK, messages);
                    TestHelpers.Click(dialog, "btnSend_Click");
                    dialog.Close();
                    return true;
                });
                // Exactly one message must come back, reporting that the request failed.
                TestHelpers.Click(Form, "mnuLicenseKeyNag_Click");
                Assert.Single(messages);
                Assert.StartsWith("An exception occured processing your request.", messages[0]);
                // A failed request must leave both the activation flag and the license flag false.
                Assert.False(Settings.Default.HasRequestedActivation);
                Assert.False(Settings.Default.Licensed);
            });
        }
    }
}
