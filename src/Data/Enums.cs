/*
 * Declares plain data shapes: a mutable value struct for one statistic result with its display
 * formatting fields, and an enum classing undo stack entries.
 */
using System;

namespace RootSnap.Data
{
    /// <summary>
    /// Statistic Results
    /// </summary>
    public struct Statistic
    {
        public String Title;
        public float Data;
        public String FormatMask;
        public String UOM;
        public String Error;
    }

    /// <summary>
    /// Enums undo item type
    /// </summary>
    public enum UndoStackType
    {
        /// <summary>
        /// Unknown is -1, so a default-initialized UndoStackType reads as MovePoint, not Unknown.
        /// </summary>
        Unknown = -1,
        MovePoint = 0,
        DeletePoint = 1,
        AddPoint = 2,
        LockPoint = 3,
        DeleteAll = 4,
        JoinRoots = 5,
        SplitRoots = 6,
        ProjectAction = 7,
        AdjustImage = 8,
        DetectGrowth = 9,
        AdjustDiameter = 10,
    } 
}
