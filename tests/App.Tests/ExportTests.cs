using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;
using Xunit;

namespace App.Tests
{
    [Collection("Program")]
    public class ExportTests
    {
        private static MainForm Form { get { return Program.MainForm; } }

        private static void TraceIn(int aTube, int aWindow, int aSession, params PointF[] aPoints)
        {
            AppEnvironment.CurrentProject.LoadScan(aTube, aWindow, aSession);
            Form.UpdateSessionImage(true);
            TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
            TestHelpers.Drag(aPoints);
        }

        /// <summary>
        /// The rows of the table whose header starts with aHeader, each split at commas outside
        /// quotes.
        /// </summary>
        private static List<string[]> Table(string[] aLines, string aHeader)
        {
            int start = Array.FindIndex(aLines, l => l.StartsWith(aHeader));
            Assert.True(start >= 0, "table " + aHeader);
            return aLines.Skip(start + 1).TakeWhile(l => l.Length > 0).Select(l => System.Text.RegularExpressions.Regex.Split(l, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)")).ToList();
        }

        private static float Number(string aText)
        {
            return float.Parse(aText, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Exports through File > Export to aCsv: aChooseFields sets the field tree, the wizard is
        /// stepped through, images are included where asked, and the offer to open the file is
        /// declined.
        /// </summary>
        private static void Export(string aCsv, Action<ExportData> aChooseFields, bool aIncludeImages)
        {
            TestHelpers.WhenShown(() =>
            {
                ExportData export = Application.OpenForms.OfType<ExportData>().FirstOrDefault(f => f.Visible);
                if (export == null) return false;
                ((TextBox)TestHelpers.Field(export, "txtExportFile")).Text = aCsv;
                aChooseFields(export);
                TestHelpers.Click(export, "btnNext_Click");
                TestHelpers.Click(export, "btnNext_Click");
                if (aIncludeImages) TestHelpers.Click(export, "lblIncludeImages_Click");
                TestHelpers.AnswerMessageBox(DialogResult.No);
                TestHelpers.Click(export, "btnNext_Click");
                return true;
            });
            TestHelpers.Click(Form, "exportProjectToolStripMenuItem_Click");
        }

        [Fact]
        public void ExportWritesRowsOfEachSessionAndRootAndImagesAndKeepsNumbering()
        {
            string folder = TestHelpers.TempFolder();
            List<string> images = new List<string>();
            for (int t = 1; t <= 2; t++)
                for (int w = 1; w <= 2; w++)
                    for (int s = 1; s <= 2; s++)
                        images.Add(TestHelpers.MakeRootImage(folder, string.Format("EXP_T00{0}_L00{1}_20.06.08_045021PM_00{2}_BMS.jpg", t, w, s), 150, 8));
            string csv = Path.Combine(folder, "out", "export.csv");

            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(images.ToArray());
                Project project = AppEnvironment.CurrentProject;
                // 120 pixels at 96 dpi are 31.75 mm, 240 pixels 63.5 mm.
                TraceIn(0, 1, 0, new PointF(40, 150), new PointF(160, 150));
                Scan first = project.CurrentScan;
                TraceIn(1, 0, 1, new PointF(40, 150), new PointF(160, 150), new PointF(280, 150));
                Scan second = project.CurrentScan;
                PointData data = new PointData();
                data.Location = new PointF(160, 150);
                data.Diameter = 9.6f;
                Form.Roots[0].PointData.Add(data);
                project.LoadScan(0, 0, 0);
                Form.UpdateSessionImage(true);

                Export(csv, export =>
                {
                    TreeNode pointFields = (TreeNode)TestHelpers.Field(export, "nPointFields");
                    foreach (TreeNode field in pointFields.Nodes) field.ImageIndex = 1;
                }, true);

                string[] lines = File.ReadAllLines(csv);
                List<string[]> sessions = Table(lines, "Tube Ordinal,Window Ordinal,Session Ordinal,Date & Time");
                Assert.Equal(8, sessions.Count);
                string[] firstRow = sessions.Single(r => r[0] == "1" && r[1] == "2" && r[2] == "1");
                Assert.Equal("1", firstRow[5]);
                Assert.Equal(31.75, Number(firstRow[6]), 2);
                string[] secondRow = sessions.Single(r => r[0] == "2" && r[1] == "1" && r[2] == "2");
                Assert.Equal("1", secondRow[5]);
                Assert.Equal(63.5, Number(secondRow[6]), 2);
                Assert.Equal(2.54, Number(secondRow[9]), 2);
                Assert.Equal(6, sessions.Count(r => r[5] == "0"));

                List<string[]> roots = Table(lines, "Tube Ordinal,Window Ordinal,Session Ordinal,Root Alias");
                Assert.Equal(2, roots.Count);
                Assert.Equal(31.75, Number(roots.Single(r => r[0] == "1" && r[1] == "2" && r[2] == "1")[5]), 2);
                Assert.Equal(63.5, Number(roots.Single(r => r[0] == "2" && r[1] == "1" && r[2] == "2")[5]), 2);
                List<string[]> points = Table(lines, "Tube ID,Tube Ordinal,Window Ordinal,Session ID,Session Ordinal,Session Date,Root ID,Location");
                Assert.Equal(5, points.Count);
                Assert.Equal(new[] { second.ID.ToString("n"), "2.54" }, points.Where(r => r[9] != "null").Select(r => new[] { r[3], r[9] }).Single());

                // The images of this unsaved project, imported from JPEGs, are exported as PNGs.
                string[] exported = Directory.GetFiles(Path.GetDirectoryName(csv), "EXP_T00*.png");
                Assert.Equal(8, exported.Length);
                Assert.All(exported, f => Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(f).Take(4)));
                Assert.Equal(0, project.CurrentTube.TubeNumber);
                Assert.Equal(0, project.CurrentScan.WindowNumber);
                Assert.Equal(0, project.CurrentScan.ScanNumber);
                Scan last = project.GetScan(1, 1, 1);
                Assert.NotNull(last);
                Assert.Equal(1, last.WindowNumber);
                Assert.Equal(1, last.ScanNumber);
            });
        }

        [Fact]
        public void ExportLeavesOutUncheckedTableQuotesAliasAndKeepsParentLinks()
        {
            string folder = TestHelpers.TempFolder();
            string image = TestHelpers.MakeRootImage(folder, "plain.png", 150, 8);
            string csv = Path.Combine(folder, "plain.csv");
            ProgramFixture.Ui(() =>
            {
                TestHelpers.NewProjectWithImages(image);
                TestHelpers.UseTool(MainToolbarModel.WorkingTools.AddPoint);
                TestHelpers.Drag(new PointF(40, 150), new PointF(160, 150), new PointF(280, 150));
                Root parent = Form.Roots[0];
                parent.Alias = "main, \"left\"";
                // A branch whose ends lie on no point of its parent.
                Root branch = new Root(parent, 2, new List<PointF> { new PointF(100, 120), new PointF(120, 60) }, Color.Red);
                parent.Roots.Add(branch);

                Export(csv, export =>
                {
                    foreach (TreeNode field in ((TreeNode)TestHelpers.Field(export, "nTubeFields")).Nodes) field.ImageIndex = 0;
                }, false);

                string[] lines = File.ReadAllLines(csv);
                Assert.DoesNotContain(lines, l => l.StartsWith("Tube ID,Tube Ordinal,Root Count"));
                string header = lines.First(l => l.Contains("Root Alias"));
                string[] row = Table(lines, header).Single(r => r.Contains("\"main, \"\"left\"\"\""));
                Assert.Equal(header.Split(',').Length, row.Length);
                Assert.Same(parent, branch.Parent);
            });
        }
    }
}
