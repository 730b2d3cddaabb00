/*
 * Extends the DevExpress grid column with a searchable flag that marks the caption with an
 * asterisk, currency-format detection and money text, Visible change notification, standard
 * control metadata, and bindability through a lazily created BindingContext and DataBindings. At
 * run time, the constructor turns default cell trimming off and makes the auto-filter match from
 * the start of values. ExtGridColumnCollection makes a column view create ExtGridColumn instances.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtGridColumn : GridColumn, IStandardControl, IBindableComponent
    {
        /// <summary>
        /// Caption captured on the first IsSearchable assignment and restored whenever the column
        /// is searchable.
        /// </summary>
        private string _cachedCaption;
        /// <summary>
        /// The captured caption with an asterisk appended, shown while not searchable.
        /// </summary>
        private string _nonSearchableCaption;
        /// <summary>
        /// .NET standard currency format with two decimals.
        /// </summary>
        private const string LocalCurrencyNotation = "C2";
        private IContainer components;

        public delegate void ExtrasColumnPropertyChangedHandler(ExtrasColumnPropertyChangedArgs e);

        public enum ExtrasColumnProperty
        {
            IsSearchable
        }

        public class ExtrasColumnPropertyChangedArgs
        {
            public ExtGridColumn ExtGridColumn;
            public ExtrasColumnProperty Property;
        }

        /// <summary>
        /// Raised on every IsSearchable assignment, whether or not the value changed.
        /// </summary>
        public event ExtrasColumnPropertyChangedHandler IsSearchableChanged;

        public ExtGridColumn()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            // Only a Default trimming is replaced, so explicit settings stay; the other text
            // options are copied unchanged into the new TextOptions.
            if (AppearanceCell.TextOptions.Trimming == Trimming.Default)
            {
                var textOptions = new TextOptions(
                    AppearanceCell.TextOptions.HAlignment,
                    AppearanceCell.TextOptions.VAlignment,
                    AppearanceCell.TextOptions.WordWrap,
                    Trimming.None,
                    AppearanceCell.TextOptions.HotkeyPrefix);

                AppearanceCell.TextOptions.Assign(textOptions);
                // Without UseTextOptions, the assigned text options would not take effect on the
                // cells.
                AppearanceCell.Options.UseTextOptions = true;
            }

            // The auto-filter row matches values that begin with the typed text.
            OptionsFilter.AutoFilterCondition = AutoFilterCondition.BeginsWith;
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        private bool _isSearchable = true;

        [Browsable(false)]
        public bool IsSearchable
        {
            get
            {
                return _isSearchable;
            }

            set
            {
                // The caption is captured only while none is cached. For example, "Name" is cached
                // as "Name" with the non-searchable form "Name*"; later caption changes are not
                // picked up, and a blank caption is captured again on each assignment.
                if (string.IsNullOrWhiteSpace(_cachedCaption))
                {
                    // Cache the caption in case we need for later when the column is set to searchable again
                    _cachedCaption = Caption;

                    // Set a disabled caption 
                    _nonSearchableCaption = string.Format("{0}*", Caption);
                }

                _isSearchable = value;

                // Set grid column caption back to original 
                Caption = _isSearchable ? _cachedCaption : _nonSearchableCaption;

                if (IsSearchableChanged != null)
                {
                    IsSearchableChanged(new ExtrasColumnPropertyChangedArgs
                    {
                        ExtGridColumn = this,
                        Property = ExtrasColumnProperty.IsSearchable
                    });
                }
            }
        }

        [Browsable(false)]
        public bool IsCurrencyFormattedColumn
        {
            get
            {
                // The column's own format is checked first, then the editor's, using an exact
                // invariant match, so "c2" does not count.
                if (DisplayFormat != null && string.Equals(DisplayFormat.FormatString, LocalCurrencyNotation, StringComparison.InvariantCulture))
                {
                    return true;
                }

                return string.Equals(RealColumnEdit.DisplayFormat.FormatString, LocalCurrencyNotation, StringComparison.InvariantCulture);
            }
        }

        private bool _suppressWarningMessages;

        [Browsable(false)]
        [DefaultValue(null)]
        public ColumnFilterMode? DefaultFilterMode { get; set; }

        /// <summary>
        /// Returns null for columns without currency format. Otherwise the amount is formatted with
        /// the editor's format string when it is non-blank, else the column's, using the current
        /// culture.
        /// </summary>
        public string GetMoneyDisplayText(decimal val)
        {
            if (!IsCurrencyFormattedColumn)
            {
                return null;
            }

            if (RealColumnEdit.DisplayFormat != null
                && !string.IsNullOrWhiteSpace(RealColumnEdit.DisplayFormat.FormatString))
            {
                return val.ToString(RealColumnEdit.DisplayFormat.FormatString);
            }

            if (DisplayFormat != null)
            {
                return val.ToString(DisplayFormat.FormatString);
            }

            return null;
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                // Listeners are notified after the base value is set, on every assignment
                // including unchanged ones.
                base.Visible = value;
                InvokeOnVisibleChanged();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler OnVisibleChanged;

        private void InvokeOnVisibleChanged()
        {
            if (OnVisibleChanged == null)
            {
                return;
            }

            // The property name passed is "Visible".
            OnVisibleChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Visible"));
        }

        /// <summary>
        /// Find-panel options with no clear, find or close buttons and a 500 ms search delay.
        /// </summary>
        protected virtual ColumnViewOptionsFind CreateOptionsFind()
        {
            return new ColumnViewOptionsFind
            {
                ShowClearButton = false,
                ShowFindButton = false,
                ShowCloseButton = false,
                FindDelay = 500
            };
        }

        public StandardControlType ControlType => StandardControlType.EXTGRIDCOLUMN;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag { get; set; } = string.Empty;

        [DefaultValue(false)]
        [Browsable(false)]
        public bool SuppressWarningMessages
        {
            get { return _suppressWarningMessages; }
            set { _suppressWarningMessages = value; }
        }

        /// <summary>
        /// Created on first read when none has been assigned.
        /// </summary>
        private System.Windows.Forms.BindingContext _bindingContext = null;



        [Browsable(false)]
        public BindingContext BindingContext
        {
            get
            {
                if (_bindingContext == null)
                {
                    _bindingContext = new BindingContext();
                }

                return _bindingContext;
            }

            set { _bindingContext = value; }
        }

        /// <summary>
        /// Bound to this component and created on first access.
        /// </summary>
        private ControlBindingsCollection _dataBindings = null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (_dataBindings == null)
                {
                    _dataBindings = new ControlBindingsCollection(this);
                }

                return _dataBindings;
            }
        }

        #region Container resource clean up

        protected override void Dispose(bool disposing)
        {            
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Container resource clean up
    }

    public class ExtGridColumnCollection : GridColumnCollection
    {
        public ExtGridColumnCollection(ColumnView view)
            : base(view)
        {
        }

        /// <summary>
        /// Columns the view creates internally become ExtGridColumn instances, so the extended
        /// members are available on them.
        /// </summary>
        protected override GridColumn CreateColumn()
        {
            return new ExtGridColumn();
        }
    }
}
