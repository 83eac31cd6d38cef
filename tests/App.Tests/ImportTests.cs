using System.IO;
using System.Linq;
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

                Scan named = project.GetScan(1, 3, 2);
                Assert.NotNull(named);
                Assert.True(Scan.HasImage(named, project.Filename));
                Assert.Equal("EXP", named.Experiment);
                Assert.Equal("BMS", named.User);

                Scan rhizo = project.GetScan(0, 4, 1);
                Assert.NotNull(rhizo);
                Assert.True(Project.UnsavedOriginalImages.ContainsKey(rhizo.ID));
                Assert.Equal(winrhizo, Project.UnsavedOriginalImages[rhizo.ID]);

                // Plain names fill consecutive windows of the current tube and session.
                Assert.Equal(plain1, Project.UnsavedOriginalImages[project.GetScan(0, 0, 0).ID]);
                Assert.Equal(plain2, Project.UnsavedOriginalImages[project.GetScan(0, 0, 1).ID]);
                Assert.Equal(icap, Project.UnsavedOriginalImages[named.ID]);
            });
        }
    }
}
