namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// The JDOQL token manager met characters it can make no token of, or was misused.
	/// </summary>
	public class TokenMgrError : java.lang.Error
	{
		/// <summary>
		/// Characters that start no token.
		/// </summary>
		public const int LEXICAL_ERROR = 0;
		/// <summary>
		/// A lexical state that does not exist.
		/// </summary>
		public const int INVALID_LEXICAL_STATE = 2;

		public int errorCode;

		public TokenMgrError(System.String message, int reason) : base(message)
		{
			this.errorCode = reason;
		}

		/// <summary>
		/// A lexical error at line:column, after the text after, at the character curChar.
		/// </summary>
		public TokenMgrError(bool EOFSeen, int lexState, int errorLine, int errorColumn, System.String errorAfter, char curChar, int reason) : this(LexicalError(EOFSeen, lexState, errorLine, errorColumn, errorAfter, curChar), reason)
		{
		}

		protected static System.String LexicalError(bool EOFSeen, int lexState, int errorLine, int errorColumn, System.String errorAfter, char curChar)
		{
			return "Lexical error at line " + errorLine + ", column " + errorColumn + ".  Encountered: " + (EOFSeen ? "<EOF> " : ("\"" + curChar + "\"") + " (" + (int) curChar + "), ") + "after : \"" + errorAfter + "\"";
		}
	}
}
