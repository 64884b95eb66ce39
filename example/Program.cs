/*
 * Prints every header field of the DSS file named as the first argument, returning 1 when no
 * argument is given or the file cannot be opened or read, and 0 otherwise. The calls follow the
 * order the library needs: DssHeaderInitialize, then GetHeaderControl to open the file, then the
 * reads, then Dispose on the file before DssHeaderFinalize. Each early exit undoes exactly the
 * steps already taken.
 */
namespace DSS.DssFormat.Example
{
	using System;
	using System.Linq;

	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Header Example ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  Shows the header of the DSS file given as the argument.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: Example <file.dss>");
				return 1;
			}

			// This must run before GetHeaderControl; the tests show that opening returns null
			// while the library is finalized.
			DssHeaderControl.DssHeaderInitialize();
			DssHeaderControl header = DssHeaderControl.GetHeaderControl(args[0]);
			// Null means the path was missing or not a DSS file, so no file is open and only the
			// library needs finalizing.
			if (header == null)
			{
				Console.Error.WriteLine("cannot open " + args[0] + " as a DSS file");
				DssHeaderControl.DssHeaderFinalize();
				return 1;
			}

			DssHeaderInfo info;
			DssOptionalInfo optional;
			// Only this read is checked, and its failure closes the file before the library, the
			// same order as the normal exit.
			if (header.GetHeaderInfo(out info) != DssHeaderResult.Success)
			{
				Console.Error.WriteLine("cannot read the header of " + args[0]);
				header.Dispose();
				DssHeaderControl.DssHeaderFinalize();
				return 1;
			}
			header.GetOptionalHeaderInfo(out optional);
			DssQualityDetail detail = header.QualityDetail;

			Console.WriteLine("FilePath: " + header.FilePath);
			Console.WriteLine("FileFormat: " + header.FileFormat);
			Console.WriteLine("EncryptionStatus: " + header.EncryptionStatus);
			Console.WriteLine("LicenseID: " + info.LicenseID);
			Console.WriteLine("AuthorID: " + info.AuthorID);
			Console.WriteLine("TypistID: " + info.TypistID);
			Console.WriteLine("JobNumber: " + info.JobNumber);
			Console.WriteLine("ObjectWord: " + info.ObjectWord);
			Console.WriteLine("ProcessWord: " + info.ProcessWord);
			Console.WriteLine("StatusWord: " + info.StatusWord);
			Console.WriteLine("PriorityLevel: " + info.PriorityLevel);
			Console.WriteLine("AttributeFlag: " + info.AttributeFlag);
			// The "s" format gives the sortable year-month-dayThour:minute:second form, with no
			// fraction or time zone.
			Console.WriteLine("RecStartDateTime: " + info.RecStartDateTime.ToString("s"));
			Console.WriteLine("RecEndDateTime: " + info.RecEndDateTime.ToString("s"));
			Console.WriteLine("RecTimeLength: " + info.RecTimeLength);
			Console.WriteLine("IndexMarks (" + info.IndexMarkCapacity + "): " + string.Join(", ", info.IndexMarks));
			Console.WriteLine("PlaybackPosition: " + optional.PlaybackPosition);
			Console.WriteLine("Quality: " + optional.Quality + " (" + detail.Channels + " channel(s), "
				+ detail.SamplesPerSec + " samples/s, " + detail.BitsPerSample + " bits/sample, " + detail.BitsPerSec + " bits/s)");
			Console.WriteLine("DssStatus: " + optional.DssStatus);
			Console.WriteLine("PriorityStatus: " + optional.PriorityStatus);
			Console.WriteLine("WorkTypeID: " + optional.WorkTypeID);
			// The item array read back can hold more slots than were set, with empty names in the
			// unused ones, so those are left out.
			Console.WriteLine("OptionItems (" + optional.OptionItemCapacitiy + "): " + string.Join(", ",
				optional.OptionItems.Where(item => item.Name != "").Select(item => item.Name + " = " + item.Id)));
			Console.WriteLine("VerbalComments (" + optional.VerbalCommentCapacitiy + "): " + string.Join(", ",
				optional.VerbalComments.Select(comment => comment.StartTime + "-" + comment.EndTime)));
			Console.WriteLine("Notes: " + optional.Notes);

			// The file is released before the library is finalized, the reverse of the start-up
			// order.
			header.Dispose();
			DssHeaderControl.DssHeaderFinalize();
			return 0;
		}
	}
}
