/*
 * Drop-down list on the DevExpress ComboBoxEdit that loads a list through DataSource. KeyValuePair
 * and KeyValueTriplet items are shown by the property named in DisplayMember, while SelectedValue
 * reads and writes the property named in ValueMember. Such items are wrapped in
 * ComboBoxKeyValuePair, which compares items by the value member's hash. A display text starting
 * with a backslash marks an entry disabled: the DrawItem handler greys it and the
 * EditValueChanging handler refuses it. SelectedValue is the property bound by
 * ApplyBindingAndFormatting, and a flag stops OnEditValueChanged from writing a value back while
 * the binding is applying it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
  public class ExtComboBox : ComboBoxEdit, IStandardControl, IQAControl, IBindableAndFormattable, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IControlState
  {
    /// <summary>
    /// When true, OnKeyUp jumps to the first enum-keyed item whose text starts with the released
    /// key.
    /// </summary>
    [DefaultValue(false)]
    public bool SupportsFirstCharMatch;

    private string _hoverHelpControlTag = string.Empty;
    /// <summary>
    /// Runtime type of the value member of the last item wrapped by DataSource, and the only type
    /// SelectedValue accepts. Example: after loading KeyValuePair&lt;int, string&gt; items it is
    /// Int32, so assigning a long 3 to SelectedValue does nothing.
    /// </summary>
    private Type _valueMemberType;

    /// <summary>
    /// True while SelectedValue applies a value with exactly one binding present;
    /// OnEditValueChanged then skips WriteValueToDataSource.
    /// </summary>
    private bool _isBindingSetting = false;

    private const string _propertyName = "SelectedValue";

    public ExtComboBox()
    {
      // Runs first because ForceDisabled and ForceHidden read the state objects that
      // InitializeComponent creates.
      InitializeComponent();

      if (!this.DesignMode)
      {
        this.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        this.Properties.AutoComplete = false;

        // These defaults name KeyValuePair's Key and Value properties, so a list of such pairs
        // works without setting members.
        this.ValueMember = "Key";
        this.DisplayMember = "Value";
      }
    }

    /// <summary>
    /// Searches only items that wrap KeyValuePair&lt;Enum, string&gt;, comparing their text with
    /// e.KeyData.ToString(). Example: releasing A gives "A", which matches "Apple" but not "apple".
    /// With Shift held the string is "A, Shift" and nothing matches. When matching is off, no
    /// wrapped items exist or nothing matches, the base handles the key.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (!SupportsFirstCharMatch)
      {
        base.OnKeyUp(e);
        return;
      }

      var items = Properties.Items.OfType<ComboBoxKeyValuePair>().ToList();

      if (items.Count == 0)
      {
        base.OnKeyUp(e);
        return;
      }

      var i = 0;
      var found = false;

      for (i = 0; i < items.Count(); i++)
      {
        var pair = items[i].Pair;

        if (pair is KeyValuePair<Enum, string>)
        {
          var keyValuePair = (KeyValuePair<Enum, String>)pair;

          if (keyValuePair.Value.StartsWith(e.KeyData.ToString()))
          {
            found = true;
            break;
          }
        }
      }

      if (found == false)
      {
        base.OnKeyUp(e);
        return;
      }

      // i still holds the matching position because the loop left with break.
      SelectedIndex = i;
      e.Handled = true;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // In the designer, a missing drop-down button is created so the editor draws as a combo box.
      if (DesignMode && Properties.Buttons.Count == 0)
      {
        Properties.CreateDefaultButton();
      }

      base.OnPaint(e);
    }

    #region IStandardControl members

    public StandardControlType ControlType { get { return StandardControlType.ExtComboBox; } }

    [Browsable(true)]
    [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
    [DefaultValue("")]
    public string HoverHelpControlTag { get { return _hoverHelpControlTag; } set { _hoverHelpControlTag = value; } }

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

    public QAControlName QAControlType { get { return QAControlName.ExtComboBox; } }

    #endregion

    /// <summary>
    /// Maps to the popup form width in the DevExpress properties.
    /// </summary>
    public int DropDownWidth
    {
      get { return this.Properties.PopupFormWidth; }
      set { this.Properties.PopupFormWidth = value; }
    }

    public bool FormattingEnabled { get; set; }
    public string ValueMember { get; set; }
    public string DisplayMember { get; set; }

    /// <summary>
    /// Checks the open generic type, so any KeyValuePair qualifies whatever its type arguments;
    /// IsKeyValueTriplet does the same for triplets.
    /// </summary>
    private static bool IsKeyValuePair(Type type)
    {
      return type.IsGenericType && type.GetGenericTypeDefinition() != null &&
             type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>);
    }

    private static bool IsKeyValueTriplet(Type type)
    {
      return type.IsGenericType && type.GetGenericTypeDefinition() != null &&
             type.GetGenericTypeDefinition() == typeof (KeyValueTriplet<,,>);
    }

    public ComboBoxItemCollection Items
    {
      get { return Properties.Items; }
    }

    [Browsable(false)]
    public object DataSource
    {
      // Returns the unwrapped pairs as a new list, or null when there are no items; items added
      // without a wrapper are left out.
      get
      {
        if (Properties.Items.Count > 0)
        {
          return Properties.Items.
            OfType<ComboBoxKeyValuePair>().
            Select(cbkvp => cbkvp.Pair).
            ToList();
        }
        return null;
      }
      // The list is cleared first, so null or a non-enumerable value leaves it empty. Pairs and
      // triplets are added only when DisplayMember names a property with a non-null value,
      // otherwise they are dropped. Objects of other types are added as they are, nulls are
      // skipped, and the first item is selected if nothing is selected afterwards.
      set
      {
        Properties.Items.Clear();

        if (value == null || !(value is IEnumerable))
        {
          return;
        }

        foreach (var val in (IEnumerable)value)
        {
          if (val != null)
          {
            var type = val.GetType();

            if (IsKeyValuePair(type) || IsKeyValueTriplet(type))
            {
              if (!string.IsNullOrWhiteSpace(this.DisplayMember))
              {
                var prop = type.GetProperty(this.DisplayMember);
                if (prop != null)
                {
                  var item = prop.GetValue(val, null);

                  if (item != null)
                  {
                    // Overwritten for every wrapped item, so the last one decides which type
                    // SelectedValue accepts. The property named by ValueMember must hold a
                    // non-null value here.
                    _valueMemberType = type.GetProperty(this.ValueMember).GetValue(val, null).GetType();

                    Properties.Items.Add(new ComboBoxKeyValuePair(val, this.ValueMember, this.DisplayMember));
                  }
                }
              }
            }
            else
            {
              Properties.Items.Add(val);
            }
          }
        }

        if (Properties.Items.Count > 0 && this.SelectedIndex == -1)
        {
          this.SelectedIndex = 0;
        }
      }
    }

    /// <summary>
    /// Remembers the current item, reloads updateList under the new member names, then reselects
    /// the item at the position IndexOf finds for it using T's equality. SelectedItem returns the
    /// unwrapped pair, so the old item must be a T for the cast. An item no longer present keeps
    /// whatever selection the reload produced.
    /// </summary>
    public void RefreshDataSource<T>(BindingList<T> updateList, string valueMember, string displayMember)
    {
      var selectedItem = SelectedItem;

      this.ValueMember = valueMember;
      this.DisplayMember = displayMember;
      this.DataSource = updateList;

      if (selectedItem != null)
      {
        var index = updateList.IndexOf((T)selectedItem);

        if (index != -1)
        {
          SelectedIndex = index;
        }
      }
    }

    [Browsable(false)]
    public object SelectedValue
    {
      get
      {
        // Returns a wrapped item's value member, or the raw item otherwise.
        var obj = base.SelectedItem as ComboBoxKeyValuePair;
        if (obj != null)
        {
          return obj.GetValueMember();
        }
        return base.SelectedItem;
      }
      set
      {
        // Null, or a value of any type other than _valueMemberType, changes nothing. The probe
        // wraps a KeyValuePair<object, object>, so ValueMember and DisplayMember must name
        // properties it has, such as the default Key and Value. IndexOf then matches through
        // ComboBoxKeyValuePair.Equals, that is by equal value hashes.
        if (value != null && value.GetType() == _valueMemberType)
        {
          var comboBoxKeyValue = new ComboBoxKeyValuePair(new KeyValuePair<object, object>(value, null), this.ValueMember, this.DisplayMember);

          var index = Properties.Items.IndexOf(comboBoxKeyValue);

          // Exactly one binding is taken to mean the value comes from that binding, so it is not
          // written back.
          _isBindingSetting = this.DataBindings.Count == 1;

          // A miss gives -1, which SelectedIndexSafe clamps to 0, so the first item becomes
          // selected.
          SelectedIndexSafe = index;

          _isBindingSetting = false;
        }
      }
    }

    [Browsable(false)]
    public object SelectedItem
    {
      get
      {
        var keyPair = base.SelectedItem as ComboBoxKeyValuePair;
        if (keyPair != null)
        {
          return keyPair.Pair;
        }
        return base.SelectedItem;
      }
      // Pairs and triplets are selected through their value member via SelectedValue, and null
      // clears the selection. A value of any other type is ignored.
      set
      {
        if (value != null)
        {
          var type = value.GetType();

          if (IsKeyValuePair(type) || IsKeyValueTriplet(type))
          {
            var keyPairValue = type.GetProperty(this.ValueMember).GetValue(value, null);

            this.SelectedValue = keyPairValue;
          }
        }

        if (value == null)
        {
          this.SelectedIndex = -1;
        }
      }
    }

    /// <summary>
    /// Raises SelectionChangeCommitted on every edit value change, including ones made from code or
    /// by bindings, after the optional write-back and a repaint.
    /// </summary>
    protected override void OnEditValueChanged()
    {
      base.OnEditValueChanged();
      if (!_isBindingSetting)
      {
        this.WriteValueToDataSource();
      }
      this.Refresh();
      if (SelectionChangeCommitted != null)
      {
        SelectionChangeCommitted(this, new EventArgs());
      }
    }

    [Browsable(false)]
    public int SelectedIndexSafe
    {
      get
      {
        return SelectedIndex;
      }
      set
      {
        // Clamped into the item range. Example: with 3 items, -1 becomes 0 and 7 becomes 2. With
        // no items the result is -1, which clears the selection.
        SelectedIndex = Math.Min(Properties.Items.Count - 1, Math.Max(value, 0));
      }
    }


    protected override void OnSpin(SpinEventArgs e)
    {
      // don't want the spinner on the edit control
      e.Handled = true;
    }

    public event EventHandler SelectionChangeCommitted;

    #region IBindableAndFormattable members

    [Browsable(true)]
    [Category("Huxley")]
    [DefaultValue(null)]
    public string BindingControlSource { get; set; }

    string IBindableAndFormattable.BoundPropertyName { get { return _propertyName; } }

    /// <summary>
    /// As in the calendar control, this stops when InvalidateBinding returns false or the target is
    /// null. Otherwise it binds SelectedValue with formatting enabled and updates on property
    /// change.
    /// </summary>
    public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
    {
      if (!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
      {
        return;
      }

      if (objectToBindTo == null)
      {
        return;
      }

      this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind, true, DataSourceUpdateMode.OnPropertyChanged);
    }

    #endregion 

    #region ICanForceDisabled member

    /// <summary>
    /// Delegates to the ForceEnabledState created in InitializeComponent and is not written to
    /// designer code; ForceHidden does the same with ForceVisibleState.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceDisabled
    {
      get { return _forceEnabledState.ForceDisabled; }
      set { _forceEnabledState.ForceDisabled = value; }
    }

    #endregion

    #region ICanForceHidden member

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ForceHidden
    {
      get { return _forceVisibleState.ForceHidden; }
      set { _forceVisibleState.ForceHidden = value; }
    }

    #endregion

    #region IControlState members

    [DefaultValue(ControlState.Default)]
    public ControlState CurrentState { get; set; }

    #endregion

    #region DrawItem Handler

    /// <summary>
    /// Custom-draws only wrapped items flagged disabled. It fills the read-only background, draws
    /// the display text without its leading backslash in the disabled-text color and marks the
    /// event handled. All other items keep the default drawing.
    /// </summary>
    private void ExtComboBox_DrawItem(object sender, ListBoxDrawItemEventArgs e)
    {
      var keyPair = e.Item as ComboBoxKeyValuePair;
      if (keyPair == null)
        return;

      if (keyPair.IsDisabled == false)
      {
        return;
      }

      var displayMember = keyPair.GetDisplayMember() as string;
      if (displayMember == null)
      {
        return;
      }

      using (var backgroundBrush = new SolidBrush(CommonColors.GetSystemColor(CommonColors.ReadOnly)))
      {
        e.Cache.FillRectangle(backgroundBrush, e.Bounds);
      }

      using (var textBrush = new SolidBrush(CommonColors.GetSystemColor(CommonColors.DisabledText)))
      {
        e.Graphics.DrawString(displayMember, e.Appearance.Font, textBrush, e.Bounds);
      }

      e.Handled = true;
    }

    #endregion

    #region EditValueChanging Handler

    /// <summary>
    /// Cancels any change to a disabled wrapped item, so such entries are visible but cannot be
    /// picked; unwrapped values pass through.
    /// </summary>
    private void ExtComboBox_EditValueChanging(object sender, ChangingEventArgs e)
    {
      var keyPair = e.NewValue as ComboBoxKeyValuePair;
      if (keyPair == null)
        return;

      if (keyPair.IsDisabled == false)
      {
        return;
      }

      e.Cancel = true;
    }

    #endregion

    #region component Designer generated code

    /// <summary>
    /// Empty, so ISupportInitialize batching has no effect on this control.
    /// </summary>
    public virtual void BeginInit()
    { }

    public virtual void EndInit()
    { }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the force-state objects aimed at this control and wires the disabled-item draw and
    /// change-cancel handlers inside BeginInit and EndInit of the properties object.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.fProperties.BeginInit();

      this.SuspendLayout();

      this._forceEnabledState = new ForceEnabledState(this.components);
      this._forceVisibleState = new ForceVisibleState(this.components);

      this._forceEnabledState.AppliesTo = this;
      this._forceVisibleState.AppliesTo = this;

      this.DrawItem += new ListBoxDrawItemEventHandler(ExtComboBox_DrawItem);
      this.EditValueChanging += new ChangingEventHandler(ExtComboBox_EditValueChanging);

      this.fProperties.EndInit();

      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private ForceEnabledState _forceEnabledState;
    private ForceVisibleState _forceVisibleState;
    #endregion
  }

  /// <summary>
  /// Wraps a pair or triplet and reads its value and display members by reflection, using the
  /// property names it was given.
  /// </summary>
  internal class ComboBoxKeyValuePair
  {
    private readonly object _pair;
    private readonly Type _pairType;
    private readonly string _valueMember;
    private readonly string _displayMember;
    private readonly bool _disabled;

    /// <summary>
    /// The display text is read once here. A string beginning with a backslash, such as "\Retired",
    /// marks the wrapper disabled and is shown as "Retired"; a null or non-string display value
    /// leaves it enabled.
    /// </summary>
    public ComboBoxKeyValuePair(object ppair, string vmember, string dmember)
    {
      _pair = ppair;
      _pairType = ppair.GetType();
      _valueMember = vmember;
      _displayMember = dmember;

      _disabled = false;

      var displayMember = _pairType.GetProperty(_displayMember).GetValue(_pair, null) as string;

      if (displayMember == null)
      {
        return;
      }

      _disabled = displayMember.StartsWith(@"\");
    }

    /// <summary>
    /// Stores only the pair and its type; the member names stay null and the item is never flagged
    /// disabled.
    /// </summary>
    public ComboBoxKeyValuePair(object ppair)
    {
      _pair = ppair;
      _pairType = ppair.GetType();
    }

    public object Pair { get { return _pair; } }

    public object GetValueMember()
    {
      return _pairType.GetProperty(_valueMember).GetValue(_pair, null);
    }

    public object GetDisplayMember()
    {
      var displayMember = _pairType.GetProperty(_displayMember).GetValue(_pair, null);

      if (displayMember is string && _disabled)
      {
        return ((string)displayMember).Substring(1);
      }

      return displayMember;
    }

    /// <summary>
    /// Returns the display text, with the backslash marker removed for disabled items.
    /// </summary>
    public override string ToString()
    {
      return GetDisplayMember().ToString();
    }

    /// <summary>
    /// Int and enum values hash to their number, so the value 2 and an enum member whose value is 2
    /// hash alike; other values use their own GetHashCode.
    /// </summary>
    public override int GetHashCode()
    {
      var value = GetValueMember();
      if (value is Enum || value is int)
      {
        return (int)value;
      }

      return value.GetHashCode();
    }

    /// <summary>
    /// Two wrappers are equal when their value hashes match, which is what IndexOf relies on in
    /// SelectedValue; display text and the disabled flag are ignored. Anything that is not a
    /// wrapper falls back to object equality.
    /// </summary>
    public override bool Equals(object obj)
    {
      var kpair = obj as ComboBoxKeyValuePair;
      if (kpair != null)
      {
        return this.GetHashCode() == kpair.GetHashCode();
      }
      return base.Equals(obj);
    }

    /// <summary>
    /// True when the display text starts with a backslash; the item is then drawn disabled and
    /// cannot be selected.
    /// </summary>
    public bool IsDisabled { get { return _disabled; } }
  }
}
