// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Utils
{
    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    /// <summary>A link of a label's HTML text that was clicked: its target (empty for none) and its text.</summary>
    public class HyperlinkClickEventArgs : EventArgs
    {
        public HyperlinkClickEventArgs(string link, string text)
        {
            Link = link;
            Text = text;
        }

        public string Link { get; }

        public string Text { get; }
    }
}
