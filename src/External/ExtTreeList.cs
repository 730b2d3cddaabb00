/*
 * Tree list that reports fixed control types for the standard-control and QA interfaces, carries
 * help and QA tag properties, and exposes the focused node's data record as SelectedDataItem. Node
 * lookups walk every node through a recursive lazy enumeration. Changing the focused row pushes
 * SelectedDataItem to its data binding straight away.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using VALNEVIK.Huxley.UI.API.Base;
using DevExpress.XtraTreeList;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtTreeList : TreeList, IStandardControl, IQAControl
    {
        private System.ComponentModel.IContainer components;

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExtTreeList()
        {
            InitializeComponent();
        }

        #endregion

        #region IStandardControl Members

        public StandardControlType ControlType
        {
            get { return StandardControlType.CtrlTreeList; }
        }

        #region HoverHelp tag

        string _hoverHelpControlTag = string.Empty;

        [Browsable(true),
        Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file"),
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

        #endregion

        public QAControlName QAControlType
        {
            get { return QAControlName.CtrlTreeList; }
        }

        protected override int FocusedRowIndex
        {
            get
            {
                return base.FocusedRowIndex;
            }

            set
            {
                // Writing the binding right after the focus change sends the new SelectedDataItem
                // to the bound source without waiting for the binding's normal update.
                base.FocusedRowIndex = value;

                // Force an update of the databindings to be carried out.
                var selectedDataItemBindings = this.DataBindings["SelectedDataItem"];
                if (selectedDataItemBindings != null)
                {
                    selectedDataItemBindings.WriteValue();
                }
            }
        }

        /// <summary>
        /// Yields nodes depth first, each parent before its children. For roots A and C, where A
        /// has child B and B has child D, the order is A, B, D, C. Nothing is walked until the
        /// result is enumerated.
        /// </summary>
        public IEnumerable<TreeListNode> GetSubNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (var childNode in GetSubNodes(node.Nodes))
                {
                    yield return childNode;
                }
            }
        } 

        /// <summary>
        /// Enumerated afresh on each read, so it reflects the tree's current nodes.
        /// </summary>
        public IEnumerable<TreeListNode> AllNodes { get { return GetSubNodes(Nodes); } } 

        public IEnumerable<TreeListNode> GetNodesByDataRecord(object dataRecord)
        {
            // Matching uses reference equality on object, so a record that is equal in value but a
            // different instance is not found.
            return AllNodes.Where(node => dataRecord == GetDataRecordByNode(node));
        }

        [Category("Data"), DefaultValue(null)]
        public object SelectedDataItem
        {
            get
            {
                if (FocusedNode == null || DataSource == null)
                {
                    return null;
                }

                return GetDataRecordByNode(FocusedNode);
            }

            set
            {
                if (DataSource == null) return;

                // Focuses the node whose record is the given object; with no match, or with no
                // data source, the focus stays where it was.
                GetNodesByDataRecord(value).ForEach(node => FocusedNode = node);                
            }
        }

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
}
