/*
 * Adds the EO.WebBrowser runtime license on the first call and invokes an optional Init callback
 * on every call.
 */
using System;
using EO.WebBrowser;

namespace torvelia.Client.ToolbarUi.Utilities {
  public static class BrowserUtil {

    public static Action<bool> Init {
      get;
      set;
    }

    private static bool initialized = false;
    public static void AddLicenseAndInitialize()
    {
      if (!initialized)
        Runtime.AddLicense(Properties.Resources.EOLicense);
      // Init gets false on the first call and true on later ones, because the flag is set only
      // after the callback.
      Init?.Invoke(initialized);
      initialized = true;
    }
  }
}
