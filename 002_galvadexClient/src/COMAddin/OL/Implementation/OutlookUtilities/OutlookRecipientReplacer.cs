/*
 * Edits an Outlook recipients collection against address lists given as text. ReplaceRecipients
 * resolves each recipient to an SMTP address, keeps those that appear in the To or Cc text and
 * removes the rest, then adds listed addresses that were not already kept.
 * RemoveNoReplyEmailAddresses removes the first recipient whose address equals the given
 * do-not-reply address. Both walk the one-based COM collection and release each Recipient in a
 * finally block as they go.
 */
using Microsoft.Office.Interop.Outlook;
using NLog;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities
{

	public static class OutlookRecipientReplacer
	{
		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

		public static void ReplaceRecipients( string sSource, Microsoft.Office.Interop.Outlook.Recipients recipientList, String sMsgGuid, String sToList, String sCcList )
		{
			Recipient recipient = null;

			logger.Info( string.Format( "InspectorDS.ReplaceRecipients :: msg: '{0}'; toList: '{1}'; ccList: '{2}'; source: '{3}'", sMsgGuid, sToList, sCcList, sSource ) );
			// Both lists are lower-cased because the Contains test below compares them with the
			// lower-cased SMTP address. Null lists become empty, so Contains never sees null.
			if( string.IsNullOrEmpty( sToList ) )
			{
				sToList = "";
			}
			else
			{
				sToList = sToList.ToLower();
			}

			if( string.IsNullOrEmpty( sCcList ) )
			{
				sCcList = "";
			}
			else
			{
				sCcList = sCcList.ToLower();
			}

			try
			{
				// Indexes are pushed in ascending order and popped from the top, so the highest
				// index is removed first. For indexes 2 and 4, removing 4 then 2 leaves index 2
				// still pointing at the right item, while the reverse order would shift the second
				// target.
				Stack<int> recipientsToRemove = new Stack<int>();
				// This list holds the addresses already present and kept. It is used later only to
				// avoid adding them a second time.
				List<string> recipientsToAdd = new List<string>();

				// To remove the item from this collection, specify the index number and then use the Remove method.
				// (This allows recipients to be removed from the collection.)
				for( int i = 1; i <= recipientList.Count; i++ )
				{
					try
					{
						recipient = recipientList[i];
						// An unresolved recipient is resolved first, so its Address can be turned
						// into an SMTP address.
						if( !recipient.Resolved )
							recipient.Resolve();

						String sEmailAddress = COlUtils.GetSMTPEmailAddress( recipient.Address.ToLower(), COlState.exchangeModeLive );

						if( string.IsNullOrEmpty( sEmailAddress ) )
						{
							logger.Info( string.Format( "InspectorDS.ReplaceRecipients :: Cannot find SMTP email address for a given recipient. Source: {0}", recipient.Address.ToLower() ) );
							// This returns from the whole method, so no queued removals are
							// applied and nothing is added.
							return;
						}

						sEmailAddress = sEmailAddress.ToLower();


						// The check is a substring test on the whole list text, not a match
						// against the split entries.
						if( sToList.Contains( sEmailAddress ) || sCcList.Contains( sEmailAddress ) )
						{
							recipientsToAdd.Add( sEmailAddress );
							continue;
						}
						else
						{
							recipientsToRemove.Push( i );
							logger.Info( string.Format( "InspectorDS.ReplaceRecipients :: Found and removed address '{0}' not pre-approved for msg '{1}' (source '{2}')", sEmailAddress, sMsgGuid, sSource ) );
						}
					}
					finally
					{
						if( recipient != null )
						{
							Marshal.ReleaseComObject( recipient );
							recipient = null;
						}
					}
				}

				while( recipientsToRemove.Count > 0 )
				{
					recipientList.Remove( recipientsToRemove.Pop() );
				}

				if( !string.IsNullOrEmpty( sToList ) )
				{
					String[] arrayTo = sToList.Split( ',', ';' );
					if( null != arrayTo && arrayTo.Length > 0 )
					{
						foreach( String sToAdd in arrayTo )
						{
							if( string.IsNullOrEmpty( sToAdd ) || recipientsToAdd.Contains( sToAdd ) )
							{
								continue;
							}
							else
							{
								logger.Info( string.Format( "InspectorDS.ReplaceRecipients :: Adding missing pre-approved TO address '{0}' to msg '{1}' (source '{2}')", sToAdd, sMsgGuid, sSource ) );
								recipientList.Add( sToAdd );
							}
						}
					}
				}

				if( !string.IsNullOrEmpty( sCcList ) )
				{
					String[] arrayCc = sCcList.Split( ',', ';' );
					if( null != arrayCc && arrayCc.Length > 0 )
					{
						foreach( String sCcAdd in arrayCc )
						{
							if( string.IsNullOrEmpty( sCcAdd ) || recipientsToAdd.Contains( sCcAdd ) )
							{
								continue;
							}
							else
							{
								logger.Info( string.Format( "InspectorDS.ReplaceRecipients :: Adding missing pre-approved CC address '{0}' to msg '{1}' (source '{2}')", sCcAdd, sMsgGuid, sSource ) );
								recipientList.Add( sCcAdd );
							}
						}
					}
				}
			}
			finally
			{
				if( recipient != null )
				{
					Marshal.ReleaseComObject( recipient );
				}
			}
		}


		/// <summary>
		/// Returns true right after removing the first match. It returns false when nothing matches
		/// or when any exception occurs, which is logged. The address is used as Outlook reports
		/// it, with no SMTP lookup, and is compared ignoring case.
		/// </summary>
		public static bool RemoveNoReplyEmailAddresses( String sSource, String sDoNotReplyEmailAddress, Microsoft.Office.Interop.Outlook.Recipients recipientList )
		{
			Recipient recipient = null;

			try
			{
				for( int i = 1; i <= recipientList.Count; i++ )
				{
					try
					{
						recipient = recipientList[i];

						if( recipient == null ) continue;

						string sEmailAddress = recipient.Address;

						// grab the email address of the recipient,
						// and compare it to the do no reply address
						// if they are a match, then the user has chosen to
						// use the do not reply address
						// remove it and show the appropriate controls and buttons
						if( string.IsNullOrEmpty( sEmailAddress ) )
							continue;

						sEmailAddress = sEmailAddress.ToLower();

						if( sEmailAddress.Equals( sDoNotReplyEmailAddress, StringComparison.InvariantCultureIgnoreCase ) )
						{
							logger.Info( string.Format( "InspectorDS.ConfigureDS :: Found and removed do-not-reply-to from source '{0}'", sSource ) );
							// Removing by the current index is fine here because the method
							// returns at once and does not use later indexes.
							recipientList.Remove( i );
							return true;
						}
					}
					finally
					{
						if( recipient != null )
						{
							Marshal.ReleaseComObject( recipient );
							recipient = null;
						}
					}
				}

				return false;
			}
			catch( Exception e )
			{
				logger.Info( e );
				return false;
			}
			finally
			{
				if( recipient != null )
				{
					Marshal.ReleaseComObject( recipient );
				}
			}
		}
	}
}
