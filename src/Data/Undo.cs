/*
 * Records what each undoable edit changed so that it can be reversed. An UndoEntry pairs an
 * UndoStackType with a payload object, and UndoStack keeps these entries last-in first-out. Each
 * payload class holds what one kind of edit needs: before and after values, a root ID with a
 * point, or whole lists of Root objects taken before and after the edit. ProjectActionUndoArgs
 * instead saves the entire project to a temporary .rsp file when it is constructed, so that
 * snapshot shows the project as it was at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using RootSnap;
using RootSnap.Data;
using RootSnap.Utilities;

using System.IO;
using System.Xml.Serialization;

namespace RootSnap.Data
{
    /// <summary>
    /// Wraps a Stack, so the entry pushed last is popped first. The field is public and the class
    /// adds no checks, so callers push and pop Entries directly.
    /// </summary>
    public class UndoStack
    {
        public Stack<UndoEntry> Entries = new Stack<UndoEntry>();
    }

    public class UndoEntry
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the ID is read from
        /// Program.MainForm at the moment the entry is created. This means Program.MainForm must
        /// already be set, and every entry made while CurrentActionID keeps one value carries that
        /// same ID.
        /// </summary>
        public readonly Guid ActionID = Program.MainForm.CurrentActionID;

        public UndoStackType Type = UndoStackType.Unknown;
        public object Object = null;

        public UndoEntry(UndoStackType aType, object aObject)
        {
            Type = aType;
            Object = aObject; // type of Object depends on Type
        }
    }

    public class AdjustImageUndoArgs
    {
        /// <summary>
        /// Holds the kind of adjustment together with its value before and after the change, so one
        /// record covers both directions.
        /// </summary>
        public MainForm.ImageAdjustmentType Type = MainForm.ImageAdjustmentType.Unknown;
        public float PreviousValue = 0f;
        public float NewValue = 0f;

        public AdjustImageUndoArgs(MainForm.ImageAdjustmentType aType, float aPreviousValue, float aNewValue)
        {
            Type = aType;
            PreviousValue = aPreviousValue;
            NewValue = aNewValue;
        }
    }

    public class MovePointUndoArgs
    {
        /// <summary>
        /// Identifies the root by ID and keeps both positions of the moved point, the new one in
        /// Point and the earlier one in OriginalPoint.
        /// </summary>
        public Guid RootID = Guid.Empty;
        public PointF Point = PointF.Empty;
        public PointF OriginalPoint = PointF.Empty;

        public MovePointUndoArgs(Guid aRootId, PointF aPoint, PointF aOriginalPoint)
        {
            RootID = aRootId;
            Point = aPoint;
            OriginalPoint = aOriginalPoint;
        }
    }

    public class DetectGrowthUndoArgs
    {
        /// <summary>
        /// Holds one AddPointUndoArgs per added point, so a whole batch is recorded as a single
        /// entry. The list reference is stored as given, not copied.
        /// </summary>
        public List<AddPointUndoArgs> AddPointsUndoArgs = null;

        public DetectGrowthUndoArgs(List<AddPointUndoArgs> aAddPointsUndoArgs)
        {
            AddPointsUndoArgs = aAddPointsUndoArgs;
        }
    }

    public class DeletePointUndoArgs
    {
        /// <summary>
        /// Keeps whole Root lists from before and after a delete rather than just the removed
        /// point. Both references are stored exactly as passed.
        /// </summary>
        public List<Root> RootsBeforeDelete = null;
        public List<Root> RootsAfterDelete = null;

        public DeletePointUndoArgs(List<Root> aRootsBeforeDelete, List<Root> aRootsAfterDelete)
        {
            RootsBeforeDelete = aRootsBeforeDelete;
            RootsAfterDelete = aRootsAfterDelete;
        }
    }

    public class AddPointUndoArgs
    {
        // We need to store the sorting order:
        public int Ordinal = 0;

        // We want Points to use PointF for all display/UI/records involving the Point:
        public Guid RootID = Guid.Empty;
        public Guid RootParentID = Guid.Empty;
        public PointF Point = PointF.Empty; // pf
        public Color RootColor = Color.Empty;

        // Additional properties of Root
        public string RootAlias = string.Empty;
        public string RootStatus = string.Empty;

        public AddPointUndoArgs(Guid aRootID, Guid aRootParentID, PointF aPoint, int aOrdinal, Color aRootColor, string aRootAlias, string aRootStatus)
        {
            Ordinal = aOrdinal;
            Point = aPoint;
            RootID = aRootID;
            RootParentID = aRootParentID;

            RootColor = aRootColor;

            RootAlias = aRootAlias;
            RootStatus = aRootStatus;
        }
    }

    public class AdjustDiameterUndoArgs
    {
        public Guid RootID = Guid.Empty;
        public PointF Point = PointF.Empty;
        public PointData NewPointData = null;
        /// <summary>
        /// Holds the full PointData from before and after the diameter change, found again through
        /// RootID and Point.
        /// </summary>
        public PointData OldPointData = null;

        public AdjustDiameterUndoArgs(Guid aRootID, PointF aPoint, PointData aOldPointData, PointData aNewPointData)
        {
            Point = aPoint;
            RootID = aRootID;
            OldPointData = aOldPointData;
            NewPointData = aNewPointData;
        }
    }

    public class LockPointUndoArgs
    {
        public Guid RootID = Guid.Empty;
        public PointF Point = PointF.Empty;
        public bool Locked = false;

        public LockPointUndoArgs(Guid aRootID, PointF aPoint, bool aLocked)
        {
            Point = aPoint;
            RootID = aRootID;
            Locked = aLocked;
        }
    }

    public class JoinRootsUndoArgs
    {

        public List<Root> OldRoots = new List<Root>();
        public List<Root> NewRoots = new List<Root>();

        public JoinRootsUndoArgs(List<Root> aOldRoots, List<Root> aNewRoots)
        {
            OldRoots = aOldRoots;
            NewRoots = aNewRoots;
        }
    }

    public class SplitRootsUndoArgs
    {

        public List<Root> OldRoots = new List<Root>();
        public List<Root> NewRoots = new List<Root>();

        public SplitRootsUndoArgs(List<Root> aOldRoots, List<Root> aNewRoots)
        {
            OldRoots = aOldRoots;
            NewRoots = aNewRoots;
        }
    }

    public class DeleteAllUndoArgs
    {
        public List<Root> Roots = new List<Root>();

        public DeleteAllUndoArgs(List<Root> aRoots)
        {
            Roots = aRoots;
        }
    }

    public class ProjectActionUndoArgs
    {
        public string UndoTempFile = "";
        public string RedoTempFile = "";

        public ProjectActionUndoArgs(Project aProject)
        {
            // after an undo or redo is performed, we recreate the .rsp file and save it
            // in the temp folder. we do it this way instead of undoing/redoing individual
            // actions because its impossible to undo/redo certain things like calibration
            // GetTempFileName makes an empty file, which is deleted before its name is extended.
            UndoTempFile = Path.GetTempFileName();
            File.Delete(UndoTempFile);
            UndoTempFile += "_undo_backup.rsp";
            // RedoTempFile only receives a name here. Nothing in this constructor writes to it.
            RedoTempFile = Path.GetTempFileName();
            File.Delete(RedoTempFile);
            RedoTempFile += "_redo_backup.rsp";

            BackupProjectToTempFile(aProject, UndoTempFile);
        }

        public void BackupProjectToTempFile(Project aProject, string aTempFile)
        {
            // Project.Save has no path argument, so Filename is pointed at the temp path for the
            // call, any file already there is deleted, and the original Filename is restored once
            // Save returns. Afterwards the project keeps its real save location.
            string projectFile = aProject.Filename;
            aProject.Filename = aTempFile;
            File.Delete(aProject.Filename);
            aProject.Save();
            aProject.Filename = projectFile;
        }
    }

}
