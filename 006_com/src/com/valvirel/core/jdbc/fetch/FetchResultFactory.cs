using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.fetch
{
	using Connection = OpenAccess.RT.sql.Connection;

	/// <summary> It is part of the implementation
	/// of FetchSpec and should not be used directly outside this package.
	/// </summary>
	public abstract class FetchResultFactory
	{
		/// <summary>
		/// Each call builds a new FetchResult on the given connection. This base class holds no
		/// state of its own, so any per-execution state lives in subclasses.
		/// </summary>
		public abstract FetchResult createFetchResult(Connection con);
		/// <exception cref="CloneNotSupportedException"></exception>
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227076)]
		public virtual object MemberwiseClone() {
			ObjectImpl.clone(this);
			object o = base.MemberwiseClone();
			return o;
		}
		[JavaFlags(4227073)]
		public override String ToString() {
			String s = ObjectImpl.jloToString(this);
			return s;
		}
	}
}
