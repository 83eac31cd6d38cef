using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RootSnap;
using RootSnap.Data;
using RootSnap.Utilities;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class FileTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        private static void Open(string aFile)
        {
            TestHelpers.ChooseFiles((FileDialog)TestHelpers.Field(Form, "openProject"), aFile);
            TestHelpers.Click(Form, "mnuFile_Open_Click");
        }

        [Fact]
        public void SavedProjectOpensAgainWithTubesImagesAndRoots()
        {
            string folder = TestHelpers.TempFolder();
            string top = TestHelpers.MakeRootImage(folder, "top.png", 150, 8);
            string bottom = TestHelpers.MakeRootImage(folder, "bottom.png", 100, 8);
            string file = Path.Combine(folder, "saved.rsp");
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(top, bottom);
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
                TestHelpers.Drag(new PointF(40, 100), new PointF(160, 100), new PointF(280, 100));
                Form.CurrentRoot.Alias = "kept";
                string roots = TracingTests.Describe(Form.Roots);

                TestHelpers.ChooseFiles((FileDialog)TestHelpers.Field(Form, "saveProject"), file);
                TestHelpers.Click(Form, "mnuFile_SaveAs_Click");
                Assert.True(File.Exists(file));
                Assert.False(AppEnvironment.CurrentProject.ChangedSinceLastSave);

                TestHelpers.Click(Form, "mnuFile_New_Click");
                Assert.Empty(Form.Roots);
                Open(file);

                Project project = AppEnvironment.CurrentProject;
                Assert.Equal(file, project.Filename);
                Assert.False(project.ChangedSinceLastSave);
                Assert.Equal(new[] { 0, 1 }, project.CurrentTube.GetWindows(0));
                project.LoadScan(0, 1, 0);
                Form.UpdateSessionImage(true);
                Assert.Equal(roots, TracingTests.Describe(Form.Roots));
                Assert.Equal("kept", Form.Roots[0].Alias);
                Assert.True(project.CurrentScan.AdjustedImage.GetPixel(200, 100).R < 100);
                project.LoadScan(0, 0, 0);
                Assert.True(project.CurrentScan.AdjustedImage.GetPixel(200, 150).R < 100);

                // Save As keeping the file's own name saves over it, once the dialog's question
                // whether to replace it is answered.
                TestHelpers.ChooseFiles((FileDialog)TestHelpers.Field(Form, "saveProject"), file);
                TestHelpers.AnswerMessageBox(DialogResult.Yes);
                TestHelpers.Click(Form, "mnuFile_SaveAs_Click");
                Assert.False(project.ChangedSinceLastSave);
                Assert.Null(CompressionUtil.DecompressBitmap("missing.png", file));

                // A scan stored flipped is rebuilt flipped, and stays so.
                project.LoadScan(0, 1, 0);
                project.CurrentScan.FlipY = true;
                project.DeleteScanCache(false);
                Scan.LoadAdjustedImage(project.CurrentScan, file);
                Assert.True(project.CurrentScan.FlipY);
                Assert.True(project.CurrentScan.AdjustedImage.GetPixel(200, 199).R < 100);
                Assert.True(project.CurrentScan.AdjustedImage.GetPixel(200, 100).R > 100);

                // A project with no current scan yet loads its first one.
                Project fresh = new Project();
                AppEnvironment.CurrentProject = fresh;
                fresh.LoadScan(0, 0, 0);
                Assert.Equal(0, fresh.CurrentScan.WindowNumber);
                TestHelpers.Click(Form, "mnuFile_New_Click");
            });
        }

        [Fact]
        public void OlderArchiveIsConvertedWithBackup()
        {
            string folder = TestHelpers.TempFolder();
            string file = Path.Combine(folder, "old.rsp");
            RootSnap.Data.Deprecated.Project old = new RootSnap.Data.Deprecated.Project();
            old.RootStatusTypes.Add("Alive");
            RootSnap.Data.Deprecated.Tube tube = new RootSnap.Data.Deprecated.Tube();
            RootSnap.Data.Deprecated.Window window = new RootSnap.Data.Deprecated.Window();
            RootSnap.Data.Deprecated.Scan session = new RootSnap.Data.Deprecated.Scan();
            session.Roots.Add(new Root(null, 1, new List<PointF> { new PointF(40, 150), new PointF(160, 150) }, Color.Red));
            session.Created = new DateTime(2019, 5, 4, 10, 30, 0);
            session.User = "BMS";
            // 400 by 300 pixels at 150 dpi.
            session.DPI = new SizeF(150, 150);
            session.CroppedImagePhysicalSizeInMM = new SizeF(67.73f, 50.8f);
            window.Sessions.Add(session);
            tube.Windows.Add(window);
            old.Tubes.Add(tube);

            MemoryStream xml = new MemoryStream();
            new XmlSerializer(typeof(RootSnap.Data.Deprecated.Project), new XmlRootAttribute("ProjectXML")).Serialize(xml, old);
            xml.Position = 0;
            CompressionUtil.CompressFile(xml, ".rsp", file, Ionic.Zlib.CompressionLevel.Level9);
            using (Bitmap image = new Bitmap(TestHelpers.MakeRootImage(folder, "old.png", 150, 8)))
            {
                CompressionUtil.CompressBitmap(image, session.ID.ToString("N"), file, Ionic.Zlib.CompressionLevel.Level9);
            }

            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages();
                List<string> asked = new List<string>();
                TestHelpers.AnswerMessageBox(DialogResult.Yes, asked);
                Open(file);

                Assert.Contains("converted", asked.Single());
                Assert.True(File.Exists(Path.Combine(folder, "old.backup.rsp")));
                Project project = AppEnvironment.CurrentProject;
                Assert.Equal(file, project.Filename);
                Assert.Equal(session.ID, project.CurrentScan.ID);
                Assert.Equal("[(40,150)(160,150)]", TracingTests.Describe(Form.Roots));
                Assert.True(project.CurrentScan.AdjustedImage.GetPixel(200, 150).R < 100);
                Assert.True(CompressionUtil.FileExists("RootData.xml", file));
                Assert.Equal(session.Created, project.CurrentScan.Created);
                Assert.Equal("BMS", project.CurrentScan.User);
                Assert.Equal(new SizeF(150, 150), project.CurrentScan.DPI);
                // 120 pixels at 150 dpi are 20.32 mm.
                Assert.Equal(20.32, RootSnap.Utilities.RootStatistics.InternalStatistics.GetRootDetailTotals(Form.Roots[0], project.CurrentScan).Length, 2);
            });
        }

        [Fact]
        public void OldXmlProjectOpensWithRoots()
        {
            string folder = TestHelpers.TempFolder();
            string file = Path.Combine(folder, "old.xml");
            Project old = new Project();
            Tube tube = new Tube(0);
            Scan scan = new Scan(0, 0);
            scan.Roots.Add(new Root(null, 1, new List<PointF> { new PointF(40, 150), new PointF(160, 150) }, Color.Red));
            tube.Scans.Add(scan);
            old.Tubes.Add(tube);
            using (FileStream output = File.Create(file))
            {
                Project.SerializeProject(output, old);
            }
            File.WriteAllText(file, File.ReadAllText(file).Replace("Scan>", "Session>"));

            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages();
                TestHelpers.AnswerMessageBox(DialogResult.OK);
                Open(file);
                Assert.Equal("[(40,150)(160,150)]", TracingTests.Describe(Form.Roots));
                Assert.Equal(scan.ID, AppEnvironment.CurrentProject.CurrentScan.ID);
            });
        }

        [Fact]
        public void OpeningFileThatIsNoProjectShowsProgramsErrorMessage()
        {
            string folder = TestHelpers.TempFolder();
            string file = Path.Combine(folder, "notes.rsp");
            File.WriteAllText(file, "not a project");
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages();
                Project before = AppEnvironment.CurrentProject;
                TestHelpers.AnswerMessageBox(DialogResult.Yes);
                Exception error = Assert.ThrowsAny<Exception>(() => Open(file));
                Assert.Equal("Error importing project.", error.Message);

                // The program's handler of exceptions on the UI thread shows it in its error window.
                string shown = null;
                TestHelpers.WhenShown(() =>
                {
                    ErrorHandler window = Application.OpenForms.OfType<ErrorHandler>().FirstOrDefault(f => f.Visible);
                    if (window == null) return false;
                    shown = window.txtErrorDetails.Text;
                    window.DialogResult = DialogResult.Ignore;
                    return true;
                });
                typeof(Program).GetMethod("Application_ThreadException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new object[] { Form, new System.Threading.ThreadExceptionEventArgs(error) });
                Assert.StartsWith("System.Exception: Error importing project.", shown);

                Assert.Same(before, AppEnvironment.CurrentProject);
                Assert.False(File.Exists(Path.Combine(folder, "notes.backup.rsp")));
                Assert.True(Form.mnuMainMenu.Enabled);
                Assert.Empty(Program.Tasks);
            });
        }
    }
}
