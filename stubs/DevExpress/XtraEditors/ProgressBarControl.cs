// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A progress bar: EditValue is the position within Minimum..Maximum of its settings, drawn
    /// as a filled part of the bar.
    /// </summary>
    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            Size = new Size(150, 18);
            EditValue = 0;
        }

        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;

        /// <summary>The position, kept within Minimum..Maximum.</summary>
        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = value is int position ? Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, position)) : value;
        }

        /// <summary>Moves the position on by Step, stopping at Maximum.</summary>
        public void PerformStep()
        {
            EditValue = Position + Properties.Step;
        }

        private int Position
        {
            get
            {
                try
                {
                    return EditValue == null || EditValue is DBNull ? Properties.Minimum : Convert.ToInt32(EditValue);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    return Properties.Minimum;
                }
            }
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemProgressBar();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            DrawFrame(e.Graphics, false);
        }

        /// <summary>Paint handlers draw first; the bar is drawn over what they drew.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var range = Properties.Maximum - Properties.Minimum;
            if (range > 0)
            {
                var position = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, Position));
                var area = ClientRectangle;
                area.Inflate(-BorderWidth - 1, -BorderWidth - 1);
                var width = (int)((long)area.Width * (position - Properties.Minimum) / range);
                using (var brush = new SolidBrush(Enabled ? SystemColors.Highlight : SystemColors.ControlDark))
                {
                    e.Graphics.FillRectangle(brush, area.X, area.Y, width, area.Height);
                }
            }
        }

        internal override void OnEditValueSet()
        {
            base.OnEditValueSet();
            Update();
        }
    }
}
