/*
 * Identifies a mapping by a GenField plus an optional type string, so it can serve as a map key
 * with value equality. The long description is the field's description with the type in
 * parentheses, and the short one is the field's name.
 */
using System;

namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen
{	
	/// <summary>
	/// Summary description for FieldMappingWrapper.
	/// </summary>
	public class FieldMappingWrapper : GenMapper
	{
		private GenField genField;
		private String type;
		
		public FieldMappingWrapper(GenField genField,String type)
		{
			this.genField = genField;
			this.type = type;
		}

		public virtual String getMappingDescr()
		{
			// Without a field, the type alone is the description, and that may be null.
			if(genField==null)
				return type;
			System.Text.StringBuilder buf = new System.Text.StringBuilder(genField.getMappingDescr());
			// For example, a field description "address" with type "street" gives "address
			// (street)"; a null type leaves just "address".
			if(type!=null)
			{
				buf.Append(" (");
				buf.Append(type);
				buf.Append(")");
			}
			return buf.ToString();
		}
		
		public virtual String getMappingShortDescr()
		{
			// Needs a non-null genField, unlike getMappingDescr.
			return genField.getName();
		}
		
		public virtual GenField getGenField()
		{
			return genField;
		}

		public virtual String getType()
		{
			return type;
		}
		
		public override bool Equals(Object o)
		{
			if (this == o) return true;
			if (!(o is FieldMappingWrapper)) return false;

			FieldMappingWrapper fieldMappingWrapper = (FieldMappingWrapper) o;

			// Two wrappers are equal only when both the field and the type are equal, with two
			// nulls counting as equal.
			if (genField != null ? !genField.Equals(fieldMappingWrapper.genField) : fieldMappingWrapper.genField != null) return false;
			if (type != null ? !type.Equals(fieldMappingWrapper.type) : fieldMappingWrapper.type != null) return false;

			return true;
		}

		public override int GetHashCode()
		{
			int result;
			result = (genField != null ? genField.GetHashCode() : 0);
			// Built from the same two members as Equals, so equal wrappers always share a hash
			// code.
			result = 29 * result + (type != null ? type.GetHashCode() : 0);
			return result;
		}
	}
}
