// Stand-in for the product's legacy support service (CSupportServices posts form field "encodedData" holding a
// sys-msg): it keeps the report (portal, description, zipped logs) and answers with a sys-msg whose err-code
// is 0, or 1 with the reason when the request cannot be read. The message classes are the add-in's own.
using System;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Support;

namespace Server
{
    public class SupportService
    {
        private readonly BackendServer server;

        public SupportService(BackendServer server)
        {
            this.server = server;
        }

        public string Answer(string encodedData, RequestContext rc)
        {
            CRequestSupportMessage request;
            try
            {
                request = new CRequestSupportMessage(encodedData ?? throw new ArgumentException("No encodedData in the request."));
            }
            catch (Exception ex)
            {
                return new CResponseSupportMessage(EMail2Service.e2spSvcLogCPData, 1, "Unreadable request: " + ex.Message).Encode();
            }

            var report = new SupportReport { Command = request.command.ToString(), EmailAddress = request.email_address };
            report.Fields["cp-guid"] = request.cpGuid;
            foreach (var key in new[] { "pen", "desc", "txid" })
                if (request.Exists(key))
                    report.Fields[key] = request.GetValue(key);
            if (request.Exists("log"))
            {
                var log = request.GetValue("log");
                try
                {
                    report.File = Convert.FromBase64String(log);
                    report.FileName = $"logs-{report.Received:yyyyMMdd-HHmmss}.zip";
                }
                catch (FormatException)
                {
                    report.Fields["log"] = log;
                }
            }
            lock (server.Store)
                server.Store.SupportReports.Add(report);
            server.Log($"Support report from {report.EmailAddress} ({report.Command}), {report.File?.Length ?? 0} bytes of logs.");
            return new CResponseSupportMessage(request.command, 0, "").Encode();
        }
    }
}
