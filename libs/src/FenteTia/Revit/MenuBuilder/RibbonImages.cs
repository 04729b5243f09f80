using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

namespace FenteTia.Revit.MenuBuilder
{
    /// <summary>
    /// Ribbon images from bitmaps. The host's ribbon takes WPF images; where WPF can't be loaded (Mono) a button
    /// simply has no image.
    /// </summary>
    internal static class RibbonImages
    {
        public static void TrySet(ButtonData data, Bitmap large, Bitmap small)
        {
            if (large == null && small == null)
            {
                return;
            }

            try
            {
                Set(data, large, small);
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Set(ButtonData data, Bitmap large, Bitmap small)
        {
            data.LargeImage = ToImageSource(large ?? small);
            data.Image = ToImageSource(small ?? large);
        }

        private static ImageSource ToImageSource(Bitmap bitmap)
        {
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
    }
}
