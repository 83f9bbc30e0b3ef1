/*
 * Edits a Java-style properties file while keeping its layout. load records every physical line in
 * order, including comments, blanks and continuation lines, and notes each key it finds. Callers
 * then set values through the add overloads, whose handling of defaults and nulls depends on the
 * fill mode. setProperty records each value and appends a new line only for an unknown key. store
 * writes the lines back, rendering key lines from the current values and all other lines as read.
 */
namespace com.valvirel.core.jdo.tools.workbench.model {
	using System.Runtime.CompilerServices;
	using ArrayList = java.util.ArrayList;
	using BufferedReader = java.io.BufferedReader;
	using BufferedWriter = java.io.BufferedWriter;
	using StringBuffer = java.lang.StringBuffer;
	using Integer = java.lang.Integer;
	using Collections = java.util.Collections;
	using HashMap = java.util.HashMap;
	using Iterator = java.util.Iterator;
	using List_ = java.util.List;
	using Map = java.util.Map;
	using Properties = java.util.Properties;
	using StringTokenizer = java.util.StringTokenizer;
	using InputStream = java.io.InputStream;
	using InputStreamReader = java.io.InputStreamReader;
	using OutputStream = java.io.OutputStream;
	using OutputStreamWriter = java.io.OutputStreamWriter;
	using System;
	public partial class PropertySaver {
		
		// Modes
		/// <summary> Only write values that differ from their defaults</summary>
		public const int PROP_FILL_MODE_MIN = 0;
		
		/// <summary> Keep default values only for properties already present</summary>
		public const int PROP_FILL_MODE_KEEP = 1;
		
		/// <summary> Write all properties</summary>
		public const int PROP_FILL_MODE_VERBOSE = 2;
		
		/// <summary>
		/// Optional token table used by filter. When it is null, no substitution happens.
		/// </summary>
		private Properties filterTokens;
		
		/// <summary>
		/// Defaults to KEEP, so values equal to their default are written only for keys already
		/// seen.
		/// </summary>
		private int mode = PROP_FILL_MODE_KEEP;
		
		/// <summary>
		/// Characters that end a key during load. Either '=', ':' or whitespace may separate a key
		/// from its value.
		/// </summary>
		private const System.String keyValueSeparators = "=: \t\r\n\u000C";
		
		private const System.String specialSaveChars = "=: \t\r\n\u000C#!";
		
		private const System.String whiteSpaceChars = " \t\r\n\u000C";
		
		// Contains PropLine objects
		private ArrayList lines;
		
		// Value for each current property.
		private HashMap values;
		
		public  PropertySaver() {
			lines = new ArrayList();
			
			values = new HashMap();
		}
		
		public virtual Properties getFilterTokens() {
			return filterTokens;
		}
		
		public virtual void  setFilterTokens(Properties filterTokens) {
			this.filterTokens = filterTokens;
		}
		
		/// <summary> Replace a filtered value</summary>
		/// <param name="value">value to filter
		/// </param>
		/// <returns> Filtered value or value
		/// </returns>
		private System.String filter(System.String value) {
			// Only a value wrapped in '@' is looked up, with the two markers removed. If
			// filterTokens holds host=db1, "@host@" becomes "db1". An unknown token leaves the
			// value as given.
			if (filterTokens != null && value != null && value.StartsWith("@") && value.EndsWith("@")) {
				System.String s = filterTokens.getProperty(value.Substring(1, (value.Length - 1) - (1)));
				if (s != null) {
					value = s;
				}
			}
			return value;
		}
		
		public virtual void  add(System.String property, System.String value, System.String defaultValue) {
			// A null value takes the default. Outside verbose mode, a value equal to its default
			// is removed entirely in MIN mode. In KEEP mode it is written only if the key is
			// already known, for example from load. Example in KEEP mode: default "x", value null
			// and the key absent from the file means nothing is added.
			if (value == null) {
				value = defaultValue;
			}
			if (mode != PROP_FILL_MODE_VERBOSE) {
				if (defaultValue != null && defaultValue.Equals(value)) {
					if (mode == PROP_FILL_MODE_MIN) {
						removeProperty(property);
						return ;
					}
					else if ((mode == PROP_FILL_MODE_KEEP) && !values.containsKey(property)) {
						return ;
					}
				}
			}
			add(property, value);
		}
		
		private void  removeProperty(System.String property) {
			values.remove(property);
			// Removal shifts later entries down, so i is stepped back to recheck the same slot.
			// removeLine also drops any continuation lines chained to the match.
			for (int i = 0; i < lines.size(); i++) {
				PropLine propLine = (PropLine) lines.get(i);
				if (propLine.key != null && propLine.key.Equals(property)) {
					removeLine(propLine);
					i--;
				}
			}
		}
		
		/// <summary>
		/// Follows the nextPropLine chain from the given line, removes each line in it, and returns
		/// how many were removed.
		/// </summary>
		private int removeLine(PropertySaver.PropLine propLine) {
			int lines = 0;
			while (propLine != null) {
				this.lines.remove(propLine);
				lines++;
				propLine = propLine.nextPropLine;
			}
			return lines;
		}
		
		public virtual void  removePropertyWild(System.String property) {
			// First drops every value whose key starts with the prefix. Then it drops every line
			// whose raw text starts with the prefix, together with that line's continuation lines.
			// Raw text is compared here, so only lines that carry text, such as those read by
			// load, can match in the second pass.
			values.remove(property);
			{
				Iterator it = values.keySet().iterator();
				while (it.hasNext()) {
					System.String key = (System.String) it.next();
					if (key != null && key.StartsWith(property)) {
						it.remove();
					}
				}
			}
			
			for (int i = 0; i < lines.size(); i++) {
				PropLine propLine = (PropLine) lines.get(i);
				if (propLine.line != null && propLine.line.StartsWith(property)) {
					removeLine(propLine);
					i--;
					if (propLine.key != null) {
						values.remove(propLine.key);
					}
				}
			}
		}
		
		public virtual void  add(System.String property, System.String value, int defaultValue) {
			// Converts the default to text so add can compare it with the string value.
			System.String sdefault = Integer.toString(defaultValue);
			add(property, value, sdefault);
		}
		
		public virtual void  add(System.String property, System.String value, bool defaultValue) {
			// The default becomes "true" or "false" before the string comparison in add.
			add(property, value, !defaultValue?"false":"true");
		}
		
		public virtual void  add(System.String property, System.String value) {
			if (mode != PROP_FILL_MODE_VERBOSE) {
				if (value == null) {
					if (mode == PROP_FILL_MODE_MIN) {
						removeProperty(property);
						return ;
					}
					else if ((mode == PROP_FILL_MODE_KEEP)) {
						if (!values.containsKey(property)) {
							return ;
						}
					}
				}
			}
			setProperty(property, filter(value));
		}
		
		public virtual void  add(System.String property, bool value, bool defaultValue) {
			// Applies the same default rules as the string overload, but compares the values as
			// booleans before converting them to text.
			if (value == defaultValue) {
				if (mode == PROP_FILL_MODE_MIN) {
					removeProperty(property);
					return ;
				}
				else if (mode == PROP_FILL_MODE_KEEP && !values.containsKey(property)) {
					return ;
				}
			}
			add(property, !value?"false":"true");
		}
		
		public virtual void  add(System.String property, int value) {
			add(property, Integer.toString(value));
		}
		
		public virtual void  add(System.String property, System.String cname, Map props, Map defaults) {
			// Writes cname under property, then each entry as property.key. Defaults are merged in
			// first and props override them, so every default key is visited. Each value is
			// compared with its own default; for example, with defaults {ttl=5} and no props, MIN
			// mode removes property.ttl.
			Map newprops = defaults != null ? new HashMap(defaults.size()) : new HashMap();
			if (defaults != null) {
				newprops.putAll(defaults);
			}
			newprops.putAll(props);
			props = newprops;
			
			// Save the class name.
			add(property, cname);
			
			// Save the properties into the main collection or an empty string
			if (!props.isEmpty()) {
				Iterator i = props.entrySet().iterator();
				while (i.hasNext()) {
					Map.Entry prop = (Map.Entry) i.next();
					System.String key = (System.String) prop.getKey();
					
					add(property + "." + key, (System.String) prop.getValue(), defaults != null ? (System.String) defaults.get(key) : null);
				}
			}
		}
		
		public virtual void  println(System.String s) {
			// Adds the text as a "# " comment line unless an identical line already exists, so
			// repeated load-and-store cycles do not pile up duplicate comments.
			s = "# " + s;
			{
				Iterator it = lines.iterator();
				while (it.hasNext()) {
					PropLine propLine = (PropLine) it.next();
					if (propLine.line != null && propLine.line.Equals(s)) {
						return ;
					}
				}
			}
			addLine(s);
		}
		
		private PropertySaver.PropLine addLine(System.String s) {
			PropLine propLine = new PropLine(this);
			propLine.line = s;
			lines.add(propLine);
			return propLine;
		}
		
		public virtual void  println() {
			// A blank line is always added. store later collapses runs of blank lines into one.
			addLine("");
		}
		
		public virtual int getMode() {
			return mode;
		}
		
		public virtual void  setMode(int mode) {
			this.mode = mode;
		}
		
		/// <summary> Load property file.  Ordering is preserved.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void  load(InputStream inStream) {
			
			// Reads ISO-8859-1, the encoding of the properties format. Only lines is cleared here;
			// keys already in values remain.
			BufferedReader reader = new BufferedReader(new InputStreamReader(inStream, "8859_1"));
			try {
				lines.clear();
				while (true) {
					System.String l = reader.readLine();
					if (l == null) {
						return ;
					}
					// Every physical line, even a blank or comment line, becomes a PropLine so
					// that store can reproduce the layout.
					PropLine path = addLine(l);
					if (l.Length > 0) {
						
						// Find the first non-whitespace character
						int len = l.Length;
						int currentIndex;
						for (currentIndex = 0; currentIndex < len; currentIndex++) {
							if (whiteSpaceChars.IndexOf((System.Char) l[currentIndex]) == - 1)
								break;
						}
						
						// Only blanks
						if (currentIndex == len)
							continue;
						
						// Ignore comments
						char firstChar = l[currentIndex];
						if (firstChar == '#' || firstChar == '!')
							continue;
						
						// Concatenate continuation lines
						PropLine lastPropLine = path;
						// A line continues when it ends in an odd number of backslashes. The
						// trailing backslash is cut off, leading whitespace is removed from the
						// next line, and the two are joined. Each extra physical line is chained
						// to the previous one so that removal drops the whole entry. At end of
						// input the next line is null and is joined as empty.
						while (continueLine(l)) {
							System.String l2 = reader.readLine();
							PropLine nextPath = addLine(l2);
							lastPropLine.setNextLine(nextPath);
							lastPropLine = nextPath;
							if (l2 == null) {
								l2 = "";
							}
							System.String nl = l.Substring(0, (len - 1) - (0));
							
							// Advance beyond whitespace on new line
							int startIndex;
							for (startIndex = 0; startIndex < l2.Length; startIndex++) {
								if (whiteSpaceChars.IndexOf((System.Char) l2[startIndex]) == - 1)
									break;
							}
							l2 = l2.Substring(startIndex, (l2.Length) - (startIndex));
							l = nl + l2;
							len = l.Length;
						}
						
						int keyStart = currentIndex;
						
						// Find separation between key and value
						for (; currentIndex < len; currentIndex++) {
							char c = l[currentIndex];
							
							// A backslash skips the character after it, so an escaped separator
							// stays in the key; for example, "a\:b=1" yields the key "a\:b".
							if (c == '\\') {
								currentIndex++;
								continue;
							}
							
							if (keyValueSeparators.IndexOf((System.Char) c) != - 1)
								break;
						}
						
						System.String prop = l.Substring(keyStart, (currentIndex) - (keyStart));
						// A null value marks the key as present but unchanged, so
						// PropLine.ToString returns the text as read until a new value is set.
						values.put(prop, null);
						path.key = loadConvert(prop);
					}
				}
			}
			finally {
				reader.close();
			}
		}
		
		/// <summary> Returns true if the given line is a line that must
		/// be appended to the next line
		/// </summary>
		private bool continueLine(System.String line) {
			// Counts trailing backslashes. "x\" continues onto the next line, while "x\\" ends in
			// an escaped backslash and does not.
			int slashCount = 0;
			int index = line.Length - 1;
			while (index >= 0) {
				if (line[index--] == '\\')
					slashCount++;
				else
					break;
			}
			return (slashCount % 2 == 1);
		}
		
		private static char toHex(int nibble) {
			// Masks the input to its low four bits, so 10 gives 'A' and 0x1F gives 'F'.
			return hexDigit[(nibble & 0xF)];
		}
		
		/// <summary>A table of hex digits </summary>
		private static readonly char[] hexDigit = new char[]{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
		
		/// <summary> Sets the value of a property, adding a line for it if it is new.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void  setProperty(System.String key, System.String value) {
			// A null key is ignored, and a null value is stored as an empty string. Only a key
			// absent from values gets a new line, added at the end; a known key keeps its place.
			if (key != null) {
				if (value == null) {
					value = "";
				}
				if (!values.containsKey(key)) {
					PropLine line = new PropLine(this);
					lines.add(line);
					line.key = key;
				}
				values.put(key, value);
			}
		}
		
		/// <summary> Writes this property list to the specified output stream. This method
		/// does not preformat and save defaults. Nothing is done with the comments.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void  store(OutputStream @out) {
			BufferedWriter awriter;
			awriter = new BufferedWriter(new OutputStreamWriter(@out, "8859_1"));
			try {
				// Empty lines are not written immediately. A run of them becomes a single blank
				// line, written only before the next non-empty line, so blank lines at the end of
				// the output are dropped.
				bool eMptyLine = false;
				Iterator it = lines.iterator();
				while (it.hasNext()) {
					PropLine propLine = (PropLine) it.next();
					System.String line = propLine.ToString();
					if (MdUtils.isStringNotEmpty(line)) {
						if (eMptyLine) {
							awriter.newLine();
							eMptyLine = false;
						}
						awriter.write(line);
						awriter.newLine();
					}
					else {
						eMptyLine = true;
					}
				}
				
				awriter.flush();
			}
			finally {
				awriter.close();
			}
		}

		/// <summary>
		/// Represents one physical line: the raw text from load or println, the key it defines, and
		/// the continuation line that follows it.
		/// </summary>
		private class PropLine {
			private PropertySaver enclosingInstance;
			public  System.String line;
			public  System.String key;
			public  PropLine nextPropLine;

			override public System.String ToString() {
				// A key with a current value is written as key=value through saveConvert. In
				// verbose mode, a key without a value still writes "key=". In all other cases the
				// raw text is returned.
				if (key != null) {
					System.String value = (System.String) enclosingInstance.values.get(key);
					if (value != null) {
						return enclosingInstance.saveConvert(key, true) + "=" + enclosingInstance.saveConvert(value, false);
					}
					else if (enclosingInstance.mode == PropertySaver.PROP_FILL_MODE_VERBOSE) {
						return enclosingInstance.saveConvert(key, true) + "=";
					}
				}
				return line;
			}

			public virtual void  setNextLine(PropertySaver.PropLine nextPropLine) {
				this.nextPropLine = nextPropLine;
			}

			public  PropLine(PropertySaver enclosingInstance) {
				{
					this.enclosingInstance = enclosingInstance;
				}
			}
		}
	}
}
