namespace com.valvirel.core.jdo.query
{
	using System;

	/// <summary>
	/// The part of the JDOQL token manager that the literal automaton (JDOQLParserTokenManager.cs)
	/// hands over to: the tables, the pattern scanner for the tokens that are not fixed strings
	/// (names, numbers, character and string literals, true/false, white space and comments) and
	/// getNextToken.
	/// </summary>
	public partial class JDOQLParserTokenManager
	{
		private const int NO_KIND = System.Int32.MaxValue;

		static JDOQLParserTokenManager()
		{
			jjbitVec0 = new long[] { unchecked((long) 0xfffffffffffffffeL), -1L, -1L, -1L };
			jjbitVec2 = new long[] { 0L, 0L, -1L, -1L };
			jjnextStates = new int[0];
			jjstrLiteralImages = new System.String[JDOQLParser.tokenImage.Length];
			jjstrLiteralImages[JDOQLParser.EOF] = "";
			for (int kind = 9; kind < jjstrLiteralImages.Length; kind++)
			{
				System.String im = JDOQLParser.tokenImage[kind];
				// Fixed strings are the images written in quotes; patterns are written in <>.
				if (im.StartsWith("\""))
				{
					jjstrLiteralImages[kind] = im.Substring(1, im.Length - 2);
				}
			}
			lexStateNames = new System.String[] { "DEFAULT" };
			long tokens0 = 1L;
			for (int kind = 9; kind < 64; kind++)
			{
				if (kind != 33 && kind != 34 && kind != 35 && kind != 37 && kind != 43 && kind != 44)
				{
					tokens0 |= 1L << kind;
				}
			}
			jjtoToken = new long[] { tokens0, 0x3ffL };
			jjtoSkip = new long[] { 0xfeL, 0L };
			jjtoSpecial = new long[] { 0L, 0L };
		}

		private static bool isNameStart(char c)
		{
			return char.IsLetter(c) || c == '_' || c == '$';
		}

		private static bool isNamePart(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '$';
		}

		/// <summary>
		/// Reads the next character into curChar; false at the end of the input.
		/// </summary>
		private bool nfaRead()
		{
			try
			{
				this.curChar = this.input_stream.readChar();
				return true;
			}
			catch (java.io.IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Scans a token that is a pattern. The token's characters before curPos are matched already
		/// (by the literal automaton) and startState says what they were: 0 nothing, 24, 14 and 18 the
		/// start of a name ("t" and "f" may still become true or false), 4 a '.' and 41 a '/'.
		/// curChar, at curPos, is read but not yet matched. A longer match replaces jjmatchedKind and
		/// jjmatchedPos. Returns the number of characters read for the token, as the literal automaton
		/// does.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveNfa_0(int startState, int curPos)
		{
			int pos = curPos;
			char c = this.curChar;
			switch (startState)
			{
				case 0:
					if (c == ' ' || c == '\t' || c == '\n' || c == '\r' || c == '\f')
					{
						while (true)
						{
							jjmatchedKind = 1;
							jjmatchedPos = pos;
							if (!nfaRead())
							{
								return pos + 1;
							}
							c = this.curChar;
							pos++;
							if (c != ' ' && c != '\t' && c != '\n' && c != '\r' && c != '\f')
							{
								return pos + 1;
							}
						}
					}
					if (c >= '0' && c <= '9')
					{
						return scanNumber(pos, false);
					}
					if (c == '\'' || c == '"')
					{
						return scanQuoted(pos, c);
					}
					if (isNameStart(c))
					{
						return scanName(pos);
					}
					return pos + 1;
				case 14:
				case 18:
				case 24:
					if (!isNamePart(c))
					{
						return pos + 1;
					}
					return scanName(pos);
				case 4:
					if (c < '0' || c > '9')
					{
						return pos + 1;
					}
					return scanNumber(pos, true);
				case 41:
					if (c == '/')
					{
						// A comment to the end of the line.
						while (true)
						{
							jjmatchedKind = 5;
							jjmatchedPos = pos;
							if (!nfaRead())
							{
								return pos + 1;
							}
							pos++;
							if (this.curChar == '\n' || this.curChar == '\r')
							{
								jjmatchedPos = pos;
								return pos + 1;
							}
						}
					}
					if (c == '*')
					{
						int kind = 7;
						bool star = false;
						bool first = true;
						while (true)
						{
							if (!nfaRead())
							{
								// An unterminated comment is no token.
								return pos + 1;
							}
							pos++;
							if (first && this.curChar == '*')
							{
								kind = 6;
							}
							if (star && this.curChar == '/' && !first)
							{
								jjmatchedKind = kind;
								jjmatchedPos = pos;
								return pos + 1;
							}
							star = this.curChar == '*';
							first = false;
						}
					}
					return pos + 1;
				default:
					return pos + 1;
			}
		}

		/// <summary>
		/// A name, starting or going on with curChar at pos; "true" and "false" are literals.
		/// </summary>
		private int scanName(int pos)
		{
			while (true)
			{
				jjmatchedKind = 42;
				jjmatchedPos = pos;
				if (!nfaRead())
				{
					break;
				}
				pos++;
				if (!isNamePart(this.curChar))
				{
					break;
				}
			}
			System.String image = this.input_stream.GetImage();
			image = image.Substring(0, jjmatchedPos + 1);
			if (image.Equals("true") || image.Equals("false"))
			{
				jjmatchedKind = 41;
			}
			return pos + 1;
		}

		/// <summary>
		/// A number starting with the digit curChar at pos, or with its fraction when afterDot: an
		/// integer (decimal, 0x hex or 0 octal, optional l or L) or a floating point number
		/// (fraction, exponent, optional f, F, d or D).
		/// </summary>
		private int scanNumber(int pos, bool afterDot)
		{
			char c = this.curChar;
			bool floating = afterDot;
			if (!afterDot && c == '0')
			{
				jjmatchedKind = 32;
				jjmatchedPos = pos;
				if (!nfaRead())
				{
					return pos + 1;
				}
				pos++;
				c = this.curChar;
				if (c == 'x' || c == 'X')
				{
					int xPos = pos;
					while (nfaRead())
					{
						pos++;
						c = this.curChar;
						if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'))
						{
							jjmatchedKind = 32;
							jjmatchedPos = pos;
							continue;
						}
						if ((c == 'l' || c == 'L') && pos > xPos + 1)
						{
							jjmatchedPos = pos;
							return pos + 1;
						}
						return pos + 1;
					}
					return pos + 1;
				}
			}
			// digits, then an optional fraction and exponent
			while (true)
			{
				if (c >= '0' && c <= '9')
				{
					jjmatchedKind = floating ? 36 : 32;
					jjmatchedPos = pos;
				}
				else if (c == '.' && !floating)
				{
					floating = true;
					jjmatchedKind = 36;
					jjmatchedPos = pos;
				}
				else
				{
					break;
				}
				if (!nfaRead())
				{
					return pos + 1;
				}
				pos++;
				c = this.curChar;
			}
			if (c == 'e' || c == 'E')
			{
				if (!nfaRead())
				{
					return pos + 1;
				}
				pos++;
				c = this.curChar;
				if (c == '+' || c == '-')
				{
					if (!nfaRead())
					{
						return pos + 1;
					}
					pos++;
					c = this.curChar;
				}
				while (c >= '0' && c <= '9')
				{
					jjmatchedKind = 36;
					jjmatchedPos = pos;
					if (!nfaRead())
					{
						return pos + 1;
					}
					pos++;
					c = this.curChar;
				}
				floating = true;
			}
			if ((c == 'l' || c == 'L') && !floating)
			{
				jjmatchedKind = 32;
				jjmatchedPos = pos;
			}
			else if (c == 'f' || c == 'F' || c == 'd' || c == 'D')
			{
				jjmatchedKind = 36;
				jjmatchedPos = pos;
			}
			return pos + 1;
		}

		/// <summary>
		/// A character literal ('c') or string literal ("s") opened by quote at pos; a backslash
		/// escapes the next character. An unterminated literal is no token.
		/// </summary>
		private int scanQuoted(int pos, char quote)
		{
			bool escaped = false;
			while (true)
			{
				if (!nfaRead())
				{
					return pos + 1;
				}
				pos++;
				char c = this.curChar;
				if (c == '\n' || c == '\r')
				{
					return pos + 1;
				}
				if (escaped)
				{
					escaped = false;
				}
				else if (c == '\\')
				{
					escaped = true;
				}
				else if (c == quote)
				{
					jjmatchedKind = quote == '"' ? 40 : 38;
					jjmatchedPos = pos;
					return pos + 1;
				}
			}
		}

		/// <summary>
		/// The next token; white space and comments are skipped, and the end of the input gives a
		/// token of kind EOF.
		/// </summary>
		public virtual Token getNextToken()
		{
			int curPos = 0;
			while (true)
			{
				try
				{
					this.curChar = this.input_stream.BeginToken();
				}
				catch (java.io.IOException)
				{
					jjmatchedKind = JDOQLParser.EOF;
					return jjFillToken();
				}
				jjmatchedKind = NO_KIND;
				jjmatchedPos = 0;
				curPos = jjMoveStringLiteralDfa0_0();
				if (jjmatchedKind == NO_KIND)
				{
					System.String after = this.input_stream.GetImage();
					throw new TokenMgrError(false, curLexState, this.input_stream.getEndLine(), this.input_stream.getEndColumn(), after.Substring(0, System.Math.Max(after.Length - 1, 0)), this.curChar, TokenMgrError.LEXICAL_ERROR);
				}
				if (jjmatchedPos + 1 < curPos)
				{
					this.input_stream.backup(curPos - jjmatchedPos - 1);
				}
				if ((jjtoToken[jjmatchedKind >> 6] & (1L << (jjmatchedKind & 63))) != 0L)
				{
					return jjFillToken();
				}
			}
		}
	}
}
