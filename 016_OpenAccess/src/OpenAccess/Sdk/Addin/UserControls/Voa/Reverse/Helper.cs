/*
 * Static helpers that let the reverse-engineering views read and edit the code-generation model of
 * GenClass, GenField and GenType objects. The type getters and setters share one pattern: check
 * the field's action, fetch its GenType, confirm it is a list or map type, then read or write one
 * part of it. Problems are reported through Error, which only prints to the console, so each
 * method goes on to return null, an empty result or false. The setters return true only when
 * GenTypeChanged finds a real difference, so callers can tell whether the model changed. Code
 * previews come from the generator, with pretty-printed XML metadata optionally appended.
 */
using System;
using System.Collections.Generic;
namespace OpenAccess.Sdk.Addin.UserControls.Voa.Reverse
{
	/// A helper class for the ClassView, TreeView and ReverseEngineering.
	class Helper
    {
		internal static string HelpGridView              = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/ClassView.htm";
		internal static string HelpTreeView              = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/TreeView.htm";
		internal static string HelpFieldSimple           = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/FieldSimple.htm";
		internal static string HelpFieldReference        = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/FieldReference.htm";
		internal static string HelpFieldManyToMany       = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/FieldManyToMany.htm";
		internal static string HelpFieldMap              = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/FieldMap.htm";
		internal static string HelpClassIgnoreCtrl       = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/ClassIgnore.htm";
		internal static string HelpClassClassCtrl        = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/ClassClass.htm";
		internal static string HelpClassCollectionCtrl   = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/ClassCollection.htm";
		internal static string HelpClassMapCtrl          = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/ClassMap.htm";
		internal static string HelpSelectClassesCtrl     = "ms-help://OpenAccess/VS-Wizards/html/ReverseEngineering/SelectClass.htm";

		/// Get all classes that are targets of an field.
		/// <remarks>These are mainly associations</remarks>
		internal static object[] GetClasses(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
            // Copies the Java collection of target classes into a .NET object array, in the order
            // the collection's iterator yields them.
            return field.getAllClasses().toArray();
		}
		
		/// Get a field by name from a class
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField GetField(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass clazz, string name)
        {
			// Linear scan over the class's fields. The first field whose name equals name exactly
			// (ordinal, case-sensitive string.Equals) is returned, so any later field with the
			// same name is never reached.
			java.util.Iterator fields = clazz.getFields().iterator();
			
			while (fields.hasNext())
			{
				com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field = (com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField)fields.next();
				if (field.getName().Equals(name))
					return field;
			}
			
			// Reached only when no field matched. The miss is logged and null is returned, so
			// callers must check for null.
			Error("Field " + name + " not found for class", clazz);
			return null;
		}

		/// Get the name representation for a node
		internal static string GetNodeName(javax.swing.tree.TreeNode node)
        {
			// The node's runtime type picks the label: column nodes show the column's short name,
			// fields show their JDBC column name or their field name, and table-level nodes show
			// the table name.
			if (node is com.valvirel.core.jdo.tools.workbench.classgeneration.tree.TreeColumn)
				return ((com.valvirel.core.jdo.tools.workbench.classgeneration.tree.TreeColumn)node).getJdbcColumn().getShortName();
			
			if (node is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField)
			{
				com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field = (com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField)node;
				
				// A field mapped to a column is labelled by the column name, even though it has a
				// field name of its own. Every action branch below, and the final fallback, return
				// the field name.
				if (field.getJdbcColumn() != null)
					return field.getJdbcColumn().name;
				if (field.getAction() == com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_REFERENCE)
					return field.getName();
				if (field.getAction() == com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_LINK_TABLE)
					return field.getName();
				if (field.getAction() == 3)
					return field.getName();

				return field.getName(); 
			}
			
			if (node is com.valvirel.core.jdo.tools.workbench.classgeneration.tree.TreeLevel2)
				return ((com.valvirel.core.jdo.tools.workbench.classgeneration.tree.TreeLevel2)node).getTreeTable().getJdbcTable().name;

			// Any other node type is logged and gets the fixed string below instead of an
			// exception, so callers always receive a non-null label.
			Error("Unknown node type ", node);
			return "xxxxxxxxxxxxxxx";
		}

		
		/// Get the field that holds the mapping for a field; for some field types this is the matching reference field.
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField GetMappingField(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
			// A link-table field defers to its referenced field only when it creates a
			// many-to-many relation and has no JDBC table of its own. A field with action 3 always
			// defers. Every other field, including link-table fields that have a table, maps
			// itself.
			if (field.getAction() == com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_LINK_TABLE)
			{
				if (field.isCreateMany2Many() && field.getJdbcTable() == null)
					return field.getRefField();
			}
			else
				if (field.getAction() == 3)
					return field.getRefField();
			
			return field;
		}

		/// Get a list of objects used for a Combobox
		internal static object[] GetPickList(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
            // The type value editor builds the choices for the field, and the result is copied
            // into an array for a combo box.
            return com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenTypeValueEditor.getPickList(field).toArray();
		}

		/// Get a picklist of column names
		internal static object[] GetColumnPickList(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field, System.Collections.IList mapping)
        {
			// Only the first FieldColMapper in the mapping supplies the column pick list. A null
			// or empty mapping is logged and gives an empty array rather than null, so a combo box
			// can still bind to it.
			if (mapping != null && mapping.Count > 0)
				return ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.FieldColMapper)mapping[0]).getColumn().getPickList().toArray();
			
			Error("No mapping or empty mapping", null);
			return new object[] {};
		}

		/// Get the FieldColumnMapping for a GenField
		internal static System.Collections.IList GetFieldColumnMapping(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
            // The Java list is copied into a new ArrayList. Adding or removing entries in the
            // result therefore leaves the field's own list unchanged, but the mapper objects
            // inside are the same instances.
            java.util.List mapping = field.getMapping();

            if (mapping != null)
				return new System.Collections.ArrayList((object[])(mapping.toArray()));
			
			// With no mapping, the miss is logged and an empty list is returned, so
			// GetColumnPickList then takes its own empty-mapping path.
			Error("No field column mappings found for field", field);

			return new System.Collections.ArrayList();
		}

		/// Get the Owner/Container class of the field
		/// <returns>The owner of this field</returns>
		/// <remarks>In Case of a map this is the key and not the value</remarks>
        internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass GetOwnerClass(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
            return field.getGenClass();
		}

		/// Set the Owner/Container class of a field
		/// <remarks>In Case of a map this is the key and not the value</remarks>
		internal static bool SetOwnerClass(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field, com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass owner)
        {
            // Owners are compared by reference. Passing the current owner returns false and leaves
            // the field untouched, so true means the field was actually reassigned.
            if (field.getGenClass() == owner)
				return false;
			
			field.setGenClass(owner);
			return true;
		}

		/// Get the type for values of a LinkTable
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType GetLinkTableValueType(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField linkField)
        {
            // A wrong action is only logged. Execution continues, and the checks on the type below
            // decide the result.
            if (linkField.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_LINK_TABLE)
				Error("Wrong field type, expected link table field", linkField);
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType type = linkField.getGenType();
			
			// An undefined type is not reported here; the getter simply returns null.
			// SetLinkTableValueType, by contrast, logs it and returns false.
			if (type == null)
				return null;
			
			// The type must be a GenListType, and its element type is what this method reports as
			// the link table's value type.
			if (!(type is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenListType))
			{
				Error("Wrong field type, expected list type", type);
				return null;
			}
			
			return ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenListType)type).getGenType();
		}

		/// Set the type of value for a LinkTable
		internal static bool SetLinkTableValueType(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField linkField, com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType newtype)
        {
            if (linkField.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_LINK_TABLE)
				Error("Wrong field type, expected link table field", linkField);
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType type = linkField.getGenType();

            if (type == null)
			{
				Error("Field type is undefined", linkField);
				return false;
			}
			
			if (!(type is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenListType))
			{
				Error("Wrong field type, expected list type", type);
				return false;
			}
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType oldtype = ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenListType)type).getGenType();
			
			// Writes only when GenTypeChanged reports a difference. Setting an equal type leaves
			// the list type untouched and returns false.
			if (GenTypeChanged(oldtype, newtype))
			{
				((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenListType)type).setGenType(newtype);
				return true;
			}
			
			return false;

		}

		/// Get the key type for MapTable
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType GetMapTableKeyType(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField mapField)
        {
            // Same pattern as the link-table getter, but for ACTION_MAP fields whose GenMapType
            // holds separate key and value types.
            if (mapField.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_MAP)
				Error("Wrong field type, expected map field", mapField);
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType type = mapField.getGenType();

			if (type == null)
				return null;
			
			if (!(type is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType))
			{
				Error("Wrong field type, expected map type", type);
                return null;
			}
			
			return ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType)type).getKey();
		}

		/// Set the key type for a MapTable
		internal static bool SetMapTableKeyType(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField mapField, com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType newtype)
        {
            // Like SetLinkTableValueType: a wrong action is only logged, a missing or non-map type
            // returns false, and the key is replaced only when it differs from the current one.
            if (mapField.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_MAP)
				Error("Wrong field type, expected map field", mapField);
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType type = mapField.getGenType();

			if (type == null)
			{
				Error("Field type is undefined for field", mapField);
				return false;
			}
			
			if (!(type is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType))
			{
				Error("Wrong field type, expected map type", type);
			    return false;
			}
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType oldtype = ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType)type).getKey();
			
			if (GenTypeChanged(oldtype, newtype))
			{
				((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType)type).setKey(newtype);
				return true;
			}
			
			return false;
		}

		/// Get the type for MapTable value
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType GetMapTableValueType(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField mapField)
        {
            if (mapField.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_MAP)
				Error("Wrong field type, expected map field", mapField);
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType type = mapField.getGenType();

			if (type == null)
				return null;
			
			if (!(type is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType))
			{			
				Error("Wrong field type, expected map type", type);
				return null;
			}
			
			return ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType)type).getValue();
		}
		
		/// Set the value type for a MapTable
		internal static bool SetMapTableValueType(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField mapField, com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType newtype)
        {
			// Mirrors SetMapTableKeyType but reads and writes the map's value part instead of its
			// key.
			if (mapField.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_MAP)
				Error("Wrong field type, expected map field", mapField);
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType type = mapField.getGenType();
			
			if (type == null)
			{
				Error("Wrong field type, expected map type", type);
				return false;
			}
			
			if (!(type is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType))
			{
				Error("Wrong field type, expected map type", type);
				return false;
			}
			
			com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType oldtype = ((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType)type).getValue();
			
			if (GenTypeChanged(oldtype, newtype))
			{
				((com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenMapType)type).setValue(newtype);
				return true;
			}
			
			return false;
		}

		/// Returns the field in ether the Key of the map or the value of the list
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField GetLinkTableInverseField(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
			// Reference and link-table fields are expected. For any other action the mismatch is
			// logged, and whatever getRefField gives is still returned.
			if (field.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_REFERENCE && field.getAction() != com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_LINK_TABLE)
				Error("Wrong field type, expected reference or link table field", field);
			
			return field.getRefField();
		}

		/// If a field type was the field was of type Referae inside ReverseEngineering is will have to create a new Field
		internal static com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField CreateRefField(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass clazz)
        {
            // The new field belongs to clazz, is named "ref", and is given the reference action
            // right away.
            com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field = new com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField(clazz, "ref", null);
			field.setAction(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField.ACTION_REFERENCE);

			return field;
		}
		
		/// If the field type changes from ADD_REF to something else the GenField must be removed from the GenClass
		internal static void RemoveRefField(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField field)
        {
            // Sets the action to 0 and detaches the field from its owner, undoing what
            // CreateRefField set up.
            field.setAction(0);
			field.setGenClass(null);
		}

		/// Checks if antype has changed with new type
		private static bool GenTypeChanged(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType oldType, com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenType newType)
        {
			// The order of checks matters. Identical references, including both null, count as
			// unchanged. Exactly one null counts as changed: old null and new non-null gives true
			// ^ false = true, and this step also stops the later checks from calling methods on
			// null. Different runtime classes count as changed. GenDefaultType instances are
			// compared by their ToString text, and all other types by Equals.
			if (newType == oldType)
				return false;

			if (oldType == null ^ newType == null)
				return true;
			
			if (oldType.GetType() != newType.GetType())
				return true;
			
			if (newType is com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type.GenDefaultType)
				return !newType.ToString().Equals(oldType.ToString());
			
			return !(newType.Equals(oldType));
		}

		/// Print an error to the normal System.Console
		internal static void Error(string msg, object cause)
        {
			// Only writes to standard output and never throws, so every caller supplies its own
			// fallback result afterwards. A null cause prints as an empty string after the colon.
			System.Console.WriteLine("Error: " + msg + ": " + cause);
		}

		/// <summary>
		/// One shared outputter with pretty formatting, created on the first GetMetaData call and
		/// reused afterwards.
		/// </summary>
		private static org.jdom.output.XMLOutputter outputter = null;

		/// Get the Code for a GenField as it will be created.
        /// <param name="genField">The GenField</param>
		/// <returns>An string which represents the GenField as it will be generated later.</returns>
		internal static string GetFieldCode(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenField genField, bool includeMetadata)
        {
			// Without metadata, the generator's field code is returned as is. With metadata, the
			// field's XML element is appended as a comment block.
			String result = genField.getFieldCode();
			
			if (!includeMetadata)
				return result;
			
			return result + GetMetaData(genField.getElement());
		}

		/// Get the Code for a GenClass as it will be created.
        /// <param name="genClass">The GenClass</param>
		/// <returns>An string which represents the GenClass as it will be generated later.</returns>
		internal static string GetClassCode(com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.GenClass genClass, bool includeMetadata, ReverseProperties props)
        {
			// Class code comes from ReverseEngineering.GenerateClassCode with the given
			// properties, and metadata is appended the same way as for fields.
			String result = ReverseEngineering.GenerateClassCode(genClass, props);

			if (!includeMetadata)
				return result;
			
			return result + GetMetaData(genClass.getElement());
		}
		
		/// Get the generated Metadata for a XML Element
		private static string GetMetaData(org.jdom.Element element)
        {
			if (outputter == null)
	            outputter = new org.jdom.output.XMLOutputter(org.jdom.output.Format.getPrettyFormat());
			return "\n\n/****** Mapping Metadata ******\n\n" + outputter.outputString(element) + "\n*/";
		}
	}
}
