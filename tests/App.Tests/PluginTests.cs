/*
 * Checks, through the program the "Program" collection fixture starts, that the plugin copied
 * beside the executable is the last one loaded and records each call it receives. Events reads
 * that plugin's private "Events" list by reflection. The first test traces a root and drives root
 * finding and the root details panel on the UI thread. ShutdownTests runs in the later "Shutdown"
 * collection and expects "Shutdown" as the last recorded event.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RootSnap;
using RootSnap.Data;
using RootSnap.Plugins;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class PluginTests
    {
        /// <summary>
        /// The cast fails if the plugin's "Events" field holds anything other than a
        /// List&lt;string&gt;.
        /// </summary>
        public static List<string> Events(PluginInterface aPlugin)
        {
            return (List<string>)TestHelpers.Field(aPlugin, "Events");
        }

        [Fact]
        public void PluginBesideExeIsLoadedAndReceivesEvents()
        {
            PluginInterface plugin = Program.LoadedPlugins.Last();
            Assert.Equal("RecordingPlugin", plugin.GetType().Name);
            // Only the first two events are compared, and Init must come before Startup.
            Assert.Equal(new[] { "Init", "Startup" }, Events(plugin).Take(2));

            string image = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "plugin.png", 150, 8);
            ProgramFixture.Ui(() =>
            {
                MainForm form = Program.MainForm;
                TestHelpers.NewProjectWithImages(image);
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
                // The drag runs along the image's dark line at y 150, so it leaves a root that
                // becomes the current root.
                TestHelpers.Drag(new PointF(150, 150), new PointF(250, 150));
                Root root = form.CurrentRoot;

                form.FindRoots();
                Assert.Contains("FindRoots " + root.GUID, Events(plugin));

                form.SetRootPanelVisibility(true);
                form.pnlRootDetails.CurrentRoot = root;
                form.pnlRootDetails.UpdatePanel();
                Assert.Contains("RootStatistics " + root.GUID, Events(plugin));
                // The panel's statistics must include the plugin's own entry with title "Plugin
                // Statistic" and value 42.
                Assert.Contains(form.pnlRootDetails.Statistics, s => s.Title == "Plugin Statistic" && s.Data == 42);
                form.SetRootPanelVisibility(false);
            });
        }
    }

    /// <summary>
    /// Runs after the "Program" collection has closed the main window.
    /// </summary>
    [Collection("Shutdown")]
    public class ShutdownTests
    {
        [Fact]
        public void PluginReceivesShutdownWhenMainWindowHasClosed()
        {
            // This holds only if the "Program" collection has already run and disposed the window.
            Assert.True(Program.MainForm.IsDisposed);
            Assert.Equal("Shutdown", PluginTests.Events(Program.LoadedPlugins.Last()).Last());
        }
    }
}
