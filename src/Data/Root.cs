/*
 * Holds a tree of traced roots, where each root is a list of points with per-point data, a colour,
 * a GUID and child roots attached at points along it. Static helpers walk lists of roots
 * recursively to find points, dock one root onto another, delete or split at a point, lock points,
 * tidy the tree and estimate a width from the canvas image. Operations that change the tree clone
 * the affected trees before and after and record an undo entry on Program.MainForm, and several
 * also refresh its panels, so they need the main form to exist. Parent links are not written to
 * XML; CleanRoots sets them again from each root's Roots list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Dialogs;
using RootSnap.Utilities;

namespace RootSnap.Data
{
    /// <summary>
    /// Serialized by XmlSerializer under the RootXML element. Parent is ignored so that the tree
    /// can be written without cycles, and Color is stored through the integer XMLColor property.
    /// </summary>
    [Serializable]
    [XmlRoot("RootXML")]
    public class Root : ICloneable
    {
        /// <summary>
        /// Makes a deep copy of the tree below this root: child roots and PointData entries are
        /// cloned one by one, and Points gets a new list (PointF is a struct, so its values are
        /// copied). The GUID is kept, so a clone can still be matched to its original with
        /// FindRootByID.
        /// </summary>
        public object Clone()
        {
            Root root = new Root();
            root.GUID = this.GUID;
            root.ID = this.ID;
            root.Alias = this.Alias;
            // A new list is needed so that the clone and the original never share one Roots list.
            root.Roots = new List<Root>();

            foreach (var r in this.Roots)
            {
                root.Roots.Add((Root)r.Clone());
            }
            root.Points = new List<PointF>(this.Points);
            root.PointData = new List<PointData>();
            foreach (var point in this.PointData)
            {
                root.PointData.Add((PointData)point.Clone());
            }
            // Parent is copied as a reference, so each cloned child's Parent names the original
            // parent, not the cloned one.
            root.Parent = this.Parent;
            root.Color = this.Color;
            root.Status = this.Status;
            return root;
        }

        /// <summary>
        /// Purple is the default colour for roots built without an explicit colour, including roots
        /// read from XML that have no Color element.
        /// </summary>
        private Color mColor = Color.Purple;
        [XmlIgnore]
        public Color Color
        {
            get
            {
                return mColor;
            }
            set
            {
                mColor = value;
            }
        }

        /// <summary>
        /// Serializes the colour as a signed ARGB integer. For example, opaque red is 0xFFFF0000,
        /// written as -65536. Color.FromArgb rebuilds an equal ARGB value on load, but not a named
        /// colour.
        /// </summary>
        [XmlElement("Color", typeof(int))]
        public int XMLColor
        {
            get 
            {
                return mColor.ToArgb();
            }
            set
            {
                mColor = Color.FromArgb(value);
            }
        }


        /// <summary>
        /// A new GUID is made for every instance, and XML loading then overwrites it. Lookup,
        /// removal and duplicate handling all match roots by this value.
        /// </summary>
        [XmlElement("GUID")]
        public Guid GUID = Guid.NewGuid();

        /// <summary>
        /// The number shown for the root. GetNextID derives new values from the highest ID in a
        /// list.
        /// </summary>
        [XmlElement("ID")]
        public int ID = 0;

        [XmlElement("Alias")]
        public string Alias = "Untitled";

        /// <summary>
        /// Free text, copied by Clone and serialized. No method here reads it.
        /// </summary>
        [XmlElement("Status")]
        public string Status = "Alive";

        /// <summary>
        /// This list should contain all the points for this root, all children, and start and end points
        /// </summary>
        [XmlElement("Points")]
        public List<PointF> Points = new List<PointF>();

        /// <summary>
        /// Each entry is tied to a point through its Location, which PointData.FindPointData and
        /// FindPointDataIndex match against points of this root.
        /// </summary>
        [XmlElement("PointData")]
        public List<PointData> PointData = new List<PointData>();

        /// <summary>
        /// This list should contian roots who's first point exists in the Points property of this class
        /// </summary>
        [XmlElement("SubRoot")]
        public List<Root> Roots = null;


        /// <summary>
        /// The back-link to the root this one hangs from, or null for a top-level root. It is null
        /// after XML loading until CleanRoots sets it.
        /// </summary>
        [XmlIgnore]
        public Root Parent = null;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. Roots must be an empty list rather
        /// than null, because most helpers read Roots.Count without a null check.
        /// </summary>
        public Root()
        {
            Roots = new List<Root>();
        }

        /// <summary>
        /// The caller's point list becomes this root's Points as it is; it is not copied, so later
        /// changes through either reference are seen by both.
        /// </summary>
        public Root(Root aParent, int aID, List<PointF> aPoints, Color aColor)
        {
            Parent = aParent;
            ID = aID;
            Points = aPoints;
            Color = aColor;

            Roots = new List<Root>();
        }

        /// <summary>
        /// Gives the nesting depth by following Parent links: 0 for a top-level root, 2 for the
        /// child of a child. DockToPoint uses it to break distance ties.
        /// </summary>
        private static int GetParentCount(Root aRoot)
        {
            int count = 0;
            if (aRoot.Parent == null)
            {
                count = 0;
            }
            else
            {
                count = 1 + GetParentCount(aRoot.Parent);
            }
            return count;
        }

        /// <summary>
        /// Builds a dotted position path from the top down. For example, the second sub root of the
        /// third main root gives "3.2". A top-level root that is not in aMainRoots gives "0",
        /// because IndexOf returns -1. If some root on the path is missing from its parent's Roots
        /// list, the result is an empty string.
        /// </summary>
        public static string GetOrdinal(List<Root> aMainRoots, Root aRoot)
        {
            string ordinal = "";
            if (aRoot.Parent == null)
            {
                return (aMainRoots.IndexOf(aRoot) + 1).ToString();
            }
            else
            {
                int rootindex = aRoot.Parent.Roots.IndexOf(aRoot);
                if (rootindex > -1)
                {
                    ordinal = GetOrdinal(aMainRoots, aRoot.Parent) + "." + (rootindex + 1).ToString();
                }
            }
            return ordinal;
        }
        /// <summary>
        /// Recursive function to determine if the point is the first point of a root
        /// </summary>
        /// <param name="aRoot"></param>
        /// <param name="aPoint"></param>
        /// <returns></returns>
        public static bool IsFirstPoint(Root aRoot, PointF aPoint)
        {
            // Wraps the single root in a list so that the list overload searches it and all of its
            // sub roots.
            return IsFirstPoint(new List<Root>() { aRoot }, aPoint);
        }


        /// <summary>
        /// Searches depth-first and stops at the first root that has aPoint at index 0. Matching
        /// uses exact PointF equality, and IndexOf reports the first occurrence, so a point that is
        /// also repeated later in the same root still counts.
        /// </summary>
        public static bool IsFirstPoint(List<Root> aRoots, PointF aPoint)
        {
            foreach (Root root in aRoots)
            {
                //if its my root and the first point, good to go
                if (root.Points.IndexOf(aPoint) == 0)
                {
                    return true;
                }

                //if i have kids, ask them
                if (root.Roots.Count > 0)
                {
                    bool z = IsFirstPoint(root.Roots, aPoint);

                    if (z)
                    {
                        return true;
                    }
                }
            }
            //none of my roots were positive, just return false
            return false;
        }

        /// <summary>
        /// Checks each root's own last point and then, recursively, its sub roots. The first hit
        /// ends the search, and an empty list gives false.
        /// </summary>
        public static bool IsLastPoint(List<Root> aRoots, PointF aPos)
        {
            for (int i = 0; i < aRoots.Count; i++)
            {
                //if this is true, return true
                if (IsLastPoint(aRoots[i].Points, aPos))
                {
                    return true;
                }

                //try the sub roots, return if they returne true
                if (IsLastPoint(aRoots[i].Roots, aPos))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Count check keeps an empty point list from being indexed at -1. The comparison is
        /// exact PointF equality.
        /// </summary>
        public static bool IsLastPoint(List<PointF> aPoints, PointF aPos)
        {
            return (aPoints.Count != 0 && aPoints[aPoints.Count - 1] == aPos);
        }

        /// <summary>
        /// Collects every root at any depth whose GUID matches, parents before their children. An
        /// empty GUID returns null rather than an empty list. Roots with a null Roots list are not
        /// descended into.
        /// </summary>
        public static List<Root> FindRootsByID(List<Root> aRoots, Guid aGuid)
        {
            if (aGuid == Guid.Empty)
            {
                return null;
            }
            else
            {
                List<Root> matchingRoots = new List<Root>();
                foreach (Root r1 in aRoots)
                {

                    if (r1.GUID == aGuid)
                    {
                        matchingRoots.Add(r1);
                    }
                    if ((r1.Roots != null) && (r1.Roots.Count > 0))
                    {
                        matchingRoots.AddRange(FindRootsByID(r1.Roots, aGuid));
                    }
                }
                return matchingRoots;
            }
        }

        /// <summary>
        /// Returns the first depth-first match, checking each root before its sub roots, or null.
        /// An empty GUID also gives null.
        /// </summary>
        public static Root FindRootByID(List<Root> aRoots, Guid aGuid)
        {
            if (aGuid == Guid.Empty)
            {
                return null;
            }
            else
            {
                Root matchingRoot = null;
                foreach (Root r1 in aRoots)
                {

                    if (r1.GUID == aGuid)
                    {
                        matchingRoot = r1;
                        break;
                    }
                    if ((r1.Roots != null) && (r1.Roots.Count > 0))
                    {
                        matchingRoot = FindRootByID(r1.Roots, aGuid);
                        if (matchingRoot != null)
                        {
                            break;
                        }
                    }
                }
                return matchingRoot;
            }
        }

        /// <summary>
        /// Holds the root that holds a point and the point's index; Root stays null and PointIndex
        /// stays -1 when nothing is found.
        /// </summary>
        public class FindTopPointResults
        {
            public Root Root = null;
            public int PointIndex = -1;
        }

        /// <summary>
        /// This function find the Root object that holds the PointF object.  We should use
        /// this when possible in order to minimize the number of for next loops that need to be executed
        /// </summary>
        /// <param name="aRoot"></param>
        /// <param name="aPoint"></param>
        /// <returns></returns>
        public static FindTopPointResults FindPoint(Root aRoot, PointF aPoint)
        {
            // Searches one root and its whole subtree through FindTopPoint.
            return FindTopPoint(new List<Root>() { aRoot }, aPoint);
        }

        /// <summary>
        /// Later matches overwrite earlier ones, and a match in a sub root overwrites its parent's,
        /// so the last and deepest holder wins. For example, if a parent holds the point at index 4
        /// and a child starts at the same point, the result is the child with index 0. Null entries
        /// are skipped.
        /// </summary>
        public static FindTopPointResults FindTopPoint(List<Root> aRoots, PointF aPoint)
        {
            FindTopPointResults results = new FindTopPointResults();
            foreach (Root r in aRoots)
            {
                if (r != null)
                {
                    var index = r.Points.IndexOf(aPoint);
                    if (index > -1)
                    {
                        results.Root = r;
                        results.PointIndex = index;
                    }

                    FindTopPointResults topres = FindTopPoint(r.Roots, aPoint);
                    if (topres.Root != null)
                    {
                        results = topres;
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Gets the next root ID.
        /// </summary>
        /// <returns></returns>
        public static int GetNextID(List<Root> aRoots)
        {
            // Looks only at the given list, not at sub roots, and ignores roots that have no
            // points. For example, IDs 1, 4 and 2 give 5, and an empty list gives 1.
            int topRootID = 0;
            foreach (Root r in aRoots)
            {
                if (r.Points.Count > 0)
                {
                    if (r.ID > topRootID)
                    {
                        topRootID = r.ID;
                    }
                }
            }
            return ++topRootID;
        }

        /// <summary>
        /// For each top-level root, searches the whole tree for roots with the same GUID and, when
        /// there is more than one, adds the top-level ones among them. A root can be added once for
        /// each list entry that shares its GUID, so the result is zero exactly when no top-level
        /// root shares its GUID with another root.
        /// </summary>
        public static int CountDuplicateRoots(List<Root> aRoots)
        {
            //find all instances of roots with the same GUID
            List<Root> rootsWithSameGuid = new List<Root>();
            foreach (Root r in aRoots)
            {
                List<Root> roots = Root.FindRootsByID(aRoots, r.GUID);
                if (roots.Count > 1)
                {
                    foreach (Root r2 in roots)
                    {
                        if (r2.Parent == null)
                        {
                            rootsWithSameGuid.Add(r2);
                        }
                    }
                }
            }
            return rootsWithSameGuid.Count();
        }


        /// <summary>
        /// Removes repeated top-level copies and keeps the first depth-first match. Example: for
        /// top-level A, B and A' with A's GUID, the scans of both A and A' give [A, A'] and add A'
        /// twice. The second removal finds nothing, because List.Remove compares references here
        /// and returns false when the item is absent. Nested copies are only looked at, never
        /// removed.
        /// </summary>
        public static void RemoveDuplicateRoots(List<Root> aRoots)
        {
            //find all instances of roots with the same GUID
            List<Root> rootsWithSameGuid = new List<Root>();
            foreach (Root r in aRoots)
            {
                List<Root> roots = Root.FindRootsByID(aRoots, r.GUID);
                if (roots.Count > 1)
                {
                    // The first copy is the original and stays.
                    foreach (Root r2 in roots.Skip(1))
                    {
                        if (r2.Parent == null)
                        {
                            rootsWithSameGuid.Add(r2);
                        }
                    }
                }
            }
            // Removal waits until the scan has finished, because changing aRoots inside its own
            // foreach would throw InvalidOperationException.
            foreach (Root r3 in rootsWithSameGuid)
            {
                //when we remove a root, all of the roots that it contains go with it; the copy
                //itself is removed, not every root with its GUID
                aRoots.Remove(r3);
            }
        }


        /// <summary>
        /// Every top-level root that shares its GUID with another root, the first copy included,
        /// gets a new GUID and the toolbar's current colour, and the toolbar then moves to its next
        /// colour. Matching is done before any GUID changes, because the change loop runs only
        /// after the scan.
        /// </summary>
        public static void MarkDuplicateRoots(List<Root> aRoots)
        {
            //find all instances of roots with the same GUID
            List<Root> rootsWithSameGuid = new List<Root>();
            foreach (Root r in aRoots)
            {
                List<Root> roots = Root.FindRootsByID(aRoots, r.GUID);
                if (roots.Count > 1)
                {
                    foreach (Root r2 in roots)
                    {
                        if (r2.Parent == null)
                        {
                            rootsWithSameGuid.Add(r2);
                        }
                    }
                }
            }
            foreach (Root r3 in rootsWithSameGuid)
            {
                r3.GUID = Guid.NewGuid();
                r3.Color = Program.MainForm.pnlToolbar.currentColor;
                Program.MainForm.pnlToolbar.setNextColor();
            }
        }

        /// <summary>
        /// Removes roots with a matching GUID at every depth, clearing each root's sub roots before
        /// the root itself is compared. A null root to remove leaves the tree untouched.
        /// </summary>
        public static void RemoveRoot(List<Root> aRoots, Root aRootToRemove)
        {
            for (int i = 0; i < aRoots.Count; i++)
            {
                if (aRootToRemove != null)
                {
                    if (aRoots[i].Roots.Count > 0)
                    {
                        Root.RemoveRoot(aRoots[i].Roots, aRootToRemove);
                    }
                    if (aRoots[i].GUID == aRootToRemove.GUID)
                    {
                        aRoots.Remove(aRoots[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Connects the dragged root to the nearest point of another root within aDockRange. If the
        /// two points are endpoints, the point lists are joined; otherwise the dragged root becomes
        /// a sub root. Nothing happens when both roots already belong to the same tree, or when no
        /// dragged or found point is an endpoint. It returns the root that received the other one,
        /// or null, and records a JoinRoots undo entry.
        /// </summary>
        public static Root DockToPoint(List<Root> aAllRoots, List<Root> aRoots, PointF aPoint, Root aRootToPin, double aDockRange)
        {
            Root resultRoot = null;

            Root.DockToPointResult closestPoint = null;

            List<Root.DockToPointResult> dockToPoints = GetDockToPoints(aAllRoots, aRoots, aPoint, aRootToPin, aDockRange);
            // A single candidate is used as it is, without a distance comparison.
            if (dockToPoints.Count == 1)
            {
                closestPoint = dockToPoints[0];
            }
            else
            {
                List<Root> closestRoots = new List<Root>();
                foreach (Root.DockToPointResult candidate in dockToPoints)
                {
                    // With more than one candidate, a later candidate replaces the current one if
                    // it is nearer, or as near and no deeper.
                    if (closestPoint == null || candidate.Distance < closestPoint.Distance || (candidate.Distance == closestPoint.Distance && candidate.ParentCount <= closestPoint.ParentCount))
                    {
                        closestPoint = candidate;
                    }
                }
            }

            // The candidates are no longer needed once closestPoint is chosen.
            dockToPoints.Clear();
            // The distance must be strictly inside the range. An empty result keeps Distance at
            // double.MaxValue, so it never passes.
            if (closestPoint != null && closestPoint.Distance < aDockRange)
            {
                Root r = closestPoint.Root;
                Root rootToPin = aRootToPin;

                // Roots with the same top-level ancestor are already in one tree, which the GUID
                // comparison below uses to skip joining.
                Root endPointRoot = GetUltimateParent(r);
                Root rootToPinRoot = GetUltimateParent(rootToPin);

                List<Root> undoRootsBefore = new List<Root>();
                // Both whole trees are cloned before anything changes, so undo can restore them.
                undoRootsBefore.Add((Root)endPointRoot.Clone());
                undoRootsBefore.Add((Root)rootToPinRoot.Clone());

                //if the roots don't match, they're not connected...they can be
                if ((endPointRoot != null && rootToPinRoot != null) && endPointRoot.GUID != rootToPinRoot.GUID)
                {
                    //try to join them!

                    //force both ends to the dragging point so they are 100% connected
                    if (
                                (aRootToPin.Points.IndexOf(aPoint) == (aRootToPin.Points.Count - 1)) ||
                                (aRootToPin.Points.IndexOf(aPoint) == 0) ||
                                ((closestPoint.Root.Points.IndexOf(closestPoint.Point) == (closestPoint.Root.Points.Count - 1)) ||
                                (closestPoint.Root.Points.IndexOf(closestPoint.Point) == 0)))
                    {
                        // When the found point is an endpoint of its root, the roles swap. The
                        // root it belongs to becomes the one that moves, and the dragged root
                        // becomes the target, with closestPoint.Point set to the dragged location.
                        // The distance is kept from the original candidate.
                        if (
                        (closestPoint.Root.Points.IndexOf(closestPoint.Point) == (closestPoint.Root.Points.Count - 1)) ||
                        (closestPoint.Root.Points.IndexOf(closestPoint.Point) == 0))
                        {
                            //maybe we can avoid all the following code by simply switching which point we'll move.  
                            Root.DockToPointResult target = closestPoint;
                            Root pinnedRoot = aRootToPin;

                            closestPoint = new Root.DockToPointResult();
                            closestPoint.Point = aPoint;
                            closestPoint.Root = pinnedRoot;
                            closestPoint.ParentCount = Root.GetParentCount(pinnedRoot);
                            closestPoint.Distance = target.Distance;

                            aRootToPin = target.Root;
                            aPoint = target.Point;

                            // If the root that now moves is a sub root, the target is hung from
                            // that same parent and taken out of the top-level list. Both checks
                            // read the same Parent field.
                            if (aRootToPin.Parent != null)
                            {
                                closestPoint.Root.Parent = aRootToPin.Parent;
                                closestPoint.Root.Parent.Roots.Add(closestPoint.Root);
                            }
                            if (aRootToPin.Parent != null)
                            {
                                aAllRoots.Remove(closestPoint.Root);
                            }
                        }

                        //move points to closest point...this is the popular part
                        var tmpRootToPin = aRootToPin;
                        // The moving point is overwritten with the target's exact PointF, so later
                        // IndexOf lookups on the shared point match in both lists. RemoveRoot then
                        // clears the moving root, by GUID, from every level of aAllRoots.
                        tmpRootToPin.Points[aRootToPin.Points.IndexOf(aPoint)] = closestPoint.Point;

                        //make sure the old root is not the anchor
                        Root.RemoveRoot(aAllRoots, aRootToPin);

                        //if it's really on top of it, make it attach to one of the line segments, otherwise add as sub root
                        if (
                        (closestPoint.Root.Points.IndexOf(closestPoint.Point) == (closestPoint.Root.Points.Count - 1)) ||
                        (closestPoint.Root.Points.IndexOf(closestPoint.Point) == 0))
                        {
                            // The moving root is oriented so that the shared point sits next to
                            // the target's end. Example: target [T0,T1] and mover [T0,M1,M2] give
                            // [M2,M1,T0] after the reverse, and inserting at 0 gives
                            // [M2,M1,T0,T0,T1]. The shared point then appears twice; CleanRoots
                            // removes one of a repeated pair.
                            if (aRootToPin.Points.IndexOf(closestPoint.Point) == 0)
                            {
                                aRootToPin.Points.Reverse();
                            }

                            if (closestPoint.Root.Points.IndexOf(closestPoint.Point) == 0)
                            {
                                closestPoint.Root.Points.InsertRange(0, aRootToPin.Points);
                            }
                            else
                            {
                                // This is the tail case. Example: target [T0,T1] and mover
                                // [M0,M1,T1] give [T1,M1,M0] after the reverse, and inserting
                                // after T1 gives [T0,T1,T1,M1,M0].
                                if (aRootToPin.Points.IndexOf(closestPoint.Point) == (aRootToPin.Points.Count - 1))
                                {
                                    aRootToPin.Points.Reverse();
                                }
                                closestPoint.Root.Points.InsertRange(closestPoint.Root.Points.IndexOf(closestPoint.Point) + 1, aRootToPin.Points);
                            }

                            //now associate any old pointdata to the new combined point collections
                            PointData oldPointData = Data.PointData.FindPointData(closestPoint.Point, closestPoint.Root.PointData);
                            int pointDataIndex = Data.PointData.FindPointDataIndex(aPoint, aRootToPin.PointData);
                            if (oldPointData != null && pointDataIndex > -1)
                            {
                                closestPoint.Root.PointData.Remove(oldPointData);
                                aRootToPin.PointData[pointDataIndex].Location = closestPoint.Point;
                            }

                            //combine sub roots and pointdata
                            closestPoint.Root.Roots.AddRange(aRootToPin.Roots);
                            closestPoint.Root.PointData.AddRange(aRootToPin.PointData);
                        }
                        else
                        {
                            //we are closest root for this operation to assume that we are a sub root now...
                            tmpRootToPin.Parent = closestPoint.Root;
                            closestPoint.Root.Roots.Add(tmpRootToPin);
                        }

                        resultRoot = closestPoint.Root;

                        //now take a snapshot so we know the result
                        Root joinedResultEndPointRoot = GetUltimateParent(resultRoot);

                        List<Root> undoRootsAfter = new List<Root>();
                        undoRootsAfter.Add((Root)joinedResultEndPointRoot.Clone());

                        Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.JoinRoots, new JoinRootsUndoArgs(undoRootsBefore, undoRootsAfter)));
                    }
                }
            }
            return resultRoot;
        }

        
        /// <summary>
        /// Returns at most one candidate per list in the tree: the nearest point within range among
        /// that list's roots, plus candidates found in each root's sub roots. The dragged root is
        /// skipped by reference, but its sub roots are still searched. A dragged root with fewer
        /// than two points gives an empty list.
        /// </summary>
        public static List<Root.DockToPointResult> GetDockToPoints(List<Root> aAllRoots, List<Root> aRoots, PointF aPoint, Root aRootToPin, double aDockRange)
        {
            List<Root.DockToPointResult> dockToPoints = new List<Root.DockToPointResult>();
            //if it's only 1 point, you're pinning a different way that we don't support...right now
            if (aRootToPin.Points.Count > 1)
            {
                Root.DockToPointResult d = new Root.DockToPointResult();
                for (int i = 0; i < aRoots.Count; i++)
                {
                    if (aRoots[i] != aRootToPin)
                    {
                        for (int j = 0; j < aRoots[i].Points.Count; j++)
                        {
                            // Math.Abs guards the distance so that the comparisons below see a
                            // non-negative value.
                            double tmpdist = Math.Abs(GeometryUtil.GetDistance(aRoots[i].Points[j], aPoint));
                            if (tmpdist < d.Distance && tmpdist < aDockRange && tmpdist != double.MaxValue)
                            {
                                d.ParentCount = Root.GetParentCount(aRoots[i]);
                                d.Point = aRoots[i].Points[j];
                                d.Root = aRoots[i];
                                d.Distance = tmpdist;
                            }
                        }
                    }
                    //always make the recursive call so we can find pins on our sub roots
                    dockToPoints.AddRange(Root.GetDockToPoints(aAllRoots, aRoots[i].Roots, aPoint, aRootToPin, aDockRange));
                }
                // Distance stays at double.MaxValue when no point was in range, so nothing is
                // added for this list.
                if (d.Distance != double.MaxValue)
                {
                    dockToPoints.Add(d);
                }
            }

            return dockToPoints;
        }

        /// <summary>
        /// Returns a two-element array of the nearest point within aTolerance and the root that
        /// holds it, or PointF.Empty and null when there is none. Points listed in aSkipPoints are
        /// ignored, and a null skip array skips nothing. A sub root's result replaces the current
        /// one only when strictly nearer.
        /// </summary>
        public static object[] GetNearestPointAndRoot(List<Root> aRoots, PointF aCurrentPoint, double aTolerance, PointF[] aSkipPoints)
        {
            object[] returnedPointAndRoot = new object[2];
            PointF fp = PointF.Empty;
            Root r = null;
            returnedPointAndRoot[0] = fp;
            returnedPointAndRoot[1] = r;

            // -1 marks that no point has been accepted yet, since real distances are never
            // negative.
            double leastDistance = -1;

            for (int i = 0; i < aRoots.Count; i++)
            {
                List<PointF> pointsToCheck = aRoots[i].Points;
                foreach (PointF candidatePoint in pointsToCheck)
                {
                    //skip if we are skipping getting this point, but remember we're only skipping it if we want
                    //to skip it...this also means that if your skip point and the comparison point are both 0, 2
                    //then those will mis-match and it will be okay...
                    if (aSkipPoints == null || !aSkipPoints.Contains(candidatePoint))
                    {
                        //find distance to specific point
                        double distance = GeometryUtil.GetDistance(aCurrentPoint, candidatePoint);
                        // The tolerance is exclusive: a point exactly aTolerance away is not a
                        // hit.
                        if (distance < aTolerance)
                        {
                            //first check using min
                            if (leastDistance == -1 || distance < leastDistance)
                            {
                                r = aRoots[i];
                                leastDistance = distance;
                                fp = candidatePoint;
                                returnedPointAndRoot[0] = fp;
                                returnedPointAndRoot[1] = r;
                            }
                        }
                    }
                }
                if (aRoots[i].Roots.Count > 0)
                {
                    //add subattributes to the hit test call
                    object[] tmp = GetNearestPointAndRoot(aRoots[i].Roots, aCurrentPoint, aTolerance, aSkipPoints);
                    //if its empty it aint valid
                    if ((PointF)tmp[0] != PointF.Empty)
                    {
                        //we found a sub segment, so find its distance
                        double distRoot = GeometryUtil.GetDistance(aCurrentPoint, (PointF)tmp[0]);

                        //first check using min
                        if (leastDistance == -1 || distRoot < leastDistance)
                        {
                            returnedPointAndRoot = tmp;
                            leastDistance = distRoot;
                        }
                    }
                }
            }
            return returnedPointAndRoot;
        }

        /// <summary>
        /// Deletes every point of every root, one point at a time, through DeletePointFromRoot, so
        /// locked points stay and each deletion records its own undo entry. The root list and each
        /// point list are copied first, because deletions, splits and CleanRoots change the live
        /// lists.
        /// </summary>
        public static void DeleteAllPointsFromRoot(List<Root> aAllRoots)
        {
            Root[] tmpAllRoots = new Root[aAllRoots.Count];
            aAllRoots.CopyTo(tmpAllRoots);
            foreach (Root selroot in tmpAllRoots)
            {
                PointF[] lineSegments = new PointF[selroot.Points.Count];
                selroot.Points.CopyTo(lineSegments);
                foreach (PointF linesegment in lineSegments)
                {
                    Root.DeletePointFromRoot(aAllRoots, selroot, linesegment);
                }
                if (selroot.Roots != null)
                {
                    DeleteAllPointsFromRoot(selroot.Roots);
                }
            }
        }

        /// <summary>
        /// Limits the search to one root and its subtree, while aAllRoots still receives any new
        /// roots from a split.
        /// </summary>
        public static void DeletePointFromRoot(List<Root> aAllRoots, Root aRoot, PointF aPoint)
        {
            List<Root> lr = new List<Root>();
            lr.Add(aRoot);
            DeletePointFromRoots(aAllRoots, lr, aPoint);
        }

        /// <summary>
        /// Deletes a point from the root that holds it. Without split roots only the point is removed;
        /// with split roots an end is cut off or the root is split in two.
        /// </summary>
        /// <param name="aAllRoots"></param>
        /// <param name="aRoots"></param>
        /// <param name="aPoint"></param>
        public static void DeletePointFromRoots(List<Root> aAllRoots, List<Root> aRoots, PointF aPoint)
        {
            // The global setting chooses the mode. When it is off, only the point is removed; when
            // it is on, an end is trimmed or the root is cut in two.
            bool splitRoots = AppEnvironment.SplitRoots;

            // The deepest, last holder of the point is the one edited, as FindTopPoint defines.
            Root.FindTopPointResults results = Root.FindTopPoint(aRoots, aPoint);
            if (results.Root != null)
            {
                PointData pointData = null;
                if (results != null && results.Root != null)
                {
                    pointData = Data.PointData.FindPointData(results.Root.Points[results.PointIndex], results.Root.PointData);
                }
                // A locked point stops the whole operation: no change, no undo entry, and no
                // CleanRoots run.
                if (pointData != null && pointData.Locked)
                {
                    return;
                }
                // The before snapshot covers only the holder root, not its whole tree.
                List<Root> undoRootsBefore = new List<Root>();
                undoRootsBefore.Add((Root)results.Root.Clone());
                if (!splitRoots)
                {
                    Guid oldrootGUID = Guid.Empty;
                    if (results.Root.Parent != null)
                    {
                        oldrootGUID = results.Root.Parent.GUID;
                    }
                    // The point's data entry goes with the point, so no entry stays behind for a
                    // point that no longer exists.
                    int theID = Data.PointData.FindPointDataIndex(results.Root.Points[results.PointIndex], results.Root.PointData);
                    if (theID > -1)
                    {
                        results.Root.PointData.RemoveAt(theID);
                    }

                    results.Root.Points.RemoveAt(results.PointIndex);
                    // A sub root cut down to one point is detached from its parent and no longer
                    // belongs to any list. The main form selection then moves to the parent's
                    // first point, and both detail panels are refreshed.
                    if (results.Root.Points.Count == 1)
                    {
                        pointData = Data.PointData.FindPointData(results.Root.Points[0], results.Root.PointData);
                        if (results.Root.Parent != null)
                        {
                            Program.MainForm.CurrentRoot = results.Root.Parent;
                            Program.MainForm.CurrentPoint = results.Root.Parent.Points[0];
                            Program.MainForm.pnlRootDetails.UpdatePanel();
                            Program.MainForm.pnlPointDetails.UpdatePanel();
                            results.Root.Parent.Roots.Remove(results.Root);
                            results.Root.Parent = null;
                        }
                    }

                    // If the parent also holds the deleted point, that point was where this root
                    // hung from the parent, so the root becomes top-level in MainForm.Roots and is
                    // selected. Any exception in this block is ignored, so the undo entry below is
                    // still recorded.
                    if (results.Root.Parent != null)
                    {
                        try
                        {
                            if (results.Root.Parent.Points.Contains(aPoint))
                            {
                                results.Root.Parent.Roots.Remove(results.Root);
                                results.Root.Parent = null;
                                Program.MainForm.Roots.Add(results.Root);
                                Program.MainForm.CurrentRoot = results.Root;
                                Program.MainForm.CurrentPoint = results.Root.Points[0];
                                Program.MainForm.pnlRootDetails.UpdatePanel();
                                Program.MainForm.pnlPointDetails.UpdatePanel();
                            }
                        }
                        catch (Exception)
                        {
                            //do nothing.
                        }
                    }

                    //now take a snapshot so we know the result
                    List<Root> undoRootsAfter = new List<Root>();
                    // The after snapshot shows the holder root once the point is gone, which pairs
                    // with the clone taken before.
                    undoRootsAfter.Add((Root)results.Root.Clone());
                    Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.DeletePoint, new DeletePointUndoArgs(undoRootsBefore, undoRootsAfter)));

                }
                else
                {
                    //next version of splitting roots, actual UNDO supported.
                    if (results.PointIndex <= 1 || results.PointIndex >= results.Root.Points.Count() - 2)
                    {
                        if (results.PointIndex >= results.Root.Points.Count() - 2)
                        {
                            results.Root.Points.RemoveRange(results.PointIndex, results.Root.Points.Count - results.PointIndex);
                        }
                        else
                        {
                            results.Root.Points.RemoveRange(0, results.PointIndex + 1);
                        }
                        // A tail trim leaves exactly PointIndex points. Any other count means the
                        // head went, with the first point, which is shared with the parent, so the
                        // root can no longer hang off its parent and is moved to the main root list.
                        if (results.Root.Points.Count() != results.PointIndex)
                        {
                            if (results.Root.Parent != null) 
                            {
                                results.Root.Parent.Roots.Remove(results.Root);
                                results.Root.Parent = null;
                                Program.MainForm.Roots.Add(results.Root);
                            }
                        }

                        //now take a snapshot so we know the result
                        List<Root> undoRootsAfter = new List<Root>();
                        undoRootsAfter.Add((Root)results.Root.Clone());
                        // The trim is recorded with the JoinRoots undo type, the same type
                        // DockToPoint uses, with the before and after clones.
                        Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.JoinRoots, new JoinRootsUndoArgs(undoRootsBefore, undoRootsAfter)));

                    }
                    else
                    {
                        // The deleted point itself goes to neither half. Example with 8 points and
                        // index 3: points 4 to 7 move to the new root, and points 0 to 2 stay in
                        // the original.
                        List<PointData> newPointData = new List<PointData>();
                        List<PointF> newPointCollection = new List<PointF>();
                        newPointCollection.AddRange(results.Root.Points.GetRange(results.PointIndex + 1, results.Root.Points.Count - 1 - results.PointIndex));
                        // The new root gets copies of the point data, so the two halves do not
                        // share one list or its entries.
                        newPointData = results.Root.PointData.ConvertAll(x => (PointData)x.Clone());

                        results.Root.Points.RemoveRange(results.PointIndex, results.Root.Points.Count - results.PointIndex);

                        //now take a snapshot so we know the result
                        List<Root> undoRootsAfter = new List<Root>();
                        undoRootsAfter.Add((Root)results.Root.Clone());
                        // The new root is numbered from all roots. It is added to aAllRoots as a
                        // top-level root even if the original had a parent.
                        Root rootCont = new Root(null, Root.GetNextID(aAllRoots), new List<PointF>(), results.Root.Color);
                        rootCont.Points.AddRange(newPointCollection);
                        rootCont.Alias = results.Root.Alias;
                        rootCont.PointData = newPointData;
                        // Child roots whose first point lies in the moved half go to the new root
                        // with their Parent changed. They are taken out of the original only after
                        // the loop, because removing inside the foreach would throw.
                        List<Root> movedChildRoots = new List<Root>();
                        foreach (Root r in results.Root.Roots)
                        {
                            if (r.Points.Count > 0)
                            {
                                if (newPointCollection.IndexOf(r.Points[0]) > -1)
                                {
                                    movedChildRoots.Add(r);
                                    r.Parent = rootCont;
                                }
                            }
                        }
                        rootCont.Roots.AddRange(movedChildRoots);
                        foreach (Root r in movedChildRoots)
                        {
                            results.Root.Roots.Remove(r);
                        }

                        // The new root is added to aAllRoots, which the caller may pass as a
                        // different list from aRoots.
                        aAllRoots.Add(rootCont);

                        undoRootsAfter.Add((Root)rootCont.Clone());
                        Program.MainForm.AddUndoEntry(new UndoEntry(UndoStackType.JoinRoots, new JoinRootsUndoArgs(undoRootsBefore, undoRootsAfter)));
                    }
                }
            }

            // Runs after every mode, but not after a locked point. It drops roots left with no
            // points, removes one copy of each repeated point and sets Parent links again,
            // starting from aRoots only.
            Root.CleanRoots(aRoots);
        }


        /// <summary>
        /// Checks only the points of the given roots, not of their sub roots.
        /// </summary>
        public static bool HasPointLock(List<Root> aRoots)
        {
            foreach (Root r in aRoots)
            {
                foreach (PointF p in r.Points)
                {
                    if (HasPointLock(p, r))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A point counts as locked only if it has a data entry whose Locked flag is set; a point
        /// without data is unlocked.
        /// </summary>
        public static bool HasPointLock(PointF aPoint, Root aRoot)
        {
            int thepointindex = Data.PointData.FindPointDataIndex(aPoint, aRoot.PointData);
            if (thepointindex != -1)
            {
                if (aRoot.PointData[thepointindex].Locked == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the lock to every point of the given top-level roots only. Each point that
        /// changes records its own LockPoint undo entry.
        /// </summary>
        public static void SetPointLock(List<Root> aRoots, bool aToggle, bool aLock)
        {
            foreach (Root r in aRoots)
            {
                foreach (PointF p in r.Points)
                {
                    SetPointLock(p, r, aToggle, aLock);
                }
            }
        }

        /// <summary>
        /// With aToggle the flag flips; otherwise it is set to aLock. For example, data already
        /// locked with aToggle false and aLock true gives no change and no undo entry. When a point
        /// has no data, a new entry is created already locked.
        /// </summary>
        public static void SetPointLock(PointF aPoint, Root aRoot, bool aToggle, bool aLock)
        {
            int thepointindex = Data.PointData.FindPointDataIndex(aPoint, aRoot.PointData);
            // A point without data is unlocked, so it becomes locked unless it is being unlocked.
            // Undo restores the opposite of the recorded state, so only changes are recorded.
            if (thepointindex == -1 && (aToggle || aLock))
            {
                PointData pointData = new PointData();
                pointData.Location = aPoint;
                pointData.Locked = true;
                aRoot.PointData.Add(pointData);
                Program.MainForm.AddUndoEntry(
                    new UndoEntry(UndoStackType.LockPoint, new LockPointUndoArgs(
                    aRoot.GUID,
                    aPoint, 
                    pointData.Locked
                    )));
            }
            else if (thepointindex != -1 && (aToggle || aRoot.PointData[thepointindex].Locked != aLock))
            {
                if (aToggle)
                {
                    aRoot.PointData[thepointindex].Locked = !aRoot.PointData[thepointindex].Locked;
                }
                else
                {
                    aRoot.PointData[thepointindex].Locked = aLock;
                }
                Program.MainForm.AddUndoEntry(
                    new UndoEntry(UndoStackType.LockPoint, new LockPointUndoArgs(
                    aRoot.GUID,
                    aPoint,
                    aRoot.PointData[thepointindex].Locked
                    )));
            }
        }

        //entry function
        public static void CleanRoots(List<Root> aRoots)
        {
            // Only roots with no points are removed here; single-point roots stay.
            CleanRoots(aRoots, false);
        }


        //this function is to verify that things are in order, it's used more as a sanity
        //check.  
        static List<PointF> cleaningCacheForPoints = new List<PointF>();
        /// <summary>
        /// The static cache holds a snapshot of the current root's points while duplicates are
        /// found. The recursive call for sub roots clears it only after this root's scan is done,
        /// so one shared list is enough.
        /// </summary>
        public static void CleanRoots(List<Root> aRoots, bool aDeleteSinglePoints)
        {
            //iterate through roots
            for (int i = 0; i < aRoots.Count; i++)
            {
                bool removingInvalidRoot = false;

                // With single-point deletion, roots with zero or one point are removed; otherwise
                // only empty roots are.
                if (aDeleteSinglePoints)
                {
                    removingInvalidRoot = (aRoots[i].Points.Count <= 1);
                }
                else
                {
                    //remove invalid roots
                    removingInvalidRoot = (aRoots[i].Points.Count == 0);
                }

                if (removingInvalidRoot)
                {
                    //if the rootdetailspanel (attributes) is set to show what we are deleting, clear it
                    if (Program.MainForm != null && (Program.MainForm.pnlPointDetails != null && Program.MainForm.pnlPointDetails.CurrentRoot == aRoots[i]))
                    {
                        // The point details panel is cleared if it shows the root being removed,
                        // so it does not keep showing a removed root.
                        Program.MainForm.pnlPointDetails.LoadPointDetails(null, PointF.Empty);
                    }
                    //clear subroots
                    aRoots[i].Roots.Clear();
                    //remove self
                    aRoots.RemoveAt(i--);
                }
                else
                {
                    List<PointF> lineSegmentsRootChanged = new List<PointF>();

                    cleaningCacheForPoints.Clear();
                    cleaningCacheForPoints.AddRange(aRoots[i].Points);
                    foreach(PointF p in cleaningCacheForPoints)
                    {
                        // A point is flagged when its first index in the live list differs from
                        // its last index in the snapshot, which happens only when it occurs more
                        // than once. Each flagged value is then removed once, first occurrence
                        // only: [A,B,B,C] becomes [A,B,C], and [A,B,B,B] becomes [A,B,B].
                        if (!(aRoots[i].Points.IndexOf(p) == cleaningCacheForPoints.LastIndexOf(p)))
                        {
                            
                            //if the point doesn't exist, add it to removal list
                            if (lineSegmentsRootChanged.IndexOf(p) == -1)
                            {
                                lineSegmentsRootChanged.Add(p);
                            }
                        }
                    }
                    //safely remove points
                    foreach (PointF linesegment in lineSegmentsRootChanged)
                    {
                        aRoots[i].Points.Remove(linesegment);
                    }
                    //if we have roots
                    if (aRoots[i].Roots != null)
                    {
                        //make sure that all sub roots point back to their parent
                        foreach (Root r2 in aRoots[i].Roots)
                        {
                            // This is the step that rebuilds Parent links after XML loading or
                            // after roots are moved between lists.
                            r2.Parent = aRoots[i];
                        }
                        Root.CleanRoots(aRoots[i].Roots, aDeleteSinglePoints);
                    }
                }
            }
         }

        /// <summary>
        /// Holds one hit from the point searches: the root, the point and its distance, with -1
        /// meaning no distance yet.
        /// </summary>
        public class FindNearestPointResult
        {
            /// <summary>
            /// Returns the first index of the point in its root, or -1 if the root no longer holds
            /// it.
            /// </summary>
            public int getPointOrdinal()
            {
                return this.Root.Points.IndexOf(Point);
            }

            public bool isFirstOrLastPoint()
            {
                int pointOrdinal = getPointOrdinal();
                return (pointOrdinal == 0 || pointOrdinal == this.Root.Points.Count - 1);
            }
            public Root Root = null;
            public PointF Point = PointF.Empty;
            public double Distance = -1;

            public FindNearestPointResult(Root aRoot, PointF aPoint, double aDistance)
            {
                Root = aRoot;
                Point = aPoint;
                Distance = aDistance;
            }
        }

        /// <summary>
        /// PointF.Empty as the skip location means no point is skipped.
        /// </summary>
        public static FindNearestPointResult FindNearestPoint(List<Root> aRoots, PointF aCurrentPoint, int aTolerance)
        {
            return FindNearestPoint(aRoots, aCurrentPoint, aTolerance, PointF.Empty);

        }
        public static FindNearestPointResult FindNearestPoint(Root aRoot, PointF aCurrentPoint, int aTolerance)
        {
            return FindNearestPoint(aRoot, aCurrentPoint, aTolerance, PointF.Empty);
        }
        public static FindNearestPointResult FindNearestPoint(Root aRoot, PointF aCurrentPoint, int aTolerance, PointF locationToSkip)
        {
            return FindNearestPoint(new List<Root>() { aRoot }, aCurrentPoint, aTolerance, locationToSkip);
        }

        /// <summary>
        /// Finds the point nearest to the current point within half of the tolerance, searching
        /// the roots and all of their sub roots and skipping the given location if one is set.
        /// </summary>
        public static FindNearestPointResult FindNearestPoint(List<Root> aRoots, PointF aCurrentPoint, int aTolerance, PointF locationToSkip)
        {
            FindNearestPointResult gpr = null;
            // aTolerance / 2 is integer division before conversion to float, so a tolerance of 7
            // gives 3. A tolerance of 1 gives 0, and no distance can be below that.
            float lineTolerance = aTolerance / 2;
            for (int i = 0; i < aRoots.Count; i++)
            {
                // A null entry ends the scan of this list, so later roots in the same list are not
                // searched.
                if (aRoots[i] == null)
                {
                    break;
                }
                List<PointF> pointsToCheck = aRoots[i].Points;
                foreach (PointF fp in pointsToCheck)
                {
                    // Because Empty means no skip, a point at (0,0) can never be skipped.
                    if (locationToSkip == PointF.Empty || fp != locationToSkip) //only process if we are NOT skipping this point
                    {
                        //find distance to specific point
                        double distance = GeometryUtil.GetDistance(aCurrentPoint, fp);
                        if (distance < lineTolerance)
                        {
                            //first check using min
                            if (gpr == null || (gpr.Distance == -1 || distance < gpr.Distance))
                            {
                                if (gpr == null)
                                {
                                    gpr = new FindNearestPointResult(aRoots[i], fp, distance);
                                }
                                else
                                {
                                    gpr.Distance = distance;
                                    gpr.Root = aRoots[i];
                                    gpr.Point = fp; 
                                }
                            }
                        }
                    }
                }
                // The child result wins when there is no own hit or when it is strictly nearer. On
                // a tie, the parent's point is kept.
                FindNearestPointResult gprChild = null;
                gprChild = FindNearestPoint(aRoots[i].Roots, aCurrentPoint, aTolerance, locationToSkip);

                bool thisIsNull = (gprChild == null || gprChild.Distance == -1);
                bool thisIsClosest = (gpr == null || (gpr != null && gprChild != null && gprChild.Distance < gpr.Distance));

                if (!thisIsNull)
                {
                    if (thisIsClosest)
                    {
                        gpr = gprChild;
                    }
                }
            }

            // Results that never received a distance are returned as null, so callers test only
            // for null.
            if (gpr != null && gpr.Distance == -1)
            {
                gpr = null;
            }
            return gpr;
        }

        /// <summary>
        /// Multiplies every point of the root and its subtree in place. Example: factors 2 and 0.5
        /// turn (10,40) into (20,20). PointF is a struct, so each point is read, changed and
        /// written back by index.
        /// </summary>
        public static void ScaleRoots(float aScalingFactorX, float aScalingFactorY, Root aRoot)
        {
            for (int i = 0; i < aRoot.Points.Count; i++)
            {
                PointF pt = aRoot.Points[i];
                pt.X = pt.X * aScalingFactorX;
                pt.Y = pt.Y * aScalingFactorY;
                aRoot.Points[i] = pt;
            }
            foreach (Root r2 in aRoot.Roots)
            {
                Root.ScaleRoots(aScalingFactorX, aScalingFactorY, r2);
            }
        }

        /// <summary>
        /// Distance starts at double.MaxValue, which GetDockToPoints and DockToPoint read as
        /// nothing found. ParentCount holds the depth used to break ties.
        /// </summary>
        public class DockToPointResult
        {
            public PointF Point = PointF.Empty;
            public Root Root = null;
            public double Distance = double.MaxValue;
            public int ParentCount = 0;
        }


        /// <summary>
        /// Gets every point of the roots and their sub roots that lies within half of the
        /// tolerance (the whole tolerance below 3, at least 1) of the current point.
        /// </summary>
        /// <param name="aRoots"></param>
        /// <param name="aCurrentPoint"></param>
        /// <param name="aTolerance"></param>
        /// <returns></returns>
        public static List<FindNearestPointResult> GetPointsNearby(List<Root> aRoots, PointF aCurrentPoint, int aTolerance)
        {
            List<FindNearestPointResult> results = new List<FindNearestPointResult>();
            // Examples: a tolerance of 7 gives 3, 2 gives 2, 1 gives 1 (from 0, then raised
            // because it is below 3), and 0 or less gives 1.
            float lineTolerance = aTolerance / 2;
            if (aTolerance < 3)
            {
                lineTolerance = aTolerance;
            }
            if (aTolerance < 1)
            {
                lineTolerance = 1.0f;
            }
            foreach (Root r in aRoots)
            {
                foreach (PointF fp in r.Points)
                {
                    //find distance to specific point
                    double distance = GeometryUtil.GetDistance(aCurrentPoint, fp);
                    if (distance < lineTolerance)
                    {
                        results.Add(new FindNearestPointResult(r, fp, distance));
                    }
                }
                // Results come in tree order: a root's own points, then those of its sub roots,
                // with no sorting by distance.
                results.AddRange(GetPointsNearby(r.Roots, aCurrentPoint, aTolerance));
            }
            return results;
        }

        /// <summary>
        /// Copies a sampleWidth by sampleHeight area of the canvas background centred on p and
        /// finds its darkest and brightest pixels. It then counts pixels near the bright end and
        /// pixels with brightness above 0.5. While more than 75 percent are bright, it calls itself
        /// with an area 10 pixels larger each way, and it returns the final sample width. Any
        /// exception returns the fixed fallback value.
        /// </summary>
        public static float GetWidth(PointF p, int sampleHeight, int sampleWidth, Dialogs.Controls.ScanCanvas aUserControl)
        {
            try
            {
                Bitmap canvasImage = (Bitmap)aUserControl.BackgroundImage;
                Bitmap sample = new Bitmap(sampleWidth, sampleHeight);
                Graphics sampleGraphics = Graphics.FromImage(sample);

                PointF orgPoint = new PointF(p.X, p.Y);
                Rectangle aRect = new Rectangle(0, 0, sampleWidth, sampleHeight);
                // Shifting the source rectangle by half the sample size centres the copied area on
                // p; sampleWidth / 2 is integer division.
                sampleGraphics.DrawImage(canvasImage, aRect, p.X - sampleWidth / 2, p.Y - sampleHeight / 2, sampleWidth, sampleHeight, GraphicsUnit.Pixel);
                //look for blackest and whitest pixels...actually keep looking for different until chunk of different is greater than 50%
                Color org = canvasImage.GetPixel((int)p.X, (int)p.Y);

                PointF blackestAt = new PointF(p.X, p.Y);
                Color blackest = org;
                PointF whitestAt = new PointF(p.X, p.Y);
                Color whitest = org;
                for (int i = 0; i < sampleWidth; i++)
                {
                    for (int j = 0; j < sampleHeight; j++)
                    {
                        Color tmpColor = sample.GetPixel(i, j);
                        if (tmpColor.GetBrightness() > whitest.GetBrightness())
                        {
                            whitest = tmpColor;
                            whitestAt = new PointF(p.X - sampleWidth / 2f + i, p.Y - sampleHeight / 2f + j);
                        }
                        if (tmpColor.GetBrightness() < blackest.GetBrightness())
                        {
                            blackest = tmpColor;
                            blackestAt = new PointF(p.X - sampleWidth / 2f + i, p.Y - sampleHeight / 2f + j);
                        }
                    }
                }
                //loop again to see if counds have exceeded threshold...50% with new diff pixels
                int countFoundDiferent = 0;
                int countWhiteImage = 0;
                for (int i = 0; i < sampleWidth; i++)
                {
                    for (int j = 0; j < sampleHeight; j++)
                    {
                        Color tmpColor = sample.GetPixel(i, j);
                        // Scales each pixel's brightness between the darkest (0) and brightest (1)
                        // found. If every pixel has the same brightness, float division gives NaN
                        // or infinity instead of throwing, and NaN never passes the 0.85 test.
                        float tmpTolerancex = (tmpColor.GetBrightness() - blackest.GetBrightness()) / (whitest.GetBrightness() - blackest.GetBrightness());
                        if (tmpTolerancex > .85)
                        {
                            countFoundDiferent++;
                        }
                        if (tmpColor.GetBrightness() > .5f)
                        {
                            countWhiteImage++;
                        }
                    }
                }
                float percentag = countFoundDiferent / ((float)sampleHeight * (float)sampleWidth);
                float whitenessPerc = countWhiteImage / ((float)sampleHeight * (float)sampleWidth);
                // The growth continues only while the area stays mostly bright; it stops when the
                // ratio falls to 75 percent or below, or when the larger area raises an exception.
                if (whitenessPerc > .75)
                {
                    return GetWidth(p, sampleHeight + 10, sampleWidth + 10, aUserControl);
                }
                return sampleWidth;
            }
            catch (Exception)
            {
                return 1.123f;
            }
        }

        /// <summary>
        /// Holds totals of a measurement as plain fields, all starting at zero.
        /// </summary>
        public class MeasureRootResults
        {
            public float Length = 0f;
            public float AverageDiameter = 0f;
            public float Area = 0f;
            public float Volume = 0f;
            public int Roots = 0;
        }

        /// <summary>
        /// Holds the root and the two neighbouring points, with TotalDistance as the sum of the
        /// distances from the query point to both; -1 means unset.
        /// </summary>
        public class FindTwoNearestPointsResult
        {
            public Root Root = null;
            public PointF FirstPoint = PointF.Empty;
            public PointF SecondPoint = PointF.Empty;
            public double TotalDistance = -1;

            public FindTwoNearestPointsResult(Root aRoot, PointF aFirstPoint, PointF aSecondPoint, double aTotalDistance)
            {

                Root = aRoot;
                FirstPoint = aFirstPoint;
                SecondPoint = aSecondPoint;
                TotalDistance = aTotalDistance;
            }
        }


        /// <summary>
        /// For each point, tests its next and previous neighbours. A neighbour qualifies only when
        /// the absolute difference between the bearings from the query point to the point and to
        /// that neighbour lies strictly between 150 and 200. The pair with the nearer qualifying
        /// neighbour is scored by the sum of both distances, and the lowest total over the tree
        /// wins.
        /// </summary>
        public static FindTwoNearestPointsResult FindTwoNearestPoints(List<Root> aRoots, PointF aCurrentPoint)
        {
            FindTwoNearestPointsResult r = null;
            FindTwoNearestPointsResult gpr = null;
            for (int i = 0; i < aRoots.Count; i++)
            {
                List<PointF> pointsToCheck = aRoots[i].Points;
                for (int j = 0; j < pointsToCheck.Count; j++)
                {
                    PointF fp = pointsToCheck[j];
                    PointF prev = PointF.Empty;
                    PointF next = PointF.Empty;
                    if (j + 1 < pointsToCheck.Count)
                    {
                        next = pointsToCheck[j + 1];
                    }

                    if (j - 1 > -1)
                    {
                        prev = pointsToCheck[j - 1];
                    }


                    //which of these is closest to the point?
                    //find distance to specific point
                    double distInchesTestFinal = GeometryUtil.GetDistance(aCurrentPoint, fp);
                    double dist1 = -1;
                    double dist2 = -1;
                    // PointF.Empty marks a missing neighbour at either end of the list, so a
                    // neighbour at (0,0) is also treated as missing.
                    if (next != PointF.Empty)
                    {
                        float b1 = GeometryUtil.PointPairToBearingDegrees(aCurrentPoint, fp);
                        float b2 = GeometryUtil.PointPairToBearingDegrees(aCurrentPoint, next);
                        float dx = GeometryUtil.CalculateDifferenceBetweenAngles(b1, b2);
                        dx = Math.Abs(dx);
                        if (dx > 150 && dx < 200)
                        {
                            dist1 = GeometryUtil.GetDistance(aCurrentPoint, next);
                        }
                    }
                    if (prev != PointF.Empty)
                    {
                        float b1 = GeometryUtil.PointPairToBearingDegrees(aCurrentPoint, fp);
                        float b2 = GeometryUtil.PointPairToBearingDegrees(aCurrentPoint, prev);
                        float dx = GeometryUtil.CalculateDifferenceBetweenAngles(b1, b2);
                        dx = Math.Abs(dx);
                        if (dx > 150 && dx < 200)
                        {
                            dist2 = GeometryUtil.GetDistance(aCurrentPoint, prev);
                        }
                    }
                    //find the closest point...
                    r = null;
                    // When both neighbours qualify at exactly equal distance, neither test passes
                    // and this point gives no pair.
                    if (dist2 != -1 && (dist2 < dist1 || dist1 == -1))
                    {
                        r = new FindTwoNearestPointsResult(aRoots[i], fp, prev, dist2 + distInchesTestFinal); 
                    }
                    if (dist1 != -1 && (dist1 < dist2 || dist2 == -1))
                    {
                        r = new FindTwoNearestPointsResult(aRoots[i], fp, next, dist1 + distInchesTestFinal); 
                    }
                    if (r != null && (gpr == null || gpr.TotalDistance > r.TotalDistance))
                    {
                        gpr = r;
                    }

                }
                FindTwoNearestPointsResult rpr = FindTwoNearestPoints(aRoots[i].Roots, aCurrentPoint);
                // && binds tighter than ||, so a sub root result is taken when there is no current
                // result, or when it is strictly nearer.
                if (gpr == null && rpr != null || rpr != null && rpr.TotalDistance < gpr.TotalDistance)
                {
                    gpr = rpr;
                }
            }
            // TotalDistance is a sum of distances and is never -1 once set, so r ends up as the
            // best pair, or null when none was found.
            if (gpr != null && gpr.TotalDistance != -1)
            {
                r = gpr;
            }
            return r;
        }

        /// <summary>
        /// Follows Parent links to the top-level root; a root without a parent returns itself, and
        /// null gives null.
        /// </summary>
        public static Root GetUltimateParent(Root aRoot)
        {
            if (aRoot == null)
            {
                return null;
            }
            else if (aRoot.Parent != null)
            {
                return GetUltimateParent(aRoot.Parent);
            }
            else
            {
                return aRoot;
            }
        }
    }
}
