/*
 * Wraps a reflected Type that is not being generated here and answers the IType queries by
 * reflection over it. Only the two-argument constructor sets the persistence flag; the other
 * constructors leave it false. SuperType wraps the base type in a new ExternalType, and the
 * recursive persistent-field lookup walks up the class chain through those wrappers. Setter
 * methods and interface lists are not supported and throw.
 */
using System;
using System.Reflection;

namespace ZenreTra.Sdk.Enhancer {

	/// <summary>
	/// This class is a wrapper for external
	/// *persistent* types
	/// </summary>
	class ExternalType : IType
	{
		private Type myType;
		private Boolean isGenericTypeInstantiation = false;
		private bool persistent = false;
		private IType derivatedFromType = null;


		internal ExternalType(bool persistent, Type ofType)
		{
			myType = ofType;
			this.persistent = persistent;
		}

		internal ExternalType(Type ofType)
		{
			myType = ofType;
		}

		internal ExternalType(Type ofType, bool isGen)
		{
			myType = ofType;
			isGenericTypeInstantiation = isGen;
		}

		internal ExternalType(Type ofType, bool isGen, IType derivatedFromType)
		{
			myType = ofType;
			isGenericTypeInstantiation = isGen;
			this.derivatedFromType = derivatedFromType;
		}

		public System.Reflection.MethodInfo GetMethod(System.String name, Type[] parameterTypes)
		{
			return myType.GetMethod(name, (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy), null, parameterTypes, null);
		}

		public ConstructorInfo GetCtor(Type[] paramTypes)
		{
			return myType.GetConstructor(   
											(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public),
											null,
											paramTypes,
											null);
		}

		public FieldInfo GetField(System.String name)
		{
			FieldInfo fInfo = myType.GetField(name,
				(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy));

			return fInfo;
		}

		public System.Reflection.FieldInfo GetPersistentFieldRecursive(String name)
		{
			if (!this.IsPersistent) {
				return null; // not a persistent type
			}

			// Looks for an instance field of any visibility. If it is missing, the search moves to
			// the base wrapper. Lookup stops with null at the first ancestor not flagged
			// persistent, or at System.Object.
			FieldInfo pfield = myType.GetField(name, (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance));
			if (pfield != null) {
				return pfield;
			}

			if (SuperType != null)
				return SuperType.GetPersistentFieldRecursive(name);
			return null;
		}

		public System.String FullName
		{
			get
			{
				return Util.CanonicalFullName(myType);
			}
		}

		public Type SystemType
		{
			get
			{
				return myType;
			}
  		}

		public System.Boolean UseAppId 
		{
			get
			{
				// True only when the type carries a persistent attribute that names an application
				// identity type.
				return (AppIdType != null);
			}
		}
		
		public Type AppIdType 
		{
			get
			{
				OpenAccess.PersistentAttribute pa = Util.GetPersistentAttribute(myType);
				if (pa == null) 
				{
					return null;
				}
				return pa.ApplicationIdentity;
			}
		}

		public ConstructorInfo GetConstructor(MethodAttributes attributes, Type[] parameterTypes)
		{
			// The attributes argument is ignored. Only instance constructors matching the
			// parameter types are found.
			return GetCtor(parameterTypes);
		}

		public GeneratedMethod GetSetMethod(System.String fieldName)
		{
			throw new Exception("not supported for external types");
		}

		public bool IsPersistent
		{
			get
			{
				return persistent;
			}
		}

		public bool IsEmbedded
		{
			get
			{
				// Types with no base type, such as interfaces, are never embedded.
				if (myType.BaseType == null) {
					return false;
				}
				// Enums derive from System.Enum rather than System.ValueType, so they never count
				// as embedded.
				return myType.BaseType.FullName.Equals ("System.ValueType") && persistent;
			}
		}

		public IType SuperType
		{
			get
			{
				Type t = myType.BaseType;
				if (t != null && 
					!"System.Object".Equals(t.FullName)
					) {
					// For a TypeBuilderInstantiation, the base is wrapped as non-persistent
					// without asking Util.IsPersistentType.
					if (myType.GetType().FullName != "System.Reflection.Emit.TypeBuilderInstantiation") {
						return new ExternalType(Util.IsPersistentType(t), t);
					} 
						
					return new ExternalType(false, t);
				}

				return null;
			}
		}

		public Type[] GetInterfaces()
		{
			throw new Exception("not supported for external types");
		}

	} // ExternalType
}
