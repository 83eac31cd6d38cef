/*
 * Drives the main window's icon toolbar for tracing roots on a scanned image. The shared
 * MainToolbarModel holds which navigation, working and image tool is active, plus display flags.
 * Each button handler changes those fields and then calls UpdateToolbar, which redraws every icon,
 * highlight and label from the model and sets the canvas pan mode. The range menus for adding,
 * removing and locking points are rebuilt each time they open, from the current zoom and image
 * resolution. Edits in those menus write the point ranges into AppEnvironment. Other handlers
 * resize the toolbar, switch the main form to full screen, recolor roots and open the
 * image-adjustment dialogs, all through Program.MainForm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;
using RootSnap.Dialogs.Instructions;
using RootSnap.Dialogs;
using RootSnap.Dialogs.MainForm;
using RootSnap;
using RootSnap.Utilities;
using RootSnap.Data;

namespace RootSnap.Dialogs.MainForm.Controls {
  public partial class MainToolbarPanel : UserControl {
    #region Delegates
    /// <summary>
    /// Bound in the constructor to UpdateToolbar(Boolean), so other code can hand a refresh to this
    /// control through a delegate, for example with Control.Invoke.
    /// </summary>
    public MainToolbarPanel.InvokeUpdateToolbarDelegate InvokeUpdateToolbar;
    public delegate void InvokeUpdateToolbarDelegate(Boolean aForceRefresh);
    #endregion

    #region Variables
    /// <summary>
    /// Public and changed in place by the handlers here and by other code. UpdateToolbar reads
    /// every field it draws from this one object.
    /// </summary>
    public MainToolbarModel toolbarModel = new MainToolbarModel();

    /// <summary>
    /// Set to the toolbarModel reference at the end of each refresh that passes the change test.
    /// Until the first refresh it is null, so the test always passes on the first call.
    /// </summary>
    private MainToolbarModel lastToolbarModel = null;
    /// <summary>
    /// The root color icon that UpdateRootColorBitmap paints on. It is the image shown on
    /// btnChangeRootColor whenever that button is active. The constructor replaces this initial
    /// value.
    /// </summary>
    private Bitmap rootColorBitmap = new Bitmap(Properties.Resources.Icon_Color_Disabled);
    /// <summary>
    /// Remembers the working tool in effect when btnMove switches to pan, so other code can restore
    /// it.
    /// </summary>
    public MainToolbarModel.WorkingTools lastWorkingTool = MainToolbarModel.WorkingTools.None;
    public MainToolbarModel.NavigationTools lastNavigationTool = MainToolbarModel.NavigationTools.None;

    /// <summary>
    /// Window state, title, size and location saved when full screen is entered, and restored when
    /// it is left. Size.Empty and "" mean nothing has been saved yet.
    /// </summary>
    FormWindowState fullScreenOldState = FormWindowState.Maximized;
    String fullScreenOldText = "";
    Size fullScreenOldSize = Size.Empty;
    Point fullScreenOldLocation = Point.Empty;

    /// <summary>
    /// The color currently applied to roots. setNextColor and UpdateRootColorBitmap keep it in step
    /// with currentColorX/Y.
    /// </summary>
    public Color currentColor = Color.FromArgb(52, 93, 169);
    /// <summary>
    /// Sample position of currentColor on the ColorPanel resource image. setNextColor walks onward
    /// from this point.
    /// </summary>
    int currentColorX = 15;
    int currentColorY = 200;
    #endregion

    /// <summary>
    /// InitializeComponent must run first, because every control field used below is created there.
    /// </summary>
    public MainToolbarPanel() {
      InitializeComponent();

      // Clone gives the panel its own bitmap, so painting the color swatch onto it changes only
      // this copy.
      rootColorBitmap = (Bitmap)RootSnap.Properties.Resources.Icon_Color.Clone();

      // Setup the function to call through the invoke control system.
      InvokeUpdateToolbar = new InvokeUpdateToolbarDelegate(UpdateToolbar);

      // Starts the Split Roots check mark from the stored setting instead of the designer's
      // checked default.
      mnuRemovePointSplitRoots.Checked = AppEnvironment.SplitRoots;
    }

    #region Circle Bitmap Generation
    /// <summary>
    /// Converts a diameter in millimetres to on-screen pixels, using the image's vertical
    /// resolution and the canvas zoom, then draws the circle through the pixel overload.
    /// </summary>
    private Bitmap getCircleBitmap(Double aMMDiameter, Color aColor) {
      // We need to get the current image resolution and zoom level first :)
      Single px = GraphicsUtil.MMToPixels((Single)aMMDiameter, Program.MainForm.RootCanvas.BackgroundImage.VerticalResolution) * (Single)Program.MainForm.RootCanvas.Zoom;
      // The cast truncates, so a computed 14.9 px becomes a 14 px circle.
      Bitmap circleBitmap = getCircleBitmap((Int32)px, aColor);
      return circleBitmap;
    }

    /// <summary>
    /// Draws a filled circle of aPixelSize pixels, centred on a fixed 70x70 transparent bitmap that
    /// serves as a menu icon. The range menus call it with integer literals, so this overload is
    /// chosen and the size is in bitmap pixels.
    /// </summary>
    private Bitmap getCircleBitmap(Int32 aPixelSize, Color aColor) {
      Int32 size = 70;

      Bitmap circleBitmap = new Bitmap(size, size);
      try {
        // This line needs a background image on the canvas. Without one it throws, and the catch
        // below lets the blank 70x70 bitmap be returned.
        circleBitmap.SetResolution(Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution, Program.MainForm.RootCanvas.BackgroundImage.VerticalResolution);

        Graphics graphics = Graphics.FromImage(circleBitmap);
        // Setup the context
        graphics.SmoothingMode = SmoothingMode.HighQuality;
        graphics.CompositingQuality = CompositingQuality.HighQuality;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        graphics.SmoothingMode = SmoothingMode.HighQuality;


        // We want to draw it centered in the image
        Single radius = (Single)aPixelSize / 2.0f;

        // The circle is centred on 35,35. For aPixelSize 20 the radius is 10, so the box is 25,25
        // to 45,45. For 55 the radius is 27.5, so it starts at 7.5. Sizes over 70 are clipped by
        // the bitmap edge.
        Single left = (Single)( (Single)size / 2.0 ) - radius;
        Single top = (Single)( (Single)size / 2.0 ) - radius;
        Single width = radius * 2.0f;
        Single height = radius * 2.0f;
        graphics.FillEllipse(new SolidBrush(aColor), left, top, width, height);

        graphics.Flush();
      } catch (Exception) {

      }
      // Returned even when drawing failed, so callers always get a bitmap.
      return circleBitmap;
    }
    #endregion


    /// <summary>
    /// Sets column widths for small icons and a fixed control height for the four icon-size and
    /// title combinations. UpdateToolbarSize and the title toggling in UpdateToolbar call it
    /// directly with null arguments.
    /// </summary>
    private void MainToolBar_Resize(object sender, EventArgs e) {
      this.SuspendLayout();
      // AutoScroll is on, so the scroll offsets go back to zero before layout. This keeps the
      // icons from being laid out shifted.
      this.HorizontalScroll.Value = 0;
      this.VerticalScroll.Value = 0;

      if (toolbarModel.ShowSmallIcons) {
        // Scales widths to the primary screen relative to 1024 px and caps each one. At 1920 px
        // wide, w is 1.875. Column 0 becomes min(243.75, 165) = 165, column 1 min(815.6, 475) =
        // 475, column 2 min(703.1, 420) = 420, and column 4 min(121.9, 70) = 70.
        Single w = Screen.PrimaryScreen.Bounds.Width / 1024f;
        tplIcons.ColumnStyles[0].Width = Math.Min(130 * w, 165);
        tplIcons.ColumnStyles[1].Width = Math.Min(435 * w, 475);
        tplIcons.ColumnStyles[2].Width = Math.Min(375 * w, 420);
        // Column 3 is the table's only Percent column, so it takes whatever width remains whatever
        // this value is.
        tplIcons.ColumnStyles[3].Width = Math.Min(1f * w, 10);
        tplIcons.ColumnStyles[4].Width = Math.Min(65 * w, 70);
        // Heights in pixels: small icons are 95 with titles and 70 without; large icons are 130
        // with titles and 95 without. Setting Height raises Resize again. On that pass the height
        // already matches, so nothing is set twice.
        if (toolbarModel.ShowIconTitles) {
          if (Height != 95) {
            this.Height = 95;
          }           
        } else {
          if (Height != 70) {
            this.Height = 70;
          }

        } 
      } else {          
            if (toolbarModel.ShowIconTitles) {
              if (Height != 130) {
                this.Height = 130;
              }               
            }else{
              if (Height != 95) {
                this.Height = 95;
              }    
              
     } 
      }
      // Large icons never touch the column widths here. UpdateToolbarSize sets those for large
      // mode.
      this.ResumeLayout();
    }

    /// <summary>
    /// Resize runs before UpdateToolbarSize, and UpdateToolbarSize ends with another Resize. The
    /// final height therefore reflects the new mode.
    /// </summary>
    public void ShowLargeIcons() {
      toolbarModel.ShowSmallIcons = false;
      MainToolBar_Resize(null, null);
      UpdateToolbarSize();  
    }

    /// <summary>
    /// Mirror of ShowLargeIcons. The column widths for small mode come only from
    /// MainToolBar_Resize.
    /// </summary>
    public void ShowSmallIcons() {
      toolbarModel.ShowSmallIcons = true;
      MainToolBar_Resize(null, null);
      UpdateToolbarSize();
    }

    /// <summary>
    /// Applies one size to every icon and label for the chosen mode: 80 px with an 8.5 pt label
    /// font for large icons, 55 px with 6.5 pt for small ones. Drawing and layout are held off
    /// until all controls are changed.
    /// </summary>
    private void UpdateToolbarSize() {
      Single fontSize = 0f;
      Int32 buttonSize = 0;
      Int32 spacerSize = 0;

      // GraphicsUtil brackets the bulk change, and ResumeDrawing closes it at the end. An early
      // return added between the two would leave the control in the suspended state.
      GraphicsUtil.SuspendDrawing(this);
      this.SuspendLayout();
      this.HorizontalScroll.Value = 0;
      this.VerticalScroll.Value = 0;

      // Fixed widths for the large layout. Column 3 keeps its percent style and fills the
      // remaining width.
      if (!toolbarModel.ShowSmallIcons) {
        tplIcons.ColumnStyles[0].Width = 215;
        tplIcons.ColumnStyles[1].Width = 625;
        tplIcons.ColumnStyles[2].Width = 555;
        tplIcons.ColumnStyles[4].Width = 90;
        fontSize = 8.5f;
        buttonSize = 80;
        spacerSize = 80;
        // In large mode the background highlight image is drawn at its own size, centred.
        btnAddMovePoints.BackgroundImageLayout = ImageLayout.Center;
        btnShowHidePixels.BackgroundImageLayout = ImageLayout.Center;
        btnFindRoots.BackgroundImageLayout = ImageLayout.Center;
        btnBrightness.BackgroundImageLayout = ImageLayout.Center;
        btnRemovePoint.BackgroundImageLayout = ImageLayout.Center;
        btnLockPoints.BackgroundImageLayout = ImageLayout.Center;
        btnChangeRootColor.BackgroundImageLayout = ImageLayout.Center;
        btnContrast.BackgroundImageLayout = ImageLayout.Center;
        btnShowHideRoots.BackgroundImageLayout = ImageLayout.Center;
        btnFullScreen.BackgroundImageLayout = ImageLayout.Center;
        btnMove.BackgroundImageLayout = ImageLayout.Center;
        btnGamma.BackgroundImageLayout = ImageLayout.Center;
        btnRedo.BackgroundImageLayout = ImageLayout.Center;
        btnUndo.BackgroundImageLayout = ImageLayout.Center;
        btnMeasureRoots.BackgroundImageLayout = ImageLayout.Center;
        btnEstimateRootArea.BackgroundImageLayout = ImageLayout.Center;

      } else {
        // Small mode sets no column widths here. They come from the MainToolBar_Resize call at the
        // end.
        fontSize = 6.5f;
        buttonSize = 55;
        spacerSize = 55;
        // Zoom shrinks the highlight background to fit the 55 px box. The icon itself stays
        // CenterImage and unscaled.
        btnAddMovePoints.BackgroundImageLayout = ImageLayout.Zoom;
        btnShowHidePixels.BackgroundImageLayout = ImageLayout.Zoom;
        btnFindRoots.BackgroundImageLayout = ImageLayout.Zoom;
        btnBrightness.BackgroundImageLayout = ImageLayout.Zoom;
        btnRemovePoint.BackgroundImageLayout = ImageLayout.Zoom;
        btnLockPoints.BackgroundImageLayout = ImageLayout.Zoom;
        btnChangeRootColor.BackgroundImageLayout = ImageLayout.Zoom;
        btnContrast.BackgroundImageLayout = ImageLayout.Zoom;
        btnShowHideRoots.BackgroundImageLayout = ImageLayout.Zoom;
        btnFullScreen.BackgroundImageLayout = ImageLayout.Zoom;
        btnMove.BackgroundImageLayout = ImageLayout.Zoom;
        btnGamma.BackgroundImageLayout = ImageLayout.Zoom;
        btnRedo.BackgroundImageLayout = ImageLayout.Zoom;
        btnUndo.BackgroundImageLayout = ImageLayout.Zoom;
        btnMeasureRoots.BackgroundImageLayout = ImageLayout.Zoom;
        btnEstimateRootArea.BackgroundImageLayout = ImageLayout.Zoom;

      }
      //Change image size mode 
      btnAddMovePoints.SizeMode = PictureBoxSizeMode.CenterImage;
      btnShowHidePixels.SizeMode = PictureBoxSizeMode.CenterImage;
      btnFindRoots.SizeMode = PictureBoxSizeMode.CenterImage;
      btnBrightness.SizeMode = PictureBoxSizeMode.CenterImage;
      btnRemovePoint.SizeMode = PictureBoxSizeMode.CenterImage;
      btnLockPoints.SizeMode = PictureBoxSizeMode.CenterImage;
      btnChangeRootColor.SizeMode = PictureBoxSizeMode.CenterImage;
      btnContrast.SizeMode = PictureBoxSizeMode.CenterImage;
      btnShowHideRoots.SizeMode = PictureBoxSizeMode.CenterImage;
      btnFullScreen.SizeMode = PictureBoxSizeMode.CenterImage;
      btnMove.SizeMode = PictureBoxSizeMode.CenterImage;
      btnGamma.SizeMode = PictureBoxSizeMode.CenterImage;
      btnRedo.SizeMode = PictureBoxSizeMode.CenterImage;
      btnUndo.SizeMode = PictureBoxSizeMode.CenterImage;
      btnMeasureRoots.SizeMode = PictureBoxSizeMode.CenterImage;
      btnEstimateRootArea.SizeMode = PictureBoxSizeMode.CenterImage;

      // Change icon sizes
      btnAddMovePoints.Size = new Size(buttonSize, spacerSize);
      // buttonSize and spacerSize are always equal here, so every button is square: 80x80 or
      // 55x55.
      btnShowHidePixels.Size = new Size(buttonSize, spacerSize);
      btnFindRoots.Size = new Size(buttonSize, spacerSize);
      btnBrightness.Size = new Size(buttonSize, spacerSize);
      btnRemovePoint.Size = new Size(buttonSize, spacerSize);
      btnLockPoints.Size = new Size(buttonSize, spacerSize);
      btnChangeRootColor.Size = new Size(buttonSize, spacerSize);
      btnContrast.Size = new Size(buttonSize, spacerSize);
      btnShowHideRoots.Size = new Size(buttonSize, spacerSize);
      btnFullScreen.Size = new Size(buttonSize, spacerSize);
      btnMove.Size = new Size(buttonSize, spacerSize);
      btnGamma.Size = new Size(buttonSize, spacerSize);
      btnRedo.Size = new Size(buttonSize, spacerSize);
      btnUndo.Size = new Size(buttonSize, spacerSize);
      btnMeasureRoots.Size = new Size(buttonSize, spacerSize);
      btnEstimateRootArea.Size = new Size(buttonSize, spacerSize);
      // Change label size
      lblEstimateRootArea.Size = new Size(buttonSize, spacerSize);
      // Labels get the same square size as the buttons, not the designer's 80x30.
      lblMeasureRoot.Size = new Size(buttonSize, spacerSize);
      lblFullscreen.Size = new Size(buttonSize, spacerSize);
      lblRedo.Size = new Size(buttonSize, spacerSize);
      lblUndo.Size = new Size(buttonSize, spacerSize);
      lblGamma.Size = new Size(buttonSize, spacerSize);
      lblContrast.Size = new Size(buttonSize, spacerSize);
      lblBrightness.Size = new Size(buttonSize, spacerSize);
      lblPixels.Size = new Size(buttonSize, spacerSize);
      lblRoots.Size = new Size(buttonSize, spacerSize);
      lblFindRoots.Size = new Size(buttonSize, spacerSize);
      lblLockPoints.Size = new Size(buttonSize, spacerSize);
      lblChangeColor.Size = new Size(buttonSize, spacerSize);
      lblAddPoint.Size = new Size(buttonSize, spacerSize);
      lblRemovePoint.Size = new Size(buttonSize, spacerSize);
      lblMove.Size = new Size(buttonSize, spacerSize);

      // Change label fonts
      lblEstimateRootArea.Font = new Font("Segoe UI", fontSize);
      // Each label gets a new Font of the chosen size, replacing the designer font.
      lblMeasureRoot.Font = new Font("Segoe UI", fontSize);
      lblFullscreen.Font = new Font("Segoe UI", fontSize);
      lblRedo.Font = new Font("Segoe UI", fontSize);
      lblUndo.Font = new Font("Segoe UI", fontSize);
      lblGamma.Font = new Font("Segoe UI", fontSize);
      lblContrast.Font = new Font("Segoe UI", fontSize);
      lblBrightness.Font = new Font("Segoe UI", fontSize);
      lblPixels.Font = new Font("Segoe UI", fontSize);
      lblRoots.Font = new Font("Segoe UI", fontSize);
      lblFindRoots.Font = new Font("Segoe UI", fontSize);
      lblLockPoints.Font = new Font("Segoe UI", fontSize);
      lblChangeColor.Font = new Font("Segoe UI", fontSize);
      lblAddPoint.Font = new Font("Segoe UI", fontSize);
      lblRemovePoint.Font = new Font("Segoe UI", fontSize);
      lblMove.Font = new Font("Segoe UI", fontSize);

      this.ResumeLayout();
      // Runs after layout resumes, so the height is chosen from the newly sized controls and the
      // current title setting.
      MainToolBar_Resize(null, null);
      GraphicsUtil.ResumeDrawing(this);
    }

    /// <summary>
    /// Every call through this overload forces a full refresh, whatever the model test would give.
    /// </summary>
    public void UpdateToolbar() {
      UpdateToolbar(true);
    }

    /// <summary>
    /// Active swaps in the normal icon and enables the button. Inactive disables it with the grey
    /// icon. The label is reset to grey, which clears the white highlight btnUndo_MouseDown sets
    /// while an undo runs.
    /// </summary>
    public void SetStatus_btnUndo(Boolean Active) {
      if (Active) {
        btnUndo.Enabled = true;
        btnUndo.Image = RootSnap.Properties.Resources.Icon_Undo;
      } else {
        btnUndo.Enabled = false;
        btnUndo.Image = RootSnap.Properties.Resources.Icon_Undo_Disabled;
      }
      // Resetting here is what ends the pressed look after the delayed refresh calls this method.
      lblUndo.ForeColor = Color.Gray;
      btnUndo.Invalidate();
    }

    public void SetStatus_btnRedo(Boolean Active) {
      if (Active) {
        btnRedo.Enabled = true;
        btnRedo.Image = RootSnap.Properties.Resources.Icon_Redo;
      } else {
        btnRedo.Enabled = false;
        btnRedo.Image = RootSnap.Properties.Resources.Icon_Redo_Disabled;
      }
      lblRedo.ForeColor = Color.Gray;
      btnRedo.Invalidate();
    }

    /// <summary>
    /// Enabled controls both clicking and the icon, so a disabled button ignores clicks until
    /// UpdateToolbar turns it back on.
    /// </summary>
    public void SetStatus_btnAddMovePoints(Boolean Active) {
      if (Active) {
        btnAddMovePoints.Enabled = true;
        btnAddMovePoints.Image = RootSnap.Properties.Resources.Icon_AddPoint;
      } else {
        btnAddMovePoints.Enabled = false;
        btnAddMovePoints.Image = RootSnap.Properties.Resources.Icon_AddPoint_Disabled;
      }
      btnAddMovePoints.Invalidate();
    }

    /// <summary>
    /// UpdateToolbar and the delete handlers call this with false when there is no current root.
    /// </summary>
    public void SetStatus_btnFindRoots(Boolean Active) {
      if (Active) {
        btnFindRoots.Enabled = true;
        btnFindRoots.Image = RootSnap.Properties.Resources.Icon_Wand;
      } else {
        btnFindRoots.Enabled = false;
        btnFindRoots.Image = RootSnap.Properties.Resources.Icon_Wand_Disabled;
      }
      btnFindRoots.Invalidate();
    }

    /// <summary>
    /// Only the image changes. The button stays clickable, and btnRemovePoints_Click relies on its
    /// own ShowRoots check instead.
    /// </summary>
    public void SetStatus_btnRemovePoint(Boolean Active) {
      if (Active) {
        btnRemovePoint.Image = RootSnap.Properties.Resources.Icon_RemovePoint;
      } else {
        btnRemovePoint.Image = RootSnap.Properties.Resources.Icon_RemovePoint_Disabled;
      }
      btnRemovePoint.Invalidate();
    }

    public void SetStatus_btnLockPoints(Boolean Active) {
      if (Active) {
        btnLockPoints.Enabled = true;
        btnLockPoints.Image = RootSnap.Properties.Resources.Icon_LockPoints;
      } else {
        btnLockPoints.Enabled = false;
        btnLockPoints.Image = RootSnap.Properties.Resources.Icon_LockPoints_Disabled;
      }
      btnLockPoints.Invalidate();
    }

    /// <summary>
    /// The active image is rootColorBitmap itself, so the swatch painted by UpdateRootColorBitmap
    /// shows on the button.
    /// </summary>
    public void SetStatus_btnChangeRootColor(Boolean Active) {
      if (Active) {
        btnChangeRootColor.Enabled = true;
        btnChangeRootColor.Image = rootColorBitmap;
      } else {
        btnChangeRootColor.Enabled = false;
        btnChangeRootColor.Image = RootSnap.Properties.Resources.Icon_Color_Disabled;
      }
      btnChangeRootColor.Invalidate();
    }

    /// <summary>
    /// Swaps the image and Enabled state like the other buttons. This method does not call
    /// Invalidate.
    /// </summary>
    public void SetStatus_btnMeasureRoots(Boolean Active) {
      if (Active) {
        btnMeasureRoots.Enabled = true;
        btnMeasureRoots.Image = RootSnap.Properties.Resources.measure;
      } else {
        btnMeasureRoots.Enabled = false;
        btnMeasureRoots.Image = RootSnap.Properties.Resources.measure_disabled;
      }

    }

    public void SetStatus_btnEstimateRootArea(Boolean Active) {
      if (Active) {
        btnEstimateRootArea.Enabled = true;
        btnEstimateRootArea.Image = RootSnap.Properties.Resources.estimaterootsoilratio_icon;
      } else {
        btnEstimateRootArea.Enabled = false;
        btnEstimateRootArea.Image = RootSnap.Properties.Resources.estimaterootsoilratio_icon_disabled;
      }
      btnEstimateRootArea.Invalidate();
    }

    public void SetStatus_btnBrightness(Boolean Active) {
      if (Active) {
        btnBrightness.Enabled = true;
        btnBrightness.Image = RootSnap.Properties.Resources.Icon_Brightness;
      } else {
        btnBrightness.Enabled = false;
        btnBrightness.Image = RootSnap.Properties.Resources.Icon_Brightness_Disabled;
      }
      btnBrightness.Invalidate();
    }

    public void SetStatus_btnContrast(Boolean Active) {
      if (Active) {
        btnContrast.Enabled = true;
        btnContrast.Image = RootSnap.Properties.Resources.Icon_Contrast;
      } else {
        btnContrast.Enabled = false;
        btnContrast.Image = RootSnap.Properties.Resources.Icon_Contrast_Disabled;
      }
      btnContrast.Invalidate();
    }

    public void SetStatus_btnGamma(Boolean Active) {
      if (Active) {
        btnGamma.Enabled = true;
        btnGamma.Image = RootSnap.Properties.Resources.Icon_Gamma;
      } else {
        btnGamma.Enabled = false;
        btnGamma.Image = RootSnap.Properties.Resources.Icon_Gamma_Disabled;
      }
      btnGamma.Invalidate();
    }

    /// <summary>
    /// Like the remove button, only the image changes, so the roots toggle stays clickable while it
    /// looks disabled.
    /// </summary>
    public void SetStatus_btnShowHideRoots(Boolean Active) {
      if (Active) {
        btnShowHideRoots.Image = RootSnap.Properties.Resources.Icon_Roots;
      } else {
        btnShowHideRoots.Image = RootSnap.Properties.Resources.Icon_Root_Disabled;
      }
      btnShowHideRoots.Invalidate();
    }

    public void SetStatus_btnShowHidePixels(Boolean Active) {
      if (Active) {
        btnShowHidePixels.Enabled = true;
        btnShowHidePixels.Image = RootSnap.Properties.Resources.Icon_ShowPixels;
      } else {
        btnShowHidePixels.Enabled = false;
        btnShowHidePixels.Image = RootSnap.Properties.Resources.Icon_ShowPixels_Disabled;
      }
      btnShowHidePixels.Invalidate();
    }

    /// <summary>
    /// Rebuilds every button's state from toolbarModel. When the model is disabled, all tools are
    /// switched off. Otherwise all are switched on first, and then the image, root and current-root
    /// checks below turn some back off. Title visibility and the Find Roots check run in both
    /// cases.
    /// </summary>
    public void UpdateToolbar(Boolean aForceRefresh) {
      // Check for changes, update as needed
      if (lastToolbarModel != toolbarModel || aForceRefresh) {

        // A disabled model greys every tool, including undo and redo. The navigation and tool
        // highlights are left as they were.
        if (toolbarModel.Enabled == false) {

          SetStatus_btnMeasureRoots(false);
          SetStatus_btnFindRoots(false);
          SetStatus_btnChangeRootColor(false);
          SetStatus_btnAddMovePoints(false);
          SetStatus_btnRemovePoint(false);
          SetStatus_btnLockPoints(false);
          SetStatus_btnShowHidePixels(false);
          SetStatus_btnBrightness(false);
          SetStatus_btnContrast(false);
          SetStatus_btnGamma(false);
          SetStatus_btnShowHideRoots(false);
          SetStatus_btnUndo(false);
          SetStatus_btnRedo(false);
          SetStatus_btnEstimateRootArea(false);

          btnChangeRootColor.Image = RootSnap.Properties.Resources.Icon_Color_Disabled;
        } else {


          // Enabling everything first means each later check only needs to switch off what does
          // not apply. Removing this block would leave buttons disabled from an earlier refresh.
          SetStatus_btnMeasureRoots(true);
          SetStatus_btnFindRoots(true);
          SetStatus_btnChangeRootColor(true);
          SetStatus_btnAddMovePoints(true);
          SetStatus_btnRemovePoint(true);
          SetStatus_btnLockPoints(true);
          SetStatus_btnShowHidePixels(true);
          SetStatus_btnBrightness(true);
          SetStatus_btnContrast(true);
          SetStatus_btnGamma(true);
          SetStatus_btnShowHideRoots(true);
          SetStatus_btnUndo(true);
          SetStatus_btnRedo(true);
          SetStatus_btnEstimateRootArea(true);

          #region Tool Highlighting
          /* --------------- NAVIGATION TOOLS -------------- */
          if (toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.Move) {
            // Pan mode is pushed to the canvas from here, so changing NavigationTool takes effect
            // on the canvas only after a refresh.
            Program.MainForm.RootCanvas.Cursor = System.Windows.Forms.Cursors.SizeAll;
            Program.MainForm.RootCanvas.PanMode = true;
            btnMove.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblMove.ForeColor = Color.WhiteSmoke;
          } else {
            Program.MainForm.RootCanvas.Cursor = System.Windows.Forms.Cursors.Default;
            Program.MainForm.RootCanvas.PanMode = false;
            btnMove.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblMove.ForeColor = Color.Gray;
          }

          // The image tools and the roots toggle need a loaded background image. Without one they
          // are greyed even though the model is enabled.
          if (Program.MainForm.RootCanvas.BackgroundImage != null) {

            SetStatus_btnShowHidePixels(true);
            SetStatus_btnBrightness(true);
            SetStatus_btnContrast(true);
            SetStatus_btnGamma(true);
            SetStatus_btnShowHideRoots(true);
            SetStatus_btnEstimateRootArea(true);
            
          } else {
            SetStatus_btnShowHidePixels(false);
            SetStatus_btnBrightness(false);
            SetStatus_btnContrast(false);
            SetStatus_btnGamma(false);
            SetStatus_btnShowHideRoots(false);
            SetStatus_btnEstimateRootArea(false);


          }

          /* PIXELS */
          if (toolbarModel.SmoothPixels) {
            // SmoothPixels drives the Show/Hide Pixels highlight. btnShowHidePixels_Click copies
            // the same flag to the canvas.
            btnShowHidePixels.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblPixels.ForeColor = Color.WhiteSmoke;
          } else {
            btnShowHidePixels.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblPixels.ForeColor = Color.Gray;
          }

          // ImageTool holds one value, so at most one of Threshold, Brightness, Contrast and Gamma
          // is highlighted.
          if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Threshold) {
            btnEstimateRootArea.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblEstimateRootArea.ForeColor = Color.WhiteSmoke;
          } else {
            btnEstimateRootArea.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblEstimateRootArea.ForeColor = Color.Gray;
          }
          /* BRIGHTNESS */
          if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Brightness) {
            btnBrightness.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblBrightness.ForeColor = Color.WhiteSmoke;
          } else {
            btnBrightness.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblBrightness.ForeColor = Color.Gray;
          }

          /* CONTRAST */
          if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Contrast) {
            btnContrast.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblContrast.ForeColor = Color.WhiteSmoke;
          } else {
            btnContrast.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblContrast.ForeColor = Color.Gray;
          }
          /* GAMMA */
          if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Gamma) {
            btnGamma.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblGamma.ForeColor = Color.WhiteSmoke;
          } else {
            btnGamma.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblGamma.ForeColor = Color.Gray;
          }
          /* SHOW/HIDE ROOTS */
          if (toolbarModel.ShowRoots && Program.MainForm.RootCanvas.BackgroundImage != null) {
            // The point tools are available only while roots are shown and an image is loaded. In
            // that case the images are set directly, over what the earlier SetStatus calls chose.
            btnShowHideRoots.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            lblRoots.ForeColor = Color.WhiteSmoke;

            // Restores the painted color swatch, which the disabled state replaced with the grey
            // icon.
            btnChangeRootColor.Image = rootColorBitmap;
            
            btnAddMovePoints.Image = RootSnap.Properties.Resources.Icon_AddPoint;
            btnRemovePoint.Image = RootSnap.Properties.Resources.Icon_RemovePoint;
            btnLockPoints.Image = RootSnap.Properties.Resources.Icon_LockPoints;
            btnMeasureRoots.Image = RootSnap.Properties.Resources.measure;

            // Find Roots is special.  We disable it if there is no current root, if there is an autocrawl in progress, or there are no roots in the project yet.
            if (Program.MainForm.CurrentRoot != null && Program.MainForm.crawlingRoot == false && Program.MainForm.Roots.Count > 0) {
              // Setting the image here and then calling SetStatus sets the same image twice. The
              // SetStatus call is what changes Enabled.
              btnFindRoots.Image = RootSnap.Properties.Resources.Icon_Wand;
              SetStatus_btnFindRoots(true);
            } else {
              btnFindRoots.Image = RootSnap.Properties.Resources.Icon_Wand_Disabled;
              SetStatus_btnFindRoots(false);
            }


            // Each working tool lights only its own button. Switching WorkingTool and refreshing
            // moves the highlight.
            if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.FindPoints) {
              btnFindRoots.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
              lblFindRoots.ForeColor = Color.WhiteSmoke;
            } else {
              btnFindRoots.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
              lblFindRoots.ForeColor = Color.Gray;
            }

            if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.Ruler) {
              btnMeasureRoots.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
              
              lblMeasureRoot.ForeColor = Color.WhiteSmoke;
            } else {
              btnMeasureRoots.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
              lblMeasureRoot.ForeColor = Color.Gray;
            }

            if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.LockPoints) {
              btnLockPoints.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
              lblLockPoints.ForeColor = Color.WhiteSmoke;
            } else {
              btnLockPoints.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
              lblLockPoints.ForeColor = Color.Gray;
            }

            if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.ChangeColor) {
              btnChangeRootColor.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
              lblChangeColor.ForeColor = Color.WhiteSmoke;
            } else {
              btnChangeRootColor.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
              lblChangeColor.ForeColor = Color.Gray;

              // Leaving the color tool also hides the color picker panel, so it cannot stay open
              // under another tool.
              if (Program.MainForm.picColors.Visible) {
                Program.MainForm.picColors.Visible = false;
                Program.MainForm.RootCanvas.Invalidate();
              }
            }
            if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint) {
              btnAddMovePoints.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
              lblAddPoint.ForeColor = Color.WhiteSmoke;
            } else {
              btnAddMovePoints.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
              lblAddPoint.ForeColor = Color.Gray;
            }

            if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RemovePoint) {
              btnRemovePoint.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
              lblRemovePoint.ForeColor = Color.WhiteSmoke;
            } else {
              btnRemovePoint.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
              lblRemovePoint.ForeColor = Color.Gray;
            }

          } else {
            // With roots hidden or no image, every point tool is greyed and disabled, and the
            // roots toggle loses its highlight. SetStatus_btnShowHideRoots(false) only greys that
            // icon, so it can still be clicked to show roots again.
            btnShowHideRoots.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            lblRoots.ForeColor = Color.Gray;
            SetStatus_btnMeasureRoots(false);
            SetStatus_btnShowHideRoots(false);
            SetStatus_btnChangeRootColor(false);
            SetStatus_btnAddMovePoints(false);
            SetStatus_btnRemovePoint(false);
            SetStatus_btnLockPoints(false);
            SetStatus_btnFindRoots(false);
          }

          // Only the icon and highlight follow FullscreenMode here. The window itself changes in
          // UpdateScreenMode.
          if (toolbarModel.FullscreenMode) {
            lblFullscreen.ForeColor = Color.WhiteSmoke;
            btnFullScreen.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Selected_Large;
            btnFullScreen.Image = RootSnap.Properties.Resources.Icon_NormalizeScreen;
          } else {
            lblFullscreen.ForeColor = Color.Gray;
            btnFullScreen.BackgroundImage = RootSnap.Properties.Resources.Background_Icon_Large;
            btnFullScreen.Image = RootSnap.Properties.Resources.Icon_FullScreen;
          }
          #endregion
          #region Icon Title Visibility

        }

        // Labels are shown together and then the height is recalculated, since titles add height.
        if (toolbarModel.ShowIconTitles) {
        
          lblEstimateRootArea.Visible = true;
          lblMeasureRoot.Visible = true;
          lblFullscreen.Visible = true;
          lblRedo.Visible = true;
          lblUndo.Visible = true;
          lblGamma.Visible = true;
          lblContrast.Visible = true;
          lblBrightness.Visible = true;
          lblPixels.Visible = true;
          lblRoots.Visible = true;
          lblFindRoots.Visible = true;
          lblLockPoints.Visible = true;
          lblChangeColor.Visible = true;
          lblAddPoint.Visible = true;
          lblRemovePoint.Visible = true;
          lblMove.Visible = true;


          MainToolBar_Resize(null, null);
         
        } else {
          // All sixteen labels are always toggled together, so this first label stands for the
          // rest. Hiding and the resize run only when the titles are actually visible.
          if (lblEstimateRootArea.Visible) {
            lblEstimateRootArea.Visible = false;
            lblMeasureRoot.Visible = false;
            lblFullscreen.Visible = false;
            lblRedo.Visible = false;
            lblUndo.Visible = false;
            lblGamma.Visible = false;
            lblContrast.Visible = false;
            lblBrightness.Visible = false;
            lblPixels.Visible = false;
            lblRoots.Visible = false;
            lblFindRoots.Visible = false;
            lblLockPoints.Visible = false;
            lblChangeColor.Visible = false;
            lblAddPoint.Visible = false;
            lblRemovePoint.Visible = false;
            lblMove.Visible = false;
            MainToolBar_Resize(null, null);
          }
        }
        #endregion

        // Stores the reference that the change test at the top compares against.
        lastToolbarModel = toolbarModel;
      }
      // Runs on every call, even when the refresh above was skipped, so Find Roots never stays
      // enabled without a current root.
      if (Program.MainForm.CurrentRoot == null) SetStatus_btnFindRoots(false);

      // The canvas is repainted after each call, because tool and pan-mode changes alter what it
      // draws.
      Program.MainForm.RootCanvas.Invalidate();
    }

    /// <summary>
    /// Switches the main form between borderless maximized and its previous window. Before going
    /// full screen it saves the size, location, state and title so the other branch can restore
    /// them.
    /// </summary>
    public void UpdateScreenMode() {
      if (toolbarModel.FullscreenMode) {
        // Saved every time full screen is entered, so leaving restores the window as it was just
        // before.
        fullScreenOldSize = Program.MainForm.Size;
        fullScreenOldLocation = Program.MainForm.Location;
        fullScreenOldState = Program.MainForm.WindowState;
        fullScreenOldText = Program.MainForm.Text;

        btnFullScreen.Image = RootSnap.Properties.Resources.Icon_NormalizeScreen;
        lblFullscreen.Text = "Exit Fullscreen";
        // The main menu is attached as the form's menu strip while the window has no border. The
        // other branch detaches it.
        Program.MainForm.MainMenuStrip = Program.MainForm.mnuMainMenu;
        Program.MainForm.FormBorderStyle = FormBorderStyle.None;
        Program.MainForm.ControlBox = false;
        // A form that is already maximized is dropped to Normal first. Setting Maximized again
        // then applies to the borderless window, instead of being a no-op.
        if (Program.MainForm.WindowState == FormWindowState.Maximized) {
          Program.MainForm.WindowState = FormWindowState.Normal;
        }
        Program.MainForm.WindowState = FormWindowState.Maximized;
        Program.MainForm.StartPosition = FormStartPosition.Manual;

        btnFullScreen.Visible = true;
        btnFullScreen.Invalidate();
        Program.MainForm.RootCanvas.Invalidate();
        // The canvas is repositioned under the toolbar in both branches, since the toolbar's
        // position can change with the border and menu.
        Program.MainForm.RootCanvas.Top = Program.MainForm.pnlToolbar.Height + Program.MainForm.pnlToolbar.Top;
      } else {
        // Leaving full screen restores the border and control box, then the saved state, size and
        // location.
        btnFullScreen.Image = RootSnap.Properties.Resources.Icon_FullScreen;
        lblFullscreen.Text = "Show Fullscreen";
        Program.MainForm.ControlBox = true;
        // An empty saved title means full screen was never entered, so the current title is kept.
        if (fullScreenOldText != "") {
          Program.MainForm.Text = fullScreenOldText;
        }
        // Mono's setter clears the field and then dereferences the new value, so null throws
        // after the menu strip has already been detached.
        try { Program.MainForm.MainMenuStrip = null; } catch (NullReferenceException) { }
        Program.MainForm.FormBorderStyle = FormBorderStyle.Sizable;
        // The saved state is restored before size and location.
        Program.MainForm.WindowState = fullScreenOldState;
        // Size and location are restored only when full screen saved them. A first call with the
        // flag off leaves the window as it is.
        if (fullScreenOldSize != Size.Empty) {
          Program.MainForm.Size = fullScreenOldSize;
          Program.MainForm.Location = fullScreenOldLocation;
        }

        btnFullScreen.Invalidate();
        Program.MainForm.RootCanvas.Invalidate();
        Program.MainForm.RootCanvas.Top = Program.MainForm.pnlToolbar.Height + Program.MainForm.pnlToolbar.Top;
      }
    }

    /// <summary>
    /// One-shot refresh used after undo, redo and the roots toggle. The designer sets no interval,
    /// so the WinForms default of 100 ms applies.
    /// </summary>
    private void toolbarDelayedRefresh_Tick(object sender, EventArgs e) {
      // Turning the timer off first makes it fire once per start. Without this, it would refresh
      // every interval.
      toolbarDelayedRefresh.Enabled = false;
      UpdateToolbar(true);
      // Lets pending paint messages run, so the refreshed icons appear at once.
      Application.DoEvents();
    }

    #region Undo/Redo Events
    /// <summary>
    /// Gives visual feedback before a possibly slow undo. The button is disabled, the label is lit
    /// and the pressed icon is drawn synchronously, and then the undo runs. The delayed refresh
    /// started on mouse-up later calls SetStatus_btnUndo, which restores the normal icon and grey
    /// label.
    /// </summary>
    private void btnUndo_MouseDown(object sender, MouseEventArgs e) {
      if (e.Button == MouseButtons.Left) {
        if (toolbarModel.UndoEnabled) {
          // Disabling first, with DoEvents, keeps a second press from starting another undo while
          // this one runs.
          btnUndo.Enabled = false;
          Application.DoEvents();
          lblUndo.ForeColor = Color.WhiteSmoke;
          btnUndo.Image = RootSnap.Properties.Resources.Icon_Undo_Down;
          btnUndo.Invalidate();
          // Refresh paints immediately. Invalidate alone would wait until ProcessUndo returned and
          // the message loop ran.
          btnUndo.Refresh();
          Program.MainForm.ProcessUndo();
          // Mouse is up event does the rest
        }
      }
    }

    /// <summary>
    /// Only starts the timer. The tick performs the full refresh.
    /// </summary>
    private void btnUndo_MouseUp(object sender, MouseEventArgs e) {
      toolbarDelayedRefresh.Enabled = true;
    }

    /// <summary>
    /// Same sequence as undo, with one more DoEvents before ProcessRedo, so the pressed icon paints
    /// before the redo work starts.
    /// </summary>
    private void btnRedo_MouseDown(object sender, MouseEventArgs e) {
      if (e.Button == MouseButtons.Left) {
        if (toolbarModel.RedoEnabled) {
          btnRedo.Enabled = false;
          Application.DoEvents();
          lblRedo.ForeColor = Color.WhiteSmoke;
          btnRedo.Image = RootSnap.Properties.Resources.Icon_Redo_Down;
          btnRedo.Invalidate();
          btnRedo.Refresh();
          Application.DoEvents();
          Program.MainForm.ProcessRedo();
          // Mouse is up event does the rest
        }
      }
    }

    private void btnRedo_MouseUp(object sender, MouseEventArgs e) {
      toolbarDelayedRefresh.Enabled = true;
    }
    #endregion

    #region Navigation Tools
    /// <summary>
    /// Pressing Move again while panning opens its menu 64,10 px inside the button. Otherwise it
    /// enters pan mode, clears the working tool and saves that tool in lastWorkingTool.
    /// </summary>
    private void btnMove_MouseDown(object sender, MouseEventArgs e) {
      if (toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.Move) {
        if (sender is PictureBox) {
          ((PictureBox)sender).ContextMenuStrip.Show(btnMove, new Point(64, 10));
        }
      } else {
        // Saved before being cleared, so the earlier tool is still known.
        lastWorkingTool = toolbarModel.WorkingTool;
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.Move;
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.None;
        UpdateToolbar();
      }
    }

    /// <summary>
    /// Opens the pan and zoom help as a modeless, topmost window near the Move button.
    /// </summary>
    private void mnuPanAndZoomInstructions_Click(object sender, EventArgs e)
    {
      PanAndZoomTool pd = new PanAndZoomTool();
      pd.FormBorderStyle = FormBorderStyle.FixedDialog;
      // On windows taller than 800 px, the help sits below the menu bar and half a button down.
      // Otherwise it sits 25 px below the toolbar top. With btnUndo 80 px high the offset is 40
      // plus the menu height.
      if (Program.MainForm.Bounds.Height > 800)
      {
        pd.Top = this.Top + btnUndo.Height/2 + Program.MainForm.mnuMainMenu.Height;

      }else{
        pd.Top = this.Top + 25;
      }
      // The flow panel's Left is added because the button's Left is relative to that panel, not to
      // the toolbar.
      pd.Left = Program.MainForm.Bounds.Left + btnMove.Parent.Left + btnMove.Left;
      pd.StartPosition = FormStartPosition.Manual;

      pd.TopMost = true;
      pd.Show();
    }

    #region Add/Move Points Events
    /// <summary>
    /// Requires roots to be shown. A first click selects the add-point tool. A click while it is
    /// already active, and not panning, opens the range menu instead. Either way panning ends and
    /// the point tools are reset before the refresh.
    /// </summary>
    private void btnAddMovePoints_Click(object sender, EventArgs e) {
      if (toolbarModel.ShowRoots == false) return;

      // Pan mode must be off too. Otherwise, after pressing Move, one click would open the menu
      // instead of returning to adding points.
      if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.AddPoint && toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.None) {
        //Only show the drop down if we're already in the tool
        if (sender is PictureBox) {
          // For a SnapPointRange of 2.5 this writes "2.50 mm". The Opening handler then strips
          // "mm", parses 2.5 and, since that matches, writes "2.50" back after rebuilding the
          // list.
          mnuAddPointsRangeSelection.Text = AppEnvironment.SnapPointRange.ToString("0.00") + " mm";
          ((PictureBox)sender).ContextMenuStrip.Show(btnAddMovePoints, new Point(64, 10));
        }
      } else {
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.AddPoint;
      }
      toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
      // These six tools are switched off on every click, including the one that opens the menu.
      SetStatus_btnAddMovePoints(false);
      SetStatus_btnFindRoots(false);
      SetStatus_btnRemovePoint(false);
      SetStatus_btnLockPoints(false);
      SetStatus_btnChangeRootColor(false);
      SetStatus_btnMeasureRoots(false);
      // The refresh comes last, so the tools are switched back on as the model allows.
      UpdateToolbar();
    }

    /// <summary>
    /// Enter closes the menu that currently holds the Range item. This accepts the typed value,
    /// which TextChanged has already applied.
    /// </summary>
    private void mnuAddPointsRangeSelection_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        if (mnuAddPointsRange.GetCurrentParent() != null) {
          mnuAddPointsRange.GetCurrentParent().Hide();
        }
        // Keeps the Enter key from reaching the combo box as a key press.
        e.SuppressKeyPress = true;
      }
    }

    /// <summary>
    /// Picking a list entry sets automatic snapping for "(auto)". Otherwise it applies the number,
    /// with point spacing at half the range and the dock range equal to it: "4.00" gives a snap
    /// range of 4, spacing 2 and dock 4.
    /// </summary>
    private void mnuAddPointsRangeSelection_SelectedIndexChanged(object sender, EventArgs e) {
      if (mnuAddPointsRangeSelection.Text.Equals("(auto)")) {
        AppEnvironment.SnapRangeAutomatic  = true;
      } else {
        AppEnvironment.SnapRangeAutomatic = false;
        // StringUtil.GetNumber reads the number out of the item text, so items with or without an
        // "mm" suffix both work here.
        AppEnvironment.SnapPointRange  = (Single)StringUtil.GetNumber(mnuAddPointsRangeSelection.Text);
        AppEnvironment.MinimumPointSpacing = AppEnvironment.SnapPointRange * 0.5f;
        AppEnvironment.DockPointRange = AppEnvironment.SnapPointRange;
      }
    }

    /// <summary>
    /// Runs each time the add-point menu is about to show. It selects the add tool, relabels the
    /// three preset items for the current zoom, and rebuilds the combo list from those presets.
    /// </summary>
    private void mnuAddPoints_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      // Without an image for the current scan, the menu is cancelled and never appears. The code
      // below also reads the canvas image resolution.
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) {
        e.Cancel = true;
      } else {
        // Opening the menu, including by right-click, also switches to the add tool.
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.AddPoint;
        UpdateToolbar();

        // Update the Add Points menu, as the "zoom" changes based off current zoom level
        mnuAddPointsAuto3.Image = getCircleBitmap(20, Color.Green);
        // Each preset label is a fixed pixel distance converted to mm, divided by zoom and rounded
        // to 2 places. If 25 px is 2.12 mm and zoom is 2, the label is 1.06mm. The icons use
        // circles of 20, 35 and 55 px, while the labels use 25, 55 and 75 px.
        mnuAddPointsAuto3.Text = Math.Round((double)GraphicsUtil.PixelsToMM(25.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";
        mnuAddPointsAuto2.Image = getCircleBitmap(35, Color.Green);
        mnuAddPointsAuto2.Text = Math.Round((double)GraphicsUtil.PixelsToMM(55.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";
        mnuAddPointsAuto1.Image = getCircleBitmap(55, Color.Green);
        mnuAddPointsAuto1.Text = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";

        // In automatic mode, the box text is forced to "(auto)", so the parse test below sees no
        // current value.
        if( AppEnvironment.SnapRangeAutomatic ){
          mnuAddPointsRangeSelection.Text  = "(auto)";
        }
        // Find current value and add it, if it exists in the list
        Boolean currentValueExists = false;
        double maxRange = -1;
        // float.TryParse reads the box text with the current culture after "mm" is stripped, and
        // text that is not a number counts as no current value. Both branches compute the same
        // maxRange. The test only decides whether the current value is written back after the
        // list is rebuilt.
        float typedRange;
        if (mnuAddPointsRangeSelection.Text.Equals("(auto)") == false && float.TryParse(mnuAddPointsRangeSelection.Text.Replace("mm", "").Trim(), out typedRange) && typedRange == AppEnvironment.SnapPointRange) {
          currentValueExists = true;
          maxRange = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2);
        } else {
          maxRange = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2);
        }

        // The list is rebuilt each time from maxRange, the 75 px preset in mm, so its entries
        // track the zoom. Entries are plain "0.00" numbers without "mm".
        mnuAddPointsRangeSelection.Items.Clear();
        mnuAddPointsRangeSelection.Items.Add("(auto)");
        // The multipliers are 0.1, 0.5, 1, 1.5, 2, 3 and 5. For maxRange 4.00 the list is (auto),
        // 0.40, 2.00, 4.00, 6.00, 8.00, 12.00, 20.00.
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 0.1, 2).ToString("0.00"));
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 0.5, 2).ToString("0.00"));
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 1, 2).ToString("0.00"));
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 1.5, 2).ToString("0.00"));
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 2, 2).ToString("0.00"));
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 3, 2).ToString("0.00"));
        mnuAddPointsRangeSelection.Items.Add(Math.Round(maxRange * 5, 2).ToString("0.00"));

        // Writes the range back as "2.50" when the box showed the current value. Text left over
        // from the old list is otherwise kept or cleared as the combo box handles Items.Clear.
        if(currentValueExists){
          mnuAddPointsRangeSelection.Text = AppEnvironment.SnapPointRange.ToString("0.00");
        }

      }
    }

    /// <summary>
    /// A preset click copies that item's text, such as "1.06mm", into the box. TextChanged is then
    /// called with a null sender to bypass its focus check, so the range is applied even though the
    /// box is not focused.
    /// </summary>
    private void mnuAddPointsRangeOptions_Click(object sender, EventArgs e) {
      AppEnvironment.SnapRangeAutomatic = false;
      mnuAddPointsRangeSelection.Text = ((ToolStripMenuItem)sender).Text;
      mnuAddPointsRangeSelection_TextChanged(null, e);
    }

    /// <summary>
    /// Applies typed or preset text to the snap range. "(auto)" turns on automatic mode. Any other
    /// number is clamped to one image pixel in mm, and the same value goes into the snap, minimum
    /// spacing, dock and select ranges.
    /// </summary>
    private void mnuAddPointsRangeSelection_TextChanged(object sender, EventArgs e) {
      // Text changes made in code while the box is unfocused are ignored, which covers the list
      // rebuild in the Opening handler. A null sender marks a deliberate call from a preset click.
      if (mnuAddPointsRangeSelection.Focused == false && sender != null) return;

      if (mnuAddPointsRangeSelection.Text.Equals("(auto)")) {
        AppEnvironment.SnapRangeAutomatic = true;
      } else {
        AppEnvironment.SnapRangeAutomatic = false;
        Single result = (Single)StringUtil.GetNumber(mnuAddPointsRangeSelection.Text);

        // 1px minimum 
        Single minimumRange = 0;
        if (Program.MainForm.RootCanvas.BackgroundImage != null) {
          // One pixel at the image's horizontal resolution, in mm. With no image the minimum stays
          // 0, so any non-negative value passes.
          minimumRange = GraphicsUtil.PixelsToMM(1.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution);
        }
        // If one pixel is 0.08 mm, typing "0" yields 0. That is below the minimum, so the text
        // becomes "0.08" and all four ranges become 0.08.
        if (result < minimumRange) {
          
            // A lone "." is left alone so the user can go on typing a value such as ".5" without
            // it being replaced midway.
            if (mnuAddPointsRangeSelection.Text.Trim().Equals(".") == false) {

              mnuAddPointsRangeSelection.Text= minimumRange.ToString("0.00");
              AppEnvironment.SnapPointRange = minimumRange;
              AppEnvironment.MinimumPointSpacing = AppEnvironment.SnapPointRange;
              AppEnvironment.DockPointRange = AppEnvironment.SnapPointRange;
              AppEnvironment.SelectPointRange = AppEnvironment.SnapPointRange;
              // Selecting the clamped text means the next keystroke replaces it instead of
              // appending to it.
              mnuAddPointsRangeSelection.SelectAll();

              
            }
          
        } else {
          // Unlike the list selection handler, typed values set spacing to the full range, not
          // half.
          AppEnvironment.SnapPointRange = (Single)StringUtil.GetNumber(mnuAddPointsRangeSelection.Text);
          AppEnvironment.MinimumPointSpacing = AppEnvironment.SnapPointRange;
          AppEnvironment.DockPointRange = AppEnvironment.SnapPointRange;
          AppEnvironment.SelectPointRange = AppEnvironment.SnapPointRange;
        }
      }
    }

    /// <summary>
    /// Toggles the check mark and writes the new state to AppEnvironment.SnapToRoot. The check mark
    /// is what this handler reads, so the two must stay in step.
    /// </summary>
    private void mnuAddPointsSnapToRoot_Click(object sender, EventArgs e) {
      if (mnuAddPointsSnapToRoot.Checked) {
        AppEnvironment.SnapToRoot = false;
        mnuAddPointsSnapToRoot.Checked = false;
      } else {
        AppEnvironment.SnapToRoot = true;
        mnuAddPointsSnapToRoot.Checked = true;
      }
    }

    /// <summary>
    /// Add/edit points help, placed like the other help windows. Its Left uses only
    /// btnAddMovePoints.Left, the button's offset within its flow panel.
    /// </summary>
    private void mnuAddPointsInstructions_Click(object sender, EventArgs e) {
      AddMovePointTool amp = new AddMovePointTool();
      amp.FormBorderStyle = FormBorderStyle.FixedDialog;
      if (Program.MainForm.Bounds.Height > 800) {
        amp.Top = this.Top + btnUndo.Height / 2 + Program.MainForm.mnuMainMenu.Height;

      } else {
        amp.Top = this.Top + 25;
      }
      // Unlike the pan help, the flow panel's own Left is not added here.
      amp.Left = Program.MainForm.Bounds.Left + btnAddMovePoints.Left;
      amp.StartPosition = FormStartPosition.Manual;

      amp.TopMost = true;
      amp.Show();
    }
    #endregion

    #region Detect Growth Events
    /// <summary>
    /// Auto-detect help window, placed with the same height rule using the Find Roots button's
    /// height.
    /// </summary>
    private void mnuDetectGrowthInstructions_Click(object sender, EventArgs e) {
      DetectGrowthTool dg = new DetectGrowthTool();
      dg.FormBorderStyle = FormBorderStyle.FixedDialog;
      if (Program.MainForm.Bounds.Height > 800) {
        dg.Top = this.Top + btnFindRoots.Height / 2 + Program.MainForm.mnuMainMenu.Height;

      } else {
        dg.Top = this.Top + 25;
      }
      dg.Left = Program.MainForm.Bounds.Left + btnFindRoots.Parent.Left + btnFindRoots.Left;
      dg.StartPosition = FormStartPosition.Manual;

      dg.TopMost = true;
      dg.Show();
    }

    /// <summary>
    /// The auto-detect menu opens only when the current scan has an image.
    /// </summary>
    private void mnuDetectGrowth_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) {
        e.Cancel = true;
      }
    }

    private void btnDetectGrowth_Click(object sender, EventArgs e) {
      // A right click opens the button's menu and grows nothing.
      if (e is MouseEventArgs && ((MouseEventArgs)e).Button != MouseButtons.Left) return;
      // A disabled PictureBox raises no Click, so the enabled state set in UpdateToolbar decides
      // whether FindRoots can be reached.
      Program.MainForm.FindRoots();
    }
    #endregion
    #region Remove Points Events
    /// <summary>
    /// The new setting is the inverse of the check mark, and the check mark is then set from the
    /// stored setting, so both always agree afterwards.
    /// </summary>
    private void mnuRemovePointSplitRoots_Click(object sender, EventArgs e) {
      AppEnvironment.SplitRoots = !mnuRemovePointSplitRoots.Checked;
      mnuRemovePointSplitRoots.Checked = AppEnvironment.SplitRoots;
    }

    /// <summary>
    /// Remove points help, placed like the add points help, with its Left relative to the button's
    /// flow panel.
    /// </summary>
    private void mnuRemovePointsInstructions_Click(object sender, EventArgs e) {
      DeletePointTool rp = new DeletePointTool();
      rp.FormBorderStyle = FormBorderStyle.FixedDialog;
      if (Program.MainForm.Bounds.Height > 800) {
        rp.Top = this.Top + btnUndo.Height / 2 + Program.MainForm.mnuMainMenu.Height;

      } else {
        rp.Top = this.Top + 25;
      }
      rp.Left = Program.MainForm.Bounds.Left + btnRemovePoint.Left;
      rp.StartPosition = FormStartPosition.Manual;

      rp.TopMost = true;
      rp.Show();

    }

    /// <summary>
    /// Same Enter handling as the add-point range box, for the remove menu.
    /// </summary>
    private void mnuDeletePointsRangeSelection_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        if (mnuDeletePointsRange.GetCurrentParent() != null) {
          mnuDeletePointsRange.GetCurrentParent().Hide();
        }
        e.SuppressKeyPress = true;
      }
    }

    /// <summary>
    /// Same select-then-menu pattern as btnAddMovePoints_Click, shown with the current
    /// DeletePointRange. The other point tools are not reset here, because UpdateToolbar sets them
    /// from the model.
    /// </summary>
    private void btnRemovePoints_Click(object sender, EventArgs e) {
      if (toolbarModel.ShowRoots == false) return;
      
      if (toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.RemovePoint && toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.None) {
        //Only show the drop down if we're already in the tool
        if (sender is PictureBox) {
          // Written as "0.00 mm", which the Opening handler can parse back and match against
          // DeletePointRange.
          mnuDeletePointsRangeSelection.Text = AppEnvironment.DeletePointRange.ToString("0.00") + " mm";
          ((PictureBox)sender).ContextMenuStrip.Show(btnRemovePoint, new Point(64, 10));
        }
      } else {
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.RemovePoint;
      }
      toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
      UpdateToolbar();
    }

    /// <summary>
    /// Removes every root, or only unlocked points. A prompt appears only when some point is
    /// locked. Yes, or no locks at all, clears all roots with an undo entry. No deletes unlocked
    /// points through Root.DeleteAllPointsFromRoot. The detail panels are then reset.
    /// </summary>
    private void mnuDeletePointsRemoveAll_Click(object sender, EventArgs e) {
      Boolean confirmed = true;
      // Without locked points, confirmed stays true and no question is asked.
      if (Root.HasPointLock(Program.MainForm.Roots)) {
        if (MessageBox.Show("One or more points are locked.  Would you like to remove locked points?", "Remote All Points", MessageBoxButtons.YesNo) == DialogResult.No) confirmed = false;
      }

      if (confirmed) {
        // A separate list, so the undo entry still holds every root after Roots is cleared below.
        List<Root> removed = new List<Root>();
        removed.AddRange(Program.MainForm.Roots.ToArray());
        // A fresh action ID marks the undo entry added next as belonging to this action.
        Program.MainForm.CurrentActionID = Guid.NewGuid();
        Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.DeleteAll, new DeleteAllUndoArgs(removed)));

        // Cleared only after the undo entry captured the roots.
        Program.MainForm.Roots.Clear();

      } else {
        // This branch adds no undo entry here. It only starts a new action ID before the deletion.
        Program.MainForm.CurrentActionID = Guid.NewGuid();
        Root.DeleteAllPointsFromRoot(Program.MainForm.Roots);
      }
      // With the roots gone there is no current root to detect growth from.
      SetStatus_btnFindRoots(false);

      // Both detail panels lose their root before updating, so they cannot show a deleted root.
      Program.MainForm.pnlPointDetails.CurrentRoot = null;
      Program.MainForm.pnlRootDetails.CurrentRoot = null;
      Program.MainForm.pnlPointDetails.UpdatePanel();
      Program.MainForm.pnlRootDetails.UpdatePanel();
      Program.MainForm.pnlImageDetails.UpdatePanel();
      Program.MainForm.RootCanvas.Invalidate();
    }

    /// <summary>
    /// Same rebuild as the add-point menu, in red, for DeletePointRange and its automatic flag.
    /// </summary>
    private void mnuDeletePoints_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) {
        e.Cancel = true;
      } else {
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.RemovePoint;
        UpdateToolbar();

        // Update the range menu, as the "zoom" changes based off current zoom level
        mnuRemovePointOption3.Image = getCircleBitmap(20, Color.Red);
        // Labels use the same 25, 55 and 75 px distances as the add menu, so the two menus show
        // identical numbers at the same zoom.
        mnuRemovePointOption3.Text = Math.Round((double)GraphicsUtil.PixelsToMM(25.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";
        mnuRemovePointOption2.Image = getCircleBitmap(35, Color.Red);
        mnuRemovePointOption2.Text = Math.Round((double)GraphicsUtil.PixelsToMM(55.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";
        mnuRemovePointOption1.Image = getCircleBitmap(55, Color.Red);
        mnuRemovePointOption1.Text = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";

        if( AppEnvironment.DeletePointRangeAutomatic ){
          mnuDeletePointsRangeSelection.Text  = "(auto)";
        }
        // Find current value and add it, if it exists in the list
        Boolean currentValueExists = false;
        double maxRange = -1;
        float typedRange;
        // The typed value must parse and equal DeletePointRange exactly. Only then is it written
        // back, as "0.00", after the list is rebuilt.
        if (mnuDeletePointsRangeSelection.Text.Equals("(auto)") == false && float.TryParse(mnuDeletePointsRangeSelection.Text.Replace("mm", "").Trim(), out typedRange) && typedRange == AppEnvironment.DeletePointRange) {
          currentValueExists = true;
          maxRange = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2);
        } else {
          maxRange = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2);
        }

        mnuDeletePointsRangeSelection.Items.Clear();
        mnuDeletePointsRangeSelection.Items.Add("(auto)");
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 0.1, 2).ToString("0.00"));
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 0.5, 2).ToString("0.00"));
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 1, 2).ToString("0.00"));
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 1.5, 2).ToString("0.00"));
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 2, 2).ToString("0.00"));
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 3, 2).ToString("0.00"));
        mnuDeletePointsRangeSelection.Items.Add(Math.Round(maxRange * 5, 2).ToString("0.00"));

        if(currentValueExists){
          mnuDeletePointsRangeSelection.Text = AppEnvironment.DeletePointRange.ToString("0.00");
        }
      }
    }

    /// <summary>
    /// Applies typed or preset text to DeletePointRange only, with the same focus guard and
    /// one-pixel minimum as the add-point box.
    /// </summary>
    private void mnuDeletePointsRangeSelection_TextChanged(object sender, EventArgs e) {
      // If the index has not changed (probably equal to -1), and the text has not changed, abort!
      if (mnuDeletePointsRangeSelection.Focused == false && sender != null) return;

      // "(auto)" sets automatic mode and keeps the last numeric range.
      if (mnuDeletePointsRangeSelection.Text.Equals("(auto)")) {
        AppEnvironment.DeletePointRangeAutomatic = true;
      } else {
        AppEnvironment.DeletePointRangeAutomatic = false;
        Single result = (Single)StringUtil.GetNumber(mnuDeletePointsRangeSelection.Text);

        // 1px minimum 
        Single minimumRange = 0;
        if (Program.MainForm.RootCanvas.BackgroundImage != null) {
          minimumRange = GraphicsUtil.PixelsToMM(1.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution);
        }
        // Below one pixel, unless the text is just ".", the text is replaced with the minimum and
        // that value is stored.
        if (result < minimumRange) {
          if (mnuDeletePointsRangeSelection.Text.Trim().Equals(".") == false) {
            mnuDeletePointsRangeSelection.Text = minimumRange.ToString("0.00");

            AppEnvironment.DeletePointRange = minimumRange;
            mnuDeletePointsRangeSelection.SelectAll();
          }

        } else {
          AppEnvironment.DeletePointRange = (Single)StringUtil.GetNumber(mnuDeletePointsRangeSelection.Text);
        }
      }
    }

    /// <summary>
    /// A list pick applies "(auto)" or the number directly, without the one-pixel check the typed
    /// path uses.
    /// </summary>
    private void mnuDeletePointsRangeSelection_SelectedIndexChanged(object sender, EventArgs e) {
      if (mnuDeletePointsRangeSelection.Text.Equals("(auto)")) {
        AppEnvironment.DeletePointRangeAutomatic = true;
      } else {
        AppEnvironment.DeletePointRangeAutomatic = false;
        AppEnvironment.DeletePointRange = (Single)StringUtil.GetNumber(mnuDeletePointsRangeSelection.Text);
      }
    }

    /// <summary>
    /// A preset click copies its label into the box and applies it through TextChanged, with a null
    /// sender to bypass the focus check.
    /// </summary>
    private void mnuDeletePointRangeOptions_Click(object sender, EventArgs e) {
      AppEnvironment.DeletePointRangeAutomatic = false;
      mnuDeletePointsRangeSelection.Text = ((ToolStripMenuItem)sender).Text;
      mnuDeletePointsRangeSelection_TextChanged(null, e);
    }
    #endregion

    #region Lock Points Events
    /// <summary>
    /// Lock points help, placed like the other help windows, with its Left relative to the button's
    /// flow panel.
    /// </summary>
    private void mnuLockPointsInstructions_Click(object sender, EventArgs e) {
      LockPointsTool lp = new LockPointsTool();
      lp.FormBorderStyle = FormBorderStyle.FixedDialog;
      
      if (Program.MainForm.Bounds.Height > 800) {
        lp.Top = this.Top + btnUndo.Height / 2 + Program.MainForm.mnuMainMenu.Height;
      } else {
        lp.Top = this.Top + 25;
      }
      lp.StartPosition = FormStartPosition.Manual;
      lp.Left = Program.MainForm.Bounds.Left + btnLockPoints.Left;

      lp.TopMost = true;
      lp.Show();
    }

    /// <summary>
    /// Enter is refused with a beep while the text reads as 0, so the menu stays open until a
    /// usable range is typed. Otherwise the menu closes.
    /// </summary>
    private void mnuLockPointsRangeSelection_KeyDown(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        // StringUtil.GetNumber reading 0 covers "0" and, for example, an empty box, if that is how
        // GetNumber reads it.
        if (StringUtil.GetNumber(mnuLockPointsRangeSelection.Text) == 0) {
          System.Media.SystemSounds.Beep.Play();
          e.SuppressKeyPress = true;
        } else {
          if (mnuLockPointsRange.GetCurrentParent() != null) {
            mnuLockPointsRange.GetCurrentParent().Hide();
          }
          e.SuppressKeyPress = true;
        }
      }
    }

    /// <summary>
    /// Also returns when the model is disabled. Like the other tools, a second click in the lock
    /// tool opens its menu showing LockPointRange.
    /// </summary>
    private void btnLockPoints_Click(object sender, EventArgs e) {
      if (toolbarModel.ShowRoots == false) return;
      // This check is separate from the button's Enabled state, which UpdateToolbar sets.
      if (toolbarModel.Enabled == false) return;

      // Only a switch into the lock tool refreshes the toolbar. Opening the menu calls
      // UpdateToolbar through the Opening handler.
      if (toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.None && toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.LockPoints) {
        //Only show the drop down if we're already in the tool
        mnuLockPointsRangeSelection.Text = AppEnvironment.LockPointRange.ToString("0.00") + " mm";
        ((PictureBox)sender).ContextMenuStrip.Show(btnLockPoints, new Point(64, 10));
      } else {
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.LockPoints;
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
        UpdateToolbar();
      }
    }

    /// <summary>
    /// Same rebuild as the other range menus, in blue, for LockPointRange. The preset labels here
    /// use the same 20, 35 and 55 px as the circle icons.
    /// </summary>
    private void mnuNewLockPoints_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) {
        e.Cancel = true;
      } else {
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.LockPoints;
        UpdateToolbar();

        // Update the range menu, as the "zoom" changes based off current zoom level
        mnuLockPointsQ3.Image = getCircleBitmap(20, Color.Blue);
        // For example, 20 px at 0.08 mm per pixel and zoom 1 gives a label of 1.6mm.
        mnuLockPointsQ3.Text = Math.Round((double)GraphicsUtil.PixelsToMM(20.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";
        mnuLockPointsQ2.Image = getCircleBitmap(35, Color.Blue);
        mnuLockPointsQ2.Text = Math.Round((double)GraphicsUtil.PixelsToMM(35.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";
        mnuLockPointsQ1.Image = getCircleBitmap(55, Color.Blue);
        mnuLockPointsQ1.Text = Math.Round((double)GraphicsUtil.PixelsToMM(55.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2) + "mm";

        if( AppEnvironment.LockPointRangeAutomatic ){
          mnuLockPointsRangeSelection.Text  = "(auto)";
        }
        // Find current value and add it, if it exists in the list
        Boolean currentValueExists = false;
        double maxRange = -1;
        float typedRange;
        if (mnuLockPointsRangeSelection.Text.Equals("(auto)") == false && float.TryParse(mnuLockPointsRangeSelection.Text.Replace("mm", "").Trim(), out typedRange) && typedRange == AppEnvironment.LockPointRange) {
          currentValueExists = true;
          // The list is still built from the 75 px distance, so its entries do not follow the
          // 20/35/55 px presets above.
          maxRange = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2);
        } else {
          maxRange = Math.Round((double)GraphicsUtil.PixelsToMM(75.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution) / (Single)Program.MainForm.RootCanvas.Zoom, 2);
        }

        mnuLockPointsRangeSelection.Items.Clear();
        mnuLockPointsRangeSelection.Items.Add("(auto)");
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 0.1, 2).ToString("0.00"));
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 0.5, 2).ToString("0.00"));
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 1, 2).ToString("0.00"));
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 1.5, 2).ToString("0.00"));
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 2, 2).ToString("0.00"));
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 3, 2).ToString("0.00"));
        mnuLockPointsRangeSelection.Items.Add(Math.Round(maxRange * 5, 2).ToString("0.00"));

        if(currentValueExists){
          mnuLockPointsRangeSelection.Text = AppEnvironment.LockPointRange.ToString("0.00");
        }
      }
    }

    /// <summary>
    /// A list pick sets automatic mode or the number, without the one-pixel minimum.
    /// </summary>
    private void mnuLockPointsRangeSelection_SelectedIndexChanged(object sender, EventArgs e) {
      if (mnuLockPointsRangeSelection.Text.Equals("(auto)")) {
        AppEnvironment.LockPointRangeAutomatic = true;
      } else {
        AppEnvironment.LockPointRangeAutomatic = false;
        AppEnvironment.LockPointRange = (Single)StringUtil.GetNumber(mnuLockPointsRangeSelection.Text);
      }
    }

    /// <summary>
    /// Applies typed or preset text to LockPointRange, with the same focus guard and one-pixel
    /// clamp as the other range boxes.
    /// </summary>
    private void mnuLockPointsRangeSelection_TextChanged(object sender, EventArgs e) {
      // If the index has not changed (probably equal to -1), and the text has not changed, abort!
      if (mnuLockPointsRangeSelection.Focused == false && sender != null) return;

      if (mnuLockPointsRangeSelection.Text.Equals("(auto)")) {
        AppEnvironment.LockPointRangeAutomatic = true;
      } else {
        AppEnvironment.LockPointRangeAutomatic = false;
        Single result = (Single)StringUtil.GetNumber(mnuLockPointsRangeSelection.Text);

        // 1px minimum 
        Single minimumRange = 0;
        if (Program.MainForm.RootCanvas.BackgroundImage != null) {
          minimumRange = GraphicsUtil.PixelsToMM(1.0f, Program.MainForm.RootCanvas.BackgroundImage.HorizontalResolution);
        }
        if (result < minimumRange) {
          if (mnuLockPointsRangeSelection.Text.Trim().Equals(".") == false) {
            mnuLockPointsRangeSelection.Text = minimumRange.ToString("0.00");

            AppEnvironment.LockPointRange = minimumRange;
            mnuLockPointsRangeSelection.SelectAll();
          }

        } else {
          AppEnvironment.LockPointRange = (Single)StringUtil.GetNumber(mnuLockPointsRangeSelection.Text);
        }
      }
    }

    /// <summary>
    /// A preset click copies its label into the box and applies it through TextChanged, with a null
    /// sender.
    /// </summary>
    private void mnuLockPointsRangeOptions_Click(object sender, EventArgs e) {
      AppEnvironment.LockPointRangeAutomatic = false;
      mnuLockPointsRangeSelection.Text = ((ToolStripMenuItem)sender).Text;
      mnuLockPointsRangeSelection_TextChanged(null, e);
    }

    /// <summary>
    /// Both menu items call Root.SetPointLock on every root. They differ only in the last argument:
    /// true from Lock All, false from Unlock All.
    /// </summary>
    private void mnuLockAll_Click(object sender, EventArgs e) {
      Root.SetPointLock(Program.MainForm.Roots, false, true);
      Program.MainForm.RootCanvas.Invalidate();
    }

    /// <summary>
    /// The canvas is repainted so the lock markers reflect the change.
    /// </summary>
    private void mnuLockPointsUnlockAll_Click(object sender, EventArgs e) {
      Root.SetPointLock(Program.MainForm.Roots, false, false);
      Program.MainForm.RootCanvas.Invalidate();
    }

    #endregion

    #region Color Change Events
    /// <summary>
    /// Picks the next color on the ColorPanel image. Starting from the current sample point, it
    /// steps 40 px right and wraps at the panel edges until it finds a pixel that differs from the
    /// current color and is not fully transparent black.
    /// </summary>
    public void setNextColor() {
      int newX = currentColorX;
      int newY = currentColorY;
      Bitmap colorPanelBitmap = RootSnap.Properties.Resources.ColorPanel;
      Color newColor = Color.Empty;
      // The loop runs at least once because newColor starts as Color.Empty, whose ARGB value is 0.
      while (newColor == currentColor || newColor.ToArgb() == Color.FromArgb(0, 0, 0, 0).ToArgb()) {
        newX += 40;
        // Starting at 15,200, the samples go 55,200, 95,200, and so on up to 575,200. The next
        // step, 615, is past 580, so the walk moves to 40,240. Past y 375 it returns to y 40.
        if (newX > 580) {
          newX = 40;
          newY += 40;
          if (newY > 375) {
            newY = 40;
          }
        }
        newColor = colorPanelBitmap.GetPixel(newX, newY);
      }


      // The chosen point is stored before the swatch is repainted, so the next call continues from
      // here.
      currentColorX = newX;
      currentColorY = newY;
      currentColor = newColor;
      UpdateRootColorBitmap(new Point(currentColorX, currentColorY), currentColor);
    }

    /// <summary>
    /// Records the color and its panel position, then paints the swatch onto rootColorBitmap. A
    /// 34x34 square at alpha 200 is drawn at 7,7, then an opaque 31x31 square at 8,9.
    /// </summary>
    public void UpdateRootColorBitmap(Point aColorLocation, Color aNewColor) {
      currentColorX = aColorLocation.X;
      currentColorY = aColorLocation.Y;
      currentColor = aNewColor;

      // Repaints the button before the bitmap is painted. The Invalidate at the end shows the new
      // swatch.
      btnChangeRootColor.Refresh();

      // Draws into the bitmap object the button displays while active, so the button needs no new
      // Image assigned.
      Graphics graphics = Graphics.FromImage(rootColorBitmap);
      graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, currentColor)), 7, 7, 34, 34);
      graphics.FillRectangle(new SolidBrush(currentColor), 8, 9, 31, 31);

      // Invalidate schedules the repaint that shows the new swatch.
      btnChangeRootColor.Invalidate();
    }

    /// <summary>
    /// Finds where aNewColor sits on the ColorPanel image, so setNextColor can continue from there,
    /// and then paints the swatch.
    /// </summary>
    public void UpdateRootColorBitmap(Color aNewColor) {
      Color colorBoxColor = Color.Empty;
      Bitmap colorBox = RootSnap.Properties.Resources.ColorPanel;
      int newColorX = 0;
      int newColorY = 0;
      // The search starts at 0,0, so the first row sampled is y 0 with x from 40 to 560. Then it
      // moves to y 40 and onward. It stops only on an exact color match.
      while (colorBoxColor != aNewColor) {
        newColorX += 40;
        if (newColorX > 580) {
          newColorX = 40;
          newColorY += 40;
          if (newColorY > 375) {
            newColorY = 40;
          }
        }
        colorBoxColor = colorBox.GetPixel(newColorX, newColorY);
      }

      UpdateRootColorBitmap(new Point(newColorX, newColorY), aNewColor);
    }

    /// <summary>
    /// Only works while roots are shown. The first click enters the color tool and shows the color
    /// picker under this button. A second click returns to the add-point tool and hides the picker.
    /// </summary>
    private void btnChangeRootColor_Click(object sender, EventArgs e) {
      if (toolbarModel.ShowRoots) {
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;

        // On entering the color tool, the preview images panel is hidden to make room for the
        // picker.
        if (toolbarModel.WorkingTool != MainToolbarModel.WorkingTools.ChangeColor) {
          toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.ChangeColor;

          // Setup and show color panel
          if (Program.MainForm.picColors.Visible == false) {
            // Hide the other panels
            Program.MainForm.pnlPreviewImages.Visible = false;
            Program.MainForm.RootCanvas.Invalidate();
            Program.MainForm.picColors.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // The picker aligns with the button's Left within its flow panel, offset by the
            // toolbar's Left.
            Program.MainForm.picColors.Left = Program.MainForm.pnlToolbar.Left + btnChangeRootColor.Left;
            // Placed below the button and the main menu, raised 10 px. With the toolbar at 0, the
            // button at Top 3 and 80 px high, and a 24 px menu, Top is 97.
            Program.MainForm.picColors.Top = Program.MainForm.pnlToolbar.Top + btnChangeRootColor.Top + btnChangeRootColor.Height + Program.MainForm.mnuMainMenu.Height - 10;
            Program.MainForm.picColors.Visible = true;
            Program.MainForm.picColors.Invalidate();
            Program.MainForm.picColors.BringToFront();
          }
        } else {
          // Leaving the color tool always lands in the add-point tool, not in the tool used
          // before.
          toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.AddPoint;

          // Hide the color panel
          if (Program.MainForm.picColors.Visible) {
            Program.MainForm.picColors.Visible = false;
            // The hidden picker is also moved above the visible area.
            Program.MainForm.picColors.Top = -100;
            Program.MainForm.RootCanvas.Invalidate();
          }
        }

        UpdateToolbar();
      }
    }
    #endregion

    #region Manual Measurment Tool Events
    /// <summary>
    /// Manual measurement help. Its Left includes the flow panel offset, as the pan help does.
    /// </summary>
    private void mnuManualMeasurementToolInstructions_Click(object sender, EventArgs e) {
      ManualMeasurementTool mm = new ManualMeasurementTool();
      mm.FormBorderStyle = FormBorderStyle.FixedDialog;
      if (Program.MainForm.Bounds.Height > 800) {
        mm.Top = this.Top + btnFindRoots.Height / 2 + Program.MainForm.mnuMainMenu.Height;

      } else {
        mm.Top = this.Top + 25;
      }
      mm.Left = Program.MainForm.Bounds.Left + btnMeasureRoots.Parent.Left + btnMeasureRoots.Left;
      mm.StartPosition = FormStartPosition.Manual;

      mm.TopMost = true;
      mm.Show();
    }

    /// <summary>
    /// First click selects the ruler tool. A click while it is active, and not panning, opens its
    /// instructions menu.
    /// </summary>
    private void btnManualMeasurementTool_Click(object sender, EventArgs e) {
      if (toolbarModel.ShowRoots == false) return;

      if (toolbarModel.NavigationTool == MainToolbarModel.NavigationTools.None && toolbarModel.WorkingTool == MainToolbarModel.WorkingTools.Ruler) {
        //Only show the drop down if we're already in the tool
        if (sender is PictureBox) {
          ((PictureBox)sender).ContextMenuStrip.Show(btnMeasureRoots, new Point(64, 10));
        }
      } else {
        toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
        toolbarModel.WorkingTool = MainToolbarModel.WorkingTools.Ruler;
        UpdateToolbar();
      }
    }



    #endregion
    #endregion
    #region Image Special Effects
    /// <summary>
    /// Toggles the brightness tool. Turning it off only deselects it. Turning it on shows the
    /// toolbar highlight first and then opens the preview dialog modally. The toolbar is refreshed
    /// after the dialog closes or after deselecting.
    /// </summary>
    public void btnBrightness_Click(object sender, EventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) return;

      // Deselecting repaints the canvas only. The contrast, gamma and threshold handlers also hide
      // the preview images panel here.
      if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Brightness) {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.None;
        Program.MainForm.RootCanvas.Invalidate();
      } else {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.Brightness;
        Program.MainForm.pnlToolbar.Invalidate();
        Program.MainForm.picColors.Visible = false;
        UpdateToolbar(true);
        // Lets the highlighted toolbar paint before ShowDialog blocks this handler.
        Application.DoEvents();

        PreviewImageEffectsForm pie = new PreviewImageEffectsForm();
        pie.Setup();
        // The dialog size depends on the parent width: above 1800 it is 1400x951, above 1600 it is
        // 905x726, otherwise 648x615.
        if (ParentForm.Size.Width > 1800) {
          pie.Size = new Size(1400, 951);
        } else if (ParentForm.Size.Width > 1600){
          pie.Size = new Size(905, 726);
        }else {
          pie.Size = new Size(648, 615);
        }
        // Right-aligned 50 px inside the parent's right edge and 25 px below its top. For a parent
        // at Left 0 and 1280 px wide, X is 1280 - 648 - 50 = 582.
        pie.Location = new Point(ParentForm.Left + ParentForm.Width - pie.Width - 50, ParentForm.Top + 25);
        // If the dialog would start left of or above the parent, for example a 600 px parent
        // giving X = -98, it opens maximized without a border instead.
        if ((pie.Location.X < ParentForm.Left) || (pie.Location.Y < ParentForm.Top)) {
          pie.FormBorderStyle = FormBorderStyle.None;
          pie.Text = "";
          pie.WindowState = FormWindowState.Maximized;
        } else {
          pie.FormBorderStyle = FormBorderStyle.Sizable;
          pie.StartPosition = FormStartPosition.Manual;
          pie.Text = "Image Brightness Adjustment";
        }

        // Modal, so the refresh below runs only after the dialog closes.
        pie.ShowDialog();
      }
      // Runs on both paths, so the highlight follows whatever ImageTool holds after the dialog.
      UpdateToolbar(true);
    }

    /// <summary>
    /// Same flow as brightness, for the contrast tool. Deselecting also hides the preview images
    /// panel.
    /// </summary>
    public void btnContrast_Click(object sender, EventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) return;

      if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Contrast) {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.None;
        Program.MainForm.pnlPreviewImages.Visible = false;
        Program.MainForm.RootCanvas.Invalidate();
      } else {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.Contrast;
        Program.MainForm.pnlToolbar.Invalidate();
        Program.MainForm.picColors.Visible = false;
        UpdateToolbar(true);
        Application.DoEvents();

        PreviewImageEffectsForm pie = new PreviewImageEffectsForm();
        pie.Setup();
        if (ParentForm.Size.Width > 1800) {
          pie.Size = new Size(1400, 951);
        } else if (ParentForm.Size.Width > 1600) {
          pie.Size = new Size(905, 726);
        } else {
          pie.Size = new Size(648, 615);
        }
        pie.Location = new Point(ParentForm.Left + ParentForm.Width - pie.Width - 50, ParentForm.Top + 25);
        if ((pie.Location.X < ParentForm.Left) || (pie.Location.Y < ParentForm.Top)) {
          pie.FormBorderStyle = FormBorderStyle.None;
          pie.Text = "";
          pie.WindowState = FormWindowState.Maximized;
        } else {
          pie.FormBorderStyle = FormBorderStyle.Sizable;
          pie.StartPosition = FormStartPosition.Manual;
          pie.Text = "Image Contrast Adjustment";
        }

        pie.ShowDialog();
      }
      UpdateToolbar(true);
    }

    /// <summary>
    /// Same flow as brightness, for the gamma tool. Deselecting also hides the preview images
    /// panel.
    /// </summary>
    public void btnGamma_Click(object sender, EventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) return;

      if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Gamma) {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.None;
        Program.MainForm.pnlPreviewImages.Visible = false;
        Program.MainForm.RootCanvas.Invalidate();
      } else {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.Gamma;
        Program.MainForm.pnlToolbar.Invalidate();
        Program.MainForm.picColors.Visible = false;
        UpdateToolbar(true);
        Application.DoEvents();

        PreviewImageEffectsForm pie = new PreviewImageEffectsForm();
        pie.Setup();
        if (ParentForm.Size.Width > 1800) {
          pie.Size = new Size(1400, 951);
        } else if (ParentForm.Size.Width > 1600) {
          pie.Size = new Size(905, 726);
        } else {
          pie.Size = new Size(648, 615);
        }
        pie.Location = new Point(ParentForm.Left + ParentForm.Width - pie.Width - 50, ParentForm.Top + 25);
        if ((pie.Location.X < ParentForm.Left) || (pie.Location.Y < ParentForm.Top)) {
          pie.FormBorderStyle = FormBorderStyle.None;
          pie.Text = "";
          pie.WindowState = FormWindowState.Maximized;
        } else {
          pie.FormBorderStyle = FormBorderStyle.Sizable;
          pie.StartPosition = FormStartPosition.Manual;
          pie.Text = "Image Gamma Adjustment";
        }

        pie.ShowDialog();
      }
      UpdateToolbar(true);
    }

    /// <summary>
    /// Same flow as the other image tools, for the soil/root threshold tool. It adds a borderless
    /// maximized dialog when the main window is exactly 1024 px wide.
    /// </summary>
    public void btnEstimateRootSoilRatio_Click(object sender, EventArgs e) {
      if (Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) return;

      if (toolbarModel.ImageTool == MainToolbarModel.ImageTools.Threshold)
      {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.None;
        Program.MainForm.pnlPreviewImages.Visible = false;
        Program.MainForm.RootCanvas.Invalidate();
      }
      else
      {
        toolbarModel.ImageTool = MainToolbarModel.ImageTools.Threshold;
        Program.MainForm.picColors.Visible = false;
        UpdateToolbar(true);
        Program.MainForm.pnlToolbar.Invalidate();
        Application.DoEvents();
        

        PreviewImageEffectsForm pie = new PreviewImageEffectsForm();
        pie.Setup();
        // At 1024 px wide no size is set, so the position test below uses the dialog's own default
        // width.
        if (Program.MainForm.Bounds.Width == 1024) {
          pie.Text = "";
          pie.FormBorderStyle = FormBorderStyle.None;

          pie.WindowState = FormWindowState.Maximized;

        } else {
          if (ParentForm.Size.Width > 1800) {
            pie.Size = new Size(1400, 951);
          } else if (ParentForm.Size.Width > 1600) {
            pie.Size = new Size(905, 726);
          } else {
            pie.Size = new Size(648, 615);
          }

        }
         // This test runs for both cases above and sets the border and title again from the
         // computed position.
         pie.Location = new Point(ParentForm.Left + ParentForm.Width - pie.Width - 50, ParentForm.Top + 25);
        if ((pie.Location.X < ParentForm.Left) || (pie.Location.Y < ParentForm.Top))
        {
          pie.FormBorderStyle = FormBorderStyle.None;
          pie.Text = "";
          pie.WindowState = FormWindowState.Maximized;
        }
        else
        {
          pie.FormBorderStyle = FormBorderStyle.Sizable;
          pie.StartPosition = FormStartPosition.Manual;
          pie.Text = "Soil/Root Threshold Adjustment";
        }

        pie.ShowDialog();
      }
      UpdateToolbar(true);
    }
    #endregion

    /// <summary>
    /// Needs an image for the current scan. The model flag, the toolbar highlight and the canvas
    /// setting change together.
    /// </summary>
    private void btnShowHidePixels_Click(object sender, EventArgs e) {
      if(Scan.HasImage(AppEnvironment.CurrentProject.CurrentScan, AppEnvironment.CurrentProject.Filename) == false) return;

      toolbarModel.SmoothPixels = !toolbarModel.SmoothPixels;
      UpdateToolbar();
      // Copied after the refresh. The canvas reads this field, not the model.
      Program.MainForm.RootCanvas.showPixels = toolbarModel.SmoothPixels;
      Program.MainForm.RootCanvas.Invalidate();
    }

    /// <summary>
    /// No image check here. The flag flips and the canvas repaints at once, while the toolbar
    /// refresh, which enables or greys the point tools, follows on the delayed timer tick.
    /// </summary>
    private void btnShowHideRoots_Click(object sender, EventArgs e) {
      // The timer starts before the flag flips, but it cannot tick until this handler returns, so
      // the refresh sees the new value.
      toolbarDelayedRefresh.Enabled = true;
      toolbarModel.ShowRoots = !toolbarModel.ShowRoots;
      Program.MainForm.RootCanvas.Invalidate();    
    }

    /// <summary>
    /// The window changes before the toolbar refresh, so UpdateToolbar draws the full-screen
    /// highlight from the new flag.
    /// </summary>
    private void btnFullScreen_Click(object sender, EventArgs e) {
      toolbarModel.FullscreenMode = !toolbarModel.FullscreenMode;
      UpdateScreenMode();
      UpdateToolbar();
    }

    /// <summary>
    /// Deletes the current root as one undoable step. An empty copy of the root is recorded beside
    /// the original in a DeletePoint undo entry, and then the root is removed from the list and
    /// every panel drops it.
    /// </summary>
    private void btnDeleteWholeRoot(object sender, EventArgs e) {
      if (toolbarModel.Enabled == false) return;
      if (Program.MainForm.CurrentRoot == null) return;

      Program.MainForm.CurrentActionID = Guid.NewGuid();
      // The copy keeps the original's Parent but has no points or point data, so the undo entry
      // pairs the full root with an empty one.
      Root copy = (Root)Program.MainForm.CurrentRoot.Clone();
      copy.Parent = Program.MainForm.CurrentRoot.Parent;
      copy.Points.Clear();
      copy.PointData.Clear();
      List<Root> old = new List<Root>();
      old.Add(Program.MainForm.CurrentRoot);

      List<Root> cur = new List<Root>();
      cur.Add(copy);

      // The undo entry is added before removal, while CurrentRoot still refers to the root being
      // deleted.
      Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.DeletePoint, new DeletePointUndoArgs(old, cur)));
      // A second new action ID follows the undo entry, so the removal below runs under a different
      // ID.
      Program.MainForm.CurrentActionID = Guid.NewGuid();
      Root.RemoveRoot(Program.MainForm.Roots, Program.MainForm.CurrentRoot);
      Program.MainForm.CurrentRoot = null;
      Program.MainForm.pnlPointDetails.CurrentRoot = null;
      Program.MainForm.pnlRootDetails.CurrentRoot = null;
      // Goes through the main form's toolbar reference. With no current root left, Find Roots is
      // disabled.
      Program.MainForm.pnlToolbar.SetStatus_btnFindRoots(false);

      Program.MainForm.pnlRootDetails.UpdatePanel();
      Program.MainForm.pnlPointDetails.UpdatePanel();
      Program.MainForm.pnlImageDetails.UpdatePanel();
      Program.MainForm.RootCanvas.Invalidate();
    }
  }
}
