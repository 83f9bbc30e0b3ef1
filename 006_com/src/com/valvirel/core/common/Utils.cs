using System;
using com.valvirel.core.jdo;
using com.valvirel.core.metadata;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Helpers shared by the runtime.
	/// </summary>
	public sealed class Utils
	{
		public static readonly Object[] EMPTY_OBJECT_ARRAY = new Object[0];

		private Utils()
		{
		}

		/// <summary>"ClassName@hash" for an instance (its ToString may read fields).</summary>
		public static String toString(Object o)
		{
			if (o == null)
				return "null";
			return o.GetType().FullName + "@" + java.lang.System.identityHashCode(o).ToString("x");
		}

		/// <summary>The connection URL with the value of a password setting replaced by *.</summary>
		public static String removePassword(String url)
		{
			if (url == null)
				return null;
			String[] parts = url.Split(';');
			for (int i = 0; i < parts.Length; i++)
			{
				int eq = parts[i].IndexOf('=');
				if (eq <= 0)
					continue;
				String key = parts[i].Substring(0, eq).Trim().ToLowerInvariant();
				if (key == "password" || key == "pwd")
					parts[i] = parts[i].Substring(0, eq + 1) + "*";
			}
			return String.Join(";", parts);
		}

		/// <summary>True for a URL the runtime reads the database name from
		/// ("jdbc:&lt;db&gt;:...").</summary>
		public static bool isValvirelURL(String url)
		{
			return url != null && url.StartsWith("jdbc:", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The values oids[0..count) resolved for a collection or map field: with isPC the OIDs
		/// become instances through pm, else the values are copied.
		/// </summary>
		public static Object[] getObjectsById(Object[] oids, int count, ValvirelPMInternal pm, FieldMetaData fmd, bool isPC)
		{
			Object[] r = new Object[count];
			if (oids == null || count == 0)
				return r;
			if (!isPC)
			{
				Array.Copy(oids, r, count);
				return r;
			}
			pm.getObjectsById(oids, count, r, fmd.stateFieldNo, fmd.classMetaData.index);
			return r;
		}

		/// <summary>As above; the instances resolved are held by the cache with the given
		/// reference type (PMCacheRefType).</summary>
		public static Object[] getObjectsById(Object[] oids, int count, ValvirelPMInternal pm, FieldMetaData fmd, bool isPC, int refType)
		{
			Object[] r = getObjectsById(oids, count, pm, fmd, isPC);
			if (isPC)
				pm.setPmCacheRefType(r, refType);
			return r;
		}
	}
}
