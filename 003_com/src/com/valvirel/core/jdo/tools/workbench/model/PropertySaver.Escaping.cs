namespace com.valvirel.core.jdo.tools.workbench.model {
	using StringBuffer = java.lang.StringBuffer;
	using System;
	public partial class PropertySaver {

		/// <summary>
		/// Turns the escapes of a properties file key or value back into characters: \t, \n,
		/// \r, \f, \uXXXX and a backslash before any other character.
		/// </summary>
		private String loadConvert(String s) {
			int len = s.Length;
			StringBuffer outBuffer = new StringBuffer(len);
			for (int x = 0; x < len; ) {
				char c = s[x++];
				if (c == '\\' && x < len) {
					c = s[x++];
					if (c == 'u' && x + 4 <= len) {
						outBuffer.append((char)Convert.ToInt32(s.Substring(x, 4), 16));
						x += 4;
					}
					else if (c == 't') outBuffer.append('\t');
					else if (c == 'r') outBuffer.append('\r');
					else if (c == 'n') outBuffer.append('\n');
					else if (c == 'f') outBuffer.append('\f');
					else outBuffer.append(c);
				}
				else {
					outBuffer.append(c);
				}
			}
			return outBuffer.toString();
		}

		/// <summary>
		/// Escapes a key or value for a properties file; spaces are escaped everywhere in a key
		/// and only at the start of a value.
		/// </summary>
		private String saveConvert(String s, bool escapeSpace) {
			int len = s.Length;
			StringBuffer outBuffer = new StringBuffer(len * 2);
			for (int x = 0; x < len; x++) {
				char c = s[x];
				switch (c) {
					case ' ':
						if (x == 0 || escapeSpace) outBuffer.append('\\');
						outBuffer.append(' ');
						break;
					case '\\': outBuffer.append('\\').append('\\'); break;
					case '\t': outBuffer.append('\\').append('t'); break;
					case '\n': outBuffer.append('\\').append('n'); break;
					case '\r': outBuffer.append('\\').append('r'); break;
					case '\f': outBuffer.append('\\').append('f'); break;
					default:
						if (c < 0x0020 || c > 0x007e) {
							outBuffer.append('\\').append('u').append(((int)c).ToString("X4"));
						}
						else {
							if (specialSaveChars.IndexOf(c) != -1) outBuffer.append('\\');
							outBuffer.append(c);
						}
						break;
				}
			}
			return outBuffer.toString();
		}
	}
}
