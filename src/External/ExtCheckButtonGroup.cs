/*
 * Groups the panel's direct ExtCheckButton children into one choice and exposes the Tag of the
 * checked button as SelectedValue, raising SelectedValueChanged when it changes. Outside design
 * mode the constructor gives the group a number from a shared counter and hooks ControlAdded and
 * ControlRemoved. Each added button is hooked, receives the group's GroupIndex and
 * AllowAllUnchecked, and is checked or unchecked to match the current value. Values flow both
 * ways: setting SelectedValue updates the buttons, and a button's CheckedChanged updates
 * SelectedValue, with _suppressChildEvents stopping the echo. Buttons that share one row are
 * packed left to right, and data binding converts between the source property's type and the
 * control value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public sealed class ExtCheckButtonGroup : Panel, IBindableAndFormattable
    {
        /// <summary>
        /// Name of the property the binding targets, also reported through
        /// IBindableAndFormattable.BoundPropertyName.
        /// </summary>
        private const string _propertyName = nameof(SelectedValue);

        private int _buttonSpacing = 6;
        /// <summary>
        /// Shared by every group; Interlocked.Increment gives the first group 3001 and each later
        /// group the next number, even when groups are built on different threads.
        /// </summary>
        private static int _nextGroupIndex = 3000;
        private bool _allowAllUnchecked;
        private bool _eventsHooked;
        /// <summary>
        /// True while LayoutButtons moves buttons, so the LocationChanged and SizeChanged events
        /// those moves raise do not start another pass.
        /// </summary>
        private bool _layoutInProgress;
        /// <summary>
        /// True while a deferred layout is pending, so a burst of child change events posts only
        /// one BeginInvoke.
        /// </summary>
        private bool _layoutQueued;
        private int _groupIndex;

        /// <summary>
        /// Tag of the chosen button, or null when nothing is chosen.
        /// </summary>
        private object _selectedValue;
        /// <summary>
        /// Set while the group itself changes child buttons, so Button_CheckedChanged ignores those
        /// changes instead of writing them back into the value.
        /// </summary>
        private bool _suppressChildEvents;

        string IBindableAndFormattable.BoundPropertyName => _propertyName;

        [Browsable(true)]
        [Category("Huxley")]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        [Browsable(true)]
        [Category("Behavior")]
        public int GroupIndex
        {
            get => _groupIndex;
            // Setting a new index re-applies both GroupIndex and AllowAllUnchecked to every
            // current button.
            set
            {
                if (_groupIndex == value)
                {
                    return;
                }

                _groupIndex = value;
                ApplyGroupIndexToChildren();
            }
        }

        [Browsable(false)]
        public object SelectedValue
        {
            get => _selectedValue;
            // An equivalent value (see AreEquivalent) changes nothing and raises no event.
            set => SetSelectedValue(value, true);
        }

        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool AllowAllUnchecked
        {
            get => _allowAllUnchecked;
            // A new setting is pushed to every current button while child events are suppressed.
            set
            {
                if (_allowAllUnchecked == value)
                {
                    return;
                }

                _allowAllUnchecked = value;
                ApplyAllowAllUncheckedToChildren();
            }
        }

        [Browsable(true)]
        [Category("Layout")]
        [DefaultValue(6)]
        public int ButtonSpacing
        {
            get => _buttonSpacing;
            set
            {
                if (_buttonSpacing == value)
                {
                    return;
                }

                // Negative values are stored as 0, and the buttons are laid out again at once.
                _buttonSpacing = Math.Max(0, value);
                LayoutButtons();
            }
        }

        public event EventHandler SelectedValueChanged;

        public ExtCheckButtonGroup()
        {
            if (DesignMode)
            {
                return;
            }

            // Goes through the GroupIndex setter, so any button already present also gets the new
            // index.
            GroupIndex = Interlocked.Increment(ref _nextGroupIndex);
            HookEvents();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutButtons();
        }

        /// <summary>
        /// QueueLayoutButtons does nothing until a handle exists, so this is the first point where
        /// a deferred layout can be posted.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            QueueLayoutButtons();
        }

        /// <summary>
        /// When the InvalidateBinding extension returns false, or the source is null, no binding is
        /// added. Otherwise the binding is two-way and writes to the source on each change. The
        /// source property's type is looked up by name, ignoring case, and is passed to the Format
        /// and Parse converters. When the property is not found, the type is object and values pass
        /// through unchanged.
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

            var binding = new Binding(
                _propertyName,
                objectToBindTo,
                propertyToBind,
                true,
                DataSourceUpdateMode.OnPropertyChanged);

            var targetProperty = TypeDescriptor.GetProperties(objectToBindTo).Find(propertyToBind, true);
            var targetType = targetProperty?.PropertyType ?? typeof(object);

            binding.Format += (sender, args) => args.Value = ConvertToControlValue(args.Value, targetType);
            binding.Parse += (sender, args) => args.Value = ConvertToTargetValue(args.Value, targetType);

            DataBindings.Add(binding);
        }

        /// <summary>
        /// The flag makes a second call harmless; buttons already in Controls are hooked as well as
        /// later ones.
        /// </summary>
        private void HookEvents()
        {
            if (_eventsHooked)
            {
                return;
            }

            _eventsHooked = true;
            ControlAdded += ExtCheckButtonGroup_ControlAdded;
            ControlRemoved += ExtCheckButtonGroup_ControlRemoved;
            Disposed += ExtCheckButtonGroup_Disposed;
            foreach (var button in GetButtons())
            {
                HookButton(button);
            }
        }

        /// <summary>
        /// Runs from the Disposed handler and detaches the panel's handlers and those on every
        /// current button.
        /// </summary>
        private void UnhookEvents()
        {
            if (!_eventsHooked)
            {
                return;
            }

            _eventsHooked = false;
            ControlAdded -= ExtCheckButtonGroup_ControlAdded;
            ControlRemoved -= ExtCheckButtonGroup_ControlRemoved;
            Disposed -= ExtCheckButtonGroup_Disposed;
            foreach (var button in GetButtons())
            {
                UnhookButton(button);
            }
        }

        private void ExtCheckButtonGroup_Disposed(object sender, EventArgs e)
        {
            UnhookEvents();
        }

        private void ExtCheckButtonGroup_ControlAdded(object sender, ControlEventArgs e)
        {
            // Controls of other types are ignored.
            if (!(e.Control is ExtCheckButton button))
            {
                return;
            }

            HookButton(button);
            LayoutButtons();
            // A button added after a value was set comes in checked if its Tag matches that value.
            SyncButtonsFromSelectedValue();
        }

        private void ExtCheckButtonGroup_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (!(e.Control is ExtCheckButton button))
            {
                return;
            }

            // Removing the checked button leaves SelectedValue unchanged.
            UnhookButton(button);
            LayoutButtons();
        }

        private void HookButton(ExtCheckButton button)
        {
            if (button == null)
            {
                return;
            }

            // Copies the group's settings so the child behaves as part of this group.
            button.AllowAllUnchecked = AllowAllUnchecked;
            button.GroupIndex = GroupIndex;

            // Each handler is removed before it is added, so hooking the same button twice leaves
            // one subscription.
            button.LocationChanged -= ChildButton_LayoutChanged;
            button.LocationChanged += ChildButton_LayoutChanged;
            button.SizeChanged -= ChildButton_LayoutChanged;
            button.SizeChanged += ChildButton_LayoutChanged;

            button.CheckedChanged -= Button_CheckedChanged;
            button.CheckedChanged += Button_CheckedChanged;

            button.Disposed -= Button_Disposed;
            button.Disposed += Button_Disposed;
        }

        private void UnhookButton(ExtCheckButton button)
        {
            if (button == null)
            {
                return;
            }

            button.LocationChanged -= ChildButton_LayoutChanged;
            button.SizeChanged -= ChildButton_LayoutChanged;
            button.CheckedChanged -= Button_CheckedChanged;
            button.Disposed -= Button_Disposed;
        }

        private void Button_Disposed(object sender, EventArgs e)
        {
            // A button disposed while still in the panel stops calling back into the group.
            UnhookButton(sender as ExtCheckButton);
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            if (_suppressChildEvents)
            {
                return;
            }

            if (!(sender is ExtCheckButton button))
            {
                return;
            }

            // A newly checked button makes its Tag the value; syncButtons is false, so this path
            // leaves the other buttons unchanged.
            if (button.Checked)
            {
                SetSelectedValue(button.Tag, false);
                return;
            }

            // Unchecking clears the value only when AllowAllUnchecked is set and no button is
            // still checked; otherwise SelectedValue keeps the old Tag.
            if (!AllowAllUnchecked)
            {
                return;
            }

            if (!GetButtons().Any(button1 => button1.Checked))
            {
                SetSelectedValue(null, false);
            }
        }

        /// <summary>
        /// Skips equivalent values, so no event fires; otherwise it stores the value, optionally
        /// updates the buttons and then raises SelectedValueChanged.
        /// </summary>
        private void SetSelectedValue(object value, bool syncButtons)
        {
            if (AreEquivalent(_selectedValue, value))
            {
                return;
            }

            _selectedValue = value;
            if (syncButtons)
            {
                SyncButtonsFromSelectedValue();
            }

            OnSelectedValueChanged();
        }

        private void OnSelectedValueChanged()
        {
            SelectedValueChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void ApplyGroupIndexToChildren()
        {
            // try/finally clears the flag even if a child setter throws, so later user clicks are
            // not ignored.
            _suppressChildEvents = true;
            try
            {
                foreach (var button in GetButtons())
                {
                    button.AllowAllUnchecked = AllowAllUnchecked;
                    button.GroupIndex = GroupIndex;
                }
            }
            finally
            {
                _suppressChildEvents = false;
            }
        }

        private void ApplyAllowAllUncheckedToChildren()
        {
            _suppressChildEvents = true;
            try
            {
                foreach (var button in GetButtons())
                {
                    button.AllowAllUnchecked = AllowAllUnchecked;
                }
            }
            finally
            {
                _suppressChildEvents = false;
            }
        }

        /// <summary>
        /// Each button is checked exactly when its Tag is equivalent to the value, and Checked is
        /// written only where it differs. Example: an enum value whose number is 2 checks a button
        /// tagged with the int 2. A null value checks any button whose Tag is null.
        /// </summary>
        private void SyncButtonsFromSelectedValue()
        {
            _suppressChildEvents = true;
            try
            {
                foreach (var button in GetButtons())
                {
                    var shouldBeChecked = AreEquivalent(button.Tag, _selectedValue);

                    if (button.Checked != shouldBeChecked)
                    {
                        button.Checked = shouldBeChecked;
                    }
                }
            }
            finally
            {
                _suppressChildEvents = false;
            }
        }

        private ExtCheckButton[] GetButtons()
        {
            // Returns an array snapshot, so loops keep working when handlers change Controls; only
            // direct children count.
            return Controls.OfType<ExtCheckButton>().ToArray();
        }

        private void ChildButton_LayoutChanged(object sender, EventArgs e)
        {
            // Moves made by LayoutButtons itself must not queue another pass.
            if (_layoutInProgress)
            {
                return;
            }

            QueueLayoutButtons();
        }

        private void QueueLayoutButtons()
        {
            if (_layoutInProgress || _layoutQueued || IsInDesignMode())
            {
                return;
            }

            // BeginInvoke needs a window handle, so nothing is queued before one exists.
            if (!IsHandleCreated)
            {
                return;
            }

            _layoutQueued = true;
            BeginInvoke(
                new Action(
                    () =>
                    {
                        _layoutQueued = false;
                        LayoutButtons();
                    }));
        }

        /// <summary>
        /// Sorts buttons by Left, then TabIndex, then Name, so the existing horizontal order is
        /// kept. It does nothing when there are fewer than two buttons, or when the buttons sit at
        /// different Top values, since they are then not one row.
        /// </summary>
        private void LayoutButtons()
        {
            if (_layoutInProgress || IsInDesignMode())
            {
                return;
            }

            var buttons = GetButtons()
                .OrderBy(b => b.Left)
                .ThenBy(b => b.TabIndex)
                .ThenBy(b => b.Name ?? string.Empty)
                .ToArray();

            if (buttons.Length <= 1)
            {
                return;
            }

            // Two distinct tops are enough to tell that the buttons are not on one row.
            var tops = buttons.Select(b => b.Top).Distinct().Take(2).ToArray();
            if (tops.Length > 1)
            {
                return;
            }

            var top = tops[0];
            // The row starts at the leftmost button's current X.
            var left = buttons.Min(b => b.Left);

            _layoutInProgress = true;
            try
            {
                foreach (var button in buttons)
                {
                    // A button already in place is not reassigned, which avoids raising
                    // LocationChanged for it.
                    if (button.Location.X == left && button.Location.Y == top)
                    {
                        left += button.Width + ButtonSpacing;
                        continue;
                    }

                    button.Location = new Point(left, top);
                    left += button.Width + ButtonSpacing;
                }

                // Example: buttons 50 and 70 wide from left 10 with spacing 6 end at left 142; 142
                // - 6 = 136. The panel only grows, never shrinks.
                var requiredWidth = left - ButtonSpacing;
                if (requiredWidth > 0 && Width < requiredWidth)
                {
                    Width = requiredWidth;
                }
            }
            finally
            {
                _layoutInProgress = false;
            }
        }

        private bool IsInDesignMode()
        {
            if (DesignMode)
            {
                return true;
            }

            // DesignMode alone can miss the case that the Site reports, so both are checked.
            return Site?.DesignMode == true;
        }

        /// <summary>
        /// Equals is tried first; a single null never matches. When either value is an enum, both
        /// are compared as Int64 numbers, so a member numbered 2 matches the int 2, and a failed
        /// conversion gives false. Other IConvertible pairs are also compared as Int64: "2" matches
        /// 2, and a double 3.0 matches an int 3. Text such as "abc" throws, so the comparison falls
        /// through to false.
        /// </summary>
        private static bool AreEquivalent(object left, object right)
        {
            if (Equals(left, right))
            {
                return true;
            }

            if (left == null || right == null)
            {
                return false;
            }

            var leftType = left.GetType();
            var rightType = right.GetType();

            if (leftType.IsEnum || rightType.IsEnum)
            {
                try
                {
                    var leftNumber = Convert.ToInt64(left);
                    var rightNumber = Convert.ToInt64(right);
                    return leftNumber == rightNumber;
                }
                catch
                {
                    return false;
                }
            }

            if (left is IConvertible && right is IConvertible)
            {
                try
                {
                    var leftNumber = Convert.ToInt64(left);
                    var rightNumber = Convert.ToInt64(right);
                    return leftNumber == rightNumber;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Converts source values for the control. Null and DBNull become null, and an object
        /// target passes the value through. A Nullable target is unwrapped first. For enum targets,
        /// enum values are kept, strings are parsed ignoring case, and numbers become members
        /// through Enum.ToObject. Values for other target types pass through unchanged.
        /// </summary>
        private static object ConvertToControlValue(object value, Type targetType)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            if (targetType == typeof(object))
            {
                return value;
            }

            var underlyingType = Nullable.GetUnderlyingType(targetType);
            if (underlyingType != null)
            {
                targetType = underlyingType;
            }

            if (targetType.IsEnum)
            {
                if (value.GetType().IsEnum)
                {
                    return value;
                }

                if (value is string stringValue)
                {
                    return Enum.Parse(targetType, stringValue, true);
                }

                return Enum.ToObject(targetType, value);
            }

            return value;
        }

        /// <summary>
        /// Converts control values back for the source. Null becomes the default of a non-nullable
        /// value type, for example 0 for int, and stays null otherwise. Enums are handled as for
        /// display. For int, a blank string gives null for int? and 0 for int, "42" parses to 42,
        /// and other values go through Convert.ToInt32. Values for other target types pass through
        /// unchanged.
        /// </summary>
        private static object ConvertToTargetValue(object value, Type targetType)
        {
            if (value == null || value == DBNull.Value)
            {
                if (targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null)
                {
                    return Activator.CreateInstance(targetType);
                }

                return null;
            }

            if (targetType == typeof(object))
            {
                return value;
            }

            var isNullable = Nullable.GetUnderlyingType(targetType) != null;
            var actualType = Nullable.GetUnderlyingType(targetType) ?? targetType;

            if (actualType.IsEnum)
            {
                if (value.GetType().IsEnum)
                {
                    return value;
                }

                if (value is string stringValue)
                {
                    return Enum.Parse(actualType, stringValue, true);
                }

                return Enum.ToObject(actualType, value);
            }

            if (actualType == typeof(int))
            {
                switch (value)
                {
                    case int _:
                        return value;
                    case string stringValue when string.IsNullOrWhiteSpace(stringValue):
                        return isNullable ? (int?)null : 0;
                    case string stringValue:
                        return int.Parse(stringValue);
                    default:
                        return Convert.ToInt32(value);
                }
            }

            return value;
        }
    }
}
