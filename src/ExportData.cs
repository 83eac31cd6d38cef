/*
 * Runs a multi-step export dialog in which the user picks tubes, windows and sessions, then the
 * columns to write, then the CSV file path and whether session images are saved too. Both tree
 * views store each node's choice in its image index: 0 is unchecked, 1 is checked and 2 is
 * partial. fixNodes and fixParents keep parents and children consistent after each click.
 * BuildExportData walks the selected data nodes and calls ExportRoots recursively to build root
 * and point rows, while ExportRoots adds to tube, window and session running totals held in
 * fields. BuildExportData turns those totals into session, window and tube rows, cuts every table
 * down to the checked columns with ExportFieldsAndData, and writes the tables as blocks separated
 * by blank lines. The totals fields are shared between the two methods, so ExportRoots must only
 * run inside BuildExportData, after the matching totals have been reset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using RootSnap.Data;
using RootSnap.Utilities;
using RootStatistics = RootSnap.Utilities.RootStatistics;

namespace RootSnap {
	/// <summary>
	/// Wizard form whose pages are overlapping panels; whichever panel is visible decides what
	/// Back, Next and fixHeader do.
	/// </summary>
	public class ExportData : Form {

		/// <summary>
		/// Column names ticked at start in the field tree. Each name is matched by exact text
		/// against tubeFields, so a name spelled differently there is never preselected.
		/// </summary>
		public string[] defaultTubeFields = { "Tube Ordinal", "Root Count", "Total Root Length", "Total Root Volume ^3", "Total Root Area ^2", "Average Root Diameter", "Average Root Length", "Average Root Area ^2", "Average Root Volume ^3" };
		/// <summary>
		/// Window columns ticked at start, matched by text against windowFields.
		/// </summary>
		public string[] defaultWindowFields = { "Tube Ordinal", "Window Ordinal", "Depth", "Root Count", "Total Root Length", "Total Root Volume ^3", "Total Root Area ^2", "Average Root Diameter", "Average Root Length", "Average Root Area ^2", "Average Root Volume ^3" };
		/// <summary>
		/// Session columns ticked at start, matched by text against sessionFields.
		/// </summary>
		public string[] defaultSessionFields = { "Tube Ordinal", "Window Ordinal", "Session Ordinal", "Date & Time", "Physical Size", "Root Count", "Total Root Length", "Total Root Volume ^3", "Total Root Area ^2", "Average Root Diameter", "Average Root Length", "Average Root Area ^2", "Average Root Volume ^3", "Estimated Root Area" };
		/// <summary>
		/// Root columns ticked at start, matched by text against rootFields.
		/// </summary>
		public string[] defaultRootFields = { "Tube Ordinal", "Window Ordinal", "Session Ordinal", "Root Alias", "Status", "Length", "Average Diameter", "Area ^2", "Volume ^3", "Root Angle", "Branching Angle", "Branch Count", "Start Tip Angle", "End Tip Angle" };
		/// <summary>
		/// Empty, so no point column starts checked and the point table is left out of the file
		/// unless the user ticks a column.
		/// </summary>
		public string[] defaultPointFields = { };

 		/// <summary>
 		/// Group nodes of the field tree, kept so BuildExportData can read the checked state of
 		/// each level's child nodes directly.
 		/// </summary>
 		private TreeNode nTubeFields = null;
		private TreeNode nWindowFields = null;
		private TreeNode nSessionFields = null;
		private TreeNode nRootFields = null;
		private TreeNode nPointFields = null;

		private List<int> tubeFieldsToExport = new List<int>();
		private List<int> windowFieldsToExport = new List<int>();
		private List<int> sessionFieldsToExport = new List<int>();
		private List<int> rootFieldsToExport = new List<int>();
		private List<int> pointFieldsToExport = new List<int>();

		/// <summary>
		/// Full column lists, set in the constructor. A name's position is its column index in the
		/// matching row arrays, and ExportFieldsAndData picks columns by that index.
		/// </summary>
		string[] tubeFields = null;
		string[] windowFields = null;
		string[] sessionFields = null;
		string[] rootFields = null;
		string[] pointFields = null;

		/// <summary>
		/// Rows built during one export, one string array per tube, window, session, root or point;
		/// BuildExportData recreates them before each run.
		/// </summary>
		List<string[]> exportedTubes = null;
		List<string[]> exportedWindows = null;
		List<string[]> exportedSessions = null;
		List<string[]> exportedRoots = null;
		List<string[]> exportedPoints = null;

		/// <summary>
		/// Running totals for the tube being exported: ExportRoots adds to them and BuildExportData
		/// resets them for each tube. The average diameter field holds a sum of root diameters
		/// until it is divided by the root count at the end of the tube.
		/// </summary>
		private float tubeRootCount = 0;
		private float tubeTotalRootLength = 0;
		private float tubeTotalRootVolume = 0;
		private float tubeTotalRootArea = 0;
		private float tubeAvgRootDiameter = 0;
		private float tubeAvgRootLength = 0;
		private float tubeAvgRootArea = 0;
		private float tubeAvgRootVolume = 0;

		/// <summary>
		/// Window totals, with the same rules as the tube totals; they are reset for each selected
		/// window.
		/// </summary>
		private float windowRootCount = 0;
		private float windowTotalRootLength = 0;
		private float windowTotalRootVolume = 0;
		private float windowTotalRootArea = 0;
		private float windowAvgRootDiameter = 0;
		private float windowAvgRootLength = 0;
		private float windowAvgRootArea = 0;
		private float windowAvgRootVolume = 0;

		/// <summary>
		/// Session totals, reset for each selected session. Average diameter is a sum until
		/// BuildExportData divides it.
		/// </summary>
		private int sessionRootCount = 0;
		private float sessionTotalRootLength = 0;
		private float sessionTotalRootVolume = 0;
		private float sessionTotalRootArea = 0;
		private float sessionAvgRootDiameter = 0;
		private float sessionAvgRootLength = 0;
		private float sessionAvgRootArea = 0;
		private float sessionAvgRootVolume = 0;

		/// <summary>
		/// Points handled so far and the total counted before the data pass; together they drive
		/// the progress bar and the status text.
		/// </summary>
		int pointCountDone = 0;
		int pointCount = 0;

		/// <summary>
		/// Output paths for the caller to read after the dialog closes with OK. The images path is
		/// the data file's folder, or empty when no image was written.
		/// </summary>
		public string exportedImagesFileName = "";
		public string exportedDataFileName = "";

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblSubTitle;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblData;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TreeView tvData;
		private System.Windows.Forms.ImageList checkBoxes;
		private System.Windows.Forms.Panel pnlData;
		private System.Windows.Forms.Panel pnlFields;
		private System.Windows.Forms.TreeView tvFields;
		private System.Windows.Forms.PictureBox picDataKey2;
		private System.Windows.Forms.Label lblDataKey1;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Panel pnlKey;
		private System.Windows.Forms.PictureBox picDataKey1;
		private System.Windows.Forms.Label lblDataKey2;
		private System.Windows.Forms.Label lblFields;
		private System.Windows.Forms.Panel pnlFieldsKey;
		private System.Windows.Forms.Label lblFieldsKey2;
		private System.Windows.Forms.PictureBox picFieldsKey1;
		private System.Windows.Forms.PictureBox picFieldsKey2;
		private System.Windows.Forms.Label lblFieldsKey1;
		private System.Windows.Forms.Panel pnlIncludeImages;
		private System.Windows.Forms.PictureBox picIncludeImages;
		private System.Windows.Forms.Label lblIncludeImages;
		private System.Windows.Forms.Label lblIncludeImagesSubtitle;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox txtExportFile;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.FolderBrowserDialog selectImageFolder;
		private System.Windows.Forms.Panel pnlDefaults;
		private System.Windows.Forms.PictureBox picDefault;
		private System.Windows.Forms.Label lblDefault;
		private System.Windows.Forms.PictureBox picDefaultProject;
		private System.Windows.Forms.Label lblDefaultProject;
		private System.Windows.Forms.Label lblIncludeRootsSubtitle;
		private System.Windows.Forms.PictureBox picIncludeRoots;
		private System.Windows.Forms.Label lblIncludeRoots;
		private System.Windows.Forms.Button btnDone;
		private System.Windows.Forms.Label lblDefaultSubtitle;
		private System.Windows.Forms.Label lblDefaultProjectSubtitle;
		private System.Windows.Forms.Panel pnlExporting;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblExportStatus;
		private System.Windows.Forms.Label lblExportStatusTitle;
		private System.Windows.Forms.SaveFileDialog browseDialog;


		/// <summary>
		/// Fills the full column lists before building the field tree, which reads them. It
		/// proposes a file name in the default folder made of the current scan's experiment name,
		/// an underscore and the current time as year_month_day_hour_minute_second.
		/// </summary>
		public ExportData() {
			InitializeComponent();

			this.tubeFields = new string[10] { "Tube ID", "Tube Ordinal", "Root Count", "Total Root Length", "Total Root Volume ^3", "Total Root Area ^2", "Average Root Diameter", "Average Root Length", "Average Root Area ^2", "Average Root Volume ^3" };
			this.windowFields = new string[12] { "Tube ID", "Tube Ordinal", "Window Ordinal", "Depth", "Root Count", "Total Root Length", "Total Root Volume ^3", "Total Root Area ^2", "Average Root Diameter", "Average Root Length", "Average Root Area ^2", "Average Root Volume ^3" };
			this.sessionFields = new string[17] { "Tube ID", "Tube Ordinal", "Window Ordinal", "Session ID", "Session Ordinal", "Date & Time", "Physical Size", "Image Size", "Root Count", "Total Root Length", "Total Root Volume ^3", "Total Root Area ^2", "Average Root Diameter", "Average Root Length", "Average Root Area ^2", "Average Root Volume ^3", "Estimated Root Area" };
			this.rootFields = new string[20] { "Tube ID", "Tube Ordinal", "Window Ordinal", "Session ID", "Session Ordinal", "Session Date", "Parent Root ID", "Root ID", "Root Ordinal", "Root Alias", "Status", "Length", "Average Diameter", "Area ^2", "Volume ^3", "Root Angle", "Branching Angle", "Branch Count", "Start Tip Angle", "End Tip Angle" };
			this.pointFields = new string[10] { "Tube ID", "Tube Ordinal", "Window Ordinal", "Session ID", "Session Ordinal", "Session Date", "Root ID", "Location", "Point Ordinal", "Diameter" };

			string experiment = AppEnvironment.CurrentProject.CurrentScan.Experiment;
			// An empty experiment name becomes Untitled, so the file name never starts with an
			// underscore.
			if(experiment.Length == 0) {
				experiment = "Untitled";
			}
			txtExportFile.Text = AppEnvironment.GetDefaultFolder() + experiment + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".csv";

			// The data panel is the only page visible at start, so fixHeader sets its titles.
			fixHeader();
			buildDataTreeView();
			tvData.ExpandAll();
			// Selecting the first node relies on the project having at least one tube.
			tvData.SelectedNode = tvData.Nodes[0];

			buildFieldsTreeView();
			tvFields.ExpandAll();
			tvFields.SelectedNode = tvFields.Nodes[0];
		}

		/// <summary>
		/// Cancel closes the form without exporting; the button's DialogResult is Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// Switches to the progress panel and runs the whole export on the UI thread. The buttons
		/// are disabled first so that no click can move the wizard or start a second export while
		/// it runs.
		/// </summary>
		private void btnDone_Click(object sender, EventArgs e) {
			pnlData.Visible = false;
			pnlFields.Visible = false;
			pnlIncludeImages.Visible = false;
			pnlExporting.Visible = true;
			fixHeader();

			btnBack.Enabled = false;
			btnNext.Enabled = false;
			btnDone.Enabled = false;
			btnCancel.Enabled = false;

			// Refresh and the DoEvents calls paint the progress panel before the long synchronous
			// export. The message loop only runs again when BuildExportData pumps it.
			Refresh();

			Application.DoEvents();
			Application.DoEvents();
			Application.DoEvents();

			BuildExportData();
		}

		/// <summary>
		/// Each branch hides the visible page and shows the one before it, testing pages in wizard
		/// order.
		/// </summary>
		private void btnBack_Click(object sender, EventArgs e) {
			if(pnlData.Visible) {
				pnlData.Visible = false;
				pnlKey.Visible = true;
			} else if(pnlFields.Visible) {
				// The data page is the first page, so Back is disabled again on reaching it.
				btnBack.Enabled = false;
				pnlFields.Visible = false;
				pnlData.Visible = true;
			} else if(pnlIncludeImages.Visible) {
				pnlIncludeImages.Visible = false;
				pnlFields.Visible = true;
			} else if(pnlDefaults.Visible) {
				pnlDefaults.Visible = false;
				pnlIncludeImages.Visible = true;
			}
			fixHeader();
		}

		/// <summary>
		/// Steps forward one page. From the file page, Next starts the export through
		/// btnDone_Click, which closes the form when it finishes.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e) {
			btnBack.Enabled = true;
			if(pnlData.Visible) {
				pnlData.Visible = false;
				pnlFields.Visible = true;
			} else if(pnlFields.Visible) {
				pnlFields.Visible = false;
				txtExportFile.SelectionStart = txtExportFile.Text.Length;
				pnlIncludeImages.Visible = true;
			} else if(pnlIncludeImages.Visible) {
				pnlIncludeImages.Visible = false;
				btnDone_Click(sender, e);
				pnlDefaults.Visible = true;
			}
			fixHeader();
		}

		/// <summary>
		/// Sets the heading text from whichever panel is visible, testing in wizard order, so it
		/// must run after every visibility change.
		/// </summary>
		private void fixHeader() {
			if(pnlData.Visible) {
				lblTitle.Text = "Select the data to export";
				lblSubTitle.Text = "By default all data will be exported.  Use the treeview below to exclude any unwanted data.";
			} else if(pnlFields.Visible) {
				lblTitle.Text = "Select the fields to export";
				lblSubTitle.Text = "By default all fields will be exported.  Use the treeview below to exclude any unwanted fields.";
			} else if(pnlIncludeImages.Visible) {
				lblTitle.Text = "Select the file to store data";
				lblSubTitle.Text = "Click the Browse to visually select the file to use.";
			} else if(pnlDefaults.Visible) {
				lblTitle.Text = "Save these settings as default options?";
				lblSubTitle.Text = "Saving your preferences as defaults now can save a lot of time in the future.";
			} else if(pnlExporting.Visible) {
				lblTitle.Text = "Export In Progress";
				lblSubTitle.Text = "You may minimize this app and multi-task while exporting.";
			}
		}

		#region Data TreeView

		/// <summary>
		/// Copies the checkbox image to the selected image, so a selected node keeps showing its
		/// own state instead of the tree's default selected image.
		/// </summary>
		private void tvData_BeforeSelect(object sender, TreeViewCancelEventArgs e) {
			e.Node.SelectedImageIndex = e.Node.ImageIndex;
		}

		/// <summary>
		/// Toggles a node only when the click lands in the band just left of the node text, where
		/// the checkbox image is drawn. Example: a session node two levels down has parentCount 2
		/// and imgLeft 90, so a click counts when X is above 90 and below Bounds.X plus 90.
		/// </summary>
		private void tvData_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
			int parentCount = this.ParentCount(e.Node, 0);
			int imgLeft = 30;
			imgLeft = imgLeft * (parentCount + 1);

			if(e.Location.X > imgLeft && e.Location.X < e.Node.Bounds.X + imgLeft) {
				Program.clickEffect.Play();
				// A checked node becomes unchecked, and an unchecked or partial node becomes
				// checked. The new state then spreads down to all descendants and up through the
				// ancestors.
				if(e.Node.ImageIndex == 1) {
					e.Node.ImageIndex = 0;
					fixNodes(e.Node, false);
					fixParents(e.Node.Parent, false);
				} else {
					e.Node.ImageIndex = 1;
					fixNodes(e.Node, true);
					fixParents(e.Node.Parent, true);
				}

				// Clearing the selection first means reselecting raises BeforeSelect even for the
				// node already selected, so the selected image follows the new state.
				this.tvData.SelectedNode = null;
				this.tvData.SelectedNode = e.Node;
			}
		}

		/// <summary>
		/// Builds one node per tube, window and session. Each Tag holds a 1-based number that
		/// BuildExportData later uses to find the tube and scan, and a node starts checked when its
		/// session has an image.
		/// </summary>
		private void buildDataTreeView() {
			this.tvData.Nodes.Clear();

			int tubeOrd = 0;
			foreach(Tube tube in AppEnvironment.CurrentProject.Tubes) {

				TreeNode nTube = new TreeNode();
				nTube.ImageIndex = 0;
				nTube.Text = "Tube " + (tubeOrd + 1);
				nTube.Tag = tubeOrd + 1;
				nTube.NodeFont = new Font("Segoe UI", 14.25F * Program.scaleFactor, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

				int windowOrd = 0;
				for(int i = 0; i < tube.GetWindows().Length; i++) {
					TreeNode nWindow = new TreeNode();
					nWindow.ImageIndex = 0;
					// Windows are labelled and tagged with their window number plus one, not their
					// position in the list, so gaps in window numbers show as gaps.
					nWindow.Text = "Window " + (tube.GetWindows()[i] + 1);
					nWindow.Tag = tube.GetWindows()[i] + 1;

					Scan[] tmpScans = tube.GetScans(tube.GetWindows()[i]);

					foreach(Scan session in tmpScans) {
						TreeNode nScan = new TreeNode();
						nScan.ImageIndex = 0;
						nScan.Text = (session.ScanNumber + 1).ToString();
						nScan.Tag = session.ScanNumber + 1;

						// A session with an image checks itself, its window and its tube. A
						// session without one stays unchecked and, if the tube is already checked,
						// marks the tube and window partial. Sessions are handled in order, so a
						// later session with an image sets both back to checked.
						if(Scan.HasImage(session, AppEnvironment.CurrentProject.Filename)) {
							nTube.ImageIndex = 1;
							nWindow.ImageIndex = 1;
							nScan.ImageIndex = 1;
						} else {
							if(nTube.ImageIndex == 1) {
								nTube.ImageIndex = 2;
								nWindow.ImageIndex = 2;
							}
						}

						nWindow.Nodes.Add(nScan);
					}

					nTube.Nodes.Add(nWindow);
					windowOrd++;
				}

				this.tvData.Nodes.Add(nTube);
				tubeOrd++;
			}
		}
		#endregion

		/// <summary>
		/// Opens the save dialog in the default folder with the current path filled in; only an OK
		/// result replaces the text box.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e) {
			browseDialog.InitialDirectory = AppEnvironment.GetDefaultFolder();
			browseDialog.FileName = txtExportFile.Text;
			if(browseDialog.ShowDialog() == DialogResult.OK) {
				txtExportFile.Text = browseDialog.FileName;
			}
		}

		private void picIncludeImages_Click(object sender, EventArgs e) {
			toggleCheckBoxImage(sender);
		}

		/// <summary>
		/// Clicking the label toggles the same picture box as clicking the box itself.
		/// </summary>
		private void lblIncludeImages_Click(object sender, EventArgs e) {
			this.picIncludeImages_Click((object)picIncludeImages, (EventArgs)e);
		}

		#region Fields TreeView

		/// <summary>
		/// Uses the same hit test and toggle as tvData_NodeMouseClick, on the field tree.
		/// </summary>
		private void tvFields_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
			int parentCount = this.ParentCount(e.Node, 0);
			int imgLeft = 30;
			imgLeft = imgLeft * (parentCount + 1);

			if(e.Location.X > imgLeft && e.Location.X < e.Node.Bounds.X + imgLeft) {

				Program.clickEffect.Play();
				if(e.Node.ImageIndex == 1) {
					e.Node.ImageIndex = 0;
					fixNodes(e.Node, false);
					fixParents(e.Node.Parent, false);
				} else {
					e.Node.ImageIndex = 1;
					fixNodes(e.Node, true);
					fixParents(e.Node.Parent, true);
				}

				this.tvFields.SelectedNode = null;
				this.tvFields.SelectedNode = e.Node;
			}
		}

		/// <summary>
		/// Keeps the selected image equal to the node's checkbox image, as for the data tree.
		/// </summary>
		private void tvFields_BeforeSelect(object sender, TreeViewCancelEventArgs e) {
			e.Node.SelectedImageIndex = e.Node.ImageIndex;
		}

		/// <summary>
		/// Builds the field tree nested as tube, window, session, root and point fields, with each
		/// group holding its columns followed by the next group. A column starts checked (image 1,
		/// Tag Checked) only when its name is in the matching default list. Every group node starts
		/// partial except the point group, which is unchecked while its default list is empty.
		/// </summary>
		private void buildFieldsTreeView() {
			// This is false, so the skip tests below never remove a column.
			bool loadMinimalFields = false;

			#region Build Nodes
			nPointFields = new TreeNode("Point Fields");
			foreach(string field in pointFields) {
				if(Array.IndexOf(pointFields, field) <= 7 && loadMinimalFields) continue;
				TreeNode node = nPointFields.Nodes.Add(field);
				if(Array.IndexOf(defaultPointFields, field) == -1) {
					node.ImageIndex = 0;
				} else {
					node.ImageIndex = 1;
					node.Tag = "Checked";
				}
			}
			// Only the point group looks at its default list; a non-empty list makes it partial.
			if(defaultPointFields.Count() > 0) {
				nPointFields.ImageIndex = 2;
			} else {
				nPointFields.ImageIndex = 0;
			}

			nRootFields = new TreeNode("Root Fields");
			foreach(string field in rootFields) {
				if(Array.IndexOf(rootFields, field) <= 7 && loadMinimalFields) continue;
				TreeNode node = nRootFields.Nodes.Add(field);
				if(Array.IndexOf(defaultRootFields, field) == -1) {
					node.ImageIndex = 0;
				} else {
					node.ImageIndex = 1;
					node.Tag = "Checked";
				}
			}
			nRootFields.Nodes.Add(nPointFields);
			nRootFields.ImageIndex = 2;

			nSessionFields = new TreeNode("Session Fields");
			foreach(string field in sessionFields) {
				if(Array.IndexOf(sessionFields, field) <= 4 && loadMinimalFields) continue;
				TreeNode node = nSessionFields.Nodes.Add(field);
				if(Array.IndexOf(defaultSessionFields, field) == -1) {
					node.ImageIndex = 0;
				} else {
					node.ImageIndex = 1;
					node.Tag = "Checked";
				}
			}
			nSessionFields.Nodes.Add(nRootFields);
			nSessionFields.ImageIndex = 2;

			nWindowFields = new TreeNode("Window Fields");
			foreach(string field in windowFields) {
				if(Array.IndexOf(windowFields, field) <= 1 && loadMinimalFields) continue;
				TreeNode node = nWindowFields.Nodes.Add(field);
				if(Array.IndexOf(defaultWindowFields, field) == -1) {
					node.ImageIndex = 0;
				} else {
					node.ImageIndex = 1;
					node.Tag = "Checked";
				}
			}
			nWindowFields.Nodes.Add(nSessionFields);
			nWindowFields.ImageIndex = 2;

			nTubeFields = new TreeNode("Tube Fields");
			foreach(string field in tubeFields) {
				TreeNode node = nTubeFields.Nodes.Add(field);
				if(Array.IndexOf(defaultTubeFields, field) == -1) {
					node.ImageIndex = 0;
				} else {
					node.ImageIndex = 1;
					node.Tag = "Checked";
				}
			}
			nTubeFields.Nodes.Add(nWindowFields);
			nTubeFields.ImageIndex = 2;

			tvFields.Nodes.Clear();
			// Only the tube group is added at top level; every other group hangs beneath it.
			tvFields.Nodes.AddRange(new TreeNode[] { nTubeFields });
			#endregion
		}
		#endregion

		private void picDefaultProject_Click(object sender, EventArgs e) {
			toggleCheckBoxImage(sender);
		}

		private void picDefault_Click(object sender, EventArgs e) {
			toggleCheckBoxImage(sender);
		}

		/// <summary>
		/// Clicking the label toggles the picture box beside it.
		/// </summary>
		private void lblDefaultProject_Click(object sender, EventArgs e) {
			toggleCheckBoxImage(picDefaultProject);
		}

		/// <summary>
		/// Clicking the label toggles the picture box beside it.
		/// </summary>
		private void lblDefault_Click(object sender, EventArgs e) {
			toggleCheckBoxImage(picDefault);
		}

		#region Utility
		/// <summary>
		/// Sets a node and all its descendants to one image index, depth first.
		/// </summary>
		public void changeNodeImageIndex(TreeNode aNode, int aIndex) {
			aNode.ImageIndex = aIndex;
			foreach(TreeNode child in aNode.Nodes) {
				this.changeNodeImageIndex(child, aIndex);
			}
		}

		/// <summary>
		/// Counts a node's ancestors by walking up Parent to the top. A top-level node gives 0, and
		/// a window node under a tube gives 1.
		/// </summary>
		public int ParentCount(TreeNode aNode, int aLastCount) {
			int count = aLastCount;
			if(aNode.Parent != null) {
				count++;
				return this.ParentCount(aNode.Parent, count);
			} else {
				return count;
			}
		}

		/// <summary>
		/// Toggles the image of the "checkbox".  To be used on pictureboxes pretending to be checkboxes.
		/// </summary>
		/// <param name="sender">PictureBox to be toggled.</param>
		private void toggleCheckBoxImage(object sender) {
			Program.clickEffect.Play();
			PictureBox pic = (PictureBox)sender;
			// The Tag holds the state, with null meaning unchecked and any other value checked;
			// the image follows the Tag.
			if(pic.Tag == null) {
				pic.Image = Properties.Resources.checkbox_checked;
				pic.Tag = "Checked";
			} else {
				pic.Image = Properties.Resources.checkbox_unchecked;
				pic.Tag = null;
			}
			pic.Invalidate();
		}

		/// <summary>
		/// Toggles state of all children nodes of provided node.
		/// </summary>
		/// <param name="aNode">Node to operate on (usually the parent of the node you clicked).</param>
		/// <param name="aState">State of the node when clicked (true if checked, false if unchecked)</param>
		private void fixNodes(TreeNode aNode, bool aState) {
			// Every descendant takes the clicked state, so a partial child also becomes fully
			// checked or unchecked.
			if(aNode.Nodes.Count > 0) {
				foreach(TreeNode child in aNode.Nodes) {
					if(aState) {
						child.ImageIndex = 1;
					} else {
						child.ImageIndex = 0;
					}
					this.fixNodes(child, aState);
				}
			}
		}

		/// <summary>
		/// Iterates recursively up the tree starting at the aNode argument and sets each parent node image index to checked, unchecked or partial depending on the state of it's children.
		/// </summary>
		/// <param name="aNode">Node to operate on (usually the parent of the node you clicked).</param>
		/// <param name="aState">State of the node when clicked (true if checked, false if unchecked)</param>
		private void fixParents(TreeNode aNode, bool aState) {
			// With no checked descendant the node becomes unchecked; otherwise it is partial
			// unless every descendant matches the clicked state. Example: after one of three
			// sessions under a window is unchecked, the window still has checked sessions but not
			// all are unchecked, so it becomes 2. The tube above is judged the same way.
			if(aNode != null) {
				if(this.isParentEmpty(aNode)) {
					aNode.ImageIndex = 0;
				} else if(!this.isParentPerfect(aNode, aState)) {
					aNode.ImageIndex = 2;
				} else {
					aNode.ImageIndex = 1;
				}
				this.fixParents(aNode.Parent, aState);
			}
		}

		/// <summary>
		/// Checks if a node and its children are all checked or unchecked.
		/// </summary>
		/// <param name="aNode">The node and its children to be checked.</param>
		/// <param name="aState">State to check.</param>
		private bool isParentPerfect(TreeNode aNode, bool aState) {
			// Every descendant is examined, not only direct children, and a partial (2) node fails
			// the test in either state.
			if(aNode.Nodes.Count > 0) {
				foreach(TreeNode child in aNode.Nodes) {
					if(aState) {
						if(child.ImageIndex != 1) return false;
					} else {
						if(child.ImageIndex != 0) return false;
					}
					if(!this.isParentPerfect(child, aState)) return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if a node tree is empty (i.e. no descendants are checked).
		/// </summary>
		private bool isParentEmpty(TreeNode aNode) {
			// A partial node does not count as checked by itself; the search continues into its
			// children.
			if(aNode.Nodes.Count > 0) {
				foreach(TreeNode child in aNode.Nodes) {
					if(child.ImageIndex == 1) return false;
					if(!this.isParentEmpty(child)) return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Iterates the TreeviewNodeCollection argument and if the respective node is checked will add it's index argument to aList.
		/// </summary>
		/// <param name="aList">List to append checked field id's.</param>
		/// <param name="aNodes">Nodes to check for selection.</param>
		/// <param name="aFields">List that the node index refers to.</param>
		private void fixExcludedFieldsList(List<int> aList, TreeNodeCollection aNodes, string[] aFields) {
			// Indices are found by matching node text against aFields, so a nested group node is
			// skipped because its text is not in the list. The order follows the tree, which
			// follows aFields.
			aList.Clear();
			for(int i = 0; i < aNodes.Count; i++) {
				if(aNodes[i].ImageIndex == 1) {
					if(Array.IndexOf(aFields, aNodes[i].Text) > -1) {
						aList.Add(Array.IndexOf(aFields, aNodes[i].Text));
					}
				}
			}
		}

		/// <summary>
		/// Adds to pointCount the points of each root and, recursively, of its child roots.
		/// </summary>
		private void TotalPoints(List<Root> aRoots) {
			foreach(Root root in aRoots) {
				if(root.Points.Count > 0) {
					this.pointCount += root.Points.Count;
				}
				if(root.Roots.Count > 0) {
					this.TotalPoints(root.Roots);
				}
			}
		}

		/// <summary>
		/// Makes passes over the selected data tree: count points for the progress bar, build all
		/// rows and totals, and save session images if asked. It then picks columns, writes the
		/// CSV, reloads the scan that was current before and closes the form with OK. A node counts
		/// as selected when its image is not 0, so partial tubes and windows are entered and their
		/// unchecked sessions skipped.
		/// </summary>
		private void BuildExportData() {
			// Store current scan number in order to reset it later.
			int currentScan = AppEnvironment.CurrentProject.CurrentScan.ScanNumber;
			// Saved so that the scans loaded during the image pass can be swapped back at the end.
			int currentWindow = AppEnvironment.CurrentProject.CurrentScan.WindowNumber;
			int currentTube = AppEnvironment.CurrentProject.CurrentTube.TubeNumber;
			List<string> imagesExported = new List<string>();

			//Empty out field data contained in instance variables.
			this.exportedTubes = new List<string[]>();
			this.exportedWindows = new List<string[]>();
			this.exportedSessions = new List<string[]>();
			this.exportedRoots = new List<string[]>();
			this.exportedPoints = new List<string[]>();

			lblExportStatusTitle.Text = "Exporting data...";
			lblExportStatusTitle.Invalidate();

			#region Progress Gauge
			// 
			// Set those variables so that we can work out the progress level.
			// 
			int imageCount = 0;
			this.pointCount = 0;
			foreach(TreeNode nTube in this.tvData.Nodes) {
				if(nTube.ImageIndex != 0) {
					foreach(TreeNode nWindow in nTube.Nodes) {
						if(nWindow.ImageIndex != 0) {
							foreach(TreeNode nSession in nWindow.Nodes) {
								if(nSession.ImageIndex != 0) {
									// Tags are 1-based, hence the minus one. GetScan takes the
									// tube, scan and window numbers in that order.
									Scan session = AppEnvironment.CurrentProject.GetScan((int)nTube.Tag - 1, (int)nSession.Tag - 1, (int)nWindow.Tag - 1);
									if(session != null) {
										this.TotalPoints(session.Roots);
									}
									// Every selected session counts toward imageCount, whether or
									// not it has an image, so the image pass advances once per
									// session.
									imageCount++;
								}
							}
						}
					}
				}
			}

			this.pointCountDone = 0;
			// When no selected session has points, the maximum is 0.
			progressBar1.Maximum = this.pointCount;
			#endregion
			int tubeOrd = 0;
			foreach(TreeNode nTube in this.tvData.Nodes) {
				if(nTube.ImageIndex != 0) {
					tubeOrd++;
					// Tubes is indexed by position, matching how buildDataTreeView numbered the
					// tube nodes.
					Tube tube = AppEnvironment.CurrentProject.Tubes[(int)nTube.Tag - 1];
					this.tubeRootCount = 0;
					this.tubeTotalRootLength = 0;
					this.tubeTotalRootVolume = 0;
					this.tubeTotalRootArea = 0;
					this.tubeAvgRootDiameter = 0;
					this.tubeAvgRootLength = 0;
					this.tubeAvgRootArea = 0;
					this.tubeAvgRootVolume = 0;

					// These give each window's depth range in millimetres: before each window, the
					// previous window's height is added. With windows 30 and 40 tall, the ranges
					// are 0 - 30 and 30 - 70. The height comes from the last selected session with
					// a scan in the window, and a skipped window still adds the previous height.
					float pixelOffset = 0;
					float pixelHeight = 0;
					foreach(TreeNode nWindow in nTube.Nodes) {
						pixelOffset += pixelHeight;
						if(nWindow.ImageIndex != 0) {
							this.windowRootCount = 0;
							this.windowTotalRootLength = 0;
							this.windowTotalRootVolume = 0;
							this.windowTotalRootArea = 0;
							this.windowAvgRootDiameter = 0;
							this.windowAvgRootLength = 0;
							this.windowAvgRootArea = 0;
							this.windowAvgRootVolume = 0;

							foreach(TreeNode nSession in nWindow.Nodes) {
								if(nSession.ImageIndex != 0) {
									// The scan may be null. Then no session row is written, but
									// the window row still is.
									Scan session = AppEnvironment.CurrentProject.GetScan(tube.TubeNumber, (int)nSession.Tag - 1, (int)nWindow.Tag - 1);
									int sessionRootCount = 0;
									this.sessionTotalRootLength = 0;
									this.sessionTotalRootVolume = 0;
									this.sessionTotalRootArea = 0;
									this.sessionAvgRootDiameter = 0;
									this.sessionAvgRootLength = 0;
									this.sessionAvgRootArea = 0;
									this.sessionAvgRootVolume = 0;

									// size is the cropped physical size in millimetres. imageSize
									// is that size converted to pixels with the scan's DPI, and
									// stays 0 by 0 when the scan has no image file.
									SizeF size = new Size(0, 0);
									Size imageSize = new Size(0, 0);
									int rootTotals = 0;
									if(session != null) {
										size = session.ActualCroppedImagePhysicalSizeInMM;
										pixelHeight = size.Height;
										if(Scan.HasImage(session, AppEnvironment.CurrentProject.Filename)) {
											imageSize = new Size((int)GraphicsUtil.MMToPixels(session.ActualCroppedImagePhysicalSizeInMM.Width, session.DPI.Width), (int)GraphicsUtil.MMToPixels(session.ActualCroppedImagePhysicalSizeInMM.Height, session.DPI.Height));
										}
										if(session.Roots.Count > 0) {
											// ExportRoots returns the number of roots with points
											// in the whole tree, children included, and adds to
											// the session, window and tube totals as it goes.
											rootTotals = this.ExportRoots(tube, (int)nTube.Tag, (int)nWindow.Tag, session, (int)nSession.Tag, session.Roots);
										}

										// Averages divide the sums by the root count. With no
										// roots, rootTotals is 0 and 0f/0 gives NaN, which
										// ExportFieldsAndData writes as 0.
										this.sessionAvgRootDiameter = this.sessionAvgRootDiameter / rootTotals;
										this.sessionAvgRootLength = this.sessionTotalRootLength / rootTotals;
										this.sessionAvgRootArea = this.sessionTotalRootArea / rootTotals;
										this.sessionAvgRootVolume = this.sessionTotalRootVolume / rootTotals;
										sessionRootCount = rootTotals;

										// Values follow sessionFields order. Physical size is
										// written as width,height and image size as height,width
										// with a px suffix. The surrounding quotes keep the inner
										// comma inside one CSV cell. Estimated root area is the
										// soil-root ratio times 100.
										this.exportedSessions.Add(new string[17] { tube.ID.ToString("n"), string.Format("{0}", nTube.Tag), string.Format("{0}", nWindow.Tag), session.ID.ToString("n"), string.Format("{0}", nSession.Tag), session.Created.ToString(), "\"" + size.Width + "," + size.Height + "\"", "\"" + imageSize.Height + "," + imageSize.Width + "px" + "\"", sessionRootCount.ToString(), this.sessionTotalRootLength.ToString(), this.sessionTotalRootVolume.ToString(), this.sessionTotalRootArea.ToString(), this.sessionAvgRootDiameter.ToString(), this.sessionAvgRootLength.ToString(), this.sessionAvgRootArea.ToString(), this.sessionAvgRootVolume.ToString(), (session.SoilRootRatio * 100f).ToString() });
									}
								}
							}

							// Averages cover all roots of the window regardless of session. Roots
							// of diameter 1 and 3 in one session and 2 in another give 6 / 3 = 2.
							this.windowAvgRootDiameter = this.windowAvgRootDiameter / this.windowRootCount;
							this.windowAvgRootLength = this.windowTotalRootLength / this.windowRootCount;
							this.windowAvgRootArea = this.windowTotalRootArea / this.windowRootCount;
							this.windowAvgRootVolume = this.windowTotalRootVolume / this.windowRootCount;
							// Depth is written as the offset, a spaced dash, then offset plus
							// height, for example 30 - 70.
							this.exportedWindows.Add(new string[12] { tube.ID.ToString("n"), string.Format("{0}", nTube.Tag), string.Format("{0}", nWindow.Tag), pixelOffset.ToString() + " - " + (pixelOffset + pixelHeight), this.windowRootCount.ToString(), this.windowTotalRootLength.ToString(), this.windowTotalRootVolume.ToString(), this.windowTotalRootArea.ToString(), this.windowAvgRootDiameter.ToString(), this.windowAvgRootLength.ToString(), this.windowAvgRootArea.ToString(), this.windowAvgRootVolume.ToString() });
						}
					}

					// Tube averages divide the tube sums by the tube root count, with the same NaN
					// result for a tube without roots.
					this.tubeAvgRootDiameter = this.tubeAvgRootDiameter / this.tubeRootCount;
					this.tubeAvgRootLength = this.tubeTotalRootLength / this.tubeRootCount;
					this.tubeAvgRootArea = this.tubeTotalRootArea / this.tubeRootCount;
					this.tubeAvgRootVolume = this.tubeTotalRootVolume / this.tubeRootCount;
					this.exportedTubes.Add(new string[10] { tube.ID.ToString("n"), string.Format("{0}", nTube.Tag), this.tubeRootCount.ToString(), this.tubeTotalRootLength.ToString(), this.tubeTotalRootVolume.ToString(), this.tubeTotalRootArea.ToString(), this.tubeAvgRootDiameter.ToString(), this.tubeAvgRootLength.ToString(), this.tubeAvgRootArea.ToString(), this.tubeAvgRootVolume.ToString() });
				}
			}

			#region Export Session Images
			// The Tag is non-null only when the Include images box is ticked.
			if(picIncludeImages.Tag != null) {
				lblExportStatusTitle.Text = "Exporting images...";
				lblExportStatusTitle.Invalidate();

				progressBar1.Maximum = imageCount;
				int i = 0;
				foreach(TreeNode nTube in this.tvData.Nodes) {
					if(nTube.ImageIndex != 0) {
						Tube tube = AppEnvironment.CurrentProject.Tubes[(int)nTube.Tag - 1];
						foreach(TreeNode nWindow in nTube.Nodes) {
							if(nWindow.ImageIndex != 0) {
								foreach(TreeNode nSession in nWindow.Nodes) {
									if(nSession.ImageIndex != 0) {
										Scan session = null;
										// The scan is found by searching tube.Scans for a matching
										// scan and window number. If none matches, session stays
										// null and is passed to HasImage as it is.
										foreach(Scan ses in tube.Scans) {
											if(ses.ScanNumber == (int)nSession.Tag - 1 && ses.WindowNumber == (int)nWindow.Tag - 1) {
												session = ses;
												break;
											}
										}

										if(Scan.HasImage(session, AppEnvironment.CurrentProject.Filename)) {
											string user = session.User;
											if(user == null || user.Length == 0) {
												user = "Unknown";
											}
											string project = session.Experiment;
											if(project == null || project.Length == 0) {
												project = "Untitled";
											}

											// Images go into the data file's folder, which is
											// created if missing.
											if(!Directory.Exists(Path.GetDirectoryName(txtExportFile.Text))) {
												Directory.CreateDirectory(Path.GetDirectoryName(txtExportFile.Text));
											}
											// File names join the project, T and L with 3-digit
											// tube and window numbers, the creation time, the
											// 3-digit scan number and the user, for example
											// Untitled_T001_L002_<time>_003_Unknown.png. The hour
											// in the time uses the 12-hour hh field.
											string exportPath = Path.GetDirectoryName(txtExportFile.Text);

											// Exported file names will always conform to ICAP naming convention
											string exportFileName = Path.Combine(exportPath, project + "_T" + ((tube.TubeNumber + 1).ToString("000")) + "_L" + ((session.WindowNumber + 1).ToString("000")) + "_" + session.Created.ToString("yyyy.MM.dd_hhmmss") + "_" + (session.ScanNumber + 1).ToString("000") + "_" + user + ".png");

											// LoadScan changes the project's current scan so that
											// AdjustedImage is filled. The scan saved at the top
											// is restored after all passes.
											AppEnvironment.CurrentProject.LoadScan(tube.TubeNumber, session.WindowNumber, session.ScanNumber);
											if(session != null && session.AdjustedImage != null) {
												session.AdjustedImage.Save(exportFileName, System.Drawing.Imaging.ImageFormat.Png);
												imagesExported.Add(Path.GetFileName(exportFileName));
											}
										}

										// Progress advances for every selected session, even when
										// no image is saved.
										i++;
										lblExportStatus.Text = string.Format("Exporting image {0} of {1}", i, imageCount);
										lblExportStatus.Invalidate();
										progressBar1.Value = i;
										progressBar1.Invalidate();

										Application.DoEvents();
										// The short sleep after pumping messages lets the form
										// repaint between images, at a cost of 50 ms per session.
										Thread.Sleep(50);
									}
								}
							}
						}
					}
				}
			}
			#endregion
			#region Export fields and data
			// Collects the checked columns of each level from the field tree, in the order of the
			// full lists.
			List<int> usrTubeFields = new List<int>();
			List<int> usrWindowFields = new List<int>();
			List<int> usrSessionFields = new List<int>();
			List<int> usrRootFields = new List<int>();
			List<int> usrPointFields = new List<int>();

			fixExcludedFieldsList(usrPointFields, this.nPointFields.Nodes, this.pointFields);
			fixExcludedFieldsList(usrRootFields, this.nRootFields.Nodes, this.rootFields);
			fixExcludedFieldsList(usrSessionFields, this.nSessionFields.Nodes, this.sessionFields);
			fixExcludedFieldsList(usrWindowFields, this.nWindowFields.Nodes, this.windowFields);
			fixExcludedFieldsList(usrTubeFields, this.nTubeFields.Nodes, this.tubeFields);

			// A level with no checked column gets a result whose Fields and Data are null, and
			// that table is left out of the file.
			ExportFieldsAndDataResult tubeResults = this.ExportFieldsAndData(usrTubeFields, this.tubeFields, this.exportedTubes);
			ExportFieldsAndDataResult windowResults = this.ExportFieldsAndData(usrWindowFields, this.windowFields, this.exportedWindows);
			ExportFieldsAndDataResult sessionResults = this.ExportFieldsAndData(usrSessionFields, this.sessionFields, this.exportedSessions);
			ExportFieldsAndDataResult rootResults = this.ExportFieldsAndData(usrRootFields, this.rootFields, this.exportedRoots);
			ExportFieldsAndDataResult pointResults = this.ExportFieldsAndData(usrPointFields, this.pointFields, this.exportedPoints);

			// The writer replaces any existing file at the path. The file opens with a header
			// block: a line of asterisks, a license line, asterisks again, then the creation time,
			// product name and assembly version.
			StreamWriter writer = new StreamWriter(txtExportFile.Text);
			var aboutDialog = new RootSnap.UI.About();
			writer.WriteLine("*,*,*,*,*,*,*,*,*,*,*,*,*,*,*");
			if(Properties.Settings.Default.Licensed) {
				writer.WriteLine("License Key: {0}", Properties.Settings.Default.LicenseKey.ToString("n"));
			} else {
				writer.WriteLine("Unlicensed Copy of RootSNAP!  Visit www.vendor.example or click Help and About from within RootSNAP! for more details.");
			}
			writer.WriteLine("*,*,*,*,*,*,*,*,*,*,*,*,*,*,*");
			writer.WriteLine("Date Created, Software Name, Software Version");
			writer.WriteLine(DateTime.Now.ToString() + "," + aboutDialog.ProductName + "," + AppUtil.AssemblyVersion);
			// Each table is followed by two blank lines whether or not it was written, so skipped
			// tables leave extra blank lines.
			writer.Write("\r\n\r\n");

			// Cells are joined with commas and not quoted here; only cells built with their own
			// quotes, such as sizes, locations and root aliases, can hold a comma.
			if(tubeResults.Fields != null) {
				writer.WriteLine(String.Join(",", tubeResults.Fields));
				foreach(string[] row in tubeResults.Data) {
					writer.WriteLine(String.Join(",", row));
				}
			}
			writer.Write("\r\n\r\n");

			if(windowResults.Fields != null) {
				writer.WriteLine(String.Join(",", windowResults.Fields));
				foreach(string[] row in windowResults.Data) {
					writer.WriteLine(String.Join(",", row));
				}
			}
			writer.Write("\r\n\r\n");

			if(sessionResults.Fields != null) {
				writer.WriteLine(String.Join(",", sessionResults.Fields));
				foreach(string[] row in sessionResults.Data) {
					writer.WriteLine(String.Join(",", row));
				}
			}
			writer.Write("\r\n\r\n");

			if(rootResults.Fields != null) {
				writer.WriteLine(String.Join(",", rootResults.Fields));
				foreach(string[] row in rootResults.Data) {
					writer.WriteLine(String.Join(",", row));
				}
			}
			writer.Write("\r\n\r\n");

			// Fields is null when no field of a table is checked, which is the default for points
			// while defaultPointFields is empty. The table is then left out, but the blank lines
			// still follow.
			if(pointResults.Fields != null) {
				writer.WriteLine(String.Join(",", pointResults.Fields));
				foreach(string[] row in pointResults.Data) {
					writer.WriteLine(String.Join(",", row));
				}
			}
			writer.Write("\r\n\r\n\r\n");

			// Closing notes are quoted so each stays in a single cell.
			writer.WriteLine("\"Notes:\"");
			writer.WriteLine("\"1. Project, Tube and Window totals refelect the current totals for the latest session.\"");
			writer.WriteLine("\"2. All values are in millimeters (MM) unless specified.\"");

			// Close releases the file before the caller reads exportedDataFileName.
			writer.Flush();
			writer.Close();

			exportedDataFileName = txtExportFile.Text;
			// The images folder is reported only when at least one image was saved.
			if(imagesExported.Count > 0) {
				exportedImagesFileName = Path.GetDirectoryName(txtExportFile.Text);
			} else {
				exportedImagesFileName = "";
			}

			#endregion
			// Reloads the scan that was current before the export, since the image pass may have
			// loaded others, and asks the main form to redraw it.
			AppEnvironment.CurrentProject.LoadScan(currentTube, currentWindow, currentScan);
			Program.MainForm.UpdateSessionImage(true);

			// The OK result tells the caller that the two file name fields are set.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Exports each root that has at least one point, depth first: its point rows, then its
		/// root row, then its child roots. A root with no points is skipped together with its
		/// children. The return value is the number of exported roots in this list and below.
		/// </summary>
		private int ExportRoots(Tube aTube, int aTubeOrd, int aWindowOrd, Scan aSession, int aSessionOrd, List<Root> aRoots) {
			int totalRoots = 0;

			foreach(Root root in aRoots) {
				if(root.Points.Count > 0) {
					// Each exported root raises the root counts once, before its points are
					// handled.
					totalRoots++;
					this.sessionRootCount++;
					this.windowRootCount++;
					this.tubeRootCount++;

					// A top-level root writes the literal text null as its parent ID.
					string parentGuid = "null";
					if(root.Parent != null) {
						parentGuid = root.Parent.GUID.ToString("n");
					}

					foreach(PointF point in root.Points) {
						// Find all points in the database, if none were found it means the user created the points manually.
						PointData pd = PointData.FindPointData(point, root.PointData);
						// A point without stored data is written with its raw X,Y and null for the
						// measured values. A point with data is converted to millimetres using the
						// scan's DPI. The two row shapes have 14 and 15 cells, and columns are
						// picked from them by pointFields positions.
						if(pd == null) {
							this.exportedPoints.Add(new string[14] { aTube.ID.ToString(), string.Format("{0}", aTubeOrd), string.Format("{0}", aWindowOrd), aSession.ID.ToString("n"), string.Format("{0}", aSessionOrd), aSession.Created.ToString(), root.GUID.ToString("n"), "\"" + point.X + ", " + point.Y + "\"", "null", "null", "None", "null", "null", "null" });
						} else {
							// Check to see if these values are at their default values.
							// If they are at default then display null.
							string windowConfidence = "null";
							string trackingConfidence = "null";
							string contrastConfidence = "null";
							// A confidence of -1 means unset and is written as null; otherwise it
							// is written as (1 - c) * 10, so 0.75 becomes 2.5.
							if(pd.BrightnessDistributionConfidence != -1) {
								windowConfidence = (((1.0F - pd.BrightnessDistributionConfidence) * 10)).ToString();
							}
							if(pd.BrightnessGradientConfidence != -1) {
								trackingConfidence = (((1.0F - pd.BrightnessGradientConfidence) * 10)).ToString();
							}
							if(pd.RootCrawlConfidence != -1) {
								contrastConfidence = (((1.0F - pd.RootCrawlConfidence) * 10)).ToString();
							}

							// Store angle as string rather than float, it's easier to remove NaN and null values.
							string angle = pd.Angle.ToString();
							// The angle is compared as text, so only a value that prints exactly
							// as -1 becomes null.
							if(angle.Equals("-1", StringComparison.InvariantCultureIgnoreCase)) {
								angle = "null";
							}

							// Set the method used to generate the point data. 
							string method = "";
							switch(pd.MappingMethod) {
								case PointData.MappingMethodEnum.User:
									method = "User";
									break;
								case PointData.MappingMethodEnum.Automatic:
									method = "Automatic";
									break;
								default:
									method = "None";
									break;
							}

							// Point ordinal comes from IndexOf, so a point that appears twice in a
							// root gets its first position both times.
							this.exportedPoints.Add(new string[15] { aTube.ID.ToString(), string.Format("{0}", aTubeOrd), string.Format("{0}", aWindowOrd), aSession.ID.ToString("n"), string.Format("{0}", aSessionOrd), aSession.Created.ToString(), root.GUID.ToString("n"), "\"" + GraphicsUtil.PixelsToMM(point.X, aSession.DPI.Width) + ", " + GraphicsUtil.PixelsToMM(point.Y, aSession.DPI.Height) + "\"", root.Points.IndexOf(point).ToString(), GraphicsUtil.PixelsToMM(pd.Diameter, aSession.DPI.Width).ToString(), angle, method, windowConfidence, trackingConfidence, contrastConfidence });
						}
						this.pointCountDone++;
						// The maximum grows when more points are handled than were counted, so
						// setting Value never goes past Maximum, which the ProgressBar would
						// reject with an exception.
						if(this.pointCountDone > this.progressBar1.Maximum) {
							this.progressBar1.Maximum = this.pointCountDone;
						}
						this.progressBar1.Value = this.pointCountDone;
						this.progressBar1.Invalidate();
						this.lblExportStatus.Text = string.Format("Exporting record {0} of {1}", this.pointCountDone, this.pointCount);
						this.lblExportStatus.Invalidate();

						// Messages are pumped after every point to keep the window painting; the
						// disabled buttons stop the wizard from being driven meanwhile.
						Application.DoEvents();
					}

					// Clone root so that the translation used to display roots in RootSnap doesn't effect data.
					Root tmpRoot = new Root();
					// Only points and point data are copied, so the clone has no parent or
					// children and its totals cover this root alone.
					tmpRoot.PointData.AddRange(root.PointData);
					tmpRoot.Points.AddRange(root.Points);
					var totals = RootSnap.Utilities.RootStatistics.InternalStatistics.GetRootDetailTotals(tmpRoot, aSession);

					#region Calculations
					float rootLength = 0;
					float rootDiameter = 0;
					float rootAngle = 0;
					float rootArea = 0;
					float rootVolume = 0;

					rootLength = (float)totals.Length;

					// The diameter total is divided by the number of point data entries to get a
					// mean; two entries of 2 and 4 give 3.
					rootDiameter = totals.Diameter / root.PointData.Count;

					// Area and volume treat the root as a cylinder with radius half the mean
					// diameter and the measured length.
					rootArea = GeometryUtil.CylinderArea(rootDiameter / 2, rootLength);

					rootVolume = GeometryUtil.CylinderVolume(rootDiameter / 2, rootLength);

					rootAngle = 0;
					// Root angle runs from the first point to the last, measured against the tube
					// angle; a root with one point keeps 0.
					if(root.Points.Count > 1) {
						rootAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle, root.Points[0], root.Points[root.Points.Count() - 1]);
					}

					float branchAngle = 0;
					float startTipAngle = 0;
					float endTipAngle = 0;

					// Find out if the root has a parent, if so calcualte branching angle, else just set it to zero.
					if(root.Parent != null && root.Points.Count > 1 && root.Parent.Points.Count > 2) {
						// The branch point is where the child's first point, or failing that its
						// last point, appears among the parent's points; the PointF values must be
						// exactly equal.
						int index = root.Parent.Points.IndexOf(root.Points[0]);
						if(index == -1) {
							index = root.Parent.Points.IndexOf(root.Points[root.Points.Count - 1]);
						}
						if(index == -1) {
							branchAngle = 0;
							// The parent link is cleared on the clone only; the project's own root
							// keeps it, and the row still lists the parent GUID read above.
							tmpRoot.Parent = null;
						} else {

							float parentAngle = 0;
							// The parent's direction at the branch point uses its neighbours: the
							// last two points at the end, the first two at the start, otherwise
							// the points on either side. For a branch at parent index 3, the angle
							// runs from point 2 to point 4.
							if(index == root.Parent.Points.Count - 1) {
								parentAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle, root.Parent.Points[index - 1], root.Parent.Points[index]);
							} else if(index == 0) {
								parentAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle, root.Parent.Points[index], root.Parent.Points[index + 1]);
							} else {
								parentAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle, root.Parent.Points[index - 1], root.Parent.Points[index + 1]);
							}

							// Branch angle is the child's first segment measured against the tube
							// angle plus the parent's local angle.
							branchAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle + parentAngle, root.Points[0], root.Points[1]);
						}
					}

					// End tip angle uses the last segment. Start tip angle uses the first segment
					// taken backwards, from point 1 to point 0.
					if(root.Points.Count >= 2) {
						endTipAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle, root.Points[root.Points.Count() - 2], root.Points[root.Points.Count() - 1]);
					}

					if(root.Points.Count >= 2) {
						startTipAngle = RootStatistics.InternalStatistics.getRootAngle(aTube.Angle, root.Points[1], root.Points[0]);
					}

					// Diameter is added to the average fields as a running sum; BuildExportData
					// divides it by the root count later.
					this.sessionAvgRootDiameter += rootDiameter;
					this.sessionTotalRootLength += rootLength;
					this.sessionTotalRootVolume += rootVolume;
					this.sessionTotalRootArea += rootArea;

					this.windowAvgRootDiameter += rootDiameter;
					this.windowTotalRootLength += rootLength;
					this.windowTotalRootVolume += rootVolume;
					this.windowTotalRootArea += rootArea;

					this.tubeAvgRootDiameter += rootDiameter;
					this.tubeTotalRootLength += rootLength;
					this.tubeTotalRootVolume += rootVolume;
					this.tubeTotalRootArea += rootArea;
					#endregion

					// The column order must match rootFields, because the selected field indices
					// address both arrays. The alias is quoted, with embedded double quotes doubled.
					this.exportedRoots.Add(new string[20] { aTube.ID.ToString("n"), string.Format("{0}", aTubeOrd), string.Format("{0}", aWindowOrd), aSession.ID.ToString("n"), string.Format("{0}", aSessionOrd), aSession.Created.ToString(), parentGuid, root.GUID.ToString("n"), Root.GetOrdinal(aSession.Roots, root), "\"" + root.Alias.Replace("\"", "\"\"") + "\"", root.Status, rootLength.ToString(), rootDiameter.ToString(), rootArea.ToString(), rootVolume.ToString(), rootAngle.ToString(), branchAngle.ToString(), root.Roots.Count.ToString(), startTipAngle.ToString(), endTipAngle.ToString() });

					// Children are exported after their parent's row, so root rows come out depth
					// first, and their counts add to this call's return value.
					if(root.Roots.Count > 0) {
						totalRoots += ExportRoots(aTube, aTubeOrd, aWindowOrd, aSession, aSessionOrd, root.Roots);
					}
				}
			}
			return totalRoots;
		}

		/// <summary>
		/// Projects each row onto the selected column indices, in the order given by
		/// fieldsToExport; with fields [0, 2], a row {a, b, c} becomes {a, c}. Cells that read
		/// exactly NaN become 0. Every row must be long enough for the largest selected index. An
		/// empty selection returns a result with both members null, which the writer takes as a
		/// signal to skip the table.
		/// </summary>
		private ExportFieldsAndDataResult ExportFieldsAndData(List<int> fieldsToExport, string[] allFields, List<string[]> dataToExport) {
			ExportFieldsAndDataResult res = new ExportFieldsAndDataResult();

			if(fieldsToExport.Count == 0) {
				return res;
			} else {
				res.Fields = new string[fieldsToExport.Count];
				for(int i = 0; i < fieldsToExport.Count; i++) {
					res.Fields[i] = allFields[fieldsToExport[i]];
				}

				res.Data = new List<string[]>();
				foreach(string[] row in dataToExport) {
					string[] newRow = new string[fieldsToExport.Count];
					for(int i = 0; i < fieldsToExport.Count; i++) {
						newRow[i] = row[fieldsToExport[i]];
						if(newRow[i].Equals("NaN")) { // Export NaN as zero to avoid errors in analysis.
							newRow[i] = "0";
						}
					}
					res.Data.Add(newRow);
				}
				return res;
			}
		}
		#endregion

		/// <summary>
		/// Disposes the designer container, which owns the image list, and then lets the base class
		/// dispose the form and its controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. All wizard panels share location 0,85 and size 729 by 381, so they
		/// overlap and only the visible one shows. The image list gives both trees their images at
		/// indices 0, 1 and 2.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportData));
			this.lblSubTitle = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblData = new System.Windows.Forms.Label();
			this.tvData = new System.Windows.Forms.TreeView();
			this.checkBoxes = new System.Windows.Forms.ImageList(this.components);
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlData = new System.Windows.Forms.Panel();
			this.pnlKey = new System.Windows.Forms.Panel();
			this.lblDataKey2 = new System.Windows.Forms.Label();
			this.picDataKey1 = new System.Windows.Forms.PictureBox();
			this.picDataKey2 = new System.Windows.Forms.PictureBox();
			this.lblDataKey1 = new System.Windows.Forms.Label();
			this.pnlFields = new System.Windows.Forms.Panel();
			this.lblFields = new System.Windows.Forms.Label();
			this.pnlFieldsKey = new System.Windows.Forms.Panel();
			this.lblFieldsKey2 = new System.Windows.Forms.Label();
			this.picFieldsKey1 = new System.Windows.Forms.PictureBox();
			this.picFieldsKey2 = new System.Windows.Forms.PictureBox();
			this.lblFieldsKey1 = new System.Windows.Forms.Label();
			this.tvFields = new System.Windows.Forms.TreeView();
			this.btnBack = new System.Windows.Forms.Button();
			this.pnlIncludeImages = new System.Windows.Forms.Panel();
			this.lblIncludeRootsSubtitle = new System.Windows.Forms.Label();
			this.picIncludeRoots = new System.Windows.Forms.PictureBox();
			this.lblIncludeRoots = new System.Windows.Forms.Label();
			this.lblIncludeImagesSubtitle = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.txtExportFile = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.picIncludeImages = new System.Windows.Forms.PictureBox();
			this.lblIncludeImages = new System.Windows.Forms.Label();
			this.selectImageFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.pnlDefaults = new System.Windows.Forms.Panel();
			this.lblDefaultSubtitle = new System.Windows.Forms.Label();
			this.picDefault = new System.Windows.Forms.PictureBox();
			this.lblDefault = new System.Windows.Forms.Label();
			this.lblDefaultProjectSubtitle = new System.Windows.Forms.Label();
			this.picDefaultProject = new System.Windows.Forms.PictureBox();
			this.lblDefaultProject = new System.Windows.Forms.Label();
			this.btnDone = new System.Windows.Forms.Button();
			this.pnlExporting = new System.Windows.Forms.Panel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblExportStatus = new System.Windows.Forms.Label();
			this.lblExportStatusTitle = new System.Windows.Forms.Label();
			this.browseDialog = new System.Windows.Forms.SaveFileDialog();
			this.pnlData.SuspendLayout();
			this.pnlKey.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picDataKey1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picDataKey2)).BeginInit();
			this.pnlFields.SuspendLayout();
			this.pnlFieldsKey.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFieldsKey1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picFieldsKey2)).BeginInit();
			this.pnlIncludeImages.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIncludeRoots)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picIncludeImages)).BeginInit();
			this.pnlDefaults.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picDefaultProject)).BeginInit();
			this.pnlExporting.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSubTitle
			// 
			this.lblSubTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSubTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
			this.lblSubTitle.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.lblSubTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(196)))), ((int)(((byte)(196)))));
			this.lblSubTitle.Location = new System.Drawing.Point(-7, 59);
			this.lblSubTitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblSubTitle.Name = "lblSubTitle";
			this.lblSubTitle.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.lblSubTitle.Size = new System.Drawing.Size(733, 35);
			this.lblSubTitle.TabIndex = 41;
			this.lblSubTitle.Text = "By default all fields will be exported.  Use the treeview below to exclude any unwanted fields.";
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
			this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 24F);
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Location = new System.Drawing.Point(-11, -2);
			this.lblTitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
			this.lblTitle.Size = new System.Drawing.Size(740, 68);
			this.lblTitle.TabIndex = 40;
			this.lblTitle.Text = "Export In Progress";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblData
			// 
			this.lblData.AutoSize = true;
			this.lblData.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.lblData.ForeColor = System.Drawing.Color.White;
			this.lblData.Location = new System.Drawing.Point(16, 30);
			this.lblData.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblData.Name = "lblData";
			this.lblData.Size = new System.Drawing.Size(94, 21);
			this.lblData.TabIndex = 1;
			this.lblData.Text = "Project Data";
			this.lblData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tvData
			// 
			this.tvData.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tvData.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvData.ImageIndex = 0;
			this.tvData.ImageList = this.checkBoxes;
			this.tvData.Indent = 30;
			this.tvData.Location = new System.Drawing.Point(20, 56);
			this.tvData.Name = "tvData";
			this.tvData.SelectedImageIndex = 0;
			this.tvData.Size = new System.Drawing.Size(684, 264);
			this.tvData.TabIndex = 40;
			this.tvData.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvData_BeforeSelect);
			this.tvData.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvData_NodeMouseClick);
			// 
			// checkBoxes
			// 
			this.checkBoxes.Images.AddRange(new System.Drawing.Image[] { global::RootSnap.Properties.Resources.checkbox_unchecked, global::RootSnap.Properties.Resources.checkbox_checked, global::RootSnap.Properties.Resources.checkbox_unchecked_disabled });
			this.checkBoxes.TransparentColor = System.Drawing.Color.Transparent;
			this.checkBoxes.Images.SetKeyName(0, "checkbox_unchecked.png");
			this.checkBoxes.Images.SetKeyName(1, "checkbox_checked.png");
			this.checkBoxes.Images.SetKeyName(2, "checkbox_halfchecked.png");
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.btnNext.Location = new System.Drawing.Point(402, 480);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(100, 40);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "Next >";
			this.btnNext.UseVisualStyleBackColor = true;
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.btnCancel.Location = new System.Drawing.Point(614, 480);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 40);
			this.btnCancel.TabIndex = 9999;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// pnlData
			// 
			this.pnlData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlData.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.pnlData.Controls.Add(this.tvData);
			this.pnlData.Controls.Add(this.lblData);
			this.pnlData.Controls.Add(this.pnlKey);
			this.pnlData.Location = new System.Drawing.Point(0, 85);
			this.pnlData.Name = "pnlData";
			this.pnlData.Size = new System.Drawing.Size(729, 381);
			this.pnlData.TabIndex = 45;
			// 
			// pnlKey
			// 
			this.pnlKey.BackColor = System.Drawing.Color.Gainsboro;
			this.pnlKey.Controls.Add(this.lblDataKey2);
			this.pnlKey.Controls.Add(this.picDataKey1);
			this.pnlKey.Controls.Add(this.picDataKey2);
			this.pnlKey.Controls.Add(this.lblDataKey1);
			this.pnlKey.Location = new System.Drawing.Point(20, 320);
			this.pnlKey.Name = "pnlKey";
			this.pnlKey.Size = new System.Drawing.Size(684, 39);
			this.pnlKey.TabIndex = 45;
			// 
			// lblDataKey2
			// 
			this.lblDataKey2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDataKey2.AutoSize = true;
			this.lblDataKey2.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.lblDataKey2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lblDataKey2.Location = new System.Drawing.Point(566, 9);
			this.lblDataKey2.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblDataKey2.Name = "lblDataKey2";
			this.lblDataKey2.Size = new System.Drawing.Size(103, 20);
			this.lblDataKey2.TabIndex = 45;
			this.lblDataKey2.Text = "Excluded data";
			// 
			// picDataKey1
			// 
			this.picDataKey1.Image = global::RootSnap.Properties.Resources.checkbox_checked;
			this.picDataKey1.Location = new System.Drawing.Point(382, 7);
			this.picDataKey1.Name = "picDataKey1";
			this.picDataKey1.Size = new System.Drawing.Size(25, 25);
			this.picDataKey1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picDataKey1.TabIndex = 44;
			this.picDataKey1.TabStop = false;
			// 
			// picDataKey2
			// 
			this.picDataKey2.Image = global::RootSnap.Properties.Resources.checkbox_unchecked;
			this.picDataKey2.Location = new System.Drawing.Point(537, 7);
			this.picDataKey2.Name = "picDataKey2";
			this.picDataKey2.Size = new System.Drawing.Size(25, 25);
			this.picDataKey2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picDataKey2.TabIndex = 43;
			this.picDataKey2.TabStop = false;
			// 
			// lblDataKey1
			// 
			this.lblDataKey1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDataKey1.AutoSize = true;
			this.lblDataKey1.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.lblDataKey1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lblDataKey1.Location = new System.Drawing.Point(412, 9);
			this.lblDataKey1.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblDataKey1.Name = "lblDataKey1";
			this.lblDataKey1.Size = new System.Drawing.Size(106, 20);
			this.lblDataKey1.TabIndex = 42;
			this.lblDataKey1.Text = "Data to export";
			// 
			// pnlFields
			// 
			this.pnlFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlFields.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.pnlFields.Controls.Add(this.lblFields);
			this.pnlFields.Controls.Add(this.pnlFieldsKey);
			this.pnlFields.Controls.Add(this.tvFields);
			this.pnlFields.Location = new System.Drawing.Point(0, 85);
			this.pnlFields.Name = "pnlFields";
			this.pnlFields.Size = new System.Drawing.Size(729, 381);
			this.pnlFields.TabIndex = 41;
			this.pnlFields.Visible = false;
			// 
			// lblFields
			// 
			this.lblFields.AutoSize = true;
			this.lblFields.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.lblFields.ForeColor = System.Drawing.Color.White;
			this.lblFields.Location = new System.Drawing.Point(16, 30);
			this.lblFields.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblFields.Name = "lblFields";
			this.lblFields.Size = new System.Drawing.Size(117, 21);
			this.lblFields.TabIndex = 46;
			this.lblFields.Text = "Available Fields";
			this.lblFields.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlFieldsKey
			// 
			this.pnlFieldsKey.BackColor = System.Drawing.Color.Gainsboro;
			this.pnlFieldsKey.Controls.Add(this.lblFieldsKey2);
			this.pnlFieldsKey.Controls.Add(this.picFieldsKey1);
			this.pnlFieldsKey.Controls.Add(this.picFieldsKey2);
			this.pnlFieldsKey.Controls.Add(this.lblFieldsKey1);
			this.pnlFieldsKey.Location = new System.Drawing.Point(20, 320);
			this.pnlFieldsKey.Name = "pnlFieldsKey";
			this.pnlFieldsKey.Size = new System.Drawing.Size(684, 39);
			this.pnlFieldsKey.TabIndex = 47;
			// 
			// lblFieldsKey2
			// 
			this.lblFieldsKey2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFieldsKey2.AutoSize = true;
			this.lblFieldsKey2.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.lblFieldsKey2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lblFieldsKey2.Location = new System.Drawing.Point(566, 9);
			this.lblFieldsKey2.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblFieldsKey2.Name = "lblFieldsKey2";
			this.lblFieldsKey2.Size = new System.Drawing.Size(103, 20);
			this.lblFieldsKey2.TabIndex = 45;
			this.lblFieldsKey2.Text = "Excluded data";
			// 
			// picFieldsKey1
			// 
			this.picFieldsKey1.Image = global::RootSnap.Properties.Resources.checkbox_checked;
			this.picFieldsKey1.Location = new System.Drawing.Point(382, 7);
			this.picFieldsKey1.Name = "picFieldsKey1";
			this.picFieldsKey1.Size = new System.Drawing.Size(25, 25);
			this.picFieldsKey1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picFieldsKey1.TabIndex = 44;
			this.picFieldsKey1.TabStop = false;
			// 
			// picFieldsKey2
			// 
			this.picFieldsKey2.Image = global::RootSnap.Properties.Resources.checkbox_unchecked;
			this.picFieldsKey2.Location = new System.Drawing.Point(537, 7);
			this.picFieldsKey2.Name = "picFieldsKey2";
			this.picFieldsKey2.Size = new System.Drawing.Size(25, 25);
			this.picFieldsKey2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picFieldsKey2.TabIndex = 43;
			this.picFieldsKey2.TabStop = false;
			// 
			// lblFieldsKey1
			// 
			this.lblFieldsKey1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblFieldsKey1.AutoSize = true;
			this.lblFieldsKey1.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.lblFieldsKey1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lblFieldsKey1.Location = new System.Drawing.Point(412, 9);
			this.lblFieldsKey1.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblFieldsKey1.Name = "lblFieldsKey1";
			this.lblFieldsKey1.Size = new System.Drawing.Size(106, 20);
			this.lblFieldsKey1.TabIndex = 42;
			this.lblFieldsKey1.Text = "Data to export";
			// 
			// tvFields
			// 
			this.tvFields.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tvFields.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tvFields.ImageIndex = 0;
			this.tvFields.ImageList = this.checkBoxes;
			this.tvFields.Indent = 30;
			this.tvFields.Location = new System.Drawing.Point(20, 56);
			this.tvFields.Name = "tvFields";
			this.tvFields.SelectedImageIndex = 0;
			this.tvFields.Size = new System.Drawing.Size(684, 264);
			this.tvFields.TabIndex = 42;
			this.tvFields.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFields_BeforeSelect);
			this.tvFields.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvFields_NodeMouseClick);
			// 
			// btnBack
			// 
			this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBack.Enabled = false;
			this.btnBack.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.btnBack.Location = new System.Drawing.Point(296, 480);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(100, 40);
			this.btnBack.TabIndex = 0;
			this.btnBack.Text = "< Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// pnlIncludeImages
			// 
			this.pnlIncludeImages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlIncludeImages.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.pnlIncludeImages.Controls.Add(this.lblIncludeRootsSubtitle);
			this.pnlIncludeImages.Controls.Add(this.picIncludeRoots);
			this.pnlIncludeImages.Controls.Add(this.lblIncludeRoots);
			this.pnlIncludeImages.Controls.Add(this.lblIncludeImagesSubtitle);
			this.pnlIncludeImages.Controls.Add(this.btnBrowse);
			this.pnlIncludeImages.Controls.Add(this.txtExportFile);
			this.pnlIncludeImages.Controls.Add(this.label8);
			this.pnlIncludeImages.Controls.Add(this.picIncludeImages);
			this.pnlIncludeImages.Controls.Add(this.lblIncludeImages);
			this.pnlIncludeImages.Location = new System.Drawing.Point(0, 85);
			this.pnlIncludeImages.Name = "pnlIncludeImages";
			this.pnlIncludeImages.Size = new System.Drawing.Size(729, 381);
			this.pnlIncludeImages.TabIndex = 47;
			this.pnlIncludeImages.Visible = false;
			// 
			// lblIncludeRootsSubtitle
			// 
			this.lblIncludeRootsSubtitle.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.lblIncludeRootsSubtitle.ForeColor = System.Drawing.Color.Gray;
			this.lblIncludeRootsSubtitle.Location = new System.Drawing.Point(119, 293);
			this.lblIncludeRootsSubtitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblIncludeRootsSubtitle.Name = "lblIncludeRootsSubtitle";
			this.lblIncludeRootsSubtitle.Size = new System.Drawing.Size(453, 29);
			this.lblIncludeRootsSubtitle.TabIndex = 672;
			this.lblIncludeRootsSubtitle.Text = "When selected roots will be drawn over the original images.";
			this.lblIncludeRootsSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblIncludeRootsSubtitle.Visible = false;
			// 
			// picIncludeRoots
			// 
			this.picIncludeRoots.Image = global::RootSnap.Properties.Resources.checkbox_unchecked_disabled;
			this.picIncludeRoots.Location = new System.Drawing.Point(84, 265);
			this.picIncludeRoots.Name = "picIncludeRoots";
			this.picIncludeRoots.Size = new System.Drawing.Size(26, 26);
			this.picIncludeRoots.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picIncludeRoots.TabIndex = 671;
			this.picIncludeRoots.TabStop = false;
			this.picIncludeRoots.Visible = false;
			// 
			// lblIncludeRoots
			// 
			this.lblIncludeRoots.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblIncludeRoots.Font = new System.Drawing.Font("Segoe UI", 15F);
			this.lblIncludeRoots.ForeColor = System.Drawing.Color.Gray;
			this.lblIncludeRoots.Location = new System.Drawing.Point(67, 250);
			this.lblIncludeRoots.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblIncludeRoots.Name = "lblIncludeRoots";
			this.lblIncludeRoots.Padding = new System.Windows.Forms.Padding(50, 12, 0, 0);
			this.lblIncludeRoots.Size = new System.Drawing.Size(636, 61);
			this.lblIncludeRoots.TabIndex = 670;
			this.lblIncludeRoots.Text = "Include roots in images";
			this.lblIncludeRoots.Visible = false;
			// 
			// lblIncludeImagesSubtitle
			// 
			this.lblIncludeImagesSubtitle.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.lblIncludeImagesSubtitle.ForeColor = System.Drawing.Color.White;
			this.lblIncludeImagesSubtitle.Location = new System.Drawing.Point(118, 181);
			this.lblIncludeImagesSubtitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblIncludeImagesSubtitle.Name = "lblIncludeImagesSubtitle";
			this.lblIncludeImagesSubtitle.Size = new System.Drawing.Size(454, 46);
			this.lblIncludeImagesSubtitle.TabIndex = 59;
			this.lblIncludeImagesSubtitle.Text = "When selected images for each session will be exported to the same folder as the data file using the ICAP naming convention.";
			this.lblIncludeImagesSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnBrowse.BackColor = System.Drawing.SystemColors.Control;
			this.btnBrowse.Font = new System.Drawing.Font("Segoe UI", 10.5F);
			this.btnBrowse.Location = new System.Drawing.Point(571, 86);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.btnBrowse.Size = new System.Drawing.Size(90, 34);
			this.btnBrowse.TabIndex = 669;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.UseCompatibleTextRendering = true;
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// txtExportFile
			// 
			this.txtExportFile.Location = new System.Drawing.Point(65, 87);
			this.txtExportFile.Name = "txtExportFile";
			this.txtExportFile.Size = new System.Drawing.Size(500, 32);
			this.txtExportFile.TabIndex = 668;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.label8.ForeColor = System.Drawing.Color.White;
			this.label8.Location = new System.Drawing.Point(61, 62);
			this.label8.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(190, 21);
			this.label8.TabIndex = 668;
			this.label8.Text = "&File to store exported data";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// picIncludeImages
			// 
			this.picIncludeImages.Image = global::RootSnap.Properties.Resources.checkbox_unchecked;
			this.picIncludeImages.Location = new System.Drawing.Point(84, 152);
			this.picIncludeImages.Name = "picIncludeImages";
			this.picIncludeImages.Size = new System.Drawing.Size(26, 26);
			this.picIncludeImages.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picIncludeImages.TabIndex = 53;
			this.picIncludeImages.TabStop = false;
			this.picIncludeImages.Click += new System.EventHandler(this.picIncludeImages_Click);
			// 
			// lblIncludeImages
			// 
			this.lblIncludeImages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblIncludeImages.Font = new System.Drawing.Font("Segoe UI", 15F);
			this.lblIncludeImages.ForeColor = System.Drawing.Color.White;
			this.lblIncludeImages.Location = new System.Drawing.Point(67, 137);
			this.lblIncludeImages.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblIncludeImages.Name = "lblIncludeImages";
			this.lblIncludeImages.Padding = new System.Windows.Forms.Padding(50, 12, 0, 0);
			this.lblIncludeImages.Size = new System.Drawing.Size(636, 61);
			this.lblIncludeImages.TabIndex = 51;
			this.lblIncludeImages.Text = "Include images";
			this.lblIncludeImages.Click += new System.EventHandler(this.lblIncludeImages_Click);
			// 
			// pnlDefaults
			// 
			this.pnlDefaults.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.pnlDefaults.Controls.Add(this.lblDefaultSubtitle);
			this.pnlDefaults.Controls.Add(this.picDefault);
			this.pnlDefaults.Controls.Add(this.lblDefault);
			this.pnlDefaults.Controls.Add(this.lblDefaultProjectSubtitle);
			this.pnlDefaults.Controls.Add(this.picDefaultProject);
			this.pnlDefaults.Controls.Add(this.lblDefaultProject);
			this.pnlDefaults.Location = new System.Drawing.Point(0, 85);
			this.pnlDefaults.Name = "pnlDefaults";
			this.pnlDefaults.Size = new System.Drawing.Size(729, 381);
			this.pnlDefaults.TabIndex = 10000;
			this.pnlDefaults.Visible = false;
			// 
			// lblDefaultSubtitle
			// 
			this.lblDefaultSubtitle.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.lblDefaultSubtitle.ForeColor = System.Drawing.Color.White;
			this.lblDefaultSubtitle.Location = new System.Drawing.Point(149, 223);
			this.lblDefaultSubtitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblDefaultSubtitle.Name = "lblDefaultSubtitle";
			this.lblDefaultSubtitle.Size = new System.Drawing.Size(583, 28);
			this.lblDefaultSubtitle.TabIndex = 678;
			this.lblDefaultSubtitle.Text = "These export settings will be the default for all future exports.";
			this.lblDefaultSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// picDefault
			// 
			this.picDefault.Image = ((System.Drawing.Image)(resources.GetObject("picDefault.Image")));
			this.picDefault.Location = new System.Drawing.Point(114, 196);
			this.picDefault.Name = "picDefault";
			this.picDefault.Size = new System.Drawing.Size(26, 26);
			this.picDefault.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picDefault.TabIndex = 677;
			this.picDefault.TabStop = false;
			this.picDefault.Click += new System.EventHandler(this.picDefault_Click);
			// 
			// lblDefault
			// 
			this.lblDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDefault.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lblDefault.Font = new System.Drawing.Font("Segoe UI", 15F);
			this.lblDefault.ForeColor = System.Drawing.Color.White;
			this.lblDefault.Location = new System.Drawing.Point(97, 181);
			this.lblDefault.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblDefault.Name = "lblDefault";
			this.lblDefault.Padding = new System.Windows.Forms.Padding(50, 12, 0, 0);
			this.lblDefault.Size = new System.Drawing.Size(544, 57);
			this.lblDefault.TabIndex = 676;
			this.lblDefault.Text = "Default to these settings for all future projects.";
			this.lblDefault.Click += new System.EventHandler(this.lblDefault_Click);
			// 
			// lblDefaultProjectSubtitle
			// 
			this.lblDefaultProjectSubtitle.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.lblDefaultProjectSubtitle.ForeColor = System.Drawing.Color.White;
			this.lblDefaultProjectSubtitle.Location = new System.Drawing.Point(148, 111);
			this.lblDefaultProjectSubtitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblDefaultProjectSubtitle.Name = "lblDefaultProjectSubtitle";
			this.lblDefaultProjectSubtitle.Size = new System.Drawing.Size(583, 28);
			this.lblDefaultProjectSubtitle.TabIndex = 675;
			this.lblDefaultProjectSubtitle.Text = "These export settings will be the default for future exports from this project.";
			this.lblDefaultProjectSubtitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// picDefaultProject
			// 
			this.picDefaultProject.Image = ((System.Drawing.Image)(resources.GetObject("picDefaultProject.Image")));
			this.picDefaultProject.Location = new System.Drawing.Point(114, 82);
			this.picDefaultProject.Name = "picDefaultProject";
			this.picDefaultProject.Size = new System.Drawing.Size(26, 26);
			this.picDefaultProject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picDefaultProject.TabIndex = 674;
			this.picDefaultProject.TabStop = false;
			this.picDefaultProject.Click += new System.EventHandler(this.picDefaultProject_Click);
			// 
			// lblDefaultProject
			// 
			this.lblDefaultProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDefaultProject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lblDefaultProject.Font = new System.Drawing.Font("Segoe UI", 15F);
			this.lblDefaultProject.ForeColor = System.Drawing.Color.White;
			this.lblDefaultProject.Location = new System.Drawing.Point(97, 67);
			this.lblDefaultProject.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblDefaultProject.Name = "lblDefaultProject";
			this.lblDefaultProject.Padding = new System.Windows.Forms.Padding(50, 12, 0, 0);
			this.lblDefaultProject.Size = new System.Drawing.Size(544, 53);
			this.lblDefaultProject.TabIndex = 673;
			this.lblDefaultProject.Text = "Default to these settings in the future for this project.";
			this.lblDefaultProject.Click += new System.EventHandler(this.lblDefaultProject_Click);
			// 
			// btnDone
			// 
			this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDone.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.btnDone.Location = new System.Drawing.Point(508, 480);
			this.btnDone.Name = "btnDone";
			this.btnDone.Size = new System.Drawing.Size(100, 40);
			this.btnDone.TabIndex = 2;
			this.btnDone.Text = "Done";
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// pnlExporting
			// 
			this.pnlExporting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.pnlExporting.Controls.Add(this.progressBar1);
			this.pnlExporting.Controls.Add(this.lblExportStatus);
			this.pnlExporting.Controls.Add(this.lblExportStatusTitle);
			this.pnlExporting.Location = new System.Drawing.Point(0, 85);
			this.pnlExporting.Name = "pnlExporting";
			this.pnlExporting.Size = new System.Drawing.Size(729, 381);
			this.pnlExporting.TabIndex = 10001;
			this.pnlExporting.Visible = false;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(91, 155);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(540, 29);
			this.progressBar1.TabIndex = 62;
			// 
			// lblExportStatus
			// 
			this.lblExportStatus.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.lblExportStatus.ForeColor = System.Drawing.Color.White;
			this.lblExportStatus.Location = new System.Drawing.Point(91, 193);
			this.lblExportStatus.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblExportStatus.Name = "lblExportStatus";
			this.lblExportStatus.Size = new System.Drawing.Size(542, 23);
			this.lblExportStatus.TabIndex = 61;
			this.lblExportStatus.Text = "Exporting record 0 of 0";
			this.lblExportStatus.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// lblExportStatusTitle
			// 
			this.lblExportStatusTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblExportStatusTitle.Font = new System.Drawing.Font("Segoe UI", 15F);
			this.lblExportStatusTitle.ForeColor = System.Drawing.Color.White;
			this.lblExportStatusTitle.Location = new System.Drawing.Point(91, 103);
			this.lblExportStatusTitle.Margin = new System.Windows.Forms.Padding(6, 0, 3, 0);
			this.lblExportStatusTitle.Name = "lblExportStatusTitle";
			this.lblExportStatusTitle.Padding = new System.Windows.Forms.Padding(0, 12, 0, 0);
			this.lblExportStatusTitle.Size = new System.Drawing.Size(540, 41);
			this.lblExportStatusTitle.TabIndex = 60;
			this.lblExportStatusTitle.Text = "Exporting data...";
			// 
			// browseDialog
			// 
			this.browseDialog.FileName = "Untitled.csv";
			this.browseDialog.Filter = "Microsoft Excel compatible format (CSV)|*.csv";
			this.browseDialog.SupportMultiDottedExtensions = true;
			// 
			// ExportData
			// 
			this.AcceptButton = this.btnDone;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(726, 532);
			this.Controls.Add(this.lblSubTitle);
			this.Controls.Add(this.btnDone);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pnlIncludeImages);
			this.Controls.Add(this.pnlFields);
			this.Controls.Add(this.pnlData);
			this.Controls.Add(this.pnlDefaults);
			this.Controls.Add(this.pnlExporting);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Segoe UI", 14F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(6);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportData";
			this.ShowIcon = false;
			this.Text = "Export Data";
			this.pnlData.ResumeLayout(false);
			this.pnlData.PerformLayout();
			this.pnlKey.ResumeLayout(false);
			this.pnlKey.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picDataKey1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picDataKey2)).EndInit();
			this.pnlFields.ResumeLayout(false);
			this.pnlFields.PerformLayout();
			this.pnlFieldsKey.ResumeLayout(false);
			this.pnlFieldsKey.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picFieldsKey1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picFieldsKey2)).EndInit();
			this.pnlIncludeImages.ResumeLayout(false);
			this.pnlIncludeImages.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIncludeRoots)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picIncludeImages)).EndInit();
			this.pnlDefaults.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picDefaultProject)).EndInit();
			this.pnlExporting.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Result of ExportFieldsAndData: the chosen header names and the reduced rows, both null
		/// when no column was chosen.
		/// </summary>
		private class ExportFieldsAndDataResult {
			public string[] Fields = null;
			public List<string[]> Data = null;
		}
	}
}
