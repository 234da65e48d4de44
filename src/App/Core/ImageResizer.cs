using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace App.Core
{
    /// <summary>
    /// Scales images.
    /// </summary>
    public static class ImageResizer
    {
        /// <summary>
        /// Scales an image to the given size.
        /// </summary>
        /// <param name="source">The image.</param>
        /// <param name="width">The width, in pixels.</param>
        /// <param name="height">The height, in pixels.</param>
        /// <returns>The scaled image as a PNG.</returns>
        public static MemoryStream ResizeToSquare(Stream source, int width, int height)
        {
            // OnLoad decodes all pixels now, so the source stream may be closed after this
            // returns.
            BitmapFrame image = BitmapFrame.Create(source, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            // Each axis is scaled on its own, so the aspect ratio is not kept. For example,
            // 200×100 to 64×64 scales by 0.32 and 0.64.
            ScaleTransform scale = new ScaleTransform((double)width / image.PixelWidth, (double)height / image.PixelHeight);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(new TransformedBitmap(image, scale)));
            MemoryStream result = new MemoryStream();
            encoder.Save(result);
            // After Save the position is at the end, so a reader must rewind first.
            return result;
        }
    }
}
