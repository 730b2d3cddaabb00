// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>
        /// Writes the view's layout as XML: each column's place, visibility, width, sorting and
        /// grouping; the filter when the options store data settings; the shown panels when they
        /// store visual options.
        /// </summary>
        public void SaveLayoutToStream(Stream stream, OptionsLayoutGrid options)
        {
            // Writes only each column's place, width, sorting and grouping, plus the filter and
            // three view options, under a GridLayout root. DevExpress writes its own
            // XtraSerializer XML with many more settings, so layouts saved by this stub and by the
            // real grid cannot be read by each other.
            CreateLayout(options ?? OptionsLayout).Save(stream);
        }

        public void SaveLayoutToXml(string xmlFile, OptionsLayoutGrid options)
        {
            CreateLayout(options ?? OptionsLayout).Save(xmlFile);
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            SaveLayoutToXml(xmlFile, OptionsLayout);
        }

        /// <summary>Puts back a layout written by SaveLayoutToStream; a stream that is not such a layout throws.</summary>
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutGrid options)
        {
            // Because ApplyLayout wants a GridLayout root, a layout file saved by the real
            // DevExpress grid throws FormatException here.
            ApplyLayout(XDocument.Load(stream), options ?? OptionsLayout);
        }

        public void RestoreLayoutFromXml(string xmlFile, OptionsLayoutGrid options)
        {
            ApplyLayout(XDocument.Load(xmlFile), options ?? OptionsLayout);
        }

        private XDocument CreateLayout(OptionsLayoutGrid options)
        {
            var sorts = SortInfo.ToList();
            var root = new XElement("GridLayout",
                new XElement("Columns", Columns.Select(c => new XElement("Column",
                    new XAttribute("Name", c.Name),
                    new XAttribute("FieldName", c.FieldName),
                    new XAttribute("VisibleIndex", c.VisibleIndex),
                    new XAttribute("Width", c.Width),
                    new XAttribute("SortOrder", c.SortOrder),
                    new XAttribute("SortIndex", sorts.FindIndex(s => s.Column == c)),
                    new XAttribute("GroupIndex", c.GroupIndex)))));
            if (options.StoreDataSettings)
            {
                root.Add(new XElement("ActiveFilter", ActiveFilterString));
            }

            if (options.StoreVisualOptions)
            {
                root.Add(new XElement("OptionsView",
                    new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel),
                    new XAttribute("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow),
                    new XAttribute("ShowFooter", OptionsView.ShowFooter)));
            }

            return new XDocument(root);
        }

        private void ApplyLayout(XDocument layout, OptionsLayoutGrid options)
        {
            var root = layout.Root;
            if (root == null || root.Name != "GridLayout")
            {
                throw new FormatException("The stream does not hold a grid layout.");
            }

            var saved = root.Element("Columns")?.Elements("Column").Select(e => new
            {
                Column = Columns.FirstOrDefault(c => !string.IsNullOrEmpty(c.Name) && c.Name == (string)e.Attribute("Name"))
                         ?? Columns.FirstOrDefault(c => string.IsNullOrEmpty(c.Name) && c.FieldName == (string)e.Attribute("FieldName")),
                VisibleIndex = (int)e.Attribute("VisibleIndex"),
                Width = (int)e.Attribute("Width"),
                SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)e.Attribute("SortOrder")),
                SortIndex = (int)e.Attribute("SortIndex"),
                GroupIndex = (int)e.Attribute("GroupIndex")
            }).Where(s => s.Column != null).ToList() ?? throw new FormatException("The layout holds no columns.");

            BeginUpdate();
            BeginDataUpdate();
            try
            {
                foreach (var item in saved)
                {
                    item.Column.SetVisibleIndexCore(-1);
                    item.Column.SetWidthCore(item.Width);
                }

                var index = 0;
                foreach (var item in saved.Where(s => s.VisibleIndex >= 0).OrderBy(s => s.VisibleIndex))
                {
                    item.Column.SetVisibleIndexCore(index++);
                }

                foreach (var column in Columns.Where(c => c.Visible && saved.All(s => s.Column != c)).OrderBy(c => c.VisibleIndex))
                {
                    column.SetVisibleIndexCore(index++);
                }

                var sorts = saved.Where(s => s.SortIndex >= 0).OrderBy(s => s.SortIndex).Select(s => new GridColumnSortInfo(s.Column, s.SortOrder)).ToArray();
                SortInfo.ClearAndAddRange(sorts, saved.Count(s => s.GroupIndex >= 0));
                if (options.StoreDataSettings && root.Element("ActiveFilter") != null)
                {
                    ActiveFilterCriteria = CriteriaOperator.Parse(root.Element("ActiveFilter").Value);
                }

                var view = root.Element("OptionsView");
                if (options.StoreVisualOptions && view != null)
                {
                    OptionsView.ShowGroupPanel = (bool)view.Attribute("ShowGroupPanel");
                    OptionsView.ShowAutoFilterRow = (bool)view.Attribute("ShowAutoFilterRow");
                    OptionsView.ShowFooter = (bool)view.Attribute("ShowFooter");
                }
            }
            finally
            {
                EndDataUpdate();
                UpdateVisibleColumns();
                EndUpdate();
            }
        }
    }
}
