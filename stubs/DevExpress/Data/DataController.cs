// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

namespace DevExpress.Data
{
    /// <summary>
    /// Holds the rows of a view's data source (a list, a BindingList, a BindingSource, a list
    /// source) with the properties of their items, follows the list's changes, and carries a
    /// filter of its own on top of the view's.
    /// </summary>
    public class DataController
    {
        private object _dataSource;
        private IList _list;
        private IBindingList _bindingList;
        private PropertyDescriptorCollection _properties = PropertyDescriptorCollection.Empty;
        private CriteriaOperator _filterCriteria;
        private readonly Func<int> _visibleCount;

        internal DataController(Func<int> visibleCount)
        {
            _visibleCount = visibleCount;
        }

        internal event ListChangedEventHandler ListChanged;

        internal event EventHandler DataSourceChanged;

        internal event EventHandler FilterChanged;

        /// <summary>The number of rows the view shows (data rows and group rows).</summary>
        public int VisibleCount => _visibleCount();

        /// <summary>A filter applied besides the view's own filter and find text.</summary>
        public CriteriaOperator FilterCriteria
        {
            get => _filterCriteria;
            set
            {
                _filterCriteria = value;
                FilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal object DataSource
        {
            get => _dataSource;
            set
            {
                if (ReferenceEquals(_dataSource, value))
                {
                    return;
                }

                if (_bindingList != null)
                {
                    _bindingList.ListChanged -= OnListChanged;
                }

                _dataSource = value;
                _list = value is IListSource source ? source.GetList() : value as IList;
                _bindingList = _list as IBindingList;
                if (_bindingList != null)
                {
                    _bindingList.ListChanged += OnListChanged;
                }

                ReadProperties();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal int ListSourceRowCount => _list?.Count ?? 0;

        internal PropertyDescriptorCollection Properties => _properties;

        internal object GetListSourceRow(int index)
        {
            return _list != null && index >= 0 && index < _list.Count ? _list[index] : null;
        }

        internal PropertyDescriptor FindProperty(string name)
        {
            return string.IsNullOrEmpty(name) ? null : _properties.Find(name, false);
        }

        private void ReadProperties()
        {
            _properties = _dataSource == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(_dataSource);
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged || e.ListChangedType == ListChangedType.Reset)
            {
                ReadProperties();
            }

            ListChanged?.Invoke(this, e);
        }
    }
}
