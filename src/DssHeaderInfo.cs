namespace DSS.DssFormat
{
	using System;

	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Header Information ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  The header of a DSS file, as <see cref="DssHeaderControl.GetHeaderInfo"/> gets it and
	///  <see cref="DssHeaderControl.SetHeaderInfo"/> sets it.
	/// </summary>
	public class DssHeaderInfo
	{
		/// <summary> Gets or sets the license ID (read only in the file). </summary>
		public DssLicenseID LicenseID { get; set; }
		/// <summary> Gets or sets the author ID. </summary>
		public string AuthorID { get; set; }
		/// <summary> Gets or sets the job number. </summary>
		public int JobNumber { get; set; }
		/// <summary> Gets or sets the object word. </summary>
		public DssObjectWord ObjectWord { get; set; }
		/// <summary> Gets or sets the process word. </summary>
		public DssProcessWord ProcessWord { get; set; }
		/// <summary> Gets or sets the status word. </summary>
		public DssStatusWord StatusWord { get; set; }
		/// <summary> Gets or sets the start date and time (read only in the file). </summary>
		public DateTime RecStartDateTime { get; set; }
		/// <summary> Gets or sets the end date and time. </summary>
		public DateTime RecEndDateTime { get; set; }
		/// <summary> Gets or sets the length in seconds. </summary>
		public int RecTimeLength { get; set; }
		/// <summary> Gets or sets the file attribute. </summary>
		public DssAttributeFlag AttributeFlag { get; set; }
		/// <summary> Gets or sets the priority level. </summary>
		public int PriorityLevel { get; set; }
		/// <summary> Gets or sets the typist ID. </summary>
		public string TypistID { get; set; }
		/// <summary> Gets or sets the capacity for index mark (read only in the file). </summary>
		public int IndexMarkCapacity { get; set; }
		/// <summary> Gets or sets the index marks. </summary>
		public int[] IndexMarks { get; set; }
	}
}
