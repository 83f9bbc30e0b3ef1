using System;
using com.valvirel.core;
using com.valvirel.core.util.classhelper;
using com.valvirel.core.common;
using OpenAccess.Reflect;
using java.io;
using java.util;
using OpenAccess;
using com.valvirel.core.jdo;
using java.math;
using System.Security.Cryptography;
using java.lang.reflect;
using java.util.zip;
using OpenAccess.SPI.Util;

namespace com.valvirel.core.metadata {

	public partial class MetaDataUtils {

        private static bool isJDK_1_5 = false;

		/**
		 * A set of all types that the enhancer automatically wraps with collection wrappers
		 * indicating mutability.
		 */
		private readonly HashSet MUTABLE_TYPES = new HashSet();

		/**
		 * Field modifiers that indicate the field cannot be persistent. ie. static | final.
		 */
		private const int PM_NONE_FIELD_MODS = java.lang.reflect.Modifier.STATIC_Field |
			java.lang.reflect.Modifier.FINAL_Field;

		/**
		 * A set of all types that are automatically treated as persistent reference types.
		 * These types are always references to other persistent instances and in the case
		 * of arrays and collections must contain only persistent instances.
		 */
		public readonly HashSet PM_PERSISTENT_TYPES = new HashSet();

		/**
		 * A set of all types that are, by default, in the "DEFAULT" fetch group.
		 */
		public readonly HashSet DFG_TYPES = new HashSet();

		/**
		 * A set of all types that are, by default, stored embedded, as an array.
		 */
		public readonly HashSet EMBEDDED_ARRAY_TYPES = new HashSet();

		/**
		 * A set of all types that can be persisted.
		 */
		public static Set BASIC_TYPES = new HashSet();

		/// <summary>
		/// This holds the ids handed out by generateClassId since the last clear. The hashing
		/// stream below is shared by every computeClassId call.
		/// </summary>
		private Set classIdSet = new HashSet();
		private DigesterStream stream;
		private java.io.DataOutputStream hashOut;

				/**
		 * Set of all the types we've registered.
		 * @see #registerStoreType
		 */
		public HashSet storeTypes = new HashSet(17);

		/**
		 * Set of all the externalized types we've registered.
		 * @see #registerExternalizedType
		 */
		public HashSet externalizedTypes = new HashSet(17);


        /// <summary>
        /// The constructor fills the built-in type sets. appendTypes resolves the .NET type lists
        /// by name and throws a RuntimeException if any cannot be found.
        /// </summary>
        public MetaDataUtils() {
            OpenAccess.Reflect.Class[] classes = appendTypes(new OpenAccess.Reflect.Class[] {
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Date))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.List))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.ArrayList))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType( typeof(OpenAccess. Blob))),
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util. LinkedList))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Vector))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Collection))),
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Set))),
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.HashSet))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.TreeSet))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.SortedSet))),
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.SortedMap))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Map))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.HashMap))),
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.TreeMap))), 
				ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Hashtable)))
			}, DotNetMetaDataHelper.DotNetCollectionTypes);

            for (int i = 0; i < classes.Length; i++) {
                MUTABLE_TYPES.add(classes[i]);
            }

            classes = appendTypes(new OpenAccess.Reflect.Class[] {
						ClassHelper.get().FromClass(java.lang.Boolean.TYPE),
						ClassHelper.get().FromClass(java.lang.Byte.TYPE),
						ClassHelper.get().FromClass(java.lang.Short.TYPE),
						ClassHelper.get().FromClass(java.lang.Integer.TYPE),
						ClassHelper.get().FromClass(java.lang.Long.TYPE),
						ClassHelper.get().FromClass(java.lang.Character.TYPE),
						ClassHelper.get().FromClass(java.lang.Float.TYPE),
						ClassHelper.get().FromClass(java.lang.Double.TYPE),

						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Boolean))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Byte))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Short))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Integer))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Long))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Character))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Float))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Double))),

						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(string))),

						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.math.BigDecimal))),
						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.math.BigInteger))),

						ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Date)))
					}, DotNetMetaDataHelper.DotNetValueTypes);
            OpenAccess.Reflect.Class[] dfgTypes;
            OpenAccess.Reflect.Class[] pmTypes;
            // The value types are both default-fetch and persistent. The collections and Locale
            // listed next are persistent only.
            dfgTypes = classes;
            pmTypes = appendTypes(new OpenAccess.Reflect.Class[] { 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Locale))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.ArrayList))), 
					OpenAccess.RT.ClassHelper.FromClass(java.lang.Class.FromType(typeof(OpenAccess.Blob))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.HashMap))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.HashSet))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Hashtable))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.LinkedList))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.TreeMap))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.TreeSet))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.SortedSet))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.SortedMap))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Vector))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Collection))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Set))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.List))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Map)))
				}, DotNetMetaDataHelper.DotNetCollectionTypes);

            int i2;
            // The loop order is irrelevant: these are sets, so repeats such as Date or ArrayList
            // are stored once.
            for (i2 = dfgTypes.Length - 1; i2 >= 0; i2--) {
                DFG_TYPES.add(dfgTypes[i2]);
                PM_PERSISTENT_TYPES.add(dfgTypes[i2]);
            }
            for (i2 = pmTypes.Length - 1; i2 >= 0; i2--) {
                PM_PERSISTENT_TYPES.add(pmTypes[i2]);
            }
            classes = new OpenAccess.Reflect.Class[] { 
					ClassHelper.get().FromClass(java.lang.Boolean.TYPE), 
					ClassHelper.get().FromClass(java.lang.Byte.TYPE), 
					ClassHelper.get().FromClass(java.lang.Short.TYPE), 
					ClassHelper.get().FromClass(java.lang.Integer.TYPE), 
					ClassHelper.get().FromClass(java.lang.Long.TYPE), 
					ClassHelper.get().FromClass(java.lang.Character.TYPE), 
					ClassHelper.get().FromClass(java.lang.Float.TYPE), 
					ClassHelper.get().FromClass(java.lang.Double.TYPE), 

					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Boolean))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Byte))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Short))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Integer))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Long))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Character))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Float))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Double)))
				};

            OpenAccess.Reflect.Class[] embeddableTypes = appendTypes(classes, DotNetMetaDataHelper.DotNetValueTypes);
            for (i2 = embeddableTypes.Length - 1; i2 >= 0; i2--) {
                // Only primitives qualify; wrapper types and non-primitive .NET value types are
                // dropped.
                if (embeddableTypes[i2].isPrimitive()) {
                    EMBEDDED_ARRAY_TYPES.add(embeddableTypes[i2]);
                }
            }
            classes = new OpenAccess.Reflect.Class[] { 
					ClassHelper.get().FromClass(java.lang.Boolean.TYPE), 
					ClassHelper.get().FromClass(java.lang.Byte.TYPE), 
					ClassHelper.get().FromClass(java.lang.Short.TYPE), 
					ClassHelper.get().FromClass(java.lang.Integer.TYPE), 
					ClassHelper.get().FromClass(java.lang.Long.TYPE), 
					ClassHelper.get().FromClass(java.lang.Character.TYPE), 
					ClassHelper.get().FromClass(java.lang.Float.TYPE), 
					ClassHelper.get().FromClass(java.lang.Double.TYPE), 

					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Boolean))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Byte))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Short))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Integer))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Long))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Character))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Float))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Double))), 

					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(sbyte[]))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(char[]))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Byte[]))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.lang.Character[]))), 

					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(string))), 

					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.math.BigDecimal))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.math.BigInteger))), 

					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Date))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Calendar))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(OpenAccess.RT.sql.Date))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(OpenAccess.RT.sql.Time))), 
					ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(OpenAccess.RT.sql.Timestamp)))
				};
            // BASIC_TYPES is static, so every instance adds to the same set, and repeats are
            // ignored. Unlike the sets above, it lists byte and char arrays, Calendar and the SQL
            // date and time types, but no collections and no .NET types.
            for (int i = 0; i < classes.Length; i++) {
                BASIC_TYPES.add(classes[i]);
            }

            // 600 bytes is only the starting size; the buffer grows for longer names.
            stream = new DigesterStream(600);
            hashOut = new java.io.DataOutputStream(stream);
        }

    
 


		/**
		 * Clear the cache of static information. This is called by the vendor before it
		 * processes the metadata files.
		 */
		public virtual void clear() {
			// Only per-run registrations and handed-out ids are reset; the sets the constructor
			// fills stay as they are. After clearing, names passed in the same order get the same
			// ids again.
			classIdSet.clear();
			storeTypes.clear();
			externalizedTypes.clear();
		}

		/**
		 * Determines whether the given type is a type automatically wrapped
		 * the enhancer with a mutable collection wrapper.
		 * @param type Type to check cannot be a primitive.
		 * @return True if type is or subclasses a type that the enhancer wraps with a mutable wrapper, or
		 * the type is from the System.Collections.Generic namespace.
		 */
		public virtual bool isMutableType(OpenAccess.Reflect.Class type) {
			// The namespace test matches every type under System.Collections.Generic by name, not
			// only collections. The ordinal comparison keeps it independent of culture.
			return MUTABLE_TYPES.contains(type) || type.getName().StartsWith("System.Collections.Generic.", StringComparison.Ordinal);
		}

		/**
		 * Check if the flags from the getFlags() method of the BCEL Field class indicate
		 * that a field could be persistent. The JDO model says these fields must be ignored:
		 * <ul>
		 * <li>static</li>
		 * <li>final</li>
		 * </ul>
		 */
		public virtual bool isPersistentModifiers(int modifiers) {
			// Only static and final exclude a field here. A transient field passes, but it fails
			// isDefaultPersistentModifiers.
			return (modifiers & PM_NONE_FIELD_MODS) == 0;
		}

		/**
		 * Check if the flags from the getFlags() method of the BCEL Field class indicate
		 * that a field could be persistent by default.
		 * The JDO model says these fields must be ignored:
		 * <ul>
		 * <li>static</li>
		 * <li>final</li>
		 * <li>transient</li>
		 * </ul>
		 */
		public virtual bool isDefaultPersistentModifiers(int modifiers) {
			return isPersistentModifiers(modifiers) && !java.lang.reflect.Modifier.isTransient(modifiers);
		}

		/**
		 * Check if a type is an allowable persistentType. Basically this must be
		 * a directly supported type or something that subclasses Persistent. Arrays
		 * of these types are also allowable.
		 */
		public virtual bool isPersistentType(OpenAccess.Reflect.Class type, Map classMap) {
			// This is wider than isDefaultPersistentType: object, every interface and every array
			// pass whatever their element type.
			return isDefaultPersistentType(type, classMap) || type == ClassHelper.get ().FromClass(java.lang.Class.FromType(typeof(object))) || type.isInterface() || type.getComponentType() != null;
		}

		/**
		 * Check if a type that is annonated with the @Persistent(externalizer=...) attribute
		 * by the user at development time is a persistent type. When the type of a field is annotated
		 * with @Persistent(externalizer=...), it cannot be persisted as a persistent type.
		 *
		 * @param type The type to evaluate - either field type or generic collection type
		 */
		public virtual bool isPersistableOnlyUsingExternalization(OpenAccess.Reflect.Class type, Map classMap) {
            bool retval = true;

			// The type's own externalizer registration must not count here, so it is removed for
			// the check and put back afterwards. A type that was never registered is left
			// untouched. The result is true when, apart from externalization, the type would not
			// be persistent.
			bool attributed = externalizedTypes.contains(type);

			if(attributed)
				externalizedTypes.remove(type);

			retval = !this.isPersistentType(type, classMap);
			if(attributed)
				externalizedTypes.add(type);


			return retval;
		}

		/**
		 * Determine if a type is persistent allowing for unspecified collections.
		 */
		public virtual bool isDefaultPersistentType(OpenAccess.Reflect.Class type, Map classMap) {
			// A closed generic listed as such (the nullables) is persistent as it is; other
			// lookups use the generic type definition, so a constructed generic type matches
			// entries stored for its definition.
			if (PM_PERSISTENT_TYPES.contains(type) || isTypeRegistered(type)) return true;
			type = ClassHelper.get().GetGenericTypeDefinition(type);
            if (PM_PERSISTENT_TYPES.contains(type) ||
                classMap.containsKey(type) ||
                isTypeRegistered(type) || externalizedTypes.contains(type)) return true;
			// The .NET collections and dictionaries the runtime tracks (those with an SCO
			// factory: IList, ArrayList, IDictionary, IList<T> ...) are persistent too.
			if (com.valvirel.core.jdo.sco.ValvirelSCOFactoryRegistry.getDefaultMapping(type) != null) return true;

			// Only one array level is unwrapped, and externalizedTypes is not consulted for the
			// element. For a two-dimensional array, the element checked is the inner array type.
			type = type.getComponentType();
			return type != null && (
                PM_PERSISTENT_TYPES.contains(type) ||
                classMap.containsKey(type) ||
                isTypeRegistered(type));
		}

		/**
		 * Is the BCEL field a valid persistent field? This checks the
		 * modifiers and the field type.
		 */
		public virtual bool isPersistentField(OpenAccess.Reflect.Class type, int modifiers, Map classMap) {
			return isPersistentModifiers(modifiers) && isPersistentType(type, classMap);
		}


		/**
		 * returnstrue if supplied field name has been added by the enhancer, otherwise false
		 */
		public virtual bool isEnhancerAddedField(string fieldName) {
			// Both prefixes are case-sensitive ordinal matches, so any user field beginning with
			// "jdo" is also excluded, while "Jdo..." is not.
			return fieldName.StartsWith("OpenAccessEnhanced", StringComparison.Ordinal) || fieldName.StartsWith("jdo", StringComparison.Ordinal);
		}

		/**
		 * Is the BCEL field a valid persistent field by default? This checks the
		 * modifiers and the field type.
		 */
		public virtual bool isDefaultPersistentField(ClassMetaData.FieldInfo f, Map classMap) {
            return !isEnhancerAddedField(f.getName()) &&
                isDefaultPersistentModifiers(f.getModifiers()) &&
                isDefaultPersistentType(f.getType(), classMap);
		}

		/**
		 * Is the BCEL field a valid persistent field by default? This checks the
		 * modifiers and the field type.
		 */
		public virtual bool isDefaultPersistentField(OpenAccess.Reflect.Field f, Map classMap) {
			return !isEnhancerAddedField(f.getName()) && isDefaultPersistentModifiers(f.getModifiers()) && isDefaultPersistentType(f.getType(), classMap);
		}

		public virtual bool isPersistableField(OpenAccess.Reflect.Field f, Map classMap) {
			// Only the name and modifiers are checked. The field's type is not examined, and
			// transient fields pass.
			return !isEnhancerAddedField(f.getName()) && isPersistentModifiers(f.getModifiers());
		}

		/**
		 * Check if a type should be in the default fetch group.
		 */
		public virtual bool isDefaultFetchGroupType(OpenAccess.Reflect.Class type) {
			// Registered store types and externalized types load with the default fetch group, as
			// the built-in DFG_TYPES do.
			return DFG_TYPES.contains(type) || isTypeRegistered(type)|| externalizedTypes.contains(type);
		}

		/**
		 * Determine if a type should always be stored embedded.
		 */
		public virtual bool isEmbeddedType(OpenAccess.Reflect.Class type) {
            // Default fetch group types and externalized types are embedded. Other arrays qualify
            // only when their element type is primitive.
            if (DFG_TYPES.contains(type) || externalizedTypes.contains(type)) return true;
            type = type.getComponentType();
			return type != null && EMBEDDED_ARRAY_TYPES.contains(type);
		}

		public virtual bool isEmbeddedType(FieldMetaData fmd, ModelMetaData jmd) {
			ClassMetaData type = jmd.getClassMetaData(fmd.type);

            // requiresEmbedding answers false for null, so a type with no class metadata falls
            // through to the type-based test.
            return requiresEmbedding(type, jmd) || isEmbeddedType(fmd.type);
		}

		public virtual bool requiresEmbedding(ClassMetaData cmd, ModelMetaData jmd) {
            if (cmd != null && cmd.embeddedOnly) return true;
            return false;
		}

		/**
		 * Determines the field category for the java field.
		 * See FieldType for valid categories.
		 * @throws BindingException if the type is a bad code.
		 */
		public virtual int getFieldCategory(int persistenceModifier, OpenAccess.Reflect.Class type, Map classMap) {
			switch (persistenceModifier) {
				case 1:
					OpenAccess.Reflect.Class collectionInterface = ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Collection)));
					OpenAccess.Reflect.Class mapInterface = ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(java.util.Map)));

					// Order matters here. A registered externalized type gets 12 even if it is an
					// array, a mapped class or a collection. An array gets 8 before its own class
					// is looked up.
					if (externalizedTypes.contains(type)) return 12;
					else if (type.getComponentType() != null) return 8;
					else if (classMap.containsKey(type)) return type.isInterface() ? 6 : 5;
					else if (collectionInterface.isAssignableFrom(type)) return 7;
                    // The .NET collection tests know the generic interfaces by their definitions
                    // (IList`1 ...), so a constructed IList<T> is tested as its definition.
                    else if (ClassHelper.get().GetGenericTypeDefinition(type).IsDotNetDictionary()) return 9;
                    else if (ClassHelper.get().GetGenericTypeDefinition(type).IsDotNetCollection()) return 7;
					else if (mapInterface.isAssignableFrom(type)) return 9;
					else if (type.isInterface() || type == ClassHelper.get().FromClass(java.lang.Class.FromType(typeof(object)))) return 6;
					else if (!mapInterface.isAssignableFrom(type) && !collectionInterface.isAssignableFrom(type) && !isPersistentType(type, classMap)) return 12;
					else return 4;

				case 2:
					return 10;

				case 3:
					return 11;

				default:
					// Only codes 1 to 3 are accepted; any other code is an internal error.
					throw BindingSupportImpl.getInstance().@internal("Bad persistence-modifier code: " + persistenceModifier);
			}
		}

		/**
		 * Generate a new class id from the type name.
		 * @see #generateClassId(String)
		 */
		public virtual int generateClassId(string qname) {
            MetaDataUtils parent = this;
			int id = parent.computeClassId(qname);
			java.lang.Integer oid = new java.lang.Integer(id);
			// On a collision the id is probed upward one step at a time, and the mask wraps
			// 0x7fffffff round to 0. Which name keeps its hashed id therefore depends on call
			// order: the first caller wins and later ones move up.
			while (classIdSet.contains(oid)) {
				id = id + 1 & 0x7fffffff;
				oid = new java.lang.Integer(id);
			}
			// Ids stay reserved until clear(), so uniqueness holds per instance and only between
			// clears.
			classIdSet.add(oid);
			return id;
		}

		private int computeClassId(string className) {
			int id = 0;
			byte[] didv;
			int len, i;

			try {
				// writeUTF puts a two-byte length before the encoded name, so the length is hashed
				// too. A name whose encoding exceeds 65535 bytes makes it throw, which yields -1.
				hashOut.writeUTF(className);
				hashOut.flush();
				// digest hashes only what was written since the previous digest and then rewinds
				// the buffer, so each name is hashed on its own. All calls share this one buffer
				// and must not overlap.
				didv = stream.digest();
				len = didv.Length;
				// SHA-1 yields 20 bytes; only the first 8 feed the id.
				if (len > 8) {
					len = 8;
				}
				for (i = 0; i < len; i++) {
					// Each of the first 8 digest bytes is shifted 4 bits further than the one
					// before, so neighbouring bytes overlap and are added rather than packed.
					// Shifts reach 28, so high bits spill off and the sum may wrap. Example: bytes
					// 0x12 then 0x34 give 0x12 + 0x340 = 0x352 before the rest are added.
					id += (didv[i] & 0xff) << (i*4);
				}
				// Clearing the sign bit keeps every successfully hashed id in 0..0x7fffffff.
				id &= 0x7fffffff;
			} catch (java.io.IOException) {
				// generateClassId hands out -1 like any other id; if -1 is already taken, probing
				// moves on to 0.
				id = -1;
			}
			return id;
		}

		/**
		 * Register a persistence type.
		 * @see #isTypeRegistered(OpenAccess.Reflect.Class)
		 */
		public virtual void registerStoreType(OpenAccess.Reflect.Class type) {
			storeTypes.add(type);
		}

		/**
		 * Returns true if the passed type has been registered.
		 */
		public virtual bool isTypeRegistered(OpenAccess.Reflect.Class type) {
			return storeTypes.contains(type);
		}

		#region List<Type> ,Map<Type,Type> or primitive[]
		/**
		 * Determine the generic element type for a collection field. This method
		 * is only used for java semantics.
		 */
		public static OpenAccess.Reflect.Class getGenericElementType(OpenAccess.Reflect.Field field) {
		    return getType(field, 0);
		}

		/**
		 * The generic type argument at index of the field's type, or null if the type is not
		 * generic or has fewer arguments.
		 */
		private static OpenAccess.Reflect.Class getType(OpenAccess.Reflect.Field field, int index) {
			Type t = field.getType().ToType();
			if (!t.IsGenericType) return null;
			Type[] args = t.GetGenericArguments();
			return index < args.Length ? ClassHelper.get().FromClass(java.lang.Class.FromType(args[index])) : null;
		}

		/**
		 * Determine the generic key type for a map field.
		 */
		public static OpenAccess.Reflect.Class getGenericKeyType(OpenAccess.Reflect.Field field) {
		    // Key and element types both read type argument 0; the value type reads argument 1,
		    // matching Map<K,V>.
		    return getType(field,0);
		}

		/**
		 * Determine the generic value type for a map field.
		 */
		public static OpenAccess.Reflect.Class getGenericValueType(OpenAccess.Reflect.Field field) {
            return getType(field, 1);
		}
		#endregion

		/**
		 * Register a externalized type.
		 * @see #isTypeRegistered(OpenAccess.Reflect.Class)
		 */
		public virtual void registerExternalizedType(OpenAccess.Reflect.Class t) {
			// Registration also makes the type default-persistent, default-fetch and embedded, and
			// getFieldCategory checks it before every other test. clear() forgets it.
			externalizedTypes.add(t);
		}

		/**
		 * returns true if this is a recognised basic type.
		 */
		public virtual bool isBasicType(OpenAccess.Reflect.Class t) {
			return BASIC_TYPES.contains(t);
		}

		private static OpenAccess.Reflect.Class[] appendTypes(OpenAccess.Reflect.Class[] classes, System.Type[] types) {
			// If types is null or empty, the passed array itself is returned, and it may be null.
			// Otherwise the result holds classes first, then the resolved types in order.
			if (types == null || types.Length == 0) return classes;
			int classesLength = classes == null ? 0 : classes.Length;
            int newLength = classesLength + types.Length;
		    OpenAccess.Reflect.Class[] result = new OpenAccess.Reflect.Class[newLength];
			if (classes != null)
                for (int i = 0; i < classes.Length; i++)
                    result[i] = classes[i];

            ClassHelper ch = ClassHelper.get();
			for (int i = classesLength; i < result.Length; i++) {
				try {
					result[i] = ch.classForName(types[i - classesLength].FullName, false, null);
				} catch (java.lang.ClassNotFoundException e) {
					throw new java.lang.RuntimeException("Unexpected classNotFound occurred: " + e.Message);
				}
			}
			return result;
		}

		#region Helper Class
        /// <summary>
        /// In-memory sink for the class-name hash. Bytes pile up in a growable buffer until
        /// digest() hashes them with SHA-1 and empties it.
        /// </summary>
        sealed class DigesterStream : java.io.OutputStream {

            byte[] tmp;
            int pos;
            int size;
            SHA1 sha1;

            internal DigesterStream(int size)
                : base() {
                this.tmp = new byte[size];
                this.sha1 = SHA1.Create();
                this.size = size;
            }

            /// <summary>
            /// Nothing leaves memory before digest(), so close and flush have nothing to do.
            /// </summary>
            public override void close() {}

            public override void flush() {}

            /// <summary>
            /// This assumes roomFor has already made space for l bytes; each signed byte keeps its
            /// bit pattern.
            /// </summary>
            private void copy(sbyte[] x, int o, int l) {
                for (int i = 0; i < l; i++)
                    this.tmp[this.pos++] = (byte)x[i + o];
            }

            private int roomFor(int l) {
                if (this.pos + l > this.size) {
                    // The buffer grows by the request plus 300 spare bytes, which always leaves
                    // room because pos never exceeds size. Example: size 600, pos 590 and l 20
                    // give size 920.
                    this.size += l + 300;
                    byte[] grown = new byte[this.size];
                    System.Array.Copy(this.tmp, 0, grown, 0, this.pos);
                    this.tmp = grown;
                }
                return l;
            }

            public override void write(sbyte[] x) {
                this.copy(x, 0, this.roomFor(x.Length));
            }
            public override void write(sbyte[] x, int o, int l) {
                this.copy(x, o, this.roomFor(l));
            }

            public override void write(int x) {
                this.roomFor(1);
                // Only the low 8 bits of x are kept, as OutputStream.write(int) requires.
                this.tmp[this.pos++] = (byte)x;
            }

            public byte[] digest() {
                byte[] r = this.sha1.ComputeHash(this.tmp, 0, this.pos);
                // Rewinding without zeroing is enough, because bytes past pos are never hashed.
                this.pos = 0;
                return r;
            }
        } 
		#endregion	

	}

}
