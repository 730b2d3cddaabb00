/*
 * Starts the example and builds its window. Main sets the Australian culture and runs a
 * MainWindow, whose constructor fills tabs of standard, suite and custom controls, popup editors,
 * the grid, departments and charts. Many of these controls bind to one shared Customer. MainWindow
 * is also the view container: its blinky messages go to a shared status label, its spell checker
 * backs the ISpellCheckerForm calls, and its controller supplies a context with layout folders and
 * validation state. AddRow stacks captioned controls in two columns, and the progress worker and
 * dashboard tiles do their waiting off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Controls;
using VALNEVIK.Huxley.UI.Controls.Abn;
using VALNEVIK.Huxley.UI.Controls.CSMDIParent;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.AnchorTip;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Widgets;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace Huxley.UI.Controls.Example
{
    /// <summary>
    /// The host of the library: one window that shows its controls, bound to small objects.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs its message
        /// loop, for features such as the clipboard and drag-and-drop.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // The product is Australian: amounts and dates are shown the Australian way.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-AU");
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }

    /// <summary>
    /// A small business object the controls bind to. Besides PropertyChanged it raises a
    /// {Property}Changed event, the one Mono's bindings follow.
    /// </summary>
    public class Customer : INotifyPropertyChanged
    {
        private string _name = "Ada Lovelace";
        private string _greeting = "Say hello";
        private bool _isPreferred = true;
        private string _city = "Hobart";
        /// <summary>
        /// The photo is drawn once, when the Customer is created.
        /// </summary>
        private Image _photo = CreatePhoto();

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler NameChanged;

        public event EventHandler GreetingChanged;

        public event EventHandler IsPreferredChanged;

        public event EventHandler CityChanged;

        public event EventHandler PhotoChanged;

        public string Name { get => _name; set => Set(ref _name, value, NameChanged); }

        public string Greeting { get => _greeting; set => Set(ref _greeting, value, GreetingChanged); }

        public bool IsPreferred { get => _isPreferred; set => Set(ref _isPreferred, value, IsPreferredChanged); }

        public string City { get => _city; set => Set(ref _city, value, CityChanged); }

        public Image Photo { get => _photo; set => Set(ref _photo, value, PhotoChanged); }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setting City raises
        /// CityChanged and then PropertyChanged for "City". Both are raised on every set, even when
        /// the value is unchanged.
        /// </summary>
        private void Set<T>(ref T field, T value, EventHandler changed, [CallerMemberName] string name = null)
        {
            field = value;
            changed?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The picture is a 48-pixel square with two filled ellipses on a pale ground. The lower
        /// ellipse runs past the bottom edge and is cut off there.
        /// </summary>
        private static Image CreatePhoto()
        {
            var photo = new Bitmap(48, 48);
            using (var g = Graphics.FromImage(photo))
            {
                g.Clear(Color.LightSteelBlue);
                g.FillEllipse(Brushes.SteelBlue, 14, 6, 20, 20);
                g.FillEllipse(Brushes.SteelBlue, 6, 28, 36, 30);
            }

            return photo;
        }
    }

    /// <summary>The controller behind the window's view.</summary>
    public class ExampleController : IController
    {
        public IUIProductProfile ProductProfile { get; } = new ExampleProductProfile();

        public IUIContext Context { get; } = new ExampleContext();
    }

    /// <summary>
    /// The context the window's view runs in: its saved layouts live in the user's application
    /// data, one folder per version (the previous version is 1.0), with the reset snapshots
    /// beside them; it tells whether the view's object is being edited.
    /// </summary>
    public class ExampleContext : IUIContext, IUIValidationContext
    {
        private static readonly string Layouts = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Huxley.UI.Controls.Example", "Layouts");

        public IUIValidationContext Validation => this;

        public ObjectValidationState ValidationStatus { get; private set; }

        /// <summary>
        /// The new state takes effect at once, and the previous one is put back when the returned
        /// scope is disposed. Nested scopes therefore unwind correctly only when disposed in
        /// reverse order.
        /// </summary>
        public IDisposable CreateValidationStatusScope(ObjectValidationState state)
        {
            var previous = ValidationStatus;
            ValidationStatus = state;
            return new Scope(() => ValidationStatus = previous);
        }

        public string GetSavedLayoutPath() => Folder("2.0");

        public string GetResetLayoutFilePath() => Folder(Path.Combine("2.0", "Reset"));

        public string GetPreviousVersionSavedLayoutPath() => Folder("1.0");

        /// <summary>
        /// Each call creates the folder if it is missing and returns its full path. For example,
        /// GetResetLayoutFilePath gives the "Reset" folder inside "2.0" under the layouts root.
        /// </summary>
        private static string Folder(string version) => Directory.CreateDirectory(Path.Combine(Layouts, version)).FullName;

        private class Scope : IDisposable
        {
            private readonly Action _end;

            public Scope(Action end) => _end = end;

            public void Dispose() => _end();
        }
    }

    public class ExampleProductProfile : IUIProductProfile
    {
    }

    /// <summary>A part of the view that reports to the view container it finds among its parents.</summary>
    public class ContactCard : ExtUserControl
    {
        public ContactCard()
        {
            BackColor = Color.Honeydew;
            Controls.Add(new Label { Text = "Contact card: click to report", AutoSize = true, Location = new Point(6, 8) });
            // A click on the label is passed on as a click on the card, so the text and the space
            // around it behave alike.
            Controls[0].Click += (s, e) => OnClick(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The message goes to whatever view container the card finds. When none is found, the
            // click does nothing more.
            GetViewContainerForForm()?.SetBlinkyMessage(this, "The card found its view container.", Severity.Information);
        }
    }

    public partial class MainWindow : ExtForm, IViewContainer, ISpellCheckerForm
    {
        private readonly ExtSpellChecker _spellChecker = new ExtSpellChecker();

        public readonly Customer Customer = new Customer();
        /// <summary>
        /// One status label is shared by the blinky messages, the grid's tick count and the custom
        /// page's callback, so each write replaces the last.
        /// </summary>
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel { Text = "Ready", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        /// <summary>
        /// The next free top position of each of AddRow's two columns.
        /// </summary>
        private readonly int[] _rowTops = new int[2];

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
            // Each click puts another "Hello, " in front of the name, and the bound label follows.
            // The tree node below copies the name once and does not follow.
            greet.Click += (s, e) => Customer.Name = "Hello, " + Customer.Name;
            var preferred = new StaRadioButton { Text = "Preferred", AutoSize = true };
            preferred.ApplyBindingAndFormatting(Customer, nameof(Customer.IsPreferred));
            // This button is not bound; it starts as the opposite of IsPreferred. Because both
            // radio buttons share the flow panel, checking one unchecks the other.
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

            var controls = new ExtGroupControl { Text = "Suite controls", Dock = DockStyle.Fill };
            AddSuiteControls(controls);
            var companyFile = new CusCompanyFileStatusStripDropDownButton { Text = "Company file" };
            var status = new CusStatusStrip();
            status.Items.AddRange(new ToolStripItem[] { companyFile, _status });

            var tabs = new ExtXtraTabControl { Dock = DockStyle.Fill };
            var standard = tabs.TabPages.Add("Standard");
            // Docking runs from the last control back to the first. The table takes the very top,
            // the buttons sit under it, the table layout takes the bottom and the split fills the
            // rest.
            standard.Controls.AddRange(new Control[] { split, CreateTableLayout(), buttons, table });
            var suite = tabs.TabPages.Add("Suite controls");
            suite.Controls.Add(controls);
            var custom = tabs.TabPages.Add("Custom");
            custom.Controls.Add(new CustomPage(text => _status.Text = text) { Dock = DockStyle.Fill });
            var popups = tabs.TabPages.Add("Popup editors");
            popups.Controls.Add(new PopupEditorsPage { Dock = DockStyle.Fill });
            AddGridPage(tabs);

            // In this order, the status strip, menu and tool strip dock before the tabs, which
            // fill the space they leave.
            Controls.Add(tabs);
            Controls.Add(toolStrip);
            Controls.Add(menu);
            Controls.Add(status);
            // Its bar manager docks the bars outside the window's own strips.
            tabs.TabPages.Add("Departments").Controls.Add(new DepartmentsPage(this) { Dock = DockStyle.Fill });
            AddChartPage(tabs);
            MainMenuStrip = menu;
            // The status strip and its company-file button are given the same file type.
            status.CompanyFileType = companyFile.CompanyFileType = CompanyFileType.CloudLive;

            _spellChecker.ParentContainer = this;
            // The dictionary is loaded once, here, for every spell check the window makes.
            _spellChecker.LoadDictionary();

            // The host's one call: it gives every control on the window its style behaviour.
            VALNEVIK.Huxley.UI.Controls.ControlUtilities.SetDefaultSkin();
            // This is called after every tab and strip has been added, so the controls are in
            // place when behaviour is given out.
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
                // Place records a control's cell with the provider before adding the control to
                // its table.
                cells.Set(control, new TableCell { ColumnIndex = column, RowIndex = row, ColumnSpan = span, RowSpan = rows });
                table.Controls.Add(control);
            }

            var contact = new ExtLayoutControl();
            // The contact fields use the layout control's own table, with a caption column fixed
            // at 80 pixels and a field column beside it.
            var cellsOfContact = contact.Root.OptionsTableLayoutGroup;
            contact.Root.LayoutMode = LayoutMode.Table;
            var captions = cellsOfContact.AddColumn();
            captions.SizeType = SizeType.Absolute;
            captions.Width = 80;
            cellsOfContact.AddColumn();
            foreach (var caption in new[] { "Phone", "Email" })
            {
                // The row index is read before the row is added, so Phone lands on row 0 and Email
                // on row 1.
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
            // On the 12-column grid, the heading takes columns 0–1, the note 2–5 and the contact
            // fields 6–11 over rows 0 and 1. The actions sit on row 2 in columns 0–3.
            tables.Set(grid, new TableLayout { Active = true, Nested = false, Rows = 3 });
            Place(grid, new staLabelHeading { Text = "Customer" }, 0, 0, 2);
            Place(grid, new StaLabel { Text = "Placed by its cell on the grid" }, 2, 0, 4);
            Place(grid, contact, 6, 0, 6, 2);
            Place(grid, actions, 0, 2, 4);
            // The grid is wrapped in a 130-pixel panel docked at the foot of the tab, which
            // scrolls when its content is larger.
            return new Panel { Dock = DockStyle.Bottom, Height = 130, AutoScroll = true, Controls = { grid } };
        }

        public IController Controller { get; } = new ExampleController();

        public void CheckSpelling(Control container) => _spellChecker.Check(container);

        public List<SpellCheckerCommand> GetSpellCheckRulesAtPoint(Point pos) => _spellChecker.GetCommandsByPoint(pos);

        /// <summary>
        /// Checks a throwaway text box holding the text and returns that box's text afterwards.
        /// checkingComplete is always set to true.
        /// </summary>
        public string CheckSpelling(string textToCheck, out bool checkingComplete)
        {
            var box = new TextBox { Text = textToCheck };
            _spellChecker.Check(box);
            checkingComplete = true;
            return box.Text;
        }

        public void ShowOptions()
        {
        }

        public void SetBlinkyMessage(Control control, string message, Severity severity = Severity.Error)
        {
            // The status names the severity and the control, for example "Information at Save:
            // Saved order AB12.".
            _status.Text = $"{severity} at {control.Name}: {message}";
            // Only controls that can show a blinky get the message on them; other controls are
            // reported on the status line alone.
            if (control is IQAControl qaControl)
            {
                qaControl.BlinkyMessage = message;
                qaControl.IsBlinkyVisible = true;
            }
        }

        public void ClearBlinky(Control control)
        {
            _status.Text = "Ready";
            if (control is IQAControl qaControl)
            {
                qaControl.BlinkyMessage = string.Empty;
                qaControl.IsBlinkyVisible = false;
            }
        }

        /// <summary>The host loads the asked-for list again.</summary>
        public void InvokeUIRefresh(UINotificationArgs args)
        {
            // The status names the action and the object type, and RefreshList then reloads the
            // list only when the type is Invoice.
            _status.Text = $"{args.ActionTaken} of the {args.ObjectType.Name} list";
            RefreshList(args);
        }

        private void AddSuiteControls(Control area)
        {
            // Both columns start 6 pixels below the top of the area's display rectangle, the part
            // its children can use.
            _rowTops[0] = _rowTops[1] = area.DisplayRectangle.Top + 6;
            var check = new ExtCheckEdit { Name = "Preferred", Text = "&Preferred customer" };
            check.ApplyBindingAndFormatting(Customer, nameof(Customer.IsPreferred));
            AddRow(area, "Check edit", check);

            var city = new ExtMRUEdit { Name = "City", Width = 160 };
            city.ApplyBindingAndFormatting(Customer, nameof(Customer.City));
            AddRow(area, "Recent cities", city);

            var lookup = new ExtButtonEdit { Name = "Lookup", Width = 160 };
            lookup.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            AddRow(area, "Button edit", lookup);

            var photo = new ExtPictureEdit { Name = "Photo", Size = new Size(52, 52) };
            photo.ApplyBindingAndFormatting(Customer, nameof(Customer.Photo));
            var icon = new ExtPictureIcon { Size = new Size(52, 52), Border = new Border(2, Color.SteelBlue, new BorderRadius(12)), Left = 70 };
            icon.ApplyBindingAndFormatting(Customer, nameof(Customer.Photo));
            var pictures = new Panel { Size = new Size(130, 52) };
            pictures.Controls.AddRange(new Control[] { photo, icon });
            AddRow(area, "Pictures", pictures);

            var bar = new ExtProgressBar { Width = 200, Maximum = 100, Value = 40 };
            AddRow(area, "Progress", bar);
            AddRow(area, "Marquee", new ExtMarqueeProgressBar { Width = 200 });
            var work = new cusProgressBar { Size = new Size(250, 130), Maximum = 100, Step = 5 };
            AddRow(area, "Worker", work);
            // The worker starts once the window is shown and runs on a pool thread, so its sleeps
            // between steps do not hold up the window.
            Shown += (s, e) => Task.Run(() => Work(work));

            var simple = new ExtPanelControlSimple { Size = new Size(80, 40), BackColor = Color.WhiteSmoke };
            var bordered = new ExtBorderPanelControl { Size = new Size(80, 40), Left = 90, BackColor = Color.White, Border = new Border(2, Color.SeaGreen, new BorderRadius(10)) };
            var gradient = new ExtGradientPanel { Size = new Size(80, 40), Left = 180 };
            gradient.BackColors.Add(new GradientInfo { Color = Color.LightYellow, Position = 0f });
            gradient.BackColors.Add(new GradientInfo { Color = Color.Orange, Position = 1f });
            var panels = new Panel { Size = new Size(260, 40) };
            panels.Controls.AddRange(new Control[] { simple, bordered, gradient });
            AddRow(area, "Panels", panels);

            var balance = new CusDrillDownLabel { Name = "Balance", Text = "Balance $1,250.00", Size = new Size(200, 22), DrillDownImageSize = new SizeF(16, 16) };
            balance.DrillDownClicked += (s, e) => SetBlinkyMessage(balance, "Drill down into the balance.", Severity.Information);
            AddRow(area, "Drill down", balance);
            AddRow(area, "User control", new ContactCard { Size = new Size(220, 30) });

            // AddEditors fills column 1, which keeps its own _rowTops entry and leaves this
            // column's position alone.
            AddEditors(area);
        }

        /// <summary>Puts a captioned control under the previous one of its column (0 or 1).</summary>
        private void AddRow(Control area, string caption, Control control, int column = 0)
        {
            // Columns are 380 pixels apart, and a control's own Left is kept as an offset past the
            // 100-pixel caption area. For example, in column 0 at a top of 6, the caption sits at
            // (10, 10) and a control with Left 0 at (110, 6). The next row then starts at 6 plus
            // the control's height plus 6.
            var left = 10 + column * 380;
            var label = new ExtLabelControl { Text = caption, Location = new Point(left, _rowTops[column] + 4) };
            area.Controls.Add(label);
            control.Location = new Point(left + control.Left + 100, _rowTops[column]);
            area.Controls.Add(control);
            _rowTops[column] += control.Height + 6;
        }

        private static void Work(cusProgressBar progress)
        {
            // The loop makes 21 steps, numbered 0 to 20 and 150 milliseconds apart, about 3
            // seconds in all.
            for (var i = 0; i <= 20; i++)
            {
                Thread.Sleep(150);
                // The check comes after each sleep, so closing the window mid-run ends the work
                // before the disposed bar is touched.
                if (progress.IsDisposed)
                {
                    return;
                }

                progress.PerformStep();
                progress.DisplayText = $"Step {i} of 20";
            }
        }
    }

    /// <summary>
    /// The custom controls: a supplier's ABN checked against the register by the ABN badge,
    /// dashboard tiles, shapes and lines, and a notification popup.
    /// </summary>
    public class CustomPage : UserControl
    {
        private readonly ExtTextEdit _abn = new ExtTextEdit { Name = "abn", Location = new Point(110, 26), Width = 160 };
        private readonly AbnInformation _abnInformation = new AbnInformation { Location = new Point(276, 26) };
        private readonly CusBlinky _blinky = new CusBlinky();

        public CustomPage(Action<string> showStatus)
        {
            var group = new CusGroupControl { Location = new Point(10, 10), Size = new Size(340, 90), HasGradientBorder = true };
            group.Controls.Add(new Label { Text = "Supplier ABN", Location = new Point(20, 30), AutoSize = true });
            group.Controls.Add(_abn);
            group.Controls.Add(_abnInformation);
            // Once on the window, the badge looks the ABN up whenever the field is left; its
            // warnings go to the page's blinky.
            Load += (s, e) => _abnInformation.InjectAssociatedControl(_abn, abn => abn.Text, (abn, text, severity) => _blinky.SetMessage(abn, severity, text), abn => _blinky.Clear(abn));
            // The blinky draws on this page and blinks again only when the error differs.
            _blinky.ParentContainer = this;
            _blinky.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
            _blinky.ErrorIcon = Dot(Color.Firebrick);
            _blinky.WarningIcon = Dot(Color.Orange);
            _blinky.InformationIcon = Dot(Color.SteelBlue);

            var tiles = new TilePanel { Location = new Point(10, 110), Size = new Size(560, 90) };

            var popup = new Button { Name = "popup", Text = "What's new", Location = new Point(370, 30), AutoSize = true };
            popup.Click += (s, e) => ShowNotification();
            // The overlay lets the rounded shape beneath show through and takes the mouse itself.
            var overlay = new MouseOverlay { Location = new Point(300, 220), Size = new Size(140, 80) };
            // The click position is reported relative to the overlay.
            overlay.MouseClick += (s, e) => showStatus($"Overlay clicked at {e.Location}");
            // The overlay is added first, which puts it at the front of the z-order, above the
            // shapes.
            Controls.AddRange(new Control[]
            {
                overlay, group, popup, tiles,
                new CusLineControl { Location = new Point(10, 210), Width = 560 },
                new CusShapeControl { ShapeOption = ShapeOption.Line, Direction = ShapeDirection.Right, Location = new Point(10, 230), Size = new Size(120, 40) },
                new CusShapeControl { ShapeOption = ShapeOption.LShape, Direction = ShapeDirection.DownRight, LineWidth = 2, Location = new Point(150, 230), Size = new Size(60, 60) },
                new CusShapeControl { ShapeOption = ShapeOption.UShape, Direction = ShapeDirection.Up, LineWidth = 2, Location = new Point(230, 230), Size = new Size(60, 60) },
                new CusShapeControl { ShapeOption = ShapeOption.RoundedRectangle, Direction = ShapeDirection.Down, Location = new Point(310, 230), Size = new Size(120, 60) }
            });
            // Bound once on the page, whose binding context it takes.
            tiles.DataSource = new BindingList<Widget>
            {
                new TextWidget("Invoices", () => "12 invoices due"), new TextWidget("Owing", () => "$4,310 owing"), new TextWidget("Bank feed", () => throw new TimeoutException("Bank feed"))
            };
            foreach (TextWidget widget in tiles.DataSource)
            {
                // The failure is handled later, on the panel's thread through BeginInvoke, not
                // inside the widget's own raising of Failed.
                widget.Failed += failed => tiles.BeginInvoke((Action)(() => ShowError(tiles, failed)));
            }
        }

        /// <summary>
        /// A tile that failed to load makes way for an error tile that names it.
        /// </summary>
        private static void ShowError(TilePanel tiles, TextWidget failed)
        {
            // The failed tile is replaced at its own position so the other tiles keep their
            // places, and ResetBindings makes the panel show the changed list.
            tiles.DataSource[tiles.DataSource.IndexOf(failed)] = new ErrorTile { Description = failed.Description };
            tiles.DataSource.ResetBindings();
        }

        private void ShowNotification()
        {
            // Each click builds a new popup, and both of its button callbacks return true.
            var notification = new CusNotificationPopup("We've installed an update", "Read <LINK>what's new</LINK> in this version.",
                "Your company file will be upgraded when you next open it.", Dot(Color.Orange), "https://example.com/whats-new",
                "OK", () => true, "Remind me later", () => true, null, null, null) { Location = new Point(120, 60) };
            // Mono's table layout leaves the popup's spanned columns unsized, so the host sizes it.
            notification.AutoSize = false;
            notification.Size = new Size(430, 220);
            // The popup goes on the window, not the page, and is brought to the front so no other
            // control covers it.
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
                // Draws a 12-pixel circle, inset by one pixel, in a 14-pixel square with
                // antialiasing.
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

        public TextWidget(string description, Func<string> load)
        {
            Description = description;
            _load = load;
            Size = new Size(170, 70);
            // The skeleton is added first, so it lies over the text; both fill the tile, and the
            // skeleton hides the text while visible.
            Controls.AddRange(new Control[] { _skeleton, _text });
        }

        /// <summary>What the tile shows, for an error tile to name.</summary>
        public string Description { get; }

        /// <summary>Raised when the load fails, before the panel hears of it.</summary>
        public event Action<TextWidget> Failed;

        public override async Task Execute(CancellationToken cancellationToken = default)
        {
            _skeleton.Visible = true;
            try
            {
                // The load runs on a pool thread after a 1.5-second wait. The token stops it only
                // if cancelled before the task starts.
                _text.Text = await Task.Run(() => { Thread.Sleep(1500); return _load(); }, cancellationToken);
            }
            catch (Exception)
            {
                // Failed is raised before the exception is passed on, and the finally block hides
                // the skeleton whether or not the load worked.
                Failed?.Invoke(this);
                throw;
            }
            finally
            {
                _skeleton.Visible = false;
            }
        }
    }
}

namespace Huxley.UI.Controls.Example
{
    /// <summary>A department of the business; a department with a parent sits under it.</summary>
    public class Department
    {
        public int Id { get; set; }

        /// <summary>
        /// A null ParentId makes a top-level department.
        /// </summary>
        public int? ParentId { get; set; }

        public string Name { get; set; }

        public int Staff { get; set; }
    }

    /// <summary>
    /// The departments in a tree list, the chosen one kept on the page (a department with no staff
    /// can't be chosen), tools on a bar of the window, and a tip anchored to the notes.
    /// </summary>
    public class DepartmentsPage : UserControl
    {
        private readonly Label _chosen = new Label { Dock = DockStyle.Bottom, Height = 24 };
        private Department _current;

        public DepartmentsPage(Form window)
        {
            var departments = new List<Department>
            {
                new Department { Id = 1, Name = "Head office", Staff = 4 },
                new Department { Id = 2, ParentId = 1, Name = "Finance", Staff = 6 },
                new Department { Id = 3, ParentId = 2, Name = "Payroll", Staff = 2 },
                new Department { Id = 4, ParentId = 1, Name = "Sales", Staff = 11 },
                new Department { Id = 5, Name = "Warehouse (closed)" }
            };
            // The tree builds its levels from Id and ParentId: Payroll sits under Finance, which
            // sits under Head office. The warehouse has no parent and stays at the top level.
            var tree = new ExtTreeList { KeyFieldName = "Id", ParentFieldName = "ParentId", Dock = DockStyle.Left, Width = 360, DataSource = departments };
            tree.ExpandAll();
            // With DataSourceUpdateMode.Never, the binding only carries Current into the tree's
            // selection, following CurrentChanged; it never writes the tree's choice back.
            tree.DataBindings.Add(nameof(ExtTreeList.SelectedDataItem), this, nameof(Current), true, DataSourceUpdateMode.Never);
            var notes = new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = "Payroll runs on Thursdays; the recieve desk opens at nine." };
            Controls.AddRange(new Control[] { notes, tree, _chosen });
            AnchorTip.Register(notes, new AnchorTipContent("Notes", "Spelling is checked here: see the menu.", new AnchorTipLinkItem("menu", () => notes.SelectAll())));

            // The bar manager is given the window, so its bar belongs to the window rather than to
            // this page.
            var bars = new ExtBarManager { Form = window, HoverBorderRadius = 6, HoverBackgroundColor = Color.LightSteelBlue };
            var bar = new Bar(bars, "Departments");
            // The window passed in must also be an ISpellCheckerForm, or the cast in this click
            // handler fails.
            bar.AddItem(new BarButtonItem(bars, "Spelling")).Item.ItemClick += (s, e) => ((ISpellCheckerForm)window).CheckSpelling(notes);
            bar.AddItem(new ExtBarEditItem { Caption = "Find", EditValue = string.Empty });
            HuxleyBehaviorFactory.Instance.CreateBehaviorType(bars);
            // Current is set last, after the binding exists, so the tree starts on Head office.
            Current = departments[0];
        }

        public event EventHandler CurrentChanged;

        /// <summary>The chosen department; one without staff is refused.</summary>
        public Department Current
        {
            get => _current;
            set
            {
                // A refused department leaves the previous choice in place and raises no
                // CurrentChanged. The label explains the refusal, for example "Warehouse (closed)
                // has no staff to show.", and a null value clears the label.
                if (value == null || value.Staff == 0)
                {
                    _chosen.Text = value == null ? string.Empty : value.Name + " has no staff to show.";
                    return;
                }

                _current = value;
                _chosen.Text = "Chosen: " + value.Name + ", " + value.Staff + " staff";
                CurrentChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
