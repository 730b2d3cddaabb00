/*
 * A DevExpress bar edit item that also implements ISupportInitialize, with empty BeginInit and
 * EndInit hooks that subclasses can override.
 */
using System.ComponentModel;
using DevExpress.XtraBars;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtBarEditItem : BarEditItem, ISupportInitialize 
    {
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }
}
