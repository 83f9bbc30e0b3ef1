using System;

using OpenAccess.Sdk.IDEMetaData;

namespace OpenAccess.Sdk.Addin.BackendConfiguration.TypeMapping
{
	/// <summary>
	/// One row of the type mapping dialog: a CLR type (with the language's name for it) or an
	/// ADO.NET type, and the SQL type, length, scale and nulls it is mapped to. Edits are written
	/// into the project's mapping at once.
	/// </summary>
	internal class TypeMapping
	{
		private IMdJdbcTypeMapping adoMapping;
		private IMdJdbcJavaTypeMapping clrMapping;
		private string typeAlias;

		public TypeMapping(IMdJdbcTypeMapping mapping)
		{
			adoMapping = mapping;
		}

		public TypeMapping(IMdJdbcJavaTypeMapping mapping, string alias)
		{
			clrMapping = mapping;
			typeAlias = alias;
		}

		private static string Text(IMdValue value)
		{
			if (value == null)
				return "";
			string text = value.getText();
			if (text == null || text.Length == 0)
				text = value.getDefText();
			return text == null ? "" : text;
		}

		private static IMdValue With(IMdValue value, string text)
		{
			value.setText(text == null || text.Length == 0 ? null : text);
			return value;
		}

		/// <summary>The CLR type, as the project's language writes it; empty for ADO.NET rows.</summary>
		public string CLRType
		{
			get { return clrMapping != null ? typeAlias : ""; }
		}

		public string ADOType
		{
			get { return Text(clrMapping != null ? clrMapping._getJdbcType() : adoMapping._getJdbcType()); }
			set
			{
				if (clrMapping != null)
					clrMapping._setJdbcType(With(clrMapping._getJdbcType(), value));
			}
		}

		public string SQLType
		{
			get { return Text(clrMapping != null ? clrMapping._getSqlType() : adoMapping._getSqlType()); }
			set
			{
				if (clrMapping != null)
					clrMapping._setSqlType(With(clrMapping._getSqlType(), value));
				else
					adoMapping._setSqlType(With(adoMapping._getSqlType(), value));
			}
		}

		public string Length
		{
			get { return Text(clrMapping != null ? clrMapping._getLength() : adoMapping._getLength()); }
			set
			{
				if (clrMapping != null)
					clrMapping._setLength(With(clrMapping._getLength(), value));
				else
					adoMapping._setLength(With(adoMapping._getLength(), value));
			}
		}

		public string Scale
		{
			get { return Text(clrMapping != null ? clrMapping._getScale() : adoMapping._getScale()); }
			set
			{
				if (clrMapping != null)
					clrMapping._setScale(With(clrMapping._getScale(), value));
				else
					adoMapping._setScale(With(adoMapping._getScale(), value));
			}
		}

		public string Nulls
		{
			get { return Text(clrMapping != null ? clrMapping._getNulls() : adoMapping._getNulls()); }
			set
			{
				if (clrMapping != null)
					clrMapping._setNulls(With(clrMapping._getNulls(), value));
				else
					adoMapping._setNulls(With(adoMapping._getNulls(), value));
			}
		}
	}
}
