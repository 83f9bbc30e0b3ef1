/*
 * Describes a map-typed field for class generation. The field is declared as IDictionary backed by
 * Hashtable and is built from the map templates. It has separate key and value types, and both
 * default to object. Changing either type regenerates the owning field. putParams turns the two
 * types into template names, and getMappingFields gathers mapping fields labelled Owner, Key and
 * Value.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
    using System;
    using System.Collections;
    using com.ms.vjsharp.lang;

    using OpenAccess.RT;

	/// <summary>
	/// Handles the code generation for fields of type Map
	/// </summary>
	public class GenMapType:GenCollectionType
	{

		[com.ms.vjsharp.cor.JavaFlags(0)]
		public GenType key;
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public GenType value;


		private const string OBJECT_CLS_NAME = "object";

		public GenMapType(GenField genField)
			:	base(OpenAccess.RT.ClassHelper.FromClass(
                        java.lang.Class.FromType(typeof(System.Collections.IDictionary))),
				 OpenAccess.RT.ClassHelper.FromClass(
                        java.lang.Class.FromType(typeof(System.Collections.Hashtable))))
		{
			// Both types default to object, so a new map field can be generated before its key and
			// value types are chosen.
			key = new GenDefaultType(java.lang.Class.FromType(typeof(System.Object)));
			value = new GenDefaultType(java.lang.Class.FromType(typeof(System.Object)));

			setGenField(genField);

			declareTemplateDir = "templates/classgen/fields/map/declaration/";
			accessTemplateDir = "templates/classgen/fields/map/access/";
			declareTemplateDescr = "Building the Map declaration";
			accessTemplateDescr = "Building the Map access methods";

		}

        public virtual GenType getKey()
		{
			return key;
		}

		public virtual void setKey(GenType key)
		{
			// Stored before the owning field regenerates, so the new key type is used;
			// checkClassPk then runs against it.
			this.key = key;
			((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField) getGenField()).generate();
			checkClassPk(key);
		}

		public virtual GenType getValue()
		{
			return value;
		}

		public virtual void setValue(GenType value)
		{
			// Follows the same order as setKey, for the value type.
			this.value = value;
			((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField) getGenField()).generate();
			checkClassPk(value);
		}

		public override java.util.List getImportStr()
		{
			java.util.List result = base.getImportStr();

			if (key != null) 
			{
				result.addAll(key.getImportStr());
			}

			if (value != null) 
			{
				result.addAll(value.getImportStr());
			}

			return result;
		}

		public override void putParams(java.util.Map props)
		{
			string k;
			string v;

			// getName is called on key and value before the null checks below, so both must be set
			// for putParams to complete.
			k = key.getName();
			props.put("keyType",  key != null ? k : OBJECT_CLS_NAME);
			props.put("keyName", key != null? Utils.fixFieldName(k) : "key");

			v = value.getName();
			props.put("valueType", value != null ? v : OBJECT_CLS_NAME);
			// Equal key and value names would give the template two parameters with the same name,
			// so the value name gets a 2. For example, if key and value are both Customer,
			// valueType stays Customer and valueName is built by fixFieldName from Customer2.
			if (k.Equals(v))
			{
				v = v + "2";
			}
			props.put("valueName", value != null? Utils.fixFieldName(v) : "value");
		}

		public override string getName()
		{
			// Produces a label such as "map: String-->Customer", leaving a side empty when its
			// type is null.
			return "map: " + (key != null ? key.getName() : "") + "-->" + (value != null ? value.getName() : "");
		}

		/// <summary>
		/// Unlike GenListType, the map itself is not added as a mapping entry. Key and value
		/// entries that are not GenField pass through unwrapped.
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

			if (key != null)
			{
				java.util.Iterator keyIterator = ((java.util.List) (key.getMappingFields(genField))).iterator();

				while (keyIterator.hasNext())
				{
					Object genTypeField = keyIterator.next();
					if (genTypeField is GenField)
					{
						fields.add(new FieldMappingWrapper((GenField) genTypeField, "Key"));
					}
					else
					{
						fields.add(genTypeField);
					}
				}
			}

			if (value != null)
			{
				java.util.Iterator valueIterator = ((java.util.List) (value.getMappingFields(genField))).iterator();

				while (valueIterator.hasNext())
				{
					Object genTypeField = valueIterator.next();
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

			return fields;
		}

	}
}
