/*
 * Event data for DefaultFormatterStrategy.Formatting, exposing the shared CellFormatterValue so
 * handlers can rewrite its FormattedValue.
 */
using System;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public class CellFormatterValueEventArgs : EventArgs
    {
        private readonly CellFormatterValue _value;

        public CellFormatterValueEventArgs(CellFormatterValue value)
        {
            _value = value;
        }

        public CellFormatterValue CellValue
        {
            get { return _value; }
        }
    }
}
