/*
 * Declares the native DSS library's entry points and the struct layouts they exchange.
 * DssOpenFileW returns a uint handle through its out parameter, and every later call takes that
 * handle first until DssCloseFile; the tests show a file only opens between DssHeaderInitialize
 * and DssHeaderFinalize. Each call returns a DssHeaderResult and hands data back through out
 * parameters, caller-supplied StringBuilder buffers or caller-allocated arrays. The structs use
 * sequential layout so each field sits where the native side expects it, with strings as fixed
 * ANSI buffers and lists as fixed-size embedded arrays.
 */
namespace DSS.DssFormat
{
	using System.Runtime.InteropServices;
	using System.Text;

	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// Native DSS Format Library ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  The calls of the native DSS format library (DssFormat.dll, libDssFormat.so).
	/// </summary>
	internal static class DssFormatWrapper
	{
		/// <summary>
		/// No extension is given, so the runtime's probing adds the platform prefix and suffix and
		/// finds DssFormat.dll on Windows or libDssFormat.so on Linux.
		/// </summary>
		const string DllName = "DssFormat";

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Native Structures ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		/// <summary> A date and time. </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct DSSTIME
		{
			/// <summary>
			/// Six 16-bit parts make a 12-byte block with no padding; the test helper writes each
			/// time in exactly this shape, year first.
			/// </summary>
			public ushort Year;
			public ushort Month;
			public ushort Day;
			public ushort Hour;
			public ushort Minute;
			public ushort Second;
		}

		/// <summary> The header of a DSS file. </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct DSSHEADERINFO
		{
			public uint LicenseID;
			/// <summary>
			/// SizeConst adds one for the terminating null, so the buffer holds the length constant
			/// in characters; a longer string is cut to fit when marshaled in.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DssHeaderControl.DssLengthAuthorID + 1)]
			public string AuthorID;
			public uint JobNumber;
			public uint ObjectWord;
			public uint ProcessWord;
			public uint StatusWord;
			/// <summary>
			/// Both times are embedded inline, 12 bytes each, one after the other.
			/// </summary>
			public DSSTIME RecStartDateTime;
			public DSSTIME RecEndDateTime;
			public uint RecTimeLength;
			public uint AttributeFlag;
			public uint PriorityLevel;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DssHeaderControl.DssLengthTypistID + 1)]
			public string TypistID;
			/// <summary>
			/// The capacity sits just before the array; the array itself always has
			/// DssSizeIndexMark slots, whatever number is in use, and the tests read the capacity
			/// back as 32.
			/// </summary>
			public uint IndexMarkCapacity;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DssHeaderControl.DssSizeIndexMark)]
			public uint[] IndexMarks;
		}

		/// <summary> An option item. </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct DSSOPTIONITEM
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DssHeaderControl.DssLengthOptionItemNamePro + 1)]
			public string Name;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DssHeaderControl.DssLengthOptionItemID + 1)]
			public string Id;
		}

		/// <summary> A verbal comment. </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct DSSVERBALCOMMENT
		{
			public uint StartTime;
			public uint EndTime;
		}

		/// <summary> The optional header of a DSS file. </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct DSSOPTIONALINFO
		{
			public uint PlaybackPosition;
			public uint Quality;
			public uint DssStatus;
			public uint PriorityStatus;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DssHeaderControl.DssLengthWorktypeID + 1)]
			public string WorkTypeID;
			public uint OptionItemCapacitiy;
			/// <summary>
			/// Each element holds two string buffers, so the array is not blittable and the
			/// marshaler copies every element's buffers field by field.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DssHeaderControl.DssSizeOptionItem)]
			public DSSOPTIONITEM[] OptionItems;
			public uint VerbalCommentCapacitiy;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DssHeaderControl.DssSizeVerbalComment)]
			public DSSVERBALCOMMENT[] VerbalComments;
			/// <summary>
			/// The tests show a 120-character note read back as 100 characters.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = DssHeaderControl.DssLengthNotes + 1)]
			public string Notes;
		}

		/// <summary> The details of the recording quality. </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct DSSQUALITYDETAIL
		{
			/// <summary>
			/// Channels and BitsPerSample share one 32-bit word; the test helper writes 1 | 16
			/// &lt;&lt; 16 there, which on a little-endian machine reads back as Channels 1 and
			/// BitsPerSample 16.
			/// </summary>
			public uint Quality;
			public ushort Channels;
			public ushort BitsPerSample;
			public uint SamplesPerSec;
			public uint BitsPerSec;
		}

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Library & File ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		[DllImport(DllName)] internal static extern DssHeaderResult DssHeaderInitialize();
		/// <summary>
		/// The tests show that a control opened before this call then reads defaults, and no file
		/// opens again until DssHeaderInitialize is called.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssHeaderFinalize();
		/// <summary>
		/// CharSet.Unicode passes the path as UTF-16, so characters outside the ANSI code page
		/// reach the native side unchanged.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Unicode)] internal static extern DssHeaderResult DssOpenFileW(out uint handle, string path);
		[DllImport(DllName)] internal static extern DssHeaderResult DssCloseFile(uint handle);
		/// <summary>
		/// Format and encryption status come back as raw uint codes that map onto DssFileFormat and
		/// DssEncryptStatus.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetFileFormat(uint handle, out uint fileFormat);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetEncryptStatus(uint handle, out uint encryptStatus);

		///////////////////////////////////////////////////////////////////////
		///////////////////////// File Header ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetHeaderInfo(uint handle, out DSSHEADERINFO info);
		/// <summary>
		/// ref marshals the whole struct into native memory; the tests show that the start time and
		/// license ID in it are not stored.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetHeaderInfo(uint handle, ref DSSHEADERINFO info);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetLicenseID(uint handle, out uint licenseID);
		/// <summary>
		/// The native side writes into the caller's StringBuilder, whose capacity bounds what is
		/// marshaled back, so it must be sized before the call to hold the longest ID plus its
		/// terminator.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssGetAuthorID(uint handle, StringBuilder authorID);
		/// <summary>
		/// The managed string is converted to the ANSI code page on the way in.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssSetAuthorID(uint handle, string authorID);
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssGetTypistID(uint handle, StringBuilder typistID);
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssSetTypistID(uint handle, string typistID);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetJobNumber(uint handle, out uint jobNumber);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetJobNumber(uint handle, uint jobNumber);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetObjectWord(uint handle, out uint objectWord);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetObjectWord(uint handle, uint objectWord);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetProcessWord(uint handle, out uint processWord);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetProcessWord(uint handle, uint processWord);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetStatusWord(uint handle, out uint statusWord);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetStatusWord(uint handle, uint statusWord);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetPriorityLevel(uint handle, out uint priorityLevel);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetPriorityLevel(uint handle, uint priorityLevel);
		/// <summary>
		/// The start time has only a getter, while the end time has both a getter and a setter.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetRecStartDateTime(uint handle, out DSSTIME time);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetRecEndDateTime(uint handle, out DSSTIME time);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetRecEndDateTime(uint handle, ref DSSTIME time);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetRecTimeLength(uint handle, out uint timeLength);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetRecTimeLength(uint handle, uint timeLength);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetAttributeFlag(uint handle, out uint attributeFlag);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetAttributeFlag(uint handle, uint attributeFlag);

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Index Marks ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetIndexMarkCapacity(uint handle, out uint capacity);
		/// <summary>
		/// [In, Out] makes the marshaler copy what the native side writes back into the caller's
		/// array instead of treating the array as input only.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetIndexMarks(uint handle, [In, Out] uint[] indexMarks, out uint count, uint maxCount);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetIndexMarks(uint handle, uint[] indexMarks, uint count);
		/// <summary>
		/// Marks are given by position value rather than by index; the tests show inserts land in
		/// sorted order, and deleting an absent position or inserting into a full list fails.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssInsertIndexMark(uint handle, uint position);
		[DllImport(DllName)] internal static extern DssHeaderResult DssDeleteIndexMark(uint handle, uint position);

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Optional Header ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetOptionalHeaderInfo(uint handle, out DSSOPTIONALINFO optional);
		/// <summary>
		/// ref marshals the optional struct in, including its fixed item and comment arrays.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetOptionalHeaderInfo(uint handle, ref DSSOPTIONALINFO optional);
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssGetWorkTypeID(uint handle, StringBuilder workTypeID);
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssSetWorkTypeID(uint handle, string workTypeID);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetQuality(uint handle, out uint quality);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetQualityDetail(uint handle, out DSSQUALITYDETAIL qualityDetail);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetDssStatus(uint handle, out uint dssStatus);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetDssStatus(uint handle, uint dssStatus);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetPriorityStatus(uint handle, out uint priorityStatus);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetPriorityStatus(uint handle, uint priorityStatus);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetPlaybackPosition(uint handle, out uint playbackPosition);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetPlaybackPosition(uint handle, uint playbackPosition);
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssGetNotes(uint handle, StringBuilder notes);
		[DllImport(DllName, CharSet = CharSet.Ansi)] internal static extern DssHeaderResult DssSetNotes(uint handle, string notes);
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetOptionItemCapacity(uint handle, out uint capacity);
		/// <summary>
		/// An array of DSSOPTIONITEM holds strings and is not blittable, so by default it would be
		/// copied in only; [In, Out] is what brings the filled items back.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetOptionItems(uint handle, [In, Out] DSSOPTIONITEM[] optionItems, out uint count, uint maxCount);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetOptionItems(uint handle, DSSOPTIONITEM[] optionItems, uint count);

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Verbal Comments ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetVerbalCommentCapacity(uint handle, out uint capacity);
		/// <summary>
		/// Comments are blittable, but [In, Out] still states that the filled array is returned.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssGetVerbalComments(uint handle, [In, Out] DSSVERBALCOMMENT[] verbalComments, out uint count, uint maxCount);
		[DllImport(DllName)] internal static extern DssHeaderResult DssSetVerbalComments(uint handle, DSSVERBALCOMMENT[] verbalComments, uint count);
		/// <summary>
		/// ref passes a single comment by address; the tests show it is placed in start-time order.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssInsertVerbalComment(uint handle, ref DSSVERBALCOMMENT verbalComment);
		/// <summary>
		/// The tests delete a comment by passing its start time: passing 100 removes the comment
		/// that starts at 100.
		/// </summary>
		[DllImport(DllName)] internal static extern DssHeaderResult DssDeleteVerbalComment(uint handle, uint position);
	}
}
