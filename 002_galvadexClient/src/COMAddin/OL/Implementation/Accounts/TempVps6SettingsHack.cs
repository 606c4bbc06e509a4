/*
 * Fills gaps in a GetServiceSettings response for servers older than version 7.0.0.0.
 * AddAdditionalSettingsIfOlderVps handles the after-execute event of a ZendaVoClient call. When
 * the request and response are the settings types and the version check fails, it fetches settings
 * for the account's portal guid from DirectoryClient. Each setting is written into the response
 * property whose name matches ignoring case, and its text is converted to that property's type.
 * The name map is built once, on first use, by reflecting over the response type.
 */
using ServiceStack;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime;

using System.Threading.Tasks;
using NLog;
using Fasterflect;
using System.Reflection;
using System.Diagnostics;

using RestSharp;
using Newtonsoft.Json;
using torvelia.Client.ToolbarUi;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using MelraRia.ClientLib;
using ZendaVo.Messaging.API.ServiceModel;
using ZendaVo.Messaging.API.ServiceModel.Services;
using ZendaVo.Messaging.API.ServiceModel.Entities;

using ZendaVo.API.ServiceModel;

using MelraRia.ClientLib.Utilities;

namespace galvadex.Client.COMAddin.OL.Implementation.Accounts
{
    static class TempVps6SettingsHack
    {
        // PLATFORM PROBLEM!!!
        // Because we call GetServiceSettings during login BEFORE we have a session token.
        // During this call the urls for RECOLLECT, PASSWORD_RESET and SESSION_VALIDATION are empty.
        // These are set here, for now.

        //For now, we'll have a mapping from the keywords in CCC configuration to the varible names in the account binding.
        //Later, ideally, these things should be moved to the Platform

        static Lazy<Dictionary<string, string>> propertyNames = new Lazy<Dictionary<string, string>>(() =>
        {
            // Keys are lower-cased property names and values are the real names, so a setting
            // called FOO or foo finds a property Foo; names that differ only in case keep the last
            // one seen.
            var dic = new Dictionary<string, string>();
            foreach (PropertyInfo x in typeof(GetServiceSettingsResponse).Properties())
            {
                dic[x.Name.ToLower()] = x.Name;
            }

            return dic;
        });

        static Dictionary<string, Action<GetServiceSettingsResponse, ServiceSetting>> mappings = new Dictionary<string, Action<GetServiceSettingsResponse, ServiceSetting>>();

        /// <summary>
        /// Stores the action under its name and replaces any earlier action with the same name.
        /// </summary>
        internal static void AddMapping(string name, Action<GetServiceSettingsResponse, ServiceSetting> action)
        {
            mappings[name] = action;
        }
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();


        internal static async Task AddAdditionalSettingsIfOlderVps(object oClient, AfterExecuteEventArgs args)
        {
            // The as casts give null for other request or response types, and the checks below
            // turn that into a logged early return.
            var request = args.Request as ZendaVo.Messaging.API.ServiceModel.Services.GetServiceSettings;
            var response = args.Response as GetServiceSettingsResponse;
            var client = oClient as ZendaVoClient;

            // Read before the type checks, so a non-ZendaVoClient sender throws here.
            var id = client.Account.PortalGuid;

            if (request == null)
            {
                logger.Debug("Request is null or different type.");
                return;
            }

            if (response == null)
            {
                logger.Debug("Response is null or a different type.");
                return;
            }

            //Changed from version 6.x, but only apparently for the installed ones.
            if (await client.IsVersionSupported(7, 0, 0, 0) == false)
            {
                logger.Info("Getting additional settings from CCC.");
                // Names is null, a fresh Token guid is sent with each request, and Item2 of the
                // returned pair holds the settings response.
                var result = (await DirectoryClient.Instance.Get(
                    new TempGetServiceSettings { ServiceGuid = id, Names = null, Token = Guid.NewGuid() })).Item2;

                logger.Info("Retrieved additional settings from CCC.");

                // A null result passes this check but then fails the null test on ServiceSettings,
                // so nothing is applied.
                if (string.IsNullOrEmpty(result?.ResponseStatus?.ErrorCode))
                {
                    if (result?.ServiceSettings != null)
                    {
                        var rtype = typeof(GetServiceSettingsResponse);

                        // Each setting runs in its own try block, so a bad one is logged and the
                        // rest still apply; return inside the lambda skips only that setting.
                        result.ServiceSettings.ForEach(s =>
                        {
                            try
                            {
                                if (!propertyNames.Value.TryGetValue(s.Name.ToLower(),
                                        out string pname))
                                {
                                    logger.Info($"Ignoring setting {s.Name}. Not in map.");
                                    return;
                                }

                                // The declared property type chooses the conversion, and the
                                // values are written into the response object taken from args.
                                Type proptype = rtype.Property(pname).PropertyType;

                                if (proptype == typeof(string))
                                {
                                    if (response.TrySetPropertyValue(pname, s.Value))
                                    {
                                        logger.Info($"Updated setting {s.Name} with value: {s.Value} from CCC-API.");
                                    }
                                }
                                else if (proptype == typeof(List<string>))
                                {
                                    // A list value is split on commas and trimmed, so "a, b ,c"
                                    // becomes a, b and c.
                                    if (response.TrySetPropertyValue(pname, s.Value.Split(',').Select(e => e.Trim()).ToList()))
                                    {
                                        logger.Info($"Updated setting {s.Name} with value: {s.Value} from CCC-API.");
                                    }
                                }
                                //Just some proofing. I don't know which urls are BoolFeature and which are not.
                                else if (proptype == typeof(BoolFeature))
                                {
                                    // Only true or false, in any letter case, set Enabled; any
                                    // other text is logged, and the property keeps its value.
                                    var boolstr = s.Value.ToLower();
                                    if (boolstr == "true")
                                    {
                                        response.TrySetPropertyValue(pname, new BoolFeature { Enabled = true });
                                        logger.Info($"Updated setting {s.Name} with value: {s.Value} from CCC-API.");
                                    }
                                    else if (boolstr == "false")
                                    {
                                        response.TrySetPropertyValue(pname, new BoolFeature { Enabled = false });
                                        logger.Info($"Updated setting {s.Name} with value: {s.Value} from CCC-API.");
                                    }
                                    else
                                    {
                                        logger.Info($"Can't updated setting {s.Name} with value: {s.Value} from CCC-API. {s.Value} is not a boolean.");
                                    }
                                }
                                else if (proptype == typeof(int))
                                {
                                    // Convert.ToInt32 throws for text such as 12a, which the catch
                                    // logs, while a null value converts to 0.
                                    if (response.TrySetPropertyValue(pname, Convert.ToInt32(s.Value)))
                                    {
                                        logger.Info($"Updated setting {s.Name} with value: {s.Value} from CCC-API.");
                                    }
                                }
                                else
                                {
                                    logger.Info($"Setting from CCC ({s.Name}:{s.Value}) does not match anything in the VPS service settings. Not using.");
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Info(ex, "Ignoring...");
                            }

                        });
                    }
                }
            }
        }

    }
}
