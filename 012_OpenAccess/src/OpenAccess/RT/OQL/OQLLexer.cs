using System;
using System.Text;
using antlr;

namespace OpenAccess.RT.OQL {
/// <summary>
/// Turns OQL text into the tokens OQLParser reads. Keywords are found without regard to case and
/// their token types are the LITERAL_ constants of the parser; "and", "or", "not", "abs",
/// "andthen" and "orelse" are operators and "order by" and "not like" are single tokens. Names
/// keep their case. Character literals are written in single quotes, string literals in double
/// quotes; the token text is the content without the quotes, a doubled quote or a backslash
/// escaping the next character. A timestamp is written {ts 'yyyy-mm-dd hh:mm:ss'} and its text
/// is that without the braces. White space and comments (// to the end of the line, /* */) are
/// skipped. A character that starts no token ends the parse with a TokenStreamException.
/// </summary>
public class OQLLexer : TokenStream {
	private static readonly System.Collections.Hashtable literals = makeLiterals();

	private readonly CharBuffer input;
	private int line = 1;
	private int column = 1;

	private static System.Collections.Hashtable makeLiterals() {
		System.Collections.Hashtable t = new System.Collections.Hashtable();
		string[] names = {
			"import", "define", "extent", "for", "as", "query", "undefine", "select", "distinct", "from",
			"in", "where", "group", "by", "having", "asc", "desc", "all", "forall", "exists", "any",
			"some", "like", "union", "except", "mod", "intersect", "listtoset", "element", "flatten",
			"first", "last", "unique", "sum", "min", "max", "avg", "count", "is_undefined", "is_defined",
			"struct", "array", "set", "bag", "list", "unsigned", "short", "long", "float", "double",
			"char", "string", "boolean", "octet", "enum", "date", "time", "interval", "timestamp",
			"dictionary", "nil", "undefined", "true", "false" };
		int[] types = {
			OQLParser.LITERAL_import, OQLParser.LITERAL_define, OQLParser.LITERAL_extent, OQLParser.LITERAL_for,
			OQLParser.LITERAL_as, OQLParser.LITERAL_query, OQLParser.LITERAL_undefine, OQLParser.LITERAL_select,
			OQLParser.LITERAL_distinct, OQLParser.LITERAL_from, OQLParser.LITERAL_in, OQLParser.LITERAL_where,
			OQLParser.LITERAL_group, OQLParser.LITERAL_by, OQLParser.LITERAL_having, OQLParser.LITERAL_asc,
			OQLParser.LITERAL_desc, OQLParser.LITERAL_all, OQLParser.LITERAL_forall, OQLParser.LITERAL_exists,
			OQLParser.LITERAL_any, OQLParser.LITERAL_some, OQLParser.LITERAL_like, OQLParser.LITERAL_union,
			OQLParser.LITERAL_except, OQLParser.LITERAL_mod, OQLParser.LITERAL_intersect, OQLParser.LITERAL_listtoset,
			OQLParser.LITERAL_element, OQLParser.LITERAL_flatten, OQLParser.LITERAL_first, OQLParser.LITERAL_last,
			OQLParser.LITERAL_unique, OQLParser.LITERAL_sum, OQLParser.LITERAL_min, OQLParser.LITERAL_max,
			OQLParser.LITERAL_avg, OQLParser.LITERAL_count, OQLParser.LITERAL_is_undefined, OQLParser.LITERAL_is_defined,
			OQLParser.LITERAL_struct, OQLParser.LITERAL_array, OQLParser.LITERAL_set, OQLParser.LITERAL_bag,
			OQLParser.LITERAL_list, OQLParser.LITERAL_unsigned, OQLParser.LITERAL_short, OQLParser.LITERAL_long,
			OQLParser.LITERAL_float, OQLParser.LITERAL_double, OQLParser.LITERAL_char, OQLParser.LITERAL_string,
			OQLParser.LITERAL_boolean, OQLParser.LITERAL_octet, OQLParser.LITERAL_enum, OQLParser.LITERAL_date,
			OQLParser.LITERAL_time, OQLParser.LITERAL_interval, OQLParser.LITERAL_timestamp, OQLParser.LITERAL_dictionary,
			OQLParser.LITERAL_nil, OQLParser.LITERAL_undefined, OQLParser.LITERAL_true, OQLParser.LITERAL_false };
		for (int i = 0; i < names.Length; i++) {
			t[names[i]] = types[i];
		}
		t["and"] = OQLParser.TOK_AND;
		t["or"] = OQLParser.TOK_OR;
		t["not"] = OQLParser.TOK_NOT;
		t["abs"] = OQLParser.TOK_ABS;
		t["andthen"] = OQLParser.TOK_ANDTHEN;
		t["orelse"] = OQLParser.TOK_ORELSE;
		return t;
	}

	public OQLLexer(CharBuffer input) {
		this.input = input;
	}

	private char LA(int i) {
		return input.LA(i);
	}

	private void consume() {
		if (LA(1) == '\n') {
			line++;
			column = 1;
		} else {
			column++;
		}
		input.consume();
	}

	private static bool isNameFirstCharacter(char c) {
		return char.IsLetter(c) || c == '_';
	}

	private static bool isNameCharacter(char c) {
		return char.IsLetterOrDigit(c) || c == '_';
	}

	private static bool isDigit(char c) {
		return c >= '0' && c <= '9';
	}

	private static bool isWhiteSpace(char c) {
		return c == ' ' || c == '\t' || c == '\f' || c == '\r' || c == '\n';
	}

	private Token makeToken(int type, string text, int tokLine, int tokColumn) {
		Token t = new Token(type, text);
		t.setLine(tokLine);
		t.setColumn(tokColumn);
		return t;
	}

	/// <summary>
	/// The word that starts i characters ahead, in lower case, or "" when none does.
	/// </summary>
	private string peekWord(int i) {
		if (!isNameFirstCharacter(LA(i))) {
			return "";
		}
		StringBuilder sb = new StringBuilder();
		while (isNameCharacter(LA(i))) {
			sb.Append(char.ToLower(LA(i)));
			i++;
		}
		return sb.ToString();
	}

	/// <summary>
	/// Number of white-space characters starting i characters ahead.
	/// </summary>
	private int countWhiteSpace(int i) {
		int n = 0;
		while (isWhiteSpace(LA(i + n))) {
			n++;
		}
		return n;
	}

	public Token nextToken() {
		while (true) {
			char c = LA(1);
			if (isWhiteSpace(c)) {
				consume();
				continue;
			}
			if (c == '/' && LA(2) == '/') {
				while (LA(1) != '\n' && LA(1) != CharBuffer.EOF_CHAR) {
					consume();
				}
				continue;
			}
			if (c == '/' && LA(2) == '*') {
				int l = line, col = column;
				consume();
				consume();
				while (!(LA(1) == '*' && LA(2) == '/')) {
					if (LA(1) == CharBuffer.EOF_CHAR) {
						throw new TokenStreamException("unterminated comment", l, col);
					}
					consume();
				}
				consume();
				consume();
				continue;
			}
			break;
		}
		int tokLine = line;
		int tokColumn = column;
		char ch = LA(1);
		if (ch == CharBuffer.EOF_CHAR) {
			return makeToken(Token.EOF_TYPE, "<EOF>", tokLine, tokColumn);
		}
		if (isNameFirstCharacter(ch)) {
			return name(tokLine, tokColumn);
		}
		if (isDigit(ch)) {
			return number(tokLine, tokColumn);
		}
		switch (ch) {
			case '\'':
				return makeToken(OQLParser.CharLiteral, quoted('\''), tokLine, tokColumn);
			case '"':
				return makeToken(OQLParser.StringLiteral, quoted('"'), tokLine, tokColumn);
			case '{':
				return timestamp(tokLine, tokColumn);
			case '(':
				return symbol(OQLParser.TOK_LPAREN, 1, tokLine, tokColumn);
			case ')':
				return symbol(OQLParser.TOK_RPAREN, 1, tokLine, tokColumn);
			case ',':
				return symbol(OQLParser.TOK_COMMA, 1, tokLine, tokColumn);
			case ';':
				return symbol(OQLParser.TOK_SEMIC, 1, tokLine, tokColumn);
			case ':':
				return symbol(OQLParser.TOK_COLON, 1, tokLine, tokColumn);
			case '.':
				if (LA(2) == '.') {
					return symbol(OQLParser.TOK_DOTDOT, 2, tokLine, tokColumn);
				}
				return symbol(OQLParser.TOK_DOT, 1, tokLine, tokColumn);
			case '=':
				return symbol(OQLParser.TOK_EQ, 1, tokLine, tokColumn);
			case '+':
				return symbol(OQLParser.TOK_PLUS, 1, tokLine, tokColumn);
			case '-':
				if (LA(2) == '>') {
					return symbol(OQLParser.TOK_INDIRECT, 2, tokLine, tokColumn);
				}
				return symbol(OQLParser.TOK_MINUS, 1, tokLine, tokColumn);
			case '/':
				return symbol(OQLParser.TOK_SLASH, 1, tokLine, tokColumn);
			case '*':
				return symbol(OQLParser.TOK_STAR, 1, tokLine, tokColumn);
			case '<':
				if (LA(2) == '=') {
					return symbol(OQLParser.TOK_LE, 2, tokLine, tokColumn);
				}
				if (LA(2) == '>') {
					return symbol(OQLParser.TOK_NE, 2, tokLine, tokColumn);
				}
				return symbol(OQLParser.TOK_LT, 1, tokLine, tokColumn);
			case '>':
				if (LA(2) == '=') {
					return symbol(OQLParser.TOK_GE, 2, tokLine, tokColumn);
				}
				return symbol(OQLParser.TOK_GT, 1, tokLine, tokColumn);
			case '!':
				if (LA(2) == '=') {
					return symbol(OQLParser.TOK_NE, 2, tokLine, tokColumn);
				}
				return symbol(OQLParser.TOK_NOT, 1, tokLine, tokColumn);
			case '&':
				if (LA(2) == '&') {
					return symbol(OQLParser.TOK_AND, 2, tokLine, tokColumn);
				}
				break;
			case '|':
				if (LA(2) == '|') {
					return symbol(OQLParser.TOK_OR, 2, tokLine, tokColumn);
				}
				break;
			case '[':
				return symbol(OQLParser.TOK_LBRACK, 1, tokLine, tokColumn);
			case ']':
				return symbol(OQLParser.TOK_RBRACK, 1, tokLine, tokColumn);
			case '$':
				return symbol(OQLParser.TOK_DOLLAR, 1, tokLine, tokColumn);
		}
		throw new TokenStreamException("unexpected char: '" + ch + "'", tokLine, tokColumn);
	}

	private Token symbol(int type, int length, int tokLine, int tokColumn) {
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < length; i++) {
			sb.Append(LA(1));
			consume();
		}
		return makeToken(type, sb.ToString(), tokLine, tokColumn);
	}

	/// <summary>
	/// A name or keyword. "order by" and "not like" are read as one token.
	/// </summary>
	private Token name(int tokLine, int tokColumn) {
		StringBuilder sb = new StringBuilder();
		while (isNameCharacter(LA(1))) {
			sb.Append(LA(1));
			consume();
		}
		string text = sb.ToString();
		string lower = text.ToLower();
		if (lower == "order" || lower == "not") {
			int ws = countWhiteSpace(1);
			string following = ws > 0 ? peekWord(1 + ws) : "";
			if ((lower == "order" && following == "by") || (lower == "not" && following == "like")) {
				StringBuilder all = new StringBuilder(text);
				for (int i = 0; i < ws; i++) {
					consume();
				}
				all.Append(' ');
				while (isNameCharacter(LA(1))) {
					all.Append(LA(1));
					consume();
				}
				int type = lower == "order" ? OQLParser.TOK_ORDER_BY : 80; // 80 is the type of "not like"
				return makeToken(type, all.ToString(), tokLine, tokColumn);
			}
		}
		if ((lower == "date" || lower == "time") && LA(1 + countWhiteSpace(1)) == '\'') {
			// date 'yyyy-mm-dd' and time 'hh:mm:ss' literals
			StringBuilder all = new StringBuilder(text);
			while (isWhiteSpace(LA(1))) {
				consume();
			}
			all.Append(" '").Append(quoted('\'')).Append('\'');
			return makeToken(lower == "date" ? OQLParser.TOK_DATE_LITERAL : OQLParser.TOK_TIME_LITERAL, all.ToString(), tokLine, tokColumn);
		}
		object literal = literals[lower];
		if (literal != null) {
			return makeToken((int)literal, text, tokLine, tokColumn);
		}
		return makeToken(OQLParser.Identifier, text, tokLine, tokColumn);
	}

	/// <summary>
	/// An unsigned integer, an exact numeric literal (with a fraction) or an approximate one
	/// (with an exponent). "1..5" is the integer 1 followed by "..".
	/// </summary>
	private Token number(int tokLine, int tokColumn) {
		StringBuilder sb = new StringBuilder();
		int type = OQLParser.TOK_UNSIGNED_INTEGER;
		while (isDigit(LA(1))) {
			sb.Append(LA(1));
			consume();
		}
		if (LA(1) == '.' && isDigit(LA(2))) {
			type = OQLParser.TOK_EXACT_NUMERIC_LITERAL;
			sb.Append('.');
			consume();
			while (isDigit(LA(1))) {
				sb.Append(LA(1));
				consume();
			}
		}
		if ((LA(1) == 'e' || LA(1) == 'E') && (isDigit(LA(2)) || ((LA(2) == '+' || LA(2) == '-') && isDigit(LA(3))))) {
			type = OQLParser.TOK_APPROXIMATE_NUMERIC_LITERAL;
			sb.Append(LA(1));
			consume();
			if (LA(1) == '+' || LA(1) == '-') {
				sb.Append(LA(1));
				consume();
			}
			while (isDigit(LA(1))) {
				sb.Append(LA(1));
				consume();
			}
		}
		return makeToken(type, sb.ToString(), tokLine, tokColumn);
	}

	/// <summary>
	/// The content of a literal in the quote LA(1); the quotes are consumed but not returned.
	/// </summary>
	private string quoted(char quote) {
		int l = line, col = column;
		consume();
		StringBuilder sb = new StringBuilder();
		while (true) {
			char c = LA(1);
			if (c == CharBuffer.EOF_CHAR) {
				throw new TokenStreamException("unterminated character string", l, col);
			}
			if (c == quote) {
				if (LA(2) == quote) {
					sb.Append(quote);
					consume();
					consume();
					continue;
				}
				consume();
				return sb.ToString();
			}
			if (c == '\\' && LA(2) != CharBuffer.EOF_CHAR) {
				consume();
				c = LA(1);
				switch (c) {
					case 'n': c = '\n'; break;
					case 't': c = '\t'; break;
					case 'r': c = '\r'; break;
				}
			}
			sb.Append(c);
			consume();
		}
	}

	/// <summary>
	/// {ts 'yyyy-mm-dd hh:mm:ss'}: the token text is ts '...', without the braces.
	/// </summary>
	private Token timestamp(int tokLine, int tokColumn) {
		consume();
		while (isWhiteSpace(LA(1))) {
			consume();
		}
		if (peekWord(1) != "ts") {
			throw new TokenStreamException("unexpected char: '{'", tokLine, tokColumn);
		}
		consume();
		consume();
		while (isWhiteSpace(LA(1))) {
			consume();
		}
		if (LA(1) != '\'') {
			throw new TokenStreamException("timestamp literal expected after {ts", line, column);
		}
		string value = quoted('\'');
		while (isWhiteSpace(LA(1))) {
			consume();
		}
		if (LA(1) != '}') {
			throw new TokenStreamException("'}' expected after timestamp literal", line, column);
		}
		consume();
		return makeToken(OQLParser.TOK_TIMESTAMP_LITERAL, "ts '" + value + "'", tokLine, tokColumn);
	}
}
}
