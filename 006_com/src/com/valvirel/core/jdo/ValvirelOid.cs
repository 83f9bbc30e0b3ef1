using System;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The identity of an instance of a class with datastore identity as user code sees it
	/// (ObjectScope.GetObjectId): the class id of its class and its primary key. Its string form
	/// "classId-pk" can be turned back into the identity with the string constructor.
	/// </summary>
	[Serializable]
	public sealed class ValvirelOid : OpenAccess.IObjectId, java.io.Serializable
	{
		private readonly int classId;
		private readonly long pk;

		public ValvirelOid(int classId, long pk)
		{
			this.classId = classId;
			this.pk = pk;
		}

		/// <summary>Parses the form written by ToString, e.g. "1234-5".</summary>
		public ValvirelOid(String s)
		{
			int i = s == null ? -1 : s.LastIndexOf('-');
			if (i <= 0)
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidObjectId("Invalid object id: '" + s + "'", null);
			try
			{
				classId = int.Parse(s.Substring(0, i), System.Globalization.CultureInfo.InvariantCulture);
				pk = long.Parse(s.Substring(i + 1), System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidObjectId("Invalid object id: '" + s + "'", null);
			}
		}

		public int getClassId()
		{
			return classId;
		}

		public long getPk()
		{
			return pk;
		}

		public override String ToString()
		{
			return classId.ToString(System.Globalization.CultureInfo.InvariantCulture) + "-" + pk.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public override bool Equals(Object o)
		{
			ValvirelOid other = o as ValvirelOid;
			return other != null && other.classId == classId && other.pk == pk;
		}

		public override int GetHashCode()
		{
			return classId * 31 + pk.GetHashCode();
		}
	}
}
