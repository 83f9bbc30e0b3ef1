/*
 * An MdField for the inverse foreign key column of a one-to-many collection field, parentCol, that
 * has no field of its own. It takes its name, class and key answers from parentCol or from fixed
 * text. Equality and hash depend only on element.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using JdbcField = com.valvirel.core.jdbc.metadata.JdbcField;
	using JdbcRefField = com.valvirel.core.jdbc.metadata.JdbcRefField;
	
	public class FakeOne2ManyField : MdField, OpenAccess.Sdk.IDEMetaData.FakeOne2ManyField
	{
		public MdField parentCol;
		
		public FakeOne2ManyField(MdField parentCol) : base()
		{
			this.parentCol = parentCol;
			System.Object tmp = parentCol.fmd;
			
			// Reuses the inverse field's storeField as the JDBC field when parentCol's metadata
			// has one; otherwise a new JdbcRefField is used.
			if (tmp != null && ((com.valvirel.core.metadata.FieldMetaData)tmp).inverseFieldMetaData != null)
			{
				jdbcField = (JdbcField) ((com.valvirel.core.metadata.FieldMetaData) tmp).inverseFieldMetaData.storeField;
			}
			
			if (jdbcField == null)
			{
				jdbcField = new JdbcRefField();
			}
			
			category = 5;
			refClass = parentCol.mdClass;
			MdElement tmpElement = parentCol.getCollectionArrayOrMapElement();
			if (tmpElement != null)
			{
				// Element is the extension 149 found or created under parentCol's collection,
				// array or map element; it stays unset when there is none.
				MdElement inverseOneManyElement = XmlUtils.findOrCreateExtension(tmpElement, 149);
				element = inverseOneManyElement;
			}
		}
		
		public override MdClass getMdClass()
		{
			return parentCol.getElementTypeMdClass();
		}
		
		public override bool isCompositePkRef()
		{
			return parentCol.mdClass.isCompositePrimaryKey();
		}
		
		public override System.String getName()
		{
			return "{auto}";
		}
		
		public override System.String getMiniQName()
		{
			return "inverse FK column";
		}
		
		public override System.String getMiniClassDef()
		{
			return "[no field]";
		}
		
		/// <summary>
		/// Two instances are equal when their elements are equal or both null, whatever their
		/// parentCol.
		/// </summary>
		public override bool Equals(System.Object o)
		{
			if (this == o)
				return true;
			if (!(o is FakeOne2ManyField))
				return false;

			FakeOne2ManyField that = (FakeOne2ManyField)o;

			if (element != null ? !element.Equals(that.element) : that.element != null)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return (element != null ? element.GetHashCode() : 0);
		}
	}
}
