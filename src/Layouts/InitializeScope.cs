/*
 * Brackets a batch of changes on a component with BeginInit at construction and EndInit at
 * disposal. Used in a using block, EndInit runs even when the body throws.
 */
using System;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public class InitializeScope : IDisposable
    {
        private readonly ISupportInitialize _component;

        public InitializeScope(ISupportInitialize component)
        {
            _component = component ?? throw new ArgumentNullException(nameof(component));
            _component.BeginInit();
        }
        
        public void Dispose()
        {
            _component.EndInit();
        }
    }
}
