using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RootSnap;
using RootSnap.Data;

namespace App.Tests
{
    /// <summary>
    /// What the tests need to act as a user: images to import, answers to the program's modal
    /// dialogs, and the main window's own handlers.
    /// </summary>
    public static class TestHelpers
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "apptests_" + Guid.NewGuid().ToString("n"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A light soil-coloured image crossed by a dark horizontal root of the given width, saved
        /// as a JPEG with no resolution where aName ends in .jpg, else as a PNG.
        /// </summary>
        public static string MakeRootImage(string aFolder, string aName, int aLineY, int aLineWidth)
        {
            string path = Path.Combine(aFolder, aName);
            using (Bitmap bitmap = new Bitmap(400, 300, PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.FromArgb(205, 180, 140));
                using (Brush root = new SolidBrush(Color.FromArgb(60, 40, 25)))
                {
                    g.FillRectangle(root, 0, aLineY - aLineWidth / 2, 400, aLineWidth);
                }
                bitmap.Save(path, aName.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// Picks a working tool on the toolbar, leaving pan and zoom.
        /// </summary>
        public static void UseTool(MainToolbarModel.WorkingTools aTool)
        {
            MainForm form = Program.MainForm;
            form.pnlToolbar.toolbarModel.NavigationTool = MainToolbarModel.NavigationTools.None;
            form.pnlToolbar.toolbarModel.WorkingTool = aTool;
            form.pnlToolbar.UpdateToolbar(true);
        }

        /// <summary>
        /// Calls a handler of the main window by name, as its control would.
        /// </summary>
        public static object Call(object aTarget, string aMethod, params object[] aArgs)
        {
            foreach (MethodInfo m in aTarget.GetType().GetMethods(Any))
            {
                if (m.Name == aMethod && m.GetParameters().Length == aArgs.Length)
                {
                    try
                    {
                        return m.Invoke(aTarget, aArgs);
                    }
                    catch (TargetInvocationException ex)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                }
            }
            throw new MissingMethodException(aMethod);
        }

        public static object Field(object aTarget, string aName)
        {
            return aTarget.GetType().GetField(aName, Any).GetValue(aTarget);
        }

        public static void Click(object aTarget, string aHandler)
        {
            Call(aTarget, aHandler, aTarget, EventArgs.Empty);
        }

        /// <summary>
        /// Sends a mouse event with the left button at an image point, through the canvas
        /// handlers the designer wires.
        /// </summary>
        public static void Mouse(string aHandler, PointF aImagePoint, MouseButtons aButton = MouseButtons.Left)
        {
            MainForm form = Program.MainForm;
            PointF screen = form.getScreenPos(aImagePoint);
            Call(form, aHandler, form.RootCanvas, new MouseEventArgs(aButton, 1, (int)Math.Round(screen.X), (int)Math.Round(screen.Y), 0));
        }

        /// <summary>
        /// Presses at the first point, drags through the rest and releases at the last.
        /// </summary>
        public static void Drag(params PointF[] aPoints)
        {
            Mouse("visibleCanvas_MouseDown", aPoints[0]);
            for (int i = 1; i < aPoints.Length; i++)
            {
                Mouse("visibleCanvas_MouseMove", aPoints[i]);
            }
            Mouse("visibleCanvas_MouseUp", aPoints[aPoints.Length - 1]);
        }

        /// <summary>
        /// Answers the next modal dialog for which aTryAnswer returns true, polling from a timer on
        /// the UI thread so it runs inside the dialog's own message loop.
        /// </summary>
        public static void WhenShown(Func<bool> aTryAnswer)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Stopped while the answer runs, since an answer may open a modal window of its own.
                timer.Stop();
                if (aTryAnswer())
                {
                    timer.Dispose();
                }
                else
                {
                    timer.Start();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Picks aFiles in aDialog once it is shown and confirms it.
        /// </summary>
        public static void ChooseFiles(FileDialog aDialog, params string[] aFiles)
        {
            WhenShown(() =>
            {
                Form form = (Form)typeof(CommonDialog).GetField("form", Any).GetValue(aDialog);
                if (form == null || !form.Visible) return false;
                ComboBox fileName = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(aDialog);
                fileName.Text = aFiles.Length == 1 ? aFiles[0] : "\"" + string.Join("\" \"", aFiles) + "\"";
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(aDialog, new object[] { aDialog, EventArgs.Empty });
                return true;
            });
        }

        /// <summary>
        /// Answers the next message box with aAnswer, recording its text in aTexts.
        /// </summary>
        public static void AnswerMessageBox(DialogResult aAnswer, List<string> aTexts = null)
        {
            WhenShown(() =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        if (aTexts != null)
                        {
                            aTexts.Add((string)Field(form, "msgbox_text"));
                        }
                        form.DialogResult = aAnswer;
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// A blank project, made with File > New, with the given images imported through File > Import.
        /// </summary>
        public static void NewProjectWithImages(params string[] aFiles)
        {
            MainForm form = Program.MainForm;
            AppEnvironment.CurrentProject.ChangedSinceLastSave = false;
            Project.UnsavedOriginalImages.Clear();
            Click(form, "mnuFile_New_Click");
            AppEnvironment.SnapToRoot = false;
            if (aFiles.Length == 0) return;
            ChooseFiles(form.OpenFileDialog, aFiles);
            Click(form, "mnuFileImport_Click");
        }
    }
}
