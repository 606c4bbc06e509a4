using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace torvelia.Client.ToolbarUi.Utilities {
  public class IconReader {
    public enum FolderType {
      Open,
      Closed
    }

    public enum IconSize {
      Large,
      Small
    }

    /// <summary>
    /// With SHGFI_USEFILEATTRIBUTES the shell goes by the name and the normal-file attribute alone,
    /// so the file does not need to exist.
    /// </summary>
    public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay) {
      var shfi = new Shell32.SHFILEINFO();
      uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;
      // The flags are separate bits, so adding them has the same effect as combining them with OR.
      if (linkOverlay) flags += Shell32.SHGFI_LINKOVERLAY;

      /* Check the size specified for return. */
      if (IconSize.Small == size)
        flags += Shell32.SHGFI_SMALLICON; // include the small icon flag
      else
        flags += Shell32.SHGFI_LARGEICON; // include the large icon flag

      Shell32.SHGetFileInfo(name, Shell32.FILE_ATTRIBUTE_NORMAL,
        ref shfi, (uint)Marshal.SizeOf(shfi),
        flags);
      // Clone copies the icon into a managed Icon, so the shell handle can be destroyed straight
      // afterwards.
      var icon =
        (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
      User32.DestroyIcon(shfi.hIcon); // Cleanup
      return icon;
    }

    /// <summary>
    /// A null path with the directory attribute and SHGFI_USEFILEATTRIBUTES gives the generic
    /// folder icon, not the icon of any particular folder.
    /// </summary>
    public static Icon GetFolderIcon(IconSize size, FolderType folderType) {
      uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

      if (FolderType.Open == folderType) {
        flags += Shell32.SHGFI_OPENICON;
      }

      if (IconSize.Small == size) {
        flags += Shell32.SHGFI_SMALLICON;
      } else {
        flags += Shell32.SHGFI_LARGEICON;
      }

      // Get the folder icon
      var shfi = new Shell32.SHFILEINFO();
      Shell32.SHGetFileInfo(null,
        Shell32.FILE_ATTRIBUTE_DIRECTORY,
        ref shfi,
        (uint)Marshal.SizeOf(shfi),
        flags);

      Icon.FromHandle(shfi.hIcon); // Load the icon from an HICON handle

      // Now clone the icon, so that it can be successfully stored in an ImageList
      var icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();

      User32.DestroyIcon(shfi.hIcon); // Cleanup
      return icon;
    }
  }
}
