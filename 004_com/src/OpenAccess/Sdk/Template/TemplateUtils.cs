/*
 * Merges a dictionary into the single .vm template found in a directory, using Template for the
 * rendering. Before merging, string values in a copy of the dictionary have $name tokens replaced
 * from a types.properties file that getExtraMapping loads once and caches statically. The string
 * overload renders into memory and decodes the bytes; the stream overload writes directly and
 * closes the stream.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace OpenAccess.Sdk.Template
{
	public class TemplateUtils
	{
		/// <summary>
		/// Ordinal, case-sensitive suffix match, so "a.VM" is rejected.
		/// </summary>
		public class VmFileFilter : java.io.FilenameFilter
		{
			public virtual bool accept(java.io.File dir, System.String name)
			{
				bool result = name.EndsWith(".vm", StringComparison.Ordinal);
				return result;
			}
		}
		
		/// <summary>
		/// Process-wide cache filled by the first getExtraMapping call, whatever template directory
		/// that call was given; Reset clears it so the next call reloads.
		/// </summary>
		private static java.util.Properties extraMapping;
		
		private TemplateUtils()
		{
		}
		
		public static void  Reset()
		{
			extraMapping = null;
		}

		public static java.util.Properties getExtraMapping(System.String templateDir)
		{
			if (extraMapping == null)
			{
				extraMapping = new java.util.Properties();
				
				// The empty Properties is already cached at this point, so later calls with a real
				// directory keep getting no mappings until Reset.
				if (templateDir == null)
				{
					Console.Out.WriteLine("Error: no template dir specified");
					return extraMapping;
				}
				// The properties file is looked up under the nearest enclosing "cs" (or "vb")
				// folder. With neither present, the template dir itself is used.
				System.String baseDir = templateDir;
				// For "x/cs/templates/entity" the walk stops at "x/cs" and loads
				// "x/cs/templates/types.properties".
				for (java.io.File dir = new java.io.File(templateDir); dir != null; dir = dir.getParentFile())
				{
					if (dir.getName().Equals("cs") || dir.getName().Equals("vb"))
					{
						baseDir = dir.getPath();
						break;
					}
				}
				
				try
				{
					extraMapping.load(new java.io.FileInputStream(baseDir + "/templates/types.properties"));
				}
				catch (java.io.IOException)
				{
					Console.Out.WriteLine("Error: extra mapping not found " + baseDir + "/templates/types.properties");
				}
			}
			
			return extraMapping;
		}
		
		/*throws Exception*/
		public static System.String templateMerge(System.String templateDir, System.String templateDescr, IDictionary data)
		{
			System.IO.MemoryStream outputStream = new System.IO.MemoryStream();
			TemplateUtils.templateMerge(templateDir, templateDescr, data, outputStream);
			// Decoded with Encoding.Default to match the writer; MemoryStream.ToArray still works
			// after the overload below has closed the stream through its writer.
			System.String result = Encoding.Default.GetString(outputStream.ToArray());
			return result;
		}
		
		/*throws Exception*/
		public static void templateMerge(System.String templateDir, System.String templateDescr, IDictionary data, System.IO.Stream outputStream)
		{
			System.String templateFile = TemplateUtils.getTemplateFile(templateDir, templateDescr);
			// This adds a "null" key to the caller's own dictionary.
			data["null"] = null;
			Template template = new Template(templateDir + "/" + templateFile);
			java.util.Properties extraMapping = getExtraMapping(templateDir);
			// Merging into a copy keeps the caller's dictionary free of the loop variables and
			// ISNOTLAST that Template.merge writes into its map.
			IDictionary dataClone = new Hashtable();
			System.Collections.IEnumerator entries = data.GetEnumerator();
			while (entries.MoveNext())
			{
				DictionaryEntry entry = (DictionaryEntry) entries.Current;
				dataClone.Add(entry.Key, replace((System.Object) entry.Value, extraMapping));
			}
			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter(outputStream, Encoding.Default);
				if (template != null)
				{
					template.merge(dataClone, writer);
				}
				writer.Flush();
			}
			finally
			{
				try
				{
					// Closing the writer also closes outputStream, so the caller cannot write to
					// it afterwards.
					writer.Close();
				}
				catch (System.IO.IOException)
				{
					/* ignore */
				}
			}
		}
		
		/// <summary>
		/// String values containing '$' have each $name or $(name) replaced with its mapping entry;
		/// other values pass through unchanged. Example: "$(K)[]" with K mapped to "Z" becomes
		/// "Z[]". A missing mapping, a trailing '$' or '(', or a missing ')' throws.
		/// </summary>
		private static System.Object replace(System.Object val, java.util.Properties extraMapping)
		{
			System.Object result;
			if (val == null || !(val is System.String) || ((System.String) val).IndexOf("$") == - 1)
			{
				result = val;
			}
			else
			{
				java.util.StringTokenizer tok = new java.util.StringTokenizer(((System.String) val), "#$(){} \t\n\r\f;.,&|![]<>_", true);
				StringBuilder builder = new StringBuilder();
				while (tok.hasMoreTokens())
				{
					System.String t = tok.nextToken();
					if (t.Equals("$"))
					{
						bool closingBracket = false;
						if (!tok.hasMoreTokens())
						{
							throw new NotSupportedException("internal error; unexpected end");
						}
						t = tok.nextToken();
						if (t.Equals("("))
						{
							closingBracket = true;
							if (!tok.hasMoreTokens())
							{
								throw new NotSupportedException("internal error; unexpected end");
							}
							t = tok.nextToken();
						}
						System.String repl = extraMapping.getProperty(t);
						if (repl == null)
						{
							throw new NotSupportedException("no mapping found for: " + t);
						}
						builder.Append(repl);
						if (closingBracket)
						{
							if (!tok.hasMoreTokens())
							{
								throw new NotSupportedException("internal error; unexpected end");
							}
							t = tok.nextToken();
							if (!t.Equals(")"))
							{
								throw new NotSupportedException("internal error; missing closing bracket");
							}
						}
					}
					else
					{
						builder.Append(t);
					}
				}
				result = builder.ToString();
			}
			return result;
		}
		
		/*throws Exception*/
		private static System.String getTemplateFile(System.String templateDir, System.String templateDescr)
		{
			java.io.File file = new java.io.File(templateDir);
			System.String[] templates = file.list(new VmFileFilter());
			if (templates == null || templates.Length == 0)
			{
				throw new System.Exception("No '.vm' files found in '" + file.getAbsolutePath() + "' for:\n" + templateDescr);
			}
			System.String result;
			if (templates.Length == 1)
			{
				result = templates[0];
			}
			else
			{
				throw new System.Exception("no template file found: " + templateDir + " " + templateDescr);
			}
			return result;
		}
	}
}
