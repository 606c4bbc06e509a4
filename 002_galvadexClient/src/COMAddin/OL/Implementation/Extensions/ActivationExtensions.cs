/*
 * Extension methods that fetch extra pen details for an activation. They use the activation's own
 * pen guid, fall back to its pen's guid, and return null with a debug log when neither exists; one
 * queries the e2CAS services, the other the authority services.
 */
using galvadex.Client.API;
using galvadex.Client.e2CAS.API;
using galvadex.Client.COMAddin.OL.Implementation.Registration;

using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
	public static class ActivationExtensions
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();

		public static PEN GetAdditionalPenInfo (this CActivation activation)
		{
			var guid = activation.penGuid ?? activation.pen?.penGuid;
			if (guid == null) {
				logger.Debug ("No pen guid to request additional pen info.");
				return null;
			}

			logger.Debug ("Retrieving PEN info from e2cas.");
			return CE2CASServices.GetPenInfo (guid, AddinModule.CurrentInstance.AddinName, CConfig.cpVersion);
		}

		public static CAuthPenInfo GetAuthPenInfo (this CActivation activation)
		{
			var guid = activation.penGuid ?? activation.pen?.penGuid;
			if (guid == null) {
				logger.Debug ("No pen guid to request additional pen info.");
				return null;
			}
			// Passes the pen's services URL and the fixed label "GetAuthPenInfo" to the authority
			// lookup.
			return CAuthorityServices.GetPenDetails (guid, activation.pen.servicesURL, "GetAuthPenInfo");
		}
	}
}
