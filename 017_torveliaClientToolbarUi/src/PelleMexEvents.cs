/*
 * Carries created and updated timestamps, kept in the base view model's property store under each
 * property's own name.
 */
using System;
using Newtonsoft.Json;

namespace torvelia.Client.ToolbarUi
{
    public class PelleMexEvents : ViewModelBase
    {
        public DateTime Created
        {
            get { return Get(() => Created); }
            set { Set(value, () => Created); }
        }

        public DateTime Updated
        {
            get { return Get(() => Updated); }
            set { Set(value, () => Updated); }
        }
    }
}
