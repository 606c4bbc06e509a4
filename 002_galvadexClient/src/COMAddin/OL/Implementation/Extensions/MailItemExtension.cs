/*
 * Extension methods on Outlook mail items and Redemption RDOMail objects that tell whether a
 * message carries a secure key, build an identifier for it, place it in a folder and inspector
 * action, and work out who owns it. Many methods bridge from the Outlook object model to
 * Redemption the same way: they create an RDO session, set its MAPIOBJECT to the item's NameSpace,
 * and ask that session for the RDO counterpart of the item. COM objects obtained along the way are
 * added to a CComContainer inside a using block. Single internet headers are named string
 * properties under the prefix in InternetHeadersSchema, reached either through PropertyAccessor or
 * through GetIDsFromNames on the same namespace GUID. The raw header block is split into key/value
 * pairs by HeaderRegex, and IsSame and IsAutoRetrieved both build on the identifier from
 * GetTorveliaItemId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using galvadex.Client.COMAddin.OL.Implementation.Accounts;
using galvadex.Client.COMAddin.OL.Legacy;
using galvadex.Client.COMAddin.OL.Legacy.Messaging;
using NLog;
using Exception = System.Exception;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
	public static class MailItemExtension
	{
		/// <summary>
		/// Multiline mode matches one header per line: a key of letters, digits and hyphens, a
		/// colon with optional spaces or tabs, then a value that may continue over folded lines
		/// (CRLF followed by a space or tab) and ends at CRLF. For example, "Subject: a\r\n b\r\n"
		/// yields key "Subject" and value "a\r\n b". A last header without a trailing CRLF is not
		/// matched.
		/// </summary>
		private static readonly Regex HeaderRegex = new Regex(@"^(?<header_key>[-A-Za-z0-9]+)(?<seperator>:[ \t]*)(?<header_value>([^\r\n]|\r\n[ \t]+)*)(?<terminator>\r\n)", RegexOptions.Multiline | RegexOptions.Compiled);
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Shared by every call to the _MailItem overload of GetTorveliaItemId, which uses it to
		/// turn the base64 search key into a hex SHA-256 digest.
		/// </summary>
		private static System.Security.Cryptography.HashAlgorithm hash = new System.Security.Cryptography.SHA256CryptoServiceProvider();

		private const string TransportMessageHeadersSchema = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";
        /// <summary>
        /// A header name is appended directly to this prefix, for example InternetHeadersSchema +
        /// "X-Secure-Message-Id".
        /// </summary>
        private const string InternetHeadersSchema = @"http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/";

        /// <summary>
        /// A null item is never secure. A key block found in the body decides first, and the
        /// X-Secure-Message-Id header is checked only when the body has none, so a message with
        /// either one counts as secure.
        /// </summary>
        public static bool IsSecureMessage(this _MailItem mailItem)
        {
	        if (mailItem == null)
	        {
		        return false;
	        }
			var isSecure = CE2mItem.FindE2K(mailItem.GetMailItemBody(), out int begin, out int len);
			if (!isSecure)
			{
				return !string.IsNullOrEmpty(mailItem.GetXHeader("X-Secure-Message-Id"));
			}
			return isSecure;
        }

		/// <summary>
		/// An item that was never sent always counts as composing. A sent item counts as composing
		/// only on hosts whose major version is 15 or later, and only when it is the same item as
		/// the active explorer's inline response. On older hosts the answer is false.
		/// </summary>
		public static bool IsComposing(this _MailItem mailItem)
		{
			if (!mailItem.Sent)
				return true;

			if (AddinModule.CurrentInstance.HostMajorVersion >= 15)
			{
				dynamic selected = AddinModule.CurrentInstance.outlookApp.ActiveExplorer();
				var active = selected.ActiveInlineResponse as _MailItem;
				if (active == null)
					return false;

				// If the selected item is an inline response then mailItem is indeed composing because the inlineResponse
				//	has not yet been sent. We need to check if they are the same item though.
				return mailItem.IsSame(active);
			}

			return false; // Old behavior.
		}

		/// <summary>
		/// Returns the exact span of the body that FindE2K located, taken from its begin and len
		/// outputs. It returns null for a null item or when the body holds no key.
		/// </summary>
		public static string GetE2k(this _MailItem mailItem)
		{
			if (mailItem == null)
			{
				return null;
			}

			var body = mailItem.GetMailItemBody();

			if (CE2mItem.FindE2K(body, out int begin, out int len))
			{
				return body.Substring(begin, len);
			}

			return null;
		}

		public static string GetDraftId(this _MailItem mailItem)
		{
			return mailItem.GetDraftIDFromUserProp();
		}

		/// <summary>
		/// Only by-value attachments can be embedded. The HTML body must refer to the file name
		/// either as "cid:name" or as src="name".
		/// </summary>
		public static bool IsEmbeddedAttachment(this _MailItem mailItem, Attachment attachment)
		{
			if (attachment.Type != OlAttachmentType.olByValue)
				return false;
			
			// Regex.Escape makes characters such as '.' match literally. The name is lower-cased
			// before the pattern is built, and the match against HTMLBody ignores case.
			var fileName = Regex.Escape(attachment.FileName.ToLower());
			// For example, the file "Img.PNG" becomes the pattern cid:img\.png|src="img\.png".
			// Because of IgnoreCase, it matches "CID:IMG.PNG" in the body.
			return Regex.IsMatch(mailItem.HTMLBody, string.Format("cid:{0}|src=\"{0}\"", fileName), RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Converts the item to an RDOMail, adds it to the container and delegates to the RDOMail
		/// overload below.
		/// </summary>
		public static string GetSearchKey(this MailItem mailItem)
		{
			using (var cc = new CComContainer())
			{
				return cc.Add(mailItem.AsRdoMail()).GetSearchKey();
			}
		}

		public static string GetSearchKey(this RDOMail rdom)
		{
			using (var cc = new CComContainer())
			{
				// The binary property comes back as an object array of boxed bytes. Each entry is
				// cast to byte and the whole array is base64-encoded, so the bytes 01 02 03 become
				// "AQID".
				return Convert.ToBase64String(((object[]) rdom["http://schemas.microsoft.com/mapi/proptag/0x300B0102"]).Select(o => (byte)o).ToArray());
			}
		}

		/// <summary>
		/// Two nulls are the same item and one null is not. SentOn is compared before the
		/// identifiers, so items whose identifiers agree but whose SentOn differs are still treated
		/// as different.
		/// </summary>
		public static bool IsSame(this _MailItem self, _MailItem other)
		{
			if (self == null && other == null)
			{
				return true;
			}
			if (self == null || other == null)
			{
				return false;
			}
			if (self.SentOn != other.SentOn)
			{
				return false;
			}

			var selfId = self.GetTorveliaItemId();
			var otherId = other.GetTorveliaItemId();
			return selfId == otherId;
		}

		/// <summary>
		/// The answer is membership of the computed identifier in AutoRetrieveCache, so it holds
		/// only while GetTorveliaItemId keeps returning the same string for the item.
		/// </summary>
		public static bool IsAutoRetrieved(this _MailItem mailItem)
		{
			var itemId = mailItem.GetTorveliaItemId();
			return AddinModule.CurrentInstance.AutoRetrieveCache.Contains(itemId);
		}

		/// <summary>
		/// The suffix here is the base64 search key itself, without hashing. It returns null for a
		/// null item, an empty key, or a read that throws; a failed read is logged.
		/// </summary>
		public static string GetTorveliaItemId(this RDOMail mailItem)
		{
			using (new CComContainer())
			{
				string searchKey = null;
				if (mailItem == null)
				{
					return null;
				}
				try
				{
					searchKey = mailItem.GetSearchKey();
					if (!string.IsNullOrEmpty(searchKey))
					{
						// This uses the same "torvelia-secure-sk-" prefix as the _MailItem overload
						// below.
						return string.Format("torvelia-secure-sk-{0}", searchKey);
					}
				}
				catch (Exception e)
				{
					logger.Error(e, "Cannot get e2k for mail item.");
				}
			}
			return null;
		}

		[ComVisible(false)]
		public static string GetTorveliaItemId(this _MailItem mailItem)
		{
			using (var cc = new CComContainer())
			{
				string entryIdHash = null;
				string e2k = null;
				string searchKey = null;
				if (mailItem == null)
				{
					return null;
				}

				try
				{
					searchKey = ((MailItem) mailItem).GetSearchKey();
					// The base64 key is UTF-8 encoded, hashed with SHA-256 and printed by
					// BitConverter as dash-separated pairs. Removing the dashes and lower-casing
					// gives 64 hex characters, so bytes AB-01-… become "ab01…". That string is
					// never empty, so whenever GetSearchKey returns, the method ends on the next
					// return.
					searchKey = BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(searchKey))).Replace("-", "").ToLower();
					if (!string.IsNullOrEmpty(searchKey))
					{
						return string.Format("torvelia-secure-sk-{0}", searchKey);
					}

					entryIdHash = mailItem.EntryID;
					entryIdHash = BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(searchKey))).Replace("-", "").ToLower();
					e2k = mailItem.GetE2k();
					if (e2k != null && !string.IsNullOrEmpty(entryIdHash))
					{
						return string.Format("torvelia-secure-{0}", entryIdHash);
					}
					if (e2k != null)
					{
						return string.Format("torvelia-secure-{0}", e2k.GetHashCode());
					}
				}
				catch (Exception e)
				{
					logger.Error(e, "Cannot get e2k for mail item.");
				}

				// This point is reached only when reading or hashing the search key threw. The
				// X-Secure-Message-Id header value then serves as the identifier.
				var secureMessageId = mailItem.GetXHeader("X-Secure-Message-Id");
				if (!string.IsNullOrEmpty(secureMessageId))
				{
					if (!string.IsNullOrEmpty(entryIdHash))
					{
						return string.Format("torvelia-secure-{0}", entryIdHash);
					}
					return string.Format("torvelia-secure-{0}", secureMessageId);
				}

				// Draft and fingerprint identifiers use string.GetHashCode, so they are only
				// comparable with values computed by the same running process.
				var draftId = mailItem.GetDraftId();
				if (draftId != null)
				{
					return string.Format("torvelia-draft-{0}", draftId.GetHashCode());
				}

				if (!string.IsNullOrEmpty(entryIdHash))
				{
					return string.Format("non-secure-{0}", entryIdHash);
				}

				// The last-resort fingerprint joins the subject, the attachment count, each
				// attachment's display name and file name, each recipient's address, name and
				// entry id, and both bodies. For example, subject "Hi" with no attachments starts
				// the builder with "Hi|0|".
				var builder = new StringBuilder();
				builder.AppendFormat("{0}|", mailItem.Subject);
				var attachments = cc.Add(mailItem.Attachments);
				builder.AppendFormat("{0}|", attachments.Count);
				foreach (var attachment in cc.AddRange<Attachment>(attachments))
				{
					// OLE attachments record a fixed "OLE" marker in place of FileName.
					if (attachment.Type == OlAttachmentType.olOLE)
					{
						builder.AppendFormat("{0}:OLE|", attachment.DisplayName);
					}
					else
					{
						builder.AppendFormat("{0}:{1}|", attachment.DisplayName, attachment.FileName);
					}
				}
				foreach (var recipient in cc.AddRange<Recipient>(mailItem.Recipients))
				{
					builder.AppendFormat("{0}|{1}|{2}", recipient.Address, recipient.Name, recipient.EntryID);
				}
				builder.Append(mailItem.HTMLBody);
				builder.Append(mailItem.Body);
				return string.Format("non-secure-noeid-{0}", builder.ToString().GetHashCode());
			}
		}

        /// <summary>
        /// Any stops at the first name that satisfies matchFunc, and Select is lazy, so attachments
        /// after a match are never opened. For each attachment the name tried is FileName, then
        /// DisplayName if reading FileName throws, then the Redemption ContentID if the name is
        /// still empty.
        /// </summary>
        public static bool ContainsAttachment(this _MailItem mailItem, Func<string,bool> matchFunc)
		{
			using (var cc = new CComContainer())
			{
				return cc.AddRange<Attachment>(cc.Add(mailItem.Attachments)).Select(a =>
				{
					var name = string.Empty;
					try
					{
						name = a.FileName;
					}
					catch
					{
						name = a.DisplayName;
					}
					if (string.IsNullOrEmpty(name))
					{
						// Only attachments without a usable name pay for a new RDO session. That
						// session shares the item's MAPI session so it can map the Outlook
						// attachment to its RDO form.
						var rdoSession = RedemptionLoader.NewRdoSession();
						rdoSession.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
						name = ((RDOAttachment) ((IRDOSession) rdoSession).GetRDOObjectFromOutlookObject(a)).ContentID;
					}
					return name;
				}).Any(matchFunc);
			}
		}

		/// <summary>
		/// Each path is attached as a by-value copy, in the order the sequence yields them.
		/// </summary>
		public static void AddAttachments(this _MailItem mailItem, IEnumerable<string> files)
		{
			using (var cc = new CComContainer())
			{
				var attachments = cc.Add(mailItem.Attachments);
				foreach (var file in files)
				{
					attachments.Add(file, OlAttachmentType.olByValue);
				}
			}
		}

		/// <summary>
		/// Works in two passes. The first pass collects the 1-based indexes to delete: every
		/// attachment when excludingRegex is null, otherwise those whose FileName does not match,
		/// and an attachment whose FileName throws is kept. The second pass saves each chosen
		/// attachment to disk and then removes it. The returned paths are in reverse attachment
		/// order.
		/// </summary>
		public static IEnumerable<string> RemoveAttachments(this _MailItem mailItem, string excludingRegex)
    	{
    		Regex regex = null;
    		if (excludingRegex != null)
    			regex = new Regex(excludingRegex);
			using (var cc = new CComContainer())
			{
				var attachments = cc.Add(mailItem.Attachments);
				var deletions = new List<int>();
				for (var i = 1; i <= attachments.Count; i++)
				{
					var attachment = cc.Add(attachments[i]);
					if (regex != null)
					{
						try
						{
							if (regex.IsMatch(attachment.FileName))
							{
								continue;
							}
						}
						catch
						{
							continue;
						}
					}
					deletions.Add(i);
				}

				// Each call gets its own temporary directory, named by a GUID in "N" form (32 hex
				// digits without dashes). The saved files are left there for the caller.
				var tmpDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(tmpDir);
				var named = new List<string>();
				// Deleting from the highest index down keeps the lower indexes valid. For
				// deletions [1, 3], attachment 3 is removed first and attachment 1 is then still
				// at index 1.
				deletions.Reverse();
				foreach (var d in deletions)
				{
					var attachment = cc.Add(attachments[d]);
					try
					{
						var path = Path.Combine(tmpDir, attachment.FileName);
						// Two attachments with the same FileName would map to the same path, so
						// the later one is saved in its own subdirectory.
						if (File.Exists(path))
						{
							var subDir = Path.Combine(tmpDir, Guid.NewGuid().ToString("N"));
							Directory.CreateDirectory(subDir);
							path = Path.Combine(subDir, attachment.FileName);
						}
						attachment.SaveAsFile(path);
						named.Add(path);
						// Removal happens only after SaveAsFile succeeded, so an attachment that
						// cannot be saved stays on the message and gets no entry in the result.
						attachments.Remove(d);
					}
					catch
					{
						// We can't get the attachment title, so do not remove it. We don't want to expose "secure_message.htm"
					}
				}
				return named;
			}
		}

        /// <summary>
        /// Searches only the default Inbox, among items with the same ConversationTopic. It returns
        /// the first item whose ConversationIndex equals the child's index with the last 10
        /// characters removed. Any error is logged and the result is null.
        /// </summary>
        public static _MailItem FindParent(this _MailItem childMailItem)
        {
            _MailItem parent = null;

            try
            {
				using (var cc = new CComContainer())
				{
					var nameSpace = cc.Add(AddinModule.CurrentInstance.outlookApp.GetNamespace("MAPI"));
					var inboxFolder = cc.Add(nameSpace.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
					// The index is a hex string, so cutting 10 characters removes the final 5-byte
					// block and leaves the index the parent would have. An index shorter than 10
					// characters makes Substring throw, which the catch turns into null.
					var conversationIndex = childMailItem.ConversationIndex.Substring(0, childMailItem.ConversationIndex.Length - 10);
					// Double quotes inside the topic are doubled for the Restrict filter, so He
					// said "hi" becomes [ConversationTopic] = "He said ""hi""". A null topic
					// yields an empty quoted value.
					var conversationTopic = @"[ConversationTopic] = " + '"' + childMailItem.ConversationTopic?.Replace("\"", "\"\"") + '"';

					var subItems = inboxFolder.Items.Restrict(conversationTopic).Cast<_MailItem>();
					foreach (var item in subItems)
					{
						// Substring(0, Length) is the whole index. The parent == null test keeps
						// the first match, and every other item is added to the container while
						// the chosen parent is returned to the caller.
						if (item.ConversationIndex.Substring(0, item.ConversationIndex.Length) == conversationIndex && parent == null)
						{
							//we want to locate the first mail item in the conservation topic
							parent = item;
						}
						else
						{
							cc.Add(item);
						}
					}
				}
            }
            catch (Exception ex)
            {
                logger.Error(ex, "FindParrent", "Ignoring exception and returning null (no parent item found).");
            }

            return parent;
        }

		/// <summary>
		/// Gives every value of the named header in the order it appears. Keys are compared by the
		/// lookup's default string comparer, so "Received" and "received" are different names. If
		/// the header is absent or the header block cannot be read or parsed, the result is an
		/// empty array.
		/// </summary>
		public static string[] Headers(this MailItem mailItem, string name)
		{
			var lookup = mailItem.HeaderLookup();
			if (lookup != null && lookup.Contains(name))
			{
				return lookup[name].ToArray();
			}

			return new string[0];
		}

		/// <summary>
		/// Returns null when no header string is available or when matching throws; the error is
		/// logged. Repeated headers such as Received keep all their values under one key.
		/// </summary>
		public static ILookup<string, string> HeaderLookup(this MailItem mailItem)
		{
			string hs = mailItem.HeaderString();
			if (hs == null)
			{
				return null;
			}
			try
			{
				return HeaderRegex.Matches(hs).Cast<Match>().ToLookup(h => h.Groups["header_key"].Value, h => h.Groups["header_value"].Value);
			}
			catch (Exception e)
			{
				logger.Error(e);
				return null;
			}
		}

		/// <summary>
		/// Reads the raw transport header block through PropertyAccessor. Any failure is logged and
		/// gives null.
		/// </summary>
		public static string HeaderString(this MailItem mailItem)
		{
			using (var cc = new CComContainer())
			{
	            try
	            {
		            var accessor = cc.Add(mailItem.PropertyAccessor);
		            return (string) accessor.GetProperty(TransportMessageHeadersSchema);
	            }
	            catch (Exception ex)
	            {
		            logger.Error(ex);
	                return null;
	            }
			}
		}

        public static void SetXHeader(this MailItem mailItem, string name, string value)
        {
	        using (var cc = new CComContainer())
	        {
		        // Writes the named string property for the header, creating it when it does not
		        // exist.
		        cc.Add(mailItem.PropertyAccessor).SetProperty(InternetHeadersSchema + name, value);
	        }
		}
        
        /// <summary>
        /// Computes the same tag as the RDOMail SetXHeader and GetXHeader, but through a
        /// SafeMailItem wrapper, and assigns null to it.
        /// </summary>
        public static void RemoveXHeader(this _MailItem mailItem, string name)
        {
	        var safeMailItem = ((MailItem) mailItem).AsSafeMail();
	        // GetIDsFromNames returns a named-property tag whose low 16 bits hold the type.
	        // Setting them to 0x001E makes the tag a PT_STRING8 property, the same string form
	        // that InternetHeadersSchema addresses through PropertyAccessor.
	        int id = safeMailItem.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", name);
            id |= 0x001E;
            safeMailItem[id] = null;
	    }

        /// <summary>
        /// The property id comes from GetIDsFromNames in the internet header namespace, with the
        /// PT_STRING8 type forced into its low bits as in RemoveXHeader.
        /// </summary>
        public static void SetXHeader(this RDOMail mail, string name, string value)
        {
            int id = mail.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", name);
            id |= 0x001E;
            mail[id] = value;
        }

        /// <summary>
        /// Any failure, including a missing property, gives null instead of an exception.
        /// </summary>
        public static string GetXHeader(this RDOMail mail, string name)
        {
			try
			{
				int id = mail.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", name);
				id |= 0x001E;
				return mail[id];
			}
			catch (Exception)
			{
				return null;
			}
		}

	    /// <summary>
	    /// Only the names that could be read appear in the result. Missing ones are logged and left
	    /// out, so callers must test for each key. A name given twice just overwrites its own
	    /// entry. A PropertyAccessor failure is logged and gives an empty dictionary.
	    /// </summary>
	    public static Dictionary<string,string> GetXHeaders(this _MailItem mailItem, params string[] names)
	    {
		    using (var cc = new CComContainer())
		    {
			    var result = new Dictionary<string,string>();
			    try
			    {
				    var acc = cc.Add(mailItem.PropertyAccessor);
				    foreach (var name in names)
				    {
					    try
					    {
						    dynamic v = acc.GetProperty(InternetHeadersSchema + name);
						    result[name] = v;
					    }
					    catch (Exception)
					    {
						    logger.Error(string.Format("Can't get {0}.", name));
					    }
				    }
			    }
			    catch (Exception e)
			    {
				    logger.Error(e);
			    }
			    return result;
		    }
	    }

        /// <summary>
        /// Returns null for a null item or any read failure, which is logged at Info. A value that
        /// is not a string makes the cast throw and also ends up as null.
        /// </summary>
        public static string GetXHeader(this _MailItem mailItem, string name)
        {
	        if (mailItem == null)
	        {
		        return null;
	        }
	        string result = null;
	        using (var cc = new CComContainer())
	        {
		        try
		        {
			        object v = cc.Add(mailItem.PropertyAccessor).GetProperty(InternetHeadersSchema + name);
			        result = (string) v;
		        }
		        catch (Exception)
		        {
			        logger.Info(string.Format("Message does not have {0} header.", name));
		        }
	        }
	        return result;
        }

	    /// <summary>
	    /// Reads the raw header block through a SafeMailItem wrapper under its own tag. The "as
	    /// string" conversion gives null when the value is not a string.
	    /// </summary>
	    public static string GetAllXHeaders(this _MailItem mailItem)
	    {
		    const int PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001F;

			var rdoMail = RedemptionLoader.NewSafeMailItem();
			rdoMail.Item = mailItem;
			return rdoMail[PR_TRANSPORT_MESSAGE_HEADERS] as string;
	    }

		/// <summary>
		/// As an iterator, nothing here runs until the caller starts enumerating. The container is
		/// disposed when enumeration finishes or the enumerator is disposed, so callers should
		/// finish or dispose the enumeration.
		/// </summary>
		public static IEnumerable<string> GetAllAttachmentNames(this _MailItem mailItem)
		{
			using (var cc = new CComContainer())
			{
				var inner = cc.Add(mailItem.Attachments);
				foreach(var a in cc.AddRange<Attachment>(inner))
				{
					yield return a.FileName;
				}
			}
		}

		/// <summary>
		/// The wrapper is not added to any container, so its lifetime is up to the caller.
		/// </summary>
		public static SafeMailItem AsSafeMail(this MailItem mailItem)
		{
			var rdoMail = RedemptionLoader.NewSafeMailItem();
			rdoMail.Item = mailItem;
			return rdoMail;
		}

		/// <summary>
		/// The item's NameSpace is added to this container, but the returned RDOMail is not, so the
		/// caller keeps the RDO object.
		/// </summary>
		public static RDOMail AsRdoMail(this MailItem mailItem)
		{
			using (var cc = new CComContainer())
			{
				var session = RedemptionLoader.NewRdoSession();
				session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
				return (RDOMail) ((IRDOSession) session).GetRDOObjectFromOutlookObject(mailItem);
			}
		}

		/// <summary>
		/// Climbs the RDO parent chain and keeps the last three FolderPath values seen. It returns
		/// the path two levels below the topmost folder reached. For a chain F1 (the direct
		/// parent), F2, F3, F4, the loop ends with folderPath F4, lastFolderPath F3 and
		/// lastlastFolderPath F2, so F2 is returned. A chain of one or two folders, or an
		/// unreadable parent, gives "".
		/// </summary>
		public static string GetRdoParentFolder(this _MailItem mailItem)
		{
			using (var cc = new CComContainer())
			{
				var session = cc.Add(RedemptionLoader.NewRdoSession());
				var nameSpace = cc.Add(mailItem.Session);
				session.MAPIOBJECT = nameSpace.MAPIOBJECT;
				var rdoMail = (RDOMail) ((IRDOSession) session).GetRDOObjectFromOutlookObject(mailItem);
				RDOFolder2 folder = null;
				try
				{
					folder = rdoMail.Parent as RDOFolder2;
				}
				catch
				{
					logger.Info("Can't get parent of mailitem.");
				}

				string lastlastFolderPath = "";
				string lastFolderPath = "";
				string folderPath = "";
				while (folder != null)
				{
					lastlastFolderPath = lastFolderPath;
					lastFolderPath = folderPath;
					folderPath = folder.FolderPath;
					try
					{
						// The climb stops when Parent is not an RDOFolder2 or when reading it
						// throws.
						folder = folder.Parent as RDOFolder2;
					}
					catch (Exception e)
					{
						logger.Info(e, "Can't get parent of folder...");
						break;
					}
				}

				return lastlastFolderPath;
			}
		}

		/// <summary>
		/// Climbs from the item's folder until FullFolderPath, with leading backslashes trimmed,
		/// has no backslash left. For example, "\\Mailbox\Inbox" continues and "\\Mailbox" stops.
		/// It also stops before stepping onto a NameSpace or Application. The returned folder is
		/// not added to the container.
		/// </summary>
		public static object GetRootFolder(this _MailItem mailItem)
		{
			var safeMail = (mailItem as MailItem).AsSafeMail();
			dynamic folder = mailItem.Parent;
			dynamic parent;
			using (var container = new CComContainer())
			{
				do
				{
					parent = folder.Parent;
					// The NameSpace or Application object sits above the top folder and has no
					// FullFolderPath, so the climb must stop before reaching it.
					if (parent is Application || parent is NameSpace)
					{
						parent = null;
						break;
					}
					if (parent != null)
					{
						// Parent COM references can be really tricky because they'll cause the environment to get
						//	held open by outlook if we don't manage them.
						container.Add(folder);
						folder = parent;
					}
				} while (((string) folder.FullFolderPath).TrimStart('\\').Contains("\\") && parent != null);
				return folder;
			}
		}

		/// <summary>
		/// Asks the item's parent folder for the path of its related default folder of the given
		/// type. The result is null, with a warning logged, when that fails or the parent is not a
		/// MAPIFolder.
		/// </summary>
		private static string GetFolderPath(this _MailItem item, rdoDefaultFolders folderType)
		{
			using (var cc = new CComContainer())
			{
				try
				{
					return cc.Add(item.Parent as MAPIFolder).GetRelatedFolderPath(folderType);
				}
				catch (Exception e)
				{
					logger.Warn(e, "Cannot get folder '{0}'.", folderType);
					return null;
				}	
			}		
		}

		/// <summary>
		/// True only when the related Sent Items path equals the string from GetRdoParentFolder,
		/// and the comparison is by plain string equality.
		/// </summary>
		public static bool IsInSentFolder(this _MailItem actionItem)
		{
			using (var cc = new CComContainer())
			{
				var rdoParentFolder = actionItem.GetRdoParentFolder();
				if (actionItem.GetFolderPath(rdoDefaultFolders.olFolderSentMail) == rdoParentFolder)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Items being composed are classified by recipients and subject alone. Otherwise the path
		/// from GetRdoParentFolder is compared with the Inbox, Outbox and Sent Items paths, and any
		/// other folder counts as reading mail.
		/// </summary>
		public static EInspectorAction GetAction(this _MailItem actionItem)
		{
			// Check for user having created new item. This handles the 'just saved' case.
			if (actionItem.IsComposing())
			{
				return GetComposeMsgAction(actionItem);
			}

			using (var cc = new CComContainer())
			{
				var rdoParentFolder = actionItem.GetRdoParentFolder();
				var inboxPath = actionItem.GetFolderPath(rdoDefaultFolders.olFolderInbox);
				var outboxPath = actionItem.GetFolderPath(rdoDefaultFolders.olFolderOutbox);
				var sentPath = actionItem.GetFolderPath(rdoDefaultFolders.olFolderSentMail);

				if (rdoParentFolder == null)
					return EInspectorAction.iaUnknown;
				if (inboxPath == rdoParentFolder)
					return EInspectorAction.iaReadMail;
				if (outboxPath == rdoParentFolder || sentPath == rdoParentFolder)
					return EInspectorAction.iaOutbox;
				return EInspectorAction.iaReadMail;
			}
		}

		/// <summary>
		/// With a non-empty subject, one recipient means reply, several mean reply all and none
		/// means forward. An empty subject with no recipients is a new mail, and an empty subject
		/// with recipients is unknown. For example, a new mail typed with subject "Hi" and no
		/// recipients yet is classed as a forward.
		/// </summary>
		private static EInspectorAction GetComposeMsgAction(_MailItem actionItem)
		{
			using (var cc = new CComContainer())
			{
				Recipients recips = null;
				try
				{
					recips = cc.Add(actionItem.Recipients);
					if (recips == null) return EInspectorAction.iaUnknown;
					if (recips.Count == 1 && !string.IsNullOrEmpty(actionItem.Subject)) return EInspectorAction.iaReplayMail;
					if (recips.Count > 1 && !string.IsNullOrEmpty(actionItem.Subject)) return EInspectorAction.iaReplyAllMail;
					if (recips.Count == 0 && !string.IsNullOrEmpty(actionItem.Subject)) return EInspectorAction.iaForwardMail;
					if (recips.Count == 0) return EInspectorAction.iaNewMail;
					return EInspectorAction.iaUnknown;
				}
				catch (Exception e)
				{
					logger.Error(e);
					return EInspectorAction.iaUnknown;
				}
			}
		}

		/// <summary>
		/// Picks the first account whose SmtpAddress equals senderEmail ignoring case under the
		/// current culture, and returns false when none does.
		/// </summary>
		public static bool ChangeSender(this _MailItem mailItem, string senderEmail)
		{
			using (var cc = new CComContainer())
			{
				var session = cc.Add(mailItem.Session);
				var accounts = cc.Add(session.Accounts);
				for (var ai = 1; ai <= accounts.Count; ai++)
				{
					var account = cc.Add(accounts[ai]);
					if (string.Equals(account.SmtpAddress, senderEmail, StringComparison.CurrentCultureIgnoreCase))
					{
						mailItem.SendUsingAccount = account;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns null only for a null item. A recipient matching the source address of one of the
		/// filtered accounts marks the message as received. Otherwise it is received when sender
		/// and received-by entries both exist and differ, and sent when a sender exists and
		/// received-by is missing or the same entry. With no sender entry it is received.
		/// </summary>
		public static bool? IsSentItem(this RDOMail rdoMail)
		{
			if (rdoMail == null)
				return null;

			var kerioAccounts = COlState.accounts.Where(acc => acc.Value.subType == EOlAccountSubType.KERIO);
			// The recipient scan runs only when ReceivedByEntryID is not the one-character "\x00"
			// value and ReceivedByName is null.
			if (rdoMail.ReceivedByEntryID != "\x00" && rdoMail.ReceivedByName == null)
			{
				using (var cc = new CComContainer())
				{
					foreach (var r in cc.AddRange<RDORecipient>(cc.Add(rdoMail.Recipients).Cast<RDORecipient>()))
					{
						if (kerioAccounts.Any(acc => (acc.Value.srcEmail != null) &&
							string.Equals(acc.Value.srcEmail, r.Address, StringComparison.CurrentCultureIgnoreCase)))
						{
							return false;
						}
					}
				}
			}

			using (var cc = new CComContainer())
			{
				var sender = rdoMail.SenderEntryID;
				var receiver = rdoMail.ReceivedByEntryID;
				var session = cc.Add(rdoMail.Session);
				if (sender != null && receiver != null && !session.CompareEntryIDs(sender, receiver))
				{
					return false;
				}
				else if (sender != null)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Any error while reaching the RDO object is logged and gives null, which callers testing
		/// == true treat as not sent.
		/// </summary>
		public static bool? IsSentItem(this _MailItem mailItem)
		{
			if (mailItem == null)
				return null;
			using (var cc = new CComContainer())
			{
				try
				{
					var session = RedemptionLoader.NewRdoSession();
					session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
					RDOMail rdoMail = cc.Add(session.GetRDOObjectFromOutlookObject(mailItem));
					return rdoMail.IsSentItem();
				}
				catch (Exception e)
				{
					logger.Warn(e, "Cannot determine if this is a sent item due to an Outlook error. Assuming it's not.");
					return null;
				}
			}
		}

	    /// <summary>
	    /// An immutable pair of GUIDs. PortalGuid is null when only the X-Secure-Message-Id header
	    /// was available.
	    /// </summary>
	    internal class SecureKeyInfo
	    {
			public Guid? MessageGuid { get; private set; }
		    public Guid? PortalGuid { get; private set; }

		    public SecureKeyInfo(Guid? msgGuid, Guid? portalGuid)
		    {
			    MessageGuid = msgGuid;
			    PortalGuid = portalGuid;
		    }
	    }
		/// <summary>
		/// A key in the body wins and supplies both GUIDs. Without one, the X-Secure-Message-Id
		/// header supplies only the message GUID. When both are missing the result is null.
		/// Guid.Parse throws FormatException on a malformed header or key, and the exception
		/// reaches the caller.
		/// </summary>
		internal static SecureKeyInfo GetSecureKey(this RDOMail item)
		{
			int begin;
			int len;
			Ee2mRetrievalStatus status;
			CMessageKey key;

			if (!CE2mItem.FindE2K(item.GetMailItemBody(), out key, out begin, out len, out status))
			{
				var guidString = item.GetXHeader("X-Secure-Message-Id");
				if (guidString != null)
				{
					return new SecureKeyInfo(Guid.Parse(guidString), null);
				}
			}

			if (key == null)
			{
				return null;
			}
			return new SecureKeyInfo(Guid.Parse(key.mailGUID), Guid.Parse(key.penGuid));
		}

		/// <summary>
		/// Same lookup as the RDOMail overload, applied to an Outlook item.
		/// </summary>
		internal static SecureKeyInfo GetSecureKey(this _MailItem item)
		{
			int begin;
			int len;
			Ee2mRetrievalStatus status;
			CMessageKey key;

			if (!CE2mItem.FindE2K(item.GetMailItemBody(), out key, out begin, out len, out status))
			{
				var guidString = item.GetXHeader("X-Secure-Message-Id");
				if (guidString != null)
				{
					return new SecureKeyInfo(Guid.Parse(guidString), null);
				}
			}

			if (key == null)
			{
				return null;
			}
			return new SecureKeyInfo(Guid.Parse(key.mailGUID), Guid.Parse(key.penGuid));
		}

		/// <summary>
		/// Deletes every item in the item's folder whose subject matches exactly, the item itself
		/// included. Single quotes are doubled for the filter, so O'Neil becomes [Subject] =
		/// 'O''Neil'.
		/// </summary>
		public static void TerminateBySubject(this _MailItem item)
		{
			using (var cc = new CComContainer())
			{
				var parent = item.Parent as MAPIFolder;
				var items = cc.Add(parent.Items.Restrict(string.Format("[Subject] = '{0}'", item.Subject?.Replace("'", "''"))));
				if (items != null)
				{
					// Counting down from Count keeps the indexes not yet visited valid after each
					// Remove.
					for (var i = items.Count; i > 0; i--)
					{
						items.Remove(i);
					}
				}
			}
		}

		/// <summary>
		/// When reading SaveSentMessageFolder throws, the fallback is the Sent Items folder related
		/// to the item's parent. That folder is converted to an Outlook folder through the item's
		/// NameSpace, and a parent that is not a MAPIFolder gives null.
		/// </summary>
		public static MAPIFolder GetSaveSentMessageFolder(this _MailItem item)
		{
			try
			{
				return item.SaveSentMessageFolder;
			}
			catch
			{
				using (var cc = new CComContainer())
				{
					var parentFldr = cc.Add(item.Parent as MAPIFolder);
					if (parentFldr == null)
					{
						return null;
					}

					return parentFldr.GetRelatedFolder(rdoDefaultFolders.olFolderSentMail).ToMapiFolder(cc.Add(item.Session));
				}
			}
		}

		/// <summary>
		/// Looks the folder up by EntryID alone; no store id is passed.
		/// </summary>
		public static MAPIFolder ToMapiFolder(this RDOFolder2 folder, NameSpace nameSpace)
		{
			return nameSpace.GetFolderFromID(folder.EntryID);
		}

		/// <summary>
		/// Marks the RDO copy of the item as unread and saves it. It then calls Send on the same
		/// RDO message.
		/// </summary>
		public static void ResetRead(this _MailItem item)
		{
			using (var cc = new CComContainer())
			{
				var session = cc.Add(RedemptionLoader.NewRdoSession());
				var nameSpace = cc.Add(item.Session);
				session.MAPIOBJECT = nameSpace.MAPIOBJECT;
				var rdoMail = (RDOMail) ((IRDOSession) session).GetRDOObjectFromOutlookObject(item);
				rdoMail.UnRead = true; 
				rdoMail.Save();
				rdoMail.Send();
			}
		}

		/// <summary>
		/// Returns null, with the error logged, when the RDO object or its ReceivedByEntryID cannot
		/// be read.
		/// </summary>
		public static string GetReceivedByEntryId(this _MailItem mailItem)
		{
			try
			{
				using (var cc = new CComContainer())
				{
					var session = RedemptionLoader.NewRdoSession();
					session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
					RDOMail rdoMail = cc.Add(session.GetRDOObjectFromOutlookObject(mailItem));
					return  rdoMail.ReceivedByEntryID;
				}
			}
			catch (Exception e) 
			{ 
				logger.Error(e); 
				return null;
			}
		}

		/// <summary>
		/// Takes the entry id of the mail's owner and ignores whether that owner is the sender or
		/// the receiver.
		/// </summary>
		public static string GetCurrentUserEntryId(this _MailItem mailItem)
		{
			string unused;
			return mailItem.GetOwnerOfMail(out unused)?.EntryId;
		}

		/// <summary>
		/// Only a definite true from IsSentItem picks the sender. Both false and null fall through
		/// to the receiver, and ownerType reports which branch ran.
		/// </summary>
		public static ResolvedAddress GetOwnerOfMail(this _MailItem mailItem, out string ownerType)
		{
			using (var cc = new CComContainer())
			{
				var rdoMail = mailItem.ToRdoMail(cc);
				var sentItem = rdoMail.IsSentItem();
				if (sentItem == true)
				{
					ownerType = "sender";
					logger.Info("MailItem is a sent item.");
					return rdoMail.GetSenderOfMail();
				}
				else
				{
					ownerType = "receiver";
					logger.Info("MailItem is a received item.");
					return rdoMail.GetReceiverOfMail();
				}
			}
		}

		/// <summary>
		/// The NameSpace and the returned RDOMail both go into the caller's cc, so the caller
		/// controls their lifetime.
		/// </summary>
		public static RDOMail ToRdoMail(this _MailItem mailItem, CComContainer cc)
		{
			var session = RedemptionLoader.NewRdoSession();
			session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
			return (RDOMail) cc.Add(session.GetRDOObjectFromOutlookObject(mailItem));
		}

		/// <summary>
		/// Builds the address from the sender's address, its SMTP address and its single alias,
		/// then attaches SenderEntryID.
		/// </summary>
		public static ResolvedAddress GetSenderOfMail(this RDOMail rdoMail)
		{
			using (var cc = new CComContainer())
			{
				var senderAddress = cc.Add(rdoMail.Sender);
				return new ResolvedAddress(senderAddress.Address, senderAddress.SMTPAddress, new[] { senderAddress.Alias }) 
				{ 
					EntryId = rdoMail.SenderEntryID 
				};
			}
		}

		/// <summary>
		/// Tries four sources in order and returns the first hit. First, a recipient matching
		/// ReceivedByEntryID. Second, an account binding whose OutlookAccountEntryId matches it.
		/// Third, a recipient matching SenderEntryID. Last, ReceivedByName with an empty SMTP
		/// address and no aliases.
		/// </summary>
		public static ResolvedAddress GetReceiverOfMail(this RDOMail rdoMail)
		{
			using (var cc = new CComContainer())
			{
				var session = cc.Add(rdoMail.Session);
				var myEntryID = rdoMail.ReceivedByEntryID;
				logger.Info(string.Format("ReceivedByEntryID={0}.", myEntryID));
				var myRecip = rdoMail.FindInRecipients(session, rdoMail.ReceivedByEntryID, cc);
				if (myRecip != null)
				{
					logger.Info(string.Format("Recipient found {0}.", myRecip.PrimarySmtpAddress));
					return myRecip;
				}

				var mapi = cc.Add(AddinModule.CurrentInstance.outlookApp.GetNamespace("MAPI"));
				// This new session comes from the application's MAPI namespace and replaces the
				// mail's own session for the binding and sender comparisons that follow.
				session = RedemptionLoader.NewRdoSession();
				session.MAPIOBJECT = mapi.MAPIOBJECT;

				foreach (var binding in SecureAccountBinding.All)
				{
					if (session.CompareEntryIDs(binding.OutlookAccountEntryId, myEntryID))
					{
						logger.Info($"Found a matching outlook account/binding with entryId={myEntryID}, SMTPAddress={binding.PortalUser} / {binding.PortalGuid} / {binding.ServiceSettings?.ServiceName}.");
						return new ResolvedAddress(binding.PortalUser, binding.PortalUser, binding.Aliases) { EntryId = binding.OutlookAccountEntryId };
					}
				}

				var senderEntryID = rdoMail.SenderEntryID;
				var sender = rdoMail.FindInRecipients(session, senderEntryID, cc);
				if (sender != null)
				{
					logger.Info($"Sender found {sender.PrimarySmtpAddress}.");
					return sender;
				}

				return new ResolvedAddress(rdoMail.ReceivedByName, "", new string[0]) 
				{ 
					EntryId = myEntryID 
				};
			}
		}

		/// <summary>
		/// Returns the first recipient that CompareEntryIDs reports as the same entry. An
		/// unresolved recipient is resolved before its addresses are read, and the result is null
		/// when there is no match.
		/// </summary>
		private static ResolvedAddress FindInRecipients(this RDOMail rdoMail, RDOSession session, string entryId, CComContainer cc)
		{
			foreach (var recip in cc.AddRange<RDORecipient>(rdoMail.Recipients))
			{
				var recEntyId = recip.EntryID;
				if (session.CompareEntryIDs(entryId, recEntyId))
				{
					logger.Info(string.Format("CompareEntryIDs is saying {0} = {1}.", entryId, recEntyId));
					if (!recip.Resolved)
					{
						logger.Info("Resolving found recipient.");
						((IRDORecipient)recip).Resolve();
					}
					var recipient = cc.Add(recip.AddressEntry);
					logger.Info(string.Format("Returning {0}, {1}, {2}", recip.Address, recip.SMTPAddress, recipient.Alias));
					return new ResolvedAddress(recip.Address, recip.SMTPAddress, new []{ recipient.Alias })
					{
						EntryId = recip.EntryID
					};
				}
			}

			return null;
		}

		/// <summary>
		/// Turns an object array of boxed bytes into a byte array. Any other value gives null, and
		/// boxed elements of another type make Cast throw.
		/// </summary>
		private static byte[] GetBytes(object fieldValue)
		{
			var ov = fieldValue as object[];
			if (fieldValue is object[])
			{
				return ov.Cast<byte>().ToArray();
			}
			return null;
		}

		/// <summary>
		/// Marked obsolete with the error flag, so any call fails to compile; callers use
		/// GetOwnerOfMail instead.
		/// </summary>
		[Obsolete("Use GetOwnerOfMail instead.", true)]
		public static string GetCurrentUserEntryId(this _MailItem mailItem, out string smtpAddress)
		{
			try
			{
				if (mailItem.IsSentItem() == true)
				{
					using (var cc = new CComContainer())
					{
						var session = RedemptionLoader.NewRdoSession();
						session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
						RDOMail rdoMail = cc.Add(session.GetRDOObjectFromOutlookObject(mailItem));
						string entryId = rdoMail.SenderEntryID;
						smtpAddress = rdoMail.Sender.SMTPAddress;
						return entryId;
					}
				}
				else
				{
					using (var cc = new CComContainer())
					{
						var session = RedemptionLoader.NewRdoSession();
						session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;

						RDOMail rdoMail = cc.Add(session.GetRDOObjectFromOutlookObject(mailItem));
						string entryId = rdoMail.ReceivedByEntryID;
						// The received-by e-mail address is matched case-insensitively against
						// recipient addresses. A matching recipient is resolved if needed and
						// supplies both the entry id and the SMTP address.
						var recepientAddress = rdoMail[Redemption.MAPITags.PR_RECEIVED_BY_EMAIL_ADDRESS];
						if (recepientAddress != null)
						{
							foreach (var recepient in cc.AddRange<RDORecipient>(rdoMail.Recipients))
							{
								if (string.Compare(recepient.Address, recepientAddress as string, StringComparison.CurrentCultureIgnoreCase) == 0)
								{
									if (!recepient.Resolved)
									{
										((IRDORecipient) recepient).Resolve();
									}
									smtpAddress = recepient.SMTPAddress;
									return recepient.EntryID;
								}
							}
						}

						// If we're here, it means that the received-by entryID is not matching any of the recipients.
						// We begin the guess-fest: find the closest matching entryID. Caveat: we can only do that if the
						// related account is on an Exchange server, otherwise the entryIDs won't be similar. But by now
						// we know that the message is received through an Exchange account (since we couldn't find the
						// entryID in the message recipients).

						smtpAddress = null;

						// Ranks recipients by how many leading characters of their EntryID match
						// the received-by entry id and keeps the best one. For example, with
						// matches of 25 and 12 characters the first wins, and since 25 is above 20
						// its SMTP address is used. The received-by entry id is returned whether
						// or not a recipient qualified.
						var suspect = cc.AddRange<RDORecipient>(rdoMail.Recipients).Select(r => new { r, matchiness = EntryIdTool.CountMatchingCharactersFromStart(r.EntryID, entryId) }).OrderByDescending(a => a.matchiness).Select(a => Tuple.Create(a.matchiness, a.r)).FirstOrDefault();

						if (suspect != null && suspect.Item1 > 20) // Simple heuristics to avoid screw-ups
						{
							smtpAddress = suspect.Item2.SMTPAddress;
						}

						return entryId;
					}
				}
			}
			catch (Exception ex)
			{
				logger.Error(ex);
				smtpAddress = null;
				return null;
			}
		}

		/// <summary>
		/// Returns the RDO SenderEntryID, or null with the error logged when the item cannot be
		/// reached through Redemption.
		/// </summary>
		public static string GetSenderEntryId(this _MailItem mailItem)
		{
			try
			{
				using (var cc = new CComContainer())
				{
					var session = RedemptionLoader.NewRdoSession();
					session.MAPIOBJECT = cc.Add(mailItem.Session).MAPIOBJECT;
					RDOMail rdoMail = cc.Add(session.GetRDOObjectFromOutlookObject(mailItem));
					return rdoMail.SenderEntryID;
				}
			}
			catch (Exception ex)
			{
				logger.Error(ex);
				return null;
			}
		}
    }
}
