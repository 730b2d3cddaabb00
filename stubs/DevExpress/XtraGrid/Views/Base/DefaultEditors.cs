// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>The editors a column of each type shows its values with when it has none of its own.</summary>
    internal static class DefaultEditors
    {
        private static readonly Dictionary<Type, RepositoryItem> Items = new Dictionary<Type, RepositoryItem>();

        public static RepositoryItem For(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type ?? typeof(object);
            if (!Items.TryGetValue(type, out var item))
            {
                item = Create(type);
                Items[type] = item;
            }

            return item;
        }

        private static RepositoryItem Create(Type type)
        {
            if (type == typeof(bool))
            {
                return new RepositoryItemCheckEdit();
            }

            if (typeof(Image).IsAssignableFrom(type) || type == typeof(byte[]))
            {
                return new RepositoryItemPictureEdit();
            }

            var text = new RepositoryItemTextEdit();
            if (type == typeof(DateTime))
            {
                text.DisplayFormat.FormatType = FormatType.DateTime;
                text.DisplayFormat.FormatString = "d";
            }

            return text;
        }
    }
}
