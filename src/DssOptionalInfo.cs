namespace DSS.DssFormat
{
	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Optional Information ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  The optional header of a DSS file, as <see cref="DssHeaderControl.GetOptionalHeaderInfo"/>
	///  gets it and <see cref="DssHeaderControl.SetOptionalHeaderInfo"/> sets it.
	/// </summary>
	public class DssOptionalInfo
	{
		/// <summary> Gets or sets the playback position (unit = byte). </summary>
		public int PlaybackPosition { get; set; }
		/// <summary> Gets or sets the recording quality (read only in the file). </summary>
		public DssQuality Quality { get; set; }
		/// <summary> Gets or sets the status for handling. </summary>
		public DssStatus DssStatus { get; set; }
		/// <summary> Gets or sets the priority status. </summary>
		public DssPriorityStatus PriorityStatus { get; set; }
		/// <summary> Gets or sets the work type ID. </summary>
		public string WorkTypeID { get; set; }
		/// <summary> Gets or sets the capacity for option item (read only in the file). </summary>
		public int OptionItemCapacitiy { get; set; }
		/// <summary> Gets or sets the option items. </summary>
		public DssOptionItem[] OptionItems { get; set; }
		/// <summary> Gets or sets the capacity for verbal comment (read only in the file). </summary>
		public int VerbalCommentCapacitiy { get; set; }
		/// <summary> Gets or sets the verbal comments. </summary>
		public DssVerbalComment[] VerbalComments { get; set; }
		/// <summary> Gets or sets the notes. </summary>
		public string Notes { get; set; }
	}

	/// <summary>
	///  An option item: a name and its ID.
	/// </summary>
	public struct DssOptionItem
	{
		/// <summary> The name of the item. </summary>
		public string Name;
		/// <summary> The ID of the item. </summary>
		public string Id;
	}

	/// <summary>
	///  A verbal comment: where it starts and ends.
	/// </summary>
	public struct DssVerbalComment
	{
		/// <summary> The start time of the comment. </summary>
		public int StartTime;
		/// <summary> The end time of the comment. </summary>
		public int EndTime;
	}
}
