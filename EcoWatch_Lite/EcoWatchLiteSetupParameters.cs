/*
 * Edits the parameters object passed in directly: SelectedParams and AvailableParams are arrays of
 * parameter type numbers, and each Parameter in ParaList carries the custom NewName and NewUnits.
 * Each handler changes those arrays or items and then calls FillLists, which redraws both lists
 * and calls ShowSelectedParameter to refill the unit choices, the text boxes and the button
 * states. The filling flag is raised while controls are refilled so their change events do not
 * write back into the parameters. OK tidies the arrays and hands the object to the callback;
 * Cancel closes without calling it.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace EcoWatch_Lite
{
    /// <summary>
    /// Edits a copy of a parameter template: which parameters are reported and in what order, the
    /// unit of each (another member of its exclusive group) and the name and units shown.
    /// </summary>
    public partial class EcoWatchLiteSetupParameters : Form
    {
        public delegate void Delegate_UpdateEcoWatchLiteParameters(EcoWatchLiteParameters p);

        private EcoWatchLiteParameters parameters;
        /// <summary>
        /// The source that btnDefault_Click restores the selection from.
        /// </summary>
        private EcoWatchLiteParameters AllParameters;
        private Delegate_UpdateEcoWatchLiteParameters callback;
        /// <summary>
        /// True while code is refilling controls; change handlers return early so programmatic
        /// updates are not taken as user edits.
        /// </summary>
        private bool filling;

        public EcoWatchLiteSetupParameters(EcoWatchLiteParameters parameters, string title, Delegate_UpdateEcoWatchLiteParameters callback, ref EcoWatchLiteParameters AllParameters)
        {
            InitializeComponent();
            this.parameters = parameters;
            this.callback = callback;
            this.AllParameters = AllParameters;
            Text = "Parameters - " + title;
            lblTitle.Text = title;
            FillLists(0);
        }

        private Parameter Item(int type)
        {
            // Maps a type number to its Parameter through ParaIndex; both lists store types, not
            // items.
            return parameters.ParaList.Items[parameters.ParaList.ParaIndex(type)];
        }

        /// <summary>
        /// Redraws both lists from the parameter arrays and selects the given row of the
        /// selected list.
        /// </summary>
        private void FillLists(int selectedRow)
        {
            filling = true;
            lstSelected.Items.Clear();
            foreach (int type in parameters.SelectedParams) lstSelected.Items.Add(Item(type).ToString());
            lstAvailable.Items.Clear();
            foreach (int type in parameters.AvailableParams) lstAvailable.Items.Add(Item(type).ToString());
            filling = false;
            // Clamps the row to the new count: removing row 4 of 5 leaves 4 rows, so row 3 is
            // selected. An empty list gives -1, meaning no selection.
            lstSelected.SelectedIndex = Math.Min(selectedRow, lstSelected.Items.Count - 1);
            // Called directly because setting SelectedIndex to the row it already has raises no
            // change event.
            ShowSelectedParameter();
        }

        /// <summary>
        /// The unit choices are the members of the selected parameter's exclusive group; the name
        /// and units boxes show its custom name and units (empty while the originals apply).
        /// </summary>
        private void ShowSelectedParameter()
        {
            int row = lstSelected.SelectedIndex;
            filling = true;
            cboUnits.Items.Clear();
            txtName.Text = txtUnits.Text = "";
            bool any = row >= 0;
            if (any)
            {
                Parameter p = Item(parameters.SelectedParams[row]);
                // Type 0 is left out of the unit choices.
                foreach (Parameter member in parameters.ParaList.Items.Where(m => m.ExclusiveGroupType == p.ExclusiveGroupType && m.Type != 0))
                    cboUnits.Items.Add(new UnitChoice { Type = member.Type, Text = member.OriginalName + " " + member.OriginalUnits });
                // FindIndex gives -1 when the current type is not among the members, which leaves
                // the combo with no selection.
                cboUnits.SelectedIndex = cboUnits.Items.Cast<UnitChoice>().ToList().FindIndex(u => u.Type == p.Type);
                txtName.Text = p.NewName;
                txtUnits.Text = p.NewUnits;
                ShowOriginal(p);
            }
            // The row >= 0 check comes first, so SelectedParams is never indexed with -1.
            cboUnits.Enabled = any && Item(parameters.SelectedParams[row]).NumInGroup > 1;
            txtName.Enabled = txtUnits.Enabled = any;
            // Row 0 cannot be removed or moved, and row 1 cannot move up into it, so the first
            // entry stays at the top.
            btnRemove.Enabled = any && row > 0;
            btnUp.Enabled = any && row > 1;
            btnDown.Enabled = any && row > 0 && row < parameters.SelectedParams.Length - 1;
            btnAdd.Enabled = lstAvailable.SelectedIndex >= 0;
            filling = false;
        }

        private class UnitChoice
        {
            public int Type;
            public string Text;
            public override string ToString() { return Text; }
        }

        private static int[] Without(int[] list, int index)
        {
            return list.Where((t, i) => i != index).ToArray();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            int row = lstAvailable.SelectedIndex;
            if (row < 0) return;
            // The added type goes to the end of the report order, and that new last row is
            // selected.
            parameters.SelectedParams = parameters.SelectedParams.Concat(new[] { parameters.AvailableParams[row] }).ToArray();
            parameters.AvailableParams = Without(parameters.AvailableParams, row);
            FillLists(parameters.SelectedParams.Length - 1);
        }

        /// <summary>
        /// The date entry (row 0) stays selected.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            int row = lstSelected.SelectedIndex;
            if (row <= 0) return;
            parameters.AvailableParams = parameters.AvailableParams.Concat(new[] { parameters.SelectedParams[row] }).ToArray();
            parameters.SelectedParams = Without(parameters.SelectedParams, row);
            // Selects the entry that slid into the removed row, or the new last row when the
            // removed row was the last one.
            FillLists(row);
        }

        /// <summary>
        /// Swaps two entries of SelectedParams in place and keeps the moved entry selected.
        /// </summary>
        private void Move(int row, int to)
        {
            int type = parameters.SelectedParams[row];
            parameters.SelectedParams[row] = parameters.SelectedParams[to];
            parameters.SelectedParams[to] = type;
            FillLists(to);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            int row = lstSelected.SelectedIndex;
            if (row > 1) Move(row, row - 1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            int row = lstSelected.SelectedIndex;
            if (row > 0 && row < parameters.SelectedParams.Length - 1) Move(row, row + 1);
        }

        /// <summary>
        /// Another member of the exclusive group takes the parameter's place in the list.
        /// </summary>
        private void cboUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            int row = lstSelected.SelectedIndex;
            // Clearing and refilling the combo in ShowSelectedParameter raises this event, so the
            // filling check is needed here.
            if (filling || row < 0 || cboUnits.SelectedItem == null) return;
            // The chosen group member replaces the old type in the same row. The old type is not
            // added to AvailableParams.
            parameters.SelectedParams[row] = ((UnitChoice)cboUnits.SelectedItem).Type;
            FillLists(row);
        }

        /// <summary>
        /// An empty name and units restore the original ones.
        /// </summary>
        private void txtNameOrUnits_TextChanged(object sender, EventArgs e)
        {
            int row = lstSelected.SelectedIndex;
            if (filling || row < 0) return;
            // Both boxes are written on every keystroke and trimmed, so text made only of spaces
            // is stored as empty.
            int index = parameters.ParaList.ParaIndex(parameters.SelectedParams[row]);
            parameters.ParaList.Items[index].NewName = txtName.Text.Trim();
            parameters.ParaList.Items[index].NewUnits = txtUnits.Text.Trim();
            // Guards lstSelected_SelectedIndexChanged while the row's text is replaced, so the
            // text boxes are not refilled as the user types.
            filling = true;
            lstSelected.Items[row] = parameters.ParaList.Items[index].ToString();
            filling = false;
            ShowOriginal(parameters.ParaList.Items[index]);
        }

        private void ShowOriginal(Parameter p)
        {
            // The "(renamed)" suffix appears whenever State() is not 0.
            lblOriginal.Text = "Original: " + p.OriginalName + " " + p.OriginalUnits + (p.State() == 0 ? "" : " (renamed)");
        }

        private void lstSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!filling) ShowSelectedParameter();
        }

        private void lstAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAdd.Enabled = lstAvailable.SelectedIndex >= 0;
        }

        private void btnDefault_Click(object sender, EventArgs e)
        {
            // Rebuilds the selection from AllParameters and selects the first row again.
            parameters.ResetSelectedFromSource(AllParameters.SelectedParams);
            FillLists(0);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The parameters are tidied before the callback sees them; setting DialogResult
            // afterwards closes the modal form.
            parameters.CleanSelectedAndAvailableParams();
            callback(parameters);
            DialogResult = DialogResult.OK;
        }
    }
}
