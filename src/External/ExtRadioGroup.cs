/*
 * Extends the DevExpress RadioGroup for the Huxley UI by binding SelectedIndex to a data source.
 * When HasItemsTag is set, it reports the hover-help tag of the item under the mouse, and it
 * selects items by mnemonic character. InitializeComponent runs first and creates the component
 * container plus the force-disabled and force-hidden state objects. The ForceDisabled and
 * ForceHidden properties forward to those objects. Outside design mode, the constructor then
 * applies the default look-and-feel and the shared menu manager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtRadioGroup : RadioGroup, IStandardControlWithItems, IStandardControl, IBindableAndFormattable, IQAControl, ICanForceDisabled, ICanForceHidden
   
    {
        #region Constants

        /// <summary>
        /// The binding targets the selected position, so the bound source holds an item index, not
        /// an item value.
        /// </summary>
        private const string _propertyName = nameof(SelectedIndex);

        #endregion

        #region Fields

        /// <summary>
        /// Holds the force-state components and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ForceEnabledState _forceEnabledState;
        private ForceVisibleState _forceVisibleState;
        string IBindableAndFormattable.BoundPropertyName => _propertyName;

        private string _hoverHelpControlTag = string.Empty;

        #endregion

        #region Constructors and Destructors

        public ExtRadioGroup()
        {
            this.InitializeComponent();

            Margin = new Padding(3, 8, 0, 0);

            if (!DesignMode)
            {
                Properties.LookAndFeel.UseDefaultLookAndFeel = true;
                Properties.LookAndFeel.UseWindowsXPTheme = false;
                MenuManager = HuxleyMenuManager.Default;
            }

            MouseMove += ExtRadioGroupMouseMove;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs only when HasItemsTag is set. The event fires only when the hovered item's Tag text
        /// differs from the stored tag, and it is raised with null arguments. Moving off the items,
        /// or over an item without a Tag, keeps the last tag.
        /// </summary>
        private void ExtRadioGroupMouseMove(object sender, MouseEventArgs e)
        {
            if(HasItemsTag == false)
            {
                return;
            }

            var mousePosition = e.Location;

            var hoveredItem = GetHoveredItem(this, mousePosition);
            if (hoveredItem != null && hoveredItem.Tag != null)
            {
                var tag = hoveredItem.Tag.ToString();
                if (HoverHelpControlTag != tag)
                {
                    HoverHelpControlTag = tag;
                    HoverHelpControlTagChanged?.Invoke(this, null);
                }
            }
        }

        /// <summary>
        /// Returns the first item whose rectangle contains the point, or null when the point is
        /// over no item.
        /// </summary>
        private RadioGroupItem GetHoveredItem(RadioGroup radioGroup, Point mousePosition)
        {
            for (var i = 0; i < radioGroup.Properties.Items.Count; i++)
            {
                if (radioGroup.GetItemRectangle(i).Contains(mousePosition))
                {
                    return radioGroup.Properties.Items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns EditValue only when it already is a T, with no conversion. A null EditValue
        /// fails the type test and throws, even for reference types.
        /// </summary>
        public T GetValue<T>()
        {
            if (EditValue is T result)
            {
                return result;
            }

            throw new InvalidCastException($"Cannot cast value of type {EditValue?.GetType()} to {typeof(T)}.");
        }

        /// <summary>
        /// Stops at the first item whose Description matches the character under IsMnemonic.
        /// </summary>
        public bool ContainsMnemonic(char charCode)
        {
            var matched = false;

            for (var i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];

                if (IsMnemonic(charCode, item.Description))
                {
                    matched = true;
                    break;
                }
            }

            return matched;
        }

        /// <summary>
        /// Focuses the control and selects the first matching item by index; a bound source then
        /// receives that index.
        /// </summary>
        public bool HandleMnemonic(char charCode)
        {
            var matched = false;

            for (var i = 0; i < Properties.Items.Count; i++)
            {
                var item = Properties.Items[i];

                if (IsMnemonic(charCode, item.Description))
                {
                    Focus();

                    SelectedIndex = i;

                    matched = true;
                    break;
                }
            }

            return matched;
        }

        #endregion

        #region IStandardControlWithItems Members

        public StandardControlType ControlType => StandardControlType.RadioGroup;

        #endregion

        #region IStandardControl Members

        public event EventHandler HoverHelpControlTagChanged;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get => _hoverHelpControlTag;
            // Setting the tag directly raises no event; HoverHelpControlTagChanged fires only from
            // mouse movement.
            set { _hoverHelpControlTag = value; }
        }
        
        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        /// <summary>
        /// Turns on hover-tag tracking in the MouseMove handler.
        /// </summary>
        public bool HasItemsTag { get; set; }
        #endregion

        #region IBindableAndFormattable Members

        /// <summary>
        /// Binding is added without Format or Parse handlers, so SelectedIndex and the source
        /// property exchange values as they are.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            if (objectToBindTo == null)
            {
                return;
            }

            DataBindings.Add(
                _propertyName,
                objectToBindTo,
                propertyToBind,
                true,
                DataSourceUpdateMode.OnPropertyChanged);
        }

        #endregion

        #region IQAControl Members

        [DefaultValue(null)]
        public string QAControlTag { get; set; }

        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType => QAControlName.RadioGroup;

        #endregion

        #region ICanForceDisabled Members

        /// <summary>
        /// Hidden from designer serialization because the constructor assigns it outside design
        /// mode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DevExpress.Utils.Menu.IDXMenuManager MenuManager
        {
            get => base.MenuManager;
            set => base.MenuManager = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            // Forwards to the state object whose AppliesTo is this control.
            get => _forceEnabledState.ForceDisabled;
            set => _forceEnabledState.ForceDisabled = value;
        }

        #endregion

        #region ICanForceHidden Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get => _forceVisibleState.ForceHidden;
            set => _forceVisibleState.ForceHidden = value;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the force-state components created with it.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
#pragma warning restore 1591

        /// <summary>
        /// Builds the container first, because both state objects are created with it, then points
        /// each state object at this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceEnabledState = new VALNEVIK.Huxley.UI.Controls.ForceEnabledState(this.components);
            this._forceVisibleState = new VALNEVIK.Huxley.UI.Controls.ForceVisibleState(this.components);
            this._forceEnabledState.AppliesTo = this;
            this._forceVisibleState.AppliesTo = this;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
