/*
 * Attaches styling to the calculator popup of controls that use an ExtRepositoryItemCalcEdit.
 * QueryPopUp records whether the sending control already has a popup form. BeforePopup then acts
 * only when it did not: it asks the behavior factory for a behavior for the popup form and for
 * each ExtCalculatorButton directly inside it.
 */
using System.Linq;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    /// Provides behavior for ExtRepositoryItemCalculatorEdit.
    /// </summary>
    public class RepositoryItemExtCalculatorControlBehavior : StateComponentBehavior<ExtRepositoryItemCalcEdit>
    {
        /// <summary>
        /// One flag serves every control raising this repository item's events;
        /// ComponentBeforePopup reads the value left by the latest QueryPopup.
        /// </summary>
        private bool _attached;
        private readonly IBehaviorFactory _behaviorFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryItemExtCalculatorControlBehavior" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        /// <param name="behaviorFactory">The behavior factory.</param>
        public RepositoryItemExtCalculatorControlBehavior(
            ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
        }

        public override void Connect(ExtRepositoryItemCalcEdit component)
        {
            base.Connect(component);

            // Detaching before attaching keeps one handler per event if Connect is called again
            // for the same repository item.
            component.QueryPopUp -= QueryPopup;
            component.QueryPopUp += QueryPopup;
            component.BeforePopup -= ComponentBeforePopup;
            component.BeforePopup += ComponentBeforePopup;
        }

        private void QueryPopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var control = sender as ExtCalculatorControl;
            if (control != null)
            {
                // True when the control already has a popup form at query time, which makes the
                // next BeforePopup skip creating behaviors.
                _attached = control.GetPopupEditForm() != null;
            }
        }

        private void ComponentBeforePopup(object sender, System.EventArgs e)
        {
            if (!_attached)
            {
                var component = sender as ExtCalculatorControl;
                if (component != null)
                {
                    var popup = component.GetPopupEditForm() as ExtCalculatorPopupForm;
                    if (popup != null)
                    {
                        _behaviorFactory.CreateBehaviorType(popup);
                        // Only buttons that are direct children of the popup are covered; ToList
                        // materializes them before the factory calls run.
                        popup.Controls.OfType<ExtCalculatorButton>()
                            .ToList()
                            .ForEach(b => _behaviorFactory.CreateBehaviorType(b));
                    }
                }
            }
        }
    }
}
