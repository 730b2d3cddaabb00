/*
 * Exercises the extended grid from end to end: binding and selection, check, drill-down and delete
 * columns, copying, find and filter panels, layout files, grouping, validation markers, cell
 * editors and skins. Grid builds each grid the way designer code does, hosts it on a GridWindow or
 * a LayoutWindow, then shows it and pumps messages. ClickAt, Press, Type and Command then feed the
 * grid raw window messages, while Gold, RedPixels and MessagePixels read its drawn pixels. Layout
 * tests share files under LayoutWindow.Root, so most of them first delete the files of the grid
 * names they use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>An invoice row of a grid; it raises {Property}Changed as Mono's bindings need.</summary>
    public class Invoice : IUICheckable, INotifyPropertyChanged
    {
        private string _customer;
        private decimal _amount;
        private bool _checked;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler CustomerChanged;

        public event EventHandler AmountChanged;

        public int Number { get; set; }

        public string Customer { get => _customer; set => Set(ref _customer, value, CustomerChanged); }

        public decimal Amount { get => _amount; set => Set(ref _amount, value, AmountChanged); }

        /// <summary>
        /// Checked passes no event of its own, so only PropertyChanged reports a change to it.
        /// </summary>
        public bool Checked { get => _checked; set => Set(ref _checked, value, null); }

        /// <summary>
        /// A read-only row is expected to be skipped by the check column, both by select-all and by
        /// a click on its own box.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Due is not among the default columns that Grid builds. Tests that need it add a column
        /// of their own.
        /// </summary>
        public DateTime Due { get; set; }

        /// <summary>
        /// Same order as in Record: the property's own event first, then PropertyChanged, raised on
        /// every set.
        /// </summary>
        private void Set<T>(ref T field, T value, EventHandler changed, [CallerMemberName] string name = null)
        {
            field = value;
            changed?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>An invoice that checks itself on a worker thread: a negative amount is an error, a large one a warning.</summary>
    public class CheckedInvoice : Invoice, IUIValidatableOnThread, IUIObjectInDefaultState
    {
        /// <summary>
        /// A row in its default state is expected to show no validation marker, even when its
        /// amount would give a finding.
        /// </summary>
        public bool IsObjectInDefaultState { get; set; }

        /// <summary>
        /// Whether the check is asked to run synchronously or not, the findings come from the same
        /// lazy iterator.
        /// </summary>
        public IEnumerable<IUIValidationResult> ValidationResults(List<string> fieldNames, bool synchronous)
        {
            return ValidationResultsNoThread(fieldNames);
        }

        /// <summary>
        /// The two checks cannot both hold, so an amount gives at most one finding. Below zero
        /// gives the error, above 1000 the warning, and anything from 0 to 1000 nothing. For
        /// example, -5 yields the error and 5000 the warning.
        /// </summary>
        public IEnumerable<IUIValidationResult> ValidationResultsNoThread(List<string> fieldNames)
        {
            if (Amount < 0)
            {
                yield return new Finding(this, Severity.Error, "The amount can't be negative");
            }

            if (Amount > 1000)
            {
                yield return new Finding(this, Severity.Warning, "That is a large amount");
            }
        }
    }

    /// <summary>A finding about an invoice's amount.</summary>
    public class Finding : IUIValidationResult
    {
        private readonly string _text;

        public Finding(object row, Severity severity, string text)
        {
            UIObject = row;
            Severity = severity;
            _text = text;
        }

        public Severity Severity { get; }

        /// <summary>
        /// Every finding is about Amount, the column on which the grid is expected to show the cell
        /// error.
        /// </summary>
        public string PropertyName => "Amount";

        public UIViewType ScreenInError { get; set; }

        public UIValidationCode PrimaryCode => (UIValidationCode)1;

        public int SecondaryCode => 0;

        public object UIObject { get; }

        /// <summary>
        /// The text is returned as it was given, whatever the profile, so assertions can match it
        /// word for word.
        /// </summary>
        public string GetLocalisedText(IUIProductProfile productProfile) => _text;
    }

    /// <summary>Money in a currency: it shows values in its culture's currency format.</summary>
    public class Money : IUIAmount, IUIAmountProjector, IFormattable
    {
        private readonly System.Globalization.CultureInfo _culture;
        private readonly decimal _value;

        public Money(string culture, decimal value)
        {
            // GetCultureInfo takes a culture name such as de-DE and throws for a name it does not
            // know.
            _culture = System.Globalization.CultureInfo.GetCultureInfo(culture);
            _value = value;
        }

        public System.Globalization.CultureInfo Culture => _culture;

        /// <summary>
        /// A projected amount keeps this money's culture and carries the new value.
        /// </summary>
        public IUIAmount GetProjectedAmount(decimal value) => new Money(_culture.Name, value);

        /// <summary>
        /// The formatProvider argument is ignored, and the value is always formatted in the money's
        /// own culture. So 1234.5 with c2 under de-DE comes out with a comma as the decimal
        /// separator and the euro sign, whatever culture the thread uses.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider) => _value.ToString(format, _culture);
    }

    /// <summary>A bill in a foreign currency with business rules: a short reference, a bounded amount.</summary>
    public class ForeignBill : Invoice
    {
        private decimal _total;

        /// <summary>
        /// The culture whose currency format the grid is expected to use when it shows Total.
        /// </summary>
        public Money Money { get; } = new Money("de-DE", 0m);

        /// <summary>
        /// Maps Total to the Money property, which carries the culture to format the amount in.
        /// </summary>
        [VALNEVIK.Huxley.UI.Framework.Attributes.MultiCurrencyAmountMapping(nameof(Money))]
        public decimal Total
        {
            get => _total;
            set
            {
                // Any value above one million is refused with a data exception and not stored. The
                // grid test posts two million and expects the old 1234.5 to be kept and a range
                // message on the cell.
                if (value > 1000000m)
                {
                    throw new VALNEVIK.Huxley.API.HuxleyDataException(VALNEVIK.Huxley.API.ExceptionCodes.NumericOutsideValidRange);
                }

                _total = value;
            }
        }

        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            // Limits Customer to five characters, which the in-place editor must take as its
            // MaxLength.
            yield return new Rule(typeof(ForeignBill), nameof(Customer), "StringMaxLength", "5");
        }
    }

    /// <summary>A credit note in a foreign currency: its total is never negative.</summary>
    public class CreditNote : Invoice
    {
        /// <summary>
        /// fr-FR money: the calculator must edit Total in this culture, where the decimal separator
        /// is a comma.
        /// </summary>
        public Money Money { get; } = new Money("fr-FR", 0m);

        [VALNEVIK.Huxley.UI.Framework.Attributes.MultiCurrencyAmountMapping(nameof(Money))]
        public decimal Total { get; set; } = 12m;

        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            // A minimum of 0 on Total. The calculator must refuse a leading minus sign but still
            // allow subtraction.
            yield return new Rule(typeof(CreditNote), nameof(Total), "DecimalMinValue", "0");
        }
    }

    /// <summary>Starts a grid of a list screen in an application whose settings switch layout persistence off.</summary>
    public class LayoutOffApplication : MarshalByRefObject
    {
        /// <summary>Moves a column of a fresh grid; true when its layout file was written.</summary>
        public bool MoveAndSave(string name)
        {
            // The file is deleted first so that one left from an earlier run cannot make the
            // result true.
            var file = LayoutWindow.File("2.0", name);
            System.IO.File.Delete(file);
            // The grid is built and run in whichever application domain this object lives in, so
            // that domain's configuration governs layout persistence.
            var view = GridTests.Grid(GridTests.Invoices(), v => v.Name = name, new LayoutWindow { Size = new Size(640, 400) });
            view.LoadCachedState();
            // Moving Amount to the front is the change that would be saved if persistence were on.
            view.Columns.ColumnByFieldName("Amount").VisibleIndex = 0;
            GridTests.Close(view);
            return System.IO.File.Exists(file);
        }
    }

    /// <summary>The host of a grid: a form that is the grid's view container and hears its refresh requests.</summary>
    internal class GridWindow : Form, IViewContainer
    {
        /// <summary>
        /// Keeps every refresh request the grid sends, so the copy test can check what Refresh List
        /// asked for.
        /// </summary>
        public readonly List<UINotificationArgs> Refreshes = new List<UINotificationArgs>();

        /// <summary>
        /// The container has no controller, so a grid on this window has no layout paths to reach.
        /// </summary>
        public IController Controller => null;

        public void SetBlinkyMessage(Control control, string message, Severity severity = Severity.Error)
        {
        }

        public void ClearBlinky(Control control)
        {
        }

        public void InvokeUIRefresh(UINotificationArgs args)
        {
            Refreshes.Add(args);
        }
    }

    /// <summary>
    /// A list screen whose controller's context keeps saved layouts under one folder for the run:
    /// the grid keeps the layout folders it first sees for the whole process.
    /// </summary>
    internal class LayoutWindow : Form, IViewContainer, IViewForm, IController, IUIContext, IUIValidationContext
    {
        /// <summary>
        /// All layout folders sit under one temporary folder shared by the whole test run. Tests
        /// build the file paths they check through File.
        /// </summary>
        public static readonly string Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "HuxleyGridLayouts");

        /// <summary>
        /// The window is its own controller, context and validation context, so a grid hosted on it
        /// reaches the layout folders through this one object.
        /// </summary>
        public IController Controller => this;

        /// <summary>
        /// A list screen. The layout files that the tests look for carry List in their names.
        /// </summary>
        public UIViewType UIViewType => UIViewType.List;

        public bool IsActiveForm => true;

        public IUIProductProfile ProductProfile => null;

        public IUIContext Context => this;

        public IUIValidationContext Validation => this;

        public ObjectValidationState ValidationStatus => ObjectValidationState.None;

        public IDisposable CreateValidationStatusScope(ObjectValidationState state) => null;

        /// <summary>
        /// Builds the path that the grid is expected to write: Root, then the folder, then
        /// Grid.List.{name}.{extension}. File("2.0", "LayoutAsked") gives
        /// Root/2.0/Grid.List.LayoutAsked.xml, and a folder of "2.0/Reset" nests one level deeper.
        /// </summary>
        public static string File(string folder, string name, string extension = "xml")
        {
            return System.IO.Path.Combine(Root, folder, "Grid.List." + name + "." + extension);
        }

        /// <summary>
        /// Current layouts live under 2.0, the designer's reset copies under 2.0/Reset, and layouts
        /// from the previous version under 1.0.
        /// </summary>
        public string GetSavedLayoutPath() => Folder("2.0");

        public string GetResetLayoutFilePath() => Folder(System.IO.Path.Combine("2.0", "Reset"));

        public string GetPreviousVersionSavedLayoutPath() => Folder("1.0");

        /// <summary>
        /// CreateDirectory makes the folder when it is missing and returns it when it already
        /// exists, so every call gives a full path that the grid can write into.
        /// </summary>
        private static string Folder(string name) => System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Root, name)).FullName;

        public void SetBlinkyMessage(Control control, string message, Severity severity = Severity.Error)
        {
        }

        public void ClearBlinky(Control control)
        {
        }

        public void InvokeUIRefresh(UINotificationArgs args)
        {
        }
    }

    public class GridTests
    {
        internal static BindingList<Invoice> Invoices()
        {
            // A fresh list on each call, so a test that changes rows affects no other test.
            // Numbers run 1 to 3 with amounts 120.5, 80 and 310, and only Bolt & Co contains "co"
            // while only Crane contains "ra".
            return new BindingList<Invoice>
            {
                new Invoice { Number = 1, Customer = "Acme", Amount = 120.5m, Due = new DateTime(2020, 1, 2) },
                new Invoice { Number = 2, Customer = "Bolt & Co", Amount = 80m, Due = new DateTime(2020, 2, 1) },
                new Invoice { Number = 3, Customer = "Crane", Amount = 310m, Due = new DateTime(2021, 6, 30) }
            };
        }

        /// <summary>An ExtGridControl with an ExtGridView over the list, set up as a designer would and shown.</summary>
        internal static ExtGridView Grid(object list, Action<ExtGridView> setUp = null, Form window = null)
        {
            // A GridWindow is used by default. Tests that need layout paths or menus pass a window
            // of their own.
            window = window ?? new GridWindow { Size = new Size(640, 400) };
            var grid = new ExtGridControl { Bounds = new Rectangle(10, 10, 600, 300) };
            var view = new ExtGridView();
            ((ISupportInitialize)grid).BeginInit();
            view.BeginInit();
            grid.MainView = view;
            // Three default columns in visible order, Number, Customer and Amount, each named
            // "col" plus its field.
            foreach (var field in new[] { "Number", "Customer", "Amount" })
            {
                var column = new ExtGridColumn { FieldName = field, Caption = field, Name = "col" + field };
                view.Columns.Add(column);
                // Visible is set only after Add, once the column belongs to the view.
                column.Visible = true;
            }

            setUp?.Invoke(view);
            view.EndInit();
            ((ISupportInitialize)grid).EndInit();
            // Data is bound only after initialisation has finished.
            grid.DataSource = list;
            window.Controls.Add(grid);
            // Showing the window and pumping once create the handles and lay the grid out, which
            // the cell-bounds and hit-test helpers depend on.
            window.Show();
            Application.DoEvents();
            return view;
        }

        /// <summary>
        /// Window message numbers used to simulate mouse and keyboard input.
        /// </summary>
        private const int WmLButtonDown = 0x0201;
        private const int WmLButtonUp = 0x0202;
        private const int WmLButtonDblClk = 0x0203;
        private const int WmKeyDown = 0x0100;
        private const int WmKeyUp = 0x0101;
        private const int WmChar = 0x0102;
        /// <summary>
        /// ProcessCmdKey is protected, so Command reaches it through reflection. Invoking the base
        /// method on a control runs that control's override.
        /// </summary>
        private static readonly System.Reflection.MethodInfo ProcessCmdKey = typeof(Control).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>
        /// Reads a cell's drawn rectangle from the view's current layout, so the grid must have
        /// been laid out first. First throws if no column has the field name.
        /// </summary>
        private static Rectangle CellBounds(ExtGridView view, int rowHandle, string field)
        {
            var info = (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo();
            return info.GetGridCellInfo(rowHandle, view.Columns.First(c => c.FieldName == field)).Bounds;
        }

        /// <summary>Clicks (or double-clicks) a point of the grid: the pointer goes there and the button messages follow.</summary>
        private static void ClickAt(Control grid, Point point, bool doubleClick = false)
        {
            // The real pointer is moved too, for any code that asks where the mouse is instead of
            // reading the message.
            Cursor.Position = grid.PointToScreen(point);
            // Packs the point into the message's lParam with y in the high word and x in the low
            // word. For example, (30, 5) gives 5 × 65536 + 30 = 327710.
            var position = (point.Y << 16) | (point.X & 0xFFFF);
            // A wParam of 1 marks the left button as down, and each release carries 0.
            UserInput.Send(grid, WmLButtonDown, 1, position);
            UserInput.Send(grid, WmLButtonUp, 0, position);
            // A double-click follows a full click with the double-click message and a second
            // release, in the order the platform sends them.
            if (doubleClick)
            {
                UserInput.Send(grid, WmLButtonDblClk, 1, position);
                UserInput.Send(grid, WmLButtonUp, 0, position);
            }

            // Pumps once so that work posted by the click runs before the caller asserts.
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the centre of a cell. For example, a cell at (100, 40) that is 80 wide and 20
        /// high is hit at (140, 50).
        /// </summary>
        private static void ClickCell(ExtGridView view, int rowHandle, string field, bool doubleClick = false)
        {
            var bounds = CellBounds(view, rowHandle, field);
            ClickAt(view.GridControl, new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2), doubleClick);
        }

        /// <summary>
        /// A key as the keyboard gives it: first to the command keys of the control and its parents,
        /// then to the control, with its character when it types one. A key that closes the control
        /// (an in-place editor) ends there.
        /// </summary>
        private static void Press(Control control, Keys key, char? character = null)
        {
            // The key-down goes to PreProcessMessage first, where command keys and parent handlers
            // may take it. Only a key left unhandled reaches the control as a real message.
            var message = Message.Create(control.Handle, WmKeyDown, (IntPtr)(int)key, IntPtr.Zero);
            if (!control.PreProcessMessage(ref message))
            {
                UserInput.Send(control, WmKeyDown, (int)key);
            }

            // WM_CHAR is sent only when a character is given, so keys such as Down or Enter type
            // no text.
            if (character.HasValue)
            {
                UserInput.Send(control, WmChar, character.Value);
            }

            if (!control.IsDisposed)
            {
                UserInput.Send(control, WmKeyUp, (int)key);
            }

            // Pumps so that work the key posted, such as closing an editor, has run before the
            // caller goes on.
            Application.DoEvents();
        }

        /// <summary>Types capitals, digits and minus signs key by key.</summary>
        private static void Type(Control control, string text)
        {
            // Keys values for capitals and digits equal their character codes, so 'C' (67) becomes
            // Keys.C and '2' (50) becomes Keys.D2. A '-' is sent as the numeric pad's Subtract
            // key, with '-' as its character.
            foreach (var c in text)
            {
                Press(control, c == '-' ? Keys.Subtract : (Keys)c, c);
            }
        }

        /// <summary>A key with modifiers, handed to the control's command keys as the keyboard would.</summary>
        private static bool Command(Control control, Keys keyData)
        {
            // The message carries only the key code, while keyData keeps the modifiers.
            // Control+Shift+F puts F in wParam and the whole combination in keyData.
            var message = Message.Create(control.Handle, WmKeyDown, (IntPtr)(int)(keyData & Keys.KeyCode), IntPtr.Zero);
            // The message is passed boxed as the ref argument. The returned flag says whether the
            // control, or a parent it passes the key to, handled the key.
            return (bool)ProcessCmdKey.Invoke(control, new object[] { message, keyData });
        }

        internal static void Close(ExtGridView view)
        {
            // Closing the form ends the grid. A grid that is on no form is left as it is.
            view.GridControl.FindForm()?.Close();
        }

        [Fact]
        public void Grid_shows_the_list_and_gives_and_takes_the_selected_item()
        {
            var list = Invoices();
            // Multi-select lets a second row be selected without dropping the first.
            var view = Grid(list, v => v.OptionsSelection.MultiSelect = true);
            var grid = (ExtGridControl)view.GridControl;
            var bound = new Holder();
            // SelectedItem is bound to the holder's Item with OnPropertyChanged, so a new
            // selection is written to the holder at once.
            grid.DataBindings.Add(nameof(grid.SelectedItem), bound, nameof(Holder.Item), false, DataSourceUpdateMode.OnPropertyChanged);

            Assert.Equal(3, view.RowCount);
            // Row 1 is the second item in the bound order.
            Assert.Equal("Bolt & Co", view.GetRowCellDisplayText(1, view.Columns.ColumnByFieldName("Customer")));
            // Selecting Crane must show through both the getter and the bound holder.
            grid.SetSelectedItem(list[2]);
            Assert.Same(list[2], grid.GetSelectedItem<Invoice>());
            Assert.Same(list[2], bound.Item);
            // With row 0 added, the selected items come back in row order: Acme, then Crane.
            view.SelectRow(0);
            Assert.Equal(new[] { list[0], list[2] }, grid.GetSelectedItems<Invoice>());

            // A reordered list holding the same objects. The selection must follow Crane to its
            // new position rather than stay on the old row.
            var reloaded = new BindingList<Invoice>(new[] { list[1], list[2], list[0] });
            grid.RefreshDataSource(reloaded);
            Assert.Same(list[2], grid.GetSelectedItem<Invoice>());

            // Filtering for "co" leaves only Bolt & Co. An empty filter brings back every row in
            // the reloaded order.
            grid.ApplyFilterText("co");
            Assert.Equal(new[] { list[1] }, grid.GetFilteredDataSource<Invoice>());
            grid.ApplyFilterText("");
            Assert.Equal(reloaded, grid.GetFilteredDataSource<Invoice>());
            Close(view);
        }

        [Fact]
        public void Check_column_header_menu_and_edit_menu_tick_every_editable_row()
        {
            var list = Invoices();
            // Bolt & Co is read-only, so neither select-all nor a click on its own box may tick
            // it.
            list[1].ReadOnly = true;
            // The window gets a context menu strip and an Edit menu whose Select All item the grid
            // is expected to take over. The item is looked up later by its Available state and
            // text.
            var window = new GridWindow { Size = new Size(640, 400), ContextMenuStrip = new Standard.StaContextMenuStrip() };
            var edit = new ToolStripMenuItem("Edit") { Name = "editMenuStrip" };
            edit.DropDownItems.Add(new ToolStripMenuItem("Select All") { Name = "selectDropItem" });
            window.MainMenuStrip = new MenuStrip();
            window.MainMenuStrip.Items.Add(edit);
            window.Controls.Add(window.MainMenuStrip);
            var changes = new List<CheckedChangedArgs>();
            var view = Grid(list, v =>
            {
                // The check column and its handler are set during initialisation, before any data
                // arrives.
                v.HasCheckableColumn = true;
                v.CheckColumnCheckedChanged += (s, e) => changes.Add(e);
            }, window);

            // The column header band. The click lands inside the check column's header, at the
            // band's mid-height, which is where the select-all box is drawn.
            var header = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ViewRects.ColumnPanel;
            ClickAt(view.GridControl, new Point(CellBounds(view, 0, "CheckMarkSelection").Left + 11, header.Top + header.Height / 2));
            // Select-all ticks rows 0 and 2 and skips read-only row 1, and the last event reports
            // all rows checked.
            Assert.Equal(new[] { true, false, true }, list.Select(i => i.Checked));
            Assert.Equal(new[] { list[0], list[2] }, view.GetCheckedRows<Invoice>());
            Assert.True(changes.Last().IsAllRows && changes.Last().IsChecked);

            var menu = view.GridControl.ContextMenuStrip;
            // The grid's context menu offers Deselect All, which clears every tick.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Deselect All").PerformClick();
            Assert.Empty(view.GetCheckedRows<Invoice>());

            // Ctrl+A on the window must be handled and tick the editable rows again. The Edit
            // menu's first available item must then read Deselect All.
            Assert.True(Command(window, Keys.Control | Keys.A));
            Assert.Equal(new[] { true, false, true }, list.Select(i => i.Checked));
            Assert.Equal("Deselect All", edit.DropDownItems.Cast<ToolStripItem>().First(i => i.Available).Text);

            // A click on a single box unticks Crane and names its row in the event, while a click
            // on the read-only row's box leaves that row unticked.
            ClickCell(view, 2, "CheckMarkSelection");
            Assert.False(list[2].Checked);
            Assert.Same(list[2], changes.Last().Row);
            ClickCell(view, 1, "CheckMarkSelection");
            Assert.False(list[1].Checked);
            window.Close();
        }

        [Fact]
        public void Checked_rows_are_only_asked_of_a_grid_with_a_check_column()
        {
            var view = Grid(Invoices());

            // Without a check column, GetCheckedRows must refuse with exactly this message.
            var error = Assert.Throws<InvalidOperationException>(() => view.GetCheckedRows<Invoice>());
            Assert.Equal("Grid does not have a checkable column", error.Message);
            Close(view);
        }

        [Fact]
        public void Drill_down_and_delete_columns_raise_their_events_with_the_row_unless_hidden()
        {
            var list = Invoices();
            var drilled = new List<object>();
            var deleted = new List<object>();
            var view = Grid(list, v =>
            {
                // Drill-down and delete columns are both added. Enter is made to drill down
                // instead of moving down, and editing is off so that clicks drill rather than open
                // editors.
                v.HasDrilldownColumn = true;
                v.HasDeleteColumn = true;
                v.DeleteColumnIndex = -1;
                v.InvokeDrillDownOnEnterKeyUp = true;
                ((ExtGridControl)v.GridControl).EnterKeyWorksLikeDownArrow = false;
                v.OptionsBehavior.Editable = false;
                v.DrillDownClicked += (s, e) => drilled.Add(e.Row);
                v.DeleteClicked += (s, e) => deleted.Add(e.Row);
                // Drill state per row: Crane hidden, Bolt & Co disabled and Acme enabled. Delete
                // state: Acme hidden, the others enabled.
                v.DrillDownState += (s, e) => e.DrillDownState = e.Row == list[2] ? DrillDownState.Hidden : e.Row == list[1] ? DrillDownState.Disabled : DrillDownState.Enabled;
                v.DeleteState += (s, e) => e.DrillDownState = e.Row == list[0] ? DeleteState.Hidden : DeleteState.Enabled;
            });

            // The expected drills are the click on Acme, the double-click on Bolt & Co's Customer
            // cell and Enter on Acme. The click on Crane's hidden button adds nothing, and a
            // disabled button still lets a double-click on the row drill.
            ClickCell(view, 0, ExtGridView.DrillDownColumnName);
            ClickCell(view, 1, "Customer", doubleClick: true);
            ClickCell(view, 2, ExtGridView.DrillDownColumnName);
            view.FocusedRowHandle = 0;
            Press(view.GridControl, Keys.Enter);
            Assert.Equal(new object[] { list[0], list[1], list[0] }, drilled);

            // Delete clicks: Bolt & Co's counts, Acme's hidden button does not, and Space on
            // Crane's focused delete cell counts.
            ClickCell(view, 1, ExtGridView.DeleteColumnName);
            ClickCell(view, 0, ExtGridView.DeleteColumnName);
            view.FocusedColumn = view.Columns.ColumnByName(ExtGridView.DeleteColumnName);
            view.FocusedRowHandle = 2;
            Press(view.GridControl, Keys.Space);
            Assert.Equal(new object[] { list[1], list[2] }, deleted);

            // A hidden button's cell holds the shared EmptyBitmap. So Crane's drill cell and
            // Acme's delete cell are empty, while Acme's drill cell has a real image.
            var drill = view.Columns.ColumnByName(ExtGridView.DrillDownColumnName);
            Assert.Same(ExtGridView.EmptyBitmap, view.GetRowCellValue(2, drill));
            Assert.NotSame(ExtGridView.EmptyBitmap, view.GetRowCellValue(0, drill));
            Assert.Same(ExtGridView.EmptyBitmap, view.GetRowCellValue(0, view.Columns.ColumnByName(ExtGridView.DeleteColumnName)));
            Close(view);
        }

        [Fact]
        public void The_filter_panel_close_box_clears_the_filter_and_drills_down_into_no_row_it_brings_under_the_mouse()
        {
            var drilled = new List<object>();
            var view = Grid(Invoices(), v =>
            {
                v.HasDrilldownColumn = true;
                v.OptionsBehavior.Editable = false;
                v.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
                // AutoResizeBasedOnRows lets the grid grow with its rows, which is how clearing
                // the filter brings the drill-down column under the pointer.
                v.AutoResizeBasedOnRows = true;
                v.DrillDownClicked += (s, e) => drilled.Add(e.Row);
            });
            // Leaves one row: Acme.
            view.ActiveFilterString = "[Customer] = 'Acme'";
            Application.DoEvents();
            var grid = view.GridControl;
            // Scans the first 20 columns of pixels from top to bottom, where i / height is x and i
            // % height is y, and stops at the first point over the filter panel's close button.
            // With a height of 300, i = 301 is (1, 1).
            var closeBox = Enumerable.Range(0, grid.Height * 20).Select(i => new Point(i / grid.Height, i % grid.Height))
                .First(p => view.CalcHitInfo(p).HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.FilterPanelCloseButton);

            // After the click all three rows are back and the same point now lies on the
            // drill-down column. The click that cleared the filter must still drill into nothing.
            ClickAt(grid, closeBox);
            Assert.Equal(3, view.RowCount);
            Assert.Equal(ExtGridView.DrillDownColumnName, view.CalcHitInfo(closeBox).Column?.FieldName);
            Assert.Empty(drilled);
            Close(view);
        }

        [Fact]
        public void Copy_puts_captions_and_rows_without_the_drill_down_column_and_keeps_grouping_and_selection()
        {
            var list = Invoices();
            var window = new GridWindow { Size = new Size(640, 400) };
            var view = Grid(list, v =>
            {
                v.HasDrilldownColumn = true;
                v.ShowCopyToClipboardInContext = true;
                v.OptionsSelection.MultiSelect = true;
                v.OptionsBehavior.Editable = false;
            }, window);
            // Groups by Customer and expands every group. acme is the row handle of list item 0
            // once grouped.
            view.Columns.ColumnByFieldName("Customer").GroupIndex = 0;
            view.ExpandAllGroups();
            var acme = view.GetRowHandle(0);
            view.FocusedRowHandle = acme;

            var menu = view.GridControl.ContextMenuStrip;
            // The menu's copy takes every row, ungrouped and in list order, with the captions as a
            // tab-separated header and no drill-down column. Afterwards the grouping and the
            // single selected row must be as they were.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Copy to Clipboard...").PerformClick();
            var nl = Environment.NewLine;
            Assert.Equal("Number\tCustomer\tAmount" + nl + "1\tAcme\t120.5" + nl + "2\tBolt & Co\t80" + nl + "3\tCrane\t310" + nl, Clipboard.GetText());
            Assert.Equal(new[] { "Customer" }, view.GroupedColumns.Select(c => c.FieldName));
            Assert.Equal(new[] { acme }, view.GetSelectedRows());

            view.ClearGrouping();
            view.SelectRow(2);
            // CopyGrid, with the drill-down column excluded, copies only the selected rows, Acme
            // and Crane.
            view.ClipboardManager.CopyGrid(new[] { (ExtGridColumn)view.DrillDownColumn });
            Assert.Equal("Number\tCustomer\tAmount" + nl + "1\tAcme\t120.5" + nl + "3\tCrane\t310" + nl, Clipboard.GetText());

            // Refresh List must send one request to the window, for Invoice rows on a list screen,
            // with Refresh as the action.
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Refresh List").PerformClick();
            Assert.Equal(typeof(Invoice), window.Refreshes.Single().ObjectType);
            Assert.Equal(UIViewType.List, window.Refreshes.Single().ViewType);
            Assert.Equal(UIActionTaken.Refresh, window.Refreshes.Single().ActionTaken);
            window.Close();
        }

        [Fact]
        public void Find_panel_searches_and_keys_move_through_the_grid_and_out_of_it()
        {
            var list = Invoices();
            var view = Grid(list, v =>
            {
                v.OptionsFind.AlwaysVisible = true;
                v.ShowFindPanelClearAsIcon = true;
                v.OptionsBehavior.Editable = false;
            });
            var grid = (ExtGridControl)view.GridControl;
            // EnhancedAccessibility lets arrow keys at the grid's edges ask to tab out of it. Each
            // request is recorded and marked handled, so focus stays in the grid.
            grid.EnhancedAccessibility = true;
            var tabs = new List<ExtGridControl.GridControlRelativeTabDirection>();
            grid.TabAvailable += e =>
            {
                tabs.Add(e.Direction);
                e.Handled = true;
            };
            Application.DoEvents();

            var find = view.FindPanel;
            Assert.True(find.Visible);
            // The find panel's caption item is private, so it is read by reflection through the
            // lciFind property.
            var caption = (DevExpress.XtraLayout.LayoutControlItem)typeof(DevExpress.XtraGrid.Controls.FindControl)
                .GetProperty("lciFind", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(find);
            Assert.Equal("Search:", caption.Text);
            Assert.True(caption.TextVisible);
            // The find box may grow to at most 300 pixels, and the clear button is a 20×20 icon.
            Assert.Equal(300, find.FindEdit.MaximumSize.Width);
            Assert.Equal(new Size(20, 20), find.ClearButtonSize);

            // Ctrl+Shift+F must be taken by the grid and move focus into the find box.
            Assert.True(Command(grid, Keys.Control | Keys.Shift | Keys.F));
            Assert.True(find.FindEdit.ContainsFocus);
            // Typing filters after the find delay (Enter here is the grid's Enter-as-Down).
            find.FindEdit.Text = "cr";
            // Waits up to two seconds for the delayed search to leave only Crane.
            Screen.PumpUntil(() => view.RowCount == 1, 2000);
            Assert.Equal(new[] { list[2] }, grid.GetFilteredDataSource<Invoice>());
            // The clear icon is found by its control name inside the panel, and clicking it brings
            // all rows back.
            var clear = find.Controls.Find("_btnClearSearch", true).Single();
            UserInput.Click(clear);
            Assert.Equal(3, view.RowCount);
            // Ctrl+Shift+G is no command of the grid, so it must go unhandled.
            Assert.False(Command(grid, Keys.Control | Keys.Shift | Keys.G));

            // Enter is taken as Down: the next row is focused, and the refresh follows.
            grid.Focus();
            view.FocusedRowHandle = 0;
            var refreshed = 0;
            // Counts refresh events, and exactly one must follow the single Enter.
            grid.EnterKeyWorksLikeDownArrowRefresh += (s, e) => refreshed++;
            Assert.True(Command(grid, Keys.Enter));
            Assert.Equal(1, refreshed);
            Assert.Equal(1, view.FocusedRowHandle);

            // Down from row 1 reaches row 2, the last row. Down there asks to tab forward, and Up
            // from row 0 asks to tab backward, which gives the two recorded directions in that
            // order.
            view.FocusedRowHandle = 1;
            Press(grid, Keys.Down);
            Assert.Equal(2, view.FocusedRowHandle);
            Press(grid, Keys.Down);
            view.FocusedRowHandle = 0;
            Press(grid, Keys.Up);
            Assert.Equal("Forward Backward", string.Join(" ", tabs));
            Close(view);
        }

        /// <summary>Pixels of the colour the empty-grid message is written in, below the column headers.</summary>
        private static int MessagePixels(ExtGridView view)
        {
            // Scans the middle third of the grid's height across its full width and counts pixels
            // that exactly match ControlDark. Zero means no message was drawn there. For a grid
            // 300 high, rows 100 to 199 are read.
            var grid = view.GridControl;
            using (var bitmap = Screen.Draw(grid))
            {
                var count = 0;
                for (var y = grid.Height / 3; y < grid.Height * 2 / 3; y++)
                {
                    for (var x = 0; x < grid.Width; x++)
                    {
                        count += bitmap.GetPixel(x, y).ToArgb() == SystemColors.ControlDark.ToArgb() ? 1 : 0;
                    }
                }

                return count;
            }
        }

        [Fact]
        public void Look_empty_and_loading_text_alternate_rows_row_count_and_filter_panel_label()
        {
            // Starts empty so that the no-records message shows.
            var list = new BindingList<Invoice>();
            var footers = new List<string>();
            var labels = new List<string>();
            var rowColours = new Dictionary<int, Color>();
            var view = Grid(list, v =>
            {
                v.OptionsBehavior.Editable = false;
                v.OptionsView.ShowFooter = true;
                v.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.ShowAlways;
                // The footer counts Number values with "{0} Items", and CustomiseRowCountText must
                // turn a count of one into "1 Item".
                v.Columns[0].SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;
                v.Columns[0].SummaryItem.DisplayFormat = "{0} Items";
                v.CustomiseRowCountText = true;
                v.CustomiseEditFilterButtonLabel = true;
                v.SetCustomAlternateRowHighlighting();
            });
            // Each drawn footer cell and filter-panel label is logged, so the last entry comes
            // from the latest paint.
            view.CustomDrawFooterCell += (s, e) => footers.Add(e.Info.DisplayText);
            view.CustomDrawFilterPanel += (s, e) => labels.Add(((DevExpress.XtraGrid.Drawing.GridFilterPanelInfoArgs)e.Info).CustomizeText);
            // Keeps the last background colour given to each row handle.
            view.RowStyle += (s, e) => rowColours[e.RowHandle] = e.Appearance.BackColor;

            // The no-records and loading messages must both draw, with different amounts of text
            // in the message colour, so their pixel counts differ.
            var noRecords = MessagePixels(view);
            view.StartLoadingData();
            var loading = MessagePixels(view);
            Assert.True(noRecords > 0 && loading > 0 && loading != noRecords);
            view.LoadingDataComplete();
            Assert.Equal("0 Items", footers.Last());
            // With editing on and a custom message set, nothing is drawn until
            // ShowNoDataMessageWhenEditable allows it.
            view.OptionsBehavior.Editable = true;
            view.EmptyOrNullResultsMessage = "Nothing to show";
            Assert.Equal(0, MessagePixels(view));
            view.ShowNoDataMessageWhenEditable = true;
            Assert.True(MessagePixels(view) > 0);
            // The filter panel's edit button must be labelled Edit.
            Assert.Equal("Edit", labels.Last());

            // MessagePixels is called here only to make the grid paint, so that the footer is
            // redrawn as "1 Item".
            list.Add(new Invoice { Number = 1, Customer = "Acme" });
            MessagePixels(view);
            Assert.Equal("1 Item", footers.Last());
            list.Add(new Invoice { Number = 2, Customer = "Bolt" });
            list.Add(new Invoice { Number = 3, Customer = "Crane" });
            // With three rows the message is gone and the footer reads "3 Items".
            Assert.Equal(0, MessagePixels(view));
            Assert.Equal("3 Items", footers.Last());
            // Row 0 and row 1 must take the skin's even-row and odd-row colours, and those colours
            // must differ.
            var skin = DevExpress.Skins.GridSkins.GetSkin(view.LookAndFeel);
            Assert.Equal(skin[DevExpress.Skins.GridSkins.SkinGridEvenRow].Color.BackColor, rowColours[0]);
            Assert.Equal(skin[DevExpress.Skins.GridSkins.SkinGridOddRow].Color.BackColor, rowColours[1]);
            Assert.NotEqual(rowColours[0], rowColours[1]);
            Close(view);
        }

        [Fact]
        public void Look_up_editors_draw_their_border_and_search_every_ordered_column()
        {
            var list = Invoices();
            var window = new GridWindow { Size = new Size(640, 400) };
            // The editor is created from its repository item, the way a grid cell would create it.
            var lookUp = (ExtGridLookUpEdit)new ExtRepositoryItemGridLookUpEdit().CreateEditor();
            lookUp.Bounds = new Rectangle(10, 10, 200, 24);
            // A 2-pixel red border, so the left edge at mid-height must be red.
            lookUp.Border = new Custom.Border.Border(2, Color.Red);
            var search = new ExtSearchLookupEdit { Bounds = new Rectangle(10, 50, 200, 24) };
            search.Properties.DataSource = list;
            // Each column is added as field and caption, and they show in the order added: Amount
            // as Total, then Customer as Client.
            search.AddOrderedVisibleColumn("Amount", "Total");
            search.AddOrderedVisibleColumn("Customer", "Client");
            window.Controls.Add(lookUp);
            window.Controls.Add(search);
            window.Show();
            Application.DoEvents();

            using (var bitmap = Screen.Draw(lookUp))
            {
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(0, lookUp.Height / 2).ToArgb());
            }

            search.ShowPopup();
            var view = search.Properties.View;
            Assert.Equal(new[] { "Total", "Client" }, view.VisibleColumns.Select(c => c.Caption));
            var popup = search.GetPopupEditForm().Controls.OfType<DevExpress.XtraGrid.Editors.SearchEditLookUpPopup>().Single();
            // "2" is in Acme's amount (120.5) and in Bolt's number, which is not shown.
            Type(popup.FindTextBox.MaskBox, "2");
            Assert.Equal(new[] { list[0] }, Enumerable.Range(0, view.RowCount).Select(view.GetRow));
            popup.FindTextBox.SelectAll();
            // The search ignores case, so "CO" finds only Bolt & Co in Customer.
            Type(popup.FindTextBox.MaskBox, "CO");
            Assert.Equal(new[] { list[1] }, Enumerable.Range(0, view.RowCount).Select(view.GetRow));
            search.ClosePopup();
            window.Close();
        }

        [Fact]
        public void Grid_fits_its_height_to_its_rows_within_its_parent()
        {
            var list = Invoices();
            var window = new GridWindow { Size = new Size(640, 600) };
            // The grid's panel sits below a bar, so its foot is in its own coordinates, not the window's.
            var panel = new Panel { Dock = DockStyle.Fill };
            window.Controls.Add(panel);
            window.Controls.Add(new Panel { Dock = DockStyle.Top, Height = 60 });
            // The grid is built on the window and then moved into the panel that sits below the
            // bar.
            var view = Grid(list, null, window);
            var grid = view.GridControl;
            panel.Controls.Add(grid);
            var info = (DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo();

            // With three rows the grid must shrink below its 300-pixel height, draw no empty rows
            // and keep the last row visible.
            view.AutoResizeBasedOnRows = true;
            Application.DoEvents();
            Assert.True(grid.Height < 300);
            Assert.Equal(0, info.ViewRects.EmptyRows.Height);
            Assert.Equal(RowVisibleState.Visible, view.IsRowVisible(2));

            // The expected cap is the panel's client height, less a 15-pixel margin, less the
            // grid's top within the panel.
            var limit = panel.ClientSize.Height - 15 - grid.Top;
            // Adding rows 4 to 39 gives 39 rows in all, more than fit, so the height must stop at
            // the cap.
            for (var number = 4; number < 40; number++)
            {
                list.Add(new Invoice { Number = number, Customer = "C" + number });
            }

            Assert.Equal(limit, grid.Height);
            // Clearing the list must not shrink the grid back.
            list.Clear();
            Assert.Equal(limit, grid.Height);
            Close(view);
        }

        [Fact]
        public void Automation_clicks_reach_the_cells_they_name()
        {
            var list = Invoices();
            var drilled = new List<object>();
            var menus = new List<int>();
            var view = Grid(list, v =>
            {
                v.HasDrilldownColumn = true;
                v.OptionsBehavior.Editable = false;
                v.DrillDownClicked += (s, e) => drilled.Add(e.Row);
            });
            // Context menus are recorded by row and suppressed, so that none stays open.
            view.PopupMenuShowing += (s, e) =>
            {
                menus.Add(e.HitInfo.RowHandle);
                e.Allow = false;
            };
            var grid = (ExtGridControl)view.GridControl;

            // A click named by row handle and field name must focus that exact cell.
            grid.InvokeClickCellAt(1, "Customer");
            Assert.Equal(1, view.FocusedRowHandle);
            Assert.Equal("Customer", view.FocusedColumn.FieldName);
            // The XY form names the column by its visible index written as text, and must focus
            // Amount on row 2.
            grid.InvokeClickCellXYAt(2, view.Columns.ColumnByFieldName("Amount").VisibleIndex.ToString(), 2, 2);
            Assert.Equal(2, view.FocusedRowHandle);
            Assert.Equal("Amount", view.FocusedColumn.FieldName);
            // With editing off, a double-click on a plain cell drills down on its row.
            grid.InvokeDblClickCellAt(0, "Number");
            Assert.Equal(new[] { list[0] }, drilled);
            // The two right clicks raise the popup event for rows 2 and then 1.
            grid.InvokeClickCellRAt(2, "Customer");
            grid.InvokeClickCellRXYAt(1, "Customer", 2, 2);
            Assert.Equal(new[] { 2, 1 }, menus);
            Close(view);
        }

        /// <summary>A grid of a list screen, named so its layout files are its own, after a fresh start.</summary>
        private static ExtGridView LayoutGrid(string name, Action<ExtGridView> setUp = null)
        {
            // Each grid is named so that its layout files are its own. LayoutGrid runs on a
            // LayoutWindow so that the grid can reach the layout folders.
            var view = Grid(Invoices(), v =>
            {
                v.Name = name;
                v.OptionsBehavior.Editable = false;
                setUp?.Invoke(v);
            }, new LayoutWindow { Size = new Size(640, 400) });
            // Called once the grid is shown. Afterwards the tests expect the designer's reset
            // layout to be on disk and any saved layout to be applied.
            view.LoadCachedState();
            return view;
        }

        private static IEnumerable<string> Order(ExtGridView view)
        {
            // Field names of the visible columns, in display order.
            return view.VisibleColumns.Select(c => c.FieldName);
        }

        /// <summary>Right-clicks the header of a column and gives the menu the grid would show.</summary>
        private static DevExpress.XtraGrid.Menu.GridViewMenu ColumnMenu(ExtGridView view, string field)
        {
            // Captures the menu from PopupMenuShowing and cancels the showing, so nothing opens on
            // screen. The result stays null if no menu is raised.
            DevExpress.XtraGrid.Menu.GridViewMenu menu = null;
            DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler take = (s, e) =>
            {
                menu = e.Menu;
                e.Allow = false;
            };
            view.PopupMenuShowing += take;
            var header = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)view.GetViewInfo()).ViewRects.ColumnPanel;
            var cell = CellBounds(view, 0, field);
            var point = new Point(cell.Left + cell.Width / 2, header.Top + header.Height / 2);
            // Packs the middle of the column's header as in ClickAt, and the right button's down
            // and up messages follow.
            var position = (point.Y << 16) | point.X;
            UserInput.Send(view.GridControl, 0x0204, 2, position);
            UserInput.Send(view.GridControl, 0x0205, 0, position);
            // The handler is removed so that later menus show normally.
            view.PopupMenuShowing -= take;
            return menu;
        }

        [Fact]
        public void Column_layout_is_saved_per_screen_restored_and_reset()
        {
            const string name = "LayoutInvoices";
            // Clears the saved layout, the reset copy and the donotcopy file left by earlier runs.
            foreach (var file in new[] { LayoutWindow.File("2.0", name), LayoutWindow.File("2.0/Reset", name), LayoutWindow.File("2.0", name, "donotcopy") })
            {
                System.IO.File.Delete(file);
            }

            var view = LayoutGrid(name);
            // Opening the grid writes the designer's layout to the reset folder, and with nothing
            // changed Reset Layout is disabled.
            Assert.True(System.IO.File.Exists(LayoutWindow.File("2.0/Reset", name)));
            Assert.False(ColumnMenu(view, "Number").Items["Reset Layout"].Enabled);

            // Moving Amount to the front saves the layout at once, so a second grid of the same
            // name opens in that order.
            view.Columns.ColumnByFieldName("Amount").VisibleIndex = 0;
            Assert.True(System.IO.File.Exists(LayoutWindow.File("2.0", name)));
            var again = LayoutGrid(name);
            Assert.Equal(new[] { "Amount", "Number", "Customer" }, Order(again));

            var resets = 0;
            // resets++ == 0 is true only on the first call, so the first reset is cancelled and
            // the second goes through.
            view.OnResetLayout += e => e.Cancel = resets++ == 0;
            var reset = ColumnMenu(view, "Number").Items["Reset Layout"];
            Assert.True(reset.Enabled);
            UserInput.Choose(reset);
            Assert.Equal(new[] { "Amount", "Number", "Customer" }, Order(view));
            // The real reset restores the designer's order, deletes the saved file and leaves a
            // donotcopy file behind.
            UserInput.Choose(reset);
            Assert.Equal(new[] { "Number", "Customer", "Amount" }, Order(view));
            Assert.False(System.IO.File.Exists(LayoutWindow.File("2.0", name)));
            Assert.True(System.IO.File.Exists(LayoutWindow.File("2.0", name, "donotcopy")));
            Close(view);
            Close(again);
        }

        [Fact]
        public void Reset_layout_asks_first_when_told_to_and_no_keeps_the_layout()
        {
            const string name = "LayoutAsked";
            System.IO.File.Delete(LayoutWindow.File("2.0", name));
            // WarnOnLayoutReset makes Reset Layout ask in a message box first.
            var view = LayoutGrid(name, v => v.WarnOnLayoutReset = true);
            view.Columns.ColumnByFieldName("Amount").VisibleIndex = 0;
            var asked = new List<string>();
            // The box is modal, so a 200 ms timer is armed before Reset Layout is chosen. Its tick
            // runs inside the box's own message loop, records the title of the newest open form
            // and presses the named button, with any & removed from the button's text.
            void Answer(string answer)
            {
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    var box = Application.OpenForms.Cast<Form>().Last();
                    asked.Add(box.Text);
                    box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
                };
                timer.Start();
                UserInput.Choose(ColumnMenu(view, "Number").Items["Reset Layout"]);
            }

            // No keeps the moved order and Yes restores the designer's. Both times the box asks
            // the same question.
            Answer("No");
            Assert.Equal(new[] { "Amount", "Number", "Customer" }, Order(view));
            Answer("Yes");
            Assert.Equal(new[] { "Number", "Customer", "Amount" }, Order(view));
            Assert.Equal(new[] { "Reset the layout?", "Reset the layout?" }, asked);
            Close(view);
        }

        [Fact]
        public void Layout_comes_from_the_previous_version_an_unreadable_one_is_dropped_and_persistence_can_be_off()
        {
            const string name = "LayoutPrevious";
            var previous = LayoutWindow.File("1.0", name);
            var saved = LayoutWindow.File("2.0", name);
            System.IO.File.Delete(saved);
            System.IO.File.Delete(LayoutWindow.File("2.0", name, "donotcopy"));
            // A layout saved by another grid, with Customer first, is put into the 1.0 folder as a
            // layout from the previous version.
            var old = LayoutGrid("LayoutOld");
            old.Columns.ColumnByFieldName("Customer").VisibleIndex = 0;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(previous));
            old.SaveLayoutToXml(previous);

            // With no 2.0 file, the grid must take the 1.0 layout and save it as its current one.
            var view = LayoutGrid(name);
            Assert.Equal(new[] { "Customer", "Number", "Amount" }, Order(view));
            Assert.True(System.IO.File.Exists(saved));

            // A file that is no layout must leave the designer's order in place and be deleted.
            System.IO.File.WriteAllText(LayoutWindow.File("2.0", "LayoutBroken"), "not a layout");
            var broken = LayoutGrid("LayoutBroken");
            Assert.Equal(new[] { "Number", "Customer", "Amount" }, Order(broken));
            Assert.False(System.IO.File.Exists(LayoutWindow.File("2.0", "LayoutBroken")));

            // DisableLayoutPersistence on the view keeps the move from being written.
            var off = LayoutGrid("LayoutOff", v => v.DisableLayoutPersistence = true);
            off.Columns.ColumnByFieldName("Amount").VisibleIndex = 0;
            Assert.False(System.IO.File.Exists(LayoutWindow.File("2.0", "LayoutOff")));
            foreach (var grid in new[] { old, view, broken, off })
            {
                Close(grid);
            }
        }

        [Fact]
        public void Application_setting_switches_layout_persistence_off()
        {
            // The grid reads the setting once per application, so a second application (domain) is started with it.
            var config = System.IO.Path.Combine(LayoutWindow.Root, "LayoutOff.config");
            System.IO.Directory.CreateDirectory(LayoutWindow.Root);
            // The configuration turns the DisableLayoutPersistence application setting on.
            System.IO.File.WriteAllText(config, "<configuration><appSettings><add key=\"DisableLayoutPersistence\" value=\"true\" /></appSettings></configuration>");
            // The new domain shares the test's base directory, so it loads the same assemblies,
            // and it reads the configuration just written.
            var domain = AppDomain.CreateDomain("LayoutOff", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            try
            {
                // The class derives from MarshalByRefObject, so CreateInstanceAndUnwrap returns a
                // proxy and MoveAndSave runs inside the new domain.
                var application = (LayoutOffApplication)domain.CreateInstanceAndUnwrap(typeof(LayoutOffApplication).Assembly.FullName, typeof(LayoutOffApplication).FullName);
                Assert.False(application.MoveAndSave("LayoutOffBySetting"));
                // The same call in the test's own domain, which has no such setting, must write
                // its file.
                Assert.True(new LayoutOffApplication().MoveAndSave("LayoutOnBySetting"));
            }
            finally
            {
                // Unloading in finally removes the domain even when an assertion fails.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void Reset_layout_brings_back_the_designers_grouping_in_place_of_the_users()
        {
            const string name = "LayoutGrouped";
            System.IO.File.Delete(LayoutWindow.File("2.0", name));
            System.IO.File.Delete(LayoutWindow.File("2.0/Reset", name));
            var view = Grid(Invoices(), v =>
            {
                v.Name = name;
                v.OptionsBehavior.Editable = false;
                // Grouping by Customer is part of the designer's layout, because it is set during
                // initialisation.
                v.Columns.ColumnByFieldName("Customer").GroupIndex = 0;
            }, new LayoutWindow { Size = new Size(640, 400) });
            // The helper is created only for its effect on the view, and the object itself is not
            // kept.
            new VALNEVIK.Huxley.UI.Controls.Utilities.GroupingHelper(new VALNEVIK.Huxley.UI.Controls.Utilities.GroupingHelperContext
            {
                GridView = view,
                EntityTypeName = "Invoice",
                FirstColumnInGroupingMustBe = view.Columns.ColumnByFieldName("Customer"),
                ColumnSummaryInfos = new List<VALNEVIK.Huxley.UI.Controls.Utilities.GridColumnSummaryItemInfo>()
            });
            // Turns the confirmation off so that the reset runs at once.
            view.WarnOnLayoutReset = false;
            view.LoadCachedState();

            // The user regroups by Amount alone, which is saved. Reset Layout must then bring back
            // grouping by Customer with the group panel shown.
            view.Columns.ColumnByFieldName("Amount").GroupIndex = 0;
            view.Columns.ColumnByFieldName("Customer").GroupIndex = -1;
            view.ExpandAllGroups();
            Assert.True(System.IO.File.Exists(LayoutWindow.File("2.0", name)));
            UserInput.Choose(ColumnMenu(view, "Number").Items["Reset Layout"]);
            Assert.Equal(new[] { "Customer" }, view.GroupedColumns.Select(c => c.FieldName));
            Assert.True(view.OptionsView.ShowGroupPanel);
            Close(view);
        }

        [Fact]
        public void Grid_extras_are_saved_and_loaded_back_and_an_unsearchable_column_is_left_out_of_the_find()
        {
            const string name = "ExtrasInvoices";
            // The extras file sits beside the layouts and is named GridExtras.List.{name}.xml.
            var file = System.IO.Path.Combine(LayoutWindow.Root, "2.0", "GridExtras.List." + name + ".xml");
            System.IO.File.Delete(file);
            Action<ExtGridView> setUp = v =>
            {
                v.AllowSearchableColumnCustomisation = true;
                v.AllowGroupStatePersistence = true;
            };
            var view = LayoutGrid(name, setUp);
            // Extras are saved whenever the view asks for it.
            view.RequireSaveExtras += view.SaveGridExtras;
            Assert.Empty(view.LoadGridExtras().GroupedColumns);

            // Is Searchable starts ticked. Unticking it marks the caption with an asterisk and
            // writes the extras file.
            var searchable = (DevExpress.Utils.Menu.DXMenuCheckItem)ColumnMenu(view, "Customer").Items["Is Searchable"];
            Assert.True(searchable.Checked);
            UserInput.Choose(searchable);
            Assert.Equal("Customer*", view.Columns.ColumnByFieldName("Customer").Caption);
            Assert.True(System.IO.File.Exists(file));
            // A second grid of the same name must read Customer back as not searchable.
            var reread = LayoutGrid(name, setUp);
            reread.LoadGridExtras();
            Assert.False(((ExtGridColumn)reread.Columns.ColumnByFieldName("Customer")).IsSearchable);
            Close(reread);
            // "Acme" appears only in Customer, so with Customer left out of the find, nothing
            // matches.
            view.ApplyFindFilter("Acme");
            Assert.Equal(0, view.RowCount);
            view.ApplyFindFilter(string.Empty);
            view.OptionsView.ShowGroupPanel = true;
            view.Columns.ColumnByFieldName("Customer").GroupIndex = 0;
            // Saves the grouping, the group panel and a true flag, which later loads read back as
            // IsShowInactiveChecked.
            view.SaveGridExtras(true);

            // Twice: the second load comes from the cache.
            foreach (var again in new[] { LayoutGrid(name, setUp), LayoutGrid(name, setUp) })
            {
                Assert.True(again.LoadGridExtras().IsShowInactiveChecked);
                Assert.True(again.OptionsView.ShowGroupPanel);
                Assert.Equal(new[] { "Customer" }, again.GroupedColumns.Select(c => c.FieldName));
                Assert.False(((ExtGridColumn)again.Columns.ColumnByFieldName("Customer")).IsSearchable);
                Close(again);
            }

            var broken = System.IO.Path.Combine(LayoutWindow.Root, "2.0", "GridExtras.List.ExtrasBroken.xml");
            // A truncated file with an unreadable value gives default extras, with no
            // show-inactive setting, and the file is deleted.
            System.IO.File.WriteAllText(broken, "<GridExtras><IsShowingGroupingPanel>maybe");
            var fresh = LayoutGrid("ExtrasBroken", setUp);
            Assert.Null(fresh.LoadGridExtras().IsShowInactiveChecked);
            Assert.False(System.IO.File.Exists(broken));
            Close(fresh);
            Close(view);
        }

        private static string[] Shown(DevExpress.Utils.Menu.DXMenuItemCollection items)
        {
            // Captions of the visible items only, in menu order.
            return items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Where(i => i.Visible).Select(i => i.Caption).ToArray();
        }

        [Fact]
        public void Right_click_on_a_column_header_asks_the_view_for_its_menu_before_the_grids_own_menu()
        {
            // Mono asks for the menu before it raises the button's release, Windows after.
            var view = Grid(Invoices(), v => v.ShowCopyToClipboardInContext = true);
            var asked = new List<string>();
            view.GridControl.ContextMenuStrip.Opening += (s, e) =>
            {
                asked.Add("grid");
                // The grid's own menu is cancelled, so none opens.
                e.Cancel = true;
            };
            view.PopupMenuShowing += (s, e) => asked.Add(e.MenuType + " menu");
            ColumnMenu(view, "Customer");
            // The view's column menu must be asked for before the grid's strip tries to open.
            Assert.Equal(new[] { "Column menu", "grid" }, asked);
            Close(view);
        }

        [Fact]
        public void Column_menu_loses_the_items_its_options_forbid_and_has_the_projects_conditional_formatting()
        {
            var view = Grid(Invoices(), v =>
            {
                v.OptionsBehavior.Editable = false;
                v.OptionsMenu.ShowAutoFilterRowItem = true;
                v.OptionsMenu.ShowConditionalFormattingItem = true;
                v.UseSmartConditionalFormatting = true;
            });
            // The stock column-menu items. Intersect keeps the menu's order, so the equality also
            // checks that they appear in this order.
            var stock = new[] { "Sort Ascending", "Sort Descending", "Group By This Column", "Show Group By Box", "Remove This Column", "Column Chooser", "Best Fit", "Best Fit (all columns)" };

            var full = Shown(ColumnMenu(view, "Customer").Items);
            Assert.Equal(stock, full.Intersect(stock));
            // Auto-filter and find-panel items must be gone, even though ShowAutoFilterRowItem was
            // asked for.
            Assert.DoesNotContain("Show Auto Filter Row", full);
            Assert.DoesNotContain("Show Find Panel", full);
            // Highlight Cell Rules depend on the column's type: text gets Equals and Contains,
            // while the decimal Amount gets comparisons and Equals.
            var rules = (DevExpress.Utils.Menu.DXSubMenuItem)((DevExpress.Utils.Menu.DXSubMenuItem)ColumnMenu(view, "Customer").Items["Conditional Formatting"]).Items["Highlight Cell Rules"];
            Assert.Equal(new[] { "Equals...", "Contains..." }, Shown(rules.Items));
            rules = (DevExpress.Utils.Menu.DXSubMenuItem)((DevExpress.Utils.Menu.DXSubMenuItem)ColumnMenu(view, "Amount").Items["Conditional Formatting"]).Items["Highlight Cell Rules"];
            Assert.Equal(new[] { "Is greater than...", "Is less than...", "Is between...", "Equals..." }, Shown(rules.Items));

            // The five prevent and hide options together remove every stock item.
            view.PreventColumnRemoval = view.PreventColumnChooser = view.PreventGrouping = view.PreventBestFit = view.HideAdvancedSorting = true;
            Assert.Empty(Shown(ColumnMenu(view, "Customer").Items).Intersect(stock));
            Close(view);
        }

        [Fact]
        public void Customised_filter_editor_offers_no_helper_columns_and_trims_its_menus()
        {
            var view = Grid(Invoices(), v =>
            {
                v.HasDrilldownColumn = true;
                v.OptionsBehavior.Editable = false;
                v.CustomiseFilterEditor = true;
                v.UseModifiedFilterEditor = true;
            });
            string title = null;
            string[] fields = null;
            string[] clauses = null;
            // The filter builder is modal, so a timer inspects it from inside its message loop.
            // The tick reads the title and the offered fields, clicks the first condition's
            // comparison, records that menu's visible items and closes the builder.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                var builder = Application.OpenForms.OfType<DevExpress.XtraGrid.FilterEditor.FilterBuilder>().Single();
                title = builder.Text;
                var editor = ((DevExpress.XtraFilterEditor.FilterEditorControl)builder.FilterControl).FilterControl;
                fields = editor.FilterColumns.Cast<DevExpress.XtraEditors.Filtering.FilterColumn>().Select(c => c.FieldName).ToArray();
                editor.PopupMenuShowing += (o, m) =>
                {
                    clauses = Shown(m.Menu.Items);
                    m.Cancel = true;
                };
                // The condition's line: its remove mark, its field ("Customer"), then its comparison.
                using (var graphics = editor.CreateGraphics())
                {
                    // Widths are measured in the editor's own font, with fixed gaps between them,
                    // to reach the comparison's text on the condition's line.
                    var x = 22 + TextRenderer.MeasureText(graphics, "\u00d7", editor.Font).Width + 4 + TextRenderer.MeasureText(graphics, "Customer", editor.Font).Width + 4 + 3;
                    ClickAt(editor, new Point(x, 34));
                }

                builder.Close();
            };
            timer.Start();
            view.ShowFilterEditor(view.Columns.ColumnByFieldName("Customer"));

            Assert.Equal("Customise Filter", title);
            // Only the three data fields are offered, not the drill-down column.
            Assert.Equal(new[] { "Number", "Customer", "Amount" }, fields);
            // The comparison menu for text keeps Contains and drops the range comparisons.
            Assert.Contains("Contains", clauses);
            Assert.DoesNotContain("Is between", clauses);
            Assert.DoesNotContain("Is less than", clauses);
            Close(view);
        }

        [Fact]
        public void Auto_filter_row_reads_comparisons_ranges_dates_and_wildcards()
        {
            var list = Invoices();
            var view = Grid(list, v =>
            {
                v.OptionsBehavior.Editable = false;
                v.OptionsView.ShowAutoFilterRow = true;
                var due = new ExtGridColumn { FieldName = "Due", Caption = "Due", Name = "colDue" };
                v.Columns.Add(due);
                due.Visible = true;
            });
            // Types the text into the auto-filter row's cell for the field and posts it. It then
            // reads the Number of each visible row and clears the filter for the next call.
            IEnumerable<int> Filter(string field, string text)
            {
                view.FocusedRowHandle = view.GridControl.AutoFilterRowHandle;
                view.FocusedColumn = view.Columns.ColumnByFieldName(field);
                view.ShowEditor();
                view.ActiveEditor.Text = text;
                view.CloseEditor();
                var shown = Enumerable.Range(0, view.RowCount).Select(h => ((Invoice)view.GetRow(view.GetVisibleRowHandle(h))).Number).ToList();
                view.ActiveFilterCriteria = null;
                return shown;
            }

            // Amounts are 120.5, 80 and 310, so ">100" gives 1 and 3 and the range "80-200" gives
            // 1 and 2. A non-numeric text after ">" filters nothing out.
            Assert.Equal(new[] { 1, 3 }, Filter("Amount", ">100"));
            Assert.Equal(new[] { 2 }, Filter("Amount", "<100"));
            Assert.Equal(new[] { 2 }, Filter("Amount", "=80"));
            Assert.Equal(new[] { 1, 3 }, Filter("Amount", ">=120.5"));
            Assert.Equal(new[] { 2 }, Filter("Amount", "<=80"));
            Assert.Equal(new[] { 1, 2 }, Filter("Amount", "80-200"));
            Assert.Equal(new[] { 1, 2, 3 }, Filter("Amount", ">lots"));
            // The date goes in the short date pattern with slashes turned into dots, and only
            // Crane's due date is later than it.
            Assert.Equal(new[] { 3 }, Filter("Due", ">" + new DateTime(2020, 12, 31).ToString("d").Replace('/', '.')));
            // "*" and "%" stand for any leading text: "*co" finds Bolt & Co and "%ra" finds Crane.
            // Plain "ac" finds only Acme.
            Assert.Equal(new[] { 2 }, Filter("Customer", "*co"));
            Assert.Equal(new[] { 3 }, Filter("Customer", "%ra"));
            Assert.Equal(new[] { 1 }, Filter("Customer", "ac"));
            Close(view);
        }

        /// <summary>How wide the gold behind a cell's text is, and where it starts from the cell's left.</summary>
        private static (int Start, int Width) Gold(ExtGridView view, int rowHandle, string field)
        {
            // Scans the cell's middle row for exact Color.Gold pixels. It returns (-1, 0) when
            // there are none, else the first gold pixel's offset from the cell's left and the span
            // to the last one. Gold from x 105 to 124 in a cell starting at 100 gives (5, 20).
            var grid = view.GridControl;
            var cell = CellBounds(view, rowHandle, field);
            using (var bitmap = Screen.Draw(grid))
            {
                var y = cell.Top + cell.Height / 2;
                var xs = Enumerable.Range(cell.Left, cell.Width).Where(x => bitmap.GetPixel(x, y).ToArgb() == Color.Gold.ToArgb()).ToList();
                return xs.Count == 0 ? (-1, 0) : (xs.Min() - cell.Left, xs.Max() - xs.Min() + 1);
            }
        }

        [Fact]
        public void Filter_matches_are_highlighted_and_a_not_filter_highlights_the_whole_cell()
        {
            var view = Grid(Invoices(), v =>
            {
                v.OptionsBehavior.Editable = false;
                v.HighlightFilterResults = true;
            });

            // Contains "ra" keeps only Crane, where just the matched part is gold and the Number
            // cell has none.
            view.ActiveFilterString = "Contains([Customer], 'ra')";
            Assert.Equal(1, view.RowCount);
            var part = Gold(view, 0, "Customer");
            Assert.Equal(0, Gold(view, 0, "Number").Width);

            // Not Contains leaves Acme and Bolt & Co, and row 1 is Bolt & Co, whose cell must be
            // gold across its text.
            view.ActiveFilterString = "Not Contains([Customer], 'ra')";
            Assert.Equal(2, view.RowCount);
            var whole = Gold(view, 1, "Customer");
            // "ra" inside "Crane" against the whole of "Bolt & Co".
            Assert.True(part.Start > whole.Start && part.Width > 0);
            Assert.True(whole.Width > 3 * part.Width);
            Close(view);
        }

        /// <summary>The pixels of a cell's picture, to tell icons apart.</summary>
        private static string Icon(ExtGridView view, int rowHandle)
        {
            // Turns the validation column's image into its pixel values, row by row, so two icons
            // compare by content. The shared empty bitmap gives "none".
            var image = (Bitmap)view.GetRowCellValue(rowHandle, view.Columns.ColumnByName(ExtGridView.ValidationBlinkyColumnName));
            return image == ExtGridView.EmptyBitmap ? "none" : string.Join(",", Enumerable.Range(0, image.Width * image.Height).Select(i => image.GetPixel(i % image.Width, i / image.Width).ToArgb()));
        }

        [Fact]
        public void Validation_column_shows_each_rows_worst_finding_and_cells_their_errors()
        {
            // Acme's -5 is an error and Bolt & Co's 5000 a warning. Crane's -1 would be an error,
            // but that row is in its default state.
            var list = new BindingList<CheckedInvoice>
            {
                new CheckedInvoice { Number = 1, Customer = "Acme", Amount = -5m },
                new CheckedInvoice { Number = 2, Customer = "Bolt & Co", Amount = 5000m },
                new CheckedInvoice { Number = 3, Customer = "Crane", Amount = -1m, IsObjectInDefaultState = true }
            };
            var view = Grid(list, v => v.SuppressValidationRules = false);
            var amount = view.Columns.ColumnByFieldName("Amount");
            view.GridControl.Focus();
            // Each row is focused in turn, ending on Acme, to set off its check. The wait then
            // polls until both icons and Acme's cell error have arrived.
            foreach (var handle in new[] { 1, 2, 0 })
            {
                view.FocusedRowHandle = handle;
            }

            Screen.PumpUntil(() => Icon(view, 0) != "none" && Icon(view, 1) != "none" && view.GetColumnError(amount) != null && view.GetColumnError(amount) != "", 2000);
            // The icons themselves are blank placeholders here, so only their presence is told.
            Assert.NotEqual("none", Icon(view, 0));
            Assert.NotEqual("none", Icon(view, 1));
            Assert.Equal("none", Icon(view, 2));
            Assert.Equal("The amount can't be negative", view.GetColumnError(amount));
            Assert.Equal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical, view.GetColumnErrorType(amount));
            // Focusing Bolt & Co shows its warning on the Amount column.
            view.FocusedRowHandle = 1;
            Assert.Equal("That is a large amount", view.GetColumnError(amount));
            Assert.Equal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning, view.GetColumnErrorType(amount));

            // Clearing removes the icons and the cell errors. Injecting a finding for row 1 then
            // brings its icon back.
            view.ClearValidationErrors(false);
            Assert.Equal("none", Icon(view, 1));
            Assert.True(string.IsNullOrEmpty(view.GetColumnError(amount)));
            view.InjectValidationErrors(1, new[] { new Finding(list[1], Severity.Error, "Refused") });
            Assert.NotEqual("none", Icon(view, 1));

            view.FocusedRowHandle = 1;
            // From row 1, the first row with an error marker is Acme, and focus moves to its
            // Amount cell.
            Assert.True(view.SetFocusToFirstBlinky());
            Assert.Equal(0, view.FocusedRowHandle);
            Assert.Same(amount, view.FocusedColumn);
            Close(view);
        }

        [Fact]
        public void Blinky_column_pops_a_cells_tip_over_the_cell_as_the_pointer_crosses_it()
        {
            var list = Invoices();
            var view = Grid(list, v => v.OptionsBehavior.Editable = false);
            var amount = view.Columns.ColumnByFieldName("Amount");
            // Amount is the column whose cells may pop a tip. Rows under 100 are refused, so Bolt
            // & Co's 80 shows nothing.
            view.CellBlinkyBehavior.BlinkyColumn = amount;
            view.CellBlinkyBehavior.ShowingBlinky += (s, e) =>
            {
                e.Cancel = ((Invoice)view.GetRow(e.RowHandle)).Amount < 100;
                e.Message = "Above the limit";
                e.Severity = Severity.Warning;
            };
            // The pointer is parked away from the grid before the hovers begin.
            Cursor.Position = new Point(1200, 1000);
            void MoveOver(int rowHandle, string field)
            {
                var cell = CellBounds(view, rowHandle, field);
                UserInput.Hover(view.GridControl, new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2));
            }

            // The visible tip form, or null when none is shown.
            BlinkyTipForm Tip() => Application.OpenForms.OfType<BlinkyTipForm>().SingleOrDefault(f => f.Visible);
            MoveOver(1, "Amount");
            Assert.Null(Tip());
            MoveOver(2, "Customer");
            Assert.Null(Tip());
            MoveOver(2, "Amount");
            Screen.PumpUntil(() => Tip() != null, 2000);
            // The tip carries the warning severity that the handler set.
            Assert.Equal("Warning", Tip().ControlInfoSeverity);
            Close(view);
        }

        [Fact]
        public void Cells_edit_by_the_rows_rules_show_amounts_in_their_currency_and_a_bad_value_as_a_cell_error()
        {
            // The bill's money is German, so Total must first show in the de-DE currency format
            // and, once currency is off, in the thread's own format.
            var bill = new ForeignBill { Number = 7, Customer = "Acme", Total = 1234.5m };
            var currency = true;
            var view = Grid(new BindingList<ForeignBill> { bill }, v =>
            {
                v.SuppressValidationRules = false;
                var total = new ExtGridColumn { FieldName = "Total", Caption = "Total", Name = "colTotal" };
                total.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                total.DisplayFormat.FormatString = "c2";
                v.Columns.Add(total);
                total.Visible = true;
                // The handler can only keep or drop the grid's own judgement. currency starts
                // true, so Total is a currency column at first.
                v.CheckForCurrencyColumn += (s, e) => e.ColumnIsCurrencyColumn = currency && e.ColumnIsCurrencyColumn;
            });
            var totalColumn = view.Columns.ColumnByFieldName("Total");

            Assert.Equal(1234.5m.ToString("c2", System.Globalization.CultureInfo.GetCultureInfo("de-DE")), view.GetRowCellDisplayText(0, totalColumn));
            currency = false;
            // RefreshData redraws the text with the handler's new answer.
            view.RefreshData();
            Assert.Equal(1234.5m.ToString("c2"), view.GetRowCellDisplayText(0, totalColumn));

            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName("Customer");
            // Customer's editor takes its MaxLength of 5 from the StringMaxLength rule.
            view.ShowEditor();
            Assert.Equal(5, ((DevExpress.XtraEditors.TextEdit)view.ActiveEditor).Properties.MaxLength);
            view.CloseEditor();

            view.FocusedColumn = totalColumn;
            // The tooltip controller is what shows the refusal as a hint.
            view.GridControl.ToolTipController = new ExtToolTipController();
            view.ShowEditor();
            // Two million is above the setter's limit, so the post fails, the cell gets the range
            // message and the bill keeps 1234.5.
            view.ActiveEditor.EditValue = 2000000m;
            view.PostEditor();
            Assert.Equal("The number is outside the allowed range.", view.GetColumnError(totalColumn));
            Assert.Equal(1234.5m, bill.Total);

            // The refusal shows as a hint, and so does the error icon of the cell under the mouse.
            var hint = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "HintWindow" && f.Visible);
            Assert.Equal("The number is outside the allowed range.", hint.Text);
            // The editor keeps focus after the refusal.
            Assert.True(view.ActiveEditor.ContainsFocus);
            view.HideEditor();
            hint.Hide();
            var cell = CellBounds(view, 0, "Total");
            // Hovering 9 pixels in from the cell's right edge, over its error icon, must show the
            // hint again.
            UserInput.Hover(view.GridControl, new Point(cell.Right - 9, cell.Top + cell.Height / 2));
            Assert.True(hint.Visible);
            // The test created the controller, so the test disposes it.
            view.GridControl.ToolTipController.Dispose();
            Close(view);
        }

        [Fact]
        public void Currency_cell_edits_in_a_calculator_of_its_culture_with_the_mask_asked_for_refusing_the_minus_sign_its_rules_forbid_but_not_subtraction()
        {
            // The thread's culture is switched to en-AU and restored in finally, so the editor's
            // fr-FR culture has to come from the row's money and not from the thread.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("en-AU");
            try
            {
                var bound = new List<string>();
                var view = Grid(new BindingList<CreditNote> { new CreditNote { Number = 1, Customer = "Acme" } }, v =>
                {
                    v.SuppressValidationRules = false;
                    var total = new ExtGridColumn { FieldName = "Total", Caption = "Total", Name = "colTotal", ColumnEdit = new ExtRepositoryItemCalcEdit() };
                    total.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    total.DisplayFormat.FormatString = "n2";
                    v.Columns.Add(total);
                    total.Visible = true;
                    // ColumnBinding must fire for Total when its editor is bound.
                    v.ColumnBinding += (s, e) => bound.Add(e.Column.FieldName);
                    // The mask asked for is ##0.00, and the editor must end up with ,##0.00, which
                    // adds a group separator.
                    v.GetEditMask += (s, e) => e.Mask = "##0.00";
                });
                view.FocusedRowHandle = 0;
                view.FocusedColumn = view.Columns.ColumnByFieldName("Total");
                view.ShowEditor();

                var calc = Assert.IsType<ExtCalculatorControl>(view.ActiveEditor);
                Assert.Contains("Total", bound);
                Assert.Equal(",##0.00", calc.Properties.Mask.EditMask);
                Assert.Equal("fr-FR", calc.Properties.Mask.Culture.Name);
                Assert.True(calc.Properties.ValidateOnEnterKey);
                Assert.False(calc.Properties.LookAndFeel.UseWindowsXPTheme);
                // "-5" typed over a selection gives 5, because the rule's minimum of 0 refuses the
                // leading minus sign.
                calc.SelectAll();
                Type(calc.MaskBox, "-5");
                Assert.Equal(5m, calc.EditValue);
                calc.SelectAll();
                // "10-3" then Enter is subtraction and gives 7.
                Type(calc.MaskBox, "10-3");
                Press(calc.MaskBox, Keys.Enter);
                Assert.Equal(7m, calc.EditValue);
                calc.SelectAll();
                // "2,5" inserted as text is two and a half in fr-FR, where the comma is the
                // decimal separator.
                calc.MaskBox.SelectedText = "2,5";
                Press(calc.MaskBox, Keys.Enter);
                Assert.Equal(2.5m, calc.EditValue);
                Close(view);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Amount_and_date_cells_edit_through_the_calculator_and_the_calendar_and_post_to_the_row()
        {
            var list = Invoices();
            var view = Grid(list, v =>
            {
                v.Columns.ColumnByFieldName("Amount").ColumnEdit = new ExtRepositoryItemCalcEdit();
                var due = new ExtGridColumn { FieldName = "Due", Caption = "Due", Name = "colDue", ColumnEdit = new RepositoryItemExtDateEdit() };
                v.Columns.Add(due);
                due.Visible = true;
            });
            view.GridControl.Focus();
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns.ColumnByFieldName("Amount");
            view.ShowEditor();
            var calc = Assert.IsType<ExtCalculatorControl>(view.ActiveEditor);
            calc.SelectAll();
            // Typing "10-" opens the calculator popup, and "3" then Enter finish 10 − 3 and close
            // it.
            Type(calc.MaskBox, "10-");
            Assert.True(calc.IsPopupOpen);
            Type(calc.MaskBox, "3");
            Press(calc.MaskBox, Keys.Enter);
            Assert.False(calc.IsPopupOpen);
            // Down leaves the cell, posts 7 to Acme and moves focus to row 1.
            Press(calc.MaskBox, Keys.Down);
            Assert.Equal(7m, list[0].Amount);
            Assert.Equal(1, view.FocusedRowHandle);

            view.FocusedColumn = view.Columns.ColumnByFieldName("Due");
            view.ShowEditor();
            var date = Assert.IsType<ExtDateEdit>(view.ActiveEditor);
            // Space opens the calendar popup, and clicking a day's cell there closes it.
            Press(date.MaskBox, Keys.Space);
            var calendar = ((ExtPopupDateEditForm)date.GetPopupEditForm()).Calendar;
            calendar.Refresh();
            UserInput.Click(calendar, CalendarAndComboTests.Center(CalendarAndComboTests.CellOf(calendar, new DateTime(2020, 2, 20))));
            Assert.False(date.IsPopupOpen);
            // Down posts the picked date to Bolt & Co and moves focus to row 2.
            Press(date.MaskBox, Keys.Down);
            Assert.Equal(new DateTime(2020, 2, 20), list[1].Due);
            Assert.Equal(2, view.FocusedRowHandle);
            Close(view);
        }

        [Fact]
        public void Grouping_helper_names_group_rows_by_their_entities_and_totals_them_and_keys_walk_the_groups()
        {
            var list = Invoices();
            // A second Acme invoice of 79.5 makes Acme's group two invoices totalling 200.
            list.Add(new Invoice { Number = 4, Customer = "Acme", Amount = 79.5m });
            var groupTexts = new List<string>();
            var footers = new List<string>();
            var view = Grid(list, v =>
            {
                v.OptionsBehavior.Editable = false;
                // Without reselection, which would take the first focus change after new data back.
                v.SuspendAutoRowReselection = true;
                v.Columns.ColumnByFieldName("Amount").DisplayFormat.FormatString = "c2";
            });
            var customer = view.Columns.ColumnByFieldName("Customer");
            // The helper is built for its effect on the view: it names group rows by the entity,
            // pluralised when needed, and sums Amount per group.
            new VALNEVIK.Huxley.UI.Controls.Utilities.GroupingHelper(new VALNEVIK.Huxley.UI.Controls.Utilities.GroupingHelperContext
            {
                GridView = view,
                EntityTypeName = "Invoice",
                AllowPluralisationOfEntityTypeName = true,
                FirstColumnInGroupingMustBe = customer,
                ColumnSummaryInfos = new List<VALNEVIK.Huxley.UI.Controls.Utilities.GridColumnSummaryItemInfo>
                {
                    new VALNEVIK.Huxley.UI.Controls.Utilities.GridColumnSummaryItemInfo { Column = view.Columns.ColumnByFieldName("Amount"), SummaryItemType = DevExpress.Data.SummaryItemType.Sum }
                }
            });
            view.CustomDrawGroupRow += (s, e) => groupTexts.Add(((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo)e.Info).GroupText);
            view.CustomDrawRowFooterCell += (s, e) => footers.Add(e.Info.DisplayText);

            // Grouping by Customer must show the group panel. MessagePixels is called only to make
            // the grid paint, so that group texts and footers are logged.
            customer.GroupIndex = 0;
            view.ExpandAllGroups();
            MessagePixels(view);
            Assert.True(view.OptionsView.ShowGroupPanel);
            // Group text is the caption, the value and a count, with the entity name plural above
            // one.
            Assert.Contains("Customer: Acme (2 Invoices)", groupTexts);
            Assert.Contains("Customer: Crane (1 Invoice)", groupTexts);
            // Acme's group footer sums 120.5 and 79.5 to 200, in the c2 format.
            Assert.Contains(200m.ToString("c2"), footers);

            // Visible row 0 is Acme's group row. Left collapses it, Right expands it and Down
            // steps into it.
            var acme = view.GetVisibleRowHandle(0);
            view.FocusedRowHandle = acme;
            Press(view.GridControl, Keys.Left);
            Assert.False(view.GetRowExpanded(acme));
            Press(view.GridControl, Keys.Right);
            Assert.True(view.GetRowExpanded(acme));
            Press(view.GridControl, Keys.Down);
            Assert.Equal("Acme", ((Invoice)view.GetFocusedRow()).Customer);

            // Removing all grouping hides the group panel again.
            view.ClearGrouping();
            Assert.False(view.OptionsView.ShowGroupPanel);
            Close(view);
        }

        /// <summary>Reddish pixels in a cell of the grid.</summary>
        private static int RedPixels(ExtGridView view, int rowHandle, string field)
        {
            var grid = view.GridControl;
            var cell = CellBounds(view, rowHandle, field);
            using (var bitmap = Screen.Draw(grid))
            {
                // Counts the pixels in the cell with red above 150 and both green and blue below
                // 80.
                return Enumerable.Range(0, cell.Width * cell.Height)
                    .Select(i => bitmap.GetPixel(cell.Left + i % cell.Width, cell.Top + i / cell.Width))
                    .Count(c => c.R > 150 && c.G < 80 && c.B < 80);
            }
        }

        [Fact]
        public void Text_colour_rules_colour_the_cells_while_enabled()
        {
            var view = Grid(Invoices(), v => v.OptionsBehavior.Editable = false);
            // Building the behaviour changes nothing by itself. Enable adds its StyleCondition to
            // the view and turns Bolt & Co's text red.
            var red = new ExtGridCellToRedRegularFontBehavior(view);
            Assert.Equal(0, RedPixels(view, 1, "Customer"));

            red.Enable();
            Assert.Contains(red.StyleCondition, view.FormatConditions.Cast<DevExpress.XtraGrid.StyleFormatCondition>());
            Assert.True(RedPixels(view, 1, "Customer") > 0);
            // A second Disable right after the first must still leave no red.
            red.Disable();
            red.Disable();
            Assert.Equal(0, RedPixels(view, 1, "Customer"));
            Close(view);
        }

        [Fact]
        public void Banded_grid_shows_its_find_panel_and_copies_its_selected_rows()
        {
            var window = new GridWindow { Size = new Size(640, 400) };
            // A banded view built directly, without Grid, so no BeginInit or EndInit calls are
            // made.
            var grid = new ExtGridControl { Bounds = new Rectangle(10, 10, 600, 300) };
            var view = new ExtBandedGridView();
            grid.MainView = view;
            view.OptionsFind.AlwaysVisible = true;
            view.OptionsSelection.MultiSelect = true;
            foreach (var field in new[] { "Number", "Customer", "Amount" })
            {
                var column = new ExtBandedGridColumn { FieldName = field, Caption = field, Name = "col" + field };
                view.Columns.Add(column);
                column.Visible = true;
            }

            grid.DataSource = Invoices();
            window.Controls.Add(grid);
            window.Show();
            Application.DoEvents();

            // The banded view's find control is a subclass of its own, and must still be captioned
            // "Search:" like the plain grid's.
            var find = (ExtBandedGridFindControl)grid.Controls.OfType<DevExpress.XtraGrid.Controls.FindControl>().Single();
            Assert.True(find.Visible);
            var caption = (DevExpress.XtraLayout.LayoutControlItem)typeof(DevExpress.XtraGrid.Controls.FindControl)
                .GetProperty("lciFind", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(find);
            Assert.Equal("Search:", caption.Text);

            view.SelectRow(0);
            view.SelectRow(2);
            // CopyGrid with no columns excluded copies the header and the selected rows 0 and 2.
            view.ClipboardManager.CopyGrid(new ExtBandedGridColumn[0]);
            var nl = Environment.NewLine;
            Assert.Equal("Number\tCustomer\tAmount" + nl + "1\tAcme\t120.5" + nl + "3\tCrane\t310" + nl, Clipboard.GetText());
            window.Close();
        }

        [Fact]
        public void Drill_down_column_taken_off_and_put_back_still_drills_on_enter()
        {
            var list = Invoices();
            var drilled = new List<object>();
            var view = Grid(list, v =>
            {
                v.HasDrilldownColumn = true;
                v.InvokeDrillDownOnEnterKeyUp = true;
                ((ExtGridControl)v.GridControl).EnterKeyWorksLikeDownArrow = false;
                v.OptionsBehavior.Editable = false;
                v.DrillDownClicked += (s, e) => drilled.Add(e.Row);
            });

            // Removing the column and adding it back must keep Enter wired to drill down on the
            // focused row.
            view.HasDrilldownColumn = false;
            view.HasDrilldownColumn = true;
            view.FocusedRowHandle = 1;
            Press(view.GridControl, Keys.Enter);
            Assert.Equal(new object[] { list[1] }, drilled);
            Close(view);
        }

        private class Holder
        {
            /// <summary>
            /// ItemChanged is the event by which the binding notices a new Item.
            /// </summary>
            public event EventHandler ItemChanged;

            private object _item;

            /// <summary>
            /// Raises ItemChanged on every set, even when the value is the same.
            /// </summary>
            public object Item { get => _item; set { _item = value; ItemChanged?.Invoke(this, EventArgs.Empty); } }
        }
    }

    /// <summary>The grid's behaviours, which follow the application's skin.</summary>
    [Collection("Skin")]
    public class GridSkinTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, so the standard skin is put back even when a
        /// test fails. The shared "Skin" collection keeps these tests from running alongside the
        /// others in it.
        /// </summary>
        public void Dispose()
        {
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Standard;
        }

        [Fact]
        public void Grid_find_panel_and_look_up_restyle_with_the_skin_and_come_back()
        {
            var window = new GridWindow { Size = new Size(640, 400) };
            // The look-up item is switched to the new skin before its editor is created.
            var item = new ExtRepositoryItemGridLookUpEdit { TurnOnNewSkin = true };
            var view = GridTests.Grid(GridTests.Invoices(), v =>
            {
                v.OptionsFind.AlwaysVisible = true;
                v.GridControl.ExternalRepository = new DevExpress.XtraEditors.Repository.PersistentRepository();
                v.GridControl.ExternalRepository.Items.Add(item);
            }, window);
            var grid = (ExtGridControl)view.GridControl;
            var lookUp = (ExtGridLookUpEdit)item.CreateEditor();
            window.Controls.Add(lookUp);
            // Behaviours are created for the window before the skin changes.
            HuxleyBehaviorFactory.Instance.CreateBehaviorType(window);
            // The find panel's colour and the row height under the standard skin are kept to
            // compare after switching back.
            var findBack = view.FindPanel.BackColor;
            var rowHeight = view.RowHeight;

            // Switching to v2 must reach the grid, its find panel and the look-up, and paint the
            // panel in the palette's white.
            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.v2;
            Assert.Equal("v2", grid.LookAndFeel.SkinName);
            Assert.Equal("v2", view.FindPanel.LookAndFeel.SkinName);
            Assert.Equal("v2", lookUp.LookAndFeel.SkinName);
            Assert.Equal(HuxleySkinManager.Instance.SkinPalette.White, view.FindPanel.BackColor);
            // A row height set under v2 must not survive the return to the standard skin.
            view.RowHeight = 40;

            HuxleySkinManager.Instance.CurrentSkin = HuxleySkin.Standard;
            Assert.Equal(rowHeight, view.RowHeight);
            Assert.Equal(findBack, view.FindPanel.BackColor);
            GridTests.Close(view);
        }
    }
}
