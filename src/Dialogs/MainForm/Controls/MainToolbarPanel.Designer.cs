namespace RootSnap.Dialogs.MainForm.Controls {
  partial class MainToolbarPanel {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainToolbarPanel));
      this.lblEstimateRootArea = new System.Windows.Forms.Label();
      this.lblMeasureRoot = new System.Windows.Forms.Label();
      this.lblFullscreen = new System.Windows.Forms.Label();
      this.lblRedo = new System.Windows.Forms.Label();
      this.lblUndo = new System.Windows.Forms.Label();
      this.lblGamma = new System.Windows.Forms.Label();
      this.lblContrast = new System.Windows.Forms.Label();
      this.lblBrightness = new System.Windows.Forms.Label();
      this.lblPixels = new System.Windows.Forms.Label();
      this.lblRoots = new System.Windows.Forms.Label();
      this.lblFindRoots = new System.Windows.Forms.Label();
      this.lblLockPoints = new System.Windows.Forms.Label();
      this.lblChangeColor = new System.Windows.Forms.Label();
      this.lblAddPoint = new System.Windows.Forms.Label();
      this.lblRemovePoint = new System.Windows.Forms.Label();
      this.lblMove = new System.Windows.Forms.Label();
      this.toolbarDelayedRefresh = new System.Windows.Forms.Timer(this.components);
      this.pnlToolbarSeperator = new System.Windows.Forms.Panel();
      this.mnuImageAdjustments = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuMoveInstructions = new System.Windows.Forms.ToolStripMenuItem();
      this.timeoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripComboBox4 = new System.Windows.Forms.ToolStripComboBox();
      this.mnuFindRoots = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuFindRootsInstructions = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuPan = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuMovePointsInstructions = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuMeasureRoots = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
      this.pnlIcons = new System.Windows.Forms.Panel();
      this.tplIcons = new System.Windows.Forms.TableLayoutPanel();
      this.flp2 = new System.Windows.Forms.FlowLayoutPanel();
      this.btnMove = new System.Windows.Forms.PictureBox();
      this.btnAddMovePoints = new System.Windows.Forms.PictureBox();
      this.mnuNewAddPoints = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuAddPointsRange = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuAddPointsAuto1 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuAddPointsAuto2 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuAddPointsAuto3 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuAddPointsRangeSelection = new System.Windows.Forms.ToolStripComboBox();
      this.mnuAddPointsSnapToRoot = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuAddPointsBr = new System.Windows.Forms.ToolStripSeparator();
      this.mnuAddPointsInstructions = new System.Windows.Forms.ToolStripMenuItem();
      this.btnFindRoots = new System.Windows.Forms.PictureBox();
      this.btnRemovePoint = new System.Windows.Forms.PictureBox();
      this.mnuNewDeletePoints = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuDeletePointsRange = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRemovePointOption1 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRemovePointOption2 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRemovePointOption3 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuDeletePointsRangeSelection = new System.Windows.Forms.ToolStripComboBox();
      this.mnuRemovePointSplitRoots = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuDeletePointsRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuDeletePointsInstructions = new System.Windows.Forms.ToolStripMenuItem();
      this.btnLockPoints = new System.Windows.Forms.PictureBox();
      this.mnuLockPoints = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuLockPointsRange = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLockPointsQ1 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLockPointsQ2 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLockPointsQ3 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLockPointsRangeSelection = new System.Windows.Forms.ToolStripComboBox();
      this.mnuLockPointsLockAll = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLockPointsUnlockAll = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuLockPointsBR = new System.Windows.Forms.ToolStripSeparator();
      this.mnuLockPointsInstructions = new System.Windows.Forms.ToolStripMenuItem();
      this.btnChangeRootColor = new System.Windows.Forms.PictureBox();
      this.btnMeasureRoots = new System.Windows.Forms.PictureBox();
      this.flp1 = new System.Windows.Forms.FlowLayoutPanel();
      this.btnUndo = new System.Windows.Forms.PictureBox();
      this.btnRedo = new System.Windows.Forms.PictureBox();
      this.flp5 = new System.Windows.Forms.FlowLayoutPanel();
      this.btnFullScreen = new System.Windows.Forms.PictureBox();
      this.flp3 = new System.Windows.Forms.FlowLayoutPanel();
      this.btnEstimateRootArea = new System.Windows.Forms.PictureBox();
      this.btnBrightness = new System.Windows.Forms.PictureBox();
      this.btnContrast = new System.Windows.Forms.PictureBox();
      this.btnGamma = new System.Windows.Forms.PictureBox();
      this.btnShowHideRoots = new System.Windows.Forms.PictureBox();
      this.btnShowHidePixels = new System.Windows.Forms.PictureBox();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.asdadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sdfsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.sdfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuImageAdjustments.SuspendLayout();
      this.mnuFindRoots.SuspendLayout();
      this.mnuPan.SuspendLayout();
      this.mnuMeasureRoots.SuspendLayout();
      this.pnlIcons.SuspendLayout();
      this.tplIcons.SuspendLayout();
      this.flp2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnMove)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnAddMovePoints)).BeginInit();
      this.mnuNewAddPoints.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnFindRoots)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnRemovePoint)).BeginInit();
      this.mnuNewDeletePoints.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnLockPoints)).BeginInit();
      this.mnuLockPoints.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnChangeRootColor)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnMeasureRoots)).BeginInit();
      this.flp1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnUndo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnRedo)).BeginInit();
      this.flp5.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnFullScreen)).BeginInit();
      this.flp3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnEstimateRootArea)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnBrightness)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnContrast)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnGamma)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnShowHideRoots)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnShowHidePixels)).BeginInit();
      this.contextMenuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblEstimateRootArea
      // 
      this.lblEstimateRootArea.BackColor = System.Drawing.Color.Transparent;
      this.lblEstimateRootArea.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblEstimateRootArea.ForeColor = System.Drawing.Color.Gray;
      this.lblEstimateRootArea.Location = new System.Drawing.Point(3, 86);
      this.lblEstimateRootArea.Name = "lblEstimateRootArea";
      this.lblEstimateRootArea.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.lblEstimateRootArea.Size = new System.Drawing.Size(80, 30);
      this.lblEstimateRootArea.TabIndex = 65;
      this.lblEstimateRootArea.Text = "Estimate Root %";
      this.lblEstimateRootArea.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblMeasureRoot
      // 
      this.lblMeasureRoot.BackColor = System.Drawing.Color.Transparent;
      this.lblMeasureRoot.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblMeasureRoot.ForeColor = System.Drawing.Color.Gray;
      this.lblMeasureRoot.Location = new System.Drawing.Point(519, 86);
      this.lblMeasureRoot.Name = "lblMeasureRoot";
      this.lblMeasureRoot.Size = new System.Drawing.Size(80, 30);
      this.lblMeasureRoot.TabIndex = 68;
      this.lblMeasureRoot.Text = "Measure Manually";
      this.lblMeasureRoot.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblFullscreen
      // 
      this.lblFullscreen.BackColor = System.Drawing.Color.Transparent;
      this.lblFullscreen.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFullscreen.ForeColor = System.Drawing.Color.Gray;
      this.lblFullscreen.Location = new System.Drawing.Point(3, 86);
      this.lblFullscreen.Name = "lblFullscreen";
      this.lblFullscreen.Size = new System.Drawing.Size(80, 30);
      this.lblFullscreen.TabIndex = 66;
      this.lblFullscreen.Text = "Show Fullscreen";
      this.lblFullscreen.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblRedo
      // 
      this.lblRedo.BackColor = System.Drawing.Color.Transparent;
      this.lblRedo.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblRedo.ForeColor = System.Drawing.Color.Gray;
      this.lblRedo.Location = new System.Drawing.Point(89, 86);
      this.lblRedo.Name = "lblRedo";
      this.lblRedo.Size = new System.Drawing.Size(80, 30);
      this.lblRedo.TabIndex = 51;
      this.lblRedo.Text = "Redo";
      this.lblRedo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblUndo
      // 
      this.lblUndo.BackColor = System.Drawing.Color.Transparent;
      this.lblUndo.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblUndo.ForeColor = System.Drawing.Color.Gray;
      this.lblUndo.Location = new System.Drawing.Point(3, 86);
      this.lblUndo.Name = "lblUndo";
      this.lblUndo.Size = new System.Drawing.Size(80, 30);
      this.lblUndo.TabIndex = 50;
      this.lblUndo.Text = "Undo";
      this.lblUndo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblGamma
      // 
      this.lblGamma.BackColor = System.Drawing.Color.Transparent;
      this.lblGamma.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblGamma.ForeColor = System.Drawing.Color.Gray;
      this.lblGamma.Location = new System.Drawing.Point(261, 86);
      this.lblGamma.Name = "lblGamma";
      this.lblGamma.Size = new System.Drawing.Size(80, 30);
      this.lblGamma.TabIndex = 65;
      this.lblGamma.Text = "Image Gamma";
      this.lblGamma.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblContrast
      // 
      this.lblContrast.BackColor = System.Drawing.Color.Transparent;
      this.lblContrast.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblContrast.ForeColor = System.Drawing.Color.Gray;
      this.lblContrast.Location = new System.Drawing.Point(175, 86);
      this.lblContrast.Name = "lblContrast";
      this.lblContrast.Size = new System.Drawing.Size(80, 30);
      this.lblContrast.TabIndex = 64;
      this.lblContrast.Text = "Image Contrast";
      this.lblContrast.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblBrightness
      // 
      this.lblBrightness.BackColor = System.Drawing.Color.Transparent;
      this.lblBrightness.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblBrightness.ForeColor = System.Drawing.Color.Gray;
      this.lblBrightness.Location = new System.Drawing.Point(89, 86);
      this.lblBrightness.Name = "lblBrightness";
      this.lblBrightness.Size = new System.Drawing.Size(80, 30);
      this.lblBrightness.TabIndex = 63;
      this.lblBrightness.Text = "Image Brightness";
      this.lblBrightness.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblPixels
      // 
      this.lblPixels.BackColor = System.Drawing.Color.Transparent;
      this.lblPixels.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblPixels.ForeColor = System.Drawing.Color.Gray;
      this.lblPixels.Location = new System.Drawing.Point(433, 86);
      this.lblPixels.Name = "lblPixels";
      this.lblPixels.Size = new System.Drawing.Size(80, 30);
      this.lblPixels.TabIndex = 62;
      this.lblPixels.Text = "Show/Hide Pixels";
      this.lblPixels.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblRoots
      // 
      this.lblRoots.BackColor = System.Drawing.Color.Transparent;
      this.lblRoots.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblRoots.ForeColor = System.Drawing.Color.Gray;
      this.lblRoots.Location = new System.Drawing.Point(347, 86);
      this.lblRoots.Name = "lblRoots";
      this.lblRoots.Size = new System.Drawing.Size(80, 30);
      this.lblRoots.TabIndex = 61;
      this.lblRoots.Text = "Show/Hide Roots";
      this.lblRoots.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblFindRoots
      // 
      this.lblFindRoots.BackColor = System.Drawing.Color.Transparent;
      this.lblFindRoots.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFindRoots.ForeColor = System.Drawing.Color.Gray;
      this.lblFindRoots.Location = new System.Drawing.Point(175, 86);
      this.lblFindRoots.Name = "lblFindRoots";
      this.lblFindRoots.Size = new System.Drawing.Size(80, 30);
      this.lblFindRoots.TabIndex = 60;
      this.lblFindRoots.Text = "Auto Detect";
      this.lblFindRoots.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblLockPoints
      // 
      this.lblLockPoints.BackColor = System.Drawing.Color.Transparent;
      this.lblLockPoints.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblLockPoints.ForeColor = System.Drawing.Color.Gray;
      this.lblLockPoints.Location = new System.Drawing.Point(347, 86);
      this.lblLockPoints.Name = "lblLockPoints";
      this.lblLockPoints.Size = new System.Drawing.Size(80, 30);
      this.lblLockPoints.TabIndex = 59;
      this.lblLockPoints.Text = "Lock Points";
      this.lblLockPoints.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblChangeColor
      // 
      this.lblChangeColor.BackColor = System.Drawing.Color.Transparent;
      this.lblChangeColor.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblChangeColor.ForeColor = System.Drawing.Color.Gray;
      this.lblChangeColor.Location = new System.Drawing.Point(433, 86);
      this.lblChangeColor.Name = "lblChangeColor";
      this.lblChangeColor.Size = new System.Drawing.Size(80, 30);
      this.lblChangeColor.TabIndex = 58;
      this.lblChangeColor.Text = "Root Color";
      this.lblChangeColor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblAddPoint
      // 
      this.lblAddPoint.BackColor = System.Drawing.Color.Transparent;
      this.lblAddPoint.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblAddPoint.ForeColor = System.Drawing.Color.Gray;
      this.lblAddPoint.Location = new System.Drawing.Point(89, 86);
      this.lblAddPoint.Name = "lblAddPoint";
      this.lblAddPoint.Size = new System.Drawing.Size(80, 30);
      this.lblAddPoint.TabIndex = 57;
      this.lblAddPoint.Text = "Add/Edit Points";
      this.lblAddPoint.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblRemovePoint
      // 
      this.lblRemovePoint.BackColor = System.Drawing.Color.Transparent;
      this.lblRemovePoint.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblRemovePoint.ForeColor = System.Drawing.Color.Gray;
      this.lblRemovePoint.Location = new System.Drawing.Point(261, 86);
      this.lblRemovePoint.Name = "lblRemovePoint";
      this.lblRemovePoint.Size = new System.Drawing.Size(80, 30);
      this.lblRemovePoint.TabIndex = 56;
      this.lblRemovePoint.Text = "Remove Points";
      this.lblRemovePoint.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // lblMove
      // 
      this.lblMove.BackColor = System.Drawing.Color.Transparent;
      this.lblMove.Font = new System.Drawing.Font("Segoe UI", 8.25F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblMove.ForeColor = System.Drawing.Color.Gray;
      this.lblMove.Location = new System.Drawing.Point(3, 86);
      this.lblMove.Name = "lblMove";
      this.lblMove.Size = new System.Drawing.Size(80, 30);
      this.lblMove.TabIndex = 53;
      this.lblMove.Text = "Pan && Zoom";
      this.lblMove.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // toolbarDelayedRefresh
      // 
      this.toolbarDelayedRefresh.Tick += new System.EventHandler(this.toolbarDelayedRefresh_Tick);
      // 
      // pnlToolbarSeperator
      // 
      this.pnlToolbarSeperator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
      this.pnlToolbarSeperator.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlToolbarSeperator.Location = new System.Drawing.Point(0, 128);
      this.pnlToolbarSeperator.Name = "pnlToolbarSeperator";
      this.pnlToolbarSeperator.Size = new System.Drawing.Size(1913, 3);
      this.pnlToolbarSeperator.TabIndex = 87;
      // 
      // mnuImageAdjustments
      // 
      this.mnuImageAdjustments.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuImageAdjustments.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuImageAdjustments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMoveInstructions,
            this.timeoutToolStripMenuItem});
      this.mnuImageAdjustments.Name = "contextMenuStrip1";
      this.mnuImageAdjustments.Size = new System.Drawing.Size(305, 104);
      // 
      // mnuMoveInstructions
      // 
      this.mnuMoveInstructions.Name = "mnuMoveInstructions";
      this.mnuMoveInstructions.Size = new System.Drawing.Size(304, 50);
      this.mnuMoveInstructions.Text = "Instructions";
      // 
      // timeoutToolStripMenuItem
      // 
      this.timeoutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBox4});
      this.timeoutToolStripMenuItem.Name = "timeoutToolStripMenuItem";
      this.timeoutToolStripMenuItem.Size = new System.Drawing.Size(304, 50);
      this.timeoutToolStripMenuItem.Text = "Refresh Delay";
      // 
      // toolStripComboBox4
      // 
      this.toolStripComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.toolStripComboBox4.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.toolStripComboBox4.Items.AddRange(new object[] {
            "10 ms",
            "50 ms",
            "100 ms",
            "200 ms",
            "250 ms",
            "300 ms",
            "500 ms",
            "750 ms",
            "1 second"});
      this.toolStripComboBox4.Name = "toolStripComboBox4";
      this.toolStripComboBox4.Size = new System.Drawing.Size(250, 70);
      // 
      // mnuFindRoots
      // 
      this.mnuFindRoots.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuFindRoots.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuFindRoots.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFindRootsInstructions});
      this.mnuFindRoots.Name = "contextMenuStrip1";
      this.mnuFindRoots.Size = new System.Drawing.Size(275, 54);
      this.mnuFindRoots.Opening += new System.ComponentModel.CancelEventHandler(this.mnuDetectGrowth_Opening);
      // 
      // mnuFindRootsInstructions
      // 
      this.mnuFindRootsInstructions.Name = "mnuFindRootsInstructions";
      this.mnuFindRootsInstructions.Size = new System.Drawing.Size(274, 50);
      this.mnuFindRootsInstructions.Text = "Instructions";
      this.mnuFindRootsInstructions.Click += new System.EventHandler(this.mnuDetectGrowthInstructions_Click);
      // 
      // mnuPan
      // 
      this.mnuPan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuPan.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuPan.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMovePointsInstructions});
      this.mnuPan.Name = "contextMenuStrip1";
      this.mnuPan.Size = new System.Drawing.Size(275, 54);
      // 
      // mnuMovePointsInstructions
      // 
      this.mnuMovePointsInstructions.Name = "mnuMovePointsInstructions";
      this.mnuMovePointsInstructions.Size = new System.Drawing.Size(274, 50);
      this.mnuMovePointsInstructions.Text = "Instructions";
      this.mnuMovePointsInstructions.Click += new System.EventHandler(this.mnuPanAndZoomInstructions_Click);
      // 
      // mnuMeasureRoots
      // 
      this.mnuMeasureRoots.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuMeasureRoots.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuMeasureRoots.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem3});
      this.mnuMeasureRoots.Name = "contextMenuStrip1";
      this.mnuMeasureRoots.Size = new System.Drawing.Size(275, 54);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(274, 50);
      this.toolStripMenuItem3.Text = "Instructions";
      this.toolStripMenuItem3.Click += new System.EventHandler(this.mnuManualMeasurementToolInstructions_Click);
      // 
      // pnlIcons
      // 
      this.pnlIcons.BackColor = System.Drawing.Color.Black;
      this.pnlIcons.Controls.Add(this.tplIcons);
      this.pnlIcons.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlIcons.Location = new System.Drawing.Point(0, 0);
      this.pnlIcons.Name = "pnlIcons";
      this.pnlIcons.Size = new System.Drawing.Size(1913, 128);
      this.pnlIcons.TabIndex = 88;
      // 
      // tplIcons
      // 
      this.tplIcons.ColumnCount = 5;
      this.tplIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 215F));
      this.tplIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 625F));
      this.tplIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 522F));
      this.tplIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tplIcons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
      this.tplIcons.Controls.Add(this.flp2, 1, 0);
      this.tplIcons.Controls.Add(this.flp1, 0, 0);
      this.tplIcons.Controls.Add(this.flp5, 4, 0);
      this.tplIcons.Controls.Add(this.flp3, 2, 0);
      this.tplIcons.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tplIcons.Location = new System.Drawing.Point(0, 0);
      this.tplIcons.Name = "tplIcons";
      this.tplIcons.RowCount = 1;
      this.tplIcons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tplIcons.Size = new System.Drawing.Size(1913, 128);
      this.tplIcons.TabIndex = 0;
      // 
      // flp2
      // 
      this.flp2.Controls.Add(this.btnMove);
      this.flp2.Controls.Add(this.btnAddMovePoints);
      this.flp2.Controls.Add(this.btnFindRoots);
      this.flp2.Controls.Add(this.btnRemovePoint);
      this.flp2.Controls.Add(this.btnLockPoints);
      this.flp2.Controls.Add(this.btnChangeRootColor);
      this.flp2.Controls.Add(this.btnMeasureRoots);
      this.flp2.Controls.Add(this.lblMove);
      this.flp2.Controls.Add(this.lblAddPoint);
      this.flp2.Controls.Add(this.lblFindRoots);
      this.flp2.Controls.Add(this.lblRemovePoint);
      this.flp2.Controls.Add(this.lblLockPoints);
      this.flp2.Controls.Add(this.lblChangeColor);
      this.flp2.Controls.Add(this.lblMeasureRoot);
      this.flp2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flp2.Location = new System.Drawing.Point(218, 3);
      this.flp2.Name = "flp2";
      this.flp2.Size = new System.Drawing.Size(619, 122);
      this.flp2.TabIndex = 4;
      // 
      // btnMove
      // 
      this.btnMove.BackColor = System.Drawing.Color.Transparent;
      this.btnMove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMove.BackgroundImage")));
      this.btnMove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnMove.ContextMenuStrip = this.mnuPan;
      this.btnMove.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnMove.Image = ((System.Drawing.Image)(resources.GetObject("btnMove.Image")));
      this.btnMove.Location = new System.Drawing.Point(3, 3);
      this.btnMove.MaximumSize = new System.Drawing.Size(80, 80);
      this.btnMove.MinimumSize = new System.Drawing.Size(32, 32);
      this.btnMove.Name = "btnMove";
      this.btnMove.Size = new System.Drawing.Size(80, 80);
      this.btnMove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnMove.TabIndex = 66;
      this.btnMove.TabStop = false;
      this.btnMove.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMove_MouseDown);
      // 
      // btnAddMovePoints
      // 
      this.btnAddMovePoints.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnAddMovePoints.BackgroundImage")));
      this.btnAddMovePoints.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnAddMovePoints.ContextMenuStrip = this.mnuNewAddPoints;
      this.btnAddMovePoints.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnAddMovePoints.Image = ((System.Drawing.Image)(resources.GetObject("btnAddMovePoints.Image")));
      this.btnAddMovePoints.Location = new System.Drawing.Point(89, 3);
      this.btnAddMovePoints.Name = "btnAddMovePoints";
      this.btnAddMovePoints.Size = new System.Drawing.Size(80, 80);
      this.btnAddMovePoints.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnAddMovePoints.TabIndex = 76;
      this.btnAddMovePoints.TabStop = false;
      this.btnAddMovePoints.Click += new System.EventHandler(this.btnAddMovePoints_Click);
      // 
      // mnuNewAddPoints
      // 
      this.mnuNewAddPoints.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuNewAddPoints.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuNewAddPoints.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddPointsRange,
            this.mnuAddPointsSnapToRoot,
            this.mnuAddPointsBr,
            this.mnuAddPointsInstructions});
      this.mnuNewAddPoints.Name = "contextMenuStrip1";
      this.mnuNewAddPoints.Size = new System.Drawing.Size(303, 182);
      this.mnuNewAddPoints.Opening += new System.ComponentModel.CancelEventHandler(this.mnuAddPoints_Opening);
      // 
      // mnuAddPointsRange
      // 
      this.mnuAddPointsRange.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddPointsAuto1,
            this.mnuAddPointsAuto2,
            this.mnuAddPointsAuto3,
            this.mnuAddPointsRangeSelection});
      this.mnuAddPointsRange.Name = "mnuAddPointsRange";
      this.mnuAddPointsRange.Size = new System.Drawing.Size(302, 50);
      this.mnuAddPointsRange.Text = "Range";
      // 
      // mnuAddPointsAuto1
      // 
      this.mnuAddPointsAuto1.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuAddPointsAuto1.Image = RootSnap.Properties.Resources.SnapToPointEx4;
      this.mnuAddPointsAuto1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuAddPointsAuto1.Name = "mnuAddPointsAuto1";
      this.mnuAddPointsAuto1.Size = new System.Drawing.Size(339, 76);
      this.mnuAddPointsAuto1.Text = "10 mm";
      this.mnuAddPointsAuto1.Click += new System.EventHandler(this.mnuAddPointsRangeOptions_Click);
      // 
      // mnuAddPointsAuto2
      // 
      this.mnuAddPointsAuto2.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuAddPointsAuto2.Image = RootSnap.Properties.Resources.SnapToPointEx3;
      this.mnuAddPointsAuto2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuAddPointsAuto2.Name = "mnuAddPointsAuto2";
      this.mnuAddPointsAuto2.Size = new System.Drawing.Size(339, 76);
      this.mnuAddPointsAuto2.Text = "5 mm";
      this.mnuAddPointsAuto2.Click += new System.EventHandler(this.mnuAddPointsRangeOptions_Click);
      // 
      // mnuAddPointsAuto3
      // 
      this.mnuAddPointsAuto3.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuAddPointsAuto3.Image = RootSnap.Properties.Resources.SnapToPointEx7;
      this.mnuAddPointsAuto3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuAddPointsAuto3.Name = "mnuAddPointsAuto3";
      this.mnuAddPointsAuto3.Size = new System.Drawing.Size(339, 76);
      this.mnuAddPointsAuto3.Text = "1 mm";
      this.mnuAddPointsAuto3.Click += new System.EventHandler(this.mnuAddPointsRangeOptions_Click);
      // 
      // mnuAddPointsRangeSelection
      // 
      this.mnuAddPointsRangeSelection.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuAddPointsRangeSelection.IntegralHeight = false;
      this.mnuAddPointsRangeSelection.Items.AddRange(new object[] {
            "(auto)",
            "0.25 mm",
            "0.5 mm",
            "0.75 mm",
            "1 mm",
            "2 mm",
            "3 mm",
            "4 mm",
            "5 mm",
            "6 mm",
            "7 mm",
            "8 mm",
            "9 mm",
            "10 mm"});
      this.mnuAddPointsRangeSelection.Name = "mnuAddPointsRangeSelection";
      this.mnuAddPointsRangeSelection.Size = new System.Drawing.Size(225, 70);
      this.mnuAddPointsRangeSelection.SelectedIndexChanged += new System.EventHandler(this.mnuAddPointsRangeSelection_SelectedIndexChanged);
      this.mnuAddPointsRangeSelection.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mnuAddPointsRangeSelection_KeyDown);
      this.mnuAddPointsRangeSelection.TextChanged += new System.EventHandler(this.mnuAddPointsRangeSelection_TextChanged);
      // 
      // mnuAddPointsSnapToRoot
      // 
      this.mnuAddPointsSnapToRoot.Checked = true;
      this.mnuAddPointsSnapToRoot.CheckState = System.Windows.Forms.CheckState.Checked;
      this.mnuAddPointsSnapToRoot.Name = "mnuAddPointsSnapToRoot";
      this.mnuAddPointsSnapToRoot.Size = new System.Drawing.Size(302, 50);
      this.mnuAddPointsSnapToRoot.Text = "Snap To Root";
      this.mnuAddPointsSnapToRoot.Click += new System.EventHandler(this.mnuAddPointsSnapToRoot_Click);
      // 
      // mnuAddPointsBr
      // 
      this.mnuAddPointsBr.Name = "mnuAddPointsBr";
      this.mnuAddPointsBr.Size = new System.Drawing.Size(299, 6);
      // 
      // mnuAddPointsInstructions
      // 
      this.mnuAddPointsInstructions.Name = "mnuAddPointsInstructions";
      this.mnuAddPointsInstructions.Size = new System.Drawing.Size(302, 50);
      this.mnuAddPointsInstructions.Text = "Instructions";
      this.mnuAddPointsInstructions.Click += new System.EventHandler(this.mnuAddPointsInstructions_Click);
      // 
      // btnFindRoots
      // 
      this.btnFindRoots.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFindRoots.BackgroundImage")));
      this.btnFindRoots.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnFindRoots.ContextMenuStrip = this.mnuFindRoots;
      this.btnFindRoots.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnFindRoots.Image = RootSnap.Properties.Resources.Icon_Wand_Disabled;
      this.btnFindRoots.Location = new System.Drawing.Point(175, 3);
      this.btnFindRoots.Name = "btnFindRoots";
      this.btnFindRoots.Size = new System.Drawing.Size(80, 80);
      this.btnFindRoots.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnFindRoots.TabIndex = 65;
      this.btnFindRoots.TabStop = false;
      this.btnFindRoots.Click += new System.EventHandler(this.btnDetectGrowth_Click);
      // 
      // btnRemovePoint
      // 
      this.btnRemovePoint.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRemovePoint.BackgroundImage")));
      this.btnRemovePoint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnRemovePoint.ContextMenuStrip = this.mnuNewDeletePoints;
      this.btnRemovePoint.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnRemovePoint.Image = ((System.Drawing.Image)(resources.GetObject("btnRemovePoint.Image")));
      this.btnRemovePoint.Location = new System.Drawing.Point(261, 3);
      this.btnRemovePoint.Name = "btnRemovePoint";
      this.btnRemovePoint.Size = new System.Drawing.Size(80, 80);
      this.btnRemovePoint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnRemovePoint.TabIndex = 73;
      this.btnRemovePoint.TabStop = false;
      this.btnRemovePoint.Click += new System.EventHandler(this.btnRemovePoints_Click);
      // 
      // mnuNewDeletePoints
      // 
      this.mnuNewDeletePoints.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuNewDeletePoints.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuNewDeletePoints.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeletePointsRange,
            this.mnuRemovePointSplitRoots,
            this.mnuDeletePointsRemoveAll,
            this.toolStripSeparator2,
            this.mnuDeletePointsInstructions});
      this.mnuNewDeletePoints.Name = "contextMenuStrip1";
      this.mnuNewDeletePoints.Size = new System.Drawing.Size(290, 210);
      this.mnuNewDeletePoints.Opening += new System.ComponentModel.CancelEventHandler(this.mnuDeletePoints_Opening);
      // 
      // mnuDeletePointsRange
      // 
      this.mnuDeletePointsRange.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRemovePointOption1,
            this.mnuRemovePointOption2,
            this.mnuRemovePointOption3,
            this.mnuDeletePointsRangeSelection});
      this.mnuDeletePointsRange.Name = "mnuDeletePointsRange";
      this.mnuDeletePointsRange.Size = new System.Drawing.Size(289, 50);
      this.mnuDeletePointsRange.Text = "Range";
      // 
      // mnuRemovePointOption1
      // 
      this.mnuRemovePointOption1.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuRemovePointOption1.Image = RootSnap.Properties.Resources.SnapToPointEx4;
      this.mnuRemovePointOption1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuRemovePointOption1.Name = "mnuRemovePointOption1";
      this.mnuRemovePointOption1.Size = new System.Drawing.Size(339, 76);
      this.mnuRemovePointOption1.Text = "10 mm";
      this.mnuRemovePointOption1.Click += new System.EventHandler(this.mnuDeletePointRangeOptions_Click);
      // 
      // mnuRemovePointOption2
      // 
      this.mnuRemovePointOption2.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuRemovePointOption2.Image = RootSnap.Properties.Resources.SnapToPointEx3;
      this.mnuRemovePointOption2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuRemovePointOption2.Name = "mnuRemovePointOption2";
      this.mnuRemovePointOption2.Size = new System.Drawing.Size(339, 76);
      this.mnuRemovePointOption2.Text = "5 mm";
      this.mnuRemovePointOption2.Click += new System.EventHandler(this.mnuDeletePointRangeOptions_Click);
      // 
      // mnuRemovePointOption3
      // 
      this.mnuRemovePointOption3.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuRemovePointOption3.Image = RootSnap.Properties.Resources.SnapToPointEx7;
      this.mnuRemovePointOption3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuRemovePointOption3.Name = "mnuRemovePointOption3";
      this.mnuRemovePointOption3.Size = new System.Drawing.Size(339, 76);
      this.mnuRemovePointOption3.Text = "1 mm";
      this.mnuRemovePointOption3.Click += new System.EventHandler(this.mnuDeletePointRangeOptions_Click);
      // 
      // mnuDeletePointsRangeSelection
      // 
      this.mnuDeletePointsRangeSelection.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuDeletePointsRangeSelection.IntegralHeight = false;
      this.mnuDeletePointsRangeSelection.Items.AddRange(new object[] {
            "0.25 mm",
            "0.5 mm",
            "0.75 mm",
            "1 mm",
            "2 mm",
            "3 mm",
            "4 mm",
            "5 mm",
            "6 mm",
            "7 mm",
            "8 mm",
            "9 mm",
            "10 mm"});
      this.mnuDeletePointsRangeSelection.Name = "mnuDeletePointsRangeSelection";
      this.mnuDeletePointsRangeSelection.Size = new System.Drawing.Size(225, 70);
      this.mnuDeletePointsRangeSelection.SelectedIndexChanged += new System.EventHandler(this.mnuDeletePointsRangeSelection_SelectedIndexChanged);
      this.mnuDeletePointsRangeSelection.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mnuDeletePointsRangeSelection_KeyDown);
      this.mnuDeletePointsRangeSelection.TextChanged += new System.EventHandler(this.mnuDeletePointsRangeSelection_TextChanged);
      // 
      // mnuRemovePointSplitRoots
      // 
      this.mnuRemovePointSplitRoots.Checked = true;
      this.mnuRemovePointSplitRoots.CheckState = System.Windows.Forms.CheckState.Checked;
      this.mnuRemovePointSplitRoots.Name = "mnuRemovePointSplitRoots";
      this.mnuRemovePointSplitRoots.Size = new System.Drawing.Size(289, 50);
      this.mnuRemovePointSplitRoots.Text = "Split Roots";
      this.mnuRemovePointSplitRoots.Click += new System.EventHandler(this.mnuRemovePointSplitRoots_Click);
      // 
      // mnuDeletePointsRemoveAll
      // 
      this.mnuDeletePointsRemoveAll.Name = "mnuDeletePointsRemoveAll";
      this.mnuDeletePointsRemoveAll.Size = new System.Drawing.Size(289, 50);
      this.mnuDeletePointsRemoveAll.Text = "Remove All...";
      this.mnuDeletePointsRemoveAll.Click += new System.EventHandler(this.mnuDeletePointsRemoveAll_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(286, 6);
      // 
      // mnuDeletePointsInstructions
      // 
      this.mnuDeletePointsInstructions.Name = "mnuDeletePointsInstructions";
      this.mnuDeletePointsInstructions.Size = new System.Drawing.Size(289, 50);
      this.mnuDeletePointsInstructions.Text = "Instructions";
      this.mnuDeletePointsInstructions.Click += new System.EventHandler(this.mnuRemovePointsInstructions_Click);
      // 
      // btnLockPoints
      // 
      this.btnLockPoints.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLockPoints.BackgroundImage")));
      this.btnLockPoints.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnLockPoints.ContextMenuStrip = this.mnuLockPoints;
      this.btnLockPoints.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnLockPoints.Image = ((System.Drawing.Image)(resources.GetObject("btnLockPoints.Image")));
      this.btnLockPoints.Location = new System.Drawing.Point(347, 3);
      this.btnLockPoints.Name = "btnLockPoints";
      this.btnLockPoints.Size = new System.Drawing.Size(80, 80);
      this.btnLockPoints.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnLockPoints.TabIndex = 79;
      this.btnLockPoints.TabStop = false;
      this.btnLockPoints.Click += new System.EventHandler(this.btnLockPoints_Click);
      // 
      // mnuLockPoints
      // 
      this.mnuLockPoints.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
      this.mnuLockPoints.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.mnuLockPoints.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLockPointsRange,
            this.mnuLockPointsLockAll,
            this.mnuLockPointsUnlockAll,
            this.mnuLockPointsBR,
            this.mnuLockPointsInstructions});
      this.mnuLockPoints.Name = "contextMenuStrip1";
      this.mnuLockPoints.Size = new System.Drawing.Size(275, 210);
      this.mnuLockPoints.Opening += new System.ComponentModel.CancelEventHandler(this.mnuNewLockPoints_Opening);
      // 
      // mnuLockPointsRange
      // 
      this.mnuLockPointsRange.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLockPointsQ1,
            this.mnuLockPointsQ2,
            this.mnuLockPointsQ3,
            this.mnuLockPointsRangeSelection});
      this.mnuLockPointsRange.Name = "mnuLockPointsRange";
      this.mnuLockPointsRange.Size = new System.Drawing.Size(274, 50);
      this.mnuLockPointsRange.Text = "Range";
      // 
      // mnuLockPointsQ1
      // 
      this.mnuLockPointsQ1.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuLockPointsQ1.Image = RootSnap.Properties.Resources.SnapToPointEx4;
      this.mnuLockPointsQ1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuLockPointsQ1.Name = "mnuLockPointsQ1";
      this.mnuLockPointsQ1.Size = new System.Drawing.Size(339, 76);
      this.mnuLockPointsQ1.Text = "10 mm";
      this.mnuLockPointsQ1.Click += new System.EventHandler(this.mnuLockPointsRangeOptions_Click);
      // 
      // mnuLockPointsQ2
      // 
      this.mnuLockPointsQ2.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuLockPointsQ2.Image = RootSnap.Properties.Resources.SnapToPointEx3;
      this.mnuLockPointsQ2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuLockPointsQ2.Name = "mnuLockPointsQ2";
      this.mnuLockPointsQ2.Size = new System.Drawing.Size(339, 76);
      this.mnuLockPointsQ2.Text = "5 mm";
      this.mnuLockPointsQ2.Click += new System.EventHandler(this.mnuLockPointsRangeOptions_Click);
      // 
      // mnuLockPointsQ3
      // 
      this.mnuLockPointsQ3.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuLockPointsQ3.Image = RootSnap.Properties.Resources.SnapToPointEx7;
      this.mnuLockPointsQ3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mnuLockPointsQ3.Name = "mnuLockPointsQ3";
      this.mnuLockPointsQ3.Size = new System.Drawing.Size(339, 76);
      this.mnuLockPointsQ3.Text = "1 mm";
      this.mnuLockPointsQ3.Click += new System.EventHandler(this.mnuLockPointsRangeOptions_Click);
      // 
      // mnuLockPointsRangeSelection
      // 
      this.mnuLockPointsRangeSelection.Font = new System.Drawing.Font("Segoe UI", 35F);
      this.mnuLockPointsRangeSelection.IntegralHeight = false;
      this.mnuLockPointsRangeSelection.Items.AddRange(new object[] {
            "0.25 mm",
            "0.5 mm",
            "0.75 mm",
            "1 mm",
            "2 mm",
            "3 mm",
            "4 mm",
            "5 mm",
            "6 mm",
            "7 mm",
            "8 mm",
            "9 mm",
            "10 mm"});
      this.mnuLockPointsRangeSelection.Name = "mnuLockPointsRangeSelection";
      this.mnuLockPointsRangeSelection.Size = new System.Drawing.Size(225, 70);
      this.mnuLockPointsRangeSelection.SelectedIndexChanged += new System.EventHandler(this.mnuLockPointsRangeSelection_SelectedIndexChanged);
      this.mnuLockPointsRangeSelection.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mnuLockPointsRangeSelection_KeyDown);
      this.mnuLockPointsRangeSelection.TextChanged += new System.EventHandler(this.mnuLockPointsRangeSelection_TextChanged);
      // 
      // mnuLockPointsLockAll
      // 
      this.mnuLockPointsLockAll.Name = "mnuLockPointsLockAll";
      this.mnuLockPointsLockAll.Size = new System.Drawing.Size(274, 50);
      this.mnuLockPointsLockAll.Text = "Lock All...";
      this.mnuLockPointsLockAll.Click += new System.EventHandler(this.mnuLockAll_Click);
      // 
      // mnuLockPointsUnlockAll
      // 
      this.mnuLockPointsUnlockAll.Name = "mnuLockPointsUnlockAll";
      this.mnuLockPointsUnlockAll.Size = new System.Drawing.Size(274, 50);
      this.mnuLockPointsUnlockAll.Text = "Unlock All...";
      this.mnuLockPointsUnlockAll.Click += new System.EventHandler(this.mnuLockPointsUnlockAll_Click);
      // 
      // mnuLockPointsBR
      // 
      this.mnuLockPointsBR.Name = "mnuLockPointsBR";
      this.mnuLockPointsBR.Size = new System.Drawing.Size(271, 6);
      // 
      // mnuLockPointsInstructions
      // 
      this.mnuLockPointsInstructions.Name = "mnuLockPointsInstructions";
      this.mnuLockPointsInstructions.Size = new System.Drawing.Size(274, 50);
      this.mnuLockPointsInstructions.Text = "Instructions";
      this.mnuLockPointsInstructions.Click += new System.EventHandler(this.mnuLockPointsInstructions_Click);
      // 
      // btnChangeRootColor
      // 
      this.btnChangeRootColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChangeRootColor.BackgroundImage")));
      this.btnChangeRootColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnChangeRootColor.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnChangeRootColor.Image = ((System.Drawing.Image)(resources.GetObject("btnChangeRootColor.Image")));
      this.btnChangeRootColor.Location = new System.Drawing.Point(433, 3);
      this.btnChangeRootColor.Name = "btnChangeRootColor";
      this.btnChangeRootColor.Size = new System.Drawing.Size(80, 80);
      this.btnChangeRootColor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnChangeRootColor.TabIndex = 67;
      this.btnChangeRootColor.TabStop = false;
      this.btnChangeRootColor.Click += new System.EventHandler(this.btnChangeRootColor_Click);
      // 
      // btnMeasureRoots
      // 
      this.btnMeasureRoots.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMeasureRoots.BackgroundImage")));
      this.btnMeasureRoots.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnMeasureRoots.ContextMenuStrip = this.mnuMeasureRoots;
      this.btnMeasureRoots.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnMeasureRoots.Image = RootSnap.Properties.Resources.measure_disabled;
      this.btnMeasureRoots.Location = new System.Drawing.Point(519, 3);
      this.btnMeasureRoots.Name = "btnMeasureRoots";
      this.btnMeasureRoots.Size = new System.Drawing.Size(80, 80);
      this.btnMeasureRoots.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnMeasureRoots.TabIndex = 84;
      this.btnMeasureRoots.TabStop = false;
      this.btnMeasureRoots.Click += new System.EventHandler(this.btnManualMeasurementTool_Click);
      // 
      // flp1
      // 
      this.flp1.Controls.Add(this.btnUndo);
      this.flp1.Controls.Add(this.btnRedo);
      this.flp1.Controls.Add(this.lblUndo);
      this.flp1.Controls.Add(this.lblRedo);
      this.flp1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flp1.Location = new System.Drawing.Point(3, 3);
      this.flp1.Name = "flp1";
      this.flp1.Size = new System.Drawing.Size(209, 122);
      this.flp1.TabIndex = 5;
      // 
      // btnUndo
      // 
      this.btnUndo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUndo.BackgroundImage")));
      this.btnUndo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnUndo.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("btnUndo.Image")));
      this.btnUndo.Location = new System.Drawing.Point(3, 3);
      this.btnUndo.MaximumSize = new System.Drawing.Size(80, 80);
      this.btnUndo.MinimumSize = new System.Drawing.Size(40, 40);
      this.btnUndo.Name = "btnUndo";
      this.btnUndo.Size = new System.Drawing.Size(80, 80);
      this.btnUndo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnUndo.TabIndex = 80;
      this.btnUndo.TabStop = false;
      this.btnUndo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnUndo_MouseDown);
      this.btnUndo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUndo_MouseUp);
      // 
      // btnRedo
      // 
      this.btnRedo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRedo.BackgroundImage")));
      this.btnRedo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnRedo.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnRedo.Image = ((System.Drawing.Image)(resources.GetObject("btnRedo.Image")));
      this.btnRedo.Location = new System.Drawing.Point(89, 3);
      this.btnRedo.MaximumSize = new System.Drawing.Size(80, 80);
      this.btnRedo.MinimumSize = new System.Drawing.Size(40, 40);
      this.btnRedo.Name = "btnRedo";
      this.btnRedo.Size = new System.Drawing.Size(80, 80);
      this.btnRedo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnRedo.TabIndex = 81;
      this.btnRedo.TabStop = false;
      this.btnRedo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnRedo_MouseDown);
      this.btnRedo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRedo_MouseUp);
      // 
      // flp5
      // 
      this.flp5.Controls.Add(this.btnFullScreen);
      this.flp5.Controls.Add(this.lblFullscreen);
      this.flp5.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flp5.Location = new System.Drawing.Point(1846, 3);
      this.flp5.Name = "flp5";
      this.flp5.Size = new System.Drawing.Size(64, 122);
      this.flp5.TabIndex = 6;
      // 
      // btnFullScreen
      // 
      this.btnFullScreen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFullScreen.BackgroundImage")));
      this.btnFullScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnFullScreen.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnFullScreen.Image = ((System.Drawing.Image)(resources.GetObject("btnFullScreen.Image")));
      this.btnFullScreen.Location = new System.Drawing.Point(3, 3);
      this.btnFullScreen.Name = "btnFullScreen";
      this.btnFullScreen.Size = new System.Drawing.Size(80, 80);
      this.btnFullScreen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnFullScreen.TabIndex = 70;
      this.btnFullScreen.TabStop = false;
      this.btnFullScreen.Click += new System.EventHandler(this.btnFullScreen_Click);
      // 
      // flp3
      // 
      this.flp3.BackColor = System.Drawing.Color.Black;
      this.flp3.Controls.Add(this.btnEstimateRootArea);
      this.flp3.Controls.Add(this.btnBrightness);
      this.flp3.Controls.Add(this.btnContrast);
      this.flp3.Controls.Add(this.btnGamma);
      this.flp3.Controls.Add(this.btnShowHideRoots);
      this.flp3.Controls.Add(this.btnShowHidePixels);
      this.flp3.Controls.Add(this.lblEstimateRootArea);
      this.flp3.Controls.Add(this.lblBrightness);
      this.flp3.Controls.Add(this.lblContrast);
      this.flp3.Controls.Add(this.lblGamma);
      this.flp3.Controls.Add(this.lblRoots);
      this.flp3.Controls.Add(this.lblPixels);
      this.flp3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flp3.Location = new System.Drawing.Point(843, 3);
      this.flp3.Name = "flp3";
      this.flp3.Size = new System.Drawing.Size(516, 122);
      this.flp3.TabIndex = 7;
      // 
      // btnEstimateRootArea
      // 
      this.btnEstimateRootArea.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEstimateRootArea.BackgroundImage")));
      this.btnEstimateRootArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnEstimateRootArea.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnEstimateRootArea.Image = RootSnap.Properties.Resources.estimaterootsoilratio_icon_disabled;
      this.btnEstimateRootArea.Location = new System.Drawing.Point(3, 3);
      this.btnEstimateRootArea.Name = "btnEstimateRootArea";
      this.btnEstimateRootArea.Size = new System.Drawing.Size(80, 80);
      this.btnEstimateRootArea.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnEstimateRootArea.TabIndex = 86;
      this.btnEstimateRootArea.TabStop = false;
      this.btnEstimateRootArea.Click += new System.EventHandler(this.btnEstimateRootSoilRatio_Click);
      // 
      // btnBrightness
      // 
      this.btnBrightness.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBrightness.BackgroundImage")));
      this.btnBrightness.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnBrightness.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnBrightness.Image = ((System.Drawing.Image)(resources.GetObject("btnBrightness.Image")));
      this.btnBrightness.Location = new System.Drawing.Point(89, 3);
      this.btnBrightness.Name = "btnBrightness";
      this.btnBrightness.Size = new System.Drawing.Size(80, 80);
      this.btnBrightness.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnBrightness.TabIndex = 75;
      this.btnBrightness.TabStop = false;
      this.btnBrightness.Click += new System.EventHandler(this.btnBrightness_Click);
      // 
      // btnContrast
      // 
      this.btnContrast.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnContrast.BackgroundImage")));
      this.btnContrast.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnContrast.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnContrast.Image = ((System.Drawing.Image)(resources.GetObject("btnContrast.Image")));
      this.btnContrast.Location = new System.Drawing.Point(175, 3);
      this.btnContrast.Name = "btnContrast";
      this.btnContrast.Size = new System.Drawing.Size(80, 80);
      this.btnContrast.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnContrast.TabIndex = 77;
      this.btnContrast.TabStop = false;
      this.btnContrast.Click += new System.EventHandler(this.btnContrast_Click);
      // 
      // btnGamma
      // 
      this.btnGamma.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnGamma.BackgroundImage")));
      this.btnGamma.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnGamma.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnGamma.Image = ((System.Drawing.Image)(resources.GetObject("btnGamma.Image")));
      this.btnGamma.Location = new System.Drawing.Point(261, 3);
      this.btnGamma.Name = "btnGamma";
      this.btnGamma.Size = new System.Drawing.Size(80, 80);
      this.btnGamma.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnGamma.TabIndex = 78;
      this.btnGamma.TabStop = false;
      this.btnGamma.Click += new System.EventHandler(this.btnGamma_Click);
      // 
      // btnShowHideRoots
      // 
      this.btnShowHideRoots.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnShowHideRoots.BackgroundImage")));
      this.btnShowHideRoots.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnShowHideRoots.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnShowHideRoots.Image = ((System.Drawing.Image)(resources.GetObject("btnShowHideRoots.Image")));
      this.btnShowHideRoots.Location = new System.Drawing.Point(347, 3);
      this.btnShowHideRoots.Name = "btnShowHideRoots";
      this.btnShowHideRoots.Size = new System.Drawing.Size(80, 80);
      this.btnShowHideRoots.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnShowHideRoots.TabIndex = 72;
      this.btnShowHideRoots.TabStop = false;
      this.btnShowHideRoots.Click += new System.EventHandler(this.btnShowHideRoots_Click);
      // 
      // btnShowHidePixels
      // 
      this.btnShowHidePixels.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnShowHidePixels.BackgroundImage")));
      this.btnShowHidePixels.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnShowHidePixels.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnShowHidePixels.Image = ((System.Drawing.Image)(resources.GetObject("btnShowHidePixels.Image")));
      this.btnShowHidePixels.Location = new System.Drawing.Point(433, 3);
      this.btnShowHidePixels.Name = "btnShowHidePixels";
      this.btnShowHidePixels.Size = new System.Drawing.Size(80, 80);
      this.btnShowHidePixels.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.btnShowHidePixels.TabIndex = 74;
      this.btnShowHidePixels.TabStop = false;
      this.btnShowHidePixels.Click += new System.EventHandler(this.btnShowHidePixels_Click);
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Font = new System.Drawing.Font("Segoe UI", 25F);
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asdadToolStripMenuItem,
            this.sdfsToolStripMenuItem,
            this.sdfToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(221, 166);
      // 
      // asdadToolStripMenuItem
      // 
      this.asdadToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.asdadToolStripMenuItem.Image = RootSnap.Properties.Resources.estimaterootsoilratio_icon;
      this.asdadToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.asdadToolStripMenuItem.Name = "asdadToolStripMenuItem";
      this.asdadToolStripMenuItem.Size = new System.Drawing.Size(220, 54);
      this.asdadToolStripMenuItem.Text = "asdad";
      // 
      // sdfsToolStripMenuItem
      // 
      this.sdfsToolStripMenuItem.Image = RootSnap.Properties.Resources.Icon_Brightness;
      this.sdfsToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.sdfsToolStripMenuItem.Name = "sdfsToolStripMenuItem";
      this.sdfsToolStripMenuItem.Size = new System.Drawing.Size(220, 54);
      this.sdfsToolStripMenuItem.Text = "sdfs";
      // 
      // sdfToolStripMenuItem
      // 
      this.sdfToolStripMenuItem.Name = "sdfToolStripMenuItem";
      this.sdfToolStripMenuItem.Size = new System.Drawing.Size(220, 54);
      this.sdfToolStripMenuItem.Text = "sdf";
      // 
      // MainToolbarPanel
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.Color.Black;
      this.Controls.Add(this.pnlIcons);
      this.Controls.Add(this.pnlToolbarSeperator);
      this.DoubleBuffered = true;
      this.Name = "MainToolbarPanel";
      this.Size = new System.Drawing.Size(1913, 131);
      this.Resize += new System.EventHandler(this.MainToolBar_Resize);
      this.mnuImageAdjustments.ResumeLayout(false);
      this.mnuFindRoots.ResumeLayout(false);
      this.mnuPan.ResumeLayout(false);
      this.mnuMeasureRoots.ResumeLayout(false);
      this.pnlIcons.ResumeLayout(false);
      this.tplIcons.ResumeLayout(false);
      this.flp2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnMove)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnAddMovePoints)).EndInit();
      this.mnuNewAddPoints.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnFindRoots)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnRemovePoint)).EndInit();
      this.mnuNewDeletePoints.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnLockPoints)).EndInit();
      this.mnuLockPoints.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnChangeRootColor)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnMeasureRoots)).EndInit();
      this.flp1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnUndo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnRedo)).EndInit();
      this.flp5.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnFullScreen)).EndInit();
      this.flp3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.btnEstimateRootArea)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnBrightness)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnContrast)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnGamma)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnShowHideRoots)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnShowHidePixels)).EndInit();
      this.contextMenuStrip1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.Label lblEstimateRootArea;
    private System.Windows.Forms.Label lblMeasureRoot;
    private System.Windows.Forms.Label lblFullscreen;
    private System.Windows.Forms.Label lblRedo;
    private System.Windows.Forms.Label lblUndo;
    private System.Windows.Forms.Label lblGamma;
    private System.Windows.Forms.Label lblContrast;
    private System.Windows.Forms.Label lblBrightness;
    private System.Windows.Forms.Label lblPixels;
    private System.Windows.Forms.Label lblRoots;
    private System.Windows.Forms.Label lblFindRoots;
    private System.Windows.Forms.Label lblLockPoints;
    private System.Windows.Forms.Label lblChangeColor;
    private System.Windows.Forms.Label lblAddPoint;
    private System.Windows.Forms.Label lblRemovePoint;
    private System.Windows.Forms.Label lblMove;
    private System.Windows.Forms.PictureBox btnShowHidePixels;
    private System.Windows.Forms.PictureBox btnFindRoots;
    private System.Windows.Forms.PictureBox btnBrightness;
    private System.Windows.Forms.PictureBox btnRemovePoint;
    private System.Windows.Forms.PictureBox btnLockPoints;
    private System.Windows.Forms.PictureBox btnChangeRootColor;
    private System.Windows.Forms.PictureBox btnContrast;
    private System.Windows.Forms.PictureBox btnShowHideRoots;
    private System.Windows.Forms.PictureBox btnFullScreen;
    private System.Windows.Forms.PictureBox btnMove;
    private System.Windows.Forms.PictureBox btnGamma;
    private System.Windows.Forms.PictureBox btnRedo;
    private System.Windows.Forms.PictureBox btnUndo;
    private System.Windows.Forms.PictureBox btnMeasureRoots;
    private System.Windows.Forms.PictureBox btnEstimateRootArea;
    public System.Windows.Forms.PictureBox btnAddMovePoints;
    private System.Windows.Forms.Timer toolbarDelayedRefresh;
    private System.Windows.Forms.Panel pnlToolbarSeperator;
    private System.Windows.Forms.ContextMenuStrip mnuImageAdjustments;
    private System.Windows.Forms.ToolStripMenuItem mnuMoveInstructions;
    private System.Windows.Forms.ToolStripMenuItem timeoutToolStripMenuItem;
    private System.Windows.Forms.ToolStripComboBox toolStripComboBox4;
    private System.Windows.Forms.ContextMenuStrip mnuPan;
    private System.Windows.Forms.ToolStripMenuItem mnuMovePointsInstructions;
    private System.Windows.Forms.ContextMenuStrip mnuFindRoots;
    private System.Windows.Forms.ToolStripMenuItem mnuFindRootsInstructions;
    private System.Windows.Forms.ContextMenuStrip mnuMeasureRoots;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
    private System.Windows.Forms.Panel pnlIcons;
    private System.Windows.Forms.TableLayoutPanel tplIcons;
    private System.Windows.Forms.FlowLayoutPanel flp2;
    private System.Windows.Forms.FlowLayoutPanel flp1;
    private System.Windows.Forms.FlowLayoutPanel flp5;
    private System.Windows.Forms.FlowLayoutPanel flp3;
    private System.Windows.Forms.ContextMenuStrip mnuNewAddPoints;
    private System.Windows.Forms.ToolStripMenuItem mnuAddPointsRange;
    private System.Windows.Forms.ToolStripComboBox mnuAddPointsRangeSelection;
    private System.Windows.Forms.ToolStripSeparator mnuAddPointsBr;
    private System.Windows.Forms.ToolStripMenuItem mnuAddPointsInstructions;
    private System.Windows.Forms.ToolStripMenuItem mnuAddPointsAuto3;
    private System.Windows.Forms.ToolStripMenuItem mnuAddPointsAuto2;
    private System.Windows.Forms.ToolStripMenuItem mnuAddPointsAuto1;
    public System.Windows.Forms.ToolStripMenuItem mnuAddPointsSnapToRoot;
    private System.Windows.Forms.ContextMenuStrip mnuNewDeletePoints;
    private System.Windows.Forms.ToolStripMenuItem mnuDeletePointsRange;
    private System.Windows.Forms.ToolStripMenuItem mnuRemovePointOption1;
    private System.Windows.Forms.ToolStripMenuItem mnuRemovePointOption2;
    private System.Windows.Forms.ToolStripMenuItem mnuRemovePointOption3;
    private System.Windows.Forms.ToolStripComboBox mnuDeletePointsRangeSelection;
    public System.Windows.Forms.ToolStripMenuItem mnuRemovePointSplitRoots;
    public System.Windows.Forms.ToolStripMenuItem mnuDeletePointsRemoveAll;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem mnuDeletePointsInstructions;
    private System.Windows.Forms.ContextMenuStrip mnuLockPoints;
    private System.Windows.Forms.ToolStripMenuItem mnuLockPointsRange;
    private System.Windows.Forms.ToolStripMenuItem mnuLockPointsQ1;
    private System.Windows.Forms.ToolStripMenuItem mnuLockPointsQ2;
    private System.Windows.Forms.ToolStripMenuItem mnuLockPointsQ3;
    private System.Windows.Forms.ToolStripComboBox mnuLockPointsRangeSelection;
    public System.Windows.Forms.ToolStripMenuItem mnuLockPointsLockAll;
    private System.Windows.Forms.ToolStripSeparator mnuLockPointsBR;
    private System.Windows.Forms.ToolStripMenuItem mnuLockPointsInstructions;
    private System.Windows.Forms.ToolStripMenuItem mnuLockPointsUnlockAll;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem asdadToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem sdfsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem sdfToolStripMenuItem;
  }
}
