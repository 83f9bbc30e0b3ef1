namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// The characters the JDOQL token manager reads, with the position of each: readChar gives
	/// the next one and throws IOException at the end, BeginToken starts a token, backup gives
	/// characters back and GetImage is the text of the token so far.
	/// </summary>
	public class JavaCharStream
	{
		private readonly System.String text;
		private readonly int[] lines;
		private readonly int[] columns;
		private int bufpos = -1;
		private int tokenBegin = 0;

		public JavaCharStream(java.io.Reader reader)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int c;
			while ((c = reader.read()) != -1)
			{
				sb.Append((char) c);
			}
			this.text = sb.ToString();
			this.lines = new int[this.text.Length + 1];
			this.columns = new int[this.text.Length + 1];
			int line = 1;
			int column = 0;
			for (int i = 0; i <= this.text.Length; i++)
			{
				column++;
				this.lines[i] = line;
				this.columns[i] = column;
				if (i < this.text.Length && this.text[i] == '\n')
				{
					line++;
					column = 0;
				}
			}
		}

		public virtual char readChar()
		{
			if (this.bufpos + 1 >= this.text.Length)
			{
				throw new java.io.IOException();
			}
			return this.text[++this.bufpos];
		}

		public virtual char BeginToken()
		{
			char c = readChar();
			this.tokenBegin = this.bufpos;
			return c;
		}

		/// <summary>
		/// Gives the last amount characters read back to the stream.
		/// </summary>
		public virtual void backup(int amount)
		{
			this.bufpos -= amount;
		}

		public virtual System.String GetImage()
		{
			return this.text.Substring(this.tokenBegin, this.bufpos - this.tokenBegin + 1);
		}

		public virtual int getBeginLine()
		{
			return this.lines[this.tokenBegin];
		}

		public virtual int getBeginColumn()
		{
			return this.columns[this.tokenBegin];
		}

		public virtual int getEndLine()
		{
			return this.lines[System.Math.Max(this.bufpos, 0)];
		}

		public virtual int getEndColumn()
		{
			return this.columns[System.Math.Max(this.bufpos, 0)];
		}
	}
}
