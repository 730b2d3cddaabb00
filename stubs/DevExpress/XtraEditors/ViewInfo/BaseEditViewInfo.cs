// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>The calculated state of an editor drawn from its settings: value, bounds and text.</summary>
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
        }

        public RepositoryItem Item { get; }

        /// <summary>The look the editor's value is drawn with by default: its settings' appearance.</summary>
        public Utils.AppearanceObject DefaultAppearance => Item.Appearance;

        public object EditValue { get; set; }

        public Rectangle Bounds { get; set; }

        public string DisplayText { get; private set; } = string.Empty;

        /// <summary>Works out the text to show for EditValue.</summary>
        public virtual void CalcViewInfo(Graphics g)
        {
            DisplayText = Item.GetDisplayText(EditValue);
        }
    }
}
