/*
 * Base for behaviors that hold one typed control and are switched on and off through Enable and
 * Disable.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public abstract class ExtControlBehavior<T> : IExtControlBehavior
    {
        public T Control { get; private set; }

        protected ExtControlBehavior(T control)
        {
            Control = control;
        }

        public abstract void Enable();
        public abstract void Disable();
    }
}
