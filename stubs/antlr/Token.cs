// Stand-in for antlr 2.7's runtime class antlr.Token (no served package carries antlr 2's API);
// written from its callers in 012_OpenAccess/src/OpenAccess/RT.
namespace antlr {
	/// <summary>
	/// A token: its type number, its text and where it starts (line and column count from 1).
	/// </summary>
	public class Token {
		public const int INVALID_TYPE = 0;
		public const int EOF_TYPE = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int MIN_USER_TYPE = 4;

		private int type;
		private string text;
		private int line;
		private int col;

		public Token() {
		}

		public Token(int type, string text) {
			this.type = type;
			this.text = text;
		}

		public int Type {
			get { return type; }
			set { type = value; }
		}

		public virtual string getText() {
			return text;
		}

		public virtual void setText(string t) {
			text = t;
		}

		public virtual int getLine() {
			return line;
		}

		public virtual void setLine(int l) {
			line = l;
		}

		public virtual int getColumn() {
			return col;
		}

		public virtual void setColumn(int c) {
			col = c;
		}

		public override string ToString() {
			return "[\"" + getText() + "\",<" + type + ">,line=" + line + ",col=" + col + "]";
		}
	}
}
