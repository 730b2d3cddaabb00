/*
 * Panel whose drawing is done entirely by a cached border painter built from Border. The painter
 * is created in OnLoaded, so until the control has loaded the field is null and OnPaint draws
 * nothing. Every resize invalidates the panel so the border is redrawn at the new bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtBorderPanelControl : ExtPanelControlSimple
    {
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border { get; set; } = new Border(0, Color.Transparent);
        
        private IPainter _controlPainter;

        protected override void OnLoaded()
        {
            base.OnLoaded();
            _controlPainter = CreateBorderPainter();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            (_controlPainter as IDisposable)?.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _controlPainter?.Paint(this, e.Graphics);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            Invalidate();
        }

        /// <summary>
        /// Overridable so a subclass can supply a different painter; OnLoaded calls it once per
        /// load.
        /// </summary>
        protected virtual IPainter CreateBorderPainter()
        {
            return new CachedControlBorderPainter(Border);
        }
    }
}
