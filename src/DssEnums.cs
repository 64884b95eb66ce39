namespace DSS.DssFormat
{
	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Enumerations ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary> The result that every call of the native DSS format library returns. </summary>
	public enum DssHeaderResult
	{
		/// <summary> The call succeeded. </summary>
		Success = 0,
		/// <summary> The call failed. </summary>
		ErrorFail = 1,
	}

	/// <summary> The license ID to use a DSS file. </summary>
	public enum DssLicenseID
	{
		/// <summary> No known license. </summary>
		Unknown = 0,
	}

	/// <summary> The object word of a DSS file. </summary>
	public enum DssObjectWord
	{
		/// <summary> No known object. </summary>
		Unknown = 0,
	}

	/// <summary> The process word of a DSS file. </summary>
	public enum DssProcessWord
	{
		/// <summary> No process. </summary>
		None = 0,
	}

	/// <summary> The status word of a DSS file. </summary>
	public enum DssStatusWord
	{
		/// <summary> No status. </summary>
		None = 0,
	}

	/// <summary> The attribute of a DSS file. </summary>
	public enum DssAttributeFlag
	{
		/// <summary> The file may be written. </summary>
		WriteEnable = 0,
	}

	/// <summary> The recording quality of a DSS file. </summary>
	public enum DssQuality
	{
		/// <summary> No known quality. </summary>
		Unknown = 0,
	}

	/// <summary> The status of a DSS file for handling. </summary>
	public enum DssStatus
	{
		/// <summary> No status. </summary>
		None = 0,
	}

	/// <summary> The priority of a DSS file. </summary>
	public enum DssPriorityStatus
	{
		/// <summary> Normal priority. </summary>
		Normal = 0,
	}

	/// <summary> The encryption status of a DSS file. </summary>
	public enum DssEncryptStatus
	{
		/// <summary> The file is not encrypted. </summary>
		NotEncrypted = 0,
	}

	/// <summary> The format of a DSS file. </summary>
	public enum DssFileFormat
	{
		/// <summary> No known format. </summary>
		Unknown = 0,
		/// <summary> DSS. </summary>
		Dss = 1,
		/// <summary> DSS Pro. </summary>
		DssPro = 2,
		/// <summary> WMA with a DSS header. </summary>
		WmaDss = 3,
		/// <summary> MP3. </summary>
		Mp3 = 4,
		/// <summary> WAV. </summary>
		Wav = 5,
	}
}
