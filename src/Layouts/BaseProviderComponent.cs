/*
 * Base for extender providers that, once placed on a design surface, records the designer's root
 * form or user control in ContainerControl. By itself it extends nothing.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public class BaseProviderComponent : Component, IExtenderProvider
    {
        public ContainerControl ContainerControl { get; set; }
        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;

                // A null site keeps whatever ContainerControl was captured before.
                if (value == null)
                    return;

                // If the site offers no designer host, or the root is not a ContainerControl, the
                // property keeps its current value.
                var host = value.GetService(typeof (IDesignerHost)) as IDesignerHost;

                if (host != null)
                {
                    var cc = host.RootComponent as ContainerControl;

                    if (cc != null)
                    {
                        ContainerControl = cc;
                    }
                }
            }
        }

        /// <summary>
        /// Subclasses override this to accept extendees; the base refuses every object.
        /// </summary>
        public virtual bool CanExtend(object extendee)
        {
            return false;
        }
    }
}
