/*
 * A style behavior for DevExpress SimpleButton types. It records sizing, image, disabled color and
 * appearance into a ComponentState as getter/setter pairs. It then re-applies the component skin
 * whenever the mouse hovers over, presses or leaves the button, and when an ExtSimpleButton
 * changes its button class. The interface Connect methods route both ExtSimpleButton and
 * ExtCalculatorButton into the generic Connect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
    public class ExtSimpleButtonStyleBehavior<TButton> : DevExpressBehavior<TButton>, IComponentBehavior<ExtSimpleButton>, IComponentBehavior<ExtCalculatorButton> where TButton : SimpleButton {

        public ExtSimpleButtonStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory) { }

        /// <summary>
        /// Each pair reads a value and writes it back later. The image and appearance are cloned so
        /// later changes to the live objects do not alter the stored copy, and the appearance is
        /// written back with Assign into the existing object.
        /// </summary>
        protected override void Store(ComponentState<TButton> state) {
            base.Store(state);
            state
                .Store((TButton c) => c.Height, (c, v) => c.Height = v)
                .Store((TButton c) => c.Padding, (c, v) => c.Padding = v)
                .Store((TButton c) => c.AutoSize, (c, v) => c.AutoSize = v)
                .Store((TButton c) => c.MaximumSize, (c, v) => c.MaximumSize = v)

                // Button has to clone the image from the style
                .Store(
                    c => c.ImageOptions.Image?.Clone<Image>(),
                    (c, v) => c.ImageOptions.Image = v
                ).Store(
                    c => c.AppearanceDisabled.ForeColor,
                    (c, v) => c.AppearanceDisabled.ForeColor = v
                ).Store(c => c.Appearance.Clone<AppearanceObject>(), (c, v) => c.Appearance.Assign(v))
                ;
        }

        protected override void RegisterBehaviors() {
            // Every handler is removed before it is added, so calling RegisterBehaviors again
            // never attaches a handler twice.
            Parent.MouseHover -= ComponentOnMouseHover;
            Parent.MouseHover += ComponentOnMouseHover;

            Parent.MouseDown -= ComponentOnMouseDown;
            Parent.MouseDown += ComponentOnMouseDown;

            Parent.MouseLeave -= ComponentOnMouseLeave;
            Parent.MouseLeave += ComponentOnMouseLeave;

            if (Parent is ExtSimpleButton btn) {
                //Clear the event before adding it again
                btn.ButtonClassChanged -= ComponentOnButtonClassChanged;
                btn.ButtonClassChanged += ComponentOnButtonClassChanged;
            }
        }

        /// <summary>
        /// Like the mouse handlers below, this keeps no state of its own and only asks
        /// ComponentSkin to restyle Parent.
        /// </summary>
        private void ComponentOnButtonClassChanged() {
            ComponentSkin.Update(Parent);
        }

        private void ComponentOnMouseLeave(object sender, EventArgs e) {
            ComponentSkin.Update(Parent);
        }

        private void ComponentOnMouseDown(object sender, MouseEventArgs e) {
            ComponentSkin.Update(Parent);
        }

        private void ComponentOnMouseHover(object sender, EventArgs e) {
            ComponentSkin.Update(Parent);
        }

        /// <summary>
        /// If the component is not a TButton, the as cast yields null and Connect receives null.
        /// </summary>
        void IComponentBehavior<ExtSimpleButton>.Connect(ExtSimpleButton component) { Connect(component as TButton); }
        void IComponentBehavior<ExtCalculatorButton>.Connect(ExtCalculatorButton component) { Connect(component as TButton); }



    }

}
