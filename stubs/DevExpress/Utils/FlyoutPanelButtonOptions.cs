// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.Utils
{
    /// <summary>The button panel of a flyout panel: whether it shows, its height and its buttons.</summary>
    public class FlyoutPanelButtonOptions
    {
        public bool ShowButtonPanel { get; set; }

        public int ButtonPanelHeight { get; set; } = 25;

        public bool AllowGlyphSkinning { get; set; }

        public FlyoutPanelButtonPanelLocation ButtonPanelLocation { get; set; }

        public ButtonCollection Buttons { get; } = new ButtonCollection();

        /// <summary>The buttons of the panel.</summary>
        public class ButtonCollection : Collection<IBaseButton>
        {
            public void AddRange(IBaseButton[] buttons)
            {
                foreach (var button in buttons)
                {
                    Add(button);
                }
            }
        }
    }
}
