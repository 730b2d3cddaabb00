/*
 * Suspends layout on a control for the life of a using block. Disposal resumes layout and, when
 * performLayout is true, applies pending layout requests at once. The control must be non-null.
 */
using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public class LayoutScope : IDisposable
    {
        private readonly Control _control;
        private readonly bool _performLayout;
        
        public LayoutScope(Control control, bool performLayout)
        {
            _control       = control;
            _performLayout = performLayout;

            _control.SuspendLayout();
        }
        
        public void Dispose()
        {
            _control.ResumeLayout(_performLayout);
        }
    }
}
