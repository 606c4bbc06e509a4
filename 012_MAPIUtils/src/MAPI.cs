/*
 * Wraps a few Extended MAPI calls so managed code can read the current MAPI profile name. The
 * private structs mirror the native SPropValue, SRow and SRowSet layouts. They either build that
 * layout in HGlobal memory or copy it out of a buffer MAPI returned, and their Free methods
 * release the matching native memory. Both GetProfileName overloads get an IMAPISession, either by
 * logging on or from a given COM object, read its status table with QueryRows, wrap the result in
 * SRowSet and stop at the first row whose resource type is MAPI_SUBSYSTEM. Cleanup runs rows
 * first, then the row set, then the COM references. The pointer arithmetic casts addresses to int
 * and uses 4-byte pointer slots, so these layouts fit a 32-bit process.
 */
using System;
using System.Runtime.InteropServices;
using AddinExpress.MSO;

namespace MAPIUtils
{
	/// <summary>
	/// Contains some overloaded wrapper functions for Outlook MAPI.
	/// </summary>
	[ComVisible(false)]
	public partial class Mapi
	{
	#region Constants
		#region PropertyTypes
		/// <summary>
		/// Property type codes sit in the low 16 bits of a property tag, which SPropValue.Free
		/// extracts with the mask 0x0000FFFF.
		/// </summary>
		private const uint PT_UNSPECIFIED	= (0);
		private const uint PT_NULL			= (1);
		private const uint PT_I2			= (2);
		private const uint PT_LONG			= (3);
		private const uint PT_R4			= (4);
		private const uint PT_DOUBLE		= (5);
		private const uint PT_CURRENCY		= (6);
		private const uint PT_APPTIME		= (7);
		private const uint PT_ERROR		= (10);
		private const uint PT_BOOLEAN		= (11);
		private const uint PT_OBJECT		= (13);

		private const uint PT_I8			= (20);	/* LARGE_INTEGER		*/

		private const uint PT_STRING8 		= (30);
		private const uint PT_UNICODE		= (31);	/* unicode string		*/
		private const uint PT_SYSTIME		= (64);	/* FILETIME			*/
		private const uint PT_CLSID		= (72);	/* OLE GUID			*/
		private const uint PT_BINARY		= (258);

		/// <summary>
		/// Each multi-valued type is the single-valued code with MV_FLAG (0x1000) set. For example,
		/// PT_MV_LONG is 0x1000 | 3 = 0x1003 and PT_MV_BINARY is 0x1000 | 0x102 = 0x1102.
		/// </summary>
		private const uint PT_MV_STRING8	= (MV_FLAG | PT_STRING8);
		private const uint PT_MV_I2		= (MV_FLAG | PT_I2);
		private const uint PT_MV_LONG		= (MV_FLAG | PT_LONG);
		private const uint PT_MV_R4		= (MV_FLAG | PT_R4);
		private const uint PT_MV_DOUBLE	= (MV_FLAG | PT_DOUBLE);
		private const uint PT_MV_CURRENCY	= (MV_FLAG | PT_CURRENCY);
		private const uint PT_MV_APPTIME	= (MV_FLAG | PT_APPTIME);
		private const uint PT_MV_SYSTIME	= (MV_FLAG | PT_SYSTIME);
		private const uint PT_MV_BINARY	= (MV_FLAG | PT_BINARY);
		private const uint PT_MV_UNICODE	= (MV_FLAG | PT_UNICODE);
		private const uint PT_MV_CLSID		= (MV_FLAG | PT_CLSID);
		private const uint PT_MV_I8		= (MV_FLAG | PT_I8);
		#endregion PropertyTypes
		#region AddressBook Flags
		/// <summary>
		/// Several of these flags share a bit: MAPI_ALLOW_OTHERS, MAPI_DIALOG and
		/// MAPI_DEFERRED_ERRORS are all 0x8. A bit's meaning therefore depends on the call it is
		/// passed to.
		/// </summary>
		private const uint MAPI_NEW_SESSION		= (0x00000002);
		private const uint MAPI_FORCE_DOWNLOAD		= (0x00001000);
		private const uint MAPI_LOGON_UI		= (0x00000001);
		private const uint MAPI_ALLOW_OTHERS		= (0x00000008);
		private const uint MAPI_EXPLICIT_PROFILE	= (0x00000010);
		private const uint MAPI_EXTENDED		= (0x00000020);
		private const uint MAPI_SERVICE_UI_ALWAYS	= (0x00002000);
		private const uint MAPI_NO_MAIL			= (0x00008000);
		private const uint MAPI_USE_DEFAULT		= (0x00000040);
		private const uint MAPI_UNICODE			= (0x80000000);
		private const uint AB_NO_DIALOG			= (0x00000001);
		private const uint MAPI_DIALOG			= (0x00000008);
		private const uint MDB_NO_DIALOG       	= (0x00000001);
		private const uint MDB_WRITE        		= (0x00000004);
		private const uint MAPI_DEFERRED_ERRORS 	= (0x00000008);
		private const uint MAPI_BEST_ACCESS 		= (0x00000010);
		private const uint MDB_TEMPORARY   		= (0x00000020);
		private const uint MDB_NO_MAIL			= (0x00000080);
		#endregion AddressBook Flags
		#region Events
		/// <summary>
		/// Each event mask is a single bit, so several can be combined with | into one mask.
		/// </summary>
		private const uint fnevCriticalError = 		(0x00000001);
		private const uint fnevNewMail = 			(0x00000002);
		private const uint fnevObjectCreated = 		(0x00000004);
		private const uint fnevObjectDeleted = 		(0x00000008);
		private const uint fnevObjectModified = 	(0x00000010);
		private const uint fnevObjectMoved = 		(0x00000020);
		private const uint fnevObjectCopied = 		(0x00000040);
		private const uint fnevSearchComplete = 	(0x00000080);
		private const uint fnevTableModified = 		(0x00000100);
		private const uint fnevStatusObjectModified = 	(0x00000200);
		private const uint fnevReservedForMapi = 	(0x40000000);
		private const uint fnevExtended = 			(0x80000000);
		//logoff flags
		private const uint MAPI_LOGOFF_SHARED =		(0x00000001);
		private const uint MAPI_LOGOFF_UI  =		(0x00000002);
		#endregion
		#region HRESULTs
		/// <summary>
		/// An HRESULT keeps severity in its top bit and facility in bits 16-26. For example,
		/// 0x80040111 splits into severity 1, facility 4 (FACILITY_ITF) and code 0x111, while
		/// 0x8007000E carries facility 7 (FACILITY_WIN32).
		/// </summary>
		private const uint FACILITY_NULL			= 0;
		private const uint FACILITY_RPC			= 1;
		private const uint FACILITY_DISPATCH		= 2;
		private const uint FACILITY_STORAGE		= 3;
		private const uint FACILITY_ITF			= 4;
		private const uint FACILITY_WIN32			= 7;
		private const uint FACILITY_WINDOWS		= 8;
		private const uint SEVERITY_SUCCESS		= 0;
		private const uint SEVERITY_ERROR			= 1;
		private const uint MAPI_E_CALL_FAILED		= 0x80004005;
		private const uint MAPI_E_NOT_ENOUGH_MEMORY	= 0x8007000E;
		private const uint MAPI_E_INVALID_PARAMETER	= 0x80070057;
		private const uint MAPI_E_INTERFACE_NOT_SUPPORTED=0x80004002;
		private const uint MAPI_E_NO_ACCESS		= 0x80070005;
		private const uint MAPI_E_NO_SUPPORT		= 0x80040102;
		private const uint MAPI_E_BAD_CHARWIDTH	= 0x80040103;
		private const uint MAPI_E_STRING_TOO_LONG	= 0x80040105;
		private const uint MAPI_E_UNKNOWN_FLAGS	= 0x80040106;
		private const uint MAPI_E_INVALID_ENTRYID	= 0x80040107;
		private const uint MAPI_E_INVALID_OBJECT	= 0x80040108;
		private const uint MAPI_E_OBJECT_CHANGED	= 0x80040109;
		private const uint MAPI_E_OBJECT_DELETED	= 0x8004010A;
		private const uint MAPI_E_BUSY			= 0x8004010B;
		private const uint MAPI_E_NOT_ENOUGH_DISK	= 0x8004010D;
		private const uint MAPI_E_NOT_ENOUGH_RESOURCES= 0x8004010E;
		private const uint MAPI_E_NOT_FOUND		= 0x8004010F;
		private const uint MAPI_E_VERSION		= 0x80040110;
		private const uint MAPI_E_LOGON_FAILED	= 0x80040111;
		private const uint MAPI_E_SESSION_LIMIT	= 0x80040112;
		private const uint MAPI_E_USER_CANCEL		= 0x80040113;
		private const uint MAPI_E_UNABLE_TO_ABORT	= 0x80040114;
		private const uint MAPI_E_NETWORK_ERROR	= 0x80040115;
		private const uint MAPI_E_DISK_ERROR		= 0x80040116;
		private const uint MAPI_E_TOO_COMPLEX		= 0x80040117;
		private const uint MAPI_E_BAD_COLUMN		= 0x80040118;
		private const uint MAPI_E_EXTENDED_ERROR	= 0x80040119;
		private const uint MAPI_E_COMPUTED		= 0x8004011A;
		private const uint MAPI_E_CORRUPT_DATA	= 0x8004011B;
		private const uint MAPI_E_UNCONFIGURED	= 0x8004011C;
		private const uint MAPI_E_FAILONEPROVIDER	= 0x8004011D;
		private const uint MAPI_E_UNKNOWN_CPID	= 0x8004011E;
		private const uint MAPI_E_UNKNOWN_LCID	= 0x8004011F;
		private const uint MAPI_E_PASSWORD_CHANGE_REQUIRED=0x80040120;
		private const uint MAPI_E_PASSWORD_EXPIRED	= 0x80040121;
		private const uint MAPI_E_INVALID_WORKSTATION_ACCOUNT=0x80040122;
		private const uint MAPI_E_INVALID_ACCESS_TIME	= 0x80040123;
		private const uint MAPI_E_ACCOUNT_DISABLED	= 0x80040124;
		private const uint MAPI_E_END_OF_SESSION	= 0x80040200;
		private const uint MAPI_E_UNKNOWN_ENTRYID	= 0x80040201;
		private const uint MAPI_E_MISSING_REQUIRED_COLUMN = 0x80040202;
		/// <summary>
		/// Codes named MAPI_W_ lack the top severity bit, so they are success codes that carry a
		/// warning, not failures.
		/// </summary>
		private const uint MAPI_W_NO_SERVICE		= 0x00040203;
		private const uint MAPI_E_BAD_VALUE		= 0x80040301;
		private const uint MAPI_E_INVALID_TYPE	= 0x80040302;
		private const uint MAPI_E_TYPE_NO_SUPPORT	= 0x80040303;
		private const uint MAPI_E_UNEXPECTED_TYPE	= 0x80040304;
		private const uint MAPI_E_TOO_BIG		= 0x80040305;
		private const uint MAPI_E_DECLINE_COPY	= 0x80040306;
		private const uint MAPI_E_UNEXPECTED_ID	= 0x80040307;
		private const uint MAPI_W_ERRORS_RETURNED	= 0x00040380;
		private const uint MAPI_E_UNABLE_TO_COMPLETE=0x80040400;
		private const uint MAPI_E_TIMEOUT		= 0x80040401;
		private const uint MAPI_E_TABLE_EMPTY		= 0x80040402;
		private const uint MAPI_E_TABLE_TOO_BIG	= 0x80040403;
		private const uint MAPI_E_INVALID_BOOKMARK= 0x80040405;
		private const uint MAPI_W_POSITION_CHANGED= 0x00040481;
		private const uint MAPI_W_APPROX_COUNT	= 0x00040482;
		private const uint MAPI_E_WAIT		= 0x80040500;
		private const uint MAPI_E_CANCEL		= 0x80040501;
		private const uint MAPI_E_NOT_ME		= 0x80040502;
		private const uint MAPI_W_CANCEL_MESSAGE	= 0x00040580;
		private const uint MAPI_E_CORRUPT_STORE	= 0x80040600;
		private const uint MAPI_E_NOT_IN_QUEUE	= 0x80040601;
		private const uint MAPI_E_NO_SUPPRESS		= 0x80040602;
		private const uint MAPI_E_COLLISION		= 0x80040604;
		private const uint MAPI_E_NOT_INITIALIZED	= 0x80040605;
		private const uint MAPI_E_NON_STANDARD	= 0x80040606;
		private const uint MAPI_E_NO_RECIPIENTS	= 0x80040607;
		private const uint MAPI_E_SUBMITTED		= 0x80040608;
		private const uint MAPI_E_HAS_FOLDERS		= 0x80040609;
		private const uint MAPI_E_HAS_MESSAGES	= 0x8004060A;
		private const uint MAPI_E_FOLDER_CYCLE	= 0x8004060B;
		private const uint MAPI_W_PARTIAL_COMPLETION=0x00040680;
		private const uint MAPI_E_AMBIGUOUS_RECIP	= 0x80040700;

		private const uint MAPI_STORE = 1;
		private const uint MAPI_ADDRBOOK = 2;
		private const uint MAPI_FOLDER = 3;
		private const uint MAPI_ABCONT = 4;
		private const uint MAPI_MESSAGE        = 5;
		private const uint MAPI_MAILUSER       = 6;
		private const uint MAPI_ATTACH         = 7;
		private const uint MAPI_DISTLIST       = 8;
		private const uint MAPI_PROFSECT       = 9;
		private const uint MAPI_STATUS         = 10;
		private const uint MAPI_SESSION        = 11;
		private const uint MAPI_FORMINFO       = 12;
		#endregion HRESULTs

		private const int WM_USER = 0x00000400;
		/// <summary>
		/// The wrappers below compare HRESULTs against the literal 0 rather than this constant;
		/// both mean success.
		/// </summary>
		private const uint S_OK = 0x00000000;
		private const uint MV_FLAG = 0x00001000;
		/// <summary>
		/// GetProfileName looks for this resource type in the status table to pick the row whose
		/// display name it returns.
		/// </summary>
		private const uint MAPI_SUBSYSTEM = (39);
		#endregion Constants
	#region structs
		/// <summary>
		/// Native SPropValue is 16 bytes: a 4-byte tag, 4 bytes of padding, and an 8-byte union at
		/// offset 8 wide enough for a double, an Int64 or a FILETIME. Every field at offset 8
		/// overlays the others, so only the one matching the tag's type holds a meaningful value.
		/// SRow steps through property arrays in 16-byte strides to match this Size.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Pack=1, Size=16)] 
		private struct SPropValue
		{
			#region fields
			[FieldOffset(0)] public ADXMapiTags ulPropTag;
			[FieldOffset(4)] public uint dwAlignPad;
			[FieldOffset(8)] public short i;
			[FieldOffset(8)] public int l;
			[FieldOffset(8)] public uint ul;
			[FieldOffset(8), MarshalAs(UnmanagedType.R4)] public float flt;
			[FieldOffset(8), MarshalAs(UnmanagedType.R8)] public double dbl;
			[FieldOffset(8), MarshalAs(UnmanagedType.Bool)] public bool b;
			[FieldOffset(8)] public CURRENCY cur;
			[FieldOffset(8), MarshalAs(UnmanagedType.R8)] public double at;
			[FieldOffset(8)] public FILETIME ft;
			[FieldOffset(8)] public IntPtr ptr;
			[FieldOffset(8)] public Int64 li;
			[FieldOffset(8)] public SShortArray MVi;
			[FieldOffset(8)] public SLongArray MVI;
			[FieldOffset(8)] public SRealArray MVflt;
			[FieldOffset(8)] public SDoubleArray MVdbl;
			[FieldOffset(8)] public SCurrencyArray MVcur;
			[FieldOffset(8)] public SAppTimeArray MVat;
			[FieldOffset(8)] public SDateTimeArray MVft;
			[FieldOffset(8)] public SBinaryArray MVbin;
			[FieldOffset(8)] public SLPSTRArray MVszA;
			[FieldOffset(8)] public SWStringArray MVszW;
			[FieldOffset(8)] public SGuidArray MVguid;
			[FieldOffset(8)] public SLargeIntegerArray MVli;
			[FieldOffset(8)] public uint err;
			[FieldOffset(8)] public int x;
			/// <summary>
			/// For multi-valued types, the count occupies offset 8 and the array pointer offset 12.
			/// Only Free reads this field, for the PT_MV_* tags and PT_BINARY.
			/// </summary>
			[FieldOffset(12)] public IntPtr ptrArray;
			#endregion fields
			#region properties
			/// <summary>
			/// Reads a null-terminated ANSI string at the address in ptr; it is meaningful only
			/// when the tag's type is PT_STRING8.
			/// </summary>
			public string lpszA
			{
				get
				{
					return Marshal.PtrToStringAnsi(ptr);
				}
			}
			/// <summary>
			/// Reads a null-terminated UTF-16 string at ptr; it is meaningful only when the tag's
			/// type is PT_UNICODE.
			/// </summary>
			public string lpszW
			{
				get
				{
					return Marshal.PtrToStringUni(ptr);
				}
			}
			/// <summary>
			/// PtrToStringAuto chooses ANSI or Unicode by platform, not by the tag, so lpszA or
			/// lpszW fits better when the type is known.
			/// </summary>
			public string lpsz
			{
				get
				{
					return Marshal.PtrToStringAuto(ptr);
				}
			}
			/// <summary>
			/// All fields are zero, so the tag is 0 and Free matches no case and releases nothing.
			/// </summary>
			public static SPropValue Empty
			{
				get
				{
					return new SPropValue();
				}
			}
			#endregion properties
			#region methods
			/// <summary>
			/// Releases the HGlobal buffer this value owns, chosen by the tag's type. For
			/// PT_UNICODE and PT_CLSID it frees ptr; for PT_BINARY and the multi-valued types it
			/// frees ptrArray. As a value type, only the variable Free is called on has its
			/// pointers cleared, for example the array element in SRow.Free, not other copies.
			/// </summary>
			public void Free()
			{
				bool ptrDeleted = false;
				// Exceptions raised while freeing are caught and ignored, and the pointers stay
				// set unless a free succeeded.
				try
				{
					// For example, a tag whose low word is 0x001F gives type 31, which is
					// PT_UNICODE.
					uint type = ((uint) this.ulPropTag) & 0x0000FFFF;
					switch(type)
					{
						// These single-valued types own a separately allocated buffer at offset 8.
						// Other single-valued types keep their value inline in the union and need
						// no freeing.
						case PT_UNICODE:
						case PT_CLSID:
							if(this.ptr != IntPtr.Zero)
							{
								Marshal.FreeHGlobal(this.ptr);
								ptrDeleted = true;
							}
							break;
						case PT_BINARY:
						case PT_MV_I2:
						case PT_MV_LONG:
						case PT_MV_R4:
						case PT_MV_DOUBLE:
						case PT_MV_CURRENCY:
						case PT_MV_APPTIME:
						case PT_MV_I8:
						case PT_MV_STRING8:
						case PT_MV_BINARY:
						case PT_MV_UNICODE:
						case PT_MV_SYSTIME:
						case PT_MV_CLSID:
							if(this.ptrArray != IntPtr.Zero)
							{
								Marshal.FreeHGlobal(this.ptrArray);
								ptrDeleted = true;
							}
							break;
					}
				}
				catch
				{
				}
				finally
				{
					// Both pointer fields are cleared after a successful free, so a second Free on
					// the same variable sees zero and frees nothing.
					if(ptrDeleted)
					{
						this.ptr = IntPtr.Zero;
						this.ptrArray = IntPtr.Zero;
					}
				}
			}
			#endregion methods
		}

		/// <summary>
		/// Managed wrapper over a native SRow: padding at 0, cValues at 4 and lpProps at 8, 12
		/// bytes in all. fromMapi tells Free whether the property array came from MAPI, freed with
		/// MAPIFreeBuffer, or was built here in HGlobal memory.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		private struct SRow
		{
			#region fields
			private bool fromMapi;
			public SPropValue[] columns;
			private IntPtr lpsRowPtr;
			private IntPtr lpPropsPtr;
			#endregion fields
			#region constructors
			/// <summary>
			/// Builds a native copy of the given values in new HGlobal memory through Initialize.
			/// </summary>
			public SRow(SPropValue[] columns)
			{
				this.fromMapi = false;
				this.columns = columns;
				this.lpsRowPtr = IntPtr.Zero;
				this.lpPropsPtr = IntPtr.Zero;
				this.Initialize();
			}
			public SRow(int columnCount)
			{
				this.fromMapi = false;
				this.columns = new SPropValue[columnCount];
				this.lpsRowPtr = IntPtr.Zero;
				this.lpPropsPtr = IntPtr.Zero;
				this.Initialize();
			}
			/// <summary>
			/// Writes the row header into caller-owned memory at basePtr instead of allocating 12
			/// bytes; SRowSet uses this for each slot of its block.
			/// </summary>
			public SRow(IntPtr basePtr, int columnCount)
			{
				this.fromMapi = false;
				this.columns = new SPropValue[columnCount];
				this.lpsRowPtr = basePtr;
				this.lpPropsPtr = IntPtr.Zero;
				this.Initialize();
			}
			/// <summary>
			/// Wraps a row MAPI returned by reading the count at +4 and the property pointer at +8,
			/// then copying each 16-byte SPropValue into columns. For example, a row with 3 values
			/// copies from lpProps, lpProps+16 and lpProps+32. The copies share string pointers
			/// with the MAPI buffer, so strings must be read before Free.
			/// </summary>
			public SRow(IntPtr lpRow)
			{
				this.fromMapi = true;
				this.lpsRowPtr = lpRow;
				this.lpPropsPtr = Marshal.ReadIntPtr(new IntPtr(((int)this.lpsRowPtr) + 8));
				this.columns = new SPropValue[Marshal.ReadInt32(new IntPtr(((int)this.lpsRowPtr) + 4))];
				Type srpType = typeof(SPropValue);
				for(int i = 0; i < this.columns.Length; i++)
				{
					this.columns[i] = (SPropValue) Marshal.PtrToStructure(new IntPtr(((int)this.lpPropsPtr) + i*16), srpType);
				}
			}
			#endregion constructors
			#region methods
			/// <summary>
			/// Writes 0 at offset 0 and the count at +4. For a non-empty row it allocates
			/// columns.Length * 16 bytes for the values, stores that pointer at +8 and marshals
			/// each column into it; 2 columns give a 32-byte buffer with values at +0 and +16. With
			/// zero columns no buffer is allocated and the slot at +8 is left as it was.
			/// </summary>
			private void Initialize()
			{
				if(this.lpsRowPtr == IntPtr.Zero)
					this.lpsRowPtr = Marshal.AllocHGlobal(4 + 4 + 4);
				Marshal.WriteInt32(this.lpsRowPtr, 0);
				if(this.columns.Length > 0)
				{
					this.lpPropsPtr = Marshal.AllocHGlobal(this.columns.Length * 16);
					Marshal.WriteInt32(new IntPtr(((int)this.lpsRowPtr) + 8), (int)this.lpPropsPtr);
				}
				Marshal.WriteInt32(new IntPtr(((int)this.lpsRowPtr) + 4), this.columns.Length);
				for(int i = 0; i < this.columns.Length; i++)
				{
					// fDeleteOld is false because the target memory was just allocated and holds
					// no earlier structure to release.
					Marshal.StructureToPtr(this.columns[i], new IntPtr(((int)this.lpPropsPtr) + i*16), false);
				}
			}
			#endregion methods
			#region properties
			/// <summary>
			/// This is the address to pass where native code expects an SRow pointer.
			/// </summary>
			public IntPtr NativePtr
			{
				get
				{
					return this.lpsRowPtr;
				}
			}
			/// <summary>
			/// The default struct has zero pointers and a null columns array; Free returns at once
			/// because lpsRowPtr is zero.
			/// </summary>
			public static SRow Empty
			{
				get
				{
					return new SRow();
				}
			}
			#endregion properties
			#region Mehods
			/// <summary>
			/// For rows from MAPI, only the property array is freed, because the 12-byte row header
			/// lies inside the row-set buffer MAPI returned and goes with it.
			/// </summary>
			public void Free()
			{
				if(this.lpsRowPtr != IntPtr.Zero)
				{
					if(this.fromMapi)
					{
						Mapi.MAPIFreeBuffer(this.lpPropsPtr);
						// Zeroing lpProps in the native row stops FreeProws, which frees each
						// row's lpProps, from freeing this buffer a second time when SRowSet.Free
						// runs afterwards.
						Marshal.WriteIntPtr(new IntPtr(((int)this.lpsRowPtr) + 8), IntPtr.Zero);
					}
					else
					{
						// For rows built here, each column's own buffers are freed first, then the
						// property array, then the row memory.
						for(int i = 0; i < this.columns.Length; i++)
						{
							this.columns[i].Free();
						}
						Marshal.FreeHGlobal(this.lpPropsPtr);
						Marshal.FreeHGlobal(this.lpsRowPtr);
					}
				}
			}
			#endregion methods
		}
		/// <summary>
		/// Native SRowSet layout is a 4-byte cRows followed by cRows consecutive 12-byte SRow
		/// entries.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		private struct SRowSet
		{
			#region fields
			public SRow[] rows;
			private IntPtr lpRowSetPtr;
			#endregion fields
			#region constructors
			/// <summary>
			/// Allocates 4 + 12 * n bytes and builds each row in place with zero columns, turning a
			/// rowCount of 0 or less into 1. For example, rowCount 3 allocates 40 bytes, with rows
			/// at offsets 4, 16 and 28.
			/// </summary>
			public SRowSet(int rowCount, int columnCount)
			{
				int _rowCount = (rowCount <= 0)? 1 : rowCount;
				this.lpRowSetPtr = Marshal.AllocHGlobal(4 + (4 + 4 + 4) * _rowCount);
				this.rows = new SRow[_rowCount];
				Marshal.WriteInt32(this.lpRowSetPtr, this.rows.Length);
				IntPtr basePtr = new IntPtr(((int)this.lpRowSetPtr) + 4);
				for(int i = 0; i < this.rows.Length; i++)
					this.rows[i] = new SRow(new IntPtr(((int)basePtr) + ((4 + 4 + 4) * i)), 0);
			}
			/// <summary>
			/// Wraps a QueryRows result by reading cRows and building each SRow from the MAPI-owned
			/// entry at 4 + i*12, which marks every row fromMapi.
			/// </summary>
			public SRowSet(IntPtr lpRows)
			{
				this.lpRowSetPtr = lpRows;
				this.rows = new SRow[Marshal.ReadInt32(this.lpRowSetPtr)];
				for(int i = 0; i < this.rows.Length; i++)
					this.rows[i] = new SRow(new IntPtr(((int)this.lpRowSetPtr) + 4 + i*(4 + 4 + 4)));
			}
			#endregion constructors
			#region properties
			public IntPtr NativePtr
			{
				get
				{
					return this.lpRowSetPtr;
				}
			}
			/// <summary>
			/// Each read allocates a new one-row native block rather than returning a shared value.
			/// </summary>
			public static SRowSet Empty
			{
				get
				{
					return new SRowSet(1, 0);
				}
			}
			#endregion properties
			#region methods
			/// <summary>
			/// Call this after each row's Free; with the lpProps slots already zeroed, FreeProws
			/// has only the row set itself left to release.
			/// </summary>
			public void Free()
			{
				if(this.lpRowSetPtr != IntPtr.Zero)
				{
					FreeProws(this.lpRowSetPtr);
				}
			}
			#endregion methods
		}
	#endregion structs
	#region APIs
		[DllImport("MAPI32.DLL", CharSet=CharSet.Auto, EntryPoint="MAPILogonEx@20")]
		private static extern int MAPILogonEx(uint ulUIParam,
											[In] [MarshalAs(UnmanagedType.LPWStr)] string lpszProfileName, 
											[In] [MarshalAs(UnmanagedType.LPWStr)] string lpszPassword, 
											uint flFlags, out IntPtr lppSession);
		[DllImport("MAPI32.DLL", CharSet=CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall, EntryPoint="FreeProws@4")]
		private static extern void FreeProws([In] IntPtr prows);
		/// <summary>
		/// Releases a buffer that MAPI allocated; SRow.Free uses it for property arrays from MAPI
		/// rows.
		/// </summary>
		[DllImport("MAPI32.DLL", CharSet=CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.StdCall, EntryPoint="MAPIFreeBuffer@4")]
		public static extern void MAPIFreeBuffer([In] IntPtr lpBuffer);
	#endregion APIs
	#region wrappers
		/// <summary>
		/// Returns the MAPI profile name from the session status table.
		/// Throws InvalidCastException.
		/// </summary>
		/// <returns>MAPI profle name</returns>
		public static string GetProfileName()
		{
			// Each step runs only if the one before returned 0 or produced a non-null object. Any
			// failure skips straight to cleanup and returns an empty string.
			IMAPITable tblStatus = null;
			IMAPISession session = null;
			string profile = string.Empty;
			IntPtr lpStatusTblPtr = IntPtr.Zero;
			IntPtr lpSessionPtr = IntPtr.Zero;
			IntPtr lpRowsPtrs = IntPtr.Zero;
			try
			{
				// The flags passed are MAPI_EXTENDED | MAPI_DIALOG = 0x20 | 0x8 = 0x28.
				if(Mapi.MAPILogonEx(0, string.Empty, string.Empty, Mapi.MAPI_EXTENDED | Mapi.MAPI_DIALOG, out lpSessionPtr) == 0)
				{
					if((session = (IMAPISession)Marshal.GetObjectForIUnknown(lpSessionPtr)) != null)
					{
						if(session.GetStatusTable(0, out lpStatusTblPtr) == 0)
						{
							if((tblStatus = (IMAPITable)Marshal.GetObjectForIUnknown(lpStatusTblPtr)) != null)
							{
								int rowCount = 0;
								if(tblStatus.GetRowCount(0, out rowCount) == 0)
								{
									// Asks for as many rows as GetRowCount reported, so the whole
									// table comes back in one call.
									if(tblStatus.QueryRows(rowCount, 0, out lpRowsPtrs) == 0)
									{
										uint resourceType = 0;
										SRowSet lpRowSet = SRowSet.Empty;
										try
										{
											lpRowSet = new SRowSet(lpRowsPtrs);
											// Each row resets profile, then picks up the display
											// name and the resource type; if both name tags
											// appear, the later column wins. The loop stops at the
											// first row with type MAPI_SUBSYSTEM and a non-empty
											// name. If no row matches, profile keeps the name from
											// the last row scanned, which may be empty.
											for(int i=0; i < lpRowSet.rows.Length; i++)
											{
												resourceType = 0;
												SRow row = lpRowSet.rows[i];
												profile = string.Empty;
												for(int j = 0; j < row.columns.Length; j++)
												{
													if(row.columns[j].ulPropTag == ADXMapiTags.PR_DISPLAY_NAME)
													{
														profile = row.columns[j].lpszA;
														continue;
													}
													if(row.columns[j].ulPropTag == ADXMapiTags.PR_DISPLAY_NAME_W)
													{
														profile = row.columns[j].lpszW;
														continue;
													}
													if(row.columns[j].ulPropTag == ADXMapiTags.PR_RESOURCE_TYPE)
													{
														resourceType = row.columns[j].ul;
														continue;
													}
												}

												if(resourceType == MAPI_SUBSYSTEM && profile != string.Empty)
													break;
											}
										}
										finally
										{
											// Rows are freed before the row set so that FreeProws
											// finds their property pointers already cleared.
											for(int i=0; i < lpRowSet.rows.Length; i++)
												lpRowSet.rows[i].Free();
											lpRowSet.Free();
										}
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// GetObjectForIUnknown gives each RCW its own reference, while the out pointer
				// holds the reference from the call. Both the RCW and the raw pointer are
				// therefore released.
				if(tblStatus != null)
					Marshal.ReleaseComObject(tblStatus);
				if(lpStatusTblPtr != IntPtr.Zero)
					Marshal.Release(lpStatusTblPtr);
				if(session != null)
					Marshal.ReleaseComObject(session);
				if(lpSessionPtr != IntPtr.Zero)
					Marshal.Release(lpSessionPtr);
			}	
			return profile;
		}
		/// <summary>
		/// Runs the same status-table scan as the parameterless overload but takes the session from
		/// an existing COM object instead of logging on. A null argument returns an empty string
		/// before anything is acquired.
		/// </summary>
		public static string GetProfileName(object mapiObject)
		{
			IMAPITable tblStatus = null;
			IMAPISession session = null;
			string profile = string.Empty;
			IntPtr lpStatusTblPtr = IntPtr.Zero;
			IntPtr lpSessionPtr = IntPtr.Zero;
			IntPtr lpRowsPtrs = IntPtr.Zero;
			IntPtr unkPtr = IntPtr.Zero;
			try
			{
				if(mapiObject == null)
					return profile;
				// GetIUnknownForObject adds a reference, which the finally block drops through
				// unkPtr.
				unkPtr = Marshal.GetIUnknownForObject(mapiObject);
				Guid iidIMsgStore = new Guid("00020300-0000-0000-C000-000000000046");
				// The HRESULT from QueryInterface is ignored; only a non-zero pointer is checked,
				// and that result is then used as IMAPISession.
				Marshal.QueryInterface(unkPtr, ref iidIMsgStore, out lpSessionPtr);
				if(lpSessionPtr != IntPtr.Zero)
				{
					if((session = (IMAPISession)Marshal.GetObjectForIUnknown(lpSessionPtr)) != null)
					{
						if(session.GetStatusTable(0, out lpStatusTblPtr) == 0)
						{
							if((tblStatus = (IMAPITable)Marshal.GetObjectForIUnknown(lpStatusTblPtr)) != null)
							{
								int rowCount = 0;
								if(tblStatus.GetRowCount(0, out rowCount) == 0)
								{
									if(tblStatus.QueryRows(rowCount, 0, out lpRowsPtrs) == 0)
									{
										uint resourceType = 0;
										SRowSet lpRowSet = SRowSet.Empty;
										try
										{
											lpRowSet = new SRowSet(lpRowsPtrs);
											for(int i=0; i < lpRowSet.rows.Length; i++)
											{
												resourceType = 0;
												SRow row = lpRowSet.rows[i];
												profile = string.Empty;
												for(int j = 0; j < row.columns.Length; j++)
												{
													if(row.columns[j].ulPropTag == ADXMapiTags.PR_DISPLAY_NAME)
													{
														profile = row.columns[j].lpszA;
														continue;
													}
													if(row.columns[j].ulPropTag == ADXMapiTags.PR_DISPLAY_NAME_W)
													{
														profile = row.columns[j].lpszW;
														continue;
													}
													if(row.columns[j].ulPropTag == ADXMapiTags.PR_RESOURCE_TYPE)
													{
														resourceType = row.columns[j].ul;
														continue;
													}
												}

												if(resourceType == MAPI_SUBSYSTEM && profile != string.Empty)
													break;
											}
										}
										finally
										{
											for(int i=0; i < lpRowSet.rows.Length; i++)
												lpRowSet.rows[i].Free();
											lpRowSet.Free();
										}
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				if(tblStatus != null)
					Marshal.ReleaseComObject(tblStatus);
				if(lpStatusTblPtr != IntPtr.Zero)
					Marshal.Release(lpStatusTblPtr);
				if(session != null)
					Marshal.ReleaseComObject(session);
				if(lpSessionPtr != IntPtr.Zero)
					Marshal.Release(lpSessionPtr);
				// unkPtr is released last; the interface pointer obtained from it was released
				// above under its own reference.
				if(unkPtr != IntPtr.Zero)
					Marshal.Release(unkPtr);
			}	
			return profile;
		}
		#endregion wrappers
	}	
}
