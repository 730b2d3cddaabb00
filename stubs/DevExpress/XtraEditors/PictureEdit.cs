// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Shows an image (its EditValue) scaled to fit and centred. A right click shows the context
    /// menu of the settings, when there is one.
    /// </summary>
    public class PictureEdit : BaseEdit
    {
        public PictureEdit()
        {
            Size = new Size(100, 96);
        }

        /// <summary>Raised when another image is shown.</summary>
        public event EventHandler ImageChanged;

        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

        public Image Image
        {
            get => EditValue as Image;
            set => EditValue = value;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemPictureEdit();
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            ImageChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            DrawFrame(e.Graphics, Focused);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var image = Image;
            if (image != null)
            {
                var area = ClientRectangle;
                area.Inflate(-BorderWidth, -BorderWidth);
                var scale = Math.Min(1f, Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height));
                var size = new Size((int)(image.Width * scale), (int)(image.Height * scale));
                var target = new Rectangle(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2, size.Width, size.Height);
                e.Graphics.DrawImage(image, target);
            }

            base.OnPaint(e);
        }

        internal override void ApplyProperties()
        {
            ContextMenu = Properties.ContextMenu;
        }
    }
}
