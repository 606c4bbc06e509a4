/*
 * Collects MAPI numeric constants, namely status codes, property tags and types, and logon,
 * address, open-property and name-resolution flags, and declares MAPI32.DLL entry points for both
 * process widths. Each function is imported twice: the 32-bit form binds to the stdcall-decorated
 * export name and the 64-bit form to the plain name, since 64-bit exports carry no decoration. The
 * helpers at the end check IntPtr.Size on every call and forward to the matching import, so
 * callers use one name in either process.
 */
using System;
using System.Runtime.InteropServices;

namespace galvadex.Client
{
    internal class MAPI
    {
        /// <summary>
        /// HRESULT values: the warning has the severity bit clear and fits in int, while the E_
        /// codes have the top bit set and are typed uint, so comparing them with an int result from
        /// HrGetOneProp needs an unchecked cast.
        /// </summary>
        public const int S_OK = 0;
        public const int MAPI_W_ERRORS_RETURNED = 0x00040380;
        public const uint MAPI_E_NOT_FOUND = 0x8004010F;
        public const uint MAPI_E_AMBIGUOUS_RECIP = 0x80040700;

        /// <summary>
        /// Property tags pack the property id in the high 16 bits and the type in the low 16:
        /// PR_BODY 0x1000001E is id 0x1000 with type 0x001E, PT_STRING8 (30); PR_HTML ends in
        /// 0x0102, PT_BINARY (258).
        /// </summary>
        public const uint PR_TRANSPORT_MESSAGE_HEADERS = 0x007D001E;
        public const uint PR_BODY = 0x1000001E;
        public const uint PR_BODY_HTML = 0x1013001E;
        public const uint PR_HTML = 0x10130102;

        /// <summary>
        /// OR-ing MV_FLAG into a type marks it multi-valued, so PT_MV_TSTRING is 0x1000 | 30 =
        /// 0x101E, the low word of PR_EMS_AB_PROXY_ADDRESSES.
        /// </summary>
        public const uint MV_FLAG = 0x00001000;
        public const uint PT_UNSPECIFIED = 0;
        public const uint PT_NULL = 1;
        public const uint PT_I2 = 2;
        public const uint PT_LONG = 3;
        public const uint PT_R4 = 4;
        public const uint PT_DOUBLE = 5;
        public const uint PT_CURRENCY = 6;
        public const uint PT_APPTIME = 7;
        public const uint PT_ERROR = 10;
        public const uint PT_BOOLEAN = 11;
        public const uint PT_OBJECT = 13;
        public const uint PT_I8 = 20;
        public const uint PT_STRING8 = 30;
        public const uint PT_UNICODE = 31;
        public const uint PT_SYSTIME = 64;
        public const uint PT_CLSID = 72;
        public const uint PT_BINARY = 258;
        public const uint PT_MV_TSTRING = MV_FLAG | PT_STRING8;

        public const uint PR_NEXT_SEND_ACCT = 0x0E29001E;
        public const uint PR_PRIMARY_SEND_ACCT = 0x0E28001E;
        public const uint PR_SENDER_ADDRTYPE = 0x0C1E001E;
        public const uint PR_SENDER_EMAIL_ADDRESS = 0x0C1F001E;
        public const uint PR_SENDER_NAME = 0x0C1A001E;
        /// <summary>
        /// PR_ADDRTYPE and PR_ADDRTYPE_W share id 0x3002 and differ only in the type word, 0x1E
        /// (PT_STRING8) versus 0x1F (PT_UNICODE); the other _W pairs follow the same rule.
        /// </summary>
        public const uint PR_ADDRTYPE = 0x3002001e;
        public const uint PR_ADDRTYPE_W = 0x3002001f;
        public const uint PR_EMAIL_ADDRESS = 0x3003001e;
        public const uint PR_EMAIL_ADDRESS_W = 0x3003001f;
        public const uint PR_DISPLAY_NAME = 0x3001001E;
        public const uint PR_DISPLAY_NAME_W = 0x3001001F;
        public const uint PR_ENTRYID = 0x0FFF0102;
        public const uint PR_EMS_AB_PROXY_ADDRESSES = 0x800F101E;
        public const uint PR_ORIGINAL_SENT_REPRESENTING_EMAIL_ADDRESS = 0x0069001E;
        public const uint PR_PROVIDER_ITEMID = 0x0EA30102;
        public const uint dispidInetAcctName = 0x0000859F; /* dispatch id for the InternetAccountName property */
        public const uint PR_ORIGINAL_SENDER_EMAIL_ADDRESS = 0x0067001E;
        public const uint PR_RECEIVED_BY_NAME = 0x0040001E;
        public const uint PR_RECEIVED_BY_EMAIL_ADDRESS = 0x0076001E;
        public const uint PR_NEWMESSAGE_SENDER_EMAIL_ADDRESS = 0x8033001E;
        public const uint PROP_ACCT_NAME = 0x0002001F;
        public const uint PR_ACCOUNT = 0x3A00001E;
        public const uint PR_SMTP_ADDRESS = 0x39FE001E;
        public const uint PR_TRANSPORT_MESSAGE_HEADERS_A = 0x007D001E;
        public const uint PR_TRANSPORT_MESSAGE_HEADERS_W = 0x007D001F;
        /// <summary>
        /// Type word 0x0003 is PT_LONG; the EXCHIVERB values below are integers of that type.
        /// </summary>
        public const uint PR_LAST_VERB_EXECUTED = 0x10810003;
        public const uint EXCHIVERB_REPLYTOALL = 103;
        public const uint EXCHIVERB_REPLYTOSENDER = 102;
        public const uint EXCHIVERB_FORWARD = 104;

        /* MAPI Login Flags */
        public const uint MAPI_NEW_SESSION = 0x00000002;
        public const uint MAPI_FORCE_DOWNLOAD = 0x00001000;
        public const uint MAPI_LOGON_UI = 0x00000001;
        public const uint MAPI_ALLOW_OTHERS = 0x00000008;
        public const uint MAPI_EXPLICIT_PROFILE = 0x00000010;
        /// <summary>
        /// Logon flags are single bits combined with OR for MAPILogonEx, so MAPI_EXTENDED |
        /// MAPI_NEW_SESSION gives 0x22.
        /// </summary>
        public const uint MAPI_EXTENDED = 0x00000020;
        public const uint MAPI_SERVICE_UI_ALWAYS = 0x00002000;
        public const uint MAPI_NO_MAIL = 0x00008000;
        public const uint MAPI_USE_DEFAULT = 0x00000040;

        /* MAPI_ADDRESS flags */
        public const uint MAPI_NO_CACHE = 0x00000200;
        public const uint MAPI_CACHE_ONLY = 0x00004000;

        /* MAPIOpenEntry flags */
        public const uint AB_NO_DIALOG = 0x00000001;

        /* MAPI_DETAILS flags */
        public const uint MAPI_DIALOG = 0x8;

        /* MAPI_ADDRESS flags */
        public const uint MAPI_UNICODE = 0x80000000;

        public const uint MNID_STRING = 1;

        /* Flags used by OpenProperty function */
        public const uint MAPI_CREATE = 0x00000002;
        public const uint KEEP_OPEN_READONLY = 0x00000001;
        public const uint KEEP_OPEN_READWRITE = 0x00000002;
        public const uint FORCE_SAVE = 0x00000004;

        /* Richtext indication property */
        public const uint PR_RTF_COMPRESSED = 0x10090102; // PT_BINARY

        public const string IID_IMAPIProp = "00020303-0000-0000-C000-000000000046";

        /* ResolveName */
        public const uint WAB_RESOLVE_LOCAL_ONLY = 0x80000000;
        /// <summary>
        /// Each ResolveName flag is one bit in the top byte, from 0x80000000 down to 0x01000000, so
        /// any subset can be OR-ed without overlap.
        /// </summary>
        public const uint WAB_RESOLVE_ALL_EMAILS = 0x40000000;
        public const uint WAB_RESOLVE_NO_ONE_OFFS = 0x20000000;
        public const uint WAB_RESOLVE_NEED_CERT = 0x10000000;
        public const uint WAB_RESOLVE_NO_NOT_FOUND_UI = 0x08000000;
        public const uint WAB_RESOLVE_USE_CURRENT_PROFILE = 0x04000000;
        public const uint WAB_RESOLVE_FIRST_MATCH = 0x02000000;
        public const uint WAB_RESOLVE_UNICODE = 0x01000000;

        //---------------- 32 bit functions ----------------
        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi, EntryPoint = "HrGetOneProp@12")]
        public static extern int HrGetOneProp32(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);

        [DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer@4", CharSet = CharSet.Ansi)]
        public static extern void MAPIFreeBuffer32(IntPtr lpBuffer);

        [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize@4", CharSet = CharSet.Ansi)]
        public static extern int MAPIInitialize32(IntPtr lpMapiInit);

        /// <summary>
        /// Profile name and password are marshaled as UTF-16 pointers, since MarshalAs overrides
        /// CharSet.Ansi; MAPI reads them as wide strings when flFlags includes MAPI_UNICODE.
        /// </summary>
        [DllImport("MAPI32.DLL", EntryPoint = "MAPILogonEx@20", CharSet = CharSet.Ansi)]
        public static extern int MAPILogonEx32(uint ulUIParam,
            [MarshalAs(UnmanagedType.LPWStr)] string lpszProfileName,
            [MarshalAs(UnmanagedType.LPWStr)] string lpszPassword,
            uint flFlags,
            out IntPtr lppSession);

        //---------------- 64 bit functions ----------------
        [DllImport("MAPI32.DLL", EntryPoint = "HrGetOneProp", CharSet = CharSet.Ansi)]
        private static extern int HrGetOneProp64(IntPtr pmp, uint ulPropTag, out IntPtr ppProp);

        /// <summary>
        /// HrGetOneProp64, MAPIFreeBuffer64 and MAPIInitialize64 are private, so 64-bit callers
        /// reach them only through the helpers below.
        /// </summary>
        [DllImport("MAPI32.DLL", EntryPoint = "MAPIFreeBuffer", CharSet = CharSet.Ansi)]
        private static extern void MAPIFreeBuffer64(IntPtr lpBuffer);

        [DllImport("MAPI32.DLL", EntryPoint = "MAPIInitialize", CharSet = CharSet.Ansi)]
        private static extern int MAPIInitialize64(IntPtr lpMapiInit);

        [DllImport("MAPI32.DLL", EntryPoint = "MAPILogonEx", CharSet = CharSet.Ansi)]
        public static extern int MAPILogonEx64(uint ulUIParam,
            [MarshalAs(UnmanagedType.LPWStr)] string lpszProfileName,
            [MarshalAs(UnmanagedType.LPWStr)] string lpszPassword,
            uint flFlags,
            out IntPtr lppSession);

        //---------------- Helpers ----------------
        public static int HrGetOneProp(IntPtr pmp, uint ulPropTag, out IntPtr ppProp)
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, selecting the export
            // name that exists in that process's MAPI32.DLL. On success ppProp points to a
            // MAPI-allocated property value that the caller releases with MAPIFreeBuffer.
            if (IntPtr.Size == 8)
                return HrGetOneProp64(pmp, ulPropTag, out ppProp);
            else
                return HrGetOneProp32(pmp, ulPropTag, out ppProp);
        }

        /// <summary>
        /// Releases memory MAPI allocated, such as the property value returned by HrGetOneProp.
        /// </summary>
        public static void MAPIFreeBuffer(IntPtr lpBuffer)
        {
            if (IntPtr.Size == 8)
                MAPIFreeBuffer64(lpBuffer);
            else
                MAPIFreeBuffer32(lpBuffer);
        }

        /// <summary>
        /// MAPI must be initialized in the process before MAPILogonEx; an IntPtr.Zero argument
        /// requests default initialization.
        /// </summary>
        public static int MAPIInitialize(IntPtr lpMapiInit)
        {
            if (IntPtr.Size == 8)
                return MAPIInitialize64(lpMapiInit);
            else
                return MAPIInitialize32(lpMapiInit);
        }

        /// <summary>
        /// Returns an HRESULT and, on S_OK, a session pointer in lppSession.
        /// </summary>
        public static int MAPILogonEx(uint ulUIParam,
            string lpszProfileName,
            string lpszPassword,
            uint flFlags,
            out IntPtr lppSession)
        {
            if (IntPtr.Size == 8)
                return MAPILogonEx64(ulUIParam, lpszProfileName, lpszPassword, flFlags, out lppSession);
            else
                return MAPILogonEx32(ulUIParam, lpszProfileName, lpszPassword, flFlags, out lppSession);
        }
    }
}
