/*
 * Holds the three values carried by a decrypted registration key, parsed from its comma-separated
 * text.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using galvadex.Client.COMAddin.OL.Legacy.Security;
using NLog;
using RestSharp;
using ZendaVo.Messaging.API.ServiceModel.Services;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using MelraRia.ClientLib;
using MelraRia.ClientLib.Extensions;
using System.Net.Http;
using ZendaVo.Messaging.API.ServiceModel.Entities;
using System.Windows;
using Newtonsoft.Json;
using galvadex.Client.COMAddin.OL.Panes;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using System.Windows.Threading;
using galvadex.Client.COMAddin.OL.Properties;
using galvadex.Client.COMAddin.OL.Legacy;
using System.Collections.Concurrent;
using Newtonsoft.Json.Converters;
using Microsoft.CSharp;
using galvadex.Client.COMAddin.OL.Notifications;
using ICSharpCode.SharpZipLib.Zip;
using Outlook = Microsoft.Office.Interop.Outlook;
using torvelia.Client.ToolbarUi.Views.ContentViews.Pages;
using torvelia.Client.ToolbarUi.ViewModels;
using torvelia.Client.ToolbarUi.Resources;
using torvelia.Client.ToolbarUi;
using torvelia.Client.ToolbarUi.Dialogs.Pages;
using galvadex.client.OL.OutlookToolbar.Wpf;

namespace galvadex.Client.COMAddin.OL.Implementation.Activations
{
    public class RegistrationConfirmationInfo
    {
        public Guid PortalGuid { get; set; }
        public string ConfirmationKey { get; set; }
        public string PortalUser { get; set; }

        /// <summary>
        /// Expects exactly three comma-separated parts in the order GUID, confirmation key, portal
        /// user. For example, "G,K,U" sets PortalGuid from G, ConfirmationKey to K and PortalUser
        /// to U. Any other count, such as a user name that contains a comma, gives null. A first
        /// part that is not a GUID makes Guid.Parse throw FormatException, and a null txt throws as
        /// well.
        /// </summary>
        public static RegistrationConfirmationInfo FromText(string txt)
        {
            string[] split = txt.Split(',');
            if (split.Length == 3)
            {
                return new RegistrationConfirmationInfo()
                {
                    PortalUser = split[2],
                    PortalGuid = Guid.Parse(split[0]),
                    ConfirmationKey = split[1],
                };
            }
            return null;
        }
    }
}
