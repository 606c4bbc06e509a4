/*
 * Carries one address through resolution: the original address on the way in, and the primary SMTP
 * address and aliases once a resolver fills them.
 */
using System.Collections.Generic;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution
{
    public class ResolvedAddress
    {
        public string EntryId { get; set; }
        public string OriginalAddress { get; set; }
        public string PrimarySmtpAddress { get; set; }

        public IEnumerable<string> Aliases { get; set; }

        /// <summary>
        /// Only PrimarySmtpAddress decides this. Null or empty means unresolved, whatever Aliases
        /// holds.
        /// </summary>
        public bool IsResolved => !string.IsNullOrEmpty(PrimarySmtpAddress);

        public ResolvedAddress(string originalAddress) : this(originalAddress, null, null)
        {
        }

        public ResolvedAddress(string originalAddress, string primarySmtpAddress, IEnumerable<string> aliases)
        {
            OriginalAddress = originalAddress;
            PrimarySmtpAddress = primarySmtpAddress;
            Aliases = aliases;
        }

    }
}
