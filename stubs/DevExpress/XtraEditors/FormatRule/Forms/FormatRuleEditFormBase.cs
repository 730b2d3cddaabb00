// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;

namespace DevExpress.XtraEditors.FormatRule.Forms
{
    /// <summary>
    /// The dialog that edits a formatting rule: a filter control for the condition the cells
    /// must meet, and OK and Cancel.
    /// </summary>
    public class FormatRuleEditFormBase : XtraForm
    {
        private FilterControl filterControl;

        internal FormatRuleEditFormBase(FilterColumnCollection columns, CriteriaOperator criteria)
        {
            Text = "Edit Formatting Rule";
            Size = new Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;
            filterControl = new FilterControl { Dock = DockStyle.Fill, FilterColumns = columns, FilterCriteria = criteria };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(filterControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The condition the rule's cells must meet.</summary>
        internal CriteriaOperator Criteria => filterControl.FilterCriteria;
    }
}
