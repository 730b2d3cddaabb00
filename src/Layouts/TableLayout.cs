/*
 * Grid settings read by ModernLayoutEngine and edited in the designer: column and row counts and
 * sizes, gutters, margins, and the Active, Nested and Overflow switches.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraLayout;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter)), Category("TableLayout")]
    public class TableLayout : ITableLayout
    {
        [Browsable(true), Category("TableLayout")]
        public bool Active { get; set; }

        [Browsable(true), Category("TableLayout")]
        public bool Nested { get; set; } = true;

        [Browsable(true), Category("TableLayout")]
        public int Columns { get; set; } = 12;

        /// <summary>
        /// With the defaults, Nested off and an outer gutter of 12, the engine's width is 12x83 +
        /// 11x12 + 2x12 = 1152 pixels and its height is 36.
        /// </summary>
        [Browsable(true), Category("TableLayout")]
        public int ColumnWidth { get; set; } = 83;

        [Browsable(true), Category("TableLayout")]
        public int Rows { get; set; } = 1;

        [Browsable(true), Category("TableLayout")]
        public int RowHeight { get; set; } = 36;

        [Browsable(true), Category("TableLayout")]
        public int MarginTop { get; set; }

        [Browsable(true), Category("TableLayout")]
        public int MarginBottom { get; set; }

        [Browsable(true), Category("TableLayout")]
        public int GutterWidth { get; set; } = 12;

        [Browsable(true), Category("TableLayout")]
        public int OuterGutterWidth { get; set; } = 12;

        /// <summary>
        /// Only this class can set it, and it never does, so it stays 4. The engine subtracts it
        /// from the height of controls without a layout and shifts child tables up by half of it, 2
        /// pixels.
        /// </summary>
        [Browsable(true), Category("TableLayout")]
        public int LineSpacing { get; private set; } = 4;

        [Browsable(true), Category("TableLayout")]
        public bool Overflow { get; set; }
    }
}
