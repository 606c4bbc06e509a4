/*
 * Holds the report totals for one service as public auto-properties: identifiers, a last-updated
 * time, user counts by category, message and attachment counts, the attachment storage total, and
 * usage counts keyed by feature name.
 */
using System;
using System.Collections.Generic;

namespace galvadex.Utils {
    public class CServiceReportSummary {
        public int serviceId { get; set; }
        public string serviceGuid { get; set; }
        public string serviceName { get; set; }
        public string referenceId { get; set; }
        public DateTime lastUpdated { get; set; }
        public int totalMembers { get; set; }
        public int totalProUsers { get; set; }
        public int totalGuestsUsers { get; set; }
        public int totalDisabledUsers { get; set; }
        public int totalUnregisteredUsers { get; set; }
        public int totalMessages { get; set; }
        public int totalAttachments { get; set; }
        /// <summary>
        /// A long rather than an int, so that the summed attachment size can grow past the int
        /// range.
        /// </summary>
        public long totalAttachmentStorage { get; set; }
        /// <summary>
        /// Starts as null because the constructor does not create it, so a caller must assign a
        /// dictionary before adding entries.
        /// </summary>
        public Dictionary<string, int> featureUsage { get; set; }

        public CServiceReportSummary() { }
    }
}
