namespace RootSnap
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mnuImageToolbarContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setAsDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.delayedRefresh = new System.Windows.Forms.Timer(this.components);
            this.openProject = new System.Windows.Forms.OpenFileDialog();
            this.saveProject = new System.Windows.Forms.SaveFileDialog();
            this.popupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsFile = new System.Windows.Forms.ToolStripMenuItem();
            this.newWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openWorkspaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsEdit2 = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsEdit1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditDeleteCurrentRoot = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditLockCurrentRoot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuMigrateRoots = new System.Windows.Forms.ToolStripMenuItem();
            this.tubeAngleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cboTubeAngle = new System.Windows.Forms.ToolStripComboBox();
            this.mnuEditDefaultRootStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.txtDefaultRootStatus = new System.Windows.Forms.ToolStripTextBox();
            this.tsView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavigationWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavWindowVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavWindowSnapToGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNavWindowShowGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuZoom100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewPanels = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowPointDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowRootDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowImagePanel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowTubePanel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewLayers = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowPreviousRoots = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.showToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIconLabels = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowLargeIcons = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.releaseNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMainMenu = new System.Windows.Forms.MenuStrip();
            this.mnuLicenseKeyNag = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlShowMenuTrigger = new System.Windows.Forms.Panel();
            this.hideMainMenuTimer = new System.Windows.Forms.Timer(this.components);
            this.picColors = new System.Windows.Forms.PictureBox();
            this.exportSession = new System.Windows.Forms.SaveFileDialog();
            this.mnuWindowsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuWindowsImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.pnlTubeDetails = new RootSnap.Panels.TubePanel();
            this.pnlImageDetails = new RootSnap.Panels.ImagePanel();
            this.pnlPreviewImages = new RootSnap.Controls.PreviewImageEffect();
            this.pnlPointDetails = new RootSnap.Panels.PointPanel();
            this.pnlRootDetails = new RootSnap.Panels.RootPanel();
            this.RootCanvas = new RootSnap.Dialogs.Controls.ScanCanvas();
            this.pnlToolbar = new RootSnap.Dialogs.MainForm.Controls.MainToolbarPanel();
            this.mnuImageToolbarContext.SuspendLayout();
            this.mnuMainMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picColors)).BeginInit();
            this.mnuWindowsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuImageToolbarContext
            // 
            this.mnuImageToolbarContext.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.mnuImageToolbarContext.Font = new System.Drawing.Font("Segoe UI", 25F);
            this.mnuImageToolbarContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAsDefaultToolStripMenuItem});
            this.mnuImageToolbarContext.Name = "contextMenuStrip1";
            this.mnuImageToolbarContext.Size = new System.Drawing.Size(303, 54);
            // 
            // setAsDefaultToolStripMenuItem
            // 
            this.setAsDefaultToolStripMenuItem.Name = "setAsDefaultToolStripMenuItem";
            this.setAsDefaultToolStripMenuItem.Size = new System.Drawing.Size(302, 50);
            this.setAsDefaultToolStripMenuItem.Text = "Set as default";
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.Filter = "Image Files|*.jpg;*.tiff;*.tif;*.png;*.bmp;*.gif";
            this.OpenFileDialog.Multiselect = true;
            this.OpenFileDialog.SupportMultiDottedExtensions = true;
            // 
            // delayedRefresh
            // 
            this.delayedRefresh.Interval = 200;
            this.delayedRefresh.Tick += new System.EventHandler(this.delayedRefresh_Tick);
            // 
            // openProject
            // 
            this.openProject.Filter = "RootSnap Project Files|*.rsp";
            this.openProject.Multiselect = true;
            this.openProject.SupportMultiDottedExtensions = true;
            // 
            // saveProject
            // 
            this.saveProject.FileName = "Untitled.rsp";
            this.saveProject.Filter = "RootSnap Project Files|*.rsp";
            this.saveProject.SupportMultiDottedExtensions = true;
            // 
            // popupMenu
            // 
            this.popupMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.popupMenu.Font = new System.Drawing.Font("Segoe UI", 25F);
            this.popupMenu.Name = "contextMenuStrip1";
            this.popupMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // tsFile
            // 
            this.tsFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newWorkspaceToolStripMenuItem,
            this.openWorkspaceToolStripMenuItem,
            this.toolStripMenuItem6,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem5,
            this.mnuFileImport,
            this.toolStripMenuItem14,
            this.toolStripMenuItem13,
            this.exitToolStripMenuItem});
            this.tsFile.Font = new System.Drawing.Font("Segoe UI", 17.5F);
            this.tsFile.Name = "tsFile";
            this.tsFile.Size = new System.Drawing.Size(64, 36);
            this.tsFile.Text = "File";
            this.tsFile.DropDownClosed += new System.EventHandler(this.GenericMenuItem_DropDownClosed);
            this.tsFile.DropDownOpening += new System.EventHandler(this.tsFile_DropDownOpening);
            // 
            // newWorkspaceToolStripMenuItem
            // 
            this.newWorkspaceToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.newWorkspaceToolStripMenuItem.Name = "newWorkspaceToolStripMenuItem";
            this.newWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.newWorkspaceToolStripMenuItem.Text = "&New";
            this.newWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.mnuFile_New_Click);
            // 
            // openWorkspaceToolStripMenuItem
            // 
            this.openWorkspaceToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.openWorkspaceToolStripMenuItem.Name = "openWorkspaceToolStripMenuItem";
            this.openWorkspaceToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this.openWorkspaceToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.openWorkspaceToolStripMenuItem.Text = "&Open";
            this.openWorkspaceToolStripMenuItem.Click += new System.EventHandler(this.mnuFile_Open_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(335, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.mnuFile_Save_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.saveAsToolStripMenuItem.Text = "Save &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.mnuFile_SaveAs_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(335, 6);
            // 
            // mnuFileImport
            // 
            this.mnuFileImport.Enabled = false;
            this.mnuFileImport.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuFileImport.Name = "mnuFileImport";
            this.mnuFileImport.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.mnuFileImport.Size = new System.Drawing.Size(338, 50);
            this.mnuFileImport.Text = "Import...";
            this.mnuFileImport.Click += new System.EventHandler(this.mnuFileImport_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(338, 50);
            this.toolStripMenuItem14.Text = "Export...";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.exportProjectToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(335, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.mnuFile_Exit_Click);
            // 
            // tsEdit2
            // 
            this.tsEdit2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem,
            this.tsEdit1,
            this.mnuEditDeleteCurrentRoot,
            this.mnuEditLockCurrentRoot,
            this.toolStripMenuItem3,
            this.mnuMigrateRoots,
            this.tubeAngleToolStripMenuItem,
            this.mnuEditDefaultRootStatus});
            this.tsEdit2.Font = new System.Drawing.Font("Segoe UI", 17.5F);
            this.tsEdit2.Name = "tsEdit2";
            this.tsEdit2.Size = new System.Drawing.Size(67, 36);
            this.tsEdit2.Text = "Edit";
            this.tsEdit2.DropDownClosed += new System.EventHandler(this.GenericMenuItem_DropDownClosed);
            this.tsEdit2.DropDownOpening += new System.EventHandler(this.tsEdit_DropDownOpening);
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control)));
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(518, 50);
            this.undoToolStripMenuItem.Text = "Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control)));
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(518, 50);
            this.redoToolStripMenuItem.Text = "Redo";
            this.redoToolStripMenuItem.Click += new System.EventHandler(this.redoToolStripMenuItem_Click);
            // 
            // tsEdit1
            // 
            this.tsEdit1.Name = "tsEdit1";
            this.tsEdit1.Size = new System.Drawing.Size(515, 6);
            // 
            // mnuEditDeleteCurrentRoot
            // 
            this.mnuEditDeleteCurrentRoot.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuEditDeleteCurrentRoot.Name = "mnuEditDeleteCurrentRoot";
            this.mnuEditDeleteCurrentRoot.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Back)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.mnuEditDeleteCurrentRoot.Size = new System.Drawing.Size(518, 50);
            this.mnuEditDeleteCurrentRoot.Text = "Delete Current Root";
            this.mnuEditDeleteCurrentRoot.Click += new System.EventHandler(this.mnuEditDeleteCurrentRoot_Click);
            // 
            // mnuEditLockCurrentRoot
            // 
            this.mnuEditLockCurrentRoot.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuEditLockCurrentRoot.Name = "mnuEditLockCurrentRoot";
            this.mnuEditLockCurrentRoot.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control)));
            this.mnuEditLockCurrentRoot.Size = new System.Drawing.Size(518, 50);
            this.mnuEditLockCurrentRoot.Text = "Lock Current Root";
            this.mnuEditLockCurrentRoot.Click += new System.EventHandler(this.mnuEditLockCurrentRoot_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(515, 6);
            // 
            // mnuMigrateRoots
            // 
            this.mnuMigrateRoots.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuMigrateRoots.Name = "mnuMigrateRoots";
            this.mnuMigrateRoots.Size = new System.Drawing.Size(518, 50);
            this.mnuMigrateRoots.Text = "Migrate Roots";
            this.mnuMigrateRoots.Click += new System.EventHandler(this.mnuMigrateRoots_Click);
            // 
            // tubeAngleToolStripMenuItem
            // 
            this.tubeAngleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cboTubeAngle});
            this.tubeAngleToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.tubeAngleToolStripMenuItem.Name = "tubeAngleToolStripMenuItem";
            this.tubeAngleToolStripMenuItem.Size = new System.Drawing.Size(518, 50);
            this.tubeAngleToolStripMenuItem.Text = "Tube Angle";
            // 
            // cboTubeAngle
            // 
            this.cboTubeAngle.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.cboTubeAngle.Items.AddRange(new object[] {
            "0°",
            "45°",
            "90°"});
            this.cboTubeAngle.MaxLength = 5;
            this.cboTubeAngle.Name = "cboTubeAngle";
            this.cboTubeAngle.Size = new System.Drawing.Size(121, 53);
            this.cboTubeAngle.TextChanged += new System.EventHandler(this.cboTubeAngle_TextChanged);
            // 
            // mnuEditDefaultRootStatus
            // 
            this.mnuEditDefaultRootStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.txtDefaultRootStatus});
            this.mnuEditDefaultRootStatus.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuEditDefaultRootStatus.Name = "mnuEditDefaultRootStatus";
            this.mnuEditDefaultRootStatus.Size = new System.Drawing.Size(518, 50);
            this.mnuEditDefaultRootStatus.Text = "Default Root Status";
            // 
            // txtDefaultRootStatus
            // 
            this.txtDefaultRootStatus.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.txtDefaultRootStatus.Name = "txtDefaultRootStatus";
            this.txtDefaultRootStatus.Size = new System.Drawing.Size(300, 50);
            this.txtDefaultRootStatus.Text = "Alive";
            this.txtDefaultRootStatus.TextChanged += new System.EventHandler(this.txtDefaultRootStatus_TextChanged);
            // 
            // tsView
            // 
            this.tsView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNavigationWindow,
            this.mnuViewZoom,
            this.toolStripMenuItem1,
            this.mnuViewPanels,
            this.mnuViewLayers,
            this.toolStripMenuItem2,
            this.showToolbarToolStripMenuItem,
            this.mnuIconLabels,
            this.mnuShowLargeIcons});
            this.tsView.Font = new System.Drawing.Font("Segoe UI", 17.5F);
            this.tsView.Name = "tsView";
            this.tsView.Size = new System.Drawing.Size(78, 36);
            this.tsView.Text = "View";
            this.tsView.DropDownClosed += new System.EventHandler(this.GenericMenuItem_DropDownClosed);
            this.tsView.DropDownOpening += new System.EventHandler(this.tsView_DropDownOpening);
            this.tsView.MouseLeave += new System.EventHandler(this.tsView_MouseLeave);
            // 
            // mnuNavigationWindow
            // 
            this.mnuNavigationWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNavWindowVisible,
            this.mnuNavWindowSnapToGrid,
            this.mnuNavWindowShowGrid});
            this.mnuNavigationWindow.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuNavigationWindow.Name = "mnuNavigationWindow";
            this.mnuNavigationWindow.Size = new System.Drawing.Size(375, 50);
            this.mnuNavigationWindow.Text = "Navigation Window";
            // 
            // mnuNavWindowVisible
            // 
            this.mnuNavWindowVisible.Checked = true;
            this.mnuNavWindowVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuNavWindowVisible.Name = "mnuNavWindowVisible";
            this.mnuNavWindowVisible.Size = new System.Drawing.Size(478, 50);
            this.mnuNavWindowVisible.Text = "Visible";
            this.mnuNavWindowVisible.Click += new System.EventHandler(this.mnuView_ShowNavigationBar_Click);
            // 
            // mnuNavWindowSnapToGrid
            // 
            this.mnuNavWindowSnapToGrid.Checked = true;
            this.mnuNavWindowSnapToGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuNavWindowSnapToGrid.Name = "mnuNavWindowSnapToGrid";
            this.mnuNavWindowSnapToGrid.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.Control)));
            this.mnuNavWindowSnapToGrid.Size = new System.Drawing.Size(478, 50);
            this.mnuNavWindowSnapToGrid.Text = "Snap to Grid";
            this.mnuNavWindowSnapToGrid.Click += new System.EventHandler(this.mnuView_SnapToGrid_Click);
            // 
            // mnuNavWindowShowGrid
            // 
            this.mnuNavWindowShowGrid.Checked = true;
            this.mnuNavWindowShowGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuNavWindowShowGrid.Name = "mnuNavWindowShowGrid";
            this.mnuNavWindowShowGrid.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control)));
            this.mnuNavWindowShowGrid.Size = new System.Drawing.Size(478, 50);
            this.mnuNavWindowShowGrid.Text = "Show Grid";
            this.mnuNavWindowShowGrid.Click += new System.EventHandler(this.mnuView_ShowNavigationGrid_Click);
            // 
            // mnuViewZoom
            // 
            this.mnuViewZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomOutToolStripMenuItem,
            this.zoomInToolStripMenuItem,
            this.mnuZoom100});
            this.mnuViewZoom.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuViewZoom.Name = "mnuViewZoom";
            this.mnuViewZoom.Size = new System.Drawing.Size(375, 50);
            this.mnuViewZoom.Text = "Zoom";
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl -";
            this.zoomOutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
                        | System.Windows.Forms.Keys.Back)
                        | System.Windows.Forms.Keys.ShiftKey)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.F17)
                        | System.Windows.Forms.Keys.Control)));
            this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.zoomOutToolStripMenuItem.Text = "Zoom Out";
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            this.zoomInToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl +";
            this.zoomInToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton)
                        | System.Windows.Forms.Keys.Back)
                        | System.Windows.Forms.Keys.ShiftKey)
                        | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.F17)
                        | System.Windows.Forms.Keys.Control)));
            this.zoomInToolStripMenuItem.Size = new System.Drawing.Size(338, 50);
            this.zoomInToolStripMenuItem.Text = "Zoom In";
            this.zoomInToolStripMenuItem.Click += new System.EventHandler(this.zoomInToolStripMenuItem_Click);
            // 
            // mnuZoom100
            // 
            this.mnuZoom100.Font = new System.Drawing.Font("Segoe UI", 24F * Program.scaleFactor, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mnuZoom100.Name = "mnuZoom100";
            this.mnuZoom100.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.ShiftKey | System.Windows.Forms.Keys.Space)
                        | System.Windows.Forms.Keys.Control)));
            this.mnuZoom100.Size = new System.Drawing.Size(338, 50);
            this.mnuZoom100.Text = "100%";
            this.mnuZoom100.Click += new System.EventHandler(this.mnuView_ZoomValue_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(372, 6);
            // 
            // mnuViewPanels
            // 
            this.mnuViewPanels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowPointDetails,
            this.mnuShowRootDetails,
            this.mnuShowImagePanel,
            this.mnuShowTubePanel});
            this.mnuViewPanels.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuViewPanels.Name = "mnuViewPanels";
            this.mnuViewPanels.Size = new System.Drawing.Size(375, 50);
            this.mnuViewPanels.Text = "Panels";
            // 
            // mnuShowPointDetails
            // 
            this.mnuShowPointDetails.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuShowPointDetails.Name = "mnuShowPointDetails";
            this.mnuShowPointDetails.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Alt)));
            this.mnuShowPointDetails.Size = new System.Drawing.Size(385, 50);
            this.mnuShowPointDetails.Text = "Point Details";
            this.mnuShowPointDetails.Click += new System.EventHandler(this.mnuShowPointDetails_Click);
            // 
            // mnuShowRootDetails
            // 
            this.mnuShowRootDetails.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuShowRootDetails.Name = "mnuShowRootDetails";
            this.mnuShowRootDetails.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Alt)));
            this.mnuShowRootDetails.Size = new System.Drawing.Size(385, 50);
            this.mnuShowRootDetails.Text = "Root Details";
            this.mnuShowRootDetails.Click += new System.EventHandler(this.mnuShowRootDetails_Click);
            // 
            // mnuShowImagePanel
            // 
            this.mnuShowImagePanel.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuShowImagePanel.Name = "mnuShowImagePanel";
            this.mnuShowImagePanel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Alt)));
            this.mnuShowImagePanel.Size = new System.Drawing.Size(385, 50);
            this.mnuShowImagePanel.Text = "Image Details";
            this.mnuShowImagePanel.Click += new System.EventHandler(this.mnuShowImagePanel_Click);
            // 
            // mnuShowTubePanel
            // 
            this.mnuShowTubePanel.Checked = true;
            this.mnuShowTubePanel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuShowTubePanel.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuShowTubePanel.Name = "mnuShowTubePanel";
            this.mnuShowTubePanel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Alt)));
            this.mnuShowTubePanel.Size = new System.Drawing.Size(385, 50);
            this.mnuShowTubePanel.Text = "Tube Details";
            this.mnuShowTubePanel.Click += new System.EventHandler(this.mnuShowTubePanel_Click);
            // 
            // mnuViewLayers
            // 
            this.mnuViewLayers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowPreviousRoots});
            this.mnuViewLayers.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuViewLayers.Name = "mnuViewLayers";
            this.mnuViewLayers.Size = new System.Drawing.Size(375, 50);
            this.mnuViewLayers.Text = "Layers";
            // 
            // mnuShowPreviousRoots
            // 
            this.mnuShowPreviousRoots.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuShowPreviousRoots.Name = "mnuShowPreviousRoots";
            this.mnuShowPreviousRoots.Size = new System.Drawing.Size(448, 50);
            this.mnuShowPreviousRoots.Text = "Previous Root Mappings";
            this.mnuShowPreviousRoots.Click += new System.EventHandler(this.mnuShowPreviousRoots_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(372, 6);
            // 
            // showToolbarToolStripMenuItem
            // 
            this.showToolbarToolStripMenuItem.Checked = true;
            this.showToolbarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showToolbarToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.showToolbarToolStripMenuItem.Name = "showToolbarToolStripMenuItem";
            this.showToolbarToolStripMenuItem.Size = new System.Drawing.Size(375, 50);
            this.showToolbarToolStripMenuItem.Text = "Toolbar";
            this.showToolbarToolStripMenuItem.Click += new System.EventHandler(this.showToolbarToolStripMenuItem_Click);
            // 
            // mnuIconLabels
            // 
            this.mnuIconLabels.Checked = true;
            this.mnuIconLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuIconLabels.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuIconLabels.Name = "mnuIconLabels";
            this.mnuIconLabels.Size = new System.Drawing.Size(375, 50);
            this.mnuIconLabels.Text = "Icon Descriptions";
            this.mnuIconLabels.Click += new System.EventHandler(this.mnuIconLabels_Click);
            // 
            // mnuShowLargeIcons
            // 
            this.mnuShowLargeIcons.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.mnuShowLargeIcons.Name = "mnuShowLargeIcons";
            this.mnuShowLargeIcons.Size = new System.Drawing.Size(375, 50);
            this.mnuShowLargeIcons.Text = "Large Icons";
            this.mnuShowLargeIcons.Click += new System.EventHandler(this.mnuShowLargeIcons_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.releaseNotesToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 17.5F);
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(77, 36);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.DropDownClosed += new System.EventHandler(this.GenericMenuItem_DropDownClosed);
            this.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(this.helpToolStripMenuItem_DropDownOpening);
            // 
            // releaseNotesToolStripMenuItem
            // 
            this.releaseNotesToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.releaseNotesToolStripMenuItem.Name = "releaseNotesToolStripMenuItem";
            this.releaseNotesToolStripMenuItem.Size = new System.Drawing.Size(297, 50);
            this.releaseNotesToolStripMenuItem.Text = "Release Notes";
            this.releaseNotesToolStripMenuItem.Click += new System.EventHandler(this.releaseNotesToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 24F);
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(297, 50);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // mnuMainMenu
            // 
            this.mnuMainMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.mnuMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsFile,
            this.tsEdit2,
            this.tsView,
            this.helpToolStripMenuItem,
            this.mnuLicenseKeyNag});
            this.mnuMainMenu.Location = new System.Drawing.Point(0, 3);
            this.mnuMainMenu.Name = "mnuMainMenu";
            this.mnuMainMenu.Size = new System.Drawing.Size(1596, 40);
            this.mnuMainMenu.TabIndex = 0;
            this.mnuMainMenu.Text = "menuStrip1";
            // 
            // mnuLicenseKeyNag
            // 
            this.mnuLicenseKeyNag.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mnuLicenseKeyNag.AutoSize = false;
            this.mnuLicenseKeyNag.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.mnuLicenseKeyNag.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mnuLicenseKeyNag.Name = "mnuLicenseKeyNag";
            this.mnuLicenseKeyNag.Size = new System.Drawing.Size(275, 36);
            this.mnuLicenseKeyNag.Text = "RootSNAP!  (Unlicensed Copy)";
            this.mnuLicenseKeyNag.Visible = false;
            this.mnuLicenseKeyNag.Click += new System.EventHandler(this.mnuLicenseKeyNag_Click);
            // 
            // pnlShowMenuTrigger
            // 
            this.pnlShowMenuTrigger.BackColor = System.Drawing.SystemColors.MenuBar;
            this.pnlShowMenuTrigger.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlShowMenuTrigger.Location = new System.Drawing.Point(0, 0);
            this.pnlShowMenuTrigger.Name = "pnlShowMenuTrigger";
            this.pnlShowMenuTrigger.Size = new System.Drawing.Size(1596, 3);
            this.pnlShowMenuTrigger.TabIndex = 26;
            this.pnlShowMenuTrigger.Visible = false;
            // 
            // picColors
            // 
            this.picColors.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picColors.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picColors.Image = ((System.Drawing.Image)(resources.GetObject("picColors.Image")));
            this.picColors.Location = new System.Drawing.Point(545, 109);
            this.picColors.Name = "picColors";
            this.picColors.Size = new System.Drawing.Size(600, 396);
            this.picColors.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picColors.TabIndex = 4;
            this.picColors.TabStop = false;
            this.picColors.Visible = false;
            this.picColors.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picColors_MouseDown);
            this.picColors.MouseLeave += new System.EventHandler(this.picColors_MouseLeave);
            // 
            // exportSession
            // 
            this.exportSession.FileName = "Untitled.csv";
            this.exportSession.Filter = "Microsoft Excel compatible format (CSV)|*.csv";
            this.exportSession.SupportMultiDottedExtensions = true;
            // 
            // mnuWindowsMenu
            // 
            this.mnuWindowsMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.mnuWindowsMenu.Font = new System.Drawing.Font("Segoe UI", 25F);
            this.mnuWindowsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuWindowsImport});
            this.mnuWindowsMenu.Name = "contextMenuStrip1";
            this.mnuWindowsMenu.Size = new System.Drawing.Size(224, 54);
            // 
            // mnuWindowsImport
            // 
            this.mnuWindowsImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripComboBox1});
            this.mnuWindowsImport.Name = "mnuWindowsImport";
            this.mnuWindowsImport.Size = new System.Drawing.Size(223, 50);
            this.mnuWindowsImport.Text = "Import...";
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBox1.Font = new System.Drawing.Font("Segoe UI", 35F);
            this.toolStripComboBox1.Items.AddRange(new object[] {
            "10 ms",
            "50 ms",
            "100 ms",
            "200 ms",
            "250 ms",
            "300 ms",
            "500 ms",
            "750 ms",
            "1 second"});
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(250, 70);
            // 
            // pnlTubeDetails
            // 
            this.pnlTubeDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.pnlTubeDetails.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlTubeDetails.Location = new System.Drawing.Point(60, 138);
            this.pnlTubeDetails.Name = "pnlTubeDetails";
            this.pnlTubeDetails.Size = new System.Drawing.Size(60, 744);
            this.pnlTubeDetails.TabIndex = 23;
            // 
            // pnlImageDetails
            // 
            this.pnlImageDetails.AutoScroll = true;
            this.pnlImageDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.pnlImageDetails.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlImageDetails.Location = new System.Drawing.Point(0, 138);
            this.pnlImageDetails.Name = "pnlImageDetails";
            this.pnlImageDetails.Size = new System.Drawing.Size(60, 744);
            this.pnlImageDetails.TabIndex = 30;
            this.pnlImageDetails.Visible = false;
            // 
            // pnlPreviewImages
            // 
            this.pnlPreviewImages.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.pnlPreviewImages.Location = new System.Drawing.Point(896, 186);
            this.pnlPreviewImages.Name = "pnlPreviewImages";
            this.pnlPreviewImages.Size = new System.Drawing.Size(688, 713);
            this.pnlPreviewImages.TabIndex = 31;
            this.pnlPreviewImages.Visible = false;
            // 
            // pnlPointDetails
            // 
            this.pnlPointDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(24)))), ((int)(((byte)(24)))));
            this.pnlPointDetails.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlPointDetails.Location = new System.Drawing.Point(1476, 138);
            this.pnlPointDetails.Name = "pnlPointDetails";
            this.pnlPointDetails.SampleData = null;
            this.pnlPointDetails.Size = new System.Drawing.Size(60, 744);
            this.pnlPointDetails.TabIndex = 28;
            this.pnlPointDetails.Visible = false;
            this.pnlPointDetails.Resize += new System.EventHandler(this.pnlPointDetails_Resize);
            // 
            // pnlRootDetails
            // 
            this.pnlRootDetails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.pnlRootDetails.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRootDetails.Location = new System.Drawing.Point(1536, 138);
            this.pnlRootDetails.Name = "pnlRootDetails";
            this.pnlRootDetails.Size = new System.Drawing.Size(60, 744);
            this.pnlRootDetails.TabIndex = 29;
            this.pnlRootDetails.Visible = false;
            this.pnlRootDetails.Resize += new System.EventHandler(this.pnlRootDetails_Resize);
            // 
            // RootCanvas
            // 
            this.RootCanvas.BackColor = System.Drawing.Color.Yellow;
            this.RootCanvas.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.RootCanvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RootCanvas.Location = new System.Drawing.Point(0, 138);
            this.RootCanvas.Name = "RootCanvas";
            this.RootCanvas.RefreshDelay = 100;
            this.RootCanvas.ShowNavWindow = false;
            this.RootCanvas.Size = new System.Drawing.Size(1596, 744);
            this.RootCanvas.TabIndex = 9;
            this.RootCanvas.Zoom = 1D;
            this.RootCanvas.ZoomPreviewImage = null;
            this.RootCanvas.Load += new System.EventHandler(this.visibleCanvas_Load);
            this.RootCanvas.ClientSizeChanged += new System.EventHandler(this.RootCanvas_ClientSizeChanged);
            this.RootCanvas.Paint += new System.Windows.Forms.PaintEventHandler(this.visibleCanvas_Paint);
            this.RootCanvas.DoubleClick += new System.EventHandler(this.visibleCanvas_DoubleClick);
            this.RootCanvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.visibleCanvas_MouseDown);
            this.RootCanvas.MouseMove += new System.Windows.Forms.MouseEventHandler(this.visibleCanvas_MouseMove);
            this.RootCanvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.visibleCanvas_MouseUp);
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.AutoScroll = true;
            this.pnlToolbar.BackColor = System.Drawing.Color.Black;
            this.pnlToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlToolbar.Location = new System.Drawing.Point(0, 43);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(1596, 95);
            this.pnlToolbar.TabIndex = 22;
            this.pnlToolbar.Load += new System.EventHandler(this.pnlToolbar_Load);
            this.pnlToolbar.Resize += new System.EventHandler(this.pnlToolbar_Resize);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1596, 882);
            this.Controls.Add(this.pnlTubeDetails);
            this.Controls.Add(this.pnlImageDetails);
            this.Controls.Add(this.pnlPreviewImages);
            this.Controls.Add(this.picColors);
            this.Controls.Add(this.pnlPointDetails);
            this.Controls.Add(this.pnlRootDetails);
            this.Controls.Add(this.RootCanvas);
            this.Controls.Add(this.pnlToolbar);
            this.Controls.Add(this.mnuMainMenu);
            this.Controls.Add(this.pnlShowMenuTrigger);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.mnuMainMenu;
            this.MinimumSize = new System.Drawing.Size(1024, 600);
            this.Name = "MainForm";
            this.Text = "RootSnap! v 0.0.0.0";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.mnuImageToolbarContext.ResumeLayout(false);
            this.mnuMainMenu.ResumeLayout(false);
            this.mnuMainMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picColors)).EndInit();
            this.mnuWindowsMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
