// Stand-in for antlr 2.7's runtime class antlr.RecognitionException (no served package carries antlr
// 2's API); written from its callers in 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr {
	/// <summary>
	/// A syntax error with its position. fileName is "&lt;AST&gt;" for errors found by a tree walker,
	/// line and column are -1 where unknown.
	/// </summary>
	public class RecognitionException : ANTLRException {
		public string fileName;
		public int line = -1;
		public int column = -1;

		public RecognitionException() : base("parsing error") {
		}

		public RecognitionException(string s) : base(s) {
		}

		public RecognitionException(string s, string fileName, int line, int column) : base(s) {
			this.fileName = fileName;
			this.line = line;
			this.column = column;
		}

		public string getFilename() {
			return fileName;
		}

		public int getLine() {
			return line;
		}

		public int getColumn() {
			return column;
		}

		/// <summary>
		/// The position comes first when known, as in "line 1:8: unexpected token: fromm".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			if (fileName != null) {
				buf.Append(fileName).Append(':');
			}
			if (line != -1) {
				if (fileName == null) {
					buf.Append("line ");
				}
				buf.Append(line);
				if (column != -1) {
					buf.Append(':').Append(column);
				}
				buf.Append(':');
			}
			if (buf.Length > 0) {
				buf.Append(' ');
			}
			return buf.Append(Message).ToString();
		}
	}
}
