/*
 * Keeps one settings object of type TType per control for an extender provider, keyed by the
 * control. Get with a selector and Set with a setter create the entry on first use through the
 * factory given to the constructor. That Set overload can also run an added callback when the
 * entry is new. The plain Get and Set overloads never call the factory. Remove drops an entry, and
 * enumeration exposes the stored pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public class ExtenderProviderStore<TType> : IEnumerable<KeyValuePair<object, (Control Control, TType Type)>>
    {
        /// <summary>
        /// Builds a control's settings object the first time it is needed; it is required so that
        /// EnsureProperty can always produce an entry.
        /// </summary>
        private readonly Func<Control, TType> _defaultFactory;
        private Dictionary<object, (Control Control, TType Type)> _store;

        public ExtenderProviderStore(Func<Control, TType> defaultFactory)
        {
            _defaultFactory = defaultFactory ?? throw new ArgumentNullException(nameof(defaultFactory));
            _store = new Dictionary<object, (Control, TType)>();
        }

        /// <summary>
        /// Returns the stored value, or the supplied default, without creating an entry, so a
        /// missing control stays absent.
        /// </summary>
        public TType Get(Control control, TType @default = default)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));
            
            if (_store.TryGetValue(control, out var value))
                return value.Type;

            return @default;
        }

        public void Set(Control control, TType type)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));

            // Overwrites any existing entry directly; neither the factory nor an added callback
            // runs here.
            _store[control] = (control, type);
        }

        public TProperty Get<TProperty>(Control control, Func<TType, TProperty> selector)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));
            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            var pair = EnsureProperty(control);

            return selector(pair.Type);
        }

        /// <summary>
        /// The added callback fires only for a new entry and runs before the entry is stored, so an
        /// exception there leaves the control unstored.
        /// </summary>
        public void Set(Control control, Action<TType> setter, Action<Control, TType> added = null)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));
            if (setter == null)
                throw new ArgumentNullException(nameof(setter));
            
            var pair = EnsureProperty(control, added);

            setter(pair.Type);
        }

        public void Remove(Control control)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));

            // A control with no entry is ignored rather than reported.
            if (_store.TryGetValue(control, out var _))
            {
                _store.Remove(control);
            }
        }

        /// <summary>
        /// Returns the existing pair, or builds, announces and stores a new one, so the selector
        /// and setter always get a value.
        /// </summary>
        private (Control Control, TType Type) EnsureProperty(Control control, Action<Control, TType> added = null)
        {
            if (_store.TryGetValue(control, out var value))
            {
                return value;
            }

            var pair = (control, _defaultFactory(control));

            added?.Invoke(control, pair.Item2);

            _store.Add(control, pair);

            return pair;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Enumerates the live dictionary; adding or removing entries during enumeration makes the
        /// enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<KeyValuePair<object, (Control Control, TType Type)>> GetEnumerator() => _store.GetEnumerator();
    }
}
