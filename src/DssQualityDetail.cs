namespace DSS.DssFormat
{
	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Quality Detail ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  The details of the recording quality of a DSS file.
	/// </summary>
	public class DssQualityDetail
	{
		/// <summary> Gets or sets the recording quality. </summary>
		public DssQuality Quality { get; set; }
		/// <summary> Gets or sets the number of channels. </summary>
		public int Channels { get; set; }
		/// <summary> Gets or sets the samples per second. </summary>
		public int SamplesPerSec { get; set; }
		/// <summary> Gets or sets the bits per sample. </summary>
		public int BitsPerSample { get; set; }
		/// <summary> Gets or sets the bits per second. </summary>
		public int BitsPerSec { get; set; }
	}
}
