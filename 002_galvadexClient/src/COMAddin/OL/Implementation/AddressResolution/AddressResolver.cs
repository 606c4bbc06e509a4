/*
 * Resolves Outlook address entries through a chain of resolvers, where each subclass fills in a
 * shared list of ResolvedAddress results. A public Resolve gathers the entries and raw addresses
 * from a mail item or a single string. ResolveInternal then runs the outermost resolver's abstract
 * Resolve and follows the _innerResolver links, so every level sees the same two lists.
 * CreateInstance builds the chain once and keeps it in a static field. The protected _session is
 * set at the start of each public Resolve call, before the chain runs.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using System.Text.RegularExpressions;
using NLog;
using Redemption;
using galvadex.Client.COMAddin.OL.Implementation.Extensions;
using Debug = System.Diagnostics.Debug;
using galvadex.Client.COMAddin.OL.Implementation.OutlookUtilities;
using AddressEntry = Microsoft.Office.Interop.Outlook.AddressEntry;

namespace galvadex.Client.COMAddin.OL.Implementation.AddressResolution {

    public abstract class AddressResolver 
    {
        /// <summary>
        /// Next resolver in the chain; null marks the last level, where ResolveInternal stops
        /// recursing.
        /// </summary>
        private AddressResolver _innerResolver;
        /// <summary>
        /// Supplies lookups of an AddressEntry by string and of a mail item's sender;
        /// CreateInstance gives the same helper instance to every level.
        /// </summary>
        private IAddressResolverHelper _resolverHelper;

        /// <summary>
        /// Outlook session for the current call; the mail item overload resets it to null in its
        /// finally block, so it is only meaningful while a Resolve call is running.
        /// </summary>
        protected NameSpace _session;

        //Subclasses MUST override this method to configure their resolution strategy.
        public abstract void Resolve(List<AddressEntry> addressEntries, List<ResolvedAddress> nameResolutions);

        public AddressResolver(IAddressResolverHelper helper, AddressResolver innerResolver)
        {
            _resolverHelper = helper;
            _innerResolver = innerResolver;
        }

        /// <summary>
        /// Tags the info entry with the runtime subclass name, so the log shows which level of the
        /// chain produced the match.
        /// </summary>
        protected void LogResolution(string original, string resolved)
        {
            string resolverType = this.GetType().Name;
            logger.Info(string.Format("{0}:: RESOLVED: \"{1}\" TO \"{2}\"", resolverType, original, resolved));
        }

        /// <summary>
        /// Builds two lists kept in step, so each index holds an AddressEntry and a ResolvedAddress
        /// taken from the same recipient or sender, and passes both through the chain. Any
        /// exception that reaches the catch yields an empty array instead of partial results.
        /// </summary>
        public virtual IEnumerable<ResolvedAddress> Resolve(MailItem mailItem, EResolveWhat what)
        {
            List<ResolvedAddress> resolutions = new List<ResolvedAddress>();
            List<AddressEntry> addresses = new List<AddressEntry>();
            using (var cContainer = new CComContainer())
            {
                try
                {
                    _session = cContainer.Add(mailItem.Session);

                    // ReceivedByOnly collects only the receiving account and adds nothing when
                    // none is found. SenderOnly skips the recipients, and any other value takes
                    // all recipients followed by the sender.
                    if (what == EResolveWhat.ReceivedByOnly)
                    {
                        AddressEntry receivedBy = GetReceivedByAddress(mailItem);
                        if (receivedBy != null)
                        {
                            addresses.Add(receivedBy);
                            resolutions.Add(new ResolvedAddress(receivedBy.Address));
                        }
                    }
                    else
                    {
                        if (what != EResolveWhat.SenderOnly)
                        {
                            Recipients recipients = cContainer.Add(mailItem.Recipients);
                            // Outlook collections are indexed from 1, so the loop runs from 1
                            // through Count inclusive.
                            for (int i = 1; i <= recipients.Count; i++)
                            {
                                Recipient recipient = cContainer.Add(recipients[i]);
                                addresses.Add(recipient.AddressEntry);
                                resolutions.Add(new ResolvedAddress(recipient.Address));
                            }
                        }
                        // How the sender is found depends on the injected IAddressResolverHelper;
                        // a null result just leaves the sender out of both lists.
                        AddressEntry sender = _resolverHelper.GetSenderAddress(mailItem);
                        if (sender != null)
                        {
                            addresses.Add(sender);
                            resolutions.Add(new ResolvedAddress(sender.Address));
                        }
                    }
                    ResolveInternal(addresses, resolutions);
                    return resolutions;
                }
                catch (System.Exception ex)
                {
                    DebugLog.Log("Exception in Resolve: {0}", ex.StackTrace);
                    return new ResolvedAddress[] { };
                }
                finally
                {
                    _session = null;
                }
            }
        }

        /// <summary>
        /// Process-wide chain built by the first CreateInstance call; later calls return it
        /// whatever version number they pass.
        /// </summary>
        static AddressResolver _instance = null;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Builds the chain from the outside in: TopicCacheResolver wraps CacheAddressResolver,
        /// which wraps RedemptionAddressResolver. Versions 9 to 12 end the chain with a CacheSaver.
        /// Any other version puts an OutlookAddressResolver between the Redemption level and the
        /// CacheSaver.
        /// </summary>
        public static AddressResolver CreateInstance(int majorOutlookVersion)
        {
            if (_instance != null)
            {
                return _instance;
            }

            AddressResolver instance = null;
            IAddressResolverHelper resolverHelper = null;            
            
            resolverHelper = new AddressResolverHelperRedemption((Application)AddinModule.CurrentInstance.outlookApp);
            
            AddressResolver cacheSaver = null;
            cacheSaver = new CacheSaver(resolverHelper);

            switch (majorOutlookVersion)
            {
                case 9:
                    instance = new TopicCacheResolver(resolverHelper,
                                                      new CacheAddressResolver(resolverHelper,
                                                                               new RedemptionAddressResolver(resolverHelper, cacheSaver)));
                    break;
                case 10:
                    instance = new TopicCacheResolver(resolverHelper,
                                                      new CacheAddressResolver(resolverHelper,
                                                                               new RedemptionAddressResolver(resolverHelper, cacheSaver)));
                    break;
                case 11:
                    instance = new TopicCacheResolver(resolverHelper,
                                                      new CacheAddressResolver(resolverHelper,
                                                                               new RedemptionAddressResolver(resolverHelper, cacheSaver)));
                    break;
                case 12:
                    instance = new TopicCacheResolver(resolverHelper,
                                                      new CacheAddressResolver(resolverHelper,
                                                                               new RedemptionAddressResolver(resolverHelper, cacheSaver)));
                    break;
                default:
                    instance = new TopicCacheResolver(resolverHelper,
                                                      new CacheAddressResolver(resolverHelper,
                                                                               new RedemptionAddressResolver(resolverHelper,
                                                                                                             new OutlookAddressResolver(resolverHelper, cacheSaver))));
                    break;
            }
            _instance = instance;
            return instance;
        }

        /// <summary>
        /// Runs this level's Resolve and then recurses into the inner resolver, so levels run from
        /// outermost to innermost over the same lists. An exception in one level is logged and the
        /// inner levels still run. A level that must keep earlier results has to check IsResolved
        /// itself, as CacheAddressResolver does.
        /// </summary>
        private void ResolveInternal(List<AddressEntry> addresses, List<ResolvedAddress> results)
        {
            try
            {
                Resolve(addresses, results);
            }
            catch(System.Exception ex)
            {
                logger.Info(@"Resolve threw an exception, continuing.", ex);
            }

            if (_innerResolver != null)
            {
                _innerResolver.ResolveInternal(addresses, results);
            }
        }

        /// <summary>
        /// Opens the item through a Redemption session attached to the item's own MAPI session. A
        /// saved item is opened by EntryID, and an item with no EntryID is wrapped directly from
        /// the Outlook object. Returns null when no ReceivedByEntryID is found.
        /// </summary>
        private AddressEntry GetReceivedByAddress(MailItem mailItem)
        {
            using (var cContainer = new CComContainer())
            {
                RDOSession session = RedemptionLoader.NewRdoSession();
                NameSpace outlookSession = cContainer.Add(mailItem.Session);
                session.MAPIOBJECT = outlookSession.MAPIOBJECT;
                RDOMail rdoMail = null;
                if (mailItem.EntryID == null)
                {
                    rdoMail = session.GetRDOObjectFromOutlookObject(mailItem);
                }
                else
                {
                    rdoMail = session.GetMessageFromID(mailItem.EntryID);
                }
                string receivedByEntryID = rdoMail.ReceivedByEntryID;
                // Only an unsaved item that has both a conversation index and a topic falls back
                // to the ReceivedByEntryID of the parent that FindParentByConversationIndex
                // returns; if it returns none, the ID stays null.
                if (receivedByEntryID == null && mailItem.ConversationIndex != null && mailItem.ConversationTopic != null && mailItem.EntryID == null)
                {

                    MailItem parentMsg = mailItem.FindParentByConversationIndex();
                    if (parentMsg != null)
                    {
                        rdoMail = session.GetRDOObjectFromOutlookObject(parentMsg);
                        receivedByEntryID = rdoMail.ReceivedByEntryID;
                    }
                }
                if (receivedByEntryID != null)
                {
                    return outlookSession.GetRecipientFromID(receivedByEntryID).AddressEntry;
                }

                return null;
            }
        }

        /// <summary>
        /// Runs the lookup through the add-in runner's RunAndWait and returns its result. Returns
        /// null when the helper's GetAddress throws. A null AddressEntry from the helper is still
        /// passed down the chain inside a one-element list.
        /// </summary>
        public ResolvedAddress Resolve(string address)
        {
            return AddinModule.CurrentInstance.Runner.RunAndWait(() =>
            {
                logger.Info("AddressResolver:: Start resolving " + address);
                using (var cContainer = new CComContainer())
                {
                    _session = cContainer.Add(AddinModule.CurrentInstance.outlookApp.Session);
                    AddressEntry addressEntry = null;
                    try
                    {
                        addressEntry = _resolverHelper.GetAddress(address);
                    }
                    catch (System.Exception ex)
                    {
                        logger.Info(ex, "GetAddress");
                        //On some system MAPI might not be available. In this case just return null
                        return null;
                    }
                    List<ResolvedAddress> results = new List<ResolvedAddress>();
                    // The list starts with the input string as its only original address, so
                    // First() returns the result for this address.
                    results.Add(new ResolvedAddress(address));
                    ResolveInternal(new[] { addressEntry }.ToList(), results);
                    return results.First();
                }
            });
        }

        public static bool IsValidSmtp(string smtp)
        {
            return Regex.IsMatch(smtp,
                @"^[A-Z0-9._%+-]+@.*$",
                RegexOptions.IgnoreCase);
        }
    }
}
