/*
 * Builds a plain-text block of "name: value" lines about the Outlook host, deployment, accounts,
 * activations and runtime. Each value is read through a delegate handed to Append, so a lookup
 * that throws turns into a placeholder on its own line instead of ending the whole report.
 */
using System;
using System.Text;

namespace galvadex.Client.COMAddin
{
    /// <summary>
    /// The session facts written to the log at start-up and added to error reports.
    /// </summary>
    public static class ToolbarDiagnostics
    {
        public static string GenerateInitialSettingsText()
        {
            var sb = new StringBuilder();
            // The lambdas are evaluated inside Append's try block; the order of these calls is the
            // order of the lines in the text.
            Append(sb, "Toolbar version", () => COlState.toolbarVersionStr);
            Append(sb, "Outlook version", () => COlState.hostVersion);
            Append(sb, "Outlook product code", () => COlState.olProductCode);
            Append(sb, "Profile", () => COlState.profileName);
            Append(sb, "Exchange mode", () => COlState.exchangeMode.ToString());
            Append(sb, "ClickOnce deployed", () => COlState.isClickOnceDeployed.ToString());
            Append(sb, "MSI deployed", () => COlState.isClickTwiceDeployed.ToString());
            Append(sb, "Outlook Connector", () => COlState.isUsingOutlookConnector.ToString());
            // With 3 accounts and 1 pending this reads "Outlook accounts: 3 (pending 1)".
            Append(sb, "Outlook accounts", () => COlState.olAccountsCount + " (pending " + COlState.pendingAccountsCount + ")");
            Append(sb, "Outlook e-mail addresses", () => COlState.olEmailAddressesList);
            Append(sb, "Activations", () => CConfig.activationsCount + " (allowed " + CConfig.activationsAllowedCount + ")");
            Append(sb, "Default activation", () => CConfig.defaultActivationGUID);
            Append(sb, "User agent", () => COlState.userAgent);
            Append(sb, "OS", () => Environment.OSVersion.ToString() + (Environment.Is64BitProcess ? " (64-bit process)" : " (32-bit process)"));
            Append(sb, "CLR", () => Environment.Version.ToString());
            Append(sb, "Culture", () => System.Globalization.CultureInfo.CurrentUICulture.Name);
            return sb.ToString();
        }

        private static void Append(StringBuilder sb, string name, Func<string> value)
        {
            string text;
            try
            {
                // A null result prints as an empty value, since AppendFormat formats null as an
                // empty string.
                text = value();
            }
            catch (Exception ex)
            {
                // An InvalidOperationException with message "x" gives "<InvalidOperationException:
                // x>".
                text = "<" + ex.GetType().Name + ": " + ex.Message + ">";
            }
            // Each line ends with "\n" alone, not Environment.NewLine.
            sb.AppendFormat("{0}: {1}\n", name, text);
        }
    }
}
