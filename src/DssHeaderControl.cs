namespace DSS.DssFormat
{
	using System;
	using System.Text;

	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Constant Definitions ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  DSS header control core class.
	/// </summary>
	public sealed class DssHeaderControl :
		IDisposable
	{
		/// <summary> Maximum length of author ID (unit = byte). </summary>
		public const int DssLengthAuthorID			= 16;
		/// <summary> Maximum length of typist ID  (unit = byte). </summary>
		public const int DssLengthTypistID			= 16;
		/// <summary> Maximum length of work type ID  (unit = byte). </summary>
		public const int DssLengthWorktypeID		= 16;
		/// <summary> Maximum length of option item name (unit = byte). </summary>
		public const int DssLengthOptionItemName	= 8;
		/// <summary> Maximum length of option item name in DSS Pro (unit = byte). </summary>
		public const int DssLengthOptionItemNamePro	= 16;
		/// <summary> Maximum length of option item ID (maximum length of patient ID, unit = byte). </summary>
		public const int DssLengthOptionItemID		= 20;
		/// <summary> Maximum length of notes (unit = byte). </summary>
		public const int DssLengthNotes				= 100;

		/// <summary> Maximum number of items of index mark. </summary>
		public const int DssSizeIndexMark			= 32;
		/// <summary> Maximum number of items of verbal comment. </summary>
		public const int DssSizeVerbalComment		= 32;
		/// <summary> Maximum number of items of option item. </summary>
		public const int DssSizeOptionItem			= 10;

		/// <summary> Minimum level of DSS Priority. </summary>
		public const int DssMinPriorityLevel = 0;
		/// <summary> Maximum level of DSS Priority. </summary>
		public const int DssMaxPriorityLevel = 15;

		/// <summary> Minimum value of DSS Job Number. </summary>
		public const int DssMinJobNumber = 1;
		/// <summary> Maximum value of DSS Job Number. </summary>
		public const int DssMaxJobNumber = 99999999;

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Member Variable & member variable Function ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		static bool enableThrowException = false;

		uint handle;
		string filePath;
		int optionItemCapacity;
		DssHeaderIndexMarks indexmarks;
		DssHeaderVerbalComments verbalComments;


		///////////////////////////////////////////////////////////////////////
		///////////////////////// Constructor / destructor ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		DssHeaderControl()
		{
		}

		/// <summary>
		/// Dispose only closes the handle, so calling it here again after an explicit Dispose is
		/// harmless.
		/// </summary>
		~DssHeaderControl()
		{
			Dispose();
		}


		///////////////////////////////////////////////////////////////////////
		///////////////////////// member function ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Releases all of resources used by this DssHeader.
		/// </summary>
		public void Dispose()
		{
			CloseFile();
		}


		///////////////////////////////////////////////////////////////////////
		///////////////////////// static member function ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		///  Initializes DSS format control value.
		/// </summary>
		public static DssHeaderResult DssHeaderInitialize()
		{
			// The result starts as ErrorFail so that any exception from the native call, such as a
			// missing library, is reported as ErrorFail rather than thrown.
			DssHeaderResult result = DssHeaderResult.ErrorFail;

			try
			{
				result = DssFormatWrapper.DssHeaderInitialize(); 
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		///  Releases DSS format control value.
		/// </summary>
		public static DssHeaderResult DssHeaderFinalize()
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;

			try
			{
				result = DssFormatWrapper.DssHeaderFinalize(); 
			}
			catch
			{
			}

			return result;
		}

        /// <summary> Gets or sets the value whether it throws an exception or not 
		/// when DSS file handling process makes the error. </summary>
		/// <value> The value whether it throws an exception when DSS file handling 
		/// process makes the error. The Initial value is false. </value>
		public static bool EnableThrowException
		{
			get
			{
				return enableThrowException;
			}
			set
			{
				// This flag is static, so it switches exception behaviour for every
				// DssHeaderControl and DssHeaderIndexMarks in the process at once.
				enableThrowException = value;
			}
		}

		/// <summary>
		/// Gets a DssHeader class.
		/// </summary>
		/// <param name="path">The file path (Ex. c:\temp.dss).</param>
		/// <returns>A obtained <see cref="DssHeaderControl"/>.</returns>
		public static DssHeaderControl GetHeaderControl(
			string path
		)
		{
			DssHeaderControl header = new DssHeaderControl();

			// On failure the half-built object is disposed before any exception is raised, so no
			// native handle outlives this call. The caller gets null unless EnableThrowException
			// is set, in which case DssHeaderException is thrown instead.
			DssHeaderResult result = header.OpenFile(path);
			if (result != DssHeaderResult.Success)
			{
				header.Dispose();
				header = null;
			}

			DssHeaderControl.ThrowExceptionForHeaderResult(result);

			return header;
		}

		///////////////////////////////////////////////////////////////////////
		///////////////////////// File Header ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Gets a header information.
		/// </summary>
		/// <param name="info">The obtained <see cref="DssHeaderInfo"/>.</param>
		/// <returns>The result of this method.</returns>
		public DssHeaderResult GetHeaderInfo(out DssHeaderInfo info)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;
			// The out parameter is assigned before the handle check, so callers always get an
			// object. Its fields keep their defaults when the call fails.
			info = new DssHeaderInfo();

			if (handle != 0)
			{
				try
				{
					DssFormatWrapper.DSSHEADERINFO headerInfo;
					result = DssFormatWrapper.DssGetHeaderInfo(handle, out headerInfo);

					if (result == DssHeaderResult.Success)
					{
						//Gets the information.
						info.LicenseID = (DssLicenseID)headerInfo.LicenseID;
						info.AuthorID = headerInfo.AuthorID;
						info.JobNumber = (int)headerInfo.JobNumber;
						info.ObjectWord = (DssObjectWord)headerInfo.ObjectWord;
						info.ProcessWord = (DssProcessWord)headerInfo.ProcessWord;
						info.StatusWord = (DssStatusWord)headerInfo.StatusWord;
				
						// A zero or out-of-range field from the file makes the DateTime
						// constructor throw. The catch below then fails the call.
						info.RecStartDateTime = new DateTime(
							headerInfo.RecStartDateTime.Year,headerInfo.RecStartDateTime.Month,
							headerInfo.RecStartDateTime.Day,headerInfo.RecStartDateTime.Hour,
							headerInfo.RecStartDateTime.Minute,headerInfo.RecStartDateTime.Second);
						info.RecEndDateTime = new DateTime(
							headerInfo.RecEndDateTime.Year,headerInfo.RecEndDateTime.Month,
							headerInfo.RecEndDateTime.Day,headerInfo.RecEndDateTime.Hour,
							headerInfo.RecEndDateTime.Minute,headerInfo.RecEndDateTime.Second);

						info.RecTimeLength = (int)headerInfo.RecTimeLength;
						info.AttributeFlag = (DssAttributeFlag)headerInfo.AttributeFlag;
						info.PriorityLevel = (int)headerInfo.PriorityLevel;
						info.TypistID = headerInfo.TypistID;
						info.IndexMarkCapacity = (int)headerInfo.IndexMarkCapacity;

						int count, indexmarksLength = 0;
						// Slots are read only up to the first 0xffffffff, which marks an unused
						// slot. For example, capacity 32 holding {100, 250, 0xffffffff, ...}
						// yields a two-element array, and any values after the first sentinel are
						// dropped.
						for (count = 0; count < (int)headerInfo.IndexMarkCapacity; count++)
						{
							if (headerInfo.IndexMarks[count] == 0xffffffff)
								break;
							indexmarksLength++;
						}

						info.IndexMarks = new int[indexmarksLength];
						for (count = 0; count < indexmarksLength; count++)
						{
							info.IndexMarks[count] = (int)headerInfo.IndexMarks[count];
						}
					}
				}
				catch
				{
					info = new DssHeaderInfo();
					result = DssHeaderResult.ErrorFail;
				}
			}

			return result;
		}

		/// <summary>
		/// Sets a header information.
		/// </summary>
		/// <param name="info"><see cref="DssHeaderInfo"/> you will set.</param>
		/// <returns>The result of this method.</returns>
		public DssHeaderResult SetHeaderInfo(
			DssHeaderInfo info
		)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;

			if (handle != 0)
			{
				try
				{
					DssFormatWrapper.DSSHEADERINFO headerInfo = new DssFormatWrapper.DSSHEADERINFO();

					//Sets the information.
					headerInfo.LicenseID = (uint)info.LicenseID;
					// Values are cut to 16 characters and null is sent as an empty string. The
					// property setters, by contrast, pass their value on without cutting.
					headerInfo.AuthorID = LeftString(info.AuthorID, DssHeaderControl.DssLengthAuthorID);
					// This code does not check the job number against DssMinJobNumber and
					// DssMaxJobNumber. A negative value wraps, so -1 becomes 0xffffffff.
					headerInfo.JobNumber = (uint)info.JobNumber;
					headerInfo.ObjectWord = (uint)info.ObjectWord;
					headerInfo.ProcessWord = (uint)info.ProcessWord;
					headerInfo.StatusWord = (uint)info.StatusWord;

					// Only the end time is written, matching the properties, where RecEndDateTime
					// is settable and RecStartDateTime is read-only. The start-time fields of
					// headerInfo stay zero.
					headerInfo.RecEndDateTime.Year = (ushort)info.RecEndDateTime.Year;
					headerInfo.RecEndDateTime.Month = (ushort)info.RecEndDateTime.Month;
					headerInfo.RecEndDateTime.Day = (ushort)info.RecEndDateTime.Day;
					headerInfo.RecEndDateTime.Hour = (ushort)info.RecEndDateTime.Hour;
					headerInfo.RecEndDateTime.Minute = (ushort)info.RecEndDateTime.Minute;
					headerInfo.RecEndDateTime.Second = (ushort)info.RecEndDateTime.Second;

					headerInfo.RecTimeLength = (uint)info.RecTimeLength;
					headerInfo.AttributeFlag = (uint)info.AttributeFlag;
					headerInfo.PriorityLevel = (uint)info.PriorityLevel;
					headerInfo.TypistID = LeftString(info.TypistID, DssHeaderControl.DssLengthTypistID);

					// All 32 slots start as the 0xffffffff end marker, so slots the caller does
					// not fill read back as unused. Passing 3 marks sets slots 0 to 2 and leaves 3
					// to 31 as markers. Marks beyond the 32nd are dropped.
					headerInfo.IndexMarks  = new uint[DssHeaderControl.DssSizeIndexMark];

					int count;
					for (count = 0; count < DssHeaderControl.DssSizeIndexMark; count++)
						headerInfo.IndexMarks[count] = 0xffffffff;

					if (info.IndexMarks != null)
					{
						for (count = 0; count < DssHeaderControl.DssSizeIndexMark && count < info.IndexMarks.GetLength(0); count++)
							headerInfo.IndexMarks[count] = (uint)info.IndexMarks[count];
					}

					result = DssFormatWrapper.DssSetHeaderInfo(handle, ref headerInfo);
				}
				catch
				{
				}
			}

			return result;
		}

		/// <summary>
		/// Gets an optional header information.
		/// </summary>
		/// <param name="optional">The obtained <see cref="DssOptionalInfo"/>.</param>
		/// <returns>The result of this method.</returns>
		public DssHeaderResult GetOptionalHeaderInfo(out DssOptionalInfo optional)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;
			// The out parameter is assigned before the handle check, so it is never null, even
			// when the result is ErrorFail.
			optional = new DssOptionalInfo();

			if (handle != 0)
			{
				try
				{
					DssFormatWrapper.DSSOPTIONALINFO opt;
					result = DssFormatWrapper.DssGetOptionalHeaderInfo(handle, out opt);

					if (result == DssHeaderResult.Success) 
					{
		
						//Gets the information.
						optional.PlaybackPosition = (int)opt.PlaybackPosition;
						optional.Quality = (DssQuality)opt.Quality;
						optional.DssStatus = (DssStatus)opt.DssStatus;
						optional.PriorityStatus = (DssPriorityStatus)opt.PriorityStatus;
						optional.WorkTypeID = opt.WorkTypeID;
						optional.OptionItemCapacitiy = (int)opt.OptionItemCapacitiy;

						optional.OptionItems = new DssOptionItem[optional.OptionItemCapacitiy];
						int count;
						// Unlike index marks and verbal comments, every slot up to the reported
						// capacity is copied, including empty ones. No end marker is checked.
						for (count = 0; count < optional.OptionItemCapacitiy; count++)
						{
							optional.OptionItems[count].Name  = opt.OptionItems[count].Name;
							optional.OptionItems[count].Id   = opt.OptionItems[count].Id;
						}

						optional.VerbalCommentCapacitiy = (int)opt.VerbalCommentCapacitiy;

						int verbalLength = 0;
						for (count = 0; count < (int)opt.VerbalCommentCapacitiy; count++)
						{
							// Verbal comments use the same end marker as index marks. The list
							// ends at the first slot whose StartTime is 0xffffffff, even if later
							// slots hold values.
							if (opt.VerbalComments[count].StartTime == 0xffffffff)
								break;
							verbalLength++;
						}

						optional.VerbalComments = new DssVerbalComment[verbalLength];
						for (count = 0; count < verbalLength; count++)
						{
							optional.VerbalComments[count].StartTime	   = (int)opt.VerbalComments[count].StartTime;
							optional.VerbalComments[count].EndTime   = (int)opt.VerbalComments[count].EndTime;
						}

						optional.Notes = opt.Notes;
					}
				}
				catch
				{
				}
			}

			return result;
		}
		
		/// <summary>
		/// Sets an optional header information.
		/// </summary>
		/// <param name="optional"><see cref="DssOptionalInfo"/> you will set.</param>
		/// <returns>The result of this method.</returns>
		public DssHeaderResult SetOptionalHeaderInfo(
			DssOptionalInfo optional
		)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;

			if (handle != 0)
			{
				try
				{
					DssFormatWrapper.DSSOPTIONALINFO opt = new DssFormatWrapper.DSSOPTIONALINFO();

					//Sets the information.
					opt.PlaybackPosition = (uint)optional.PlaybackPosition;
					opt.DssStatus = (uint)optional.DssStatus;
					// Quality is not written here. It is read-only, as the get-only Quality
					// property also shows.
					opt.PriorityStatus = (uint)optional.PriorityStatus;
					opt.WorkTypeID = LeftString(optional.WorkTypeID, DssHeaderControl.DssLengthWorktypeID);

					int count;
					opt.OptionItems = new DssFormatWrapper.DSSOPTIONITEM[DssHeaderControl.DssSizeOptionItem];
					for (count = 0; count < DssHeaderControl.DssSizeOptionItem; count++)
		  			{
						  // All 10 slots receive a non-null string. Slots past the end of the
						  // caller's array go out as empty strings.
						  opt.OptionItems[count].Name = "";
						  opt.OptionItems[count].Id = "";
					}

					if (optional.OptionItems != null) 
					{
						for (count = 0; count < DssHeaderControl.DssSizeOptionItem && count < optional.OptionItems.GetLength(0); count++)
		  				{
							// Names are cut at the DSS Pro length of 16, not
							// DssLengthOptionItemName (8). IDs are cut at 20 characters.
							opt.OptionItems[count].Name = LeftString(optional.OptionItems[count].Name, DssHeaderControl.DssLengthOptionItemNamePro);
							opt.OptionItems[count].Id = LeftString(optional.OptionItems[count].Id, DssHeaderControl.DssLengthOptionItemID);
						}
					}

					opt.VerbalComments = new DssFormatWrapper.DSSVERBALCOMMENT[DssHeaderControl.DssSizeVerbalComment];
					for (count = 0; count < DssHeaderControl.DssSizeVerbalComment; count++)
					{
						// Unused verbal comment slots are given the 0xffffffff marker so
						// GetOptionalHeaderInfo stops reading at them.
						opt.VerbalComments[count].StartTime = 0xffffffff;
						opt.VerbalComments[count].EndTime = 0xffffffff;
					}

					if (optional.VerbalComments != null) 
					{
						for (count = 0; count < DssHeaderControl.DssSizeVerbalComment && count < optional.VerbalComments.GetLength(0); count++)
		  				{	
							opt.VerbalComments[count].StartTime= (uint)optional.VerbalComments[count].StartTime;
							opt.VerbalComments[count].EndTime = (uint)optional.VerbalComments[count].EndTime;
						}
					}

					// Notes longer than 100 characters are cut, and null becomes an empty string.
					opt.Notes = LeftString(optional.Notes, DssHeaderControl.DssLengthNotes);
					
					result = DssFormatWrapper.DssSetOptionalHeaderInfo(handle, ref opt);
				}
				catch
				{
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the file path.
		/// </summary>
		/// <value>The file path.</value>
		public string FilePath
		{ 
			get
			{
				return filePath;
			}
		}

		/// <summary>
		/// Gets the value that shows whether DSS file has a header or not.
		/// </summary>
		/// <value>The value that shows whether DSS file has a header or not (True = has a header).</value>
		/// <seealso cref="DSS.DssFormat.DssFileFormat"/>
		/// <seealso cref="DSS.DssFormat.DssEncryptStatus"/>
		public bool HasHeader
		{ 
			get
			{
				bool hasHeader = false;
				// This never throws, even with EnableThrowException set. A closed file, a failed
				// call or an unlisted format all give false.
				try
				{
					if (handle != 0)
					{
						uint fileFormat = 0;
						DssHeaderResult headerResult =	DssFormatWrapper.DssGetFileFormat(handle, out fileFormat);
						if (headerResult == DssHeaderResult.Success)
						{
							switch ((DssFileFormat)fileFormat)
							{
								// Only these formats count as carrying a header. Unknown and every
								// other value give false.
								case DssFileFormat.Dss:
								case DssFileFormat.DssPro:
								case DssFileFormat.WmaDss:
								case DssFileFormat.Mp3:
								case DssFileFormat.Wav:
									hasHeader = true;
									break;
							}
						}
					}
				}
				catch
				{
				}

				return hasHeader;
			}
		}

		/// <summary>
		/// Gets the file encryption status.
		/// </summary>
		/// <value>The file encryption status.</value>
		/// <seealso cref="DSS.DssFormat.DssEncryptStatus"/>
		public DssEncryptStatus EncryptionStatus
		{ 
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssEncryptStatus encryptionStatus = DssEncryptStatus.NotEncrypted;

				if (handle != 0)
				{
					uint outEncryptionStatus = 0;
					result = DssFormatWrapper.DssGetEncryptStatus(handle, out outEncryptionStatus);
					if (result == DssHeaderResult.Success)
					{
						encryptionStatus = (DssEncryptStatus)outEncryptionStatus;
					}
				}

				// With no open file the result stays ErrorFail. When exceptions are enabled this
				// throws; otherwise it returns NotEncrypted.
				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return encryptionStatus;
			}
		}

		/// <summary>
		/// Gets the DSS file format.
		/// </summary>
		/// <value>The DSS file format.</value>
		/// <seealso cref="DSS.DssFormat.DssFileFormat"/>
		public DssFileFormat FileFormat
		{ 
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssFileFormat fileFormat = DssFileFormat.Unknown;

				if (handle != 0)
				{
					uint outFileFormat = 0;
					result = DssFormatWrapper.DssGetFileFormat(handle, out outFileFormat);
					if (result == DssHeaderResult.Success)
					{
						fileFormat = (DssFileFormat)outFileFormat;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return fileFormat;
			}
		}

		/// <summary>
		/// Gets the license ID to use this file.
		/// </summary>
		/// <value>The license ID to use this file.</value>
		/// <seealso cref="DSS.DssFormat.DssLicenseID"/>
		public DssLicenseID LicenseID 
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssLicenseID licenseID = DssLicenseID.Unknown;

				if (handle != 0)
				{
					uint outLicenseID = 0;
					result = DssFormatWrapper.DssGetLicenseID(handle, out outLicenseID);
					if (result == DssHeaderResult.Success)
					{
						licenseID = (DssLicenseID)outLicenseID;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return licenseID;
			}
		}

		/// <summary>
		/// Gets or sets the author ID.
		/// </summary>
		/// <value>The author ID.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssLengthAuthorID"/>
		public string AuthorID
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				string authorID = "";

				if (handle != 0)
				{
					// The buffer holds 32 characters, twice DssLengthAuthorID. Length is set to
					// Capacity so the full size is in place before the native call fills it.
					StringBuilder outAuthorID = new StringBuilder(32);
					outAuthorID.Length = outAuthorID.Capacity;
					result = DssFormatWrapper.DssGetAuthorID(handle, outAuthorID);
					if (result == DssHeaderResult.Success)
					{
						authorID = outAuthorID.ToString();
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return authorID;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					// The value is passed without being cut to DssLengthAuthorID, so any length
					// limit is left to the native call.
					result = DssFormatWrapper.DssSetAuthorID(handle, value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the typist ID.
		/// </summary>
		/// <value>The typist ID.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssLengthTypistID"/>
		public string TypistID
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				string typistID = "";

				if (handle != 0)
				{
					StringBuilder outTypistID = new StringBuilder(32);
					outTypistID.Length = outTypistID.Capacity;
					result = DssFormatWrapper.DssGetTypistID(handle, outTypistID);
					if (result == DssHeaderResult.Success)
					{
						typistID = outTypistID.ToString();
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return typistID;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetTypistID(handle, value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the job number.
		/// </summary>
		/// <value>The job number.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssMinJobNumber"/>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssMaxJobNumber"/>
		public int JobNumber
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				int jobNumber = 0;

				if (handle != 0)
				{
					uint outJobNumber = 0;
					result = DssFormatWrapper.DssGetJobNumber(handle, out outJobNumber);
					if (result == DssHeaderResult.Success)
					{
						jobNumber = (int)outJobNumber;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return jobNumber;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					// A negative value wraps when cast to uint, so -1 is sent as 0xffffffff.
					result = DssFormatWrapper.DssSetJobNumber(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the object word.
		/// </summary>
		/// <value>The object word.</value>
		/// <seealso cref="DSS.DssFormat.DssObjectWord"/>
		public DssObjectWord ObjectWord
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssObjectWord objectWord = DssObjectWord.Unknown;

				if (handle != 0)
				{
					uint outObjectWord = 0;
					result = DssFormatWrapper.DssGetObjectWord(handle, out outObjectWord);
					if (result == DssHeaderResult.Success)
					{
						objectWord = (DssObjectWord)outObjectWord;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return objectWord;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetObjectWord(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the process word.
		/// </summary>
		/// <value>The process word.</value>
		/// <seealso cref="DSS.DssFormat.DssProcessWord"/>
		public DssProcessWord ProcessWord
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssProcessWord processWord = DssProcessWord.None;

				if (handle != 0)
				{
					uint outProcessWord = 0;
					result = DssFormatWrapper.DssGetProcessWord(handle, out outProcessWord);
					if (result == DssHeaderResult.Success)
					{
						processWord = (DssProcessWord)outProcessWord;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return processWord;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetProcessWord(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the status word.
		/// </summary>
		/// <value>The status word.</value>
		/// <seealso cref="DSS.DssFormat.DssStatusWord"/>
		public DssStatusWord StatusWord
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssStatusWord statusWord = DssStatusWord.None;

				if (handle != 0)
				{
					uint outStatusWord = 0;
					result = DssFormatWrapper.DssGetStatusWord(handle, out outStatusWord);
					if (result == DssHeaderResult.Success)
					{
						statusWord = (DssStatusWord)outStatusWord;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return statusWord;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetStatusWord(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}
	
		/// <summary>
		/// Gets or sets the priority level.
		/// </summary>
		/// <value>The priority level.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssMinPriorityLevel"/>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssMaxPriorityLevel"/>
		public int PriorityLevel
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				int priorityLevel = 0;

				if (handle != 0)
				{
					uint outPriorityLevel = 0;
					result = DssFormatWrapper.DssGetPriorityLevel(handle, out outPriorityLevel);
					if (result == DssHeaderResult.Success)
					{
						priorityLevel = (int)outPriorityLevel;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return priorityLevel;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					// No check against DssMinPriorityLevel and DssMaxPriorityLevel (0 to 15) is
					// made here.
					result = DssFormatWrapper.DssSetPriorityLevel(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets the start date and time of DSS file.
		/// </summary>
		/// <value>The start date and time of DSS file.</value>
		public DateTime RecStartDateTime
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				// When the call fails, DateTime.MinValue is returned.
				DateTime recStartDateTime = new DateTime();

				if (handle != 0)
				{
					DssFormatWrapper.DSSTIME outRecStartDateTime;
					result = DssFormatWrapper.DssGetRecStartDateTime(handle, out outRecStartDateTime);
					if (result == DssHeaderResult.Success)
					{
						recStartDateTime = new DateTime(
							outRecStartDateTime.Year,outRecStartDateTime.Month,outRecStartDateTime.Day,
							outRecStartDateTime.Hour,outRecStartDateTime.Minute,outRecStartDateTime.Second);
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return recStartDateTime;
			}
		}

		/// <summary>
		/// Gets or sets the end date and time of DSS file.
		/// </summary>
		/// <value>The end date and time of DSS file.</value>
		public DateTime RecEndDateTime
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DateTime recEndDateTime = new DateTime();

				if (handle != 0)
				{
					DssFormatWrapper.DSSTIME outRecEndDateTime;
					result = DssFormatWrapper.DssGetRecEndDateTime(handle, out outRecEndDateTime);
					if (result == DssHeaderResult.Success)
					{
						recEndDateTime = new DateTime(
							outRecEndDateTime.Year,outRecEndDateTime.Month,outRecEndDateTime.Day,
							outRecEndDateTime.Hour,outRecEndDateTime.Minute,outRecEndDateTime.Second);
				
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return recEndDateTime;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					DssFormatWrapper.DSSTIME inRecEndDateTime;

					// DateTime parts always fit in ushort, so these casts never lose data.
					inRecEndDateTime.Year = (ushort)value.Year;
					inRecEndDateTime.Month = (ushort)value.Month;
					inRecEndDateTime.Day = (ushort)value.Day;
					inRecEndDateTime.Hour = (ushort)value.Hour;
					inRecEndDateTime.Minute = (ushort)value.Minute;
					inRecEndDateTime.Second = (ushort)value.Second;

					result = DssFormatWrapper.DssSetRecEndDateTime(handle, ref inRecEndDateTime);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the length of DSS file in seconds. 
		/// </summary>
		/// <value>The length of DSS file in seconds. </value>
		public int RecTimeLength
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				int recTimeLength = 0;

				if (handle != 0)
				{
					uint outTimeLength = 0;
					result = DssFormatWrapper.DssGetRecTimeLength(handle, out outTimeLength);
					if (result == DssHeaderResult.Success)
					{
						recTimeLength = (int)outTimeLength;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return recTimeLength;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetRecTimeLength(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}
	
		/// <summary>
		/// Gets the index marks.
		/// </summary>
		/// <value>The index marks.</value>
		public DssHeaderIndexMarks IndexMarks
		{
			get
			{
				return indexmarks;
			}
		}

		/// <summary>
		/// Gets or sets the DSS file attribute.
		/// </summary>
		/// <value>The DSS file attribute.</value>
		/// <seealso cref="DSS.DssFormat.DssAttributeFlag"/>
		public DssAttributeFlag AttributeFlag
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssAttributeFlag attributeFlag = DssAttributeFlag.WriteEnable;

				if (handle != 0)
				{
					uint outAttributeFlag = 0;
					result = DssFormatWrapper.DssGetAttributeFlag(handle, out outAttributeFlag);
					if (result == DssHeaderResult.Success)
					{
						attributeFlag = (DssAttributeFlag)outAttributeFlag;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return attributeFlag;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetAttributeFlag(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the work type ID.
		/// </summary>
		/// <value>The work type ID.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssLengthWorktypeID"/>
		public string WorkTypeID
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				string workTypeID = "";

				if (handle != 0)
				{
					StringBuilder outWorkTypeID = new StringBuilder(32);
					outWorkTypeID.Length = outWorkTypeID.Capacity;
					result = DssFormatWrapper.DssGetWorkTypeID(handle, outWorkTypeID);
					if (result == DssHeaderResult.Success)
					{
						workTypeID = outWorkTypeID.ToString();
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return workTypeID;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetWorkTypeID(handle, value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets the DSS recording quality.
		/// </summary>
		/// <value>The DSS recording quality.</value>
		/// <seealso cref="DSS.DssFormat.DssQuality"/>
		public DssQuality Quality
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssQuality quality = DssQuality.Unknown;

				if (handle != 0)
				{
					uint outQuality = 0;
					result = DssFormatWrapper.DssGetQuality(handle, out outQuality);
					if (result == DssHeaderResult.Success)
					{
						quality = (DssQuality)outQuality;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return quality;
			}
		}

		/// <summary>
		/// Gets a DSS information about recording quality. 
		/// </summary>
		/// <value>A DSS information about recording quality.</value>
		/// <seealso cref="DSS.DssFormat.DssQualityDetail"/>
		public DssQualityDetail QualityDetail
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssQualityDetail qualityDetail = new DssQualityDetail();

				if (handle != 0)
				{
					DssFormatWrapper.DSSQUALITYDETAIL outQualityDetail;
					result = DssFormatWrapper.DssGetQualityDetail(handle, out outQualityDetail);
					if (result == DssHeaderResult.Success)
					{
						qualityDetail.Quality = (DssQuality)outQualityDetail.Quality;
						qualityDetail.Channels = outQualityDetail.Channels;
						qualityDetail.SamplesPerSec = (int)outQualityDetail.SamplesPerSec;
						// Channels and BitsPerSample are copied as they are. Only the rate fields
						// need a cast to int.
						qualityDetail.BitsPerSample = outQualityDetail.BitsPerSample;
						qualityDetail.BitsPerSec = (int)outQualityDetail.BitsPerSec;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return qualityDetail;
			}
		}

		/// <summary>
		/// Gets or sets the status of DSS file for handling.
		/// </summary>
		/// <value>The status of DSS file for handling.</value>
		/// <seealso cref="DSS.DssFormat.DssStatus"/>
		public DssStatus DssStatus
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssStatus dssStatus = DssStatus.None;

				if (handle != 0)
				{
					uint outDssStatus = 0;
					result = DssFormatWrapper.DssGetDssStatus(handle, out outDssStatus);
					if (result == DssHeaderResult.Success)
					{
						dssStatus = (DssStatus)outDssStatus;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return dssStatus;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetDssStatus(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the priority level of DSS file.
		/// </summary>
		/// <value>The priority level of DSS file.</value>
		/// <seealso cref="DSS.DssFormat.DssPriorityStatus"/>
		public DssPriorityStatus PriorityStatus
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				DssPriorityStatus priorityStatus = DssPriorityStatus.Normal;

				if (handle != 0)
				{
					uint outPriorityStatus = 0;
					result = DssFormatWrapper.DssGetPriorityStatus(handle, out outPriorityStatus);
					if (result == DssHeaderResult.Success)
					{
						priorityStatus = (DssPriorityStatus)outPriorityStatus;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return priorityStatus;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetPriorityStatus(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the playback position of DSS file.
		/// </summary>
		/// <value>The playback position of DSS file (unit = byte).</value>
		public int PlaybackPosition
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				int playbackPosition = 0;

				if (handle != 0)
				{
					uint outPlaybackPosition = 0;
					result = DssFormatWrapper.DssGetPlaybackPosition(handle, out outPlaybackPosition);
					if (result == DssHeaderResult.Success)
					{
						playbackPosition = (int)outPlaybackPosition;
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return playbackPosition;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetPlaybackPosition(handle, (uint)value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the notes.
		/// </summary>
		/// <value>The notes.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssLengthNotes"/>
		public string Notes
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				string notes = "";

				if (handle != 0)
				{
					// The buffer holds 200 characters, twice DssLengthNotes.
					StringBuilder outNotes = new StringBuilder(200);
					outNotes.Length = outNotes.Capacity;
					result = DssFormatWrapper.DssGetNotes(handle, outNotes);
					if (result == DssHeaderResult.Success)
					{
						notes = outNotes.ToString();
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return notes;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					result = DssFormatWrapper.DssSetNotes(handle, value);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		/// <summary>
		/// Gets or sets the option item.
		/// </summary>
		/// <value>The option item.</value>
		/// <seealso cref="DSS.DssFormat.DssOptionItem"/>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssSizeOptionItem"/>
		public DssOptionItem[] OptionItems
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				// A failed call or a zero count both give an empty array, never null.
				DssOptionItem[] optionItems = new DssOptionItem[0];

				if (handle != 0)
				{
					DssFormatWrapper.DSSOPTIONITEM[] outOptionItems = new DssFormatWrapper.DSSOPTIONITEM[DssSizeOptionItem];
					uint outItemNumber = 0;
					// The buffer has DssSizeOptionItem (10) slots, and that size is passed as the
					// maximum count. Only the first reported count of items is copied out.
					result = DssFormatWrapper.DssGetOptionItems(handle, outOptionItems, out outItemNumber, DssSizeOptionItem);
					if (result == DssHeaderResult.Success && outItemNumber > 0)
					{
						optionItems = new DssOptionItem[outItemNumber];
						for (int count = 0; count < (int)outItemNumber; count++)
						{
							optionItems[count].Name = outOptionItems[count].Name;
							optionItems[count].Id = outOptionItems[count].Id;
						}
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return optionItems;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					DssFormatWrapper.DSSOPTIONITEM[] inOptionItems = new DssFormatWrapper.DSSOPTIONITEM[0];

					// A null value skips the native call entirely. The result then stays ErrorFail
					// and throws when exceptions are enabled. An empty array is sent as a count of
					// 0.
					if (value != null)
					{
						inOptionItems = new DssFormatWrapper.DSSOPTIONITEM[value.Length];
						for (int count = 0; count < value.Length; count++)
						{
							inOptionItems[count].Name = LeftString(value[count].Name, DssLengthOptionItemNamePro);
							inOptionItems[count].Id = LeftString(value[count].Id, DssLengthOptionItemID);
						}

						// The count is the caller's array length. It is not capped at
						// DssSizeOptionItem here.
						result = DssFormatWrapper.DssSetOptionItems(handle, inOptionItems, (uint)inOptionItems.Length);
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}
	
		/// <summary>
		/// Gets the verbal comments.
		/// </summary>
		/// <value>The verbal comments.</value>
		public DssHeaderVerbalComments VerbalComments
		{
			get
			{
				return verbalComments;
			}
		}

		///////////////////////////////////////////////////////////////////////
		///////////////////////// Private Method ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		DssHeaderResult OpenFile(
			string path
		)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;
			uint inHandle = 0;

			// Any handle already held is closed first, so reopening never leaves the earlier
			// native file open.
			CloseFile();

			try
			{
				result = DssFormatWrapper.DssOpenFileW(out inHandle, path);

				if (result == DssHeaderResult.Success)
				{
					handle = inHandle;
					// CloseFile does not clear this path, so FilePath still returns the last
					// opened path after Dispose.
					filePath = path;
					// Both helper objects keep their own copy of the handle value. They are
					// replaced on each successful open and set to null by CloseFile.
					indexmarks = new DssHeaderIndexMarks(inHandle);
					verbalComments = new DssHeaderVerbalComments(inHandle);

					uint capacity = 0;
					// A failure here does not fail the open. The capacity simply stays 0.
					DssHeaderResult optionResult = DssFormatWrapper.DssGetOptionItemCapacity(handle, out capacity);
					if (optionResult == DssHeaderResult.Success) 
					{
						optionItemCapacity = (int)capacity;
					}
				}
			}
			catch
			{
			}

			return result;
		}

		DssHeaderResult CloseFile()
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;

			if (handle != 0)
			{
				try
				{
					result = DssFormatWrapper.DssCloseFile(handle);
				}
				catch
				{
				}
			}

			// The handle is cleared even when the native close fails or throws. A second call,
			// including the one from the finalizer after Dispose, then makes no native call and
			// returns ErrorFail.
			handle = 0;
			indexmarks = null;
			verbalComments = null;
			optionItemCapacity = 0;

			return result;
		}

		/// <summary>
		/// Returns at most length characters. Null text or a length of 0 or less gives an empty
		/// string; for example, ("ABCDEFGHIJ", 8) gives "ABCDEFGH".
		/// </summary>
		string LeftString(string text, int length)
		{
			string result = "";
			if (text != null && length > 0)
			{
				if (text.Length > length)
				{
					result = text.Substring(0, length);
				}
				else
				{
					result = text;
				}
			}

			return result;
		}

		/// <summary>
		/// This throws only when EnableThrowException is true and the result is not Success.
		/// Otherwise callers see only the default value a property returns.
		/// </summary>
		internal static void ThrowExceptionForHeaderResult(DssHeaderResult headerResult)
		{
			if (enableThrowException && headerResult != DssHeaderResult.Success)
			{
				throw new DssHeaderException(headerResult);
			}
		}
	}
}
