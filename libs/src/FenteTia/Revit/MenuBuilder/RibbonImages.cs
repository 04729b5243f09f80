using System.Drawing;
using System.Runtime.CompilerServices;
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
            data.LargeImage = Utilities.ImageUtils.BitmapToImageSource(large ?? small);
            data.Image = Utilities.ImageUtils.BitmapToImageSource(small ?? large);
        }
    }
}
