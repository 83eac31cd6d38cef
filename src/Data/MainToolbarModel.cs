/*
 * Holds the main toolbar's state as public fields: the selected navigation, working and image
 * tool, plus switches for icon display, undo, redo, root display, pixel smoothing, image inversion
 * and fullscreen. Each field starts at its default, and the constructor sets nothing more.
 */
using System;

namespace RootSnap.Data
{
    public class MainToolbarModel
    {
        public enum NavigationTools { None = -1, Move = 0 };
        public NavigationTools NavigationTool = NavigationTools.Move;

        /// <summary>
        /// Each tool enum uses None = -1 for no selection, and the real tools count up from 0.
        /// </summary>
        public enum WorkingTools { None = -1, NewRoot = 0, AddPoint = 1, RemovePoint = 2, ChangeColor = 3, LockPoints = 4, AddBranch = 5, RemoveBranch = 6, RubberBand = 7, Ruler = 8, FindPoints = 9 };
        public WorkingTools WorkingTool = WorkingTools.None;

        public enum ImageTools { None = -1, Brightness = 0, Contrast = 1, Gamma = 2, Threshold = 3 };
        public ImageTools ImageTool = ImageTools.None;

        public Boolean ShowSmallIcons = true;
        public Boolean ShowIconTitles = true;

        public Boolean Enabled = false;
        public Boolean UndoEnabled = false;
        public Boolean RedoEnabled = false;

        public Boolean ShowRoots = true;

        public Boolean SmoothPixels = true;
        public Boolean InvertImage = false;

        public Boolean FullscreenMode = false;

        public MainToolbarModel()
        {
        }
    }
}
