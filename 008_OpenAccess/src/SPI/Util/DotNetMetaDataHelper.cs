namespace OpenAccess.SPI.Util
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The .NET types the metadata knows beside the Java-style ones: the value types stored as
	/// simple fields, the generic collections, and the nullable types, which callers name by the
	/// start of their full name (e.g. "System.Nullable`1[[System.DateTime").
	/// </summary>
	[CLSCompliant(false)]
	public sealed class DotNetMetaDataHelper
	{
		private DotNetMetaDataHelper()
		{
		}

		/// <summary>
		/// The nullable forms of the value types.
		/// </summary>
		public static readonly Type[] DotNetNullableTypes = new Type[] {
			typeof(bool?), typeof(byte?), typeof(sbyte?), typeof(char?), typeof(short?), typeof(ushort?),
			typeof(int?), typeof(uint?), typeof(long?), typeof(ulong?), typeof(float?), typeof(double?),
			typeof(decimal?), typeof(DateTime?), typeof(Guid?)
		};

		/// <summary>
		/// .NET value types without a Java counterpart, and their nullable forms.
		/// </summary>
		public static readonly Type[] DotNetValueTypes = Append(new Type[] {
			typeof(DateTime), typeof(decimal), typeof(Guid),
			typeof(sbyte), typeof(ushort), typeof(uint), typeof(ulong)
		}, DotNetNullableTypes);

		/// <summary>
		/// The generic collection types a persistent field may have (their definitions).
		/// </summary>
		public static readonly Type[] DotNetCollectionTypes = new Type[] {
			typeof(ICollection<>), typeof(IList<>), typeof(List<>),
			typeof(IDictionary<,>), typeof(Dictionary<,>)
		};

		private static Type[] Append(Type[] a, Type[] b)
		{
			Type[] r = new Type[a.Length + b.Length];
			a.CopyTo(r, 0);
			b.CopyTo(r, a.Length);
			return r;
		}

		/// <summary>
		/// The nullable value type whose full name starts with the given name, or null.
		/// </summary>
		public static Type GetDotNetNullableType(string name)
		{
			if (name == null || !name.StartsWith("System.Nullable`1"))
				return null;
			foreach (Type t in DotNetNullableTypes)
			{
				if (t.FullName.StartsWith(name))
					return t;
			}
			return null;
		}

		/// <summary>
		/// The generic collection type definition of the given full name, or null.
		/// </summary>
		public static Type GetDotNetCollectionType(string name)
		{
			foreach (Type t in DotNetCollectionTypes)
			{
				if (t.FullName == name)
					return t;
			}
			return null;
		}

		/// <summary>
		/// A closed generic class becomes its generic type definition; any other class stays, and
		/// so does a nullable type, which is known by its closed form.
		/// </summary>
		public static OpenAccess.Reflect.Class GetGenericTypeDefinition(OpenAccess.Reflect.Class cls)
		{
			Type t = cls == null ? null : cls.ToType();
			if (t != null && t.IsGenericType && !t.IsGenericTypeDefinition && Nullable.GetUnderlyingType(t) == null)
				return OpenAccess.RT.ClassHelper.FromType(t.GetGenericTypeDefinition());
			return cls;
		}
	}
}
