/*
 * Handles a newly added activation by preparing a local cache folder named from its pen GUID and
 * email under the client's cache root, then opening a ClientCache on that path.
 */
using System.IO;
using System.Linq;
using Fasterflect;
using NLog;
using ZendaVo.Messaging.API.ServiceModel.Services;
using MelraRia.ClientLib;
using MelraRia.Common.ErrorCodes;
using ServiceStack;
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.ZendaVoRestClient
{
    /// <summary>
    /// A static class helper to create sessions from avtivations.
    /// </summary>
    public static class SessionCreator
    {
        internal static async void ActivationAdded(object sender, CActivationList.ActivationAddedEventArgs e)
        {
            string sessionDir = $"{e.Activation.penGuid}-{e.Activation.email}";
            string cachePath = Path.Combine(ZendaVoClient.LocalCacheRootPath, sessionDir);
            string oldCachePath = Path.Combine(ZendaVoClient.LocalCacheRootPath, e.Activation.guid);
            // A folder named by the activation's guid is moved only when the new folder is absent.
            // An existing new-style folder is never overwritten, and in that case the guid folder
            // stays in place.
            if (!Directory.Exists(cachePath) && Directory.Exists(oldCachePath))
                Directory.Move(oldCachePath, cachePath);

            ClientCache cache = new ClientCache(cachePath);
        }
    }
}
