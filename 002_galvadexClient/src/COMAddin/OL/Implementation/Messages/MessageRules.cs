/*
 * Static checks on an account's service settings: whether the Outlook store may be used, and how
 * large attachments may be to be retrieved automatically.
 */
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    /// <summary>
    /// Provides static methods of filtering and modifying messages dependent on business rules and internal settings.
    /// </summary>
    public static class MessageRules
    {
        /// <summary>
        /// True when DisableOLStore is present and explicitly disabled, or when OLStoreExceptPOP3
        /// is enabled and the account is POP, HTTP or IMAP. Missing settings are neither false nor
        /// true, so they deny.
        /// </summary>
        internal static bool IsOlStoreAllowed(global::MelraRia.ClientLib.Utilities.IAccountBinding binding, COlAccount olAccount) =>
            binding != null
            && (binding.ServiceSettings?.DisableOLStore?.Enabled == false
                || (binding.ServiceSettings?.OLStoreExceptPOP3?.Enabled == true
                    && olAccount != null
                    && (olAccount.accType == EOlAccountType.POP || olAccount.accType == EOlAccountType.HTTP || olAccount.accType == EOlAccountType.IMAP)));

        /// <summary>
        /// Returns 0 for a null binding, or when auto-retrieve is off or missing.
        /// </summary>
        public static long StoreAttachmentsMaxSize(SecureAccountBinding binding)
        {
            if (binding == null) return 0;
            if (binding.ServiceSettings?.AutoRetrieveAttachments?.Enabled ?? false)
            {
                // Converts the setting from megabytes to bytes, for example 10 → 10 × 1024 × 1024
                // = 10,485,760.
                return binding.ServiceSettings.AutoRetrieveAttachMaxSize * 1024 * 1024;
            }
            return 0;
        }
    }
}
