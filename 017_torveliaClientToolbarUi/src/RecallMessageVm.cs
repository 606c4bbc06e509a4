/*
 * Holds one reason string, stored through the base class's Get and Set.
 */
using System.Linq.Expressions;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace torvelia.Client.ToolbarUi
{
    public class RecallMessageVm:ViewModelBase
    {
        public string Reason
        {
            get { return Get(() => Reason, (string)null); }
            set { Set(value, () => Reason); }
        }
    }
}
