/*
 * Converts a GDI+ image into a WPF ImageSource by way of a native bitmap handle, which is released
 * through the imported gdi32 DeleteObject once the WPF bitmap exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
  public static class ConversionExtension
  {
    public static ImageSource ToImageSource(this System.Drawing.Image image)
    {
      // The cast throws for any Image that is not a Bitmap, such as a Metafile.
      var bitmap = (System.Drawing.Bitmap)image;
      var hbitmap = bitmap.GetHbitmap();
      try
      {
        return Imaging.CreateBitmapSourceFromHBitmap(
            hbitmap,
            IntPtr.Zero,
            Int32Rect.Empty,
            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
      }
      finally
      {
        // GetHbitmap creates a GDI object that the caller owns, and the finally block frees it
        // even when conversion throws.
        DeleteObject(hbitmap);
      }
    }

    [System.Runtime.InteropServices.DllImport("gdi32.dll")]
    public static extern bool DeleteObject(IntPtr hObject);
  }
}
