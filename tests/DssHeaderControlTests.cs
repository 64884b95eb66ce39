/*
 * Exercises DssHeaderControl end to end against header files that the tests write themselves.
 * xUnit creates a new instance for each test, so the constructor gives every test its own
 * temporary folder and an initialized library, and Dispose clears the exception flag, finalizes
 * the library and deletes the folder. Tests that write values close and reopen the file through
 * Reopen, so their checks read what reached the file. Refused turns exceptions on around a single
 * call to prove that the call is rejected with ErrorFail.
 */
namespace DSS.DssFormat.Tests
{
	using System;
	using System.IO;
	using System.Text;
	using Xunit;

	/// <summary>
	///  One test a job, through DssHeaderControl over the stand-in of the native library. The
	///  native state and EnableThrowException are process-wide, so all tests stand in this one
	///  class and run one at a time.
	/// </summary>
	public sealed class DssHeaderControlTests :
		IDisposable
	{
		/// <summary>
		/// The "N" form of a new Guid is 32 hex digits with no hyphens, so each instance gets its
		/// own folder and cannot clash with files left from another run.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "dss-tests-" + Guid.NewGuid().ToString("N"));

		public DssHeaderControlTests()
		{
			Directory.CreateDirectory(folder);
			DssHeaderControl.DssHeaderInitialize();
		}

		public void Dispose()
		{
			// The flag is reset first so that a test that failed with exceptions on does not leave
			// the next test throwing.
			DssHeaderControl.EnableThrowException = false;
			DssHeaderControl.DssHeaderFinalize();
			// Passing true deletes the folder recursively, taking the written header files with
			// it.
			Directory.Delete(folder, true);
		}

		/// <summary>
		///  Writes a 1,024-byte header in the stand-in's layout: its read-only fields filled,
		///  start and end time 2026-01-02 03:04:05, job number 1, no marks, comments or items.
		/// </summary>
		string NewFile(string mark = "\u0003ds2")
		{
			byte[] header = new byte[1024];
			// BitConverter uses the machine's byte order, which is little-endian on the usual
			// platforms and matches how the native structs are read.
			Action<int, uint> put = (offset, value) => BitConverter.GetBytes(value).CopyTo(header, offset);
			Encoding.ASCII.GetBytes(mark).CopyTo(header, 0);
			put(52, 1);
			// ReadingWhatCannotBeSet reads these three values back as license ID 2, encryption
			// status 1 and quality 6.
			put(76, 2); put(80, 1); put(84, 6);
			// 1 | 16 << 16 is 1,048,577, with 1 in the low half and 16 in the high half, which
			// reads back as one channel at 16 bits per sample; 16000 and 28000 come back as the
			// sample rate and bit rate.
			put(88, 1 | 16 << 16); put(92, 16000); put(96, 28000);
			// The loop runs twice, at offsets 100 and 112, and writes the start time and then the
			// end time as six 16-bit parts, 12 bytes each.
			for (int offset = 100; offset < 124; offset += 12)
			{
				ushort[] time = { 2026, 1, 2, 3, 4, 5 };
				for (int part = 0; part < 6; part++)
					BitConverter.GetBytes(time[part]).CopyTo(header, offset + part * 2);
			}
			for (int offset = 600; offset < 984; offset++)
				header[offset] = 0xFF;

			// A random file name keeps every call's file separate inside the shared folder.
			string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".dss");
			File.WriteAllBytes(path, header);
			return path;
		}

		/// <summary>
		/// FilePath is still read after Dispose, and reopening proves that earlier writes reached
		/// the file and did not stay only in the control.
		/// </summary>
		static DssHeaderControl Reopen(DssHeaderControl header)
		{
			header.Dispose();
			return DssHeaderControl.GetHeaderControl(header.FilePath);
		}

		/// <summary>
		/// The finally restores the flag even when the assertion fails, so the calling test keeps
		/// getting results instead of exceptions.
		/// </summary>
		static void Refused(Action action)
		{
			DssHeaderControl.EnableThrowException = true;
			try
			{
				// Assert.Throws passes only for exactly DssHeaderException, and the thrown
				// exception must then carry ErrorFail.
				Assert.Equal(DssHeaderResult.ErrorFail, Assert.Throws<DssHeaderException>(action).Result);
			}
			finally
			{
				DssHeaderControl.EnableThrowException = false;
			}
		}

		[Fact]
		public void StartingTheLibrary()
		{
			string path = NewFile();
			// The constructor has already initialized the library, so this call leaves it stopped
			// and opening must give null.
			DssHeaderControl.DssHeaderFinalize();
			Assert.Null(DssHeaderControl.GetHeaderControl(path));

			Assert.Equal(DssHeaderResult.Success, DssHeaderControl.DssHeaderInitialize());
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(path);
			Assert.NotNull(header);

			// Finalizing while a control is still open succeeds, and that control then reads the
			// default 0 instead of the file's job number 1.
			Assert.Equal(DssHeaderResult.Success, DssHeaderControl.DssHeaderFinalize());
			Assert.Equal(0, header.JobNumber);
			Assert.Null(DssHeaderControl.GetHeaderControl(path));
			header.Dispose();
		}

		[Fact]
		public void OpeningAndClosingAFile()
		{
			string dss = NewFile("\u0002dss");
			using (DssHeaderControl header = DssHeaderControl.GetHeaderControl(dss))
			{
				Assert.Equal(dss, header.FilePath);
				Assert.True(header.HasHeader);
				Assert.Equal(DssFileFormat.Dss, header.FileFormat);
			}

			DssHeaderControl pro = DssHeaderControl.GetHeaderControl(NewFile());
			Assert.Equal(DssFileFormat.DssPro, pro.FileFormat);
			pro.Dispose();
			// After Dispose the control can still be read, and every read returns an empty
			// default: no header, an Unknown format, an empty author ID and a null index-mark
			// object.
			Assert.False(pro.HasHeader);
			Assert.Equal(DssFileFormat.Unknown, pro.FileFormat);
			Assert.Equal("", pro.AuthorID);
			Assert.Null(pro.IndexMarks);

			string missing = Path.Combine(folder, "missing.dss");
			string notDss = NewFile("RIFF");
			// With exceptions off, both a missing file and a file without a DSS mark give null;
			// with exceptions on, Refused shows that both throw.
			Assert.Null(DssHeaderControl.GetHeaderControl(missing));
			Assert.Null(DssHeaderControl.GetHeaderControl(notDss));
			Refused(() => DssHeaderControl.GetHeaderControl(missing));
			Refused(() => DssHeaderControl.GetHeaderControl(notDss));
		}

		[Fact]
		public void ReadingWhatCannotBeSet()
		{
			using (DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile()))
			{
				// These cast codes have no named enum member, so the raw values from the file pass
				// through unchanged.
				Assert.Equal((DssLicenseID)2, header.LicenseID);
				Assert.Equal((DssEncryptStatus)1, header.EncryptionStatus);
				Assert.Equal((DssQuality)6, header.Quality);
				DssQualityDetail detail = header.QualityDetail;
				Assert.Equal(new[] { 6, 1, 16000, 16, 28000 },
					new[] { (int)detail.Quality, detail.Channels, detail.SamplesPerSec, detail.BitsPerSample, detail.BitsPerSec });
				Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), header.RecStartDateTime);
			}
		}

		[Fact]
		public void HeaderInOneCall()
		{
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile());
			DssHeaderInfo info;
			Assert.Equal(DssHeaderResult.Success, header.GetHeaderInfo(out info));
			// This ID is 20 characters long, and the value read back keeps only the first 16.
			info.AuthorID = "AUTHOR-0123456789XYZ";
			info.TypistID = "TYPIST";
			info.JobNumber = 4242;
			info.ObjectWord = (DssObjectWord)1;
			info.ProcessWord = (DssProcessWord)2;
			info.StatusWord = (DssStatusWord)3;
			// The start time is read-only in the file, so this value is dropped and the time
			// written by NewFile comes back instead.
			info.RecStartDateTime = new DateTime(2020, 5, 6, 7, 8, 9);
			info.RecEndDateTime = new DateTime(2026, 7, 8, 9, 10, 11);
			info.RecTimeLength = 95;
			info.AttributeFlag = (DssAttributeFlag)1;
			info.PriorityLevel = 15;
			// Only the marks are set here; the capacity is read back as 32 whatever value info
			// held.
			info.IndexMarks = new[] { 10, 20 };
			Assert.Equal(DssHeaderResult.Success, header.SetHeaderInfo(info));

			header = Reopen(header);
			DssHeaderInfo read;
			Assert.Equal(DssHeaderResult.Success, header.GetHeaderInfo(out read));
			header.Dispose();
			Assert.Equal("AUTHOR-012345678", read.AuthorID);
			Assert.Equal("TYPIST", read.TypistID);
			Assert.Equal(new object[] { 4242, (DssObjectWord)1, (DssProcessWord)2, (DssStatusWord)3, 95, (DssAttributeFlag)1, 15, (DssLicenseID)2 },
				new object[] { read.JobNumber, read.ObjectWord, read.ProcessWord, read.StatusWord, read.RecTimeLength, read.AttributeFlag, read.PriorityLevel, read.LicenseID });
			Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), read.RecStartDateTime);
			Assert.Equal(info.RecEndDateTime, read.RecEndDateTime);
			Assert.Equal(32, read.IndexMarkCapacity);
			Assert.Equal(new[] { 10, 20 }, read.IndexMarks);

			// Zeroing the 12 bytes at offset 100 clears the start time, and that alone makes
			// GetHeaderInfo fail.
			string unset = NewFile();
			using (FileStream file = File.OpenWrite(unset))
			{
				file.Position = 100;
				file.Write(new byte[12], 0, 12);
			}
			using (DssHeaderControl zeroStart = DssHeaderControl.GetHeaderControl(unset))
				Assert.Equal(DssHeaderResult.ErrorFail, zeroStart.GetHeaderInfo(out read));
			// Even after the failed read, read holds a new object with default values, so
			// JobNumber can be read and gives 0.
			Assert.Equal(0, read.JobNumber);
		}

		[Fact]
		public void HeaderFieldsOneByOne()
		{
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile());
			header.AuthorID = "AUTHOR";
			header.TypistID = "TYPIST";
			header.JobNumber = 99999999;
			header.ObjectWord = (DssObjectWord)4;
			header.ProcessWord = (DssProcessWord)5;
			header.StatusWord = (DssStatusWord)6;
			header.PriorityLevel = 7;
			header.RecEndDateTime = new DateTime(2027, 2, 3, 4, 5, 6);
			header.RecTimeLength = 61;
			header.AttributeFlag = (DssAttributeFlag)1;
			// Each of these writes is refused: a 17-character author ID, a job number of 0 and a
			// priority of 16, while a priority of 7 is accepted.
			Refused(() => header.AuthorID = new string('A', 17));
			Refused(() => header.JobNumber = 0);
			Refused(() => header.PriorityLevel = 16);

			header = Reopen(header);
			Assert.Equal("AUTHOR", header.AuthorID);
			Assert.Equal("TYPIST", header.TypistID);
			Assert.Equal(99999999, header.JobNumber);
			Assert.Equal((DssObjectWord)4, header.ObjectWord);
			Assert.Equal((DssProcessWord)5, header.ProcessWord);
			Assert.Equal((DssStatusWord)6, header.StatusWord);
			Assert.Equal(7, header.PriorityLevel);
			Assert.Equal(new DateTime(2027, 2, 3, 4, 5, 6), header.RecEndDateTime);
			Assert.Equal(61, header.RecTimeLength);
			Assert.Equal((DssAttributeFlag)1, header.AttributeFlag);
			header.Dispose();
		}

		[Fact]
		public void OptionalHeaderInOneCall()
		{
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile());
			DssOptionalInfo optional;
			Assert.Equal(DssHeaderResult.Success, header.GetOptionalHeaderInfo(out optional));
			optional.PlaybackPosition = 512;
			optional.DssStatus = (DssStatus)2;
			optional.PriorityStatus = (DssPriorityStatus)1;
			optional.WorkTypeID = "LETTER";
			optional.OptionItems = new[] { new DssOptionItem { Name = "Patient", Id = "P-1" }, new DssOptionItem { Name = "Ward", Id = "W-2" } };
			optional.VerbalComments = new[] { new DssVerbalComment { StartTime = 10, EndTime = 20 } };
			// This note is 120 characters long, and the file keeps only the first 100.
			optional.Notes = new string('n', 120);
			Assert.Equal(DssHeaderResult.Success, header.SetOptionalHeaderInfo(optional));

			header = Reopen(header);
			DssOptionalInfo read;
			Assert.Equal(DssHeaderResult.Success, header.GetOptionalHeaderInfo(out read));
			header.Dispose();
			// Quality 6 comes from the file, and the capacities read back as 10 option items and
			// 32 verbal comments.
			Assert.Equal(new object[] { 512, (DssStatus)2, (DssPriorityStatus)1, "LETTER", (DssQuality)6, 10, 32 },
				new object[] { read.PlaybackPosition, read.DssStatus, read.PriorityStatus, read.WorkTypeID, read.Quality, read.OptionItemCapacitiy, read.VerbalCommentCapacitiy });
			Assert.Equal(optional.OptionItems, new[] { read.OptionItems[0], read.OptionItems[1] });
			// A third slot exists even though only two items were set, and its name is empty.
			Assert.Equal("", read.OptionItems[2].Name);
			Assert.Equal(optional.VerbalComments, read.VerbalComments);
			Assert.Equal(new string('n', 100), read.Notes);
		}

		[Fact]
		public void OptionalFieldsOneByOne()
		{
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile());
			header.WorkTypeID = "MEMO";
			header.DssStatus = (DssStatus)3;
			header.PriorityStatus = (DssPriorityStatus)1;
			header.PlaybackPosition = 2048;
			header.Notes = "Call back.";
			DssOptionItem[] items = { new DssOptionItem { Name = "Patient", Id = "P-7" } };
			header.OptionItems = items;
			// With exceptions on, a null list is rejected with ErrorFail.
			Refused(() => header.OptionItems = null);

			header = Reopen(header);
			Assert.Equal("MEMO", header.WorkTypeID);
			Assert.Equal((DssStatus)3, header.DssStatus);
			Assert.Equal((DssPriorityStatus)1, header.PriorityStatus);
			Assert.Equal(2048, header.PlaybackPosition);
			Assert.Equal("Call back.", header.Notes);
			Assert.Equal(items, header.OptionItems);
			header.Dispose();
		}

		[Fact]
		public void IndexMarks()
		{
			using (DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile()))
			{
				DssHeaderIndexMarks marks = header.IndexMarks;
				Assert.Equal(32, marks.Capacity);
				// The inserts at 200 and 50 land in sorted order among the marks that were set.
				marks.Items = new[] { 100, 300 };
				Assert.Equal(DssHeaderResult.Success, marks.Insert(200));
				Assert.Equal(DssHeaderResult.Success, marks.Insert(50));
				Assert.Equal(new[] { 50, 100, 200, 300 }, marks.Items);
				Assert.Equal(DssHeaderResult.Success, marks.Delete(100));
				// A second delete of 100 finds no mark there and returns ErrorFail.
				Assert.Equal(DssHeaderResult.ErrorFail, marks.Delete(100));
				Assert.Equal(new[] { 50, 200, 300 }, marks.Items);

				// Thirty-three marks exceed the capacity of 32 and are refused, while exactly 32
				// are accepted; after that any insert fails and the list stays at 32.
				Refused(() => marks.Items = new int[33]);
				marks.Items = new int[32];
				Assert.Equal(DssHeaderResult.ErrorFail, marks.Insert(1));
				Assert.Equal(32, marks.Items.Length);
			}
		}

		[Fact]
		public void VerbalComments()
		{
			using (DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile()))
			{
				DssHeaderVerbalComments comments = header.VerbalComments;
				// at builds a comment five units long starting at the given time.
				Func<int, DssVerbalComment> at = start => new DssVerbalComment { StartTime = start, EndTime = start + 5 };
				Assert.Equal(32, comments.Capacity);
				comments.Items = new[] { at(100), at(300) };
				Assert.Equal(DssHeaderResult.Success, comments.Insert(at(200)));
				Assert.Equal(DssHeaderResult.Success, comments.Insert(at(50)));
				Assert.Equal(new[] { at(50), at(100), at(200), at(300) }, comments.Items);
				Assert.Equal(DssHeaderResult.Success, comments.Delete(100));
				Assert.Equal(DssHeaderResult.ErrorFail, comments.Delete(100));
				Assert.Equal(new[] { at(50), at(200), at(300) }, comments.Items);

				Refused(() => comments.Items = new DssVerbalComment[33]);
				comments.Items = new DssVerbalComment[32];
				Assert.Equal(DssHeaderResult.ErrorFail, comments.Insert(at(1)));
				Assert.Equal(32, comments.Items.Length);
			}
		}

		[Fact]
		public void FailuresGiveDefaultsOrThrow()
		{
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(NewFile());
			DssHeaderIndexMarks marks = header.IndexMarks;
			// Exceptions are off, so the refused 0 is dropped without a throw and the job number
			// stays at 1.
			header.JobNumber = 0;
			Assert.Equal(1, header.JobNumber);

			DssHeaderControl.EnableThrowException = true;
			try
			{
				// Index-mark calls return ErrorFail even with exceptions on, while the control's
				// property getter below throws.
				Assert.Equal(DssHeaderResult.ErrorFail, marks.Delete(7));
				header.Dispose();
				// The mark object kept from before Dispose now fails on every call.
				Assert.Equal(DssHeaderResult.ErrorFail, marks.Insert(7));
				Assert.Equal(DssHeaderResult.ErrorFail, Assert.Throws<DssHeaderException>(() => header.AuthorID).Result);
				Assert.False(header.HasHeader);
			}
			finally
			{
				DssHeaderControl.EnableThrowException = false;
			}
		}
	}
}
