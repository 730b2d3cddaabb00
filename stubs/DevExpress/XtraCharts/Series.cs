// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// A series: its points come from the data source, one per item, the argument read from
    /// ArgumentDataMember and the values from ValueDataMembers. The points are read again after
    /// the source or a member changes, and after a binding list reports a change.
    /// </summary>
    public class Series : ISupportInitialize
    {
        private object _dataSource;
        private IBindingList _boundList;
        private string _argumentDataMember;
        private SeriesPointCollection _points;

        public Series()
            : this(string.Empty, ViewType.Bar)
        {
        }

        public Series(string name, ViewType viewType)
        {
            Name = name;
            View = viewType == ViewType.Pie ? new PieSeriesView()
                : viewType == ViewType.Line ? (SeriesViewBase)new LineSeriesView()
                : new SideBySideBarSeriesView();
            ValueDataMembers = new ValueDataMemberCollection(DataChanged);
        }

        public string Name { get; set; }

        public SeriesViewBase View { get; }

        public SeriesLabelBase Label { get; set; }

        public DefaultBoolean LabelsVisibility { get; set; }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_boundList != null)
                {
                    _boundList.ListChanged -= OnListChanged;
                }

                _dataSource = value;
                _boundList = value == null ? null : ListBindingHelper.GetList(value) as IBindingList;
                if (_boundList != null)
                {
                    _boundList.ListChanged += OnListChanged;
                }

                DataChanged();
            }
        }

        public string ArgumentDataMember
        {
            get => _argumentDataMember;
            set
            {
                _argumentDataMember = value;
                DataChanged();
            }
        }

        public ValueDataMemberCollection ValueDataMembers { get; }

        public SeriesPointCollection Points => _points ?? (_points = ReadPoints());

        internal ChartControl Owner { get; set; }

        public override string ToString()
        {
            return Name;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            DataChanged();
        }

        private void DataChanged()
        {
            _points = null;
            Owner?.Invalidate();
        }

        private SeriesPointCollection ReadPoints()
        {
            var points = new SeriesPointCollection();
            if (!(ListBindingHelper.GetList(_dataSource) is IEnumerable items) || ValueDataMembers.Count == 0)
            {
                return points;
            }

            foreach (var item in items)
            {
                var properties = TypeDescriptor.GetProperties(item);
                var argument = string.IsNullOrEmpty(ArgumentDataMember)
                    ? points.Count.ToString(CultureInfo.CurrentCulture)
                    : Convert.ToString(properties[ArgumentDataMember]?.GetValue(item), CultureInfo.CurrentCulture);
                var values = ValueDataMembers.Select(member => Convert.ToDouble(properties[member]?.GetValue(item), CultureInfo.CurrentCulture));
                points.Add(new SeriesPoint(argument, values.ToArray()));
            }

            return points;
        }
    }
}
