namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A token read by the JDOQL token manager: its kind (see JDOQLParser), its text and where it
	/// starts and ends (line and column count from 1). next links the tokens already read by the
	/// parser.
	/// </summary>
	public class Token
	{
		public int kind;
		public int beginLine;
		public int beginColumn;
		public int endLine;
		public int endColumn;
		public System.String image;
		public Token next;
		/// <summary>
		/// A comment in front of this token, if any.
		/// </summary>
		public Token specialToken;

		public Token()
		{
		}

		public static Token newToken(int ofKind)
		{
			Token result = new Token();
			return result;
		}

		public override System.String ToString()
		{
			return this.image;
		}
	}
}
