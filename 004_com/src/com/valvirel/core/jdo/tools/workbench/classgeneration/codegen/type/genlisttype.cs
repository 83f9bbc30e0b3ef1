/*
 * Describes a list-typed field for class generation. The field is declared as IList backed by
 * ArrayList and is built from the list templates. Its name and imports come from the element type
 * held in genType. The list also serves as a mapping entry of its own, described as "Sequence
 * Col".
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
	using System;
	using System.Collections;

	/// <summary>Handles the code generation for fields of type List

	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/tools/workbench/classgeneration/codegen/GenMapper;")]
	public class GenListType:GenCollectionType, GenMapper
	{
		public GenListType(GenField genField, GenType genType)
			:	base(OpenAccess.RT.ClassHelper.FromClass(
                        java.lang.Class.FromType(typeof(System.Collections.IList))),
				 OpenAccess.RT.ClassHelper.FromClass(
                        java.lang.Class.FromType(typeof(System.Collections.ArrayList))))
		{
			setGenField(genField);

			this.genType = genType;

			declareTemplateDir = "templates/classgen/fields/list/declaration/";
			accessTemplateDir = "templates/classgen/fields/list/access/";
			declareTemplateDescr = "Building the List declaration";
			accessTemplateDescr = "Building the List access methods";
		}

		/// <summary>setter.
		/// </summary>
		public virtual void setGenType(GenType genType)
		{
			// Assigned before generate() so that the regenerated field uses the new element type;
			// checkClassPk then runs against that type.
			this.genType = genType;
			getGenField().generate();
			checkClassPk(genType);
		}


		public override java.util.List getImportStr()
		{
			java.util.List result = base.getImportStr();

			if (genType != null) 
			{
				result.addAll(genType.getImportStr());
			}

			return result;
		}

		public override void putParams(java.util.Map props)
		{
			// The template receives the element type's name as fieldType, not the list interface.
			props.put("fieldType", getName());
		}

		/// <summary>getter
		/// </summary>
		public virtual GenType getGenType()
		{
			return genType;
		}


		public override string getName()
		{
			// Requires genType to be set; unlike getImportStr and getMappingFields, this has no
			// null check.
			return genType.getName();
		}

		/// <summary>
		/// Collects the owner class's mapping fields labelled Owner, then the element type's
		/// labelled Value, passing non-GenField entries through as they are. Last comes this list
		/// type itself, for the sequence column.
		/// </summary>
		public override java.util.List getMappingFields(GenField genField)
		{
			java.util.ArrayList fields = new java.util.ArrayList(4);

			if (genField.getGenClass() != null)
			{
				java.util.Iterator classIterator = ((java.util.List) (genField.getGenClass().getMappingFields(genField))).iterator();

                while (classIterator.hasNext())
				{
					GenField tmpGenField = (GenField) classIterator.next();

					fields.add(new FieldMappingWrapper(tmpGenField, "Owner"));
				}
			}

			if (genType != null)
			{
				java.util.Iterator typesIterator = ((java.util.List) (genType.getMappingFields(genField))).iterator();

				while (typesIterator.hasNext())
				{
					Object genTypeField = typesIterator.next();
					if (genTypeField is GenField)
					{
						fields.add(new FieldMappingWrapper((GenField) genTypeField, "Value"));
					}
					else
					{
						fields.add(genTypeField);
					}
				}
			}

			// don't map weak collections
			if (!genField.isWeak())
			{
				// A weak collection gets no entry for its sequence column.
				fields.add(this);
			}

			return fields;
		}

		public virtual string getMappingDescr()
		{
			return "Sequence Col";
		}


		public virtual string getMappingShortDescr()
		{
			return "Seq";
		}

		private GenType genType;
	}
}
