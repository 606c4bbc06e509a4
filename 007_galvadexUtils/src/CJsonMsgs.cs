/*
 * Declares three enums. Each member carries a Description string that is the member name with its
 * first letter in capitals, e.g. messageSent gives MessageSent.
 */
namespace galvadex.Utils
{
    using System.ComponentModel;

    /// <summary>
    /// Members take implicit values from 0 to 16 in declaration order, so a kind inserted anywhere
    /// but at the end renumbers every later member.
    /// </summary>
    public enum trackingType
    {
        [Description("MessageSent")]
        messageSent,

        [Description("MessageReviewed")]
        messageReviewed,

        [Description("MessageReceived")]
        messageReceived,

        [Description("MessageReplied")]
        messageReplied,
        
        [Description("MessageForwarded")]
        messageForwarded,

        [Description("MessagePrinted")]
        messagePrinted,

        [Description("MessageDeleted")]
        messageDeleted,
        
        [Description("MessageRecalled")]
        messageRecalled,
        
        [Description("MessageArchived")]
        messageArchived,
        
        [Description("AttachmentDownloaded")]
        attachmentDownloaded,
        
        [Description("MyMessageSent")]
        myMessageSent,
        
        [Description("AttachmentPrinted")]
        attachmentPrinted,
        
        [Description("AttachmentPreviewed")]
        attachmentPreviewed,

        [Description("AttachmentEsignSent")]
        attachmentEsignSent,

        [Description("AttachmentEsigned")]
        attachmentEsigned,

        [Description("ReminderSent")]
        reminderSent,

        [Description("AttachmentReviewed")]
        attachmentReviewed
    }

    /// <summary>
    /// This enum and trackingTypeSortDirection both start at 1, so 0, the value of an unset field,
    /// is neither a sort field nor a direction.
    /// </summary>
    public enum trackingTypeSort
    {
        [Description("TrackingDate")]
        trackingDate = 1,

        [Description("TrackingType")]
        trackingType = 2,

        [Description("Message")]
        message = 3,

        [Description("Attachment")]
        attachment = 4,

        [Description("ClientName")]
        clientName = 5,

        [Description("IpAddress")]
        ipAddress = 6
    }

    public enum trackingTypeSortDirection
    {
        [Description("Desc")]
        Desc = 1,

        [Description("Asc")]
        Asc = 2
    }
}
