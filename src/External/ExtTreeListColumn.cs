/*
 * Tree list column that reports its standard-control type and carries a help tag. Alongside it is
 * a column collection type that only passes its owning tree list to the base collection.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.UI.API.Base;
using DevExpress.XtraTreeList.Columns;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtTreeListColumn : TreeListColumn, IStandardControl
    {
        private System.ComponentModel.IContainer components;

        public ExtTreeListColumn()
        {
            InitializeComponent();
        }

        #region IStandardControl Members

        public StandardControlType ControlType
        {
            get { return StandardControlType.CtrlTreeListColumn; }
        }

        #region HoverHelp tag

        /// <summary>
        /// Starts empty to match the declared default of an empty string, so an untouched tag
        /// equals its default value.
        /// </summary>
        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true), Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file"), 
        DefaultValue("")]
        public string HoverHelpControlTag
        {
            get
            {
                return _hoverHelpControlTag;
            }

            set
            {
                _hoverHelpControlTag = value;
            }
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }

    public class ExtTreeListColumnCollection : TreeListColumnCollection
    {
        public ExtTreeListColumnCollection(DevExpress.XtraTreeList.TreeList owner)
            : base(owner)
        {
        }
    }
}
