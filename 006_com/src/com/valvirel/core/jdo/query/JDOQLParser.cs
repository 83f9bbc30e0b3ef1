namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Parser of the JDOQL declarations, over the tokens of a JDOQLParserTokenManager. The token
	/// kinds are the constants below; tokenImage holds their printable forms, fixed strings in
	/// quotes and patterns in angle brackets.
	/// </summary>
	public class JDOQLParser : JDOQLParserConstants
	{
		public const int EOF = 0;
		public const int ABSTRACT = 9;
		public const int ASCENDING = 10;
		public const int DISTINCT = 11;
		public const int GROUP = 12;
		public const int HAVING = 13;
		public const int MAX = 14;
		public const int MIN = 15;
		public const int AVG = 16;
		public const int COUNT_STAR = 17;
		public const int COUNT = 18;
		public const int SUM = 19;
		public const int AS = 20;
		public const int BOOLEAN = 21;
		public const int BYTE = 22;
		public const int CHAR = 23;
		public const int DESCENDING = 24;
		public const int DOUBLE = 25;
		public const int FLOAT = 26;
		public const int IMPORT = 27;
		public const int INT = 28;
		public const int LONG = 29;
		public const int SHORT = 30;
		public const int THIS = 31;
		public const int INTEGER_LITERAL = 32;
		public const int FLOATING_POINT_LITERAL = 36;
		public const int CHARACTER_LITERAL = 38;
		public const int NULL = 39;
		public const int STRING_LITERAL = 40;
		public const int BOOLEAN_LITERAL = 41;
		public const int IDENTIFIER = 42;
		public const int LPAREN = 45;
		public const int RPAREN = 46;
		public const int SEMICOLON = 51;
		public const int COMMA = 52;
		public const int DOT = 54;
		public const int STAR = 69;

		public static readonly System.String[] tokenImage = new System.String[] {
			"<EOF>", "<WHITE_SPACE>", "<2>", "<3>", "<4>",
			"<SINGLE_LINE_COMMENT>", "<FORMAL_COMMENT>", "<MULTI_LINE_COMMENT>", "<8>",
			"\"abstract\"", "\"ascending\"", "\"distinct\"", "\"group\"", "\"having\"", "\"max\"",
			"\"min\"", "\"avg\"", "\"count(*)\"", "\"count\"", "\"sum\"", "\"as\"", "\"boolean\"",
			"\"byte\"", "\"char\"", "\"descending\"", "\"double\"", "\"float\"", "\"import\"",
			"\"int\"", "\"long\"", "\"short\"", "\"this\"",
			"<INTEGER_LITERAL>", "<DECIMAL_LITERAL>", "<HEX_LITERAL>", "<OCTAL_LITERAL>",
			"<FLOATING_POINT_LITERAL>", "<EXPONENT>", "<CHARACTER_LITERAL>", "\"null\"",
			"<STRING_LITERAL>", "<BOOLEAN_LITERAL>", "<IDENTIFIER>", "<LETTER>", "<DIGIT>",
			"\"(\"", "\")\"", "\"{\"", "\"}\"", "\"[\"", "\"]\"", "\";\"", "\",\"", "\"$\"",
			"\".\"", "\">\"", "\"<\"", "\"!\"", "\"~\"", "\"==\"", "\"<=\"", "\">=\"", "\"!=\"",
			"\"||\"", "\"&&\"", "\"+\"", "\"++\"", "\"-\"", "\"--\"", "\"*\"", "\"/\"", "\"&\"",
			"\"|\"", "\"%\""
		};

		private readonly JDOQLParserTokenManager token_source;
		/// <summary>
		/// The last token consumed; its next is the one ahead.
		/// </summary>
		public Token token;

		public JDOQLParser(JDOQLParserTokenManager tm)
		{
			this.token_source = tm;
			this.token = new Token();
		}

		private Token peek()
		{
			if (this.token.next == null)
			{
				this.token.next = this.token_source.getNextToken();
			}
			return this.token.next;
		}

		private Token consume(int kind)
		{
			Token t = peek();
			if (t.kind != kind)
			{
				throw new ParseException(this.token, new int[][] { new int[] { kind } }, tokenImage);
			}
			this.token = t;
			return t;
		}

		/// <summary>
		/// Parses "import name;" declarations up to the end of the input; a name may end in ".*" to
		/// import a whole namespace and the last semicolon may be left out.
		/// </summary>
		public virtual ImportNode[] declareImports()
		{
			java.util.ArrayList list = new java.util.ArrayList();
			while (peek().kind == IMPORT)
			{
				consume(IMPORT);
				ImportNode node = new ImportNode();
				java.lang.StringBuffer name = new java.lang.StringBuffer();
				name.append(consume(IDENTIFIER).image);
				while (peek().kind == DOT)
				{
					consume(DOT);
					if (peek().kind == STAR)
					{
						consume(STAR);
						node.all = true;
						break;
					}
					name.append('.').append(consume(IDENTIFIER).image);
				}
				node.name = name.ToString();
				list.add(node);
				if (peek().kind != SEMICOLON)
				{
					break;
				}
				consume(SEMICOLON);
			}
			consume(EOF);
			ImportNode[] result = new ImportNode[list.size()];
			list.toArray(result);
			return result;
		}
	}
}
