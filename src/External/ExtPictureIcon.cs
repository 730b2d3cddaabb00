/*
 * Picture editor that paints a border behind its image and exposes PictureKind and empty
 * ISupportInitialize hooks. The border painter is created lazily on the first paint and captures
 * the Border instance present at that moment. It draws before the base painting, so the image
 * appears on top.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtPictureIcon : ExtPictureEdit, ISupportInitialize
    {
        private Lazy<IPainter> _controlPainter;

        public ExtPictureIcon()
        {
            _controlPainter = new Lazy<IPainter>(() => CreateBorderPainter());
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public PictureKind PictureKind { get; set; }
        
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border { get; set; } = Border.Default();

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
        
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            (_controlPainter as IDisposable)?.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Reading Value here is what creates the painter.
            _controlPainter.Value.Paint(this, e.Graphics);

            base.OnPaint(e);
        }

        protected virtual IPainter CreateBorderPainter()
        {
            return new CachedControlBorderPainter(Border);
        }
    }
}
