/*
 * Adds an NLog layout token, toolbar-transaction, that writes the current transaction as #prefix
 * then id# into a log line, and writes nothing when no transaction is current.
 */
using System.Text;
using NLog.LayoutRenderers;
using NLog;
using MelraRia.ClientLib.Utilities;

namespace galvadex.Client.COMAddin.OL.Implementation.Utilities
{
    [LayoutRenderer("toolbar-transaction")]
    public class TransactionLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            var tran = ZendaVoTransaction<OutlookTransaction>.GetTransaction();
            if (tran != null)
                builder.Append(string.Format("#{0}{1}#", tran.Prefix, tran.Id));
        }
    }
}
