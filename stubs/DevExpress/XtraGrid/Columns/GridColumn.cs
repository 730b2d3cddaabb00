// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// A column of a view: the field of the rows it shows (or, unbound, the values the view's
    /// CustomUnboundColumnData gives), its caption, position, width, editor, sort, group and
    /// filter. A new column is hidden (VisibleIndex -1) until it is given a place.
    /// </summary>
    public class GridColumn : Component, IDataColumnInfo
    {
        private string _fieldName = string.Empty;
        private string _caption = string.Empty;
        private string _name = string.Empty;
        private int _visibleIndex = -1;
        private int _width = 75;
        private RepositoryItem _columnEdit;
        private UnboundColumnType _unboundType;
        private ColumnSortOrder _sortOrder;
        private int _groupIndex = -1;
        private ColumnFilterInfo _filterInfo = new ColumnFilterInfo();
        private FixedStyle _fixed;

        public GridColumn()
        {
            DisplayFormat.Changed += (s, e) => Changed();
        }

        /// <summary>The view the column belongs to; null until it is added to a view's columns.</summary>
        public ColumnView View { get; internal set; }

        public string FieldName
        {
            get => _fieldName;
            set
            {
                _fieldName = value ?? string.Empty;
                View?.OnColumnDataChanged(this);
            }
        }

        public string Caption
        {
            get => _caption;
            set
            {
                _caption = value ?? string.Empty;
                Changed();
            }
        }

        public string Name
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        /// <summary>The type of the column's values: its property's type, or the unbound type's.</summary>
        public Type ColumnType => View?.GetColumnType(this) ?? UnboundTypeToType(_unboundType) ?? typeof(object);

        public UnboundColumnType UnboundType
        {
            get => _unboundType;
            set
            {
                _unboundType = value;
                View?.OnColumnDataChanged(this);
            }
        }

        /// <summary>The editor set for the column; null means the view's default editor for its type.</summary>
        public RepositoryItem ColumnEdit
        {
            get => _columnEdit;
            set
            {
                _columnEdit = value;
                Changed();
            }
        }

        /// <summary>The editor the column really uses: its own, or the default for its type.</summary>
        public RepositoryItem RealColumnEdit => _columnEdit ?? View?.GetDefaultEditor(ColumnType) ?? new RepositoryItemTextEdit();

        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        /// <summary>The field the column sorts and groups by, when not its own.</summary>
        public string FieldNameSortGroup { get; set; } = string.Empty;

        public ColumnFilterMode FilterMode { get; set; }

        public ColumnFilterInfo FilterInfo
        {
            get => _filterInfo;
            set
            {
                _filterInfo = value ?? new ColumnFilterInfo();
                View?.OnColumnFilterChanged(this);
            }
        }

        public FixedStyle Fixed
        {
            get => _fixed;
            set
            {
                _fixed = value;
                View?.OnColumnPositionChanged(this);
            }
        }

        /// <summary>The position among the shown columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                if (View == null)
                {
                    _visibleIndex = value;
                    return;
                }

                View.SetColumnVisibleIndex(this, value);
            }
        }

        public virtual bool Visible
        {
            get => _visibleIndex >= 0;
            set
            {
                if (value == Visible)
                {
                    return;
                }

                VisibleIndex = value ? int.MaxValue : -1;
            }
        }

        public int Width
        {
            get => _width;
            set
            {
                value = Math.Max(10, value);
                if (_width == value)
                {
                    return;
                }

                _width = value;
                View?.OnColumnWidthChanged(this);
            }
        }

        public ColumnSortOrder SortOrder
        {
            get => _sortOrder;
            set
            {
                if (_sortOrder == value)
                {
                    return;
                }

                _sortOrder = value;
                View?.OnColumnSortChanged(this);
            }
        }

        /// <summary>The column's level among the grouped columns; -1 when the rows are not grouped by it.</summary>
        public int GroupIndex
        {
            get => _groupIndex;
            set
            {
                if (View == null)
                {
                    _groupIndex = value;
                    return;
                }

                View.SetColumnGroupIndex(this, value);
            }
        }

        /// <summary>The summary the view's footer shows under the column.</summary>
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();

        /// <summary>Makes the column just wide enough for its caption and the text of its cells.</summary>
        public void BestFit()
        {
            View?.BestFitColumn(this);
        }

        string IDataColumnInfo.FieldName => FieldName;

        internal void SetVisibleIndexCore(int value) => _visibleIndex = value;

        internal void SetGroupIndexCore(int value) => _groupIndex = value;

        internal void SetSortOrderCore(ColumnSortOrder value) => _sortOrder = value;

        internal void SetWidthCore(int value) => _width = Math.Max(10, value);

        internal void SetFilterInfoCore(ColumnFilterInfo value) => _filterInfo = value ?? new ColumnFilterInfo();

        /// <summary>The text the header shows: the caption, or the field name when there is none.</summary>
        internal string HeaderText => string.IsNullOrEmpty(_caption) ? _fieldName : _caption;

        internal static Type UnboundTypeToType(UnboundColumnType type)
        {
            switch (type)
            {
                case UnboundColumnType.Integer: return typeof(int);
                case UnboundColumnType.Decimal: return typeof(decimal);
                case UnboundColumnType.DateTime: return typeof(DateTime);
                case UnboundColumnType.String: return typeof(string);
                case UnboundColumnType.Boolean: return typeof(bool);
                case UnboundColumnType.Object: return typeof(object);
                default: return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && View != null)
            {
                View.Columns.Remove(this);
            }

            base.Dispose(disposing);
        }

        private void Changed()
        {
            View?.OnColumnAppearanceChanged(this);
        }
    }
}
