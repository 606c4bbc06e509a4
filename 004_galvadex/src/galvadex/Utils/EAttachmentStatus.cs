/*
 * Lists the states an attachment can be in, ending with asUnknown.
 */
using galvadex.Services;

namespace galvadex.Utils
{
    public enum EAttachmentStatus
    {
        asWaitingForUpload,
        asUploading,
        asActive,
        asCanceled,
        asDeleted,
        asRecalled,
        asFrozen,
        asUnknown
    }
}
