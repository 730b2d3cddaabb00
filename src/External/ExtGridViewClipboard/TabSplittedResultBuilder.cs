/*
 * Text builder with no column prefix, a tab as column postfix and Environment.NewLine ending each
 * row.
 */
using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public sealed class TabSplittedResultBuilder : TextBasedResultBuilder
    {
        public TabSplittedResultBuilder() : base(Environment.NewLine, null, "\t")
        {
        }
    }
}
