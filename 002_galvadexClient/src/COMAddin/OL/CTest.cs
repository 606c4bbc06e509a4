/*
 * Turns an address or an Exchange directory name into an SMTP address through Extended MAPI.
 * ConvertToSMTPAddress initializes MAPI, logs on to a session, opens the address book and passes
 * it to GetSMTPAddress. If that fails and the input contains "/cn=", it retries with the text
 * after the last "/cn=". GetSMTPAddress builds a one-entry address list by hand in unmanaged
 * memory, resolves it with IAddrBook.ResolveName, opens the matched entry and reads its
 * proxy-address list to pick one address. Each GetSMTPAddress call releases one reference to the
 * address book pointer it gets, so the caller adds one before every call, and any failure ends in
 * an empty string.
 */
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using MAPIUtils;

namespace galvadex.Client.COMAddin.OL
{
    /// <summary>
    /// Has only static members and keeps no state between calls; each conversion obtains and
    /// releases its own MAPI session.
    /// </summary>
    class CTest
    {
        /// <summary>
        /// Returns the chosen SMTP address, or an empty string when MAPI does not start, no session
        /// is obtained, the address book does not open, nothing resolves, or an exception is
        /// thrown.
        /// </summary>
        public static string ConvertToSMTPAddress(string email)
        {
            // Zero means no session; the outer finally releases the pointer only when a logon
            // filled it in.
            IntPtr session = IntPtr.Zero;

            try
            {
                // MAPI initialisation for the session
                if (MAPIUtils.MAPI.MAPIInitialize(IntPtr.Zero) == 0)
                {
                    // MAPI_EXTENDED | MAPI_ALLOW_OTHERS
                    MAPIUtils.MAPI.MAPILogonEx(0, null, null, 40, out session);
                    // The first logon is judged a success by the session pointer alone, not by the
                    // call's return value.
                    if (session == IntPtr.Zero)
                    {
                        // logon failed, so try to log on with a new default session
                        MAPIUtils.MAPI.MAPILogonEx(0, null, null,
                        MAPIUtils.MAPI.MAPI_USE_DEFAULT | MAPIUtils.MAPI.MAPI_NEW_SESSION | MAPIUtils.MAPI.MAPI_EXTENDED,
                        out session);
                    }
                    if (session != IntPtr.Zero)
                    {
                        object oSession = null;
                        try
                        {
                            // Wraps the raw session so its IMAPISession methods can be called. The
                            // inner finally drops the wrapper's reference, and the outer finally
                            // releases the raw logon reference.
                            oSession = Marshal.GetObjectForIUnknown(session);
                            MAPIUtils.IMAPISession i = oSession as MAPIUtils.IMAPISession;

                            IntPtr addrBook = IntPtr.Zero;
                            // Each GetSMTPAddress call releases one reference to the address book,
                            // so a reference is added before each call and ours is released after.
                            if (i != null && i.OpenAddressBook(0, IntPtr.Zero, MAPIUtils.MAPI.AB_NO_DIALOG, out addrBook) == MAPIUtils.MAPI.S_OK && addrBook != IntPtr.Zero)
                            {
                                List<string> components;
                                string smtpAddress;
                                // Adds the reference that GetSMTPAddress releases in its finally
                                // block, so the address book stays alive for the retry and for the
                                // Release below.
                                Marshal.AddRef(addrBook);
                                bool bResolvedAddress = GetSMTPAddress(email, addrBook, out smtpAddress, out components);
                                if (!bResolvedAddress)
                                {
                                    // check to see if this is an exchange address
                                    // this style address is used to store information in the LDAP directory
                                    // to allow Outlook/Exchange to identify objects by numeric reference
                                    //
                                    var iTemp = email.ToLower().LastIndexOf("/cn=");
                                    // The test is greater than zero rather than not -1, so a
                                    // "/cn=" at the very start is not retried. For example,
                                    // "/o=Org/cn=Recipients/cn=user1" is retried as "user1".
                                    if (iTemp > 0)
                                    {
                                        Marshal.AddRef(addrBook);
                                        bResolvedAddress = GetSMTPAddress(email.Substring(iTemp + "/cn=".Length), addrBook, out smtpAddress, out components);
                                    }
                                }
                                // Drops the reference that OpenAddressBook returned; the per-call
                                // references were already dropped inside GetSMTPAddress.
                                Marshal.Release(addrBook);
                                // A result is returned only when the address resolved and an alias
                                // list came back. GetSMTPAddress fills that list before it can
                                // report success, so a resolved address always comes with one.
                                if (bResolvedAddress == false || components != null)
                                {
                                    if (bResolvedAddress)
                                    {
                                        return smtpAddress;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (oSession != null)
                            {
                                Marshal.ReleaseComObject(oSession);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
            finally
            {
                if (session != IntPtr.Zero)
                {
                    Marshal.Release(session);
                }
            }

            // Reached on every failure path, including caught exceptions.
            return string.Empty;
        }

        /// <summary>
        /// MAPI's own allocator. The property array handed to ResolveName comes from it, so MAPI
        /// can free or replace that array during the resolve.
        /// </summary>
        [DllImport("mapi32.dll")]
        private static extern int MAPIAllocateBuffer(uint cbSize, out IntPtr lppBuffer);

        /// <summary>
        /// Frees MAPI-allocated memory: the HrGetOneProp result, and the property array left in the
        /// address list after the resolve.
        /// </summary>
        [DllImport("mapi32.dll")]
        private static extern int MAPIFreeBuffer(IntPtr lpBuffer);

        /// <summary>
        /// Returns true and sets smtpAddress when the address resolves to an entry with at least
        /// one usable proxy address. allAliases gets every non-empty proxy string, with any "smtp:"
        /// prefix removed, or stays null. The caller must already have added a reference to
        /// addrBookPtr, because the finally block releases one.
        /// </summary>
        private static bool GetSMTPAddress(string address, IntPtr addrBookPtr,
out string smtpAddress, out List<string> allAliases)
        {
            object oAddrBook = null;

            smtpAddress = string.Empty;
            allAliases = null;

            bool bResolved = false;

            try
            {
                // get the IAddrBook interface
                // throws an exception if the interface does not support
                // the required interface. This exception is caught so we can treat the object
                // as though it didn't exist
                //
                oAddrBook = Marshal.GetObjectForIUnknown(addrBookPtr);
                // The as cast yields null when the wrapper does not expose IAddrBook; the method
                // then returns false.
                MAPIUtils.IAddrBook a = oAddrBook as MAPIUtils.IAddrBook;
                if (a != null)
                {
                    // A resolve needs an address list with one row
                    // that holds a single display name property.
                    IntPtr ptrAddrPtr = IntPtr.Zero;
                    IntPtr oTargets = IntPtr.Zero;
                    // 16 bytes is one SPropValue: the tag at offset 0, padding at 4 and the value
                    // at 8.
                    MAPIAllocateBuffer(16, out oTargets);
                    // 16 bytes hold the list header and its single entry: the entry count at 0, a
                    // reserved word at 4, the property count at 8 and the property-array pointer
                    // at 12.
                    IntPtr oTargetsPtr = Marshal.AllocHGlobal(16);

                    // set up the data for the source list  
                    // ulPropTag: PR_DISPLAY_NAME (string8)
                    Marshal.WriteInt32(oTargets, 0x3001001E);
                    // dwAlignPad
                    Marshal.WriteInt32(new IntPtr(oTargets.ToInt32() + 4), 0);

                    // Value: pointer to the display name
                    ptrAddrPtr = Marshal.StringToHGlobalAnsi(address);
                    // The ANSI string pointer goes into the 8-byte value slot, widened from 32
                    // bits.
                    Marshal.WriteInt64(new IntPtr(oTargets.ToInt32() + 8), (Int64)ptrAddrPtr.ToInt32());

                    Marshal.WriteInt32(oTargetsPtr, 1);                                    // set cEntries to 1
                    Marshal.WriteInt32(new IntPtr(oTargetsPtr.ToInt32() + 4), 0);        // skip over ulPadding 
                    Marshal.WriteInt32(new IntPtr(oTargetsPtr.ToInt32() + 8), 1);        // Write row length

                    // Write out the offset into the array of rows
                    Marshal.WriteInt32(new IntPtr(oTargetsPtr.ToInt32() + 12), oTargets.ToInt32());

                    // The HGlobal blocks and the current property array are freed in this try's
                    // finally, even when the resolve throws.
                    try
                    {
                        // attempt to resolve the name
                        if (a.ResolveName(0, 0, null, oTargetsPtr) == MAPI.S_OK)
                        {
                            // Found it!
                            // extract the number of rows
                            MAPIUtils.SPropValue props = new MAPIUtils.SPropValue();

                            // After ResolveName, offsets 8 and 12 give the property count and the
                            // property array of the resolved entry. MAPI may have swapped in a
                            // longer array, and the loop below walks it in 16-byte steps.
                            int iNumEntries = Marshal.ReadInt32(new IntPtr(oTargetsPtr.ToInt32() + 8));

                            IntPtr ptrEntry1 = new IntPtr(Marshal.ReadInt32(new IntPtr(oTargetsPtr.ToInt32() + 12)));

                            for (var iTarget = 0; iTarget < iNumEntries; iTarget++)
                            {
                                IntPtr entry = IntPtr.Zero;
                                IntPtr PropsResult = IntPtr.Zero;

                                try
                                {
                                    // Property iTarget starts 16 * iTarget bytes in; with three
                                    // properties the reads are at offsets 0, 16 and 32.
                                    props = (MAPIUtils.SPropValue)Marshal.PtrToStructure(
                                        new IntPtr(ptrEntry1.ToInt32() + (16 * iTarget)), typeof(MAPIUtils.SPropValue));

                                    // Only interested in items with an EntryID

                                    if (props.ulPropTag == MAPI.PR_ENTRYID)
                                    {
                                        // Items that we asked for a resolve on have an entryID
                                        // open the property

                                        uint retValFlags;

                                        // A binary value keeps its byte count in the low 32 bits
                                        // and its data pointer in the high 32 bits of the 8-byte
                                        // slot. For example, 0x0012AB3000000046 gives 70 bytes at
                                        // address 0x0012AB30.
                                        uint ulCbEntryId = (uint)(props.Value & 0xffffffff);
                                        IntPtr ptrEntryID = new IntPtr((int)(props.Value >> 32));

                                        // 0x800F101E: PR_EMS_AB_PROXY_ADDRESSES (multi-valued string8)
                                        if ((a.OpenEntry(ulCbEntryId, ptrEntryID, IntPtr.Zero, 0, out retValFlags, out entry) == MAPI.S_OK) &&
                                            (MAPI.HrGetOneProp(entry, 0x800F101E, out PropsResult) == MAPI.S_OK))
                                        {
                                            MAPIUtils.SPropValue smtpProps = (MAPIUtils.SPropValue)Marshal.PtrToStructure(PropsResult, typeof(MAPIUtils.SPropValue));
                                            // The multi-valued string keeps its value count in the
                                            // low half and, in the high half, a pointer to an
                                            // array of 4-byte string pointers; element n is read
                                            // at offset 4 * n.
                                            int smtpCount = (int)(smtpProps.Value & 0xffffffff);
                                            IntPtr smtpAddrProps = new IntPtr((int)(smtpProps.Value >> 32));

                                            var SMTPAddressList = new List<string>();
                                            var nonSMTPAddressList = new List<string>();
                                            var predefinedSMTPAddress = "";

                                            for (var smtpCounter = 0; smtpCounter < smtpCount; smtpCounter++)
                                            {
                                                var iValueInt = Marshal.ReadInt32(new IntPtr(smtpAddrProps.ToInt32() + (4 * smtpCounter)));
                                                // Null pointers here, and empty strings just below,
                                                // are skipped and never reach allAliases.
                                                if (iValueInt == 0) continue;
                                      
                                                var smtpAlias = Marshal.PtrToStringAnsi(new IntPtr(iValueInt));
                                                if (string.IsNullOrEmpty(smtpAlias)) continue;

                                                if (allAliases == null)
                                                {
                                                    allAliases = new List<string>();
                                                }
                                                var isSMTPTypePrefered = smtpAlias.StartsWith("SMTP:");
                                                if (smtpAlias.StartsWith("smtp:", StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    smtpAlias = smtpAlias.Substring("smtp:".Length);
                                                    SMTPAddressList.Add(smtpAlias);                                                    
                                                    if (isSMTPTypePrefered) predefinedSMTPAddress = smtpAlias;
                                                } 
                                                else if (!smtpAlias.Contains(":") && Legacy.CUtils.IsEmailAddressValid(smtpAlias))
                                                {
                                                    // Strings with no type prefix count only when the
                                                    // validity check accepts them. Prefixed non-SMTP
                                                    // strings such as "X500:..." go into neither list.
                                                    nonSMTPAddressList.Add(smtpAlias);
                                                }
                                                
                                                // Every non-empty string is recorded here, stripped
                                                // only when it had an smtp: prefix.
                                                allAliases.Add(smtpAlias);
                                            }

                                            // Order of choice: the preferred address, then the
                                            // first SMTP candidate that passes the domain test,
                                            // then the first SMTP candidate; after that the same
                                            // two steps run over unprefixed addresses.
                                            if (!string.IsNullOrEmpty(predefinedSMTPAddress))
                                            {
                                                // we have predefined SMTP address we can use
                                                smtpAddress = predefinedSMTPAddress;
                                                bResolved = true;
                                            }
                                            else if (SMTPAddressList.Count > 0)
                                            {
                                                // prefer an address with a single dot in the domain and a short extension
                                                smtpAddress = SMTPAddressList.Find(delegate(string email){
                                                    var subEmail = email.Substring(email.IndexOf("@"));
                                                    var firstPointIndex = subEmail.IndexOf(".");
                                                    var lastPointIndex = subEmail.LastIndexOf(".");
                                                    var extensionCount = (subEmail.Length - (lastPointIndex+1));
                                                    return firstPointIndex == lastPointIndex && extensionCount <= 3;
                                                });
                                                // Find returns null when no candidate passes, so the
                                                // first candidate is used instead.
                                                if (string.IsNullOrEmpty(smtpAddress)) smtpAddress = SMTPAddressList[0];
                                                bResolved = true;
                                            }
                                            else if (nonSMTPAddressList.Count > 0)
                                            {
                                                smtpAddress = nonSMTPAddressList.Find(delegate (string email)
                                                {
                                                    var subEmail = email.Substring(email.IndexOf("@"));
                                                    var firstPointIndex = subEmail.IndexOf(".");
                                                    var lastPointIndex = subEmail.LastIndexOf(".");
                                                    var extensionCount = (subEmail.Length - (lastPointIndex + 1));
                                                    return firstPointIndex == lastPointIndex && extensionCount <= 3;
                                                });
                                                // Same fallback as for SMTP candidates: the first
                                                // unprefixed address when none passes the domain
                                                // test.
                                                if (string.IsNullOrEmpty(smtpAddress)) smtpAddress = nonSMTPAddressList[0];
                                                bResolved = true;
                                            }

                                        }
                                    }
                                }
                                catch (System.Exception iex)
                                {

                                }
                                finally
                                {
                                    // release the PropertyValue rows
                                    if (PropsResult != IntPtr.Zero)
                                    {
                                        // The result of HrGetOneProp is freed with
                                        // MAPIFreeBuffer; the entry and the address book
                                        // references are released with Marshal.Release.
                                        MAPIFreeBuffer(PropsResult);
                                    }
                                    // release the opened entry
                                    if (entry != IntPtr.Zero)
                                    {
                                        // Releases the reference OpenEntry returned. This runs
                                        // once per property, so an opened entry is released before
                                        // the next property is read.
                                        Marshal.Release(entry);
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {

                    }
                    finally
                    {
                        // free off the resolve array'
                        if (ptrAddrPtr != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(ptrAddrPtr);
                        }
                        if (oTargets != IntPtr.Zero)
                        {
                            // Frees the array the list points to now, which after a resolve may be
                            // MAPI's replacement rather than the buffer allocated above.
                            MAPIFreeBuffer(new IntPtr(Marshal.ReadInt32(new IntPtr(oTargetsPtr.ToInt32() + 12))));
                        }
                        if (oTargetsPtr != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(oTargetsPtr);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
            }
            finally
            {
                if (oAddrBook != null)
                {
                    // Drops the wrapper's reference from GetObjectForIUnknown; this is separate
                    // from the raw-pointer release below.
                    Marshal.ReleaseComObject(oAddrBook);
                }
                // MAPI address book pointer from the session
                if (addrBookPtr != IntPtr.Zero)
                {
                    // This is the per-call reference the caller added before calling.
                    Marshal.Release(addrBookPtr);
                }
            }

            return bResolved;

        }



    }


}
