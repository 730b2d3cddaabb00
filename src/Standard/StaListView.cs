/*
 * StaListView is a ListView that exposes the framework's standard-control and QA-tagging
 * properties. Apart from storing those values it adds no behaviour: it runs no DPI scaling, has no
 * bindings and creates no components.
 */
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Utilities;
using System.Runtime.CompilerServices;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaListView : ListView, IStandardControl, IQAControl
    {
        #region Properties (9)

        /// <summary>
        /// The control type
        /// </summary>
        public StandardControlType ControlType => StandardControlType.StageableListView;

        /// <summary>
        /// The HoverHelp tag for this control
        /// </summary>
        /// <value>
        /// The hover help control tag.
        /// </value>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        /// <summary>
        /// These DefaultValue attributes equal the type defaults, so the designer omits untouched
        /// values.
        /// </summary>
        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType => QAControlName.StageableListView;


        #endregion Properties

        #region Fields (1)

        /// <summary>
        /// Starts empty to match DefaultValue("") on HoverHelpControlTag.
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Only the base constructor runs; with no components container there is nothing extra to
        /// dispose.
        /// </summary>
        public StaListView()
            : base()
        { }

        #endregion Constructors
    }
}
