using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    /// <summary>
    /// The stored look of a component: each Store reads a value now and keeps the setter that
    /// puts it back; Restore runs the setters in the order they were stored. A setter takes the
    /// value untyped, and may put back something else.
    /// </summary>
    public class ComponentState<TComponent>
    {
        private readonly TComponent _component;
        private readonly List<Action> _restores = new List<Action>();

        public ComponentState(TComponent component)
        {
            _component = component;
        }

        public ComponentState<TComponent> Store<TValue>(Func<TComponent, TValue> getter, Action<TComponent, dynamic> setter)
        {
            var value = getter(_component);
            _restores.Add(() => setter(_component, value));
            return this;
        }

        public void Restore()
        {
            foreach (var restore in _restores)
            {
                restore();
            }
        }
    }
}
