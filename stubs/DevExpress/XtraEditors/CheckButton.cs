// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A button that stays pressed while Checked. Buttons of one parent that share a GroupIndex
    /// of 0 or more are exclusive: checking one unchecks the others, and clicking the checked one
    /// unchecks it only when AllowAllUnchecked is on. A GroupIndex of -1 makes a lone toggle.
    /// </summary>
    public class CheckButton : SimpleButton
    {
        private bool _checked;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
                if (value)
                {
                    UncheckOthersInGroup();
                }
            }
        }

        public int GroupIndex { get; set; } = -1;

        public bool AllowAllUnchecked { get; set; }

        internal override bool IsPressedLook => _checked || base.IsPressedLook;

        protected override void OnClick(EventArgs e)
        {
            if (!_checked || GroupIndex < 0 || AllowAllUnchecked)
            {
                Checked = !_checked;
            }

            base.OnClick(e);
        }

        private void UncheckOthersInGroup()
        {
            if (GroupIndex < 0 || Parent == null)
            {
                return;
            }

            foreach (var other in Parent.Controls.OfType<CheckButton>().Where(b => b != this && b.GroupIndex == GroupIndex).ToArray())
            {
                other.Checked = false;
            }
        }
    }
}
