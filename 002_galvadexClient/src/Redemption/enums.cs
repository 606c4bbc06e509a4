/*
 * Mirrors numeric constants for default folders, account types, store kinds and Exchange
 * connection modes; members with written-out values keep them whatever their order.
 */
namespace Redemption
{
	public enum rdoDefaultFolders
	{
		olFolderDeletedItems = 3,
		olFolderOutbox = 4,
		olFolderSentMail = 5,
		olFolderInbox = 6,
		olFolderCalendar = 9,
		olFolderContacts = 10,
		olFolderJournal = 11,
		olFolderNotes = 12,
		olFolderTasks = 13,
		olFolderDrafts = 16,
		olPublicFoldersAllPublicFolders = 18,
		olFolderConflicts = 19,
		olFolderSyncIssues = 20,
		olFolderLocalFailures = 21,
		olFolderServerFailures = 22,
		olFolderJunk = 23,
		olFolderRssSubscriptions = 25,
		olFolderToDo = 28,
		olFolderManagedEmail = 29,
		/// <summary>
		/// Declared out of numeric order, with 9029 between 29 and 30, which changes nothing
		/// because each value is explicit; numbers such as 1, 2, 7, 8 and 14 have no member.
		/// </summary>
		olPublicFoldersFavorites = 9029,
		olFolderSuggestedContacts = 30,
		olFolderArchive = 9031,
		olFolderAllItemsSearch = 9032,
	};

	public enum rdoAccountType
	{
		atPOP3 = 0x00000000,
		atIMAP = 0x00000001,
		atHTTP = 0x00000002,
		atExchange = 0x00000003,
		atMAPI = 0x00000004,
		atLDAP = 0x00000005,
		atOther = 0x00000006,
		atPST = 0x00000007,
		atEAS = 0x00000008,
	};


    /// <summary>
    /// skUnknown is 0 and skEAS is 9, numbered by position, so the declaration order is part of
    /// each value.
    /// </summary>
    public enum TxStoreKind { skUnknown, skPstAnsi, skPstUnicode, skPrimaryExchangeMailbox, skDelegateExchangeMailbox, skPublicFolders, skBCM, skIMAP4, skHotmail, skEAS };  // MAPISTORE_ENTRYID::kind


    /// <summary>
    /// The hex steps are multiples of 100: olOffline is 0x64 = 100, olCachedOffline 200, up to
    /// olOnline at 0x320 = 800.
    /// </summary>
    public enum rdoExchangeConnectionMode
    {
        olNoExchange = 0x00000,
        olOffline = 0x00064,
        olCachedOffline = 0x000c8,
        olDisconnected = 0x0012C,
        olCachedDisconnected = 0x00190,
        olCachedConnectedHeaders = 0x001f4,
        olCachedConnectedDrizzle = 0x00258,
        olCachedConnectedFull = 0x002bc,
        olOnline = 0x00320
    };

}
