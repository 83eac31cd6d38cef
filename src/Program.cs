using System;
using System.Collections.Generic;
using Ionic.Zip;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Media;
using RootSnap.Plugins;
using RootSnap.Data;
using System.Xml.XPath;
using System.Net;
using System.Deployment.Application;

namespace RootSnap
{
    public static class Program
    {
        #region ClassVariables
        public static bool ForceShutdown = false;

        public static float scaleFactor = 1.0f;
        public static float systemDPI = 96.0f;

        public static MainForm MainForm = null;
        public static UI.About splashDialog = null;
        private static Progress statusDialog = null;
        public static Dictionary<string, int> Tasks = new Dictionary<string, int>();
        public static List<PluginInterface> LoadedPlugins = new List<PluginInterface>();

        public static SoundPlayer clickEffect = null;
        public static SoundPlayer snapEffect = null;
        public static SoundPlayer menuEffect = null;
        public static SoundPlayer deleteEffect = null;
        public static SoundPlayer deleteLotsEffect = null;

        /// <summary>
        /// Captured when the class is first used, so the reported up time runs from startup to the
        /// moment of the report.
        /// </summary>
        private static long startTime = DateTime.Now.Ticks;
        #endregion

        #region Delegates
        public delegate void FindRootsHandler(System.Drawing.Bitmap aThumbnail, Root aCurrentRoot);
        public delegate void ProcessRootHandler(Root aCurrentRoot);
        public delegate void RootStatisticsHandler(Root aCurrentRoot, List<Statistic> aStatistics);
        public delegate void ShutdownEventHandler(EventArgs e);
        public delegate void StartupEventHandler(EventArgs e);
        #endregion

        #region ClassMethods
        /// <summary>
        /// Clears all current background app tasks that are 
        /// being monitored.
        /// </summary>
        public static void ClearAllTasks()
        {
            Tasks.Clear();

            if (statusDialog != null)
            {
                statusDialog.Close();
                statusDialog = null;
            }
        }

        /// <summary>
        /// Sets and monitors the progress of an application
        /// background task.  This method also updates the progress
        /// bar on screen via the status dialog.  The statusDialog
        /// singleton monitors all current background tasks associated
        /// with the app and computes the number of tasks running as 
        /// well as the percentage complete for all tasks.
        /// </summary>
        /// <param name="aTask">A string variable containing the name
        /// of the background task being monitored.</param>
        /// <param name="aProgress">An integer variable containing the
        /// percentage completion status of the task being assessed.</param>
        public static void SetAppTaskProgress(string aTask, int aProgress)
        {
            // Reporting the same task name again overwrites its progress instead of adding a
            // second entry.
            if (Tasks.ContainsKey(aTask) == false)
            {
                Tasks.Add(aTask, aProgress);
            }
            else
            {
                Tasks[aTask] = aProgress;
            }

            if (statusDialog == null)
            {
                statusDialog = new Progress();
            }

            // Builds a new dictionary holding only tasks still below 100, so a task drops out of
            // tracking once it reports 100 or more.
            Dictionary<string, int> lTasks = new Dictionary<string, int>();
            int lSum = 0;

            foreach (KeyValuePair<string, int> item in Tasks)
            {
                if (item.Value < 100)
                {
                    lSum += item.Value;
                    lTasks.Add(item.Key, item.Value);
                }
            }

            Tasks = lTasks;

            if (Tasks.Count == 0)
            {
                statusDialog.Visible = false;
            }
            else
            {
                // Overall progress is the plain mean of the unfinished tasks, e.g. tasks at 50 and
                // 30 give 80 / 200 * 100 = 40.
                statusDialog.Status = (lSum / (Tasks.Count * 100f) * 100);

                if (statusDialog.Visible == false)
                {
                    statusDialog.Show();
                }

                statusDialog.Invalidate();
                statusDialog.Refresh();
                // Pumps the message loop so the dialog repaints even when the caller is blocking
                // the UI thread.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Loads all available plugin DLLs from the application folder.
        /// This method identifies plugins via their naming convention.  
        /// DLLs and Assemblies with *plugin*.DLL are loaded in as 
        /// plugins and their classes inspected for the existence of a 
        /// specific PluginInterface class.
        /// </summary>
        private static void LoadPlugins()
        {
            try
            {
                string lPath = Application.StartupPath;
                // Plugins are found only by file name; any DLL in the startup folder whose name
                // contains "plugin", in any case, is loaded.
                string[] lFiles = Array.FindAll(System.IO.Directory.GetFiles(lPath, "*.*"), f => Path.GetFileName(f).ToLower().Contains("plugin") && f.ToLower().EndsWith(".dll"));

                for (int i = 0; i < lFiles.Length; i++)
                {
                    FileInfo lFileInfo = new FileInfo(lFiles[i]);
                    Assembly lAssembly = null;
                    lAssembly = Assembly.LoadFile(lFileInfo.FullName);

                    if (lAssembly != null)
                    {
                        Type[] lAssemblies = lAssembly.GetTypes();

                        foreach (Type lType in lAssemblies)
                        {
                            // Matches the interface by name only, so any type implementing an
                            // interface called PluginInterface is instantiated and must have a
                            // parameterless constructor.
                            if (lType.GetInterface("PluginInterface") != null)
                            {
                                PluginInterface lPlugin =
                        (PluginInterface)Activator.CreateInstance(lType);

                                // Add the plugin to the list of loaded plugins and then call Init
                                LoadedPlugins.Add(lPlugin);
                                // Init runs as soon as each plugin is created, before later DLLs
                                // are scanned.
                                lPlugin.Init();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing DLL or type ends the whole scan, so plugins after it in the file
                // list are not loaded; those already added stay loaded.
                Console.WriteLine("LoadPlugins() failed with exception: " + ex.ToString());
            }
        }

        #region EventHandlers
        public static event StartupEventHandler PluginEvent_Startup;

        public static void HandleStartupEvent(EventArgs e)
        {
            if (PluginEvent_Startup != null)
            {
                PluginEvent_Startup(e);
            }
        }

        public static event ShutdownEventHandler PluginEvent_Shutdown;

        public static void HandleShutdownEvent(EventArgs e)
        {
            if (PluginEvent_Shutdown != null)
            {
                PluginEvent_Shutdown(e);
            }
        }

        public static event RootStatisticsHandler PluginEvent_RootStatistics;

        public static void HandleRootStatisticsEvent(Root aCurrentRoot, List<Statistic> aStatistics)
        {
            if (PluginEvent_RootStatistics != null)
            {
                PluginEvent_RootStatistics(aCurrentRoot, aStatistics);
            }
        }

        public static event FindRootsHandler PluginEvent_FindRoots;

        public static void HandleFindRootsEvent(System.Drawing.Bitmap aThumbnail, Root aCurrentRoot)
        {
            if (PluginEvent_FindRoots != null)
            {
                PluginEvent_FindRoots(aThumbnail, aCurrentRoot);
            }
        }
        public static event ProcessRootHandler PluginEvent_ProcessRoot;

        public static void ProcessRootEvent(Root aCurrentRoot)
        {
            if (PluginEvent_ProcessRoot != null)
            {
                PluginEvent_ProcessRoot(aCurrentRoot);
            }
        }

        #endregion

        /// <summary>
        /// A method that checks the license and trial period of the 
        /// application by comparing system time.  If the trial has expired, 
        /// then this method returns false or true otherwise.
        /// </summary>
        /// <returns>Returns true if the trial is still active and false
        /// otherwise.</returns>
        public static bool IsTrialValid( )
        {
            // The first run stores an expiration date TrialPeriod days from now; after that the
            // saved date is kept, so later runs measure from first launch.
            if (Properties.Settings.Default.ExpirationDate == DateTime.MinValue)
            {
                Properties.Settings.Default.ExpirationDate = System.DateTime.Now + TimeSpan.FromDays(Properties.Settings.Default.TrialPeriod);
                Properties.Settings.Default.Save();
            }

            DateTime lCurrentSystemTime = System.DateTime.Now;

            DateTime lExpiration = Properties.Settings.Default.ExpirationDate;

            // Compares against the local system clock, so the result follows whatever time the
            // machine reports.
            return (lCurrentSystemTime < lExpiration);
        }

        /// <summary>
        /// A method that pre-loads all sound FX.
        /// Sound FXs are played via the SoundPlayer class.  Only one
        /// sound is played at a time, per instance of SoundPlayer.
        /// </summary>
        private static void PreloadSoundFX()
        {
            // Each effect is loaded up front so playback later does not wait on the resource; a
            // load exceeding its timeout throws here, during startup.
            clickEffect = new SoundPlayer(Properties.Resources.Click3);
            clickEffect.LoadTimeout = 2000;
            clickEffect.Load();

            snapEffect = new SoundPlayer(Properties.Resources.OriginalClick);
            snapEffect.LoadTimeout = 1000;
            snapEffect.Load();

            menuEffect = new SoundPlayer(Properties.Resources.Click5);
            menuEffect.LoadTimeout = 1000;
            menuEffect.Load();

            deleteEffect = new SoundPlayer(Properties.Resources.Delete);
            deleteEffect.LoadTimeout = 1000;
            deleteEffect.Load();

            deleteLotsEffect = new SoundPlayer(Properties.Resources.DeleteLots);
            deleteLotsEffect.LoadTimeout = 1000;
            deleteLotsEffect.Load();
        }
        #endregion

        #region EntryPoint       
        /// <summary>
        /// The main entry point for the application.
        /// 
        ///       1. Set up exception handling for the entire application.
        ///       2. Enable visual styles (and compatibility settings).
        ///       3. Do a quick DPI check to calculate a scale factor (setting up 
        ///          the app for 96 or 120 DPI).
        ///       4. Check whether a beta deployment should move to the stable release.
        ///       5. Load plugins.
        ///       6. Create a global status (progress) dialog.
        ///       7. Start the main UI thread.
        ///       8. Generate and post a usage log.
        /// 
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Registered before any form exists, so exceptions on the UI thread reach
                // Application_ThreadException instead of ending the process.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.DoEvents();

                Control control = new PictureBox();
                // A throwaway control supplies a Graphics object just to read the screen DPI.
                systemDPI = control.CreateGraphics().DpiX;
                control = null;

                // Converts from the running DPI back to 96, e.g. 120 DPI gives 96 / 120 = 0.8.
                scaleFactor = 96 / systemDPI;

                Boolean lRunUnrestricted = false;

                if (lRunUnrestricted == false)
                {
                    UpdateCheckInfo info = null;

                    if (ApplicationDeployment.IsNetworkDeployed)
                    {
                        ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;

                        // Only deployments whose update location contains "beta" are offered the
                        // move to the stable release.
                        if (ad.UpdateLocation.ToString().ToLower().Contains("beta") == true)
                        {
                            DialogResult lResult = MessageBox.Show("A new public version (stable release) of RootSnap has been made available.  Would you like to download this now?",
                            "RootSnap!", MessageBoxButtons.YesNo);

                            if (lResult == DialogResult.Yes)
                            {
                                System.Diagnostics.Process.Start("http://www.rootvendor.example/Software/CI-690");
                                // Accepting leaves the app at once, before the splash, plugins,
                                // main window or usage log.
                                return;
                            }
                        }
                    }

                    splashDialog = new UI.About();
                    splashDialog.Show();
                    splashDialog.Invalidate(true);
                    splashDialog.Refresh();

                    // Sounds and plugins load while the splash is visible, and before MainForm is
                    // built, so the form can use them.
                    PreloadSoundFX();

                    LoadPlugins();

                    statusDialog = new Progress();

                    MainForm = new MainForm();
                    MainForm.Init();
                
                    // Blocks until the main window closes.
                    Application.Run(MainForm);
                    HandleShutdownEvent(EventArgs.Empty);
                }

                // Runs only after the main window closes normally; an exception out of startup
                // skips it.
                SendUsageLog();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error message" + ex.ToString());
            }
        }
        #endregion

        #region ExceptionHandling
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            ErrorHandler lError = new ErrorHandler();
            
            // Sends the report before showing the dialog, so the report goes out whatever the user
            // chooses.
            SendErrorReport(e.Exception.ToString());

            lError.txtErrorDetails.Text = e.Exception.ToString();

            // Only Abort ends the application; any other choice lets it carry on after the
            // exception.
            if (lError.ShowDialog() == DialogResult.Abort)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// A method that sends an error report to the vendor's server.
        /// Emails are sent for bugtracking.  XML formatted data is 
        /// sent for tracking software usage and bug related information.
        /// 
        /// App version, license key, error details, and app run time 
        /// are sent.
        /// </summary>
        /// <param name="aErrorDetails">A string variables containing 
        /// the current exception message information.</param>
        private static void SendErrorReport(string aErrorDetails)
        {
            // All failures are swallowed, so an unreachable server never raises a second exception
            // from inside the exception handler.
            try
            {
                string lVersion = "RootSnap v" + Utilities.AppUtil.AssemblyVersion;

                TimeSpan span = TimeSpan.FromTicks(System.DateTime.Now.Ticks - startTime);

                string lEmailMsg = "See the attached file for a full error report." + "<br/>" + "<br/>" +
                    "Report Summary:" + "<br/>" +
                    "Version: <b>" + lVersion + "</b>" + "<br/>" +
                    "License Key: <b>" + Properties.Settings.Default.LicenseKey.ToString("n") + "</b>" + "<br/>" +
                    "Application Up Time: <b>" + span.ToString() + "</b>" + "<br/>" +
                    "Error Details:" + "<br>" +
                    "<pre>" + aErrorDetails + "</pre>";

                string lXMLMsg = "<report>" +
                    "<version>" + lVersion + "</version>" +
                    "<licenseKey>" + Properties.Settings.Default.LicenseKey.ToString("n") + "</licenseKey>" +
                    "<upTime>" + span.ToString() + "</upTime>" +
                    "<exception>" + aErrorDetails + "</exception>" +
                    "</report>";

                // Escaping lets the HTML and XML text, including angle brackets and the stack
                // trace, travel as form values.
                lEmailMsg = Uri.EscapeDataString(lEmailMsg);
                lXMLMsg = Uri.EscapeDataString(lXMLMsg);

                System.Net.WebRequest lReq = System.Net.WebRequest.Create("https://www.rootvendor.example/Software/CI-690/Licenses/CGI/logerror.php");
                // Up to five seconds can be spent waiting on the UI thread before giving up.
                lReq.Timeout = 5000;
                // The licence key and report go encrypted in the request body, not in the URL.
                lReq.Method = "POST";
                lReq.ContentType = "application/x-www-form-urlencoded";
                byte[] lBody = System.Text.Encoding.UTF8.GetBytes("msg=" + lEmailMsg + "&xml=" + lXMLMsg);
                using (System.IO.Stream lRequestStream = lReq.GetRequestStream())
                {
                    lRequestStream.Write(lBody, 0, lBody.Length);
                }
                using (System.Net.WebResponse result = lReq.GetResponse())
                using (System.IO.Stream rstream = result.GetResponseStream())
                using (System.IO.StreamReader sr = new System.IO.StreamReader(rstream))
                {
                    string lResponseText = sr.ReadToEnd();
                    if (!lResponseText.Contains("sent")) { }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// A method that posts a usage log to the vendor's server.  
        /// This log is used for tracking server resources as well
        /// as software use and distribution to clients.  
        /// 
        /// Only version number, application uptime, and key info 
        /// are compiled into the log and sent via email and
        /// XML parameterized fields.
        /// </summary>
        private static void SendUsageLog()
        {
            // Failures are ignored, so a missing network never blocks the app from exiting.
            try
            {
                string lVersion = "RootSnap v" + Utilities.AppUtil.AssemblyVersion;

                TimeSpan span = TimeSpan.FromTicks(System.DateTime.Now.Ticks - startTime);

                string lEmailMsg = "See the attached file for a full usage report." + "<br/>" + "<br/>" +
                    "Report Summary:" + "<br/>" +
                    "Version: <b>" + lVersion + "</b>" + "<br/>" +
                    "License Key: <b>" + Properties.Settings.Default.LicenseKey.ToString("n") + "</b>" + "<br/>" +
                    "Application Up Time: <b>" + span.ToString() + "</b>";

                string lXMLMsg = "<report>" +
                    "<version>" + lVersion + "</version>" +
                    "<licenseKey>" + Properties.Settings.Default.LicenseKey.ToString("n") + "</licenseKey>" +
                    "<upTime>" + span.ToString() + "</upTime>" +
                    "</report>";

                lEmailMsg = Uri.EscapeDataString(lEmailMsg);
                lXMLMsg = Uri.EscapeDataString(lXMLMsg);

                System.Net.WebRequest lReq = System.Net.WebRequest.Create("https://www.rootvendor.example/Software/CI-690/Licenses/CGI/report.php");
                lReq.Timeout = 5000;
                // The licence key and report go encrypted in the request body, not in the URL.
                lReq.Method = "POST";
                lReq.ContentType = "application/x-www-form-urlencoded";
                byte[] lBody = System.Text.Encoding.UTF8.GetBytes("msg=" + lEmailMsg + "&xml=" + lXMLMsg);
                using (System.IO.Stream lRequestStream = lReq.GetRequestStream())
                {
                    lRequestStream.Write(lBody, 0, lBody.Length);
                }
                using (System.Net.WebResponse result = lReq.GetResponse())
                using (System.IO.Stream rstream = result.GetResponseStream())
                using (System.IO.StreamReader sr = new System.IO.StreamReader(rstream))
                {
                    string lResponseText = sr.ReadToEnd();
                    if (!lResponseText.Contains("sent")) { }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
