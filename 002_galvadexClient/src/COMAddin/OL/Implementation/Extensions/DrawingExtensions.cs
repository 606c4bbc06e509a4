/*
 * Renders a WPF Drawing into a square PNG: the drawing is drawn into a DrawingVisual, moved to the
 * origin and scaled so its larger side fills the square, then rendered to a bitmap and encoded.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class DrawingExtensions
    {
        /// <summary>
        /// Renders the drawing, scaled to fit a square of <paramref name="size"/> pixels, and writes
        /// it to the stream as PNG.
        /// </summary>
        public static void ExportToPng(this Drawing drawing, int size, Stream stream)
        {
            var bounds = drawing.Bounds;
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                // Dividing by the larger side keeps the aspect ratio: bounds of 200 by 100 with
                // size 32 give scale 0.16, so the drawing fills 32 by 16 pixels at the top and the
                // rest stays transparent.
                var scale = size / System.Math.Max(bounds.Width, bounds.Height);
                context.PushTransform(new ScaleTransform(scale, scale));
                context.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
                context.DrawDrawing(drawing);
            }

            // At 96 DPI one device-independent unit is one pixel, so the scale computed above in
            // units matches the size-by-size pixel bitmap.
            var bitmap = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
