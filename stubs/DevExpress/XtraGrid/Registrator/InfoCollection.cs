// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>The registrators a grid control knows, looked up by view name.</summary>
    public class InfoCollection : Collection<BaseInfoRegistrator>
    {
        internal static InfoCollection Default { get; } = new InfoCollection { new GridInfoRegistrator(), new BandedGridInfoRegistrator() };

        public BaseInfoRegistrator this[string viewName] => this.LastOrDefault(r => r.ViewName == viewName);

        /// <summary>
        /// The registrator for a view's name; for a view whose name is not registered, the one of
        /// the nearest kind of view it derives from that is.
        /// </summary>
        internal BaseInfoRegistrator FindFor(BaseView view)
        {
            var registrator = this[view.ViewNameCore];
            for (var type = view.GetType(); registrator == null && type != null; type = type.BaseType)
            {
                registrator = this[type.Name];
            }

            return registrator;
        }
    }
}
