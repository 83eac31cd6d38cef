using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture program;

        public StartTests(ProgramFixture aProgram)
        {
            program = aProgram;
        }

        [Fact]
        public void StartShowsBlankProjectAndReadyToolbar()
        {
            program.Stop();
            program.Start();
            ProgramFixture.WaitFor(() => !ProgramFixture.Ui(() => Program.splashDialog.Visible), 20);
            ProgramFixture.Ui(() =>
            {
                MainForm form = Program.MainForm;
                Assert.True(form.Enabled);
                Assert.True(form.mnuMainMenu.Visible);
                Assert.True(form.pnlToolbar.Visible);
                Assert.True(form.pnlTubeDetails.Visible);
                Project project = AppEnvironment.CurrentProject;
                Assert.Single(project.Tubes);
                Assert.Same(project.Tubes[0], project.CurrentTube);
                Assert.Equal(0, project.CurrentScan.WindowNumber);
                Assert.Equal(0, project.CurrentScan.ScanNumber);
                Assert.Empty(form.Roots);
                Assert.False(project.ChangedSinceLastSave);
                Assert.True(form.pnlToolbar.toolbarModel.Enabled);
                Assert.False(form.pnlToolbar.toolbarModel.UndoEnabled);
                Assert.Equal(MainToolbarModel.NavigationTools.Move, form.pnlToolbar.toolbarModel.NavigationTool);
            });
        }
    }
}
