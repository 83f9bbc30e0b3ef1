/*
 * Turns command-line switches into property values on caller-supplied objects. AddArguments must
 * run first: it reflects over a type and records each ArgumentAttribute property in a
 * case-insensitive name table and in a per-group list. Parse then resolves each switch through
 * that table and sets the property on the target whose runtime type equals the property's
 * declaring type. GetUsageText walks the groups in registration order. Every input error is raised
 * as an ArgumentException.
 */
namespace OpenAccess.SPI.Util
{
	using System;
	using System.Reflection;
	using System.Collections;
	using System.Text;
	using System.Globalization;
	using OpenAccess.RT;

	/// <summary>
	/// Parses command line arguments.
	/// </summary>
	public class ArgumentParser
	{
		/// <summary>
		/// Adds the arguments of the given type to the help command
		/// </summary>
		/// <param name="groupDescription">The description of the groups of commands</param>
		/// <param name="fromType">The type of the Target object</param>
		public void AddArguments (string groupDescription, Type fromType)
		{
			// Properties are registered before the description so argumentProps and
			// groupDescriptions stay index-aligned. A property name already registered from
			// another type makes Hashtable.Add throw.
			AllowProperties (fromType);
			groupDescriptions.Add (groupDescription);
		}
		
		/// <summary>
		/// Gets a string containing the help text
		/// </summary>
		public string GetUsageText ()
		{
			int i = 0;
			StringBuilder sb = new StringBuilder();
			foreach(ArrayList l in argumentProps)
			{
				// Each group description is printed before that group's options, using the shared
				// index i.
				sb.Append ("\n").Append(groupDescriptions[i]).Append ("\n");
				foreach(PropertyInfo n in l)
				{
					sb.Append(Help (n));
				}
				sb.Append ("\n");
				i++;
			}
			sb.Append("\n");
			return sb.ToString();
		}

		/// <summary>
		/// Parses the arguments.
		/// </summary>
		/// <param name="args">The command line arguments to parse. Usually from Main() </param>
		/// <param name="targetObjs">The objects which receive the values (Properties) </param>
		public void Parse (string[] args, object[] targetObjs)
		{
			// Store the given targets in a hashtable.
			Hashtable targets = new Hashtable ();
			foreach (Object o in targetObjs)
			{
				// Two targets of the same type make Add throw. Because lookup is by exact type, an
				// inherited property only finds a target that is exactly its base class.
				targets.Add (o.GetType(), o);
			}

			for (int i=0; i<args.Length; i++)
			{
				string a = args[i];

				// Problem throws, so the first switch without "/" or "-" ends parsing.
				if (!a.StartsWith ("/") && !a.StartsWith ("-"))
				{
					Problem ("Unknown command line parameter.", a);
				}

				a = a.Substring(1, a.Length-1);

				string argValue = null;
				
				int colon = a.IndexOf (':');
				// "-out:a:b.sql" splits at the first colon into name "out" and value "a:b.sql". A
				// leading colon (index 0) stays part of the name and is reported as unknown.
				if (colon > 0) // there is a colon in the argument, the first colon is the delimiter
				{
					// store the value, one character after the colon
					argValue = a.Substring (colon + 1);
					
					// the command is stored left to the colon
					a = a.Substring (0, colon);
				}
				else if (a.EndsWith ("+") || a.EndsWith("-"))
				{
					// "-direct-" becomes name "direct" with value "-". This branch is skipped
					// whenever a colon was found, so "-out:x-" keeps "x-" as its value.
					argValue = a.Substring(a.Length - 1, 1);
					a = a.Substring (0, a.Length - 1);
				}

				PropertyInfo prop = (PropertyInfo) this.allowed[a];
				if (prop != null)
				{
					object target = targets [prop.DeclaringType];
					if (target == null)
					{
						throw new ApplicationException("Internal error: No target object for " + prop);
					}

					Type type = prop.PropertyType;
					if (type == typeof(string))
					{
						AssertArgValue (a, argValue);
						prop.SetValue (target, argValue, null);
					}
					else if (type == typeof(bool))
					{
						bool v = GetBoolValue (a, argValue);
						prop.SetValue (target, v, null);
					}
					else if (type == typeof(int) || type == typeof(long))
					{
						AssertArgValue (a, argValue);
						long v;
						// Parsing as long accepts any 64-bit value. ChangeType then narrows it for
						// int properties and throws OverflowException when the value does not fit.
						if (!long.TryParse (argValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
						{
							Problem ("Illegal argument value '" + argValue + "'.", a);
						}
						prop.SetValue (target, Convert.ChangeType (v, type, CultureInfo.InvariantCulture), null);
					}
					else if (type == typeof(ArrayList))
					{
						ArrayList list;

						AssertArgValue (a, argValue);
						// Repeated switches append: "-x:a,b -x:c" yields a, b, c. The list is
						// created only if the property is still null.
						list = (ArrayList)prop.GetValue (target, null);
						if (list == null)
						{
							list = new ArrayList ();
							prop.SetValue (target, list, null);
						}

						foreach (string s in argValue.Split (','))
						{
							list.Add (s);
						}
					}
					else
					{
						Problem ("Invalid type " + type.ToString(), a);
					}
				}
				else
				{
					Problem ("Unknown command line parameter.", a);
				}
			}
		}

		private void AllowProperties (Type forType)
		{
			// Static properties are included, and any attributed property of an unsupported type
			// stops registration with an exception.
			PropertyInfo [] properties = forType.GetProperties (BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
			ArrayList localProps = new ArrayList ();
			foreach (PropertyInfo prop in properties)
			{
				ArgumentAttribute arg = (ArgumentAttribute) Attribute.GetCustomAttribute (prop, typeof(ArgumentAttribute));
				if (arg != null)
				{
					Type type = prop.PropertyType;
					if (type == typeof(bool) ||
						type == typeof(string) ||
						type == typeof(long) ||
						type == typeof(int) ||
						type == typeof(ArrayList))
					{
						this.allowed.Add (prop.Name, prop);
						localProps.Add (prop);
					}
					else
					{
						Problem ("Invalid type "+type.ToString(), prop.Name);
					}
				}
			}
			argumentProps.Add(localProps);
		}
		
		#region private methods

		private static string Help (PropertyInfo prop)
		{
			ArgumentAttribute arg = (ArgumentAttribute) Attribute.GetCustomAttribute (prop, typeof(ArgumentAttribute));
			if (arg != null)
			{
				if (arg.Hidden)
				{
					return "";
				}
				else
				{
					string valueDesc = null;
				
					// add argument description string based on value description
					Type type = prop.PropertyType;
					// An empty ValueDescription prints no suffix. A null one falls back to "[+|-]"
					// for bool and ":<value>" otherwise.
					if (arg.ValueDescription != null)
					{
						if (arg.ValueDescription.Length > 0)
						{
							valueDesc = ":<" + arg.ValueDescription+">";
						}
					}
					else
					{
						if (type == typeof(bool))
						{
							valueDesc = "[+|-]";
						}
						else
						{
							valueDesc = ":<value>";
						}
					}
		
					StringBuilder argStr = new StringBuilder();
					// The first letter is lowered, so CheckPK is shown as "-checkPK".
					argStr.Append("\n-").Append (prop.Name.Substring(0, 1).ToLower(CultureInfo.InvariantCulture)).Append (prop.Name.Substring (1, prop.Name.Length - 1));
		
					if (valueDesc != null && valueDesc.Length > 0)
					{
						argStr.Append(valueDesc);
					}
		
					string help = arg.HelpString;
					if (help != null)
					{
						// Add spaces for aligning.
						if (argStr.Length < ARGUMENT_COLUMN_WIDTH)
						{
							// The leading newline counts toward the width: "\n-direct[+|-]" has
							// length 13, so 17 spaces are added. Strings already 30 or longer get
							// no padding.
							int n = ARGUMENT_COLUMN_WIDTH - argStr.Length;
							for (int j=0; j<n; j++)
							{
								argStr.Append(" ");
							}
						}
						argStr.Append(help);
					}
		
					return (argStr.ToString());
				}
			}
			else
			{
				throw new ApplicationException ("Internal error: No ArgumentAttribute for " + prop);
			}
		}
		
		private static bool GetBoolValue (string argName, string argValue)
		{
			// A bare switch means true. Only "+" and "-" are accepted as explicit values.
			if (argValue == null)
			{
				// no value after argument
				return true;
			}
			if (argValue == "+")
			{
				return true;
			}
			if (argValue == "-")
			{
				return false;
			}

			string msg = "Illegal argument value '" + argValue + "'. Please specify '-"+argName+"+' or '-"+argName+"-'.";
			// The switch name travels in the inner exception's message rather than in ParamName.
			throw new ArgumentException (msg, new ArgumentException ("-" + argName));
		}
		
		private static void AssertArgValue (string argName, string argValue)
		{
			if (argValue == null)
			{
				string msg = argName + ": Missing argument value. Please specify '" + argName + ":<value>'.";
				throw new ArgumentException (msg, argName);
			}
		}

		private static void Problem (string msg, string param)
		{
			throw new ArgumentException (msg, "-"+param);
		} 

		#endregion
		
		/// <summary>
		/// Case-insensitive keys let "-CHECKPK" and "-checkpk" match the same property.
		/// </summary>
		private Hashtable allowed = new Hashtable (StringComparer.InvariantCultureIgnoreCase);
		private ArrayList argumentProps = new ArrayList ();
		private ArrayList groupDescriptions = new ArrayList ();
		private const int ARGUMENT_COLUMN_WIDTH = 30;
	}
}
