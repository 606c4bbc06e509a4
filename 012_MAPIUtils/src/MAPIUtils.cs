/*
 * Declares COM interop bindings for the native MAPI session, property, address-book and table
 * interfaces, plus packed structs that mirror MAPI's error record, date and currency values and
 * multi-valued property arrays. Each interface is IUnknown-based, so the runtime reaches its
 * methods by vtable slot in declaration order. Outputs that MAPI allocates come back as raw
 * IntPtr, so the rest of the partial Mapi class has to read them into the structs declared here.
 * Every type is private, so only code inside Mapi can use them.
 */
using System;
using System.Runtime.InteropServices;

namespace MAPIUtils
{
  public partial class Mapi
  {
    /// <summary>
    /// The runtime supplies QueryInterface, AddRef and Release itself, so GetLastError takes the
    /// first slot after them and each later member maps to the next slot. Reordering, inserting or
    /// removing a member shifts every call below it; the Guid is the IID used when a native pointer
    /// is cast to this interface.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00020300-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    private interface IMAPISession
    {
      /// <summary>
      /// Takes the hResult of an earlier failed call on the same object and returns a pointer to an
      /// error record whose layout matches MAPIERROR below.
      /// </summary>
      int GetLastError(
        [In] int hResult,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppMAPIError);

      /// <summary>
      /// The table arrives as a bare IntPtr, not an IMAPITable, so it has to be turned into an
      /// object reference before any table method can be called on it.
      /// </summary>
      int GetMsgStoresTable(
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppTable);

      /// <summary>
      /// An entry ID is always passed as a byte count plus a pointer, and cbEntryID must equal the
      /// length of the buffer at lpEntryID; ref Guid marshals as a pointer to the caller's IID.
      /// </summary>
      int OpenMsgStore(
        [In] UInt32 ulUIParam,
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID,
        [In] ref Guid lpInterface,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppMDB);

      int OpenAddressBook(
        [In] UInt32 ulUIParam,
        [In] IntPtr lpInterface,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppAdrBook);

      int OpenProfileSection(
        [In] ref Guid lpUID,
        [In] ref Guid lpInterface,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppProfSect);

      int GetStatusTable(
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppTable);

      /// <summary>
      /// lpulObjType reports what kind of object was opened, and lppUnk is its raw interface
      /// pointer, which still has to be cast to a managed interface.
      /// </summary>
      int OpenEntry(
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID,
        [In] ref Guid lpInterface,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpulObjType,
        [Out] out IntPtr lppUnk);

      int CompareEntryIDs(
        [In] uint cbEntryID1,
        [In] IntPtr lpEntryID1,
        [In] uint cbEntryID2,
        [In] IntPtr lpEntryID2,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpulResult);

      /// <summary>
      /// The connection number written to lpulConnection is the only value Unadvise accepts to stop
      /// these notifications.
      /// </summary>
      int Advise(
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID,
        [In] UInt32 ulEventMask,
        [In] IntPtr lpAdviseSink,
        [Out] out UInt32 lpulConnection);

      int Unadvise(
        [In] UInt32 ulConnection);

      /// <summary>
      /// LPWStr marshals the address type as a pointer to a null-terminated UTF-16 copy of the
      /// string.
      /// </summary>
      int MessageOptions(
        [In] UInt32 ulUIParam,
        [In] UInt32 ulFlags,
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        [In] IntPtr lpMessage);

      int QueryDefaultMessageOpt(
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcValues,
        [Out] out IntPtr lppOptions);

      /// <summary>
      /// lpcAdrTypes is the number of string pointers stored in the array at lpppszAdrTypes.
      /// </summary>
      int EnumAdrTypes(
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcAdrTypes,
        [Out] out IntPtr lpppszAdrTypes);

      int QueryIdentity(
        [Out] out UInt32 lpcbEntryID,
        [Out] out IntPtr lppEntryID);

      int Logoff(
        [In] UInt32 ulUIParam,
        [In] UInt32 ulFlags,
        [In] UInt32 ulReserved);

      int SetDefaultStore(
        [In] UInt32 ulFlags,
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID);

      int AdminServices(
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppServiceAdmin);

      /// <summary>
      /// lpszMessageClass is marshaled as LPStr, an ANSI string in the current code page, unlike
      /// the LPWStr strings elsewhere, so characters outside that code page are not carried
      /// through.
      /// </summary>
      int ShowForm(
        [In] UInt32 ulUIParam,
        [In] IntPtr lpMsgStore,
        [In] IntPtr lpParentFolder,
        [In] ref Guid lpInterface,
        [In] UInt32 ulMessageToken,
        [In] IntPtr lpMessageSent,
        [In] UInt32 ulFlags,
        [In] UInt32 ulMessageStatus,
        [In] UInt32 ulMessageFlags,
        [In] UInt32 ulAccess,
        [In, MarshalAs(UnmanagedType.LPStr)] string lpszMessageClass);

      int PrepareForm(
        [In] ref Guid lpInterface,
        [In] IntPtr lpMessage,
        [Out] out UInt32 lpulMessageToken);
    }

    /// <summary>
    /// IAddrBook below repeats these members, in this order, at the top of its own body. An interop
    /// interface that inherits another does not receive the base members' vtable slots, so the copy
    /// is what keeps the address-book methods in their native positions.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00020303-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    private interface IMAPIProp
    {
      int GetLastError(
        [In] int hResult,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppMAPIError);

      int SaveChanges(
        [In] UInt32 ulFlags);

      /// <summary>
      /// lpPropTagArray points to a count-prefixed list of property tags, and lpcValues tells how
      /// many entries the returned array at lppPropArray holds.
      /// </summary>
      int GetProps(
        [In] IntPtr lpPropTagArray,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcValues,
        [Out] out IntPtr lppPropArray);

      int GetPropList(
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppPropTagArray);

      int OpenProperty(
        [In] UInt32 ulPropTag,
        [In] ref Guid lpiid,
        [In] UInt32 ulInterfaceOptions,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppUnk);

      /// <summary>
      /// cValues must match the number of property values laid out at lpPropArray; per-property
      /// failures come back through lppProblems as a separate pointer.
      /// </summary>
      int SetProps(
        [In] UInt32 cValues,
        [In] IntPtr lpPropArray,
        [Out] out IntPtr lppProblems);

      int DeleteProps(
        [In] IntPtr lpPropTagArray,
        [Out] out IntPtr lppProblems);

      /// <summary>
      /// rgiidExclude is a single ref Guid, so the pointer it produces covers exactly one IID;
      /// ciidExclude tells the native side how many IIDs to read from that address.
      /// </summary>
      int CopyTo(
        [In] UInt32 ciidExclude,
        [In] ref Guid rgiidExclude,
        [In] IntPtr lpExcludeProps,
        [In] UInt32 ulUIParam,
        [In] IntPtr lpProgress,
        [In] ref Guid lpInterface,
        [In] IntPtr lpDestObj,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppProblems);

      int CopyProps(
        [In] IntPtr lpIncludeProps,
        [In] UInt32 ulUIParam,
        [In] IntPtr lpProgress,
        [In] ref Guid lpInterface,
        [In] IntPtr lpDestObj,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppProblems);

      int GetNamesFromIDs(
        [Out] out IntPtr lppPropTags,
        [In] ref Guid lpPropSetGuid,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcPropNames,
        [Out] out IntPtr lpppPropNames);

      /// <summary>
      /// lppPropNames is passed by reference, so the native side receives the address of the
      /// caller's IntPtr, which in turn points to the array of name pointers.
      /// </summary>
      int GetIDsFromNames(
        [In] UInt32 cPropNames,
        [In, Out] ref IntPtr lppPropNames,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppPropTags);
    }

    /// <summary>
    /// Its first members repeat IMAPIProp slot for slot; the address-book methods start at
    /// OpenEntry, and their order after that must match the native vtable as well.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00020309-0000-0000-C000-000000000046")]
    [ComVisible(false)]
    private interface IAddrBook
    {
      int GetLastError(
        [In] int hResult,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppMAPIError);

      int SaveChanges(
        [In] UInt32 ulFlags);

      int GetProps(
        [In] IntPtr lpPropTagArray,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcValues,
        [Out] out IntPtr lppPropArray);

      int GetPropList(
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppPropTagArray);

      int OpenProperty(
        [In] UInt32 ulPropTag,
        [In] ref Guid lpiid,
        [In] UInt32 ulInterfaceOptions,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppUnk);

      int SetProps(
        [In] UInt32 cValues,
        [In] IntPtr lpPropArray,
        [Out] out IntPtr lppProblems);

      int DeleteProps(
        [In] IntPtr lpPropTagArray,
        [Out] out IntPtr lppProblems);

      int CopyTo(
        [In] UInt32 ciidExclude,
        [In] ref Guid rgiidExclude,
        [In] IntPtr lpExcludeProps,
        [In] UInt32 ulUIParam,
        [In] IntPtr lpProgress,
        [In] ref Guid lpInterface,
        [In] IntPtr lpDestObj,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppProblems);

      int CopyProps(
        [In] IntPtr lpIncludeProps,
        [In] UInt32 ulUIParam,
        [In] IntPtr lpProgress,
        [In] ref Guid lpInterface,
        [In] IntPtr lpDestObj,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppProblems);

      int GetNamesFromIDs(
        [Out] out IntPtr lppPropTags,
        [In] ref Guid lpPropSetGuid,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcPropNames,
        [Out] out IntPtr lpppPropNames);

      int GetIDsFromNames(
        [In] UInt32 cPropNames,
        [In, Out] ref IntPtr lppPropNames,
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppPropTags);

      /// <summary>
      /// Unlike IMAPISession.OpenEntry, lpInterface is an IntPtr here, so IntPtr.Zero can be passed
      /// as a null interface pointer, which a ref Guid cannot express.
      /// </summary>
      int OpenEntry(
        [In] UInt32 cbEntryID,
        [In] IntPtr lpEntryID,
        [In] IntPtr lpInterface,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpulObjType,
        [Out] out IntPtr lppUnk);

      int CompareEntryIDs(
        [In] UInt32 cbEntryID1,
        [In] IntPtr lpEntryID1,
        [In] UInt32 cbEntryID2,
        [In] IntPtr lpEntryID2,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpulResult);

      int Advise(
        [In] UInt32 cbEntryID,
        [In] IntPtr lpEntryID,
        [In] UInt32 ulEventMask,
        [In] IntPtr lpAdviseSink,
        [Out] out UInt32 lpulConnection);

      int Unadvise(
        [In] UInt32 ulConnection);

      /// <summary>
      /// Builds an entry ID from a display name, address type and address, all marshaled as UTF-16,
      /// and returns its size and a pointer to its bytes.
      /// </summary>
      int CreateOneOff(
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszName,
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszAddress,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcbEntryID,
        [Out] out IntPtr lppEntryID);

      int NewEntry(
        [In] UInt32 ulUIParam,
        [In] UInt32 ulFlags,
        [In] uint cbEIDContainer,
        [In] IntPtr lpEIDContainer,
        [In] uint cbEIDNewEntryTpl,
        [In] IntPtr lpEIDNewEntryTpl,
        [Out] out UInt32 lpcbEIDNewEntry,
        [Out] out IntPtr lppEIDNewEntry);

      /// <summary>
      /// lpAdrList is a plain pointer, so [In, Out] copies nothing back; any change the call makes
      /// happens in the native list that the caller already points to.
      /// </summary>
      int ResolveName(
        [In] UInt32 ulUIParam,
        [In] UInt32 ulFlags,
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszNewEntryTitle,
        [In, Out] IntPtr lpAdrList);

      int Address(
        [Out] out UInt32 lpulUIParam,
        [In] IntPtr lpAdrParms,
        [Out] out IntPtr lppAdrList);

      int Details(
        [Out] out UInt32 lpulUIParam,
        [In] IntPtr lpfnDismiss,
        [In] IntPtr lpvDismissContext,
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID,
        [In] IntPtr lpfButtonCallback,
        [In] IntPtr lpvButtonContext,
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszButtonText,
        [In] UInt32 ulFlags);

      int RecipOptions(
        [In] UInt32 ulUIParam,
        [In] UInt32 ulFlags,
        [In] IntPtr lpRecip);

      int QueryDefaultRecipOpt(
        [In, MarshalAs(UnmanagedType.LPWStr)] string lpszAdrType,
        [In] UInt32 ulFlags,
        [Out] out UInt32 lpcValues,
        [Out] out IntPtr lppOptions);

      /// <summary>
      /// GetPAB and GetDefaultDir hand back entry IDs as size plus pointer; SetPAB and
      /// SetDefaultDir take the same pair back in.
      /// </summary>
      int GetPAB(
        [Out] out UInt32 lpcbEntryID,
        [Out] out IntPtr lppEntryID);

      int SetPAB(
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID);

      int GetDefaultDir(
        [Out] out UInt32 lpcbEntryID,
        [Out] out IntPtr lppEntryID);

      int SetDefaultDir(
        [In] uint cbEntryID,
        [In] IntPtr lpEntryID);

      int GetSearchPath(
        [In] UInt32 ulFlags,
        [Out] out IntPtr lppSearchPath);

      int SetSearchPath(
        [In] UInt32 ulFlags,
        [In] IntPtr lpSearchPath);

      int PrepareRecips(
        [In] UInt32 ulFlags,
        [In] IntPtr lpSPropTagArray,
        [In, Out] IntPtr lpRecipList);
    }

    /// <summary>
    /// Every ULONG parameter is declared as int, which has the same 32-bit width, so the slots
    /// still line up. A flag with the top bit set, such as 0x80000000, has to be passed as
    /// unchecked((int)0x80000000).
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00020301-0000-0000-C000-000000000046")]
    private interface IMAPITable
    {
      int GetLastError(
        [In] int hResult,
        [In] int ulFlags,
        [Out] out IntPtr lppMAPIError);

      int Advise(
        [In] int ulEventMask,
        [In] IntPtr lpAdviseSink,
        [Out] out int lpulConnection);

      int Unadvise(
        [In] int ulConnection);

      int GetStatus(
        [Out] out int lpulTableStatus,
        [Out] out int lpulTableType);

      /// <summary>
      /// lpPropTagArray must point to a native count-prefixed tag array that stays valid for the
      /// length of the call.
      /// </summary>
      int SetColumns(
        [In] IntPtr lpPropTagArray,
        [In] int ulFlags);

      int QueryColumns(
        [In] int ulFlags,
        [Out] out IntPtr lpPropTagArray);

      int GetRowCount(
        [In] int ulFlags,
        [Out] out int lpulCount);

      /// <summary>
      /// lRowCount is signed, so a negative count asks for a move backward from bkOrigin;
      /// lplRowsSought reports the signed distance actually moved.
      /// </summary>
      int SeekRow(
        [In] int bkOrigin,
        [In] int lRowCount,
        [Out] out int lplRowsSought);

      int SeekRowApprox(
        [In] int ulNumerator,
        [In] int ulDenominator);

      int QueryPosition(
        [Out] out int lpulRow,
        [Out] out int lpulNumerator,
        [Out] out int lpulDenominator);

      int FindRow(
        [In] IntPtr lpRestriction,
        [In] int bkOrigin,
        [In] int ulFlags);

      int Restrict(
        [In] IntPtr lpRestriction,
        [In] int ulFlags);

      int CreateBookmark(
        [Out] out int lpbkPosition);

      int FreeBookmark(
        [In] int bkPosition);

      int SortTable(
        [In] IntPtr lpSortCriteria,
        [In] int ulFlags);

      int QuerySortOrder(
        [Out] out IntPtr lppSortCriteria);

      /// <summary>
      /// lppRows is a raw pointer to the returned row set, which the caller walks by hand.
      /// </summary>
      int QueryRows(
        [In] int lRowCount,
        [In] int ulFlags,
        [Out] out IntPtr lppRows);

      int Abort();

      /// <summary>
      /// ref byte passes the address of one byte, so the caller passes ref key[0] of the
      /// instance-key array with cbInstanceKey set to key.Length; for an 8-byte key that is 8.
      /// </summary>
      int ExpandRow(
        [In] int cbInstanceKey,
        [In] ref byte pbInstanceKey,
        [In] int ulRowCount,
        [In] int ulFlags,
        [Out] out IntPtr lppRows,
        [Out] out int lpulMoreRows);

      int CollapseRow(
        [In] int cbInstanceKey,
        [In] ref byte pbInstanceKey,
        [In] int ulFlags,
        [Out] out int lpulRowCount);

      int WaitForCompletion(
        [In] int ulFlags,
        [In] int ulTimeout,
        [Out] out int lpulTableStatus);

      int GetCollapseState(
        [In] int ulFlags,
        [In] int cbInstanceKey,
        [In] ref byte lpbInstanceKey,
        [Out] out int lpcbCollapseState,
        [Out] out IntPtr lppbCollapseState);

      /// <summary>
      /// pbCollapseState takes the first byte of the state blob that GetCollapseState returned, and
      /// cbCollapseState is that blob's length.
      /// </summary>
      int SetCollapseState(
        [In] int ulFlags,
        [In] int cbCollapseState,
        [In] ref byte pbCollapseState,
        [Out] out int lpbkLocation);
    }

    /// <summary>
    /// Read from the pointer GetLastError returns; lpszError and lpszComponent stay IntPtr because
    /// whether they hold ANSI or UTF-16 text depends on the flags passed to GetLastError.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct MAPIERROR
    {
      public UInt32 ulVersion;
      public IntPtr lpszError;
      public IntPtr lpszComponent;
      public UInt32 ulLowLevelError;
      public UInt32 ulContext;
    }

    /// <summary>
    /// The two halves form one 64-bit count of 100-nanosecond intervals since 1601. dwLowDateTime
    /// is an int, so it must be cast to uint before combining, as ((long)high &lt;&lt; 32) |
    /// (uint)low. Without that cast, low 0xFFFFFFFF with high 0 sign-extends to -1 instead of
    /// 4294967295.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct FILETIME
    {
      [FieldOffset(0)] public int dwLowDateTime;
      [FieldOffset(4)] public int dwHighDateTime;
    }

    /// <summary>
    /// Holds a 64-bit integer scaled by 10,000, split into an unsigned low half and a signed high
    /// half. For example, 1.5 is 15000, giving Lo 15000 and Hi 0, while -1 is -10000, giving Lo
    /// 4294957296 and Hi -1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct CURRENCY
    {
      [FieldOffset(0)] public UInt32 Lo;
      [FieldOffset(4)] public int Hi;
    }

    /// <summary>
    /// This struct and each array struct below it put a 32-bit element count at offset 0 and a
    /// pointer at offset 4 to the first of cValues native elements; here the elements are FILETIME
    /// values of 8 bytes each.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SDateTimeArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpft;
    }

    /// <summary>
    /// Each element at lpbin is itself a count plus a pointer to that many bytes, so reading a
    /// value takes two steps.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SBinaryArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpbin;
    }

    /// <summary>
    /// Elements are 8-byte doubles, so element i is at lpat plus i times 8.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SAppTimeArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpat;
    }

    /// <summary>
    /// Elements are CURRENCY values, 8 bytes each, laid out like the struct above.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SCurrencyArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpcur;
    }

    /// <summary>
    /// Elements are 8-byte doubles read from lpdbl.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SDoubleArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpdbl;
    }

    /// <summary>
    /// Elements are 16-byte GUIDs, so element 2 starts 32 bytes past lpguid.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SGuidArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpguid;
    }

    /// <summary>
    /// Elements are 8-byte signed integers, readable with Marshal.ReadInt64 at lpli plus i times 8.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SLargeIntegerArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpli;
    }

    /// <summary>
    /// Elements are 32-bit integers. With cValues 3 they sit at offsets 0, 4 and 8 from lpl,
    /// readable with Marshal.ReadInt32.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SLongArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpl;
    }

    /// <summary>
    /// lppszA points to an array of pointers, one per ANSI string, so each string has to be read
    /// through its own pointer.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SLPSTRArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lppszA;
    }

    /// <summary>
    /// Elements are 4-byte floats read from lpflt.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SRealArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpflt;
    }

    /// <summary>
    /// Elements are 16-bit integers, so element i is at lpi plus i times 2.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SShortArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lpi;
    }

    /// <summary>
    /// lppszW points to an array of pointers, one per null-terminated UTF-16 string.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
    private struct SWStringArray
    {
      [FieldOffset(0)] public UInt32 cValues;
      [FieldOffset(4)] public IntPtr lppszW;
    }
  }
}
