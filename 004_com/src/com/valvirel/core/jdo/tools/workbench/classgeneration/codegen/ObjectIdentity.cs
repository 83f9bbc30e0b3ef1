/*
 * Generates source code for an application-identity object-id class from an ordered list of typed
 * fields added through addField, which accepts only types that have an entry in the converters
 * table. getClassCode writes a complete Java-syntax class directly. That class has public fields,
 * a constructor that parses a hyphen-separated string, equals, hashCode, and a toString that joins
 * the fields with hyphens in the same format. getClassCodeTemplated instead passes per-field
 * declarations, field names, and the fragments from getCtorCode and getHashcodeCode to templates.
 * Those fragments use placeholders such as $EOL, $HYPHEN and $(UNDERSCORE), and C# Substring
 * semantics. Field order fixes parse, hash and toString order.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{
	using System;
	using OpenAccess.Reflect;
	using OpenAccess.Sdk.Template;
	using com.valvirel.core.jdo.tools.workbench.classgeneration.tree;
	
	//----------------------
	// <generated_from name="workbench/classgeneration/codegen/ObjectIdentity.java"/>
	//-----------------------
	/// <summary> Representation of an Application identity objectid class. 
	/// 
	/// </summary>
	public partial class ObjectIdentity
	{
		public virtual System.String getName()
		{
			return name;
		}
		
		public virtual void  setName(System.String name)
		{
			this.name = name;
		}
		
		public virtual System.String getFullName()
		{
			return fullName;
		}
		
		public virtual void  setFullName(System.String fullName)
		{
			this.fullName = fullName;
		}
		
		public virtual int getIndent()
		{
			return indent;
		}
		
		public virtual void  setIndent(int indent)
		{
			this.indent = indent;
		}
		
		/// <summary>
		/// Maps each accepted field type to the text placed before the substring call in generated
		/// parsing code; addField rejects types missing here.
		/// </summary>
		private static readonly System.Collections.Hashtable converters = createConverters();
		/// <summary>
		/// Used as the generated class name, and lower-cased for the local variable in the
		/// generated equals.
		/// </summary>
		private System.String name = "ID";
		/// <summary>
		/// Qualified name written into the generated equals for the instanceof test and the cast.
		/// </summary>
		private System.String fullName;
		/// <summary>
		/// Number of spaces before each generated line; it must not be negative, since getClassCode
		/// uses it to size a char array.
		/// </summary>
		private int indent = 4;
		/// <summary>
		/// Holds TypeField entries in the order addField was called.
		/// </summary>
		private System.Collections.IList fields = new System.Collections.ArrayList();

		/// <summary>
		/// Produces the Java expression that reads one field from s between p and i, or from p to
		/// the end for the last field. A char takes the character at p, a boolean is compared
		/// case-insensitively with true, and String and Object take the raw substring. Other types
		/// wrap the substring in the converters prefix, falling back to a bare parenthesis.
		/// Examples: a last String field gives s.substring(p); a middle boolean gives
		/// "true".equalsIgnoreCase(s.substring(p, i)).
		/// </summary>
		private System.String getConverterStr(OpenAccess.Reflect.Class type, bool hasNext)
		{
			if (type.Equals(java.lang.Character.TYPE))
			{
				return "s.charAt(p)";
			}
			
			if (type.Equals(java.lang.Boolean.TYPE))
			{
				return "\"true\".equalsIgnoreCase(s.substring(p"+(!hasNext?"))":", i))");
			}
			
			if (type.Equals(java.lang.Class.FromType(typeof(System.String))) || type.Equals(java.lang.Class.FromType(typeof(System.Object))))
			{
				return "s.substring(p"+(!hasNext?")":", i)");
			}
			
			System.Object pattern = converters[type];
			System.String converter = pattern as System.String;
			if (converter == null)
			{
				converter = "(";
			}
			return converter+"s.substring(p"+(!hasNext?"))":", i))");
		}

		/// <summary>
		/// Runs the field declaration template once per field, reusing props, then the class
		/// template. props is a copy of the class's parameters, changed in place, and the last
		/// field's name and type stay in it.
		/// </summary>
		public virtual System.String getClassCodeTemplated(TreeGenModel model, java.util.Map classProps)
		{
			// Copies classProps so the per-field keys written below do not change the caller's
			// map.
			System.Collections.IDictionary props = new System.Collections.Hashtable();
			for (java.util.Iterator it = classProps.entrySet().iterator(); it.hasNext(); )
			{
				java.util.Map.Entry entry = (java.util.Map.Entry) it.next();
				props[entry.getKey()] = entry.getValue();
			}
			System.Collections.IList fieldDecls = new System.Collections.ArrayList();
			System.Collections.IList fieldNames = new System.Collections.ArrayList();
			System.Collections.IEnumerator fieldsIt = fields.GetEnumerator();
			while (fieldsIt.MoveNext())
			{
				TypeField field = (TypeField) fieldsIt.Current;
				props["oidFieldName"] = field.name;
				// The short type name gets the same '$' prefix that GenDefaultType.getName looks
				// up in the template extra mapping.
				props["oidFieldType"] = "$"+com.valvirel.core.jdo.tools.workbench.model.MdUtils.getClass(field.type.getName());
				System.String content = (System.String) TemplateUtils.templateMerge(model.getTemplateDir()+"/templates/classgen/objectid/fielddecl", "template for object id field decl", props);
				fieldDecls.Add(content);
				fieldNames.Add(field.name);
			}
			// The merged declarations and the bare names are passed as lists, alongside the
			// constructor and hashcode fragments, for the class template.
			props["oidFieldDecls"] = fieldDecls;
			
			props["oidFields"] = fieldNames;
			props["hashcodeCode"] = getHashcodeCode();
			props["ctorCode"] = getCtorCode();
			System.String retstr = (System.String) TemplateUtils.templateMerge(model.getTemplateDir()+"/templates/classgen/objectid", "template for object id", props);
			return retstr;
		}
		
		/// <summary>
		/// Builds the templated constructor body with the same parse steps as getClassCode. It uses
		/// the $HYPHEN placeholder for the separator and the C#-style conversions from
		/// getConverterStr_todo; each line ends with $EOL and a CRLF.
		/// </summary>
		public virtual System.String getCtorCode()
		{
			System.Text.StringBuilder ctor = new System.Text.StringBuilder();
			for (int i = 0; i < fields.Count; i++)
			{
				TypeField field = (TypeField) fields[i];
				bool hasNext = i + 1 < fields.Count;
				if (hasNext)
				{
					// A non-string field searches for the separator from p + 1, so a leading minus
					// sign is not taken as the separator; a String or Object field searches from
					// p, so an empty value parses as empty. Example: "-5-abc" with an int then a
					// String gives i = 2, the int reads "-5", p = 3, and the string reads "abc".
					// With a String then an int, "-7" gives "" and "7".
					bool mayBeEmpty = field.type.Equals(java.lang.Class.FromType(typeof(System.String))) || field.type.Equals(java.lang.Class.FromType(typeof(System.Object)));
					ctor.Append("        i= s.IndexOf($HYPHEN, p").Append(mayBeEmpty ? "" : " + 1").Append(")$EOL\r\n");
				}
				ctor.Append("        ").Append("$(UNDERSCORE)").Append(field.name).Append(" = ").Append(getConverterStr_todo(field.type, hasNext)).Append("$EOL\r\n");
				if (hasNext)
				{
					// Moves p past the separator to the start of the next field.
					ctor.Append("        p = i + 1$EOL\r\n");
				}
			}
			return ctor.ToString();
		}
		
		/// <summary>
		/// Builds the templated hashCode body, folding each field in as result = 29 * result + h.
		/// Int, short and byte fields are cast, and a long is folded as its value xor its upper 32
		/// bits. Double, float and non-primitive fields use GetHashCode; types outside these
		/// branches add no line.
		/// </summary>
		public virtual System.String getHashcodeCode()
		{
			bool intCastUsed = false;
			System.Text.StringBuilder hashcode = new System.Text.StringBuilder();
			System.Collections.IEnumerator fieldsIt = fields.GetEnumerator();
			while (fieldsIt.MoveNext())
			{
				TypeField field = (TypeField) fieldsIt.Current;
				OpenAccess.Reflect.Class type = field.type;
				if (type.Equals(java.lang.Integer.TYPE) || type.Equals(java.lang.Short.TYPE) || type.Equals(java.lang.Byte.TYPE))
				{
					hashcode.Append("result = 29 * result + $intCastStart ").Append("$(UNDERSCORE)").Append(field.name).Append("$intCastEnd$EOL\r\n");
				}
				else if (type.Equals(java.lang.Long.TYPE))
				{
					hashcode.Append("result = 29 * result + $intCastStart (").Append("$(UNDERSCORE)").Append(field.name).Append("$intCastEnd $xorOp (").Append("$(UNDERSCORE)").Append(field.name).Append(" $unsignedRightShift 32))$EOL\r\n");
				}
				else if (!type.isPrimitive() || type.Equals(java.lang.Double.TYPE) || type.Equals(java.lang.Float.TYPE))
				{
					// A string or object field is null until set (default constructor); it hashes as "",
					// the text ToString and so Equals give it.
					bool mayBeNull = type.Equals(java.lang.Class.FromType(typeof(System.String))) || type.Equals(java.lang.Class.FromType(typeof(System.Object)));
					hashcode.Append("result = 29 * result + ").Append(mayBeNull ? "System.String.Concat(" : "").Append("$(UNDERSCORE)").Append(field.name).Append(mayBeNull ? ", \"\")" : "").Append(".GetHashCode()$EOL\r\n");
				}
			}
			return hashcode.ToString();
		}
		
		/// <summary>
		/// C# counterpart of getConverterStr: Substring takes a start and a length, so a middle
		/// field reads i - p characters, and boolean text is lower-cased and compared with ==.
		/// Example: a middle String field from p = 3 to i = 7 gives s.Substring(p, i - p), which
		/// reads 4 characters.
		/// </summary>
		private System.String getConverterStr_todo(OpenAccess.Reflect.Class type, bool hasNext)
		{
			if (type.Equals(java.lang.Character.TYPE))
			{
				return "s.ToCharArray(p,1)[0]";
			}
			
			if (type.Equals(java.lang.Boolean.TYPE))
			{
				return "\"true\" == (s.Substring(p"+(!hasNext?")).ToLower()":", i - p)).ToLower()");
			}
			
			if (type.Equals(java.lang.Class.FromType(typeof(System.String))) || type.Equals(java.lang.Class.FromType(typeof(System.Object))))
			{
				return "s.Substring(p"+(!hasNext?")":", i - p)");
			}
			
			System.Object pattern = converters[type];
			System.String converter = pattern as System.String;
			if (converter == null)
			{
				converter = "(";
			}
			return converter+"s.Substring(p"+(!hasNext?"))":", i - p))");
		}
		
		/// <summary>
		/// Writes the whole class directly in Java syntax with \n line ends, without templates.
		/// </summary>
		public virtual System.String getClassCode()
		{
			char[] indentChars = new char[indent];
			for (int i = 0; i < indent; i++)
				indentChars[i] = ' ';
			System.String indentStr = new System.String(indentChars);
			
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			buffer.Append(indentStr).Append("/**\n");
			buffer.Append(indentStr).Append(" * Application identity objectid-class.\n");
			buffer.Append(indentStr).Append(" */\n");
			buffer.Append(indentStr).Append("public static class ").Append(name).Append(" implements java.io.Serializable {\n\n");
			System.Collections.IEnumerator fieldsIt = fields.GetEnumerator();
			while (fieldsIt.MoveNext())
			{
				TypeField field = (TypeField) fieldsIt.Current;
				buffer.Append(indentStr).Append("    public ").Append(com.valvirel.core.jdo.tools.workbench.model.MdUtils.getClass(field.type.getName())).Append(" ").Append(field.name).Append(";\n");
			}
			buffer.Append("\n");
			buffer.Append(indentStr).Append("    public ").Append(name).Append("() {\n");
			buffer.Append(indentStr).Append("    }\n\n");
			buffer.Append(indentStr).Append("    public ").Append(name).Append("(String s) {\n");
			// In the generated constructor, p marks where the current field's text starts and i
			// marks the separator after it.
			buffer.Append(indentStr).Append("        int i, p = 0;\n");
			for (int f = 0; f < fields.Count; f++)
			{
				TypeField field = (TypeField) fields[f];
				bool hasNext = f + 1 < fields.Count;
				if (hasNext)
				{
					// Same separator search rule as in getCtorCode.
					bool mayBeEmpty = field.type.Equals(java.lang.Class.FromType(typeof(System.String))) || field.type.Equals(java.lang.Class.FromType(typeof(System.Object)));
					buffer.Append(indentStr).Append("        i= s.indexOf('-', p").Append(mayBeEmpty ? "" : " + 1").Append(");\n");
				}
				buffer.Append(indentStr).Append("        ").Append(field.name).Append(" = ").Append(getConverterStr(field.type, hasNext)).Append(";\n");
				if (hasNext)
				{
					buffer.Append(indentStr).Append("        p = i + 1;\n");
				}
			}
			buffer.Append(indentStr).Append("    }\n\n");
			buffer.Append(indentStr).Append("    public boolean equals(Object o) {\n");
			buffer.Append(indentStr).Append("        if (this == o) return true;\n");
			buffer.Append(indentStr).Append("        if (!(o instanceof ").Append(fullName).Append(")) return false;\n\n");
			System.String lowName = name.ToLower();
			// The generated equals casts o to fullName, then compares primitives with != and
			// objects with a null-aware equals.
			buffer.Append(indentStr).Append("        final ").Append(fullName).Append(" ").Append(lowName).Append(" = (").Append(fullName).Append(") o;\n\n");
			fieldsIt = fields.GetEnumerator();
			while (fieldsIt.MoveNext())
			{
				TypeField field = (TypeField) fieldsIt.Current;
				buffer.Append(indentStr).Append("        if (this.").Append(field.name).Append(" != ");
				if (field.type.isPrimitive())
				{
					buffer.Append(lowName).Append(".").Append(field.name).Append(") return false;\n");
				}
				else
				{
					buffer.Append("null ? !").Append(field.name).Append(".equals(").Append(lowName).Append(".");
					buffer.Append(field.name).Append(") : ").Append(lowName).Append(".").Append(field.name);
					buffer.Append(" != null) return false;\n");
				}
			}
			buffer.Append(indentStr).Append("        return true;\n");
			buffer.Append(indentStr).Append("    }\n\n");
			
			buffer.Append(indentStr).Append("    public int hashCode() {\n");
			buffer.Append(indentStr).Append("        int result = 0;\n");
			
			// The generated long temp is declared only for the first double field and reused by
			// later ones, because a second declaration of the same local would not compile in
			// Java.
			bool hasTemp = false;
			
			fieldsIt = fields.GetEnumerator();
			while (fieldsIt.MoveNext())
			{
				TypeField field = (TypeField) fieldsIt.Current;
				OpenAccess.Reflect.Class type = field.type;
				if (type.Equals(java.lang.Integer.TYPE) || type.Equals(java.lang.Short.TYPE) || type.Equals(java.lang.Byte.TYPE))
				{
					buffer.Append(indentStr).Append("        result = 29 * result + (int) ").Append(field.name).Append(";\n");
				}
				else if (type.Equals(java.lang.Double.TYPE))
				{
					buffer.Append(indentStr).Append("        ");
					if (!hasTemp)
						buffer.Append("long ");
					hasTemp = true;
					// In Java both +0.0 and -0.0 compare equal to +0.0d, so both zeros hash as 0
					// rather than as their different bit patterns.
					buffer.Append("temp = ").Append(field.name).Append(" != +0.0d ? Double.doubleToLongBits(").Append(field.name).Append(") : 0l;\n");
					buffer.Append(indentStr).Append("        result = 29 * result + (int) (temp ^ (temp >>> 32));\n");
				}
				else if (type.Equals(java.lang.Long.TYPE))
				{
					buffer.Append(indentStr).Append("        result = 29 * result + (int) (").Append(field.name).Append(" ^ (").Append(field.name).Append(" >>> 32));\n");
				}
				else if (type.Equals(java.lang.Float.TYPE))
				{
					// Same zero handling as for doubles: both float zeros give 0.
					buffer.Append(indentStr).Append("        result = 29 * result + (").Append(field.name).Append(" != +0.0f ? Float.floatToIntBits(").Append(field.name).Append(") : 0);\n");
				}
				else if (!type.isPrimitive())
				{
					buffer.Append(indentStr).Append("        result = 29 * result + (").Append(field.name).Append(" != null ? ").Append(field.name).Append(".hashCode() : 0);\n");
				}
			}
			buffer.Append(indentStr).Append("        return result;\n");
			buffer.Append(indentStr).Append("    }\n\n");
			
			buffer.Append(indentStr).Append("    public String toString() {\n");
			buffer.Append(indentStr).Append("        StringBuffer buffer = new StringBuffer();\n");
			// Joins the fields with '-' in field order, the format the generated String
			// constructor parses.
			for (int f = 0; f < fields.Count; f++)
			{
				TypeField field = (TypeField) fields[f];
				buffer.Append(indentStr).Append("        buffer.append(").Append(field.name).Append(");\n");
				if (f + 1 < fields.Count)
					buffer.Append(indentStr).Append("        buffer.append('-');\n");
			}
			buffer.Append(indentStr).Append("        return buffer.toString();\n");
			buffer.Append(indentStr).Append("    }\n");
			
			buffer.Append(indentStr).Append("}\n");
			return buffer.ToString();
		}
		public ObjectIdentity()
		{
		}
		/// <summary>
		/// Accepts the field only if converters has a non-null entry for its type. Otherwise it
		/// throws, with a message listing every accepted type name and the trailing ", " trimmed
		/// off.
		/// </summary>
		public virtual void  addField(OpenAccess.Reflect.Class type, System.String name)
		{
			if (converters[type] == null)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder("Unexpected type: ");
				sb.Append(type.getName()).Append("\nWas expecting one of: ");
				System.Collections.IEnumerator it = converters.Keys.GetEnumerator();
				while (it.MoveNext())
				{
					OpenAccess.Reflect.Class clazz = (OpenAccess.Reflect.Class) it.Current;
					sb.Append(clazz.getName()).Append(", ");
				}
				sb.Length = sb.Length - 2;
				sb.Append(".");
				throw new System.Exception(sb.ToString());
			}
			else
			{
				fields.Add(new TypeField(this, type, name));
			}
		}
		
		/// <summary>
		/// Type and name of one identity field.
		/// </summary>
		private class TypeField
		{
			public OpenAccess.Reflect.Class type;
			public System.String name;
			private ObjectIdentity enclosingInstance;
			public TypeField(ObjectIdentity enclosingInstance, OpenAccess.Reflect.Class type, System.String name)
			{
				this.enclosingInstance = enclosingInstance;
				this.type = type;
				this.name = name;
			}
		}
	}
}
