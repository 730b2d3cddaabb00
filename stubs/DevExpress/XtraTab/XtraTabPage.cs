// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    /// <summary>
    /// A page of a tab control: a panel shown while its page is selected, with a header. A page
    /// whose PageVisible is off has no header; one whose PageEnabled is off can't be selected by
    /// the user. A change of PageVisible is reported through OnVisibleChanged, as the page's
    /// visibility changes with it.
    /// </summary>
    public class XtraTabPage : Panel, IXtraTabPage
    {
        private bool _pageVisible = true;

        public XtraTabPage()
        {
            BackColor = SystemColors.Control;
            base.Visible = false;
        }

        public PageAppearance Appearance { get; } = new PageAppearance();

        /// <summary>The tab control that holds the page.</summary>
        public XtraTabControl TabControl => Parent as XtraTabControl;

        public bool PageEnabled
        {
            get => Enabled;
            set => Enabled = value;
        }

        public bool PageVisible
        {
            get => _pageVisible;
            set
            {
                if (_pageVisible == value)
                {
                    return;
                }

                _pageVisible = value;
                var wasShown = base.Visible;
                TabControl?.OnPageChanged(this);
                if (wasShown == base.Visible)
                {
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>The calculated header of the page, or null before the control has laid it out.</summary>
        public BaseTabPageViewInfo PageViewInfo => TabControl?.ViewInfo.HeaderInfo.AllPages[this];

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                TabControl?.LayoutChanged();
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            TabControl?.OnPageChanged(this);
        }
    }
}
