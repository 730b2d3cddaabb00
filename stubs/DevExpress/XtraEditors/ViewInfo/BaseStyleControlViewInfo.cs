// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>
    /// The calculated state of a styled control for one paint: its bounds and drawing state.
    /// </summary>
    public class BaseStyleControlViewInfo
    {
        public BaseStyleControlViewInfo(BaseStyleControl owner)
        {
            OwnerControlCore = owner;
        }

        public UserLookAndFeel LookAndFeel => OwnerControlCore.LookAndFeel;

        public Rectangle Bounds { get; private set; }

        public ObjectState State { get; private set; }

        internal BaseStyleControl OwnerControlCore { get; }

        public virtual void CalcViewInfo(Graphics g)
        {
            Bounds = OwnerControlCore.ClientRectangle;
            State = OwnerControlCore.GetObjectState();
        }
    }
}
