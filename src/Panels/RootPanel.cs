/*
 * Shows and edits the current root: a picker listing every root and sub root, its alias, its
 * status and a statistics table. UpdatePanel rebuilds the picker from the main form's roots, fills
 * alias and status from CurrentRoot, and computes the statistics, which
 * Program.HandleRootStatisticsEvent receives before they are shown. The edit handlers write alias
 * and status straight into the root and mark the project as changed. Choosing a root in the picker
 * makes it the main form's current root and selects its first point. An updating flag stops these
 * handlers from firing while UpdatePanel fills the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RootSnap.Data;
using RootSnap.Dialogs.Controls;
using RootSnap.Utilities.RootStatistics;

namespace RootSnap.Panels
{
    /// <summary>
    /// Root Details: the current root's statistics, its alias and status, and a list of the
    /// session's roots to pick from.
    /// </summary>
    public class RootPanel : DetailsPanel
    {
        /// <summary>
        /// Nothing in this class assigns it; UpdatePanel and the edit handlers act on whatever it
        /// holds.
        /// </summary>
        public Root CurrentRoot = null;

        /// <summary>
        /// The statistics last shown, after the plugins had their turn.
        /// </summary>
        public List<Statistic> Statistics = new List<Statistic>();

        public ComboBox cboRoots;
        public TextBox txtAlias;
        public ComboBox cboStatus;
        private StatisticsPanel pnlStatistics;
        /// <summary>
        /// Kept in the same order as cboRoots.Items, so a selected index maps straight to its root.
        /// </summary>
        private List<Root> listedRoots = new List<Root>();
        private bool updating = false;

        public RootPanel() : base("Root", 300)
        {
            int top = 8;
            cboRoots = AddEditRow("Root", new ComboBox(), ref top);
            cboRoots.DropDownStyle = ComboBoxStyle.DropDownList;
            txtAlias = AddEditRow("Alias", new TextBox(), ref top);
            cboStatus = AddEditRow("Status", new ComboBox(), ref top);

            pnlStatistics = new StatisticsPanel();
            // AddEditRow advances top by 30 per row, so after three rows from 8 top is 98 and the
            // table starts at 104.
            pnlStatistics.SetBounds(0, top + 6, 300, 500);
            pnlStatistics.BackColor = Color.FromArgb(32, 32, 32);
            pnlContent.Controls.Add(pnlStatistics);

            cboRoots.SelectedIndexChanged += cboRoots_SelectedIndexChanged;
            txtAlias.TextChanged += txtAlias_TextChanged;
            cboStatus.TextChanged += cboStatus_TextChanged;
            cboStatus.Leave += cboStatus_Leave;
        }

        /// <summary>
        /// Places a 60-wide caption at x 8 and the control at x 70, then moves aTop down 30 for the
        /// next row.
        /// </summary>
        private T AddEditRow<T>(string aCaption, T aControl, ref int aTop) where T : Control
        {
            Label caption = new Label();
            caption.Text = aCaption;
            caption.SetBounds(8, aTop + 3, 60, 20);
            aControl.SetBounds(70, aTop, 220, 24);
            pnlContent.Controls.Add(caption);
            pnlContent.Controls.Add(aControl);
            aTop += 30;
            return aControl;
        }

        public override void UpdatePanel()
        {
            // Set for the whole update so that filling txtAlias and cboStatus does not write back
            // into the root or mark the project changed.
            updating = true;
            try
            {
                if (Program.MainForm != null && AppEnvironment.CurrentProject != null && AppEnvironment.CurrentProject.CurrentScan != null)
                {
                    // The picker is rebuilt only when a project and scan exist; otherwise the old
                    // entries stay.
                    BuildRootAliases(Program.MainForm.Roots);
                }

                txtAlias.Enabled = CurrentRoot != null;
                cboStatus.Enabled = CurrentRoot != null;
                if (CurrentRoot == null)
                {
                    txtAlias.Text = "";
                    cboStatus.Text = "";
                    Statistics = new List<Statistic>();
                }
                else
                {
                    txtAlias.Text = CurrentRoot.Alias;
                    // Choices are reloaded each time, so statuses added by cboStatus_Leave show
                    // up. Text is set after the items.
                    cboStatus.Items.Clear();
                    cboStatus.Items.AddRange(AppEnvironment.CurrentProject.RootStatusTypes.ToArray());
                    cboStatus.Text = CurrentRoot.Status;

                    Statistics = InternalStatistics.GetStatistics(CurrentRoot, false, AppEnvironment.CurrentProject.CurrentScan);
                    // The list is passed to Program.HandleRootStatisticsEvent after it is
                    // computed, and the Statistics field keeps that list.
                    Program.HandleRootStatisticsEvent(CurrentRoot, Statistics);
                }
                // The table is filled only when visible and expanded, but Statistics is updated
                // either way.
                if (Visible && Expanded)
                {
                    pnlStatistics.SetStatistics(Statistics);
                }
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Recomputes the statistics, for instance after the tube angle changed.
        /// </summary>
        public void RefreshRootDetails()
        {
            UpdatePanel();
        }

        /// <summary>
        /// Lists every root and sub root of aRoots by its ordinal and alias, selecting the current
        /// root.
        /// </summary>
        public void BuildRootAliases(List<Root> aRoots)
        {
            // The previous flag value is restored rather than cleared, because UpdatePanel calls
            // this while it is already true and must stay guarded afterwards.
            bool wasUpdating = updating;
            updating = true;
            listedRoots.Clear();
            cboRoots.Items.Clear();
            AddRootAliases(aRoots, aRoots);
            // IndexOf gives -1 when CurrentRoot is null or not listed, which leaves the picker
            // with no selection.
            cboRoots.SelectedIndex = listedRoots.IndexOf(CurrentRoot);
            updating = wasUpdating;
        }

        /// <summary>
        /// Depth first: each root is followed by all its sub roots. Each label is the root's
        /// ordinal within the top-level list, two spaces, then the alias.
        /// </summary>
        private void AddRootAliases(List<Root> aMainRoots, List<Root> aRoots)
        {
            foreach (Root r in aRoots)
            {
                listedRoots.Add(r);
                cboRoots.Items.Add(Root.GetOrdinal(aMainRoots, r) + "  " + r.Alias);
                AddRootAliases(aMainRoots, r.Roots);
            }
        }

        private void cboRoots_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips rebuilds and the -1 index that follows clearing the items.
            if (updating || cboRoots.SelectedIndex < 0) return;
            Root root = listedRoots[cboRoots.SelectedIndex];
            Program.MainForm.CurrentRoot = root;
            // A root with no points only becomes current. Otherwise its first point is passed as
            // both point arguments.
            if (root.Points.Count > 0)
            {
                Program.MainForm.ShowAndSelectPoint(root, root.Points[0], root.Points[0]);
            }
        }

        private void txtAlias_TextChanged(object sender, EventArgs e)
        {
            if (updating || CurrentRoot == null) return;
            CurrentRoot.Alias = txtAlias.Text;
            AppEnvironment.CurrentProject.ChangedSinceLastSave = true;
        }

        private void cboStatus_TextChanged(object sender, EventArgs e)
        {
            if (updating || CurrentRoot == null) return;
            CurrentRoot.Status = cboStatus.Text;
            AppEnvironment.CurrentProject.ChangedSinceLastSave = true;
        }

        /// <summary>
        /// A status typed in that the project does not know yet joins its list of choices.
        /// </summary>
        private void cboStatus_Leave(object sender, EventArgs e)
        {
            // Empty text is never added, and the Contains check keeps the list free of duplicates.
            if (cboStatus.Text.Length > 0 && !AppEnvironment.CurrentProject.RootStatusTypes.Contains(cboStatus.Text))
            {
                AppEnvironment.CurrentProject.RootStatusTypes.Add(cboStatus.Text);
            }
        }
    }
}
