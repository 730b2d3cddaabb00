/*
 * Attaches styling to the date popup of controls that use a RepositoryItemExtDateEdit. QueryPopUp
 * records whether the sending ExtDateEdit already has a popup form. BeforePopup then acts only
 * when it did not: it asks the behavior factory for behaviors for the ExtPopupDateEditForm and its
 * Calendar. Store records the item's appearance.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Utils;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    /// Provides behavior for ExtRepositoryItemDateEdit.
    /// </summary>
    public class RepositoryItemExtDateEditBehavior : StateComponentBehavior<RepositoryItemExtDateEdit>
    {
        /// <summary>
        /// One flag serves every control raising this repository item's events;
        /// ComponentBeforePopup reads the value left by the latest QueryPopup.
        /// </summary>
        private bool _attached;
        private readonly IBehaviorFactory _behaviorFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryItemExtDateEditBehavior" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        /// <param name="behaviorFactory">The behavior factory.</param>
        public RepositoryItemExtDateEditBehavior(
            ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
        }

        public override void Connect(RepositoryItemExtDateEdit component)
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
            var control = sender as ExtDateEdit;
            if (control != null)
            {
                // True when a popup form already exists at query time, which makes the next
                // BeforePopup skip creating behaviors.
                _attached = control.GetPopupEditForm() != null;
            }
        }

        private void ComponentBeforePopup(object sender, System.EventArgs e)
        {
            if (!_attached)
            {
                var component = sender as ExtDateEdit;
                if (component != null)
                {
                    var popup = component.GetPopupEditForm() as ExtPopupDateEditForm;
                    if (popup != null)
                    {
                        _behaviorFactory.CreateBehaviorType(popup);
                        // The Calendar gets its own behavior after the popup form's behavior has
                        // been created.
                        _behaviorFactory.CreateBehaviorType(popup?.Calendar);
                    }
                }
            }
        }

        #region Storable

        /// <summary>
        ///     Gets the state from component.
        /// </summary>
        /// <param name="state">The state.</param>
        protected override void Store(ComponentState<RepositoryItemExtDateEdit> state)
        {
            // The appearance is recorded through Clone<AppearanceObject> and written back with
            // AssignInternal. This override does not call base.Store, so this is the only entry it
            // adds.
            state.Store(c => c.Appearance.Clone<AppearanceObject>(), (c, v) => c.Appearance.AssignInternal(v));
        }

        #endregion
    }
}
