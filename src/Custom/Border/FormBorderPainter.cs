/*
 * Replaces the DevExpress form painter's caption drawing with a fixed 12-pixel Segoe UI font and
 * ellipsis trimming, centred in the caption's text bounds. Argument, disposed-object and external
 * exceptions from measuring or drawing are logged and swallowed, so a failed paint does not
 * propagate. Other exceptions still propagate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    public class FormBorderPainter : FormPainter
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly Font HeaderFont = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// Serves as the filter for both catch blocks in DrawText; any exception type not listed
        /// passes through.
        /// </summary>
        private static bool IsRecoverablePaintException(Exception ex)
        {
            return ex is ArgumentException ||
                   ex is ObjectDisposedException ||
                   ex is System.Runtime.InteropServices.ExternalException;
        }

        public FormBorderPainter(Control owner, ISkinProvider provider) : base(owner, provider)
        {
        }

        protected override void DrawText(GraphicsCache cache)
        {
            // With no text, empty bounds or no cache, the caption is left blank.
            if (string.IsNullOrEmpty(Text) || TextBounds.IsEmpty)
            {
                return;
            }

            if (cache == null)
            {
                return;
            }

            // Starts from the default appearance, then overrides its font and trimming.
            AppearanceObject defaultAppearance = new AppearanceObject(GetDefaultAppearance());
            defaultAppearance.Font = HeaderFont;
            defaultAppearance.TextOptions.Trimming = Trimming.EllipsisCharacter;

            // The text area is raised by one pixel relative to TextBounds.
            Rectangle defaultStringRect = new Rectangle(TextBounds.Location.X,
                                                        TextBounds.Y - 1,
                                                        TextBounds.Width,
                                                        TextBounds.Height);
            int height;
            try
            {
                // Only the measured height is used. Width stays TextBounds.Width, so the size
                // passed to GetCenterBounds differs from the rectangle only in height.
                height = defaultAppearance.CalcDefaultTextSize(cache.Graphics).Height;
            }
            catch (Exception ex) when (IsRecoverablePaintException(ex))
            {
                Logger.ErrorException("Recoverable paint exception in FormBorderPainter.DrawText text measurement.", ex);
                // If measuring fails, the caption is left undrawn for this paint.
                return;
            }

            Size textSize = new Size(TextBounds.Width, height);
            Rectangle textBounds = RectangleHelper.GetCenterBounds(defaultStringRect, textSize);
            try
            {
                cache.DrawString(Text, defaultAppearance.Font, defaultAppearance.GetForeBrush(cache), textBounds, defaultAppearance.GetStringFormat());
            }
            catch (Exception ex) when (IsRecoverablePaintException(ex))
            {
                Logger.ErrorException("Recoverable paint exception in FormBorderPainter.DrawText draw string.", ex);
            }
        }
    }
}
