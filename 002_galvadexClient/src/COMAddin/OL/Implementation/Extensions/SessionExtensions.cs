/*
 * Provides extension methods on Session and SessionManager for account lookups, portal display
 * names, activation status and per-message notification data. Notification entries are stored
 * under a key built from the message guid alone. An entry still held under the older key that also
 * includes the activation guid is moved to the plain key the first time it is read.
 * SetNotificationText and the SessionManager lookup both go through that read path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using NLog;
using galvadex.Client.COMAddin.OL.Implementation.Reading;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
  public static class SessionExtensions
  {
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Builds a standalone client from a binding created on the spot. baseUrl must be an absolute
    /// URI, or new Uri throws.
    /// </summary>
    public static ZendaVoClient GetTempClient(this SessionManager sm, string baseUrl, string user, Guid portalGuid, string authToken, string sessionToken)
    {
      var binding = new SecureAccountBinding
      {
        PortalGuid = portalGuid,
        PortalUser = user,
        BaseUrl = baseUrl,
        AuthToken = authToken,
        SessionToken = sessionToken
      };
      return new ZendaVoClient(new Uri(binding.BaseUrl), binding, sm.AppName, sm.AppVersion, null);
    }

    public static Session GetSessionFromBinding(this SessionManager manager, IAccountBinding binding)
    {
      return manager.GetSessionFromBinding(SecureAccountBinding.Finder(binding));
    }

    /// <summary>
    /// A null session yields the unknown-identification text. A failed lookup, or one that returns
    /// no name, yields the unknown-name text. Otherwise the service name is decorated, for example
    /// "Name [email] (blocked text)" followed by the default marker.
    /// </summary>
    public static async Task<string> GetPortalDisplayName(this Session session, bool useEmailAddress)
    {
      var portalName = String.Empty;
      if (session == null)
      {
        portalName = Properties.Toolbar.CActivation_GetCaption_UnknownPENIdentificationText;
      }
      else
      {
        try
        {
          var result = await DirectoryClient.Instance.GetPortalInformation(session.PortalGuid, CancellationToken.None);
          if (result != null)
          {
            portalName = result.Item2.ServiceName;
          }
        }
        catch (Exception ex)
        {
          logger.Warn(ex);
          // Nulling the name sends a failed lookup to the same fallback as a missing name.
          portalName = null;
        }
      }

      // IsNullOrEmpty covers a thrown lookup, a null result and an empty ServiceName alike.
      if (String.IsNullOrEmpty(portalName))
      {
        logger.Info("Returning " + Properties.Toolbar.CActivation_GetCaption_UnknownPENNameText);
        return Properties.Toolbar.CActivation_GetCaption_UnknownPENNameText;
      }
      
      var displayName = portalName;
      if (session != null)
      {
        if (useEmailAddress)
        {
          displayName = displayName + String.Format(" [{0}]", session.Email);
        }

        // A binding matches only when both the email and the portal guid equal the session's. With
        // no match, the blocked and default suffixes are skipped.
        var binding = SecureAccountBinding.All.FirstOrDefault(b => b.PortalUser == session.Email && b.PortalGuid == session.PortalGuid);

        if (binding != null && binding.IsBlocked)
        {
          displayName = displayName + " (" + galvadex.Client.COMAddin.OL.Properties.Toolbar.CActivation_GetCaption_BlockedText + ")";
        }

        // The default marker is appended only when more than one binding is available and the
        // matched binding is the default. The == true comparison also treats a missing binding as
        // not default.
        if (SecureAccountBinding.Available.Count() > 1 && (binding?.IsDefault == true))
        {
          displayName += Properties.Toolbar.CActivation_GetCaption_DefaultText;
        }
      }
      return displayName;
    }

    public static Legacy.EMail2ActStatus GetActivationStatus(this Session session)
    {
      // The session must be non-null, because its ActivationGuid is read directly.
      Guid activationGuid = session.ActivationGuid;
      CActivation activation = CConfig.GetActivationByGUID(activationGuid.ToString());
      if (activation == null)
      {
        // A missing stored activation is reported as pending registration rather than as an error.
        return Legacy.EMail2ActStatus.e2asPendingRegistration;
      }
      return activation.status;
    }

    public static CActivation GetActivation(this Session session)
    {
      return CConfig.GetActivationByGUID(session.ActivationGuid.ToString());
    }

    public static bool TryGetNotificationByMessageGuid(this Session s, Guid mg, out ReadingMessageInfo info)
    {
      info = s.GetNotificationByMessageGuid(mg);
      return info != null;
    }

    /// <summary>
    /// The plain key is tried first. On a miss, an entry found under the activation-qualified key
    /// is re-stored under the plain key and the old entry is removed, so later reads hit the first
    /// lookup.
    /// </summary>
    public static ReadingMessageInfo GetNotificationByMessageGuid(this Session s, Guid mg)
    {
      var activationKey = ReadingMessageKey.New(mg, s.ActivationGuid);
      var key = ReadingMessageKey.New(mg);
      ReadingMessageInfo info = null;
      if (s.TryGet(key, out info))
        return info;

      if (s.TryGet(activationKey, out info))
      {
        s.Store(key, info);
        s.Remove<ReadingMessageKey, ReadingMessageInfo>(activationKey);
        return info;
      }
      return null;
    }

    public static void SetNotificationText(this Session s, Guid mg, string text, NotificationFormat format, IEnumerable<MessageParticipant> participants)
    {
      var info = s.GetNotificationByMessageGuid(mg);
      var key = ReadingMessageKey.New(mg);
      // Stored text and format take precedence, and the arguments are used only where no entry
      // exists or the stored value is null. Because a new object replaces the entry, a null
      // participants argument leaves it without the previous participant list.
      info = new ReadingMessageInfo
      {
        NotificationFormat = info?.NotificationFormat ?? format,
        NotificationText = info?.NotificationText ?? text
      };
      if (participants != null)
        info.Participants = participants.ToList();
      s.Store(key, info);
    }

    /// <summary>
    /// Sessions are searched in order and the first match is returned. A null guid returns null
    /// without touching any session.
    /// </summary>
    public static ReadingMessageInfo GetNotificationByMessageGuid(this SessionManager sessions, Guid? messageGuid)
    {
      if (messageGuid == null)
        return null;

      var mg = messageGuid.Value;
      foreach (var session in sessions.Sessions)
      {
        var info = session.GetNotificationByMessageGuid(mg);
        if (info != null)
          return info;
      }
      return null;
    }
  }
}
