using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Enums;
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.UI.Controls.CSMDIParent;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace Huxley.UI.Controls.Example
{
    /// <summary>
    /// The host of the library: one window that shows its controls, bound to small objects.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }

    /// <summary>
    /// A small business object the controls bind to.
    /// </summary>
    public class Customer : INotifyPropertyChanged
    {
        private string _name = "Ada Lovelace";
        private string _greeting = "Say hello";
        private bool _isPreferred = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get => _name; set => Set(ref _name, value); }

        public string Greeting { get => _greeting; set => Set(ref _greeting, value); }

        public bool IsPreferred { get => _isPreferred; set => Set(ref _isPreferred, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class MainWindow : Form
    {
        public readonly Customer Customer = new Customer();

        public MainWindow()
        {
            Text = "Huxley UI Controls";
            Size = new Size(1200, 760);
            var contextMenu = new StaContextMenuStrip();
            contextMenu.Items.Add("Refresh");
            ContextMenuStrip = contextMenu;

            var drop = new StaToolStripDropDownButton { Text = "More" };
            drop.DropDownItems.Add("Export");
            var toolStrip = new StaToolStrip();
            toolStrip.Items.AddRange(new ToolStripItem[] { new StaToolStripButton { Text = "Save" }, drop });
            var menu = new StaMenuStrip();
            menu.Items.Add(new ToolStripMenuItem("File", null, new ToolStripMenuItem("Exit", null, (s, e) => Close())));

            var name = new StaLabel { AutoSize = true };
            name.ApplyBindingAndFormatting(Customer, nameof(Customer.Name));
            var greet = new StaButton { Width = 120 };
            greet.ApplyBindingAndFormatting(Customer, nameof(Customer.Greeting));
            greet.Click += (s, e) => Customer.Name = "Hello, " + Customer.Name;
            var preferred = new StaRadioButton { Text = "Preferred", AutoSize = true };
            preferred.ApplyBindingAndFormatting(Customer, nameof(Customer.IsPreferred));
            var regular = new StaRadioButton { Text = "Regular", AutoSize = true, Checked = !Customer.IsPreferred };

            var buttons = new StaFlowLayoutPanel { ContentAlignment = ContentAlignment.MiddleCenter, Dock = DockStyle.Top, Height = 50 };
            buttons.Controls.AddRange(new Control[] { greet, preferred, regular });

            var rounded = new StaRoundedPanel { BackgroundColor = Color.LightSteelBlue, radius = 10, Size = new Size(260, 90) };
            rounded.AddControls(new Control[] { new StaLinkLabel { Text = "Open the record", AutoSize = true, Location = new Point(20, 30) } });

            var table = new StaTableLayoutPanel { ColumnCount = 2, RowCount = 2, Dock = DockStyle.Top, Height = 140 };
            table.Controls.Add(new staLabelHeading { Text = "Customer", AutoSize = true }, 0, 0);
            table.Controls.Add(name, 1, 0);
            table.Controls.Add(rounded, 0, 1);

            var tree = new StaTreeView { Dock = DockStyle.Fill };
            tree.Nodes.Add("Customers").Nodes.Add(Customer.Name);
            tree.ExpandAll();
            var list = new StaListView { Dock = DockStyle.Fill, View = View.List };
            list.Items.Add("First order");
            list.Items.Add("Second order");
            var split = new StaSplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(tree);
            split.Panel2.Controls.Add(list);

            var companyFile = new CusCompanyFileStatusStripDropDownButton { Text = "Company file" };
            var status = new CusStatusStrip();
            status.Items.Add(companyFile);

            Controls.Add(split);
            Controls.Add(CreateTableLayout());
            Controls.Add(buttons);
            Controls.Add(table);
            Controls.Add(toolStrip);
            Controls.Add(menu);
            Controls.Add(status);
            MainMenuStrip = menu;
            status.CompanyFileType = companyFile.CompanyFileType = CompanyFileType.CloudLive;

            // The host's one call: it gives every control on the window its style behaviour.
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Normal;
            HuxleyBehaviorFactory.Instance.CreateBehaviorType(this);
            // The panel centres its children once they are shown.
            Shown += (s, e) => buttons.CalculateMiddleCenterPadding();
        }

        /// <summary>
        /// A panel on the library's 12-column grid: the providers place each control by its cell, with a
        /// nested table for the actions and an ExtLayoutControl for the contact fields.
        /// </summary>
        private Control CreateTableLayout()
        {
            var cells = new TableCellProvider();
            var tables = new TableLayoutProvider { CellProvider = cells };
            void Place(Control table, Control control, int column, int row, int span = 1, int rows = 1)
            {
                cells.Set(control, new TableCell { ColumnIndex = column, RowIndex = row, ColumnSpan = span, RowSpan = rows });
                table.Controls.Add(control);
            }

            var contact = new ExtLayoutControl();
            var cellsOfContact = contact.Root.OptionsTableLayoutGroup;
            contact.Root.LayoutMode = LayoutMode.Table;
            var captions = cellsOfContact.AddColumn();
            captions.SizeType = SizeType.Absolute;
            captions.Width = 80;
            cellsOfContact.AddColumn();
            foreach (var caption in new[] { "Phone", "Email" })
            {
                var row = cellsOfContact.RowDefinitions.Count;
                cellsOfContact.AddRow();
                contact.Root.AddItem(new LayoutControlItem { Control = new StaLabel { Text = caption } }).OptionsTableLayoutItem.RowIndex = row;
                var field = contact.Root.AddItem(new LayoutControlItem { Control = new TextBox() }).OptionsTableLayoutItem;
                field.RowIndex = row;
                field.ColumnIndex = 1;
            }

            var actions = new Panel();
            tables.Set(actions, new TableLayout { Active = true });
            Place(actions, new StaButton { Text = "Save" }, 0, 0);
            Place(actions, new StaButton { Text = "Cancel" }, 1, 0);

            var grid = new Panel();
            tables.Set(grid, new TableLayout { Active = true, Nested = false, Rows = 3 });
            Place(grid, new staLabelHeading { Text = "Customer" }, 0, 0, 2);
            Place(grid, new StaLabel { Text = "Placed by its cell on the grid" }, 2, 0, 4);
            Place(grid, contact, 6, 0, 6, 2);
            Place(grid, actions, 0, 2, 4);
            return new Panel { Dock = DockStyle.Bottom, Height = 130, AutoScroll = true, Controls = { grid } };
        }
    }
}
