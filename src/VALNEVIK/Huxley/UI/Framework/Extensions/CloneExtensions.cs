using System;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    /// <summary>
    /// Typed copies of cloneable objects.
    /// </summary>
    public static class CloneExtensions
    {
        public static T Clone<T>(this ICloneable source)
        {
            return (T)source.Clone();
        }
    }
}
