using System;


namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// This exception is thrown whenever a fatal error occures while processing an enhancable assembly.
	/// </summary>
	[Serializable]
	public class EnhancerException : System.Exception
	{
		/// <summary>
		/// Null when the exception was built from plain text instead of an EnhancerError.
		/// </summary>
		private EnhancerError error;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="err">The fatal error</param>
		public EnhancerException(EnhancerError err) : base (err.ErrorText)
		{
			// The message is taken from err.ErrorText, so err must not be null.
			error = err;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="errTxt">The errortext</param>
		/// <param name="e">The inner exception</param>
		public EnhancerException(string errTxt, Exception e) : base (errTxt, e)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="errTxt">The errortext</param>
		public EnhancerException(string errTxt) : base (errTxt)
		{
		}

		/// <summary>
		/// Returns the enhancer error
		/// </summary>
		public EnhancerError Error
		{
			get
			{
				return error;
			}
		}
	}
}
