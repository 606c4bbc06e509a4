using System;
using System.Runtime.InteropServices;

namespace torvelia.Client.ToolbarUi.Utilities {
/// <summary>
/// Enables or disables host windows that expose IOleWindow. Any other object resolves to a zero
/// handle.
/// </summary>
public static class WindowTools {
  [System.Runtime.InteropServices.DllImport("user32.dll")]
  static extern bool EnableWindow(IntPtr hWnd, bool enable);

  public static void EnableWindow(Object window) {
    EnableWindow(GetWindowHandle(window), true);
    }

  public static void DisableWindow(Object window) {
    EnableWindow(GetWindowHandle(window), false);
  }

    /// <summary>
    /// Retrieves the window handle (HWnd) for an Outlook window.
    /// </summary>
    /// <param name="explorerOrInspector">The Explorer or Inspector object
    /// whose window handle to get.</param>
    /// <returns>The window handle (HWnd) for the window.</returns>
    public static IntPtr GetWindowHandle(object explorerOrInspector)
    {
      // Any exception while asking for the handle is swallowed, and the method returns IntPtr.Zero
      // instead.
      try {
        if (explorerOrInspector is IOleWindow) {
          IntPtr hwnd = IntPtr.Zero;
          IOleWindow oleWindow = explorerOrInspector as IOleWindow;
          oleWindow.GetWindow(out hwnd);
          if (hwnd != IntPtr.Zero)
            return hwnd;
          else
            return IntPtr.Zero;
        }
      }
      catch (System.Exception) {
      }

      return IntPtr.Zero;
    }

    /// <summary>
    /// Interface declaration for the window functions
    /// exposed by Outlook's Explorer and Inspector windows.
    /// </summary>
    [ComImport(), ComVisible(false), Guid(@"00000114-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow {
      /// <summary>
      /// These methods must keep this order, because COM calls them by their vtable slot after the
      /// IUnknown methods.
      /// </summary>
      int GetWindow(out IntPtr phwnd);
      int ContextSensitiveHelp(bool fEnterMode);
    }
  }
}
