/*
 * Records when a tracked action happened, from which client, and to whom it was sent. Client codes
 * are turned into display names each time client is read, and a static helper maps each tracking
 * action to its text from the Toolbar resources.
 */
using System;

namespace galvadex.Client
{
    public class CTrackingInfo
    {
        private DateTime _dWhen;
        private string _sClient;
        private string _sSentTo;

        public CTrackingInfo(DateTime dWhen, string sClient, string sSentTo)
        {
            // ToLocalTime leaves a Local value unchanged and treats an Unspecified value as UTC
            // before converting; the when setter stores its value without conversion.
            _dWhen = dWhen.ToLocalTime();
            _sClient = sClient;
            _sSentTo = sSentTo;
        }

        public DateTime when
        {
            get { return _dWhen; }
            set { _dWhen = value; }
        }

        public string client
        {
            get
            {
                // The code is upper-cased first, so "web" becomes "Webmail Client"; codes other
                // than OL, WEB and BB are returned upper-cased, e.g. "ios" gives "IOS". A null
                // client throws here.
                var sResult = _sClient.ToUpper();
                if (sResult == "OL")
                {
                    sResult = "Outlook";
                }
                else if (sResult == "WEB")
                {
                    sResult = "Webmail Client";
                }
                else if (sResult == "BB")
                {
                    sResult = "Mobile";
                }
                return sResult;
            }
            set { _sClient = value; }
        }

        public string sentTo
        {
            get { return _sSentTo; }
            set { _sSentTo = value; }
        }

        /// <summary>
        /// Any action without a case, including values added to the enum later, yields an empty
        /// string.
        /// </summary>
        public static string GetTrackingActionDescription(ETrackingAction eAction)
        {
            switch (eAction)
            {
                case ETrackingAction.taNotification:
                    return galvadex.Client.COMAddin.OL.Properties.Toolbar.selretecItemTrackDescNotification;
                case ETrackingAction.taRetrieve:
                    return galvadex.Client.COMAddin.OL.Properties.Toolbar.selretecItemTrackDescRetrieved;
                case ETrackingAction.taReply:
                    return galvadex.Client.COMAddin.OL.Properties.Toolbar.selretecItemTrackDescReply;
                case ETrackingAction.taForward:
                    return galvadex.Client.COMAddin.OL.Properties.Toolbar.selretecItemTrackDescForward;
                case ETrackingAction.taPrint:
                    return galvadex.Client.COMAddin.OL.Properties.Toolbar.selretecItemTrackDescPrint;
                case ETrackingAction.taDelete:
                    return galvadex.Client.COMAddin.OL.Properties.Toolbar.selretecItemTrackDescDelete;
                default:
                    return "";
            }
        }
    }
}
