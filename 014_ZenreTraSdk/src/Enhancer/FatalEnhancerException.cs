using System;


namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// This exception is thrown whenever a fatal error occures while processing an enhancable assembly.
	/// </summary>
	[Serializable]
	public class FatalEnhancerException : System.Exception
	{

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="errTxt">The errortext</param>
		internal FatalEnhancerException(string errTxt) : base (errTxt)
		{
		}

	}
}
