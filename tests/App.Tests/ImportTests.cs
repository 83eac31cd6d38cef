/*
 * Checks where imported images land according to their file names, read through GetScan's three
 * zero-based indices. ICAP-style names carry T, L and a trailing session number with user
 * initials, WinRhizo-style names put the session number first, and plain names fill consecutive
 * windows of the current selection. A name that fails to parse shows a message and is placed one
 * step past the previous image in each index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class ImportTests
    {
        [Fact]
        public void ImportPlacesImagesByNamePattern()
        {
            string folder = TestHelpers.TempFolder();
            string icap = TestHelpers.MakeRootImage(folder, "EXP_T002_L003_20.06.08_045021PM_004_BMS.png", 150, 8);
            string winrhizo = TestHelpers.MakeRootImage(folder, "005_EXP_T001_L002_20.06.08_045021PM_BMS.png", 150, 8);
            string plain1 = TestHelpers.MakeRootImage(folder, "plain1.png", 150, 8);
            string plain2 = TestHelpers.MakeRootImage(folder, "plain2.png", 100, 8);

            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(icap, winrhizo, plain1, plain2);
                Project project = AppEnvironment.CurrentProject;

                // For EXP_T002_L003_..._004_BMS, T002 gives 1, session 004 gives 3 and L003 gives
                // 2, each one less than the number in the name.
                Scan named = project.GetScan(1, 3, 2);
                Assert.NotNull(named);
                Assert.True(Scan.HasImage(named, project.Filename));
                Assert.Equal("EXP", named.Experiment);
                Assert.Equal("BMS", named.User);

                // Here the leading 005 is the session: T001, 005 and L002 give (0, 4, 1).
                Scan rhizo = project.GetScan(0, 4, 1);
                Assert.NotNull(rhizo);
                // Imported files wait in UnsavedOriginalImages under the scan's ID, holding the
                // source path.
                Assert.True(Project.UnsavedOriginalImages.ContainsKey(rhizo.ID));
                Assert.Equal(winrhizo, Project.UnsavedOriginalImages[rhizo.ID]);

                // Plain names fill consecutive windows of the current tube and session.
                Assert.Equal(plain1, Project.UnsavedOriginalImages[project.GetScan(0, 0, 0).ID]);
                Assert.Equal(plain2, Project.UnsavedOriginalImages[project.GetScan(0, 0, 1).ID]);
                Assert.Equal(icap, Project.UnsavedOriginalImages[named.ID]);
            });
        }

        [Fact]
        public void ImageWithoutResolutionCountsAs96Dpi()
        {
            string jpeg = TestHelpers.MakeRootImage(TestHelpers.TempFolder(), "X_T001_L001_05.01.26_120000PM_001_ABC.jpg", 150, 8);
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(jpeg);
                // This JPEG carries no resolution, so the scan falls back to 96 by 96 dpi.
                Scan scan = AppEnvironment.CurrentProject.GetScan(0, 0, 0);
                Assert.Equal(new SizeF(96, 96), scan.DPI);
                // 400 pixels at 96 dpi are 105.83 mm.
                Assert.Equal(105.83, scan.CroppedImagePhysicalSizeInMM.Width, 2);
            });
        }

        [Fact]
        public void NameThatFailsToParseGoesPastCurrentSelection()
        {
            string folder = TestHelpers.TempFolder();
            string good = TestHelpers.MakeRootImage(folder, "PROJ_T002_L002_01.06.24_103000AM_005_ABC.png", 150, 8);
            string bad = TestHelpers.MakeRootImage(folder, "PROJ_Tx1_L001_01.06.24_103000AM_001_ABC.png", 100, 8);
            ProgramFixture.Ui(() =>
            {
                List<string> shown = new List<string>();
                // Each message box is answered with OK and its text collected, so the parse error
                // can be read without the box blocking the test.
                TestHelpers.AnswerMessageBox(DialogResult.OK, shown);
                TestHelpers.NewProjectWithImages(good, bad);
                Assert.Equal("Error parsing user initials from ICAP file name.", shown.Single().Split('\n')[0]);
                Project project = AppEnvironment.CurrentProject;
                // The good name's T002, 005 and L002 give (1, 4, 1); the bad one lands one further
                // in each index, at (2, 5, 2).
                Assert.Equal(good, Project.UnsavedOriginalImages[project.GetScan(1, 4, 1).ID]);
                Assert.Equal(bad, Project.UnsavedOriginalImages[project.GetScan(2, 5, 2).ID]);
            });
        }
    }
}
