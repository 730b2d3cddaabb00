namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A control that binds one of its properties to a property of a business object.
    /// </summary>
    public interface IBindableAndFormattable
    {
        string BindingControlSource { get; set; }

        string BoundPropertyName { get; }

        void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind);
    }
}
