/*
 * Holds custom message header names, each joined at compile time from one shared prefix and a
 * suffix, so MessageId is "X-Secure-Message-Id".
 */
using System;

namespace galvadex.Client.COMAddin.OL.Implementation.Messages
{
    public static class XHeaders
    {
        /// <summary>
        /// Changing this prefix renames every header below at once.
        /// </summary>
        private const string prefix = "X-Secure-Message-";
        public const string AllowContentChanges = prefix + "Allow-Content-Changes";
        /// <summary>
        /// The value ends in "Allow-Content-Save", not "Allow-Save", so the constant's name does
        /// not match its header text.
        /// </summary>
        public const string AllowSave = prefix + "Allow-Content-Save";
        public const string StandardTemplate = prefix + "Standard-Template";
        public const string MessageId = prefix + "Id";
        public const string PortalId = prefix + "PortalId";
        public const string PortalUser = prefix + "PortalUser";
        public const string RetrievedDate = prefix + "RetrievedDate";
        public const string Ignore = prefix + "Ignore";
        public const string SyncSent = prefix + "SyncSent";
        public const string Action = prefix + "Action";
        public const string PreCreateTaskId = prefix + "PreCreateTaskId";
    }
}
