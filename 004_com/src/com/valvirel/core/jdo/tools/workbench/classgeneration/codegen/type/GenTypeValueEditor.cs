/*
 * Builds the list of type choices returned for a field's type. getPickList switches on the field's
 * action. For one action it turns the field's column into a type code through getJdbcType and
 * looks that code up in the static sql2java table, which getJdbcToJavaTypeMapping builds once.
 * Other actions offer the sorted classes from getAllClasses, those classes plus the value types in
 * allBasicList, or just object. getIntList and getList order the integer candidates so the type
 * chosen for the column's size comes first. NameComparator sorts by string form, ignoring case.
 */
namespace com.valvirel.core.jdo.tools.workbench.classgeneration.codegen.type
{
	using System;
	using com.valvirel.core.jdbc.metadata;
	using OpenAccess.RT;

	public class GenTypeValueEditor
	{
		/// <summary>
		/// Filled once when the class is initialised. Several type codes share the same list
		/// instance, so changing a list returned by getJdbcType would change the choices for every
		/// code that shares it.
		/// </summary>
		private static java.util.Map sql2java = getJdbcToJavaTypeMapping();
		/// <summary>
		/// Value types offered after the classes for actions 4 and 6; getPickList wraps each entry
		/// in a GenDefaultType.
		/// </summary>
		private static java.util.List allBasicList = java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.String))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Decimal))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Single))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Double))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Byte))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.SByte))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int16))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt16))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int32))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt32))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int64))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt64))),
			ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Guid))),
		});

		private GenField genField;

		public GenTypeValueEditor(GenField genField)
		{
			this.genField = genField;
		}

		/// <summary>
		/// Returns the choices for genField, picked by genField.getAction(). Entries are
		/// GenDefaultType wrappers or GenClass objects, except for action 2, which returns the
		/// getAllClasses list itself.
		/// </summary>
		public static java.util.List getPickList(GenField genField)
		{
			java.util.List classes = genField.getAllClasses();

			// Sorts the class list in place by case-insensitive name, so action 2 and the class
			// part of actions 4 and 6 come back in alphabetical order.
			java.util.Collections.sort(classes, new NameComparator());

			int action = genField.getAction();
			java.util.List newList = new java.util.ArrayList();

			switch (action)
			{
				// Action 1 limits the choices to types that fit the field's column. For example, a
				// column with type code 2, scale 0 and length 8 yields Int32 first, then Byte,
				// Int16, Int64, SByte, UInt16, UInt32, UInt64 and Decimal.
				case 1:
					// Only populate the ComboBox with valid types for the column
					java.util.List types = getJdbcType(genField.getJdbcColumn());
					// A null list means the column's type code has no entry in sql2java; object is
					// offered instead, so the list is never empty.
					if (types != null)
					{
						java.util.Iterator typeIter = types.iterator();
						while (typeIter.hasNext())
						{
							newList.add(new GenDefaultType(typeIter.next()));
						}
					}
					else
					{
						// more types than we handle yet ...
						newList.add(new GenDefaultType(java.lang.Class.FromType(typeof(object))));
					}
					return newList;

				// Returns the sorted class list without wrapping or copying it.
				case 2:
					return classes;

				// Actions 4 and 6 offer the sorted classes first, then the basic types in
				// allBasicList order.
				case 4:
				case 6:
					if (classes != null)
					{
						java.util.Iterator classIter = classes.iterator();
						while (classIter.hasNext())
						{
							GenClass gc = (GenClass) classIter.next();
							newList.add(gc);
						}
					}

					java.util.Iterator basicIter = allBasicList.iterator();
					while (basicIter.hasNext())
					{
						OpenAccess.Reflect.Class basicClass = (OpenAccess.Reflect.Class) basicIter.next();
						if (!basicClass.isArray())
						{
							newList.add(new GenDefaultType(basicClass));
						}
					}

					return newList;

				// Any other action offers only object.
				default:
					newList.add(new GenDefaultType(java.lang.Class.FromType(typeof(object))));
					return newList;
			}
		}

		/// <summary>
		/// Maps each integer type code to its candidate types, with the preferred type first.
		/// Whole-number codes go through getIntList; codes 7, 3, 6, 8 and 2 share allNumbers; codes
		/// 0, 1111 and 2000 to 2002 fall back to object.
		/// </summary>
		private static java.util.Map getJdbcToJavaTypeMapping()
		{
			java.util.HashMap mapping = new java.util.HashMap();

			java.util.List allDates = java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.DateTime)))
			});

			java.util.List allNumbers = java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Decimal))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Single))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Double))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Byte))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.SByte))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int16))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt16))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int32))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt32))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int64))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt64))),
			});

			java.util.List allStrings = java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.String)))
			});

			// Holds type names as strings rather than Class objects; getPickList wraps whatever
			// the list holds in GenDefaultType.
			java.util.List allByteArrays = java.util.Arrays.asList(new string[] {
				"byte[]",
				"short[]",
				"int[]",
				"long[]",
				"bool[]",
				"char[]",
				"single[]",
				"double[]",
			});

			java.util.List allUnknown = Utils.singletonList(ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Object))));

			java.util.List allGuid = java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Guid)))
			});

			// Code -7 offers only Boolean; getJdbcType also picks it for a scale-0 column of code
			// 3 or 2 whose length is 1 or less.
			mapping.put(new java.lang.Integer(-7),
				java.util.Arrays.asList(new OpenAccess.Reflect.Class[] { ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Boolean))) }));
			mapping.put(new java.lang.Integer(-6),
				getIntList(ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Byte)))));
			mapping.put(new java.lang.Integer(5),
				getIntList(ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int16)))));
			mapping.put(new java.lang.Integer(4),
				getIntList(ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int32)))));
			mapping.put(new java.lang.Integer(-5),
				getIntList(ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int64)))));

			// getJdbcType only passes code 1 through for columns of length 1 or less; longer ones
			// become code 12 and get String instead of Char.
			mapping.put(new java.lang.Integer(1), java.util.Arrays.asList(new OpenAccess.Reflect.Class[] { ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Char))) }));

			mapping.put(new java.lang.Integer(-11), allGuid);
			mapping.put(new java.lang.Integer(7), allNumbers);
			mapping.put(new java.lang.Integer(3), allNumbers);
			mapping.put(new java.lang.Integer(6), allNumbers);
			mapping.put(new java.lang.Integer(8), allNumbers);
			mapping.put(new java.lang.Integer(12), allStrings);
			mapping.put(new java.lang.Integer(-1), allStrings);
			mapping.put(new java.lang.Integer(93), allDates);
			mapping.put(new java.lang.Integer(91), allDates);
			mapping.put(new java.lang.Integer(92), allDates);
			mapping.put(new java.lang.Integer(2), allNumbers);

			mapping.put(new java.lang.Integer(0), allUnknown);
			mapping.put(new java.lang.Integer(1111), allUnknown);
			mapping.put(new java.lang.Integer(2000), allUnknown);
			mapping.put(new java.lang.Integer(2001), allUnknown);
			mapping.put(new java.lang.Integer(2002), allUnknown);

			mapping.put(new java.lang.Integer(2006), allByteArrays);
			mapping.put(new java.lang.Integer(2004), allByteArrays);
			mapping.put(new java.lang.Integer(-2), allByteArrays);
			mapping.put(new java.lang.Integer(-3), allByteArrays);
			mapping.put(new java.lang.Integer(-4), allByteArrays);
			mapping.put(new java.lang.Integer(2003), allByteArrays);
			// Code 2005 offers String alone rather than the array names.
			mapping.put(new java.lang.Integer(2005), Utils.singletonList(ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.String)))));

			return mapping;
		}

		/// <summary>
		/// Builds the integer choices for one preferred type: that type first, then the rest of
		/// Byte, Int16, Int32 and Int64, then SByte, UInt16, UInt32, UInt64 and Decimal.
		/// </summary>
		private static java.util.List getIntList(OpenAccess.Reflect.Class type)
		{
			// Copied into a new ArrayList because getList removes the preferred type from this
			// list, and a fixed-size list from Arrays.asList does not allow removal. A fresh copy
			// on each call also leaves the lists of other calls unchanged.
			java.util.List requiresCasting = new java.util.ArrayList(java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Byte))), ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int16))), ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int32))), ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Int64)))
			}));

			java.util.List otherTypes = new java.util.ArrayList(java.util.Arrays.asList(new OpenAccess.Reflect.Class[] {
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.SByte))), ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt16))), ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt32))), ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.UInt64))),
				ClassHelper.FromClass(java.lang.Class.FromType(typeof(System.Decimal)))
			}));

			java.util.List result = getList(type, null, requiresCasting, otherTypes);
			return result;
		}

		/// <summary>
		/// Turns a column into a key for sql2java and returns that key's candidate list, or null
		/// when the key is unmapped.
		/// </summary>
		private static java.util.List getJdbcType(JdbcColumn col)
		{
			java.lang.Integer jdbcType;
			// Without a column there is nothing to narrow by, so object is the only choice.
			if (col == null)
			{
				return Utils.singletonList(java.lang.Class.FromType(typeof(object)));
			}

			// Codes 3 and 2 are narrowed by scale and length. With scale 0, length 11 or more
			// gives -5 (Int64 first), 6 to 10 gives 4 (Int32), 4 to 5 gives 5 (Int16), 2 to 3
			// gives -6 (Byte), and 1 or less gives -7 (Boolean).
			if (col.jdbcType == 3 || col.jdbcType == 2)
			{
				if (col.scale == 0)
				{
					if (col.length > 10)
					{
						jdbcType = new java.lang.Integer(-5);
					}
					else if (col.length > 5)
					{
						jdbcType = new java.lang.Integer(4);
					}
					else if (col.length > 3)
					{
						jdbcType = new java.lang.Integer(5);
					}
					else if (col.length > 1)
					{
						jdbcType = new java.lang.Integer(-6);
					}
					else
					{
						jdbcType = new java.lang.Integer(-7);
					}
				}
				else
				{
					// A nonzero scale keeps fractions, so code 3 gives the full allNumbers list
					// with Decimal first.
					jdbcType = new java.lang.Integer(3);
				}
			}
			else if (col.jdbcType == 1)
			{
				if (col.length > 1)
				{
					jdbcType = new java.lang.Integer(12);
				}
				else
				{
					jdbcType = new java.lang.Integer(1);
				}
			}
			else
			{
				// All other codes are looked up unchanged.
				jdbcType = new java.lang.Integer(col.jdbcType);
			}

			return (java.util.List) sql2java.get(jdbcType);
		}

		/// <summary>
		/// Concatenates type1, list1, the optional type2 and list2, in that order. type1 and type2
		/// are first removed from their lists by equality, so list1 and list2 must be modifiable
		/// and are changed by the call.
		/// </summary>
		private static java.util.List getList(OpenAccess.Reflect.Class type1, OpenAccess.Reflect.Class type2, java.util.List list1, java.util.List list2)
		{
			java.util.List ret = new java.util.ArrayList(list1.size() + list2.size());
			ret.add(type1);
			list1.remove(type1);
			ret.addAll(list1);
			if (type2 != null)
			{
				ret.add(type2);
				list2.remove(type2);
			}
			ret.addAll(list2);
			return ret;
		}

		/// <summary>
		/// Orders entries by their ToString text, ignoring case; a null text sorts before any
		/// other.
		/// </summary>
		private class NameComparator : java.util.Comparator
		{
			public virtual int compare(object o1, object o2)
			{
				string str1 = o1.ToString();
				string str2 = o2.ToString();

				if (str1 == null)
				{
					return -1;
				}
				else if (str2 == null)
				{
					return 1;
				}
				else
				{
					return com.ms.vjsharp.lang.StringImpl.compareToIgnoreCase(str1, str2);
				}
			}
		}
	}
}
