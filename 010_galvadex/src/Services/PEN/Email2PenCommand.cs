/*
 * Lists the commands known to the PEN service, each tagged with a System.ComponentModel
 * Description that holds its wire name. The Description text is usually the member name in lower
 * camel case, so a lookup by text must read the attribute rather than rely on the member name.
 */
using System.ComponentModel;
using galvadex.Security;

namespace galvadex.Services.PEN
{
    public enum Email2PenCommand
    {
        /// <summary>
        /// Declared first with no explicit value, so it is 0; this is what
        /// default(Email2PenCommand) and an unset field of this type hold.
        /// </summary>
        [Description("missing")]
        Missing,
        [Description("authenticate")]
        Authenticate,
        [Description("login")]
        Login,
        [Description("register")]
        Register,
        [Description("forgotPassword")]
        ForgotPassword,
        [Description("confirmRegistration")]
        ConfirmRegistration,
        [Description("authorize")]
        Authorize,
        [Description("createUserPushSession")]
        CreateUserPushSession,
        [Description("removeUserPushSession")]
        RemoveUserPushSession,
        [Description("updateUserPushEvents")]
        UpdateUserPushEvents,
        [Description("getUserPushEvents")]
        GetUserPushEvents,
        [Description("bulkMailing")]
        BulkMailing,
        [Description("addMember")]
        AddMember,
        [Description("getMember")]
        GetMember,
        [Description("updateMember")]
        UpdateMember,
        [Description("getMembersList")]
        GetMembersList,
        [Description("getPackages")]
        GetPackages,
        [Description("getPenDetails")]
        GetPenDetails,
        [Description("getContacts")]
        GetContacts,
        [Description("getUnreadCount")]
        GetUnreadCount,
        [Description("getMessageList")]
        GetMessageList,
        [Description("getMessageDetails")]
        GetMessageDetails,
        [Description("recallMessage")]
        RecallMessage,
        [Description("deleteMessage")]
        DeleteMessage,
        [Description("archiveMessage")]
        ArchiveMessage,
        [Description("getMessageTracking")]
        GetMessageTracking,
        [Description("getUserTracking")]
        GetUserTracking,
        [Description("getPackageDetails")]
        GetPackageDetails,
        [Description("preCreateMessage")]
        PreCreateMessage,
        /// <summary>
        /// The only member here whose description is not its own name in lower camel case.
        /// </summary>
        [Description("changeMsg")]
        ChangeMessage,
        [Description("saveMessage")]
        SaveMessage,
        [Description("addAttachments")]
        AddAttachments,
        [Description("linkAttach")]
        LinkAttach,
        [Description("sendMessage")]
        SendMessage,
        [Description("getTracking")]
        GetTracking,
        [Description("getAttachUploadStatus")]
        GetAttachUploadStatus,
        /// <summary>
        /// Differs from GetMembersList above by one letter, in both the member name and the
        /// description text.
        /// </summary>
        [Description("getMemberList")]
        GetMemberList,
        /// <summary>
        /// Members take implicit values counted from 0, so inserting a member before this one
        /// shifts the numbers of every member after it, and any value stored as a number would then
        /// change meaning.
        /// </summary>
        [Description("registerUser")]
        RegisterUser
    }
}
