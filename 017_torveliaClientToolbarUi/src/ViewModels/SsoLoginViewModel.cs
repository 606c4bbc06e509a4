/*
 * Holds the values for a single sign-on login view as properties stored through the base class's
 * Get and Set, keyed by each property's name.
 */
using torvelia.Client.ToolbarUi.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace torvelia.Client.ToolbarUi.ViewModels {
  public class SsoLoginViewModel : ViewModelBase {
    public SsoLoginViewModel() {
    }
    /// <summary>
    /// Each getter passes a default value together with the key: null for the strings and false for
    /// IsVisible. The key must match the name given to Set.
    /// </summary>
    public string IdProxyUrl {
      get { return Get<string>((string)null, @"IdProxyUrl"); }
      set { Set(value, @"IdProxyUrl"); }
    }

    public string SessionToken {
      get { return Get<string>((string)null, @"SessionToken"); }
      set { Set(value, @"SessionToken"); }
    }

    public string AuthKey {
      get { return Get<string>((string)null, @"AuthKey"); }
      set { Set(value, @"AuthKey"); }
    }

    public string EmailAddress {
      get { return Get<string>((string)null, @"EmailAddress"); }
      set { Set(value, @"EmailAddress"); }
    }

    public Boolean IsVisible {
      get { return Get(false, @"IsVisible"); }
      set { Set(value, @"IsVisible"); }
    }

  }
}
