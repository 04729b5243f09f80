using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Drawing.Image;

namespace FenteTia.Utilities
{
    /// <summary>Bitmaps for WPF and ribbon images.</summary>
    public static class ImageUtils
    {
        /// <summary>The bitmap as a frozen WPF image; null for no bitmap.</summary>
        public static ImageSource BitmapToImageSource(this Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        /// <summary>Draws <paramref name="badge"/> over the lower right corner of a copy of <paramref name="image"/>, at half its size.</summary>
        public static void AddUpdateImage(ref Image image, Image badge)
        {
            var result = new Bitmap(image);
            using (Graphics g = Graphics.FromImage(result))
            {
                int w = result.Width / 2, h = result.Height / 2;
                g.DrawImage(badge, result.Width - w, result.Height - h, w, h);
            }

            image = result;
        }
    }
}
