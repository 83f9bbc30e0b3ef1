namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{
	using System;
	using ClassHelper = OpenAccess.RT.ClassHelper;
	
	public partial class ObjectIdentity
	{
		/// <summary>
		/// The types a key field may have, each with the start of the expression that parses
		/// it from a string (the same text in C# and Visual Basic); strings and objects are
		/// the text itself.
		/// </summary>
		private static System.Collections.Hashtable createConverters()
		{
			System.Collections.Hashtable c = new System.Collections.Hashtable();
			Type[] types = new Type[] {
				typeof(System.Byte), typeof(System.SByte), typeof(System.Int16), typeof(System.UInt16),
				typeof(System.Int32), typeof(System.UInt32), typeof(System.Int64), typeof(System.UInt64),
				typeof(System.Single), typeof(System.Double), typeof(System.Decimal),
				typeof(System.DateTime), typeof(System.Guid), typeof(System.Char), typeof(System.Boolean)
			};
			for (int i = 0; i < types.Length; i++)
			{
				c[ClassHelper.FromClass(java.lang.Class.FromType(types[i]))] = types[i].FullName + ".Parse(";
			}
			c[ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.String)))] = "(";
			c[ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Object)))] = "(";
			return c;
		}
	}
}
