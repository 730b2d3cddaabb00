using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Helpers for a control's data bindings.
    /// </summary>
    public static class DataBindingExtensions
    {
        /// <summary>
        /// Prepares a property for binding. Returns false when the property is already bound to
        /// the same member of the same object, so nothing needs doing; otherwise removes any
        /// binding the property has and returns true, so the caller may add the new one.
        /// </summary>
        public static bool InvalidateBinding(this ControlBindingsCollection bindings, string propertyName, object dataSource, string dataMember)
        {
            var existing = bindings[propertyName];
            if (existing == null)
            {
                return true;
            }

            if (dataSource != null && ReferenceEquals(existing.DataSource, dataSource) &&
                existing.BindingMemberInfo.BindingMember == dataMember)
            {
                return false;
            }

            bindings.Remove(existing);
            return true;
        }

        /// <summary>
        /// Writes the control's bound values to their data sources now, without waiting for the
        /// control to validate.
        /// </summary>
        public static void WriteValueToDataSource(this Control control)
        {
            foreach (Binding binding in control.DataBindings)
            {
                binding.WriteValue();
            }
        }
    }
}
