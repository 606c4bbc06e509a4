using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions {
    public static class ImageExtensions {

        /// <summary>
        /// Convert byte[] to image.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static Image ToImage(this byte[] bytes) {
            if (bytes == null) {
                return null;
            }
            // The stream stays open because the image reads from it for its whole lifetime.
            MemoryStream ms = new MemoryStream(bytes);
            return Image.FromStream(ms);
        }

        /// <summary>
        /// Convert Bitmap to PNG byte[].
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static byte[] ToBytes(this Bitmap bitmap) {
            using (MemoryStream stream = new MemoryStream()) {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Convert Bitmap to byte[], this method keep color depth.
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static byte[] ToBytes2(this Bitmap bitmap) {
            BitmapData bmpData = null;
            try {
                bmpData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
                var totalbytes = bmpData.Stride * bitmap.Height;

                byte[] rgbValues = new byte[totalbytes];
                System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, rgbValues, 0, totalbytes);
                return rgbValues;
            } finally {
                // The bits are unlocked even if the copy throws, so the bitmap stays usable.
                if (bmpData != null) {
                    bitmap.UnlockBits(bmpData);
                }
            }
        }
    }
}
