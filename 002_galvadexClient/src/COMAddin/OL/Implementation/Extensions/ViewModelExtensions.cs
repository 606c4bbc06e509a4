/*
 * Builds account view models for the toolbar UI from stored account bindings. Each PenInformation
 * is returned at once with the data taken from its binding. Portal details are filled in later by
 * a background task through PortalInformationRetriever, so those properties arrive after the
 * caller has the object. The accounts list also gets its delete, cache-clearing, block, default
 * and logout commands.
 */
using galvadex.Client.COMAddin.OL.Implementation.Bindings;
using System;
using System.Threading.Tasks;
using torvelia.Client.ToolbarUi;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Utilities;
using NLog;
using galvadex.Client.COMAddin.OL;
using galvadex.Client.COMAddin.OL.ViewModels;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
  public static class ViewModelExtensions
  {
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    public static PenInformation ToViewModel(this SecureAccountBinding binding)
    {
      // A binding with no matching session produces null rather than a partial view model.
      var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
      if (session != null)
      {
        var pi = new PenInformation
        {
          AccountEmailAddress = binding.PortalUser,
          PenGuid = binding.PortalGuid.ToString("D"),
        };
        // The task is not awaited, so its exceptions are caught and logged here instead of being
        // lost.
        _ = Task.Run(async () => 
        {
          try 
          {
              await PortalInformationRetriever.RetrievePortalInfo(pi, null, binding, session);
          }
          catch(Exception ex) 
          {
              logger.Error(ex);
          }
        });
        return pi;
      }
      return null;
    }

    public static AccountsList Create()
    {
      var accountsList = new AccountsList();

      // Every activated binding gets an entry, and its status comes from IsBlocked alone.
      foreach (var binding in SecureAccountBinding.Activated)
      {

        var penInfo = new PenInformation
        {
            AccountEmailAddress = binding.PortalUser,
            PenGuid = binding.PortalGuid.ToString("D"),
            PortalUserServiceGuid = binding.PortalUserServiceGuid,
            Binding = binding,
            Status = binding.IsBlocked ? Legacy.EMail2ActStatus.e2asBlocked.ToString() : Legacy.EMail2ActStatus.e2asAllowed.ToString(),
        };

        accountsList.Activations.Add(penInfo);
        // The session and client are resolved on a pool thread so building the list does not wait
        // on them. The retriever's own task is discarded rather than awaited.
        _ = Task.Run(async () =>
        {
          var session = AddinModule.CurrentInstance.Sessions.GetSessionFromBinding(binding);
          var client = await session.GetClient(true);
          _ = PortalInformationRetriever.RetrievePortalInfo(penInfo, client, binding, session);
        });
      }

      accountsList.DeleteCommand = new DeleteAccountCommand(accountsList);
      accountsList.ClearSmtpListCommand = new ClearSmtpCacheCommand();
      accountsList.BlockCommand = new BlockAccountCommand(accountsList);
      accountsList.SetDefaultCommand = new SetDefaultAccountCommand(accountsList);
      accountsList.LogoutCommand = new LogoutCommand(accountsList);
      return accountsList;
    }

    public static RegistrationViewModel CreateDummyRegistrationViewModel() 
    {
      // Uses the default pen icon for both images, with the local trust level's text and brush.
      return new RegistrationViewModel(Properties.Toolbar.defaultPenIcon32x.ToImageSource(), Properties.Toolbar.defaultPenIcon32x.ToImageSource(), TrustLevel.GetText(TrustLevel.Local, true), TrustLevel.GetBrush(TrustLevel.Local, true), Properties.Toolbar.openAccess);       
    }
  }
}
