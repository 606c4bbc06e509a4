/*
 * Enumerates the states of an attachment part: created, uploading and completed.
 */
using System.Security.Cryptography;
using Newtonsoft.Json;

using galvadex.Utils;
using galvadex.Utils.Helpers;
using galvadex.Utils.Deprecated;

namespace galvadex.API
{
    public enum EAttachmentPartStatus { created, uploading, completed };
}
