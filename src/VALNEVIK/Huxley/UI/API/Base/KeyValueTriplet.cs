namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A key with a value and a description, as a list item: lists show one of the three by its
    /// property name and select by another.
    /// </summary>
    public struct KeyValueTriplet<TKey, TValue, TDescription>
    {
        public KeyValueTriplet(TKey key, TValue value, TDescription description)
        {
            Key = key;
            Value = value;
            Description = description;
        }

        public TKey Key { get; }

        public TValue Value { get; }

        public TDescription Description { get; }
    }
}
