/*
 * Tooltip controller with empty ISupportInitialize hooks and two plain settable properties,
 * RebuildAllToolTips and SuperToolTip, which nothing in this class reads or invokes.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtToolTipController : ToolTipController, ISupportInitialize
    {
        public ExtToolTipController() : base()
        {
            // no-op
        }

        public ExtToolTipController(IContainer container) : base(container)
        {
            // no-op
        }

        public Action RebuildAllToolTips { get; set; }

        public SuperToolTip SuperToolTip { get; set; }

        public virtual void BeginInit() { }

        public virtual void EndInit() { }
    }
}
