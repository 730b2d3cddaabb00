/*
 * Contract that formats one cell value and exposes a Formatting event.
 */
using System;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public interface ICellOutputFormatterStrategy
    {
        event EventHandler<CellFormatterValueEventArgs> Formatting;
        void FormatCell(CellFormatterValue value);
    }
}
