/*
 * Extends a recipient with a map from ETrackingAction to CTrackingInfo. Action names given as
 * strings are upper-cased and converted through CEnumHelper before lookup or insert. The
 * parameterless constructor leaves the map null, so ContainsAction and AddAction throw until
 * trackingActions is assigned; the other constructors start with an empty map.
 */
using System;
using System.Collections.Generic;

namespace galvadex.Client
{
    public class CRecipientTrackingInfo : CRecipientInfo
    {
        private Dictionary<ETrackingAction, CTrackingInfo> _trackingActions;

        public CRecipientTrackingInfo()
            :
            base()
        {
            _trackingActions = null;
        }

        public CRecipientTrackingInfo(string sEmail, string sName, string sType)
            :
            base(sEmail, sName, sType)
        {
            _trackingActions = new Dictionary<ETrackingAction, CTrackingInfo>();
        }

        /// <summary>
        /// Copies email, short name and type into a new CMember instead of sharing the source
        /// recipient's member, so fullName is not carried over.
        /// </summary>
        public CRecipientTrackingInfo(CRecipientInfo recipient)
            :
            base(recipient.email, recipient.shortName, recipient.type)
        {
            _trackingActions = new Dictionary<ETrackingAction, CTrackingInfo>();
        }

        public Dictionary<ETrackingAction, CTrackingInfo> trackingActions
        {
            get { return _trackingActions; }
            set { _trackingActions = value; }
        }

        /// <summary>
        /// An action name that does not convert to an ETrackingAction fails inside CEnumHelper
        /// instead of returning false.
        /// </summary>
        public bool ContainsAction(String sAction)
        {
            return _trackingActions.ContainsKey((ETrackingAction)galvadex.Client.COMAddin.OL.Legacy.Utils.CEnumHelper.GetEnumValue(typeof(ETrackingAction), sAction.ToUpper()));
        }

        public bool ContainsAction(ETrackingAction eAction)
        {
            return _trackingActions.ContainsKey(eAction);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the same action is added twice.
        /// </summary>
        public void AddAction(String sAction, CTrackingInfo tracking)
        {
            _trackingActions.Add((ETrackingAction)galvadex.Client.COMAddin.OL.Legacy.Utils.CEnumHelper.GetEnumValue(typeof(ETrackingAction), sAction.ToUpper()), tracking);
        }
    }
}
