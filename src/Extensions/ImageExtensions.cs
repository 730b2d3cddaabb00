/*
 * Fingerprints an image by saving it as PNG to memory and returning the Base64 SHA-256 of those
 * bytes, a 44-character string that matches for images encoding to identical PNG bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class ImageExtensions
    {
        public static string GetBitmapHash(this Image bmp)
        {
            using (var stream = new MemoryStream())
            {
                bmp.Save(stream, ImageFormat.Png);

                var pngBytes = stream.ToArray();

                using (var crypto = SHA256.Create())
                {
                    return System.Convert.ToBase64String(crypto.ComputeHash(pngBytes));
                }
            }
        }
    }
}
