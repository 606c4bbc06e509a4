/*
 * Static helpers that read and write MAPI properties on Outlook items through raw COM interface
 * pointers and unmanaged buffers, and that turn Exchange-style sender addresses into SMTP
 * addresses. Most property readers follow the same sequence: take the item's MAPIOBJECT, query it
 * for the interface id stored in IID_IMAPIProp, call HrGetOneProp or GetProps, read the returned
 * SPropValue as a pointer to a string, and free each buffer and reference in a finally block.
 * Address resolution runs from GetSentAccountName through FindCachedSmtpAddress, GetSMTPAddress
 * and ConvertToSMTPAddress into an AddressResolver. Results land in two process-wide dictionaries,
 * the SMTP cache and the alias list. Both can be reset, exported and imported as serialized
 * strings and are re-resolved by RefreshAddressbookAliases.
 */
using System;
using System.Runtime.InteropServices;

using NLog;
using NLog.Config;

using Microsoft.Office.Interop.Outlook;
using System.Text.RegularExpressions;

using MAPIUtils;
using System.Collections.Generic;
using System.Reflection;

using galvadex.Client;
using galvadex.Client.COMAddin.OL.Implementation.AddressResolution;
using galvadex.Client.COMAddin.OL;
using Redemption;
using Newtonsoft.Json;

using galvadex.Client.COMAddin;
using ZendaVo.Common.Serialization;
using System.Linq;
using ZendaVo;

using Exception = System.Exception;

namespace galvadex.Client
{
    /// <summary>
    /// Holds no instance state; every member is static, so the two dictionaries and the lazily
    /// built regex are shared by all callers in the process.
    /// </summary>
    class MapiHelper
    {

        /// <summary>
        /// Property set that AddNamedProperty and GetNamedProperty put in MAPINAMEID.lpguid, so a
        /// value written by one is found by the other under the same string name.
        /// </summary>
        private const String PROPERTY_GUID = "{C2B9624A-D5A8-46d2-8B00-41F18963063F}";

        public const uint DRAFT_MAPI_PROP = 0x6800001E;
        public const uint DS_DATA = 0x6800001F;
        public const uint SendSync_Mark = 0x68000020;

        /// <summary>
        /// Property set GUID that GetXHeader, SetXHeader and SetHeader bind to a local they name
        /// PS_INTERNET_HEADERS before looking up a header name in it.
        /// </summary>
        private const string magicGUID = "{00020386-0000-0000-C000-000000000046}";

        /// <summary>
        /// Built on the first GetSentAccountName call that gets a non-empty property and reused
        /// afterwards.
        /// </summary>
        private static Regex _regAcct = null;

        static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Retrieves the sent account as specified by Outlook
        /// </summary>
        /// <param name="e1mtem"></param>
        /// <param name="sAccName"></param>
        /// <param name="sEmailAddress"></param>
        /// <returns>
        /// True if succeeded
        /// </returns>
        public static bool GetSentAccountName(Microsoft.Office.Interop.Outlook._MailItem e1mtem, out String sAccId, out String sAccName, out String sEmailAddress)
        {
            // Passing null for the mode makes the full overload fall back to the live connection
            // mode held in COMAddin.COlState.
            return GetSentAccountName(e1mtem, null, out sAccId, out sAccName, out sEmailAddress);
        }

        /// <summary>
        /// Returns true whenever the property parses into its three parts, even if SMTP resolution
        /// of the address fails; the out values start as empty strings so a false result never
        /// leaves them unset.
        /// </summary>
        public static bool GetSentAccountName(Microsoft.Office.Interop.Outlook._MailItem e1mtem, OlExchangeConnectionMode? eExMode, out String sAccId, out String sAccName, out String sEmailAddress)
        {
            sAccName = string.Empty;
            sEmailAddress = string.Empty;
            sAccId = string.Empty;

            try
            {
                // e1mtem is a _MailItem, so this binds to the MAILITEM overload of GetMapiProp,
                // which returns an empty string rather than throwing on any MAPI failure.
                String sPrimary = GetMapiProp(e1mtem, MAPI.PR_PRIMARY_SEND_ACCT);

                logger.Info("MAPIHelper.GetSentAccountName :: primary '" + sPrimary + "'");

                if (string.IsNullOrEmpty(sPrimary))
                {
                    return false;
                }

                if (_regAcct == null)
                {
                    // Splits on the \x01 separator: a non-empty first part, a possibly empty
                    // second part, then the rest, which may itself contain \x01. For
                    // "id1\x01/o=Org/cn=x\x01Work" the groups are "id1", "/o=Org/cn=x" and "Work".
                    _regAcct = new Regex("([^\x01]+)\x01([^\x01]*)\x01(.+)");
                }

                Match m = _regAcct.Match(sPrimary);
                if (m != null && m.Success)
                {
                    // Group order maps to id, address, then display name; with an empty middle
                    // part, sEmailAddress is "" and the /cn= branch below is skipped.
                    sAccId = m.Groups[1].Value;
                    sEmailAddress = m.Groups[2].Value;
                    sAccName = m.Groups[3].Value;

                    // EX FMT with CN not recognized
                    if (sEmailAddress.ToLower().Contains("/cn="))
                    {
                        // Drops whatever precedes the first "/o=": for "EX:/o=Org/ou=A/cn=B" iPos
                        // is 3 and the address becomes "/o=Org/ou=A/cn=B". With no "/o=" iPos is
                        // -1 and the string is left untouched.
                        if (!(sEmailAddress.StartsWith("/")))
                        {
                            logger.Info($"MAPIHelper.GetSentAccountName :: EX ID does not start with / :: removing prefix ({sEmailAddress})");
                            // removing prefix (/O=.../OU=N=1.../CN=...)
                            Int32 iPos = sEmailAddress.ToLower().IndexOf("/o=");
                            if (iPos > 0)
                            {
                                sEmailAddress = sEmailAddress.Remove(0, iPos);
                            }
                        }

                        // The original is kept because the cache lookup overwrites sEmailAddress
                        // with an empty string on a miss.
                        string origEmailAddress = sEmailAddress;
                        // A cache hit ends resolution here and the cached SMTP value is what the
                        // caller receives.
                        sEmailAddress = FindCachedSmtpAddress(sEmailAddress);
                        if (string.IsNullOrEmpty(sEmailAddress))
                        {
                            // isLiveEx only records whether the caller supplied a mode; it is
                            // logged but doesn't change the choice below.
                            bool isLiveEx = eExMode.HasValue;
                            if (!isLiveEx)
                            {
                                eExMode = COMAddin.COlState.exchangeModeLive;
                            }

                            // skip InTune temporary mail addresses
                            if (eExMode == OlExchangeConnectionMode.olCachedConnectedFull
                            || eExMode == OlExchangeConnectionMode.olCachedConnectedHeaders
                            || eExMode == OlExchangeConnectionMode.olCachedConnectedDrizzle
                            || eExMode == OlExchangeConnectionMode.olNoExchange
                            || eExMode == OlExchangeConnectionMode.olOnline)
                            {
                                // GetSMTPAddress checks the cache once more, then resolves through
                                // ConvertToSMTPAddress and stores a successful result with
                                // AddCachedSmtpAddress.
                                sEmailAddress = GetSMTPAddress(origEmailAddress);
                                if (string.IsNullOrEmpty(sEmailAddress))
                                {
                                    logger.Info($"GetSenntAccountName :: EX SMTP conversion failed for '{origEmailAddress}', EX mode: '{eExMode}' (live?: '{isLiveEx}').");
                                    // Falls back to the cleaned original so the caller still gets
                                    // the /o= form when no SMTP address is found.
                                    sEmailAddress = origEmailAddress;
                                }
                            }
                            else
                            {
                                // In this branch sEmailAddress is still the empty string from the
                                // cache miss, and the method goes on to return true with it.
                                logger.Info($"GetSenntAccountName :: Warning. Skipping EX SMTP conversion for '{origEmailAddress}', EX mode: '{eExMode}' (live?: '{isLiveEx}').");
                            }
                        }
                    }
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // Any exception, including ones from the regex or the resolver, is logged and
                // reported as false with the out values as they were at that moment.
                logger.Info(e);
                return false;
            }
        }

        /// <summary>
        /// Reads a string property from any COM object that answers the IMAPIProp query. Returns ""
        /// for a null object, a failed MAPIInitialize or a failed query; exceptions from reading
        /// the value are rethrown after logging.
        /// </summary>
        public static String GetMapiProp(object oMAPIObject, uint uiPropertyTag)
        {
            if (oMAPIObject == null)
            {
                return "";
            }
            string result = "";
            IntPtr intPtr = IntPtr.Zero;
            IntPtr IPM = IntPtr.Zero;
            IntPtr FolderIUnknown = IntPtr.Zero;

            try
            {
                // MAPIInitialize is called on each use of this overload; a non-zero result ends
                // the call with "" before any pointer is taken.
                if (0 != MAPI.MAPIInitialize(IntPtr.Zero))
                    return "";

                // GetIUnknownForObject adds a reference to the pointer it returns, which is why
                // the finally block releases IPM even on early returns.
                IPM = Marshal.GetIUnknownForObject(oMAPIObject);
                Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");

                // QueryInterface returns a second counted pointer in FolderIUnknown; both IPM and
                // this one are released separately below.
                if (0 != Marshal.QueryInterface(IPM, ref IID_IMAPIProp, out FolderIUnknown))
                    return "";

                try
                {

                    // The HRESULT is not checked; success is judged only by whether a value buffer
                    // came back.
                    MAPI.HrGetOneProp(FolderIUnknown, uiPropertyTag, out intPtr);
                    if (intPtr == IntPtr.Zero)
                        return "";

                    // The value's Value field is taken as the address of an ANSI string, so the
                    // tag passed in must be one whose value MAPI returns as an 8-bit string.
                    var mapi = (SPropValue)Marshal.PtrToStructure(intPtr, typeof(SPropValue));
                    result = Marshal.PtrToStringAnsi(new IntPtr(mapi.Value));
                }
                catch (Exception e)
                {
                    logger.Info(e,"GetMapiProp(MAPIOBJ)",$"Unhandled error for property 0x{uiPropertyTag:X}");
                    // Rethrows after logging; the outer finally still frees the buffer and
                    // releases both pointers before the exception leaves this method.
                    throw;
                }
            }
            finally
            {
                // The value buffer was allocated by MAPI, so it goes back through MAPIFreeBuffer,
                // not Marshal.FreeHGlobal.
                if (intPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(intPtr);

                if (FolderIUnknown != IntPtr.Zero)
                    Marshal.Release(FolderIUnknown);

                if (IPM != IntPtr.Zero)
                    Marshal.Release(IPM);
            }
            return result;
        }

        // Version for IOutlook 2007 & 2010:
        public static String GetMapiProp(Microsoft.Office.Interop.Outlook._MailItem oItem, uint iProperty)
        {
            // Unlike the object overload this one does not call MAPIInitialize, checks the
            // HRESULTs it gets, and swallows every exception, so callers only ever see a string,
            // possibly empty.
            Object o = null;

            string result = string.Empty;
            IntPtr intPtr = IntPtr.Zero;
            IntPtr iFolder = IntPtr.Zero;
            IntPtr iPM = IntPtr.Zero;


            try
            {

                // The RCW from MAPIOBJECT is released with ReleaseComObject in the finally, in
                // addition to the two raw pointers derived from it.
                o = oItem.MAPIOBJECT;
                if (o == null)
                {
                    logger.Info("GetMapiProp :: Cannot retrieve MAPIOBJECT");
                    return "";
                }

                iPM = Marshal.GetIUnknownForObject(o);
                Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                // Both a non-zero HRESULT and a zero pointer count as failure, and the HRESULT is
                // written to the log in hex.
                int rc = (Marshal.QueryInterface(iPM, ref IID_IMAPIProp, out iFolder));

                if (rc != 0 || iFolder == IntPtr.Zero)
                {
                    logger.Info($"GetMapiProp :: Cannot retrieve IUnknown for MAPIOBJECT; result: 0x{rc:X}");
                    return string.Empty;
                }

                // MAPIOBJECT obtained. Now MAPIOBJECT.QueryInterface( IPA ) 

                try
                {
                    // A non-zero HRESULT is rejected even if a buffer was returned; the finally
                    // frees that buffer whenever intPtr is set.
                    var result1 = MAPI.HrGetOneProp(iFolder, iProperty, out intPtr);
                    if (result1 != 0 || intPtr == IntPtr.Zero)
                    {
                        logger.Info($"GetMapiProp :: Cannot obtain propValue for id: 0x{iProperty:X}; result: 0x{result1:X}");
                        return string.Empty;
                    }
                    var magicRead = (SPropValue)Marshal.PtrToStructure(intPtr, typeof(SPropValue));
                    if (intPtr == IntPtr.Zero)
                    {
                        logger.Info("GetMapiProp :: Cannot obtain magic property value");
                        return String.Empty;
                    }

                    result = Marshal.PtrToStringAnsi(new IntPtr(magicRead.Value));
                }
                catch (Exception hge)
                {
                    // Swallowed here, so result keeps its empty value and is returned by the
                    // statement after this block.
                    logger.Info(hge, "GetMapiProp", $"Unhandled error accessing HrGetOneProp for property 0x{iProperty:X}");
                }

                return result;
            }
            catch (Exception e)
            {
                logger.Info(e, "GetMapiProp", $"Unhandled error for property 0x{iProperty:X}");
                return "";
            }
            finally
            {
                // Release order is value buffer, queried interface, IUnknown, then the RCW; every
                // step is guarded so a partial setup is still cleaned up.
                if (intPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(intPtr);

                if (iFolder != IntPtr.Zero)
                    Marshal.Release(iFolder);

                if (iPM != IntPtr.Zero)
                    Marshal.Release(iPM);

                if (o != null)
                    Marshal.ReleaseComObject(o);
            }
        }

        /// <summary>
        /// Writes one string property by tag on the item's IMAPIProp and returns true only when
        /// SetProps returns 0. It does not call SaveChanges, unlike AddNamedProperty.
        /// </summary>
        public static bool SetMapiProp(Microsoft.Office.Interop.Outlook._MailItem oItem, uint iProperty, string sValue)
        {
            IntPtr MagicPtr = IntPtr.Zero, MagicPtr2 = IntPtr.Zero;
            IMAPIProp msg = null;

            IntPtr ptrPtr = IntPtr.Zero, iPtr = IntPtr.Zero, propsPtr = IntPtr.Zero;
            IntPtr iReferenceArrayPtr = IntPtr.Zero;

            IntPtr MapiId_Ptr = IntPtr.Zero;

            Boolean bReturnValue = false;

            try
            {
                // The as-cast yields null when MAPIOBJECT doesn't implement IMAPIProp, and the
                // method then returns false without touching unmanaged memory.
                msg = oItem.MAPIOBJECT as IMAPIProp;
                SPropValue mapiIDValue = new SPropValue();

                if (msg == null)
                {
                    return false;
                }

                // Builds a single SPropValue in unmanaged memory: the caller's tag, zero padding,
                // and Value holding the address of an ANSI copy of sValue.
                propsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SPropValue)));
                mapiIDValue.ulPropTag = iProperty;
                mapiIDValue.dwAlignPad = 0;
                // StringToHGlobalAnsi makes a separate unmanaged copy, freed with FreeHGlobal in
                // the finally after SetProps has used it.
                ptrPtr = Marshal.StringToHGlobalAnsi(sValue);
                mapiIDValue.Value = ptrPtr.ToInt64();
                Marshal.StructureToPtr(mapiIDValue, propsPtr, false);

                // The count of 1 matches the single structure at propsPtr; iPtr receives the
                // problem array from SetProps.
                int hResult = msg.SetProps(1, propsPtr, out iPtr);
                if (hResult == 0)
                {
                    bReturnValue = true;
                }
            }
            catch (System.Exception e)
            {
                // Only the message is logged, and the method returns false because bReturnValue is
                // still unset.
                logger.Info("SetMapiProp: " + e.Message);
            }
            finally
            {
                // The ANSI string is freed before DestroyStructure runs on the SPropValue block;
                // the other guarded pointers here stay zero in this method.
                if (msg != null) Marshal.ReleaseComObject(msg);
                if (ptrPtr != IntPtr.Zero) Marshal.FreeHGlobal(ptrPtr);
                if (propsPtr != IntPtr.Zero) Marshal.DestroyStructure(propsPtr, typeof(SPropValue));
                if (iReferenceArrayPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(iReferenceArrayPtr);
                if (MagicPtr != IntPtr.Zero) Marshal.DestroyStructure(MagicPtr, typeof(Guid));
                if (MagicPtr2 != IntPtr.Zero) Marshal.FreeHGlobal(MagicPtr2);
                if (MapiId_Ptr != IntPtr.Zero) Marshal.DestroyStructure(MapiId_Ptr, typeof(MAPINAMEID));
            }

            return bReturnValue;
        }

        /// <summary>
        /// Writes a string named property in the PROPERTY_GUID set and saves the item. True only if
        /// both the write and the save succeed.
        /// </summary>
        public static bool AddNamedProperty(Microsoft.Office.Interop.Outlook._MailItem oItem, String sPropertyName, String sValue)
        {
            IntPtr iMagicPtr = IntPtr.Zero, iMagicPtr2 = IntPtr.Zero;
            IMAPIProp msg = null;
            IntPtr iMapiIdPtr = IntPtr.Zero, iReferenceArrayPtr = IntPtr.Zero;
            IntPtr iPropsPtr = IntPtr.Zero, iValuePtr = IntPtr.Zero;
            IntPtr iNamedPropsPtr = IntPtr.Zero;

            Boolean bReturnValue = false;

            try
            {
                msg = oItem.MAPIOBJECT as IMAPIProp;
                if (msg == null)
                {
                    return false;
                }

                // Names the property by string (MNID_STRING) in the PROPERTY_GUID set so the same
                // name maps to the same tag on later reads.
                MAPINAMEID nameid = new MAPINAMEID();
                iNamedPropsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPINAMEID)));

                // The PROPERTY_GUID set, the one GetNamedProperty reads.
                Guid magic = new Guid(PROPERTY_GUID);
                // The GUID and the UTF-16 name are copied into unmanaged memory because MAPINAMEID
                // carries only pointers to them.
                iMagicPtr = Marshal.AllocHGlobal(Marshal.SizeOf(magic));

                Marshal.StructureToPtr(magic, iMagicPtr, false);

                nameid.lpguid = iMagicPtr;
                nameid.ulKind = MAPI.MNID_STRING;
                iMagicPtr2 = Marshal.StringToHGlobalUni(sPropertyName);
                nameid.lpwstrName = iMagicPtr2;
                Marshal.StructureToPtr(nameid, iNamedPropsPtr, false);

                // MAPI_CREATE asks the store to register the name if it has no id yet, so a first
                // write creates the mapping.
                int hResult = msg.GetIDsFromNames(1, ref iNamedPropsPtr, MAPI.MAPI_CREATE, out iMapiIdPtr);
                if (hResult != 0)
                {
                    return false;
                }
                // The returned block starts with a 32-bit count; anything other than exactly one
                // tag is treated as failure and returns false.
                int iCount = Marshal.ReadInt32(iMapiIdPtr);

                if (iCount != 1) // Support max 1 tag at a time
                {
                    return false;
                }

                // The tag array has a 4-byte count followed by 4-byte tags, so the first tag sits
                // at +4 in both 32- and 64-bit processes.
                uint uiTag = (uint)Marshal.ReadInt32(new IntPtr(iMapiIdPtr.ToInt64() + 4));
                // OR-ing sets the type bits to the 8-bit string type only when they come back
                // clear; SetXHeader and SetHeader mask with 0xFFFF0000 first instead.
                uiTag |= ((uint)MAPIENUMS.MAPIPROPTYPE.PT_STRING8);

                iPropsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SPropValue)));
                SPropValue MapiId = new SPropValue();
                MapiId.ulPropTag = uiTag;
                MapiId.dwAlignPad = 0;
                iValuePtr = Marshal.StringToHGlobalAnsi(sValue);
                // Value holds the address of an ANSI copy of sValue, matching the string type just
                // put into the tag.
                MapiId.Value = iValuePtr.ToInt64();
                Marshal.StructureToPtr(MapiId, iPropsPtr, false);

                // SetProps writes to the open message only; SaveChanges below persists it, and its
                // failure also makes the method return false.
                hResult = msg.SetProps(1, iPropsPtr, out iReferenceArrayPtr);

                if (hResult == 0)
                {
                    // The keep-open flag leaves the message usable for further reads and writes
                    // after the save.
                    hResult = msg.SaveChanges((uint)MAPIENUMS.MAPI_SAVE_CHANGES.KEEP_OPEN_READWRITE);
                    if (hResult == 0)
                    {
                        bReturnValue = true;
                    }
                }
            }
            catch (System.Exception e)
            {
                logger.Info(e, "AddNamedProperty");
            }
            finally
            {
                // The tag array came from GetIDsFromNames and is freed with MAPIFreeBuffer; the
                // blocks this method allocated itself go through FreeHGlobal or DestroyStructure.
                if (msg != null) Marshal.ReleaseComObject(msg);
                if (iValuePtr != IntPtr.Zero) Marshal.FreeHGlobal(iValuePtr);
                if (iPropsPtr != IntPtr.Zero) Marshal.DestroyStructure(iPropsPtr, typeof(SPropValue));
                if (iMapiIdPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(iMapiIdPtr);
                if (iMagicPtr != IntPtr.Zero) Marshal.DestroyStructure(iMagicPtr, typeof(Guid));
                if (iMagicPtr2 != IntPtr.Zero) Marshal.FreeHGlobal(iMagicPtr2);
                if (iNamedPropsPtr != IntPtr.Zero) Marshal.DestroyStructure(iNamedPropsPtr, typeof(MAPINAMEID));
            }

            return bReturnValue;
        }

        /// <summary>
        /// Reads a string named property from the PROPERTY_GUID set, the counterpart of
        /// AddNamedProperty. Returns an empty string when the item has no IMAPIProp, the name can't
        /// be mapped, the read fails or any exception is thrown.
        /// </summary>
        public static string GetNamedProperty(Microsoft.Office.Interop.Outlook._MailItem oItem, String sPropertyName)
        {
            IMAPIProp msg = null;
            IntPtr iMagicPtr = IntPtr.Zero, iMagicPtr2 = IntPtr.Zero;
            IntPtr iReferenceArrayPtr = IntPtr.Zero, iValuePtr = IntPtr.Zero, iTagsPtr = IntPtr.Zero, ptrPtr = IntPtr.Zero;
            IntPtr MapiId_Ptr = IntPtr.Zero;
            string sReturnValue = string.Empty;
            IntPtr iPmap = IntPtr.Zero, iNamedPropsPtr = IntPtr.Zero;
            object vNamedProps = null;

            try
            {
                msg = oItem.MAPIOBJECT as IMAPIProp;
                if (msg == null)
                {
                    return string.Empty;
                }

                MAPINAMEID nameid = new MAPINAMEID();

                Guid magic = new Guid(PROPERTY_GUID);

                MapiId_Ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPINAMEID)));

                iMagicPtr = Marshal.AllocHGlobal(Marshal.SizeOf(magic));

                Marshal.StructureToPtr(magic, iMagicPtr, false);

                nameid.lpguid = iMagicPtr; // guid
                nameid.ulKind = MAPI.MNID_STRING;

                iMagicPtr2 = Marshal.StringToHGlobalUni(sPropertyName);
                nameid.lpwstrName = iMagicPtr2;

                Marshal.StructureToPtr(nameid, MapiId_Ptr, false);

                // Because MAPI_CREATE is passed, reading a name that was never written still
                // registers it on the store.
                int hResult = msg.GetIDsFromNames(1, ref MapiId_Ptr, MAPI.MAPI_CREATE, out iReferenceArrayPtr);
                if (hResult != 0)
                {
                    return string.Empty;
                }

                int iCount = Marshal.ReadInt32(iReferenceArrayPtr);

                // Support max 1 tag at a time
                if (iCount != 1)
                {
                    return string.Empty;
                }

                uint uiCount = 0;
                // The tag array from GetIDsFromNames is passed straight to GetProps, and
                // MAPI_UNICODE asks for string values as UTF-16.
                hResult = msg.GetProps(iReferenceArrayPtr, MAPI.MAPI_UNICODE, out uiCount, out iValuePtr);
                if (hResult != 0 || uiCount != 1)
                {
                    return string.Empty;
                }

                // The low 16 bits of the returned tag are compared with 0xA; in that case the tag
                // value goes to ThrowExceptionForHR and any resulting exception is caught and
                // logged below.
                if ((Marshal.ReadInt32(iValuePtr) & 0xFFFF) == 0xA)
                {
                    Marshal.ThrowExceptionForHR(Marshal.ReadInt32(iValuePtr));
                }
                else
                {
                    // Reads the value pointer stored 8 bytes into the returned structure and
                    // decodes it with PtrToStringAuto, which reads UTF-16 text on Windows,
                    // matching the MAPI_UNICODE request.
                    sReturnValue = Marshal.PtrToStringAuto(new IntPtr(Marshal.ReadInt32(new IntPtr((int)iValuePtr + 8))));
                }

                return sReturnValue;
            }
            catch (System.Exception e)
            {
                // After logging, control leaves the finally and reaches the final return of an
                // empty string.
                logger.Info("GetNamedProperty: " + e.Message);
            }
            finally
            {
                // Several pointers freed here are never assigned in this method and stay zero, so
                // their guarded branches don't run.
                if (msg != null)
                    Marshal.ReleaseComObject(msg);
                if (iMagicPtr != IntPtr.Zero)
                    Marshal.DestroyStructure(iMagicPtr, typeof(Guid));
                if (iMagicPtr2 != IntPtr.Zero)
                    Marshal.FreeHGlobal(iMagicPtr2);
                if (iTagsPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(iTagsPtr);
                if (iReferenceArrayPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(iReferenceArrayPtr);
                if (iNamedPropsPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(iNamedPropsPtr);
                if (iPmap != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(iPmap);
                if (iValuePtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(iValuePtr);
                if (MapiId_Ptr != IntPtr.Zero)
                    Marshal.DestroyStructure(MapiId_Ptr, typeof(MAPINAMEID));
                if (ptrPtr != IntPtr.Zero)
                    Marshal.Release(ptrPtr);
                if (vNamedProps != null)
                    Marshal.ReleaseComObject(vNamedProps);
            }

            return string.Empty;
        }

        /// <summary>
        /// Shared reader behind the three GetRealRecipient wrappers; sSource only labels the log
        /// lines so each wrapper's failures can be told apart.
        /// </summary>
        private static string GetMagikRecipientProperty(uint ulPropTag, Microsoft.Office.Interop.Outlook._MailItem oItem, string sSource)
        {
            Object o = null;

            string result = string.Empty;

            IntPtr iFolder = IntPtr.Zero;
            IntPtr iPM = IntPtr.Zero;
            IntPtr intPtr = IntPtr.Zero;

            try
            {
                o = oItem.MAPIOBJECT;
                if (o == null)
                {
                    return "";
                }

                iPM = Marshal.GetIUnknownForObject(o);
                Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                // The HRESULT is ignored; a zero iFolder is the only failure signal checked.
                Marshal.QueryInterface(iPM, ref IID_IMAPIProp, out iFolder);

                if (iFolder == IntPtr.Zero)
                {
                    return string.Empty;
                }

                try
                {
                    // HrGetOneProp failures show up as a zero intPtr and are logged with the tag
                    // in hex.
                    MAPI.HrGetOneProp(iFolder, ulPropTag, out intPtr);

                    if (intPtr == IntPtr.Zero)
                    {
                        logger.Info($"MapiHelper.{sSource} :: Cannot obtain magic property {ulPropTag:X}");
                        return string.Empty;
                    }

                    var mapi = (SPropValue)Marshal.PtrToStructure(intPtr, typeof(SPropValue));
                    // Any exception from reading the value is logged and result stays empty; the
                    // outer catch covers failures before that point.
                    result = Marshal.PtrToStringAnsi(new IntPtr(mapi.Value));
                }
                catch (Exception e)
                {
                    logger.Info($"MapiHelper.{sSource} :: MAPI.HrGetOneProp for {ulPropTag:X}: {e.Message}");
                }

                return result;
            }
            catch (Exception e)
            {
                logger.Info($"MapiHelper.{sSource} :: {e.Message}");
                return "";
            }
            finally
            {
                if (intPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(intPtr);

                if (iFolder != IntPtr.Zero)
                    Marshal.Release(iFolder);

                if (iPM != IntPtr.Zero)
                    Marshal.Release(iPM);

                if (o != null)
                    Marshal.ReleaseComObject(o);
            }
        }

        /// <summary>
        /// Reads the received-by address property through the shared reader and returns "" on any
        /// failure.
        /// </summary>
        public static string GetRealRecipientEmailAddress(Microsoft.Office.Interop.Outlook._MailItem oItem)
        {
            return GetMagikRecipientProperty(MAPI.PR_RECEIVED_BY_EMAIL_ADDRESS, oItem, "GetRealRecipientEmailAddress");
        }

        /// <summary>
        /// Same path as the address reader, with the received-by name tag.
        /// </summary>
        public static string GetRealRecipientName(Microsoft.Office.Interop.Outlook._MailItem oItem)
        {
            return GetMagikRecipientProperty(MAPI.PR_RECEIVED_BY_NAME, oItem, "GetRealRecipientName");
        }

        /// <summary>
        /// Same path, reading the account property of the item.
        /// </summary>
        public static string GetRealRecipientAccountName(Microsoft.Office.Interop.Outlook._MailItem oItem)
        {
            return GetMagikRecipientProperty(MAPI.PR_ACCOUNT, oItem, "GetRealRecipientAccountName");
        }


        /// <summary>
        /// Marked obsolete with error set, so any call to it fails to compile; the sender readers
        /// below are the ones to use.
        /// </summary>
        [Obsolete("Do not use this method. Prefer GetSender* variations", true)]
        public static string GetFromEmailAddress(Microsoft.Office.Interop.Outlook._MailItem oMailItem)
        {
            string value = string.Empty;
            string result = string.Empty;
            IntPtr iFolder = IntPtr.Zero;
            IntPtr IPM = IntPtr.Zero;
            IntPtr intPtr = IntPtr.Zero;
            Object oMAPIFolder = null;

            try
            {
                oMAPIFolder = oMailItem.MAPIOBJECT;
                if (oMAPIFolder == null)
                {
                    return "";
                }
                IPM = Marshal.GetIUnknownForObject(oMAPIFolder);
                Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                Marshal.QueryInterface(IPM, ref IID_IMAPIProp, out iFolder);


                if (iFolder == IntPtr.Zero)
                {
                    return "";
                }

                intPtr = IntPtr.Zero;
                try
                {
                    MAPI.HrGetOneProp(iFolder, MAPI.PR_NEWMESSAGE_SENDER_EMAIL_ADDRESS, out intPtr);
                    if (intPtr == IntPtr.Zero)
                    {
                        logger.Info("GetFromEmailAddress :: Cannot obtain magic property PR_NEWMESSAGE_SENDER_EMAIL_ADDRESS");
                        return string.Empty;
                    }

                    var magicRead1 = (SPropValue)Marshal.PtrToStructure(intPtr, typeof(SPropValue));
                    value = Marshal.PtrToStringAnsi(new IntPtr(magicRead1.Value));
                }
                catch (Exception ex)
                {
                    logger.Info($"MAPI.HrGetOneProp for MAPI.PR_NEWMESSAGE_SENDER_EMAIL_ADDRESS: {ex.Message}");
                }

                if (value != string.Empty)
                {
                    // Keeps only the text after the first \x01, so "acct\x01user@host" becomes
                    // "user@host"; with no separator the whole value is returned.
                    int num = value.IndexOf('\x0001');
                    if (num > -1)
                        value = value.Remove(0, num + 1);
                    return value;
                }
            }
            catch (Exception e)
            {
                logger.Info($"GetFromEmailAddress: {e.Message}");
                return "";
            }
            finally
            {
                if (intPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(intPtr);

                if (IPM != IntPtr.Zero)
                    Marshal.Release(IPM);

                if (iFolder != IntPtr.Zero)
                    Marshal.Release(iFolder);

                Marshal.ReleaseComObject(oMAPIFolder);
            }
            return result;
        }

        [Obsolete("Do not use this method. Prefer GetSender* variations", true)]
        public static string GetFromEmailAddress2(Microsoft.Office.Interop.Outlook._MailItem oMailItem)
        {
            string value = string.Empty;
            string result = string.Empty;
            IntPtr iFolder = IntPtr.Zero, iPM = IntPtr.Zero, intPtr = IntPtr.Zero;
            Object oMAPIFolder = null;

            try
            {
                oMAPIFolder = oMailItem.MAPIOBJECT;
                if (oMAPIFolder == null)
                {
                    return "";
                }

                iPM = Marshal.GetIUnknownForObject(oMAPIFolder);
                // Queries a different interface id from the other readers in this class before
                // reading the SMTP address property.
                Guid IID_IMAPIProp = new Guid("00020329-0000-0000-C000-000000000046");
                Marshal.QueryInterface(iPM, ref IID_IMAPIProp, out iFolder);

                if (iFolder == IntPtr.Zero)
                {
                    return "";
                }

                intPtr = IntPtr.Zero;
                try
                {
                    MAPI.HrGetOneProp(iFolder, MAPI.PR_SMTP_ADDRESS, out intPtr);
                    if (intPtr == IntPtr.Zero)
                    {
                        logger.Info("GetFromEmailAddress2 :: Cannot obtain magic property PR_SMTP_ADDRESS");
                        return string.Empty;
                    }

                    var magicRead1 = (SPropValue)Marshal.PtrToStructure(intPtr, typeof(SPropValue));
                    value = Marshal.PtrToStringAnsi(new IntPtr(magicRead1.Value));
                }
                catch (Exception ex)
                {
                    logger.Info($"MAPI.HrGetOneProp for MAPI.PR_SMTP_ADDRESS: {ex.Message}");
                }

                if (value != string.Empty)
                {
                    // Strips up to and including the first \x01, as GetFromEmailAddress does, but
                    // logs the result and returns it even when empty.
                    int num = value.IndexOf('\x0001');
                    if (num > -1)
                        value = value.Remove(0, num + 1);
                }
            }
            catch (Exception e)
            {
                logger.Info($"GetFromEmailAddress2: {e.Message}");
                return "";
            }
            finally
            {
                if (intPtr != IntPtr.Zero)
                    MAPI.MAPIFreeBuffer(intPtr);

                if (iFolder != IntPtr.Zero)
                    Marshal.Release(iFolder);

                if (iPM != IntPtr.Zero)
                    Marshal.Release(iPM);

                Marshal.ReleaseComObject(oMAPIFolder);
            }
            if (value.Length > 0)
                logger.Info($"GetFromEmailAddress2: {value}");
            return value;
        }

        /// <summary>
        /// Returns the sender address by first reading the address type: "SMTP" leads to the sender
        /// email address property, "EX" to the sender name property, and any other type or a
        /// missing MAPIOBJECT gives an empty string.
        /// </summary>
        public static string GetSenderEmailAddress(Microsoft.Office.Interop.Outlook._MailItem oMailItem)
        {
            Object mapiObject = null;

            mapiObject = oMailItem.MAPIOBJECT;
            if (mapiObject != null)
            {
                string senderAddresTypeValue = string.Empty;
                string senderValue = string.Empty; 
                IntPtr iFolder = IntPtr.Zero, iPM = IntPtr.Zero;

                try
                {
                    iPM = Marshal.GetIUnknownForObject(mapiObject);
                    Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                    Marshal.QueryInterface(iPM, ref IID_IMAPIProp, out iFolder);

                    if (iFolder != IntPtr.Zero)
                    {
                        IntPtr magicPtr = IntPtr.Zero;

                        try
                        {
                            // magicPtr is reused for the second read, so the first buffer is freed
                            // right after this block instead of in the finally.
                            MAPI.HrGetOneProp(iFolder, MAPI.PR_SENDER_ADDRTYPE, out magicPtr);
                            if (magicPtr == IntPtr.Zero)
                            {
                                logger.Info("GetSenderEmailAddress :: Cannot obtain magic property PR_SENDER_ADDRTYPE");
                                return string.Empty;
                            }

                            var magicRead1 = (SPropValue)Marshal.PtrToStructure(magicPtr, typeof(SPropValue));
                            senderAddresTypeValue = Marshal.PtrToStringAnsi(new IntPtr(magicRead1.Value));
                        }
                        catch (Exception ex)
                        {
                            logger.Info($"MAPI.HrGetOneProp for MAPI.PR_SENDER_ADDRTYPE: {ex.Message}");
                        }

                        if (magicPtr != IntPtr.Zero)
                            MAPI.MAPIFreeBuffer(magicPtr);

                        // The comparison is exact and case-sensitive, so a type such as "smtp" in
                        // lower case falls through and the method returns an empty string.
                        if (senderAddresTypeValue == "SMTP")
                        {
                            magicPtr = IntPtr.Zero;

                            try
                            {
                                MAPI.HrGetOneProp(iFolder, MAPI.PR_SENDER_EMAIL_ADDRESS, out magicPtr);
                                if (magicPtr == IntPtr.Zero)
                                {
                                    logger.Info("GetSenderEmailAddress :: Cannot obtain magic property PR_SENDER_EMAIL_ADDRESS");
                                    return string.Empty;
                                }

                                var magicRead2 = (SPropValue)Marshal.PtrToStructure(magicPtr, typeof(SPropValue));
                                senderValue = Marshal.PtrToStringAnsi(new IntPtr(magicRead2.Value));
                            }
                            catch (Exception ex)
                            {
                                logger.Info($"MAPI.HrGetOneProp for MAPI.PR_SENDER_EMAIL_ADDRESS: {ex.Message}");
                            }

                            if (magicPtr != IntPtr.Zero)
                                MAPI.MAPIFreeBuffer(magicPtr);
                        }
                        else if (senderAddresTypeValue == "EX")
                        {
                            magicPtr = IntPtr.Zero;

                            try
                            {
                                // For "EX" senders the value returned is the sender name property,
                                // not an address string.
                                MAPI.HrGetOneProp(iFolder, MAPI.PR_SENDER_NAME, out magicPtr);
                                if (magicPtr == IntPtr.Zero)
                                {
                                    logger.Info("GetSenderEmailAddress :: Cannot obtain magic property PR_SENDER_NAME");
                                    return string.Empty;
                                }

                                var magicRead2 = (SPropValue)Marshal.PtrToStructure(magicPtr, typeof(SPropValue));
                                magicRead2.Value &= 0xFFFFFFFF;

                                     senderValue = Marshal.PtrToStringAnsi(new IntPtr(magicRead2.Value));
                            }
                            catch (Exception ex)
                            {
                                logger.Info($"MAPI.HrGetOneProp for MAPI.PR_SENDER_NAME: {ex.Message}");
                            }

                            if (magicPtr != IntPtr.Zero)
                                MAPI.MAPIFreeBuffer(magicPtr);
                        }
                        // Returns whatever was read; a failed read inside the try blocks above
                        // leaves senderValue empty.
                        return senderValue;
                    }
                }
                finally
                {
                    // iPM is released without a zero check; it is assigned before the first
                    // statement that can fail inside this try.
                    Marshal.Release(iPM);

                    if (iFolder != IntPtr.Zero)
                        Marshal.Release(iFolder);

                    Marshal.ReleaseComObject(mapiObject);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads only the sender name, using the raw tag 0x0C1A001E that its log messages call
        /// PR_SENDER_NAME, and returns "" on any failure.
        /// </summary>
        public static string GetSenderEmailName(Microsoft.Office.Interop.Outlook._MailItem oMailItem)
        {
            Object mapiObject = null;

            mapiObject = oMailItem.MAPIOBJECT;
            if (mapiObject != null)
            {
                string senderValue = string.Empty;
                IntPtr iFolder = IntPtr.Zero, iPM = IntPtr.Zero;

                try
                {
                    iPM = Marshal.GetIUnknownForObject(mapiObject);
                    Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                    Marshal.QueryInterface(iPM, ref IID_IMAPIProp, out iFolder);

                    if (iFolder != IntPtr.Zero)
                    {
                        IntPtr magicPtr = IntPtr.Zero;

                        try
                        {
                            MAPI.HrGetOneProp(iFolder, 0x0C1A001E, out magicPtr);
                            if (magicPtr == IntPtr.Zero)
                            {
                                logger.Info("GetSenderEmailName :: Cannot obtain magic property PR_SENDER_NAME");
                                return string.Empty;
                            }

                            var magicRead2 = (SPropValue)Marshal.PtrToStructure(magicPtr, typeof(SPropValue));
                            // The pointer value is masked to its low 32 bits before being decoded
                            // as an ANSI string, the same step the EX branch of
                            // GetSenderEmailAddress takes.
                            magicRead2.Value &= 0xFFFFFFFF;

                            senderValue = Marshal.PtrToStringAnsi(new IntPtr(magicRead2.Value));
                        }
                        catch (Exception ex)
                        {
                            logger.Info($"MAPI.HrGetOneProp for MAPI.PR_SENDER_NAME: {ex.Message}");
                        }

                        if (magicPtr != IntPtr.Zero)
                            MAPI.MAPIFreeBuffer(magicPtr);

                        return senderValue;
                    }
                }
                finally
                {
                    Marshal.Release(iPM);

                    if (iFolder != IntPtr.Zero)
                        Marshal.Release(iFolder);

                    Marshal.ReleaseComObject(mapiObject);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the sender address type string, read with the raw tag 0x0C1E001E, which the log
        /// messages call PR_SENDER_ADDRTYPE.
        /// </summary>
        public static string GetSenderEmailAddressType(Microsoft.Office.Interop.Outlook._MailItem oMailItem)
        {
            Object mapiObject = null;

            mapiObject = oMailItem.MAPIOBJECT;
            if (mapiObject != null)
            {
                string senderAddresTypeValue = string.Empty;
                IntPtr iFolder = IntPtr.Zero, iPM = IntPtr.Zero;

                try
                {
                    iPM = Marshal.GetIUnknownForObject(mapiObject);
                    Guid IID_IMAPIProp = new Guid("00020303-0000-0000-C000-000000000046");
                    Marshal.QueryInterface(iPM, ref IID_IMAPIProp, out iFolder);

                    if (iFolder != IntPtr.Zero)
                    {
                        IntPtr magicPtr = IntPtr.Zero;

                        try
                        {
                            MAPI.HrGetOneProp(iFolder, 0x0C1E001E, out magicPtr);
                            if (magicPtr == IntPtr.Zero)
                            {
                                logger.Info("GetSenderEmailAddressType :: Cannot obtain magic property PR_SENDER_ADDRTYPE");
                                return string.Empty;
                            }

                            var magicRead1 = (SPropValue)Marshal.PtrToStructure(magicPtr, typeof(SPropValue));
                            senderAddresTypeValue = Marshal.PtrToStringAnsi(new IntPtr(magicRead1.Value));
                        }
                        catch (Exception ex)
                        {
                            logger.Info($"MAPI.HrGetOneProp for MAPI.PR_SENDER_ADDRTYPE: {ex.Message}");
                        }

                        return senderAddresTypeValue;
                    }
                }
                finally
                {
                    Marshal.Release(iPM);

                    if (iFolder != IntPtr.Zero)
                        Marshal.Release(iFolder);

                    Marshal.ReleaseComObject(mapiObject);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves a name or address to SMTP through a Redemption RDO session. Returns true only
        /// when the address book returns an entry whose SMTPAddress passes
        /// IsSingleEmailAddressValid; otherwise false.
        /// </summary>
        public static bool GetSmtpAddressRedemption(String address, out String smtpAddress)
        {
            smtpAddress = "";
            Microsoft.Office.Interop.Outlook.NameSpace session = null;

            try
            {
                logger.Info("Creating RdoSession (resolving address: {0})", address);
                var redemptionSession = RedemptionLoader.NewRdoSession();
                if (redemptionSession == null)
                {
                    logger.Info("RdoSession cannot be created.");
                    return false;
                }

                logger.Info("RdoSession.MAPIOBJECT check");
                // Handing Outlook's session MAPIOBJECT to the RDO session reuses the profile
                // Outlook already has; Logon runs only when Outlook gives no session.
                session = COMAddin.COlState.adxModule.outlookApp.Session;
                if (session != null)
                {
                    redemptionSession.MAPIOBJECT = session.MAPIOBJECT;
                }
                else
                {
                    logger.Info("** RdoSession.Logon");
                    redemptionSession.Logon();
                }

                if (redemptionSession.LoggedOn)
                {
                    logger.Info("RdoSession.AddrBook.ResolveName");
                    // A null entry from ResolveName means no match and returns false with
                    // smtpAddress still empty.
                    var entry = redemptionSession.AddressBook.ResolveName(address);
                    if (entry == null)
                    {
                        logger.Info("RdoSession.AddrBook.ResolveName returned empty reference");
                        return false;
                    }

                    smtpAddress = entry.SMTPAddress;
                    logger.Info("Found SMTP email address '{0}'", smtpAddress);

                    // When validation fails, smtpAddress keeps the rejected value even though
                    // false is returned, so callers should check the result before using it.
                    if (!COMAddin.OL.Legacy.CUtils.IsSingleEmailAddressValid(smtpAddress))
                    {
                        logger.Info("entry.SMTPAddress returned invalid SMTP email address");
                        return false;
                    }
                    return true;
                }
                else
                {
                    logger.Info("RdoSession.Logon failed");
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                // Only the Outlook NameSpace RCW is released here; the RDO session object is left
                // for the garbage collector.
                if (session != null) Marshal.ReleaseComObject(session);
            }

            return false;
        }

        /// <summary>
        /// Major Outlook version set from outside this class; 12 or more enables the
        /// GetExchangeUser path in the two methods below.
        /// </summary>
        public static int majorOlVersion { get; set; }

        /// <summary>
        /// With majorOlVersion at 12 or above, the object model path runs first and MAPI is tried
        /// only when it yields an empty string; below 12, for example 11, only the MAPI property is
        /// read.
        /// </summary>
        public static string GetSMTPAddressExchangeOffline(AddressEntry entry)
        { 
            if (entry == null)
            {
                return string.Empty;
            }

            string result = null;

            if (majorOlVersion >= 12)
            {
                logger.Info("Trying OOM");
                result = GetSMTPAddressViaOutlookObjectModel2007(entry);
            }

            if (string.IsNullOrEmpty(result))
            {
                logger.Info("Trying MAPI");
                result = GetSMTPAddressViaMapiProp(entry);

            }

            return result;
        }

        /// <summary>
        /// mapiObject is typed object, so this binds to the GetMapiProp overload that calls
        /// MAPIInitialize and rethrows read errors; those exceptions are caught here and turned
        /// into an empty string.
        /// </summary>
        public static string GetSMTPAddressViaMapiProp(AddressEntry entry)
        {
            Object mapiObject = null;
            try
            {
                logger.Info("Getting MAPIOBJECT");
                mapiObject = entry.MAPIOBJECT;

                logger.Info("Calling GetMapiProp(PR_SMTP_ADDRESS)");
                return GetMapiProp(mapiObject, MAPI.PR_SMTP_ADDRESS);
            }
            catch (Exception e)
            {
                logger.Error(e);
                return string.Empty;
            }
            finally
            {
                if (mapiObject != null)
                {
                    // Releases the RCW taken from entry.MAPIOBJECT, while GetMapiProp released
                    // only the raw pointers it derived from it.
                    Marshal.ReleaseComObject(mapiObject);
                }
            }
        }

        /// <summary>
        /// Reads PrimarySmtpAddress from the entry's Exchange user through late-bound calls.
        /// Returns an empty string when the version check fails, the entry is null, no Exchange
        /// user is returned, or any call throws.
        /// </summary>
        public static string GetSMTPAddressViaOutlookObjectModel2007(AddressEntry entry)
        {
            using (var container = new CComContainer())
            {
                try
                {
                    if (majorOlVersion >= 12 && entry != null)
                    {
                        logger.Info("Calling GetExchangeUser");
                        // InvokeMember calls GetExchangeUser by name at run time, so this compiles
                        // against interop assemblies that don't declare it.
                        object exUser = entry.GetType().InvokeMember("GetExchangeUser", BindingFlags.InvokeMethod, null, entry, new object[] { });
                        // The Exchange user object is added to the container before the null
                        // check; the container's Dispose runs when the using block ends, whichever
                        // path is taken.
                        container.Add(exUser);
                        if (exUser != null)
                        {
                            logger.Info("Getting PrimarySMTPAddress");
                            // A null property value makes ToString throw, which the catch below
                            // logs before the method returns an empty string.
                            string prop = exUser.GetType().InvokeMember("PrimarySmtpAddress", BindingFlags.GetProperty, null, exUser, new object[] { }).ToString();
                            logger.Info("Value: {0}", prop);
                            return prop;
                        }
                    }
                    else
                    {
                        logger.Info("OL2003 or entry is null");
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }

            return string.Empty;
        }

        #region overloads that also write to a contextual log (frmSMTPAddressDetection)

        /// <summary>
        /// Each overload in this region delegates to the plain version and, when flLog is not null,
        /// appends one line with the inputs and the result; the return value is unchanged.
        /// </summary>
        public static bool GetSmtpAddressRedemption(String address, out String smtpAddress, galvadex.Utils.ContextualLog flLog)
        {
            bool bResult = GetSmtpAddressRedemption(address, out smtpAddress);
            flLog?.Add("GetSmtpAddressRedemption('{0}'): {1} '{2}'", address, bResult, smtpAddress);
            return bResult;
        }

        public static string GetSMTPAddressViaMapiProp(AddressEntry entry, galvadex.Utils.ContextualLog flLog)
        {
            string sResult = GetSMTPAddressViaMapiProp(entry);
            flLog?.Add("GetSMTPAddressViaMapiProp: '{0}'", sResult);
            return sResult;
        }

        public static string GetSMTPAddressViaOutlookObjectModel2007(AddressEntry entry, galvadex.Utils.ContextualLog flLog)
        {
            string sResult = GetSMTPAddressViaOutlookObjectModel2007(entry);
            flLog?.Add("GetSMTPAddressViaOutlookObjectModel2007: '{0}'", sResult);
            return sResult;
        }

        /// <summary>
        /// Same as the two-argument overload with skipCache false, so a cached value is returned
        /// without a new lookup.
        /// </summary>
        public static String GetSMTPAddress(String sSource, galvadex.Utils.ContextualLog flLog)
        {
            return GetSMTPAddress(sSource, false, flLog);
        }

        public static String GetSMTPAddress(String address, bool skipCache, galvadex.Utils.ContextualLog flLog)
        {
            string sResult = GetSMTPAddress(address, skipCache);
            flLog?.Add("GetSMTPAddress('{0}', skipCache: {1}): '{2}'", address, skipCache, sResult);
            return sResult;
        }

        #endregion

        public static String GetSMTPAddress(String sSource)
        {
            return GetSMTPAddress(sSource, false);
        }

        /// <summary>
        /// Cache-first resolution: unless skipCache is set, a valid cached value is returned
        /// directly; otherwise ConvertToSMTPAddress runs and a non-empty result is stored with
        /// AddCachedSmtpAddress before being returned.
        /// </summary>
        public static String GetSMTPAddress(String address, bool skipCache)
        {
            // Null and empty inputs return "" before the cache or the resolver is touched.
            if (string.IsNullOrEmpty(address))
            {
                logger.Info("Source is empty. Nothing to find");
                return string.Empty;
            }

            logger.Info("Resolving address '{0}'. SkipCache: '{1}'", address, skipCache);

            string result;

            if (!skipCache)
            {
                // FindCachedSmtpAddress removes a cached entry that fails validation, so a bad
                // entry leads to a fresh resolution here.
                result = FindCachedSmtpAddress(address);
                if (!string.IsNullOrEmpty(result))
                {
                    logger.Info("Found in cache! Resolved address: '{0}'", result);
                    return result;
                }
            }

            // ConvertToSMTPAddress can return null when the resolver reports success without an
            // address; IsNullOrEmpty treats that like an unresolved address.
            result = ConvertToSMTPAddress(address);
            if (string.IsNullOrEmpty(result))
            {
                logger.Info("Address cannot be resolved.");
                return string.Empty;
            }

            logger.Info("Found new address '{0}'. Adding to cache.", result);
            // The return value of AddCachedSmtpAddress is ignored, so a result it refuses to
            // cache, for example one failing validation, is still returned to the caller.
            AddCachedSmtpAddress(address, result);
            return result;
        }

        /// <summary>
        /// Reads the sender's SMTP address through a Redemption SafeMailItem wrapping the item; any
        /// exception, such as a null Sender, is logged and an empty string is returned.
        /// </summary>
        public static String GetSenderSMTPAddressRedemption(Microsoft.Office.Interop.Outlook._MailItem e1mItem)
        {
            var result = string.Empty;

            try
            {
                SafeMailItem item = RedemptionLoader.NewSafeMailItem();
                item.Item = e1mItem;
                result = item.Sender.SMTPAddress;
            }
            catch (Exception e)
            {
                logger.Info(e);
            }

            return result;
        }

        /// <summary>
        /// Resolves through GetSmtpAddressRedemption and, on success, records that address as the
        /// only alias for the lowercased input, replacing any list stored earlier.
        /// </summary>
        private static String ConvertToSMTPAddressRedemption(String email)
        {
            string smtpAddress;
            if (GetSmtpAddressRedemption(email, out smtpAddress))
            {
                logger.Info("Found SMTP address '{0}' for email '{1}'", smtpAddress, email);

                // A one-element list; an existing entry is replaced, not merged, so earlier
                // aliases for the same key are lost.
                List<string> aliases = new List<string> { smtpAddress };

                string lowerEmail = email.ToLower();
                if (!addressbookAliases.ContainsKey(lowerEmail))
                {
                    logger.Info("Adding alias '{1}' for email '{0}'", lowerEmail, smtpAddress);
                    addressbookAliases.Add(lowerEmail, aliases);
                }
                else
                {
                    logger.Info("Updating aliases for email '{0}':\n    before: {1}\n    after: {2}",
                        lowerEmail, Serializer.Serialize(addressbookAliases[lowerEmail]), Serializer.Serialize(aliases));
                    addressbookAliases[lowerEmail] = aliases;
                }

                return smtpAddress;
            }

            logger.Info("Cannot find SMTP address for email '{0}'", email);
            return String.Empty;
        }

        /// <summary>
        /// Resolves through the AddressResolver built for the host's major version. Aliases replace
        /// any list stored for the lowercased email; the return value is the primary SMTP address,
        /// then the first alias, then null. An unresolved address gives an empty string.
        /// </summary>
        private static String ConvertToSMTPAddress(String email)
        {
            ResolvedAddress resolved = AddressResolver.CreateInstance(AddinModule.CurrentInstance.HostMajorVersion).Resolve(email);
            if (resolved.IsResolved)
            {
                string lowerEmail = email.ToLower();

                if (resolved.Aliases != null)
                {
                    // ToList copies the resolver's alias sequence so the stored list doesn't
                    // depend on the resolver's collection.
                    List<string> aliases = resolved.Aliases.ToList();

                    if (!addressbookAliases.ContainsKey(lowerEmail))
                    { 
                        logger.Info("Adding aliases for email '{0}':\n    new:", lowerEmail);
                        logger.Info(Serializer.Serialize(aliases)); 
                        addressbookAliases.Add(lowerEmail, aliases);
                    }
                    else
                    { 
                        logger.Info("Updating aliases for email '{0}':\n    before: {1}\n    after: {2}", 
                            lowerEmail, Serializer.Serialize(addressbookAliases[lowerEmail]), Serializer.Serialize(aliases));
                        addressbookAliases[lowerEmail] = aliases;
                    }
                }

                // PrimarySmtpAddress wins over the alias list; with an empty primary and aliases
                // ["a@x", "b@x"] the result is "a@x".
                if (!string.IsNullOrEmpty(resolved.PrimarySmtpAddress))
                {
                    return resolved.PrimarySmtpAddress;
                }
                else if (resolved.Aliases != null)
                {
                    return resolved.Aliases.FirstOrDefault();
                }

                // Resolved with neither a primary address nor aliases gives null, which callers
                // treat like the empty string returned for an unresolved address.
                return null;
            }

            return String.Empty;
        }

        /// <summary>
        /// Maps a lowercased source address to the aliases found for it. The dictionary is created
        /// on first read with a case-insensitive comparer, so "A@X" and "a@x" share one entry.
        /// </summary>
        public static Dictionary<string, List<string>> addressbookAliases
        {
            get
            {
                // The lock covers only creating and returning the instance; adds and replacements
                // made through the returned dictionary happen outside it.
                lock (typeof(MapiHelper))
                {
                    if (_addressbookAliases == null)
                    {
                        _addressbookAliases = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
                    }
                    return _addressbookAliases;
                }
            }
            private set
            {
                lock (typeof(MapiHelper))
                {
                    _addressbookAliases = value;
                }
            }
        }
        private static Dictionary<string, List<string>> _addressbookAliases;
        /// <summary>
        /// Replaces the whole alias dictionary with an empty case-insensitive one by writing the
        /// field directly.
        /// </summary>
        public static void ResetAddressbookAliasesList()
        {
            _addressbookAliases = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns "" when the dictionary has never been created, otherwise its serialized form,
        /// which ImportAddressbookAliasesList accepts.
        /// </summary>
        public static String ExportAddressbookAliasesList()
        {
            if (_addressbookAliases == null)
            {
                return String.Empty;
            }

            return Serializer.Serialize(_addressbookAliases);
        }


        /// <summary>
        /// Replaces the alias dictionary with the deserialized one. Empty input or a
        /// deserialization exception returns false and leaves the current dictionary in place,
        /// because the assignment happens only after Deserialize returns.
        /// </summary>
        public static bool ImportAddressbookAliasesList(String sSource)
        {
            if (string.IsNullOrEmpty(sSource))
            {
                return false;
            }

            try
            {
                _addressbookAliases = Serializer.Deserialize<Dictionary<string, List<string>>>(sSource);
            }
            catch (Exception e)
            {
                logger.Info(e);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Reading the property goes through the getter, which creates an empty dictionary if none
        /// exists, so a fresh state reports 0.
        /// </summary>
        public static Int32 addressBookAliasesCount
        {
            get
            {
                if (addressbookAliases != null)
                {
                    return addressbookAliases.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Re-resolves every address in the alias dictionary, bypassing the cache, and brings the
        /// SMTP cache entry for that address in line with the new result.
        /// </summary>
        public static void RefreshAddressbookAliases()
        {
            logger.Info("==== Updating EXCHANGE / IMAP email ALIASES =====");

            if (addressbookAliases == null || addressbookAliases.Count == 0)
            {
                return;
            }

            // Keys are copied first because GetSMTPAddress reaches ConvertToSMTPAddress, which
            // writes into this same dictionary; enumerating Keys directly would fail once it
            // changes.
            string[] keys = new string[addressbookAliases.Count];
            addressbookAliases.Keys.CopyTo(keys, 0);

            foreach (string sEmail in keys)
            {
                logger.Info(String.Format(" >>>> Updating ALIASES for address '{0}'", sEmail));

                // skipCache is true, so each key gets a new address book lookup; a successful
                // lookup already updates the cache through AddCachedSmtpAddress.
                var updateEmail = GetSMTPAddress(sEmail, true);
                if (cachedSmtpDictionary != null)
                {
                    if (cachedSmtpDictionary.ContainsKey(sEmail.ToLower()))
                    {
                        var oldEmail = cachedSmtpDictionary[sEmail.ToLower()];
                        // After a successful lookup the cached value already equals updateEmail,
                        // so this assignment mainly applies when the lookup returned "" or a value
                        // the cache refused, and it then stores that value.
                        if (oldEmail != null && oldEmail.ToLower() != updateEmail.ToLower())
                        { 
                            logger.Info(String.Format(" >>>> Updating SMTP cache for address '{0}', from '{1}' to '{2}'", 
                                sEmail, oldEmail, updateEmail));
                            cachedSmtpDictionary[sEmail.ToLower()] = updateEmail;
                        }
                    }
                }
            }
        }

    /// <summary>
    /// Maps a lowercased source address to its SMTP address, plus archived keys written by
    /// AddCachedSmtpAddress. Created lazily under the same lock as the alias dictionary, with a
    /// case-insensitive comparer.
    /// </summary>
    public static Dictionary<string, string> cachedSmtpDictionary
        {
            get
            {
                lock (typeof(MapiHelper))
                {
                    if (_asCachedSmtpDictionary == null)
                    {
                        _asCachedSmtpDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    }
                    return _asCachedSmtpDictionary;
                }
            }
            private set
            {
                lock (typeof(MapiHelper))
                {
                    _asCachedSmtpDictionary = value;
                }
            }
        }
        private static Dictionary<string, string> _asCachedSmtpDictionary;

        /// <summary>
        /// Goes through the getter, so it creates the cache if needed and returns 0 for a new one.
        /// </summary>
        public static Int32 cachedSmtpListCount
        {
            get
            {
                if (cachedSmtpDictionary != null)
                {
                    return cachedSmtpDictionary.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Replaces the cache with an empty case-insensitive dictionary by writing the field
        /// directly.
        /// </summary>
        public static void ResetCachedSmtpDictionary()
        {
            _asCachedSmtpDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns "" if the cache was never created; otherwise the serialized form that
        /// ImportCachedSmtpDictionary reads back.
        /// </summary>
        public static String ExportCachedSmtpDictionary()
        {
            if (_asCachedSmtpDictionary == null)
            {
                return String.Empty;
            }

            return Serializer.Serialize(_asCachedSmtpDictionary);
        }

        /// <summary>
        /// Replaces the cache with the deserialized dictionary and then cleans its values. Empty
        /// input returns false without changes; an exception returns false after logging.
        /// </summary>
        public static bool ImportCachedSmtpDictionary(String sSource)
        {
            if (string.IsNullOrEmpty(sSource))
            {
                return false;
            }

            try
            {
                _asCachedSmtpDictionary = Serializer.Deserialize<Dictionary<string, string>>(sSource);
                if (_asCachedSmtpDictionary != null && _asCachedSmtpDictionary.Count > 0)
                {
                    // Changes are gathered in a separate dictionary first because the cache can't
                    // be modified while it is being enumerated.
                    var toBeRemoved = new Dictionary<string, string>();
                    foreach (var pair in _asCachedSmtpDictionary)
                    {
                        var email = pair.Value;
                        // A value such as "SMTP:user@host" is queued as "user@host", the text
                        // after the five-character prefix, matched case-insensitively.
                        if (email.StartsWith("smtp:", StringComparison.InvariantCultureIgnoreCase))
                        {
                            logger.Info("ImportCachedSmtpDictionary :: Warning. Found wrong SMTP: format.  Original value for '{0}' was '{1}'", pair.Key, email);
                            toBeRemoved.Add(pair.Key, email.Substring(5));
                        }
                        else if (!COMAddin.OL.Legacy.CUtils.IsSingleEmailAddressValid(email))
                        {
                            logger.Info($"Found wrong SMTP: format.  Original value for '{pair.Key}' was '{email}'");
                            toBeRemoved.Add(pair.Key, email);
                        }
                    }

                    if (toBeRemoved.Count > 0)
                    {
                        foreach (var pairToBeRemoved in toBeRemoved)
                        {
                            // An entry queued with an empty value is removed; any other queued
                            // value is written back under its key.
                            if (string.IsNullOrEmpty(pairToBeRemoved.Value))
                            {
                                _asCachedSmtpDictionary.Remove(pairToBeRemoved.Key);
                            }
                            else
                            {
                                _asCachedSmtpDictionary[pairToBeRemoved.Key] = pairToBeRemoved.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Info(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores a validated SMTP address under the lowercased source key. Returns true when a key
        /// is added or its value changes; returns false for empty arguments, an invalid address, or
        /// a value equal to the one already stored.
        /// </summary>
        public static bool AddCachedSmtpAddress(string sExFmt, string sSmtpEmailAddr)
        {
            if (string.IsNullOrEmpty(sExFmt) || string.IsNullOrEmpty(sSmtpEmailAddr))
            {
                logger.Info("Warning. Either sExFmt ('{0}') or SmtpEmailAddr ('{1}') is empty", sExFmt, sSmtpEmailAddr);
                return false;
            }

            if (!COMAddin.OL.Legacy.CUtils.IsSingleEmailAddressValid(sSmtpEmailAddr))
            {
                logger.Info("Warning. Attempting to store key '{0}' with non-SMTP email address '{1}'", sExFmt, sSmtpEmailAddr);
                return false;
            }

            // Keys are lowercased even though the comparer ignores case, so stored keys stay
            // lowercase as they appear in exports.
            sExFmt = sExFmt.ToLower();
            if (!cachedSmtpDictionary.ContainsKey(sExFmt))
            {
                logger.Info("Storing key '{0}' with SMTP email address '{1}'", sExFmt, sSmtpEmailAddr);
                cachedSmtpDictionary.Add(sExFmt, sSmtpEmailAddr);
                return true;
            }

            var oldSmtpEmailAddr = cachedSmtpDictionary[sExFmt];
            // The comparison is ordinal and case-sensitive, so "User@X" replacing "user@x" counts
            // as a change and archives the old value.
            if (oldSmtpEmailAddr != sSmtpEmailAddr)
            {

                // The archive key appends the date as yyyyMMdd and the time as hhmmss on a 12-hour
                // clock; a change at 14:05:09 gets the suffix _020509 after the date part.
                var sKeyOldValue = string.Format("{0}_{1:yyyyMMdd_hhmmss}", sExFmt, DateTime.Now);

                logger.Info("Warning. A value for key '{0}' already exists ('{1}'). Replacing with '{2}' (previous value is now stored as key '{3}')",
                    sExFmt, oldSmtpEmailAddr, sSmtpEmailAddr, sKeyOldValue);
                cachedSmtpDictionary[sExFmt] = sSmtpEmailAddr;
                // Add throws ArgumentException if an archive key with that same suffix already
                // exists; nothing in this method catches it.
                cachedSmtpDictionary.Add(sKeyOldValue, oldSmtpEmailAddr);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries the keys in order and returns the first cached value that passes both validators.
        /// A cached value that fails them is removed from the cache, so this lookup can change the
        /// cache. Returns "" for no keys, an empty cache, or no valid match.
        /// </summary>
        public static String FindCachedSmtpAddress(params string[] keys)
        {
            if (keys == null || keys.Length == 0)
            {
                logger.Info("Warning. No keys to process.");
                return String.Empty;
            }

            // Any() on the getter's dictionary; an empty cache returns early without logging each
            // key.
            if (!cachedSmtpDictionary.Any())
            {
                logger.Info("Warning. The SMTP cache is empty.");
                return String.Empty;
            }


            foreach (var src in keys)
            {
                logger.Info("- Testing key '{0}'", src);

                // Null or empty keys are skipped, so FindCachedSmtpAddress(null, "a") still checks
                // "a".
                if (string.IsNullOrEmpty(src))
                    continue;

                var sExFmt = src.ToLower();
                if (cachedSmtpDictionary.ContainsKey(sExFmt))
                {
                    var cachedValue = cachedSmtpDictionary[sExFmt];
                    logger.Info("  **** Found cached address '{0}'!", cachedValue);

                    // A value must pass both IsSingleEmailAddressValid and
                    // AddressResolver.IsValidSmtp; failing either removes the entry.
                    if (string.IsNullOrEmpty(cachedValue) || !COMAddin.OL.Legacy.CUtils.IsSingleEmailAddressValid(cachedValue) || (!AddressResolver.IsValidSmtp(cachedValue)))
                    {
                        logger.Info("  == Warning. Found key '{0}' with empty or non-SMTP email address '{1}' in the smtpList cache (removed)", sExFmt, cachedValue);
                        cachedSmtpDictionary.Remove(sExFmt);
                    }
                    else
                    {
                        return cachedValue;
                    }
                }
            }

            logger.Info("None of the keys exist in the cache");
            return string.Empty;
        }

        /// <summary>
        /// Reads a header value as a string named property from the magicGUID set on the item.
        /// Returns "" for a null item, a non-IMAPIProp object, a failed name mapping or a failed
        /// read; exceptions are not caught and reach the caller.
        /// </summary>
        public static String GetXHeader(Microsoft.Office.Interop.Outlook._MailItem e1mItem, String headerName)
        {
            if (e1mItem == null)
            {
                return string.Empty;
            }

            IMAPIProp msg = null;
            String result = String.Empty;
            try
            {
                msg = e1mItem.MAPIOBJECT as IMAPIProp;
                if (msg != null)
                {
                    IntPtr MagicPtr = IntPtr.Zero, MagicPtr2 = IntPtr.Zero;
                    IntPtr iDispidArrayPtr = IntPtr.Zero;

                    IntPtr iPtr = IntPtr.Zero, propsPtr = IntPtr.Zero;
                    IntPtr pStr = IntPtr.Zero;

                    IntPtr MapiId_Ptr = IntPtr.Zero;

                    MAPINAMEID nameid = new MAPINAMEID();

                    try
                    {
                        // The header name is looked up as an MNID_STRING name in this set, the
                        // same way AddNamedProperty builds its MAPINAMEID.
                        Guid PS_INTERNET_HEADERS = new Guid(magicGUID);

                        MapiId_Ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPINAMEID)));
                        MagicPtr = Marshal.AllocHGlobal(Marshal.SizeOf(PS_INTERNET_HEADERS));
                        Marshal.StructureToPtr(PS_INTERNET_HEADERS, MagicPtr, false);

                        nameid.lpguid = MagicPtr;
                        nameid.ulKind = MAPI.MNID_STRING;
                        MagicPtr2 = Marshal.StringToHGlobalUni(headerName);
                        nameid.lpwstrName = MagicPtr2;
                        Marshal.StructureToPtr(nameid, MapiId_Ptr, false);

                        // With MAPI_CREATE the name is registered even when the header is absent,
                        // so a read can add a mapping to the store.
                        int hResult = msg.GetIDsFromNames(1, ref MapiId_Ptr, MAPI.MAPI_CREATE, out iDispidArrayPtr);
                        if (hResult == 0)
                        {
                            int iCount = Marshal.ReadInt32(iDispidArrayPtr);

                            if (iCount == 1)
                            {
                                uint pcValues = 0;
                                // MAPI_UNICODE requests UTF-16 strings, which PtrToStringAuto
                                // decodes below.
                                hResult = msg.GetProps(iDispidArrayPtr, MAPI.MAPI_UNICODE, out pcValues, out propsPtr);

                                if ((hResult == 0) && (pcValues == 1))
                                {
                                    // When the low 16 bits of the returned tag equal 0xA, the
                                    // still-empty result is returned.
                                    if ((Marshal.ReadInt32(propsPtr) & 0xFFFF) == 0xA)
                                    {
                                        return result;
                                    }
                                    else
                                    {
                                        // Reads the value pointer 8 bytes into the returned
                                        // structure, as GetNamedProperty does.
                                        result = Marshal.PtrToStringAuto(new IntPtr(Marshal.ReadInt32(new IntPtr((int)propsPtr + 8))));
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Frees the MAPI-allocated value and tag buffers with MAPIFreeBuffer and
                        // the locally built GUID, name and MAPINAMEID blocks with FreeHGlobal or
                        // DestroyStructure.
                        if (propsPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(propsPtr);
                        if (pStr != IntPtr.Zero) Marshal.FreeHGlobal(pStr);
                        if (iPtr != IntPtr.Zero) Marshal.DestroyStructure(iPtr, typeof(SPropValue));

                        if (iDispidArrayPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(iDispidArrayPtr);
                        if (MagicPtr != IntPtr.Zero) Marshal.DestroyStructure(MagicPtr, typeof(Guid));
                        if (MagicPtr2 != IntPtr.Zero) Marshal.FreeHGlobal(MagicPtr2);
                        if (MapiId_Ptr != IntPtr.Zero) Marshal.DestroyStructure(MapiId_Ptr, typeof(MAPINAMEID));
                    }
                }
            }
            finally
            {
                // This finally has no catch, so an exception from MAPIOBJECT or the interop calls
                // reaches the caller after the RCW is released.
                if (msg != null) Marshal.ReleaseComObject(msg);
            }
            return result;
        }

        /// <summary>
        /// Obsolete with error set, so calls don't compile. The body maps the header name like
        /// GetXHeader, writes an ANSI value and saves with the keep-open flag.
        /// </summary>
        [Obsolete("This isn't 64-bit compatible!",true)]
        public static void SetXHeader(Microsoft.Office.Interop.Outlook._MailItem e1mItem, String headerName, String _value)
        {
            IMAPIProp msg = null;
            try
            {
                msg = e1mItem.MAPIOBJECT as IMAPIProp;
                if (msg != null)
                {
                    IntPtr MagicPtr = IntPtr.Zero, MagicPtr2 = IntPtr.Zero;
                    IntPtr iDispidArrayPtr = IntPtr.Zero;

                    IntPtr propsPtr = IntPtr.Zero, valuePtr = IntPtr.Zero;
                    IntPtr iReferenceArrayPtr = IntPtr.Zero;

                    IntPtr MapiId_Ptr = IntPtr.Zero;

                    SPropValue magic = new SPropValue();
                    MAPINAMEID nameid = new MAPINAMEID();

                    try
                    {
                        Guid PS_INTERNET_HEADERS = new Guid(magicGUID);

                        MapiId_Ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPINAMEID)));
                        MagicPtr = Marshal.AllocHGlobal(Marshal.SizeOf(PS_INTERNET_HEADERS));
                        Marshal.StructureToPtr(PS_INTERNET_HEADERS, MagicPtr, false);

                        nameid.lpguid = MagicPtr;
                        nameid.ulKind = MAPI.MNID_STRING;
                        MagicPtr2 = Marshal.StringToHGlobalUni(headerName);
                        nameid.lpwstrName = MagicPtr2;
                        Marshal.StructureToPtr(nameid, MapiId_Ptr, false);

                        int hResult = msg.GetIDsFromNames(1, ref MapiId_Ptr, MAPI.MAPI_CREATE, out iDispidArrayPtr);
                        if (hResult == 0)
                        {
                            int iCount = Marshal.ReadInt32(iDispidArrayPtr);

                            if (iCount == 1)
                            {
                                uint uiTag = (uint)Marshal.ReadInt32(new IntPtr(iDispidArrayPtr.ToInt32() + 4));
                                // Clearing the low 16 bits before OR-ing makes the type exactly
                                // the 8-bit string type whatever the store returned there.
                                uiTag = (uiTag & 0xFFFF0000) | ((uint)MAPIENUMS.MAPIPROPTYPE.PT_STRING8);

                                propsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SPropValue)));
                                magic.ulPropTag = uiTag;
                                magic.dwAlignPad = 0;
                                valuePtr = Marshal.StringToHGlobalAnsi(_value);
                                magic.Value = valuePtr.ToInt64();
                                Marshal.StructureToPtr(magic, propsPtr, false);

                                hResult = msg.SetProps(1, propsPtr, out iReferenceArrayPtr);

                                if (hResult == 0)
                                {
                                    // A failed SaveChanges is only logged; the method returns
                                    // nothing, so callers can't detect it.
                                    hResult = msg.SaveChanges((uint)MAPIENUMS.MAPI_SAVE_CHANGES.KEEP_OPEN_READWRITE);
                                    if (hResult != 0)
                                    {
                                        logger.Info("MapiHelper::SetHeader::SaveChanges:: Cannot save property");
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (valuePtr != IntPtr.Zero) Marshal.FreeHGlobal(valuePtr);
                        if (propsPtr != IntPtr.Zero) Marshal.DestroyStructure(propsPtr, typeof(SPropValue));
                        if (iDispidArrayPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(iDispidArrayPtr);
                        if (MagicPtr != IntPtr.Zero) Marshal.DestroyStructure(MagicPtr, typeof(Guid));
                        if (MagicPtr2 != IntPtr.Zero) Marshal.FreeHGlobal(MagicPtr2);
                        if (MapiId_Ptr != IntPtr.Zero) Marshal.DestroyStructure(MapiId_Ptr, typeof(MAPINAMEID));
                    }
                }
            }
            finally
            {
                if (msg != null) Marshal.ReleaseComObject(msg);
            }
        }

        /// <summary>
        /// Reads the transport header property straight through the object's IUnknown without a
        /// QueryInterface step. Returns "" when HrGetOneProp doesn't return 0; exceptions are not
        /// caught here.
        /// </summary>
        public static String GetTransportHeader(object itemObj)
        {
            IntPtr iPM = IntPtr.Zero, intPtr = IntPtr.Zero;
            String result = String.Empty;
            try
            {
                iPM = Marshal.GetIUnknownForObject(itemObj);
                // Success is judged by the HRESULT being 0, unlike the readers above that check
                // the returned pointer.
                if (MAPI.HrGetOneProp(iPM, MAPI.PR_TRANSPORT_MESSAGE_HEADERS, out intPtr) == 0)
                {
                    result = Marshal.PtrToStringAnsi(new IntPtr(((SPropValue)Marshal.PtrToStructure(intPtr, typeof(SPropValue))).Value));
                }
            }
            finally
            {
                if (intPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(intPtr);
                if (iPM != IntPtr.Zero) Marshal.Release(iPM);
            }
            return result;
        }

        /// <summary>
        /// Builds a backslash-separated path by walking Parent links upward while each object
        /// answers QueryInterface for the IID stored in IID_IMAPIFOLDER. For Inbox under Mailbox
        /// under an object that doesn't answer, the result is "Mailbox\Inbox".
        /// </summary>
        public static String GetFullFolderName(object folder)
        {
            string path = string.Empty;
            string name;
            object currFolder = folder;
            object parentFolder = null;
            IntPtr iParentFolder = default(IntPtr);
            Guid IID_IMAPIFOLDER = new Guid("00063006-0000-0000-C000-000000000046");

            IntPtr iPM = Marshal.GetIUnknownForObject(folder);
            // The query only tests the interface; the pointer is released at the top of the loop
            // before any property is read.
            Marshal.QueryInterface(iPM, ref IID_IMAPIFOLDER, out iParentFolder);
            Marshal.Release(iPM);

            while (iParentFolder != IntPtr.Zero)
            {
                Marshal.Release(iParentFolder);
                iParentFolder = IntPtr.Zero;
                name = Convert.ToString(currFolder.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, currFolder, null));
                // Names are prepended, so the path grows from the leaf: "\Inbox", then
                // "\Mailbox\Inbox".
                path = "\\" + name + path;

                try
                {
                    // A failing Parent call is logged and treated as the top; iParentFolder was
                    // zeroed above, so the loop then ends.
                    parentFolder = currFolder.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, currFolder, null);
                }
                catch (Exception ex)
                {
                    logger.Info(ex, "folder.GetType().InvokeMember");
                    parentFolder = null;
                }

                if (parentFolder != null)
                {
                    iPM = Marshal.GetIUnknownForObject(parentFolder);
                    Marshal.QueryInterface(iPM, ref IID_IMAPIFOLDER, out iParentFolder);
                    Marshal.Release(iPM);
                    // Intermediate folder RCWs are released as the walk moves up, but never the
                    // caller's own folder object.
                    if (currFolder != folder) Marshal.ReleaseComObject(currFolder);
                    currFolder = parentFolder;
                }
            }

            // Removes the leading backslash each step added; a folder that doesn't answer the
            // query at all gives "".
            if (path != string.Empty && path[0] == '\\')
            {
                path = path.Remove(0, 1);
            }
            // The last object reached, which may be a parent that failed the folder query, is
            // released unless it is the caller's folder.
            if (currFolder != null && currFolder != folder)
            {
                Marshal.ReleaseComObject(currFolder);
            }

            return path;
        }

        /// <summary>
        /// Obsolete with error set and the same body as SetXHeader: it maps the name in the
        /// magicGUID set, writes an ANSI value with SetProps and saves with the keep-open flag.
        /// </summary>
        [Obsolete("This isn't 64-bit compatible!", true)]
        public static void SetHeader(Microsoft.Office.Interop.Outlook._MailItem e1mItem, String headerName, String _value)
        {
            IMAPIProp msg = null;
            try
            {
                msg = e1mItem.MAPIOBJECT as IMAPIProp;
                if (msg != null)
                {
                    IntPtr MagicPtr = IntPtr.Zero, MagicPtr2 = IntPtr.Zero;
                    IntPtr iDispidArrayPtr = IntPtr.Zero;

                    IntPtr propsPtr = IntPtr.Zero, valuePtr = IntPtr.Zero;
                    IntPtr iReferenceArrayPtr = IntPtr.Zero;

                    IntPtr MapiId_Ptr = IntPtr.Zero;

                    SPropValue magic = new SPropValue();
                    MAPINAMEID nameid = new MAPINAMEID();

                    try
                    {
                        Guid PS_INTERNET_HEADERS = new Guid(magicGUID);

                        MapiId_Ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MAPINAMEID)));
                        MagicPtr = Marshal.AllocHGlobal(Marshal.SizeOf(PS_INTERNET_HEADERS));
                        Marshal.StructureToPtr(PS_INTERNET_HEADERS, MagicPtr, false);

                        nameid.lpguid = MagicPtr;
                        nameid.ulKind = MAPI.MNID_STRING;
                        MagicPtr2 = Marshal.StringToHGlobalUni(headerName);
                        nameid.lpwstrName = MagicPtr2;
                        Marshal.StructureToPtr(nameid, MapiId_Ptr, false);

                        int hResult = msg.GetIDsFromNames(1, ref MapiId_Ptr, MAPI.MAPI_CREATE, out iDispidArrayPtr);
                        if (hResult == 0)
                        {
                            int iCount = Marshal.ReadInt32(iDispidArrayPtr);

                            if (iCount == 1)
                            {
                                // Reads the first tag 4 bytes after the count, then replaces its
                                // type bits with the 8-bit string type as SetXHeader does.
                                uint uiTag = (uint)Marshal.ReadInt32(new IntPtr(iDispidArrayPtr.ToInt32() + 4));
                                uiTag = (uiTag & 0xFFFF0000) | ((uint)MAPIENUMS.MAPIPROPTYPE.PT_STRING8);

                                propsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SPropValue)));
                                magic.ulPropTag = uiTag;
                                magic.dwAlignPad = 0;
                                valuePtr = Marshal.StringToHGlobalAnsi(_value);
                                magic.Value = valuePtr.ToInt64();
                                Marshal.StructureToPtr(magic, propsPtr, false);

                                hResult = msg.SetProps(1, propsPtr, out iReferenceArrayPtr);

                                if (hResult == 0)
                                {
                                    hResult = msg.SaveChanges((uint)MAPIENUMS.MAPI_SAVE_CHANGES.KEEP_OPEN_READWRITE);
                                    if (hResult != 0)
                                    {
                                        logger.Info("MapiHelper::SetHeader::SaveChanges:: Cannot save property");
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (valuePtr != IntPtr.Zero) Marshal.FreeHGlobal(valuePtr);
                        if (propsPtr != IntPtr.Zero) Marshal.DestroyStructure(propsPtr, typeof(SPropValue));
                        if (iDispidArrayPtr != IntPtr.Zero) MAPI.MAPIFreeBuffer(iDispidArrayPtr);
                        if (MagicPtr != IntPtr.Zero) Marshal.DestroyStructure(MagicPtr, typeof(Guid));
                        if (MagicPtr2 != IntPtr.Zero) Marshal.FreeHGlobal(MagicPtr2);
                        if (MapiId_Ptr != IntPtr.Zero) Marshal.DestroyStructure(MapiId_Ptr, typeof(MAPINAMEID));
                    }
                }
            }
            finally
            {
                if (msg != null) Marshal.ReleaseComObject(msg);
            }
        }
    }
}
