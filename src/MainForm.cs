/*
 * The main editing window: its fields hold the state of canvas interaction (mouse positions, mode
 * flags, undo and redo stacks, pin bitmaps) and the designer controls it owns. The constructor
 * wires key and drop-down handlers, and the public Init then loads toolbar settings, sets up the
 * project, subscribes the data-change handlers and hands startup over to Program. Init reads
 * controls such as pnlToolbar and RootCanvas, so it runs only after construction. The rest keeps
 * the splash dialog in front during startup, confirms exit and saves toolbar settings, lets the
 * arrow keys nudge roots in point alignment mode, and sizes fonts and menu items for the display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Properties;
using RootSnap.Utilities;

namespace RootSnap {

    /// <summary>
    /// Inherits System.Windows.Forms.Form
    /// </summary>
    public partial class MainForm: Form {

        #region members

        /// <summary>
        /// Last window state seen by RootCanvas_ClientSizeChanged. The navigation window is rebuilt
        /// only when the state differs from this value (for example Normal to Maximized), not on
        /// every size change. The constructor seeds it.
        /// </summary>
        private System.Windows.Forms.FormWindowState mLastState;

        private bool toolbarShouldBeVisible = false;

        // boolean to control if the app is in import mode
        public bool IsImportingImages = false;

        #region alignment controls
        /// <summary>
        /// While true, MainForm_KeyDown treats the arrow keys as one-unit nudges of the current
        /// scan's RootsOffset. Escape or Return ends the mode, applies the offset and closes
        /// AlignRootsDialog.
        /// </summary>
        public bool pointAlignmentMode = false;
        #endregion


        #region id defines for modes and actions
        public Guid CurrentActionID = Guid.Empty;
        /// <summary>
        /// Closed by MainForm_KeyDown when alignment mode ends; it is used there without a null
        /// check, so it must be set whenever pointAlignmentMode is true.
        /// </summary>
        private AlignRootsDialog AlignRootsDialog = null;
        /// <summary>
        /// Reference DPI for AdjustFontSize. Fonts are multiplied by originalDPI / currentDPI, so a
        /// 12 pt font at 120 DPI becomes 12 × 96/120 = 9.6 pt.
        /// </summary>
        private float originalDPI = 96F;
        #endregion

        /// <summary>
        /// Set to true by MainForm_KeyDown whenever Escape is pressed or Alt or Control is held.
        /// </summary>
        private bool abortDetectingGrowth = false;
        private long mouseMoveStartTime = 0L;
        private PointF lastMouseMoveImagePointForAddPoint = PointF.Empty;
        private PointF mouseDownImagePoint = PointF.Empty;
        private PointF rubberBandMouseDown = PointF.Empty;
        public PointF mouseMoveImagePoint = PointF.Empty;
        public PointF CurrentMouseWheelPoint = PointF.Empty;
        private PointF pointMoved = PointF.Empty;
        private Point mouseDownPoint = Point.Empty;
        private Point mouseDownPointWithOffset = Point.Empty;
        private Point RulerEnd = Point.Empty;
        public Point mouseMovePointWithOffset = Point.Empty;
        private bool temporaryMiddleMouseButtonAction = false;
        private bool m_nearbyRootEligibleJoin = false;
        private bool m_currentRootEligibleJoin = false;
        private bool m_NearPoint = false;
        private bool ShowLockPointCirlce = false;
        private bool ShowDeleteCircle = false;
        private bool wasLocked = false;
        private bool mouseIsDown = false;
        private bool Moving = false;
        private List<Root> rootsBeforeDeletes = null;
        private List<Root> rootsAfterDeletes = null;
        private List<PointF> recentlyLockedPoints = new List<PointF>();
        private List<Point> mouseMovePoints = new List<Point>();
        /// <summary>
        /// Paired history stacks, public so other parts of the form and panels can push and pop
        /// entries.
        /// </summary>
        public UndoStack undoStack = new UndoStack();
        public UndoStack redoStack = new UndoStack();
        public PointF alignmentPoint = new PointF(0f, 0f);
        /// <summary>
        /// Semi-transparent white (alpha 175 of 255), 2 pixels wide.
        /// </summary>
        private Pen selectionPen = new Pen(Color.FromArgb(175, Color.White), 2f);
        /// <summary>
        /// Starts as a 1×1 bitmap rather than null, so it always holds an image.
        /// </summary>
        private Image lastBackgroundImage = new Bitmap(1, 1);
        private Pen rubberBandPen = new Pen(Color.White, 1f);
        private Root m_currentRoot = null;
        private PointF mCurrentPoint = PointF.Empty;
        private Point RulerStart = Point.Empty;
        private bool cleanOnCurrentRootChange = true;
        private bool toolsDisabled = true;
        private bool selectedNewCurrentPoint = false;
        private bool pinSelected = false;
        public bool crawlingRoot = false;
        public List<PointF> pointsAdded = new List<PointF>();
        private Bitmap pinSize1Bitmap = null;
        private Bitmap pinSize2Bitmap = null;
        private Bitmap pinSize3Bitmap = null;
        private Bitmap pinSize1BitmapLocked = null;
        private Bitmap pinSize2BitmapLocked = null;
        private Bitmap pinSize3BitmapLocked = null;
        private Bitmap pinSize1BitmapUnlocked = null;
        private Bitmap pinSize2BitmapUnlocked = null;
        private Bitmap pinSize3BitmapUnlocked = null;

        private System.ComponentModel.IContainer components = null;

        #endregion members


        #region controls

        public System.Windows.Forms.PictureBox picColors;
        public RootSnap.Dialogs.MainForm.Controls.MainToolbarPanel pnlToolbar;
        public System.Windows.Forms.OpenFileDialog OpenFileDialog;

        private System.Windows.Forms.Timer delayedRefresh;
        private System.Windows.Forms.OpenFileDialog openProject;
        private System.Windows.Forms.SaveFileDialog saveProject;
        private System.Windows.Forms.ContextMenuStrip popupMenu;
        private System.Windows.Forms.ToolStripMenuItem tsFile;
        private System.Windows.Forms.ToolStripMenuItem newWorkspaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openWorkspaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsEdit2;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewZoom;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        public System.Windows.Forms.MenuStrip mnuMainMenu;
        private System.Windows.Forms.Panel pnlShowMenuTrigger;
        private System.Windows.Forms.Timer hideMainMenuTimer;
        private System.Windows.Forms.ToolStripMenuItem mnuZoom100;
        private System.Windows.Forms.ContextMenuStrip mnuImageToolbarContext;
        private System.Windows.Forms.ToolStripMenuItem setAsDefaultToolStripMenuItem;
        public RootSnap.Dialogs.Controls.ScanCanvas RootCanvas;
        private RootSnap.Panels.RootPanel rootPanel1;
        private System.Windows.Forms.ToolStripMenuItem releaseNotesToolStripMenuItem;

        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
        private System.Windows.Forms.SaveFileDialog exportSession;

        public RootSnap.Panels.RootPanel pnlRootDetails;
        private System.Windows.Forms.ToolStripMenuItem mnuFileImport;
        public RootSnap.Panels.TubePanel pnlTubeDetails;
        public RootSnap.Panels.ImagePanel pnlImageDetails;
        private System.Windows.Forms.ContextMenuStrip mnuWindowsMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowsImport;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        public RootSnap.Controls.PreviewImageEffect pnlPreviewImages;
        public RootSnap.Panels.PointPanel pnlPointDetails;
        private System.Windows.Forms.ToolStripMenuItem mnuNavigationWindow;
        private System.Windows.Forms.ToolStripMenuItem mnuNavWindowSnapToGrid;
        private System.Windows.Forms.ToolStripMenuItem mnuNavWindowShowGrid;
        private System.Windows.Forms.ToolStripMenuItem mnuShowLargeIcons;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuMigrateRoots;
        private System.Windows.Forms.ToolStripMenuItem mnuIconLabels;
        private System.Windows.Forms.ToolStripMenuItem mnuNavWindowVisible;
        private System.Windows.Forms.ToolStripMenuItem showToolbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuViewPanels;
        private System.Windows.Forms.ToolStripMenuItem mnuShowPointDetails;
        private System.Windows.Forms.ToolStripMenuItem mnuShowRootDetails;
        private System.Windows.Forms.ToolStripMenuItem mnuShowTubePanel;
        public System.Windows.Forms.ToolStripMenuItem mnuShowImagePanel;
        private System.Windows.Forms.ToolStripMenuItem mnuViewLayers;
        private System.Windows.Forms.ToolStripMenuItem mnuShowPreviousRoots;
        public System.Windows.Forms.ToolStripMenuItem mnuLicenseKeyNag;
        private System.Windows.Forms.ToolStripMenuItem tubeAngleToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox cboTubeAngle;
        private System.Windows.Forms.ToolStripMenuItem mnuEditDefaultRootStatus;
        private System.Windows.Forms.ToolStripTextBox txtDefaultRootStatus;
        private System.Windows.Forms.ToolStripSeparator tsEdit1;
        private System.Windows.Forms.ToolStripMenuItem mnuEditDeleteCurrentRoot;
        private System.Windows.Forms.ToolStripMenuItem mnuEditLockCurrentRoot;

        #endregion controls


        #region events

        #region Application State events

        #region Projects

        /// <summary>
        /// Event that allows the main program to communicate when a new project is loaded.
        /// </summary>
        public event System.EventHandler ProjectLoaded;

        /// <summary>
        /// Event that allows the main program to communicate when project is unloaded.
        /// </summary>
        public event System.EventHandler ProjectUnloaded;

        public event System.EventHandler ScanChanged;

        public event System.EventHandler WindowChanged;

        public event System.EventHandler TubeChanged;        

        public event System.EventHandler RootChanged;

        /// <summary>
        /// Counts the Activated events that refocused the splash dialog; MainForm_Activated stops
        /// doing so after two.
        /// </summary>
        private int activatedSplashDialogOnce = 0;

        #endregion Projects

        #endregion Application State events

        #endregion events


        /// <summary>
        /// Second stage of setup after the constructor: toolbar state from saved settings, then
        /// project setup, then event wiring, then the startup hand-off to Program.
        /// </summary>
        public void Init() {
            this.pnlToolbar.UpdateRootColorBitmap(new System.Drawing.Point(135, 180), Color.FromArgb(52, 93, 169));

            // Copies the three persisted toolbar settings into the toolbar model;
            // MainForm_FormClosing writes the same three back when the user confirms closing.
            this.pnlToolbar.toolbarModel.FullscreenMode = Settings.Default.FullscreenMode;
            this.pnlToolbar.toolbarModel.ShowSmallIcons = Settings.Default.Toolbar_ShowSmallIcons;
            this.pnlToolbar.toolbarModel.ShowIconTitles = Settings.Default.Toolbar_ShowIconTitles;

            // The menu item is the inverse of ShowSmallIcons, so it shows as checked when large
            // icons are in use.
            this.mnuShowLargeIcons.Checked = !this.pnlToolbar.toolbarModel.ShowSmallIcons;
            this.mnuIconLabels.Checked = this.pnlToolbar.toolbarModel.ShowIconTitles;

            // Applies the chosen icon size to the panel itself; setting the model flag alone does
            // not redraw it.
            if (this.pnlToolbar.toolbarModel.ShowSmallIcons) {
                this.pnlToolbar.ShowSmallIcons();
            } else {
                this.pnlToolbar.ShowLargeIcons();
            }

            this.pnlToolbar.UpdateScreenMode();

            // The handlers below are attached only after loadProject returns, so any
            // RootDataChanged, RootChanged or PointChanged raised while loading does not reach
            // them.
            SetupBlankProject();
            loadProject(true);
            RootDataChanged += new EventHandler<MainForm.RootDataChangedEventArgs>(MainForm_RootDataChanged);
            RootChanged += new EventHandler(MainForm_RootChanged);
            PointChanged += new EventHandler(MainForm_PointChanged);
            // Wheel events on the canvas go to visibleCanvas_MouseWheel.
            this.RootCanvas.MouseWheel += visibleCanvas_MouseWheel;

            // The splash is brought above the main form before Program.HandleStartupEvent runs.
            Program.splashDialog.BringToFront();
            Program.HandleStartupEvent(null);
        }

        public MainForm() {
            InitializeComponent();

            this.Text = "RootSnap! " + string.Format("Version {0}", AppUtil.AssemblyVersion.ToString());
            this.BackColor = this.RootCanvas.BackColor;
            // KeyPreview lets MainForm_KeyDown see keys before the focused child control does.
            this.KeyPreview = true;
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(MainForm_PreviewKeyDown);

            // Every drop-down listed here shares DropDown_Closing; only the navigation window menu
            // also has an Opening handler.
            this.tsView.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
            this.mnuNavigationWindow.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
            this.mnuNavigationWindow.DropDown.Opening += new CancelEventHandler(DropDown_Opening);
            this.mnuViewPanels.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
            this.mnuViewZoom.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);

            mLastState = this.WindowState;
            this.Activated += new EventHandler(MainForm_Activated);
        }

        #region Form Sizing

        /// <summary>
        /// Recursively rescales the font of a control and all its descendants. The factor applies
        /// to each control's current font, so repeated calls compound: two calls at 192 DPI leave a
        /// quarter of the starting size.
        /// </summary>
        private void AdjustFontSize(Control aControl, float aCurrentDPI)
        {
            aControl.Font = new Font(aControl.Font.FontFamily,
                     aControl.Font.Size * (originalDPI / aCurrentDPI),
                     aControl.Font.Style);
            if (aControl.HasChildren)
            {
                foreach(Control lControl in aControl.Controls)
                {
                    AdjustFontSize(lControl, aCurrentDPI); 
                }
            }
        }

        /// <summary>
        /// Entry point for menu sizing: each top-level item is passed to the per-item overload,
        /// which recurses through every level of submenu.
        /// </summary>
        private void ResizeDropDown(MenuStrip aMenu)
        {
            foreach (ToolStripItem lMenuItem in aMenu.Items)
            {
                ResizeDropDown(lMenuItem);
            }
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so subclasses of these item types are not matched.
        /// Items of any other type, such as separators, are left unchanged.
        /// </summary>
        private void ResizeDropDown(ToolStripItem aMenuItem)
        {
            if (aMenuItem.GetType() == typeof(ToolStripMenuItem))
            {
                ResizeDropDown((ToolStripMenuItem)aMenuItem);
            }
            else if (aMenuItem.GetType() == typeof(ToolStripComboBox))
            {
                // The combo box is sized to its widest item text plus 25%. A widest width of 80
                // pixels gives 100. An empty list gives width 0.
                float lWidest = 0;
                float lWidth;
                
                // Iterating as string means every item in the combo box must be a string, or the
                // loop throws an InvalidCastException.
                foreach ( string lText in ((ToolStripComboBox)aMenuItem).Items)
                {
                    using (Graphics g = this.CreateGraphics())
                    {
                        lWidth = g.MeasureString(lText, aMenuItem.Font).Width;
                    }
                    if (lWidth > lWidest)
                    {
                        lWidest = lWidth;
                    }
                }

                // AutoSize has to be off, or the fixed width set next would be recalculated.
                aMenuItem.AutoSize = false;
                aMenuItem.Width = (int)(lWidest * 1.25f);
            }
            else if ( aMenuItem.GetType() == typeof(ToolStripTextBox))
            {
                // The text box is sized to hold MaxLength digit zeros plus 15%. A MaxLength of 4
                // measures "0000"; if that is 40 pixels wide, the box is 46.
                aMenuItem.AutoSize = false;
                using (Graphics g = this.CreateGraphics())
                {
                    aMenuItem.Width = (int)((float)(g.MeasureString("".PadLeft(((ToolStripTextBox)aMenuItem).MaxLength, '0'), aMenuItem.Font).Width * 1.15f));
                }
            }
        }

        /// <summary>
        /// Recurses into each sub-item, so submenus at any depth are resized.
        /// </summary>
        private void ResizeDropDown(ToolStripMenuItem aMenuItem)
        {
            foreach (ToolStripItem lMenuItem in aMenuItem.DropDownItems)
            {
                ResizeDropDown(lMenuItem);
            }
        }
        #endregion Form Sizing

        #region MainForm Events

        /// <summary>
        /// The splash dialog is told to close when ready only for a licensed copy or a valid trial;
        /// otherwise it stays open. The form is enabled only if the splash is showing.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {
            // The "(Unlicensed Copy)" item, which leads to the licence request, shows until the
            // copy is licensed.
            mnuLicenseKeyNag.Visible = !Settings.Default.Licensed;
            if (Program.splashDialog != null) {
                if (Program.splashDialog.Visible) {
                    if (Settings.Default.Licensed || Program.IsTrialValid()) {
                        Program.splashDialog.CloseWhenReady = true;
                    }
                    this.Enabled = true;
                }
            }
            Program.splashDialog.Focus();
        }

        /// <summary>
        /// For the first two activations while the splash is visible, focus goes back to it so the
        /// main form does not cover it.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e) {
            if (Program.splashDialog.Visible && activatedSplashDialogOnce < 2) {
                activatedSplashDialogOnce++;
                Program.splashDialog.Focus();
            }
        }

        /// <summary>
        /// Closing has three paths. With a forced shutdown the form closes with no prompt and no
        /// settings save. With unsaved changes (project edits or unsaved original images) the user
        /// is warned they will be lost. Otherwise the user is only asked to confirm exit. In both
        /// prompts Yes saves the toolbar settings and closes, and No cancels.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            // Just in case the boot form is still visible. It should have *ALREADY* closed.
            if (Program.splashDialog.Visible) {
                Program.splashDialog.Close();
            }

            // If the Program is forcing us to shut down, we don't care what the data says.
            if(!Program.ForceShutdown) {
                if(AppEnvironment.CurrentProject.ChangedSinceLastSave || Project.UnsavedOriginalImages.Count > 0) {
                    if(MessageBox.Show("Unsaved changes to the current project will be lost, are you sure you want to continue?", "RootSnap!", MessageBoxButtons.YesNo) == DialogResult.No) {
                        e.Cancel = true;
                        return;
                    } else {
                        Settings.Default.FullscreenMode = this.pnlToolbar.toolbarModel.FullscreenMode;
                        Settings.Default.Toolbar_ShowSmallIcons = this.pnlToolbar.toolbarModel.ShowSmallIcons;
                        Settings.Default.Toolbar_ShowIconTitles = this.pnlToolbar.toolbarModel.ShowIconTitles;
                        Settings.Default.Save();
                    }
                } else {
                    if (MessageBox.Show("Are you sure you want to exit?", "RootSnap", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                        Settings.Default.FullscreenMode = this.pnlToolbar.toolbarModel.FullscreenMode;
                        Settings.Default.Toolbar_ShowSmallIcons = this.pnlToolbar.toolbarModel.ShowSmallIcons;
                        Settings.Default.Toolbar_ShowIconTitles = this.pnlToolbar.toolbarModel.ShowIconTitles;
                        Settings.Default.Save();
                    } else {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Marking every key as an input key stops arrows and Tab from being consumed for focus
        /// navigation, so they reach MainForm_KeyDown.
        /// </summary>
        private void MainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            e.IsInputKey = true;
        }

        /// <summary>
        /// Handles keys before child controls do. In alignment mode an Escape also falls through to
        /// the menubar check below, so it both leaves the mode and shows the menu.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e) {
            #region Alignment Controls

            if (this.pointAlignmentMode) {
                // if the key is escape or return, leave the current mode and cleanup.
                if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return) {

                    // The mode flag is cleared first, then the accumulated offset is applied to
                    // the roots and reset to empty. Without the reset the offset would still apply
                    // after its points were already moved.
                    this.pointAlignmentMode = false;
                    RootUtil.OffsetPoints(Roots, AppEnvironment.CurrentProject.CurrentScan.RootsOffset);
                    AppEnvironment.CurrentProject.CurrentScan.RootsOffset = System.Drawing.PointF.Empty;
                    this.AlignRootsDialog.Close();
                } else if (e.KeyCode == Keys.Left) {
                    AppEnvironment.CurrentProject.CurrentScan.AddToRootsOffset(-1f, 0);
                } else if (e.KeyCode == Keys.Right) {
                    AppEnvironment.CurrentProject.CurrentScan.AddToRootsOffset(1f, 0);
                } else if (e.KeyCode == Keys.Up) {
                    AppEnvironment.CurrentProject.CurrentScan.AddToRootsOffset(0, -1f);
                } else if (e.KeyCode == Keys.Down) {
                    AppEnvironment.CurrentProject.CurrentScan.AddToRootsOffset(0, 1f);
                }
                // Repaints after every key pressed in alignment mode, including keys that change
                // nothing.
                this.RootCanvas.Invalidate();

            }

            #endregion Alignment Controls

            // Runs for Escape, and for any key pressed with Alt or Control held.
            if (e.KeyCode == Keys.Escape || e.Alt || e.Control) {
                showMenubar();
                abortDetectingGrowth = true;
            }
        }

        /// <summary>
        /// One-shot timer: each tick disables it, sets 200 ms for the next start and repaints the
        /// canvas.
        /// </summary>
        private void delayedRefresh_Tick(object sender, EventArgs e) {
            this.delayedRefresh.Interval = 200;
            this.delayedRefresh.Enabled = false;
            this.RootCanvas.Invalidate();
        }

        /// <summary>
        /// The navigation window is set up only when the canvas has a background image.
        /// </summary>
        private void MainForm_ResizeEnd(object sender, EventArgs e) {
            if (this.RootCanvas.BackgroundImage != null) {
                RootCanvas.SetupNavigationWindow();
            }
        }

        private void RootCanvas_ClientSizeChanged(object sender, System.EventArgs e) {
            // We only want to run this action if the window state is different to save CPU Power;
            if (this.WindowState != mLastState) {
                mLastState = this.WindowState;
                MainForm_ResizeEnd(sender, e);
            }

            base.OnClientSizeChanged(e);
        }

        #endregion MainForm Events

    }
}
