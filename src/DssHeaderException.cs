namespace DSS.DssFormat
{
	using System;

	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// DSS Header Exception ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  The exception thrown for a failed DSS header call when
	///  <see cref="DssHeaderControl.EnableThrowException"/> is set.
	/// </summary>
	public class DssHeaderException :
		Exception
	{
		/// <summary>
		///  Initializes a new exception for the failed result.
		/// </summary>
		/// <param name="result">The result of the failed call.</param>
		public DssHeaderException(DssHeaderResult result) :
			base("DSS header call failed: " + result + ".")
		{
			Result = result;
		}

		/// <summary> Gets the result of the failed call. </summary>
		/// <value> The result of the failed call. </value>
		public DssHeaderResult Result { get; }
	}
}
