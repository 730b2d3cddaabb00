/*
 * A search lookup editor whose popup can hide the built-in find button, show only a chosen,
 * ordered set of grid columns with new captions, and filter rows by the find text across the
 * visible columns. The static constructor registers the editor together with its repository item
 * type, so Properties is a RepositoryItemExtSearchLookupEdit. Each time the popup form is built,
 * CreatePopupForm locates the find button, applies ShowFindButton, hooks the view's
 * ColumnFilterChanged and prunes the columns. Columns must be queued through
 * AddOrderedVisibleColumn before the popup is created if they are to take effect there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtSearchLookupEdit : SearchLookUpEdit, IBindableAndFormattable, IStandardControl
    {
        #region Fields

        /// <summary>
        /// Layout item around the popup's find button. It stays null until a popup is created, or
        /// when no button is found, and while it is null visibility changes are ignored.
        /// </summary>
        protected internal LayoutControlItem FindButton;

        private const string PropertyName = "EditValue";

        private IContainer components;

        #endregion

        #region ctor

        /// <summary>
        /// Runs registration before any instance exists, so the editor type name below resolves to
        /// the custom repository item.
        /// </summary>
        static ExtSearchLookupEdit()
        {
            RepositoryItemExtSearchLookupEdit.RegisterExtSearchLookupEdit();
        }

        public ExtSearchLookupEdit()
        {
            InitializeComponent();
        }
        
        #endregion

        public override string EditorTypeName
        {
            get { return RepositoryItemExtSearchLookupEdit.ExtSearchLookupEditName; }
        }

        /// <summary>
        /// Re-typed view of the base Properties. The as-cast yields null if the repository item is
        /// of another type.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemExtSearchLookupEdit Properties
        {
            get { return base.Properties as RepositoryItemExtSearchLookupEdit; }
        }

        internal DevExpress.XtraGrid.Views.Base.ColumnView Grid { get { return Properties.View; } }

        /// <summary>
        /// Order matters here: FindButton must be assigned from the new form before
        /// ChangeFindButtonVisibility runs, because that method does nothing while FindButton is
        /// null.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            var form = new ExtPopupSearchLookUpEditForm(this);
            FindButton = GetFindButtonLayoutItem(form);
            ChangeFindButtonVisibility(Properties.ShowFindButton);
            Properties.View.ColumnFilterChanged += ViewColumnFilterChanged;
            FilterColumnsOut();
            return form;
        }

        private class VisibleColumn
        {
            public string FieldName { get; set; }
            public string Caption { get; set; }
        }

        /// <summary>
        /// Columns to keep, in display order, as queued by AddOrderedVisibleColumn. A field listed
        /// twice takes its caption from the first entry and its position from the last.
        /// </summary>
        private readonly List<VisibleColumn> _list = new List<VisibleColumn>();

        public void AddOrderedVisibleColumn(string fieldName, string headerCaption)
        {
            _list.Add(new VisibleColumn {Caption = headerCaption, FieldName = fieldName});
        }

        /// <summary>
        /// An empty list leaves the grid untouched. Otherwise, columns whose field is not listed
        /// are removed, the rest take the listed caption, and visible indexes follow list order.
        /// Example: the list (Name, "Customer"), (Id, "No.") over columns Id, Name and Date removes
        /// Date, then gives Name index 0 and Id index 1.
        /// </summary>
        internal void FilterColumnsOut()
        {
            if (!_list.Any())
            {
                return;
            }
            var gridView = Grid;
            // The columns are copied with ToList because the loop removes items from the
            // collection it is walking.
            foreach (var column in gridView.Columns.OfType<GridColumn>().ToList())
            {
                VisibleColumn model = _list.FirstOrDefault(x => x.FieldName == column.FieldName);
                if (model == null)
                {
                    gridView.Columns.Remove(column);
                }
                else
                {
                    column.Caption = model.Caption;
                }
            }

            for (int index = 0; index < _list.Count; index++)
            {
                var column = _list[index];
                // Each listed field name must match a column of the view, since the lookup result
                // is used without a null check.
                gridView.Columns.ColumnByFieldName(column.FieldName).VisibleIndex = index;
            }
        }

        /// <summary>
        /// Searches the form's direct children for the search popup, then searches that popup's
        /// layout controls for a control named btFind. It returns the first such layout item, or
        /// null if none is found.
        /// </summary>
        private LayoutControlItem GetFindButtonLayoutItem(PopupBaseForm form)
        {
            foreach (Control control in form.Controls)
            {
                if (control is SearchEditLookUpPopup)
                {
                    foreach (Control popupChild in (control as SearchEditLookUpPopup).Controls)
                    {
                        if (popupChild is LayoutControl)
                        {
                            LayoutControl layoutControl = popupChild as LayoutControl;
                            Control findButtonControl = layoutControl.GetControlByName("btFind");
                            if (findButtonControl != null)
                            {
                                return layoutControl.GetItemByControl(findButtonControl);
                            }
                        }
                    }
                }
            }
            return null;
        }

        internal void ChangeFindButtonVisibility(bool visible)
        {
            if (FindButton != null)
            {
                FindButton.Visibility = visible ? LayoutVisibility.Always : LayoutVisibility.Never;
            }
        }

        /// <summary>
        /// Replaces the view's filter with an OR of Contains conditions, one per visible column,
        /// using the popup's find text. The popup is taken as the third child of the form, and if
        /// that child is not a SearchEditLookUpPopup the filter is left as it was. Example: columns
        /// Name and City with the text os give Contains([Name], 'os') Or Contains([City], 'os').
        /// </summary>
        private void ViewColumnFilterChanged(object sender, EventArgs e)
        {
            var popup = PopupForm.Controls[2] as SearchEditLookUpPopup;
            if (popup != null)
            {
                string findText = popup.FindTextBox.Text;
                ((GridView) sender).DataController.FilterCriteria = new GroupOperator(GroupOperatorType.Or,
                                                                                      GetOperList(findText,
                                                                                                  Properties.View).
                                                                                          ToArray());
            }
        }

        private List<FunctionOperator> GetOperList(string findText, GridView gridView)
        {
            var operatorList = new List<FunctionOperator>();
            foreach (GridColumn column in gridView.VisibleColumns)
            {
                var function = new FunctionOperator(FunctionOperatorType.Contains,
                                                    new OperandProperty {PropertyName = column.FieldName},
                                                    new OperandValue {Value = findText});
                operatorList.Add(function);
            }
            return operatorList;
        }

        #region IBindableAndFormattable Members

        [Category("Huxley")]
        [Browsable(true)]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        string IBindableAndFormattable.BoundPropertyName
        {
            get { return PropertyName; }
        }

        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!this.DataBindings.InvalidateBinding(PropertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            if (objectToBindTo == null)
            {
                return;
            }

            this.DataBindings.Add(PropertyName, objectToBindTo, propertyToBind, true,
                                  DataSourceUpdateMode.OnPropertyChanged);
        }

        #endregion

        #region IStandardControl

        public StandardControlType ControlType
        {
            get { return StandardControlType.ExtendedMRUEdit; }
        }

        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true),
        DefaultValue(""),
        Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")
        ]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }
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
            components = new Container();
        }
    }
}
