using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("App.Tests.CollectionsByName", "App.Tests")]

namespace App.Tests
{
    /// <summary>
    /// Starts the program through Program.Main on a UI thread of its own, as a user would start
    /// it, and runs test code on that thread.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        private Thread uiThread;
        private string pluginCopy;

        /// <summary>
        /// What the window showed right after the start, for the start test.
        /// </summary>
        public string StartState;

        public ProgramFixture()
        {
            // The program loads plugins from the folder of the running executable, here the test
            // host's, so the test plugin is put there for this run.
            pluginCopy = Path.Combine(Application.StartupPath, "TestPlugin.dll");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestPlugin.dll"), pluginCopy, true);
            Start();
            WaitFor(() => !Ui(() => Program.splashDialog.Visible), 20);
            StartState = Ui(() => DescribeStart());
        }

        private static string DescribeStart()
        {
            MainForm form = Program.MainForm;
            Project project = AppEnvironment.CurrentProject;
            return string.Format("enabled {0} menu {1} toolbar {2} canvas {3} tube panel {4} tubes {5} window {6} session {7} roots {8} changed {9} tools {10} undo {11} navigation {12}",
                form.Enabled, form.mnuMainMenu.Visible, form.pnlToolbar.Visible, form.RootCanvas.Visible, form.pnlTubeDetails.Visible,
                project.Tubes.Count, project.CurrentScan.WindowNumber, project.CurrentScan.ScanNumber, form.Roots.Count,
                project.ChangedSinceLastSave, form.pnlToolbar.toolbarModel.Enabled, form.pnlToolbar.toolbarModel.UndoEnabled,
                form.pnlToolbar.toolbarModel.NavigationTool);
        }

        public void Start()
        {
            MainForm previous = Program.MainForm;
            Program.ForceShutdown = false;
            MethodInfo main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            uiThread = new Thread(() => main.Invoke(null, null));
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            WaitFor(() => Program.MainForm != null && Program.MainForm != previous && Program.MainForm.IsHandleCreated && Program.MainForm.Visible, 60);
            Ui(() => Application.DoEvents());
        }

        /// <summary>
        /// Closes the main window the way the program does when it is told to shut down, and waits
        /// for Program.Main to return.
        /// </summary>
        public void Stop()
        {
            Program.ForceShutdown = true;
            Ui(() => Program.MainForm.Close());
            uiThread.Join(30000);
        }

        public void Dispose()
        {
            Stop();
            File.Delete(pluginCopy);
        }

        public static void WaitFor(Func<bool> aCondition, int aSeconds)
        {
            DateTime end = DateTime.Now.AddSeconds(aSeconds);
            while (!aCondition())
            {
                if (DateTime.Now > end) throw new TimeoutException("Condition not met in " + aSeconds + " s");
                Thread.Sleep(50);
            }
        }

        public static void Ui(Action aAction)
        {
            Ui<object>(() => { aAction(); return null; });
        }

        /// <summary>
        /// Runs aFunction on the program's UI thread and hands back its result or its exception.
        /// </summary>
        public static T Ui<T>(Func<T> aFunction)
        {
            T result = default(T);
            Exception error = null;
            IAsyncResult call = Program.MainForm.BeginInvoke((MethodInvoker)delegate
            {
                try { result = aFunction(); }
                catch (Exception ex) { error = ex; }
            });
            if (!call.AsyncWaitHandle.WaitOne(120000)) throw new TimeoutException("UI call did not return");
            if (error != null) throw new Exception("UI call failed: " + error, error);
            return result;
        }

        /// <summary>
        /// Pumps the UI thread for a while, so timers and queued work run.
        /// </summary>
        public static void Pump(int aMilliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(aMilliseconds);
            while (DateTime.Now < end)
            {
                Ui(() => Application.DoEvents());
                Thread.Sleep(20);
            }
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }

    /// <summary>
    /// Runs the collections by name, so "Shutdown" comes after the program has been closed at the
    /// end of "Program".
    /// </summary>
    public class CollectionsByName : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> aCollections)
        {
            return aCollections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
        }
    }
}
