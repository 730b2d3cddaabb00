/*
 * Shows a ledger of invoices in a grid that can tick, drill into and delete rows. Beside it is a
 * grid of receipts edited in their cells, with a filter box above and two customer look-ups below.
 * AddGridPage builds and wires everything, and the grid's handlers read and change the shared
 * _ledger list. Reload and RefreshList rebind the grid to that list. Both look-ups bind to the one
 * Payment, so a pick in one shows in the other. The grid's layout and extras are loaded when the
 * window loads and saved when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;

namespace Huxley.UI.Controls.Example
{
    /// <summary>
    /// An invoice of the example's ledger. Its rules: a paid invoice can neither be ticked
    /// (read-only) nor deleted, and an overdue one is marked specially for drilling into. Its
    /// setters raise {Property}Changed, which Mono's bindings follow.
    /// </summary>
    public class Invoice : IUICheckable, INotifyPropertyChanged
    {
        private bool _checked;
        private decimal _amount;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler CheckedChanged;

        public event EventHandler AmountChanged;

        public int Number { get; set; }

        public string Customer { get; set; }

        public DateTime Due { get; set; }

        public decimal Amount { get => _amount; set { _amount = value; Changed(AmountChanged, nameof(Amount)); } }

        public bool Paid { get; set; }

        public bool Checked { get => _checked; set { _checked = value; Changed(CheckedChanged, nameof(Checked)); } }

        public bool ReadOnly => Paid;

        /// <summary>
        /// Overdue needs an unpaid invoice whose due date is before today, so one due today is not
        /// overdue. For example, invoice 1004, unpaid and due two days ago, is overdue.
        /// </summary>
        public bool IsOverdue => !Paid && Due < DateTime.Today;

        /// <summary>
        /// Due dates are offsets from today, so the sample keeps the same states on any day: 1001
        /// and 1004 are past due and unpaid, and 1002 is paid.
        /// </summary>
        public static BindingList<Invoice> Ledger()
        {
            var today = DateTime.Today;
            return new BindingList<Invoice>
            {
                new Invoice { Number = 1001, Customer = "Acme Plumbing", Due = today.AddDays(-12), Amount = 1250m },
                new Invoice { Number = 1002, Customer = "Bolt & Co", Due = today.AddDays(5), Amount = 480.5m, Paid = true },
                new Invoice { Number = 1003, Customer = "Crane Hire", Due = today.AddDays(14), Amount = 3100m },
                new Invoice { Number = 1004, Customer = "Acme Plumbing", Due = today.AddDays(-2), Amount = 99.95m },
                new Invoice { Number = 1005, Customer = "Dune Surf", Due = today.AddDays(30), Amount = 760m }
            };
        }

        /// <summary>
        /// The named event is raised before PropertyChanged. Both fire on every set, even when the
        /// value is unchanged.
        /// </summary>
        private void Changed(EventHandler handler, string name)
        {
            handler?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A receipt against the ledger: when and how much. Its rule: the amount is never negative;
    /// an amount over 100,000 is refused, as a business check would.
    /// </summary>
    public class Receipt
    {
        private decimal _amount;

        public DateTime Received { get; set; }

        public decimal Amount
        {
            get => _amount;
            // Only the upper bound is checked here. A value of 100,000 passes and anything above
            // it throws HuxleyDataException; the lower bound is left to the DecimalMinValue rule.
            set => _amount = value <= 100000m ? value : throw new HuxleyDataException(ExceptionCodes.NumericOutsideValidRange);
        }

        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules()
        {
            yield return new Rule(typeof(Receipt), nameof(Amount), "DecimalMinValue", "0");
        }
    }

    /// <summary>A client to pick for a payment.</summary>
    public class Client
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string City { get; set; }
    }

    /// <summary>A payment being entered: whose customer it is.</summary>
    public class Payment
    {
        private string _customerCode = "ACM";

        public event EventHandler CustomerCodeChanged;

        public string CustomerCode { get => _customerCode; set { _customerCode = value; CustomerCodeChanged?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>The part of the window that is a list screen, whose grid layouts are saved as such.</summary>
    public class ListScreen : Panel, IViewForm
    {
        public UIViewType UIViewType => UIViewType.List;

        public bool IsActiveForm => true;
    }

    public partial class MainWindow
    {
        private readonly Payment _payment = new Payment();
        /// <summary>
        /// This field is not readonly because RefreshList swaps in a new list. The grid's handlers
        /// read the field each time they run, so they follow the new list.
        /// </summary>
        private BindingList<Invoice> _ledger = Invoice.Ledger();
        private ExtGridControl _invoices;

        /// <summary>The ledger's invoices in a grid, with a filter box, and two look-ups of the customers.</summary>
        private void AddGridPage(ExtXtraTabControl tabs)
        {
            _invoices = new ExtGridControl { Name = "Invoices", Location = new Point(10, 0), Size = new Size(760, 300), EnhancedAccessibility = true };
            var view = new ExtGridView { Name = "InvoicesView" };
            ((ISupportInitialize)_invoices).BeginInit();
            view.BeginInit();
            _invoices.MainView = view;
            AddColumn(view, nameof(Invoice.Number), "No.", 60);
            AddColumn(view, nameof(Invoice.Customer), "Customer", 200);
            AddColumn(view, nameof(Invoice.Due), "Due", 100);
            var amount = AddColumn(view, nameof(Invoice.Amount), "Amount", 100);
            amount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            amount.DisplayFormat.FormatString = "c2";
            // The footer counts the rows under the amount column rather than summing them, so the
            // five invoices show "5 Items".
            amount.SummaryItem.SummaryType = SummaryItemType.Count;
            amount.SummaryItem.DisplayFormat = "{0} Items";
            // A read-only list with a check column: the view stays editable, so that a click ticks
            // a row, and the invoice columns themselves are not.
            foreach (ExtGridColumn column in view.Columns)
            {
                column.OptionsColumn.AllowEdit = false;
            }

            view.HasCheckableColumn = true;
            view.HasDrilldownColumn = true;
            view.HasDeleteColumn = true;
            view.ShowCopyToClipboardInContext = true;
            view.OptionsSelection.MultiSelect = true;
            view.OptionsView.ShowFooter = true;
            view.CustomiseRowCountText = true;
            view.ColoriseRowCountCell = true;
            view.OptionsFind.AlwaysVisible = true;
            view.ShowFindPanelClearAsIcon = true;
            view.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.ShowAlways;
            view.CustomiseEditFilterButtonLabel = true;
            view.EmptyOrNullResultsMessage = "No invoices match the search";
            // Its layout, the searchable columns and the grouping are kept between runs; the
            // auto-filter row reads comparisons, the matches are highlighted, the filter editor is
            // trimmed and the column menu has the conditional formatting rules.
            view.AllowSearchableColumnCustomisation = true;
            view.AllowGroupStatePersistence = true;
            // The view's own save method is hooked to its save request, so a request writes the
            // extras the same way closing the window does.
            view.RequireSaveExtras += view.SaveGridExtras;
            view.OptionsView.ShowAutoFilterRow = true;
            view.HighlightFilterResults = true;
            view.CustomiseFilterEditor = true;
            view.UseModifiedFilterEditor = true;
            view.OptionsMenu.ShowConditionalFormattingItem = true;
            view.UseSmartConditionalFormatting = true;
            // Rows that are not invoices get no drill-down button. An overdue invoice gets the
            // special one, and any other invoice gets the plain one.
            view.DrillDownState += (s, e) => e.DrillDownState = !(e.Row is Invoice i) ? DrillDownState.Hidden : i.IsOverdue ? DrillDownState.Special : DrillDownState.Enabled;
            view.DeleteState += (s, e) => e.DrillDownState = e.Row is Invoice i && i.Paid ? DeleteState.Hidden : DeleteState.Enabled;
            view.DrillDownClicked += (s, e) => SetBlinkyMessage(_invoices, "Open invoice " + ((Invoice)e.Row).Number + ".", Severity.Information);
            // Deleting removes the invoice from _ledger, the list the grid is bound to.
            view.DeleteClicked += (s, e) => _ledger.Remove((Invoice)e.Row);
            // The count is taken over the whole ledger each time, so ticking two rows shows "2
            // invoices ticked".
            view.CheckColumnCheckedChanged += (s, e) => _status.Text = _ledger.Count(i => i.Checked) + " invoices ticked";
            view.EndInit();
            ((ISupportInitialize)_invoices).EndInit();
            // The data source is set only after both EndInit calls, once the columns exist.
            _invoices.DataSource = _ledger;

            var filter = new TextBox { Location = new Point(110, 10), Width = 200 };
            // Every keystroke reapplies the filter with the box's full text.
            filter.TextChanged += (s, e) => _invoices.ApplyFilterText(filter.Text);
            var reload = new Button { Text = "Reload", Location = new Point(330, 8), AutoSize = true };
            reload.Click += (s, e) => Reload(view);
            var add = new Button { Text = "Add invoice", Location = new Point(420, 8), AutoSize = true };
            // A new invoice's number is 1000 plus the row count plus one, so with the five
            // starting invoices the next is 1006. Its amount is left at zero.
            add.Click += (s, e) => _ledger.Add(new Invoice { Number = 1000 + _ledger.Count + 1, Customer = "New customer", Due = DateTime.Today.AddDays(30) });

            var customers = new BindingList<Client>
            {
                new Client { Code = "ACM", Name = "Acme Plumbing", City = "Hobart" },
                new Client { Code = "BOL", Name = "Bolt & Co", City = "Launceston" },
                new Client { Code = "CRA", Name = "Crane Hire", City = "Devonport" }
            };
            var lookUp = new ExtGridLookUpEdit { Location = new Point(110, 12), Width = 200 };
            lookUp.Properties.DataSource = customers;
            lookUp.Properties.DisplayMember = nameof(Client.Name);
            lookUp.Properties.ValueMember = nameof(Client.Code);
            // The look-up shows a client's Name but writes its Code on each change. The starting
            // value "ACM" therefore shows as the first client's name.
            lookUp.DataBindings.Add(nameof(lookUp.EditValue), _payment, nameof(Payment.CustomerCode), true, DataSourceUpdateMode.OnPropertyChanged);
            var search = new ExtSearchLookupEdit { Location = new Point(440, 12), Width = 200 };
            search.Properties.DataSource = customers;
            search.Properties.DisplayMember = nameof(Client.Name);
            search.Properties.ValueMember = nameof(Client.Code);
            search.AddOrderedVisibleColumn(nameof(Client.Name), "Customer");
            search.AddOrderedVisibleColumn(nameof(Client.City), "City");
            // The search edit is bound to the same Payment property, so through
            // CustomerCodeChanged it follows the look-up and the look-up follows it.
            search.ApplyBindingAndFormatting(_payment, nameof(Payment.CustomerCode));

            // The grid fits its height to its rows, down to 15 pixels above the foot of its panel.
            var top = new Panel { Dock = DockStyle.Top, Height = 40 };
            top.Controls.AddRange(new Control[] { new Label { Text = "Filter", Location = new Point(10, 13), AutoSize = true }, filter, reload, add });
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 50 };
            bottom.Controls.AddRange(new Control[]
            {
                new Label { Text = "Paid by", Location = new Point(10, 15), AutoSize = true }, lookUp,
                new Label { Text = "Search", Location = new Point(340, 15), AutoSize = true }, search
            });
            var middle = new ListScreen { Dock = DockStyle.Fill };
            // The invoice grid and the receipts sit in the list-screen panel, so their layouts are
            // saved as a list screen's.
            middle.Controls.AddRange(new Control[] { _invoices, Receipts() });
            var page = tabs.TabPages.Add("Grid");
            // The filling panel is added first because docking runs from the last control back.
            // This lets the top and bottom panels claim their edges before it fills the rest.
            page.Controls.AddRange(new Control[] { middle, bottom, top });
            view.AutoResizeBasedOnRows = true;
            // After the window has loaded, the cached layout is restored first and the extras
            // second. Closing the window saves the extras again.
            Load += (s, e) =>
            {
                _invoices.LoadCachedState();
                view.LoadGridExtras();
            };
            FormClosed += (s, e) => view.SaveGridExtras();
        }

        /// <summary>The host loads the ledger again when the grid asks for it.</summary>
        private void RefreshList(UINotificationArgs args)
        {
            if (args.ObjectType == typeof(Invoice))
            {
                // The ledger is copied into a new list holding the same invoices, and the grid is
                // rebound to it. Any other object type is ignored.
                _ledger = new BindingList<Invoice>(_ledger.ToList());
                _invoices.RefreshDataSource(_ledger);
            }
        }

        /// <summary>Empties the grid, which then says it is loading, and brings the ledger back a moment later.</summary>
        private void Reload(ExtGridView view)
        {
            // The grid enters its loading state and is shown an empty list before the timer
            // starts.
            view.StartLoadingData();
            _invoices.RefreshDataSource(new BindingList<Invoice>());
            var timer = new Timer { Interval = 1500 };
            // The timer disposes itself on its first tick, so it fires only once, about 1.5
            // seconds later. That tick rebinds _ledger and ends the loading state.
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                _invoices.RefreshDataSource(_ledger);
                view.LoadingDataComplete();
            };
            timer.Start();
        }

        /// <summary>The receipts, whose dates and amounts edit in their cells, in a calendar and a calculator, by their rules.</summary>
        private static ExtGridControl Receipts()
        {
            var receipts = new ExtGridControl { Name = "Receipts", Location = new Point(790, 0), Size = new Size(380, 160), ToolTipController = new ExtToolTipController() };
            var view = new ExtGridView { Name = "ReceiptsView", SuppressValidationRules = false };
            ((ISupportInitialize)receipts).BeginInit();
            view.BeginInit();
            receipts.MainView = view;
            // The Received column edits through a date editor, and the Amount column edits through
            // a calculator.
            AddColumn(view, nameof(Receipt.Received), "Received", 150).ColumnEdit = new RepositoryItemExtDateEdit();
            var amount = AddColumn(view, nameof(Receipt.Amount), "Amount", 150);
            amount.ColumnEdit = new ExtRepositoryItemCalcEdit();
            amount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            amount.DisplayFormat.FormatString = "c2";
            view.EndInit();
            ((ISupportInitialize)receipts).EndInit();
            // Both starting amounts lie under the setter's 100,000 limit; a larger one here would
            // throw while the list is built.
            receipts.DataSource = new BindingList<Receipt>
            {
                new Receipt { Received = DateTime.Today.AddDays(-3), Amount = 480.5m },
                new Receipt { Received = DateTime.Today, Amount = 1000m }
            };
            return receipts;
        }

        private static ExtGridColumn AddColumn(ExtGridView view, string field, string caption, int width)
        {
            // The column's name is "col" plus the field, for example "colAmount". It is made
            // visible only after it has been added to the view's columns.
            var column = new ExtGridColumn { FieldName = field, Caption = caption, Name = "col" + field, Width = width };
            view.Columns.Add(column);
            column.Visible = true;
            return column;
        }
    }
}
