using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Enums;
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.UI.Controls.CSMDIParent;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Widgets;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;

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

            var standard = new TabPage("Standard");
            standard.Controls.AddRange(new Control[] { split, CreateTableLayout(), buttons, table });
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var custom = new TabPage("Custom");
            custom.Controls.Add(new CustomPage { Dock = DockStyle.Fill });
            tabs.TabPages.AddRange(new[] { standard, custom });

            Controls.Add(tabs);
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

    /// <summary>
    /// The custom controls: a supplier's ABN checked against the register with a validation tip,
    /// dashboard tiles, shapes and lines, and a notification popup.
    /// </summary>
    public class CustomPage : UserControl
    {
        private readonly TextBox _abn = new TextBox { Name = "abn", Location = new Point(110, 26), Width = 160 };
        private readonly CusBlinky _blinky = new CusBlinky();

        public CustomPage()
        {
            var group = new CusGroupControl { Location = new Point(10, 10), Size = new Size(340, 90), HasGradientBorder = true };
            group.Controls.Add(new Label { Text = "Supplier ABN", Location = new Point(20, 30), AutoSize = true });
            group.Controls.Add(_abn);
            _abn.Validated += (s, e) => CheckAbn();
            _blinky.ParentContainer = this;
            _blinky.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
            _blinky.ErrorIcon = Dot(Color.Firebrick);
            _blinky.WarningIcon = Dot(Color.Orange);
            _blinky.InformationIcon = Dot(Color.SteelBlue);

            var tiles = new TilePanel { Location = new Point(10, 110), Size = new Size(560, 90) };

            var popup = new Button { Name = "popup", Text = "What's new", Location = new Point(370, 30), AutoSize = true };
            popup.Click += (s, e) => ShowNotification();
            Controls.AddRange(new Control[]
            {
                group, popup, tiles,
                new CusLineControl { Location = new Point(10, 210), Width = 560 },
                new CusShapeControl { ShapeOption = ShapeOption.Line, Direction = ShapeDirection.Right, Location = new Point(10, 230), Size = new Size(120, 40) },
                new CusShapeControl { ShapeOption = ShapeOption.LShape, Direction = ShapeDirection.DownRight, LineWidth = 2, Location = new Point(150, 230), Size = new Size(60, 60) },
                new CusShapeControl { ShapeOption = ShapeOption.UShape, Direction = ShapeDirection.Up, LineWidth = 2, Location = new Point(230, 230), Size = new Size(60, 60) },
                new CusShapeControl { ShapeOption = ShapeOption.RoundedRectangle, Direction = ShapeDirection.Down, Location = new Point(310, 230), Size = new Size(120, 60) }
            });
            // Bound once on the page, whose binding context it takes.
            tiles.DataSource = new BindingList<Widget>
            {
                new TextWidget(() => "12 invoices due"), new TextWidget(() => "$4,310 owing"), new TextWidget(() => throw new TimeoutException("Bank feed"))
            };
        }

        /// <summary>
        /// The host's rule for a supplier: the ABN must be valid and active in the register.
        /// </summary>
        private void CheckAbn()
        {
            var information = new AbnOnLineValidator().GetAbnOnLineInformation(_abn.Text.Replace(" ", ""));
            switch (information.Status)
            {
                case AbnOnLineStatus.Active:
                    _blinky.SetMessage(_abn, Severity.Information, information.EntityName + ", active since " + information.StatusEfectiveFrom.ToString("dd MMM yyyy"));
                    break;
                case AbnOnLineStatus.Cancelled:
                    _blinky.SetMessage(_abn, Severity.Warning, "This ABN was cancelled on " + information.StatusEfectiveFrom.ToString("dd MMM yyyy") + ".");
                    break;
                case AbnOnLineStatus.NotFound:
                    _blinky.SetMessage(_abn, Severity.Warning, "We couldn't check the ABN for you. Please try again later.");
                    break;
                default:
                    _blinky.SetMessage(_abn, Severity.Error, "This ABN is invalid. Contact the supplier to confirm their details.");
                    break;
            }
        }

        private void ShowNotification()
        {
            var notification = new CusNotificationPopup("We've installed an update", "Read <LINK>what's new</LINK> in this version.",
                "Your company file will be upgraded when you next open it.", Dot(Color.Orange), "https://example.com/whats-new",
                "OK", () => true, "Remind me later", () => true, null, null, null) { Location = new Point(120, 60) };
            // Mono's table layout leaves the popup's spanned columns unsized, so the host sizes it.
            notification.AutoSize = false;
            notification.Size = new Size(430, 220);
            FindForm().Controls.Add(notification);
            notification.BringToFront();
            notification.Show();
        }

        private static Bitmap Dot(Color color)
        {
            var dot = new Bitmap(14, 14);
            using (var graphics = Graphics.FromImage(dot))
            using (var brush = new SolidBrush(color))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillEllipse(brush, 1, 1, 12, 12);
            }

            return dot;
        }
    }

    /// <summary>
    /// A dashboard tile that loads its text, showing a loading skeleton meanwhile.
    /// </summary>
    public class TextWidget : Widget
    {
        private readonly Func<string> _load;
        private readonly Label _text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly LoadingSkeleton _skeleton = new LoadingSkeleton { Dock = DockStyle.Fill, Visible = false };

        public TextWidget(Func<string> load)
        {
            _load = load;
            Size = new Size(170, 70);
            Controls.AddRange(new Control[] { _skeleton, _text });
        }

        public override async Task Execute(CancellationToken cancellationToken = default)
        {
            _skeleton.Visible = true;
            try
            {
                _text.Text = await Task.Run(() => { Thread.Sleep(1500); return _load(); }, cancellationToken);
            }
            catch (Exception)
            {
                _text.Text = "Not available";
                throw;
            }
            finally
            {
                _skeleton.Visible = false;
            }
        }
    }
}
