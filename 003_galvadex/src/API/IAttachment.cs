/*
 * Declares the enums for an attachment's kind, such as normal, PDF or merged PDF, and for its
 * status, each with an unknown catch-all.
 */
using System.Security.Cryptography;
using Newtonsoft.Json;

using galvadex.Utils;
using galvadex.Utils.Helpers;
using galvadex.Utils.Deprecated;

namespace galvadex.API
{
    #region Public enums
    public enum EAttachmentType { normal, pdf, screenFreeze, mergedPdf, unknown };

    public enum EAttachmentStatus { asWaitingForUpload, asUploading, asActive, asCanceled, asDeleted, asRecalled, asFrozen, asUnknown }

    #endregion
}
