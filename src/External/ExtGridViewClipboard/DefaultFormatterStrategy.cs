using System;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    /// <summary>
    /// Uses the grid's display text, then lets Formatting handlers override it.
    /// </summary>
    public class DefaultFormatterStrategy : ICellOutputFormatterStrategy
    {
        public event EventHandler<CellFormatterValueEventArgs> Formatting;

        public void FormatCell(CellFormatterValue value)
        {
            // The default is set before raising the event, so handlers see it and can replace it.
            value.FormattedValue = value.DisplayText;
            OnFormatting(value);
        }

        protected void OnFormatting(CellFormatterValue value)
        {
            if (Formatting != null)
            {
                var args = new CellFormatterValueEventArgs(value);

                Formatting(this, args);
            }
        }
    }
}
