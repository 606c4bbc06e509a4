using AddinExpress.MSO;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// Events of a single Outlook item, as the framework's item-events class gives them. The
    /// add-in keeps the reference (AddinModule.itemEvents) but subscribes the items through
    /// CMailItemEvents instead, so no Process* member is overridden here.
    /// </summary>
    public class adxOlItemEvents : ADXOutlookItemEvents
    {
        public adxOlItemEvents(ADXAddinModule module) : base(module)
        {
        }
    }
}
