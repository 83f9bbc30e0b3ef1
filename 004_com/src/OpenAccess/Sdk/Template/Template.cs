/*
 * Renders a line-based template file against a dictionary, writing each line to a StreamWriter
 * after replacing $name, $(name) or ${name} with the value's ToString. A StringTokenizer that also
 * returns delimiters splits each line, so text is reproduced token by token. #if with && or ||
 * between $ values suppresses output until #end when false, and #foreach($v in $set) buffers its
 * body raw and replays it once per element with v bound to it. merge is the only entry point; it
 * resets the flags and binds the map that processLine and the helpers read.
 */
using System;
using System.IO;
using System.Collections;

namespace OpenAccess.Sdk.Template
{
	public class Template
	{
		private readonly bool debug;
		private String template;

		/// <summary>
		/// State shared across lines of one merge: openIf is set while an #if is open and
		/// openIfIsFalse while its output is suppressed; openForeach is set while a #foreach body
		/// is buffered, and nestedOpenIf marks an #if inside that body so its #end is buffered
		/// instead of closing the loop.
		/// </summary>
		public bool openIf;
		public bool openIfIsFalse;
		public bool openForeach;
		public bool nestedOpenIf;
		public StringWriter linesCollection;
		public String variable;
		public String set;
		public System.Collections.IDictionary map;

		public Template(String template)
		{
			debug = false;
			this.template = template;
		}
		
		private void init()
		{
			openIf = false;
			openForeach = false;
			openIfIsFalse = false;
		}
		
		/* throws Exception */
		public virtual void merge(System.Collections.IDictionary map, StreamWriter writer)
		{
			this.init();
			this.map = map;
			
			StreamReader input = null;
			try
			{
				input = new StreamReader(new FileStream(template, FileMode.Open, FileAccess.Read));
				String line;
				while ((line = input.ReadLine()) != null)
				{
					processLine(line, writer);
				}
				
				if (openIf || openForeach)
				{
					throw new NotSupportedException("#if or #foreach not closed in template file!");
				}
			}
			finally
			{
				if (input != null)
				{
					input.Close();
				}
			}
		}
		
		private String nextNonBlank(java.util.StringTokenizer t)
		{
			while (t.hasMoreTokens())
			{
				String result = t.nextToken();
				if (result.Equals(" ") || result.Equals("\t"))
				{
					continue;
				}
				return result;
			}
			throw new NotSupportedException("unexpected end of line");
		}
		
		private String next(java.util.StringTokenizer t)
		{
			if (t.hasMoreTokens() == false)
			{
				throw new NotSupportedException("unexpected end of line");
			}
			return t.nextToken();
		}
		
		/// <summary>
		/// Reads the name after '$', allowing one wrapping pair of braces or parentheses. Example:
		/// for "$(name).x" the tokens are "(", "name", ")", so the key is "name", the ")" is
		/// consumed and ".x" is left for the caller. A missing key or a null value throws.
		/// </summary>
		private String getValue(java.util.StringTokenizer t)
		{
			String closingBracket = null;
			if (t.hasMoreTokens() == false)
			{
				throw new NotSupportedException("unexpected end of line");
			}
			String val = t.nextToken();
			if (val.Equals("{") || val.Equals("("))
			{
				closingBracket = !val.Equals("{") ? ")" : "}";
				if (t.hasMoreTokens() == false)
				{
					throw new NotSupportedException("unexpected end of line");
				}
				val = t.nextToken();
			}
			Object value_Renamed = map[val];
			if (value_Renamed == null)
			{
				throw new NotSupportedException("no value found for: " + val);
			}
			consume(t, closingBracket);
			return value_Renamed.ToString();
		}
		
		private void consume(java.util.StringTokenizer t, String what)
		{
			if (what == null)
			{
				/* no op */
				return ;
			}
			String next = nextNonBlank(t);
			if (!next.Equals(what))
			{
				throw new NotSupportedException("expected: " + what + " but found: " + next);
			}
		}
		
		/* throws Exception */
		private void  processLine(String line, StreamWriter writer)
		{
			// Every delimiter comes back as its own one-character token, so names break at any of
			// them: "$my_name" yields "$", "my", "_", "name" and looks up only "my", while
			// "$x.Length" prints the value of x followed by ".Length".
			java.util.StringTokenizer tok = new java.util.StringTokenizer(line, "#$(){} \t\n\r\f;.,&|![]<>_", true);
			while (tok.hasMoreTokens())
			{
				String token = tok.nextToken();
				if (token.Equals("#"))
				{
					// A '#' must be followed by a command on the same line; '#' at the end of a
					// line throws, and any other token after it, including a space, throws as an
					// unknown command, so a literal '#' cannot appear in template text.
					if (!tok.hasMoreTokens())
					{
						throw new NotSupportedException("unexpected '#'!");
					}
					String ctok = tok.nextToken();
					if (ctok.Equals("if"))
					{
						if (openIf)
						{
							throw new NotSupportedException("nested #if or #foreach not supported!");
						}
						else if (openForeach)
						{
							// Inside a #foreach body the #if is not evaluated now; '#if' and,
							// through the openForeach branch below, its condition tokens go into
							// the buffer unreplaced and are evaluated on each replay once the loop
							// variable is bound.
							linesCollection.Write("#if");
							nestedOpenIf = true;
						}
						else
						{
							openIf = true;
							openIfIsFalse = !evaluateIfCondition(tok);
						}
					}
					else if (ctok.Equals("foreach"))
					{
						if (openIf || openForeach)
						{
							throw new NotSupportedException("nested #if or #foreach not supported!");
						}
						consume(tok, "(");
						consume(tok, "$");
						variable = nextNonBlank(tok);
						consume(tok, "in");
						consume(tok, "$");
						set = nextNonBlank(tok);
						consume(tok, ")");
						openForeach = true;
						linesCollection = new StringWriter();
					}
					else if (ctok.Equals("end"))
					{
						if (!openIf && !openForeach)
						{
							throw new NotSupportedException("unexpected '#end'");
						}
						else
						{
							if (openForeach)
							{
								if (nestedOpenIf)
								{
									linesCollection.Write("#end");
									nestedOpenIf = false;
								}
								else
								{
									writeForeach(writer);
								}
							}
							else
							{
								openIf = false;
								openIfIsFalse = false;
							}
						}
					}
					else
					{
						throw new NotSupportedException("unknown command: " + ctok);
					}
				}
				else if (openForeach)
				{
					linesCollection.Write(token);
				}
				else if (!openIfIsFalse)
				{
					writer.Write(this.replace(tok, token));
				}
			}
			if (openForeach)
			{
				linesCollection.Write("\r\n");
			}
			else if (!openIfIsFalse)
			{
				writer.Write("\r\n");
			}
		}
		
		private String replace(java.util.StringTokenizer t, String tok)
		{
			String result;
			if (tok.Equals("$"))
			{
				result = this.getValue(t);
			}
			else
			{
				result = tok;
			}
			return result;
		}
		
		/* throws Exception */
		private void writeForeach(StreamWriter writer)
		{
			// Cleared before the replay so the buffered lines are written to writer instead of
			// being buffered again; an #if inside them is then handled as a top-level #if.
			openForeach = false;
			IEnumerable collection = ((IEnumerable) map[set]);
			String originalValueForVariable = ((String) map[variable]);
			
			if (collection != null)
			{
				int count = 0;
				int size = 0;
				System.Collections.ICollection c1;
				if (collection is System.Collections.ICollection)
				{
					c1 = (System.Collections.ICollection) collection;
					size = c1.Count;
				}
				
				foreach (object next in collection)
				{
					String nextAsStr = ((String)next);
					map[variable] = ((String) nextAsStr);
					// For a three-element list count becomes 1, 2, 3, so ISNOTLAST is true, true,
					// false; for an IEnumerable that is not an ICollection, size stays 0 and
					// ISNOTLAST is always true. In an #if the bool prints as "True" or "False",
					// which the lower-case comparison accepts.
					if ((++count) == size)
					{
						map["ISNOTLAST"] = false;
					}
					else
					{
						map["ISNOTLAST"] = true;
					}
					StringReader input = new StringReader(linesCollection.ToString());
					String line;
					while ((line = input.ReadLine()) != null)
					{
						processLine(line, writer);
					}
				}
			}
			
			map[variable] = originalValueForVariable;
			linesCollection = null;
		}
		
		/// <summary>
		/// Accepts ($a) optionally followed by more $ values joined all by &amp;&amp; or all by ||;
		/// mixing them, or any other token such as '!', throws. A value is true only if its text is
		/// "true" ignoring case. Example: ($A || $B) with A "false" and B "True" gives false ||
		/// true = true.
		/// </summary>
		private bool evaluateIfCondition(java.util.StringTokenizer t)
		{
			bool result;
			bool and = false;
			bool or = false;
			
			consume(t, "(");
			consume(t, "$");
			String var = getValue(t);
			result = var.ToLower().Equals("true");
			var = nextNonBlank(t);
			while (!var.Equals(")"))
			{
				if (var.Equals("&"))
				{
					var = next(t);
					if (!var.Equals("&"))
					{
						throw new NotSupportedException("'&&' expected, but found: " + var);
					}
					if (or)
					{
						throw new NotSupportedException("expression not supported");
					}
					and = true;
				}
				else if (var.Equals("|"))
				{
					var = next(t);
					if (!var.Equals("|"))
					{
						throw new NotSupportedException("'||' expected, but found: '" + var + "'");
					}
					if (and)
					{
						throw new NotSupportedException("expression not supported");
					}
					or = true;
				}
				else if (var.Equals("$"))
				{
					bool val_Renamed = ((String) getValue(t)).ToLower().Equals("true");
					if (and)
					{
						result = (result && val_Renamed);
					}
					else
					{
						result = (result || val_Renamed);
					}
				}
				else
				{
					throw new NotSupportedException("invalid character: " + var);
				}
				
				var = nextNonBlank(t);
			}
			
			return result;
		}
	}
}
