// Stand-in for antlr 2.7's runtime class antlr.CharBuffer (no served package carries antlr 2's API);
// written from its callers, OQLParser.parseOQL and the OQL lexer in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	/// <summary>
	/// The characters a lexer reads, with lookahead; LA gives EOF_CHAR past the end.
	/// </summary>
	public class CharBuffer {
		public const char EOF_CHAR = (char)0xFFFF;

		private readonly string text;
		private int pos = 0;

		public CharBuffer(System.IO.TextReader input) {
			text = input.ReadToEnd();
		}

		/// <summary>
		/// The i-th character ahead, LA(1) being the next one.
		/// </summary>
		public char LA(int i) {
			int p = pos + i - 1;
			return p < text.Length ? text[p] : EOF_CHAR;
		}

		public void consume() {
			if (pos < text.Length) {
				pos++;
			}
		}
	}
}
