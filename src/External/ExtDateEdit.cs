/*
 * Adapts a DevExpress date editor to the application's data-binding, styling and validation
 * framework. ApplyBindingAndFormatting binds EditValue to a business-object property and sets a
 * short-date mask. It also decides from the object's rule descriptors and the property's type
 * whether empty input is allowed; ParseEditValue and ExtractParsedValue then turn cleared text
 * into null, the previous value or a minimum date. DateTime values passing through
 * OnEditValueChanging are converted to the configured DateTimeKind, and key and mouse-wheel
 * handlers step the date by a day or open the popup. Minimum-date errors from OnValidating and
 * from the binding's completion event are shown as a blinky on the nearest IViewContainer
 * ancestor. The shared _hasShownInvalidMessage flag lets later EditValue sets, successful
 * validation or a successful binding clear that message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using TextBoxMaskBox = DevExpress.XtraEditors.TextBoxMaskBox;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	/// <summary>
	/// Implements the framework's control interfaces mostly by forwarding to auto-properties, the
	/// FieldDisplayState instance, or the force-enabled and force-visible helpers built in
	/// InitializeComponent.
	/// </summary>
	[DesignTimeVisible(true)]
	public class ExtDateEdit : DevExpress.XtraEditors.DateEdit, IStandardControl, IBindableAndFormattable, IQAControl, ICanCutCopyPasteUndo, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IInputControlState, IControlState
	{
		/// <summary>
		/// Backing value for IsPreFilled; the setter also copies it into _displayState.
		/// </summary>
		private bool _isPreFilled;
		private DateTimeKind _dateTimeKind;
		private readonly FieldDisplayState _displayState;
		/// <summary>
		/// Starts empty rather than null, so the getter matches the designer DefaultValue of "".
		/// </summary>
		private string _hoverHelpControlTag = string.Empty;
		/// <summary>
		/// Runs once for the type, before the first instance is created, so the editor registration
		/// is in place before any ExtDateEdit is built.
		/// </summary>
		static ExtDateEdit()
		{
			EditorRegistrationInfoExtensions.RegisterExtDateEdit(EditorRegistrationInfo.Default);

		}
		private DateTime _minValue = SqlDateTime.MinValue.Value;

		private const string _propertyName = "EditValue";           // note that we bind to this property (which points to the editor's static value)
		
		#region Constructor
		public ExtDateEdit()
			: base()
		{
			
			// Creates the component container and the force-state helpers that ForceDisabled and
			// ForceHidden read, so it must run before those properties are touched.
			InitializeComponent();
			Margin = new Padding(3, 8, 0, 0);
			if (!DesignMode)
			{
				//Remove the celendar artwork
				Properties.LookAndFeel.UseDefaultLookAndFeel = true;
				Properties.LookAndFeel.UseWindowsXPTheme = true;
				// Makes the displayed text follow the edit mask, so formatted and edited text look
				// the same.
				Properties.Mask.UseMaskAsDisplayFormat = true;
				this.MenuManager = HuxleyMenuManager.Default;
				Properties.VistaDisplayMode = DefaultBoolean.False;
			}
			// Every style call (CustomStylesEnabled, IsPreFilled, binding, Enabled changes) goes
			// through this one instance.
			_displayState = new FieldDisplayState(this);
		}

		[Browsable(true), DefaultValue(true)]
		public bool CustomStylesEnabled
		{
			get { return _displayState.CustomStylesEnabled; }
			set { _displayState.CustomStylesEnabled = value; }
		}

		#endregion
		
		#region Properties
		public override string EditorTypeName
		{
			get
			{
				return "ExtDateEdit";
			}
		}
		
		public override object EditValue
		{
			get
			{
				return base.EditValue;
			}
			// The blinky is cleared only if it is visible and was raised by this control's own
			// minimum-date handling; the flag is reset for any assignment, so an invalid date is
			// forgotten once a new value is set.
			set
			{
				//Make sure that this happens on the UI Thread
				CrossThreadHelper.InvokeSafe(this, () =>
				{
					if (IsBlinkyVisible)
					{
						if (_hasShownInvalidMessage == true)
						{

							IViewContainer viewContainer = FindContainer(this);
							if (viewContainer != null)
								viewContainer.ClearBlinky(this);
						}
					}

					_hasShownInvalidMessage = false;

					base.EditValue = value;
				});
			}
		}

		public Color NonPreFillForeColor { get; set; }
		public bool IsPreFilled
		{
			get
			{
				return _isPreFilled;
			}
			// Both branches restyle and raise DisplayStateChanged. The false branch also restores
			// NonPreFillForeColor after ApplyStyle, so that colour wins over whatever the style
			// set.
			set
			{
				_isPreFilled = value;
				_displayState.IsPreFilled = _isPreFilled;
				_displayState.ApplyStyle();
				if (value)
				{
					if (DisplayStateChanged != null)
						DisplayStateChanged(this, EventArgs.Empty);
				}
				else
				{
					Properties.Appearance.ForeColor = NonPreFillForeColor;
					if (DisplayStateChanged != null)
						DisplayStateChanged(this, EventArgs.Empty);
				}
			}
		}

		[DefaultValue(DateTimeKind.Unspecified)]
		[Browsable(true)]
		[Description("The DateTimeKind of the DateTimes that are created by this control and returned from the EditValue and DateTime properties")]
		[Category("Data")]
		public DateTimeKind DateTimeKind
		{
			// Re-assigns the current DateTime through the EditValue setter, so an existing value
			// is converted with ToKind to the new kind straight away; null or non-DateTime values
			// stay as they are.
			set
			{
				_dateTimeKind = value;

				if (EditValue is DateTime)
				{
					EditValue = ((DateTime)EditValue).ToKind(DateTimeKind);
				}
			}
			get
			{
				return _dateTimeKind;
			}
		}
		#endregion
		#region overriden methods
		protected override PopupBaseForm CreatePopupForm()
		{
			return new ExtPopupDateEditForm(this);
		}
		/// <summary>
		/// Normalises every incoming DateTime to DateTimeKind before the base raises its events;
		/// null passes through unchanged.
		/// </summary>
		protected override void OnEditValueChanging(ChangingEventArgs e)
		{
			if (e.NewValue is DateTime)
			{
				DateTime date = (DateTime) e.NewValue;
				e.NewValue = date.ToKind(DateTimeKind);
			}

			base.OnEditValueChanging(e);
		}
		/// <summary>
		/// The fallback is MinDateRestriction if set, else SqlDateTime.MinValue. For null input, or
		/// input the base parses to DateTime.MinValue, the previous DateTime value is kept instead
		/// when there is one. For example, clearing the text of a field that held a date gives back
		/// that old date, not the minimum.
		/// </summary>
		protected override object ExtractParsedValue(ConvertEditValueEventArgs e)
		{
			DateTime toReturn = MinDateRestriction.HasValue ? MinDateRestriction.Value : SqlDateTime.MinValue.Value;
			if (e.Value == null || base.ExtractParsedValue(e).Equals(DateTime.MinValue))
			{
				if (this.OldEditValue is DateTime)
				{
					toReturn = (DateTime) this.OldEditValue;
				}
			}
			else
			{
				toReturn = (DateTime) base.ExtractParsedValue(e);
			}
			
			// get the data binding and if we're bound to a date time, return the datetime 
			// or if otherwise we're bound to something else, return DateTime.MinValue 
			// this is so that the object doesn't have a null date, and if it does, throws an error  message
			Binding dataBinding = DataBindings[_propertyName];
			// Reflection looks up the bound field on the data source's type. Any exception, such
			// as a missing property, is swallowed and the nullable handling below is used.
			if (dataBinding != null && 
				dataBinding.IsBinding)
			{
				try
				{
					// if it's a non-nullable datetime return the non datetime
					Type bindingToType = dataBinding.DataSource.GetType().GetProperty(dataBinding.BindingMemberInfo.BindingField).PropertyType;
					// A non-nullable DateTime target never receives null: it gets the fallback or
					// previous date even for null input.
					if (bindingToType == typeof(DateTime))
					{
						return toReturn;
					}
				}
				catch (Exception)
				{
				}
			}

			// otherwise validate null dates
			if (e.Value == null)
			{
				return null;   // if we're not binding to a non-nullable DateTime, perform nullable datetime 
			}
			return toReturn;
		}
		/// <summary>
		/// Subscribed in ApplyBindingAndFormatting. Empty text becomes null unless AllowNullInput
		/// is False; in that case Undo restores the previous text and e.Value stays an empty
		/// string. Default counts as allowing null here.
		/// </summary>
		private void ExtDateEdit_ParseEditValue(Object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
		{
			bool blnControlReset = false;

			if (e.Value != null)
			{
				if (e.Value.ToString() == string.Empty)
				{
					if (Properties.AllowNullInput == DevExpress.Utils.DefaultBoolean.False)
					{
						Undo();
						blnControlReset = true;
					}
					if (!blnControlReset)
					{
						e.Value = null;
					}
				}
			}
		}
		#region maskBox event handlers

		/// <summary>
		/// Hooks the inner mask box's wheel events as soon as the box is created.
		/// </summary>
		protected  override TextBoxMaskBox CreateMaskBoxInstance()
		{
			TextBoxMaskBox maskBox = base.CreateMaskBoxInstance();

			maskBox.MouseWheel += maskBox_MouseWheel;

			return maskBox;
		}

		/// <summary>
		/// After Back or Delete has cleared the value (_isDeleting), a text change while the value
		/// is still null or DBNull re-asserts null and returns without the base handling.
		/// </summary>
		protected override void OnMaskBox_ValueChanged(object sender, EventArgs e)
		{
			if (_isDeleting)
			{
				if(EditValue == null || EditValue == DBNull.Value)
				{
					EditValue = null;
					return;
				}
			}

			try
			{
				// IsUserTyping is true only while the base processes the change; finally resets it
				// even if the base throws.
				IsUserTyping = true;
				base.OnMaskBox_ValueChanged(sender, e);
			}
			finally
			{
				IsUserTyping = false;
			}
		}

		void maskBox_MouseWheel(object sender, MouseEventArgs e)
		{
			((e as DevExpress.Utils.DXMouseEventArgs).Handled) = true;
		}

		#endregion




		#endregion

		#region IStandardControl Members

		public StandardControlType ControlType
		{
			get { return StandardControlType.DateEdit; }
		}

		[Browsable(true),Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file"),DefaultValue("")]
		public string HoverHelpControlTag
		{
			get { return _hoverHelpControlTag; }
			set { _hoverHelpControlTag = value; }
		}

		/// <summary>
		/// Holds the field/property to bind to
		/// </summary>
		[Browsable(true),Category("Huxley"),DefaultValue(null)]
		public string BindingControlSource
		{
			get;
			set;
		}

		#endregion

		#region IBindableAndFormattable Members
		// required for IBindableAndFormattable
		string IBindableAndFormattable.BoundPropertyName
		{
			get
			{
				return _propertyName;
			}
		}

		/// <summary>
		/// Apply the binding to the business object and the 
		/// appropriate formatting
		/// </summary>
		/// <param name="objectToBindTo"></param>
		/// <param name="propertyToBind"></param>
		public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
		{
			//we want the EditValue property
			if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
			{
				// When InvalidateBinding returns false, the method leaves the binding, mask and
				// styles unchanged.
				return;
			}
			if (objectToBindTo == null)
			{
				return;
			}
			// we need to catch exceptions in this data bind complete event handler as an 
			// internal DevExpress method basically relays the information about what the 
			// problem with databinding is
			Binding bind = new Binding(_propertyName, objectToBindTo, propertyToBind, true);
			bind.BindingComplete += bind_BindingComplete;
			DataBindings.Add(bind);
			Properties.NullDate = null;
			// Sets a DateTime mask with the standard short-date pattern "d" and no
			// auto-completion, and hooks the empty-text parsing above.
			Properties.Mask.MaskType = MaskType.DateTime;
			Properties.Mask.AutoComplete = AutoCompleteType.None;
			Properties.EditMask = "d";
			ParseEditValue += ExtDateEdit_ParseEditValue;

			//we need to set individual properties here to the stuff
			if (objectToBindTo == null)
			{
				_displayState.IsMandatory = false;
			}
			else
			{
				// Only rules for this property on the object's exact runtime type count.
				IEnumerable<IUIBusinessRuleDescriptor> propertyRules = null;

				if (objectToBindTo is IUIObject)
				{
					IEnumerable<IUIBusinessRuleDescriptor> allObjRules = ((IUIObject)objectToBindTo).GetObjectRules();
					if (allObjRules != null)
					{
						propertyRules =
							allObjRules.Where(
								x =>
								x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType());
					}
				}

				_displayState.IsReadOnly = this.Properties.ReadOnly;

				// AllowNullInput and ShowClear change only when at least one rule matches;
				// otherwise they keep their current values.
				if (propertyRules != null && propertyRules.Count() > 0)
				{
					// DateTimeRequired makes the field mandatory and forbids null input.
					_displayState.IsMandatory = propertyRules.RuleExists("CommonBusinessRules.DateTimeRequired");
					DefaultBoolean allowNullInputOverride = DefaultBoolean.True;

					if (propertyRules.RuleExists("CommonBusinessRules.DateTimeRequired"))
					{
						allowNullInputOverride = DefaultBoolean.False;
					}
					else
					{
						// the framework assumes that the underlying datatype of the property to bind to is
						// null-able. this can result in obscure errors if this isn't the case
						Type underlyingType = objectToBindTo.GetType().GetProperty(propertyToBind).PropertyType;

						// are we nullable?
						if (!underlyingType.IsGenericType)
						{
							// no
							if (underlyingType != typeof (Nullable))
							{
								allowNullInputOverride = DefaultBoolean.False;
							}
						}
						else
						{
							// we're a generic type, are we a nullable one?
							if (underlyingType.GetGenericTypeDefinition().Name != typeof (Nullable<>).Name)
							{
								allowNullInputOverride = DefaultBoolean.False;
							}
						}
					}

					// For example, a DateTime? property with rules but no DateTimeRequired keeps
					// True and shows the clear button, while a plain DateTime property gets False
					// and no clear button.
					Properties.AllowNullInput = allowNullInputOverride;
					Properties.ShowClear = allowNullInputOverride == DefaultBoolean.True;
				}
			}
			// Restyles and notifies at the end of every binding that gets past the early returns.
			_displayState.ApplyStyle();
			if (DisplayStateChanged != null)
				DisplayStateChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Key handlers

		private static char? _dateSeparator;

		/// <summary>
		/// Cached on first access from the current thread's culture and shared by all instances, so
		/// a later culture change is not picked up. A culture separator of "-" gives '-'; an empty
		/// separator falls back to '/'.
		/// </summary>
		public static char DateSeparator
		{
			get
			{
				if (_dateSeparator == null)
				{
					char[] separators = Thread.CurrentThread.CurrentCulture.DateTimeFormat.DateSeparator.ToCharArray();
					//Don't think this should ever happen, but if it does just use / as a default value.
					_dateSeparator = separators.Length > 0 ? separators[0] : '/';
				}

				return _dateSeparator.Value;
			}
		}

		/// <summary>
		/// Lets users type dots as separators; with a '/' culture, typing 1.2 goes into the mask as
		/// 1/2.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			//if we have a '.' convert it to our date separator
			if (e.KeyChar == '.')
			{
				e.KeyChar = DateSeparator;
			}

			base.OnKeyPress(e);
		}

		/// <summary>
		/// Accepts both top-row and numeric-keypad digits.
		/// </summary>
		private static bool IsKeyADigit(Keys key)
		{
			return (key >= Keys.D0 && key <= Keys.D9) || (key >= Keys.NumPad0 && key <= Keys.NumPad9); 
		}
		/// <summary>
		/// Compares the year of the edited DateTime with today's year as given by
		/// DateUtility.TodayForClient.
		/// </summary>
		private bool IsSameYear()
		{
			DateTime systemDate = DateUtility.TodayForClient();
			return DateTime.Year.Equals(systemDate.Year);
		}

		/// <summary>
		/// True when more than four characters are selected, as after SelectAll on a full date.
		/// </summary>
		private bool IsMoreThanFourSelection()
		{
			return SelectionLength > 4;
		}

		/// <summary>
		/// Default is treated as allowing null, as in ExtDateEdit_ParseEditValue.
		/// </summary>
		private bool IsAllowNullInputOrSetByDefault()
		{
			return Properties.AllowNullInput == DefaultBoolean.True || Properties.AllowNullInput == DefaultBoolean.Default;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			try
			{
				IsUserTyping = true;
				OnKeyDownImpl(e);
			}
			finally
			{
				IsUserTyping = false;
			}
		}

		/// <summary>
		/// Only Tab and the arrow keys reach base.OnKeyDown; every other key, including Back and
		/// Delete, is handled here or not forwarded.
		/// </summary>
		protected void OnKeyDownImpl(KeyEventArgs e)
		{
			// With a whole date selected, a typed digit narrows the selection to the first two
			// characters, so it overwrites only the leading part instead of the whole text.
			if (IsMoreThanFourSelection() && IsKeyADigit(e.KeyCode))
			{
				SelectionStart = 0;
				SelectionLength = 2;
			}

			// Reset on every key, so only the Back or Delete press that just cleared the value
			// affects the next OnMaskBox_ValueChanged.
			_isDeleting = false;

            TimeSpan fd = new TimeSpan(1, 0, 0, 0); // Advance one day
            switch (e.KeyCode)
			{
                // Keypad plus and minus open the popup when the date is in the current year; for
                // any other year they step the date one day forward or back.
                case Keys.Add:
					{
						if (IsSameYear())
						{
							ShowPopup();
							e.Handled = true;
						}
						else
						{
							DateTime = DateTime.AddDays(1);
							e.Handled = true;
						}
					}
					break;
                case Keys.Subtract:
					{
						if (IsSameYear())
						{
							ShowPopup();
							e.Handled = true;
						}
						else
						{
							DateTime = DateTime.Subtract(fd);
							e.Handled = true;
						}

					}
					break;
                case Keys.Space:
					{
						ShowPopup();
						e.Handled = true;
						break;
					}
				// With a large selection and nulls allowed, clears the value and pushes the null
				// to the data source at once, then flags the deletion for OnMaskBox_ValueChanged.
				case Keys.Back:
					{
						if (IsMoreThanFourSelection() && IsAllowNullInputOrSetByDefault())
						{
							EditValue = null;
							this.WriteValueToDataSource();
							_isDeleting = true;
						}
						break;
					}
				case Keys.Delete:
					{
						if (IsMoreThanFourSelection() && IsAllowNullInputOrSetByDefault())
						{
							EditValue = null;
							this.WriteValueToDataSource();
							_isDeleting = true;
						}
					}
					break;
				// Escape only closes an open popup; it is not forwarded to the base.
				case Keys.Escape:
					{
						if (IsPopupOpen)
						{
							ClosePopup();
						}
					} break;
				case Keys.Tab:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					{
						base.OnKeyDown(e);

					} break;
			}

		}

		protected override bool IsMaskBoxAvailable { get { return true; } }

        /// <summary>
        /// Read-only to callers; true only during OnKeyDown and mask-box value changes.
        /// </summary>
        public bool IsUserTyping { get; private set; }
    #endregion

		/// <summary>
		/// Wheel up adds a day and wheel down subtracts one; a zero Delta does nothing.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (e.Delta > 0)//scroll up
			{
				DateTime = DateTime.AddDays(1);
			}
			if (e.Delta < 0)//scroll down
			{
                // Make sure DateTime is not MinValue before subtracting a day.
                if (DateTime >= DateTime.MinValue.AddDays(1))
                {
                    DateTime = DateTime.AddDays(-1);
                }
            }

		}

		#region display state override changes
		/// <summary>
		/// Restyles after the base has updated Enabled, then notifies listeners.
		/// </summary>
		protected override  void OnEnabledChanged(EventArgs e)
		{
 			 base.OnEnabledChanged(e);
			 _displayState.ApplyStyle();
			 if (DisplayStateChanged != null)
				 DisplayStateChanged(this, EventArgs.Empty);

		}
		#endregion

		#region IQAControl Members
		#region Context

		/// <summary>
		/// Attached to Leave in InitializeComponent; it does nothing.
		/// </summary>
		private void ExtDateEdit_Leave(object sender, EventArgs e)
		{
		}
		
		#endregion

		[DefaultValue(null)]
		public string QAControlTag { get; set; }

		[DefaultValue(false)]
		public bool QAUseNameAsTag { get; set; }

		/// <summary>
		/// Gets/sets a boolean indicating whether the blinky should be visible
		/// </summary>
		[DefaultValue(false)]
		public bool IsBlinkyVisible { get; set; }

		/// <summary>
		/// Gets/sets a BlinkyType enum indicating the type of the blinky
		/// </summary>
		[DefaultValue(0)]
		public int BlinkyType { get; set; }

		/// <summary>
		/// Gets/sets a string message to show in the blinky
		/// </summary>
		[DefaultValue(null)]
		public string BlinkyMessage { get; set; }


		public QAControlName QAControlType
		{
			get { return QAControlName.ExtDateEdit; }
		}

		/// <summary>
		/// Gets the length of text in the textbox
		/// </summary>
		public int TextLength
		{
			// Returns 0 when Text is null.
			get
			{
				if (this.Text != null)
				{
					return this.Text.Length;
				}
				return 0;
			}
		}
		#endregion

		#region Focus events

		/// <summary>
		/// Selecting on focus and on the first click lets a user overwrite the whole date.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.SelectAll();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (this.CanFocus)
			{
				this.SelectAll();
			}
		}

		/// <summary>
		/// Only the first click after gaining focus selects all; later clicks place the caret
		/// normally until OnLostFocus resets the flag.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (!_isFirstTimeClicked)
			{
				this.SelectAll();
				_isFirstTimeClicked = true;
			}
		}

		private bool _isFirstTimeClicked;
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			_isFirstTimeClicked = false;
		}
		#endregion

		#region Validating
		[DefaultValue(null)]
		public DateTime? MinDateRestriction { get; set; }

		/// <summary>
		/// If the date is less than the restricted minDate, display a message and don't allow it to pass
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			// Text that DateTime.TryParse cannot read counts as no date and passes the minimum
			// check.
			DateTime parsedDate;
			DateTime? date = DateTime.TryParse(this.Text, out parsedDate) ? parsedDate : (DateTime?)null;

			// The check runs only inside an IViewContainer; otherwise a flag left by
			// bind_BindingComplete still decides whether validation is cancelled.
			IViewContainer viewContainer = FindContainer(this);
			if (viewContainer != null)
			{
			    DateTime minDate = MinDateRestriction ?? SqlDateTime.MinValue.Value;

			    if (date.HasValue && date.Value < minDate)
			    {
					// The localised message is formatted with the minimum as a short date, and
					// focus is pulled back to the field.
					string blinky = string.Format(ExceptionCodes.DateMinSet.GetLocalisedText(viewContainer.Controller.ProductProfile, "DateMinSet"), minDate.ToShortDateString());
					viewContainer.SetBlinkyMessage(this, blinky, Severity.Error);
			        this.Focus();
                    _hasShownInvalidMessage = true;
			    }
                else
                {
                    if (IsBlinkyVisible)
                    {
                        if (_hasShownInvalidMessage == true)
                            viewContainer.ClearBlinky(this);
                    }
                    _hasShownInvalidMessage = false;
                }
			}
            // While the flag is set, validation is cancelled and base validation is skipped, so
            // focus cannot leave with an out-of-range date.
            if (_hasShownInvalidMessage == true)
            {
                e.Cancel = true;
                return;
            }
			base.OnValidating(e);
		}

		#endregion

		#region helper methods
		private bool _isDeleting;
		private bool _hasShownInvalidMessage;
		private bool _lastBindingFailed;

		/// <summary>
		/// A DateMinSet HuxleyDataException shows a localised blinky, sets both flags and cancels
		/// the binding update. A later successful binding clears the blinky if a message is shown.
		/// Any completion that is not a DateMinSet failure resets both flags.
		/// </summary>
		private void bind_BindingComplete(object sender, BindingCompleteEventArgs e)
		{
			if (e.BindingCompleteState == BindingCompleteState.Exception && e.Exception is HuxleyDataException)
			{
				HuxleyDataException hde = e.Exception as HuxleyDataException;
				if (hde.ExceptionCode == ExceptionCodes.DateMinSet)
				{
					IViewContainer viewContainer = FindContainer(this);
					if (viewContainer != null)
					{
						string message = hde.ExceptionCode.GetLocalisedText(viewContainer.Controller.ProductProfile, "Date");
						viewContainer.SetBlinkyMessage(this, message, Severity.Error);
						_hasShownInvalidMessage = true;
						_lastBindingFailed = true;
						Focus();
					}
					e.Cancel = true;
					return;
				}
			}
            if (_lastBindingFailed && e.BindingCompleteState == BindingCompleteState.Success)
            {
                if (!string.IsNullOrEmpty(this.BlinkyMessage))
                {
                    IViewContainer viewContainer = FindContainer(this);
                    if (viewContainer != null)
                    {
                        viewContainer.ClearBlinky(this);
                    }
                }
            }
			_lastBindingFailed = false;
            _hasShownInvalidMessage = false;
		}

		/// <summary>
		/// Returns true for any exception without looking at it.
		/// </summary>
		protected override bool OnInvalidValue(Exception sourceException)
		{
			
			return true;
		}

		/// <summary>
		/// Walks up the Parent chain and returns the first control implementing IViewContainer,
		/// including this one; it returns null at the top.
		/// </summary>
		private IViewContainer FindContainer(Control control)
		{

			if (control == null)
			{
				return null;
			}
			IViewContainer viewContainer = control as IViewContainer;
			if (viewContainer != null)
			{
				return viewContainer;
			}
			return FindContainer(control.Parent);
		}

        #endregion
        #region ISupportInitialize Members

        /// <summary>
        /// Empty, but virtual so derived controls can add initialisation steps.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }

        #endregion
    
		/// <summary>
		/// Re-declared only to keep the menu manager out of designer serialisation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public IDXMenuManager MenuManager
		{
			get { return base.MenuManager; }
			set { base.MenuManager = value; }
		}

		#region Forced Enabled Stuff

		/// <summary>
		/// When this is surfaced, a forced disabled control will remain forced disabled 
		/// regardless of the enabled value being set on the actual control
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public bool ForceDisabled
		{
			get { return _forceEnabledState.ForceDisabled; }
			// Delegates to the helper created in InitializeComponent and pointed at this control.
			set { _forceEnabledState.ForceDisabled = value; }
		}

		#endregion

		/// <summary>
		/// When this is surfaced, a forced hidden control will remain forced hidden 
		/// regardless of the visibility value being set on the actual control
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public bool ForceHidden
		{
			get { return _forceVisibleState.ForceHidden; }
			set { _forceVisibleState.ForceHidden = value; }
		}

		#region Control States (inherit state from dependent controls)
		[DefaultValue(ControlState.Default)]
		public ControlState CurrentState { get; set; }

		/// <summary>
		/// Same instance as _displayState. DisplayStateChanged is a delegate-typed property, raised
		/// after ApplyStyle in IsPreFilled, ApplyBindingAndFormatting and OnEnabledChanged.
		/// </summary>
		public FieldDisplayState DisplayState { get { return _displayState; } }
		public EventHandler DisplayStateChanged { get; set; }
		#endregion 

		#region Designer Components (required)
		private System.ComponentModel.IContainer components;
		private VALNEVIK.Huxley.UI.Controls.External.RepositoryItemExtDateEdit fProperties;
		private VALNEVIK.Huxley.UI.Controls.ForceEnabledState _forceEnabledState;
		private VALNEVIK.Huxley.UI.Controls.ForceVisibleState _forceVisibleState;

		/// <summary>
		/// Disposes components, the container passed to both force-state helpers, before the base
		/// dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
        
		/// <summary>
		/// Builds the component container and the force-state helpers, points each helper at this
		/// control and wires the Leave handler. SuspendLayout/ResumeLayout and the
		/// BeginInit/EndInit pairs bracket the property setup.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.fProperties = new VALNEVIK.Huxley.UI.Controls.External.RepositoryItemExtDateEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties.VistaTimeProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState = new VALNEVIK.Huxley.UI.Controls.ForceEnabledState(this.components);
            // 
            // _forceVisibleState
            // 
            this._forceVisibleState = new VALNEVIK.Huxley.UI.Controls.ForceVisibleState(this.components);
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState.AppliesTo = this;
            // 
            // _forceVisibleState
            // 
            this._forceVisibleState.AppliesTo = this;
            // 
            // fProperties
            // 
            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fProperties.Name = "fProperties";
            // 
            // VistaTimeProperties
            // 
            this.fProperties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // ExtDateEdit
            // 
            this.Leave += new System.EventHandler(this.ExtDateEdit_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.fProperties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);

		}

		#region ICanCutCopyPasteUndo Members

		/// <summary>
		/// Forward to the editor's own selection and undo members.
		/// </summary>
		int ICanCutCopyPasteUndo.SelectionLength
		{
			get { return this.SelectionLength; }
			set { this.SelectionLength = value; }
		}

		bool ICanCutCopyPasteUndo.CanUndo
		{
			get { return this.CanUndo; }
		}
		#endregion

		#endregion
		
	}
}
