/*
 * Exception for SQL errors that keeps its text across serialization: GetObjectData stores the
 * message under "message", and the deserializing constructor reads it back into a cache that
 * Message prefers.
 */
#region usings

using System;
using System.Runtime.Serialization;

#endregion usings

namespace ZenreTra.Sdk.Addin.Sql
{
	[Serializable]
	internal class SQLUserException : Exception
	{
#region private fields
		/// <summary>
		/// Set only by the deserializing constructor, so it stays null on directly constructed
		/// instances.
		/// </summary>
		[NonSerialized]
		private string _cachedMsg;
#endregion private fields

#region constructors
		public SQLUserException(string errTxt)
			: base(errTxt)
		{
			
		}
		
		public SQLUserException(string errTxt, Exception innerException)
			: base(errTxt, innerException)
		{
			
		}
		
		protected SQLUserException(SerializationInfo info, StreamingContext ctx)
		{
			this._cachedMsg = info.GetString("message");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext ctx)
		{
			info.AddValue("message", base.Message);
		}
#endregion constructors

#region properties
		public override string Message
		{
			get {
				// Null means not deserialized, so the text passed to the base constructor is used.
				if (this._cachedMsg == null)
					return base.Message;

				return this._cachedMsg;
			}
		}
#endregion properties
	}
}
