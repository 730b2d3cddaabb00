using VALNEVIK.Huxley.UI.API.Base;
using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    /// <summary>
    /// Tree view carrying hover-help and test-automation tags; it has no forced states or init
    /// hooks.
    /// </summary>
    public class StaTreeView : TreeView, IStandardControl, IQAControl
    {
        public StandardControlType ControlType =>
            StandardControlType.TreeviewControl;

        /// <summary>
        /// Hoverhelp Control Tag
        /// </summary>
        /// <remarks>
        /// This is the data or tag that corresponds to the Hoverhelp message on the
        /// client
        /// </remarks>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        /// <summary>
        /// The consumer-provided key for this particular configured control in the client.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        /// <summary>
        /// When true, test tooling may use the control name in place of QAControlTag.
        /// </summary>
        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(default(int))]
        public int BlinkyType { get; set; }

        /// <summary>
        /// Deprecated Property, can be ignored
        /// </summary>
        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType
        {
            // Reported to test tooling as a TreeView.
            get { return QAControlName.TreeView; }
        }

        private string _hoverHelpControlTag = string.Empty;
    }
}
