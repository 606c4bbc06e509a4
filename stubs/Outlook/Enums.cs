// Stand-in for Microsoft.Office.Interop.Outlook: the Ol* enums the add-in uses (values as Outlook's).
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2, olTaskItem = 3, olJournalItem = 4, olNoteItem = 5, olPostItem = 6, olDistributionListItem = 7 }
    public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }
    /// <summary>
    /// Outlook's OlDefaultFolders has further members for other special folders; only these are
    /// declared here.
    /// </summary>
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderOutbox = 4, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9,
        olFolderContacts = 10, olFolderJournal = 11, olFolderNotes = 12, olFolderTasks = 13, olFolderDrafts = 16, olFolderJunk = 23
    }
    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
    public enum OlCategoryColor { olCategoryColorNone = -1, olCategoryColorRed = 0, olCategoryColorOrange = 1, olCategoryColorPeach = 2, olCategoryColorYellow = 3, olCategoryColorGreen = 4, olCategoryColorTeal = 5, olCategoryColorOlive = 6, olCategoryColorBlue = 7, olCategoryColorPurple = 8, olCategoryColorMaroon = 9, olCategoryColorSteel = 10, olCategoryColorDarkSteel = 11, olCategoryColorGray = 12, olCategoryColorDarkGray = 13, olCategoryColorBlack = 14, olCategoryColorDarkRed = 15, olCategoryColorDarkOrange = 16, olCategoryColorDarkPeach = 17, olCategoryColorDarkYellow = 18, olCategoryColorDarkGreen = 19, olCategoryColorDarkTeal = 20, olCategoryColorDarkOlive = 21, olCategoryColorDarkBlue = 22 }
    public enum OlExchangeConnectionMode
    {
        olNoExchange = 0, olOffline = 100, olCachedOffline = 200, olDisconnected = 300, olCachedDisconnected = 400,
        olCachedConnectedHeaders = 500, olCachedConnectedDrizzle = 600, olCachedConnectedFull = 700, olOnline = 800
    }
    /// <summary>
    /// Outlook's OlObjectClass has a member for each kind of object; only olMail is declared here.
    /// </summary>
    public enum OlObjectClass { olMail = 43 }
    public enum OlExchangeStoreType { olPrimaryExchangeMailbox = 0, olNotExchange = 3 }
    public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }
    public enum OlUserPropertyType { olOutlookInternal = 0, olText = 1, olNumber = 3, olDateTime = 5, olYesNo = 6 }
    public enum OlPane { olOutlookBar = 1, olFolderList = 2, olPreview = 3, olNavigationPane = 4 }
    public enum OlAddressEntryUserType { olExchangeUserAddressEntry = 0, olExchangeDistributionListAddressEntry = 1, olExchangePublicFolderAddressEntry = 2, olExchangeAgentAddressEntry = 3, olExchangeOrganizationAddressEntry = 4, olExchangeRemoteUserAddressEntry = 5, olOutlookContactAddressEntry = 10, olOutlookDistributionListAddressEntry = 11, olLdapAddressEntry = 20, olSmtpAddressEntry = 30, olOtherAddressEntry = 40 }
}
