/*
 * Wraps a masked text editor whose value lives in EditValue, read and written as a SecureString
 * through SecureText or as a plain string through NonSecureText. ApplyBindingAndFormatting binds
 * SecureText to a property of a data object and reads that object's business rules to set the
 * maximum length and the mandatory flag. It then has the shared FieldDisplayState restyle the
 * control and raises DisplayStateChanged. A change of Enabled restyles the control and raises the
 * event the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public partial class CusPasswordControl : External.ExtTextEdit, API.Base.IBindableAndFormattable
    {
        private readonly FieldDisplayState _displayState;
        private const string _propertyName = "SecureText";
        public CusPasswordControl()
        {
            InitializeComponent();
            // Every character is shown as '*' on screen.
            Properties.PasswordChar = '*';
            _displayState = new FieldDisplayState(this);
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        public bool CustomStylesEnabled
        {
            get { return _displayState.CustomStylesEnabled; }
            set { _displayState.CustomStylesEnabled = value; }
        }

        System.Security.SecureString _secureEntry = new System.Security.SecureString();
        public System.Security.SecureString SecureText
        {
            get {
                    // One SecureString instance is reused. Each read clears it and refills it from
                    // the current EditValue text, so a reference kept from an earlier read changes
                    // with every later read.
                    _secureEntry.Clear();

                if (EditValue != null)
                {
                    string possibleSecureString = EditValue.ToString();
                    for (int i = 0; i < possibleSecureString.Length; i++)
                    {
                        char c = possibleSecureString[i];
                        _secureEntry.AppendChar(c);
                    }
                }

                return _secureEntry;
            }
                
            set
            {
                // The assigned characters become the edit text; the assigned instance itself is
                // not kept, so later reads never clear it.
                EditValue = value == null ? null : ToPlainText(value);
            }
        }

        /// <summary>
        /// Copies the secure characters into an unmanaged Unicode buffer and reads them into a
        /// managed string. The finally block zeroes and frees the buffer even if the read throws,
        /// and skips the free when the copy never allocated one.
        /// </summary>
        private static string ToPlainText(System.Security.SecureString secure)
        {
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(secure);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                    System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        public string NonSecureText
        {
            get
            {
                // A null EditValue reads as an empty string, never as null.
                return EditValue == null ? string.Empty : EditValue.ToString();
            }
            set
            {
                SecureText.Clear();
                EditValue = value;
                foreach (char chars in value.ToCharArray())
                {
                    SecureText.AppendChar(chars);
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        #region IBindableAndFormattable Members

        string API.Base.IBindableAndFormattable.BoundPropertyName
        {
            get { return _propertyName; }
        }

        public override void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            // When DataBindings.InvalidateBinding returns false the method returns at once, with
            // no binding, rule, style or event change.
            if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
                return;

            // With no object to bind to, no binding is added and the field stops being mandatory.
            // The style is still applied and the event still raised below.
            if (objectToBindTo == null)
            {
                _displayState.IsMandatory = false;
            }
            else
            {	
                // The binding targets SecureText, so bound values pass through its getter and
                // setter.
                DataBindings.Add(_propertyName, objectToBindTo, propertyToBind);
				
                IEnumerable<API.Base.IUIBusinessRuleDescriptor> matchingRules = null;

                if (objectToBindTo is API.Base.IUIObject)
                {
                    IEnumerable<API.Base.IUIBusinessRuleDescriptor> rulesDescriptor = ((API.Base.IUIObject)objectToBindTo).GetObjectRules();

                    if (rulesDescriptor != null)
                    {
                        // Only rules for the bound property and for the object's exact runtime
                        // type match. The query is lazy, so it runs again for Count and for each
                        // rule lookup.
                        matchingRules = from x in rulesDescriptor
                                        where x.PropertyName == propertyToBind && x.ObjectType == objectToBindTo.GetType()
                                        select x;
                    }
                }
				
				_displayState.IsReadOnly = Properties.ReadOnly;
				
                if (matchingRules != null && matchingRules.Count() > 0)
                {
                    // The first lookup's result is passed as the default of the second, which then
                    // sets MaxLength again.
                    Properties.MaxLength = UIRulesUtility.GetRuleParameter<int>(matchingRules, "CommonBusinessRules.StringRequiredLength", 0);    
					Properties.MaxLength = UIRulesUtility.GetRuleParameter<int>(matchingRules, "CommonBusinessRules.StringMaxLength", Properties.MaxLength);                  
                    // If no rule matched, IsMandatory keeps whatever value it had before this
                    // call.
                    _displayState.IsMandatory = UIRulesUtility.RuleExists(matchingRules, "CommonBusinessRules.StringRequired");
                }
            }
			
            // Styling runs after all flags are set, and listeners are told only after the style is
            // applied.
            _displayState.ApplyStyle();
            DisplayStateChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            _displayState.ApplyStyle();
            DisplayStateChanged?.Invoke(this, EventArgs.Empty);
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

        }
        #endregion
    }
}
