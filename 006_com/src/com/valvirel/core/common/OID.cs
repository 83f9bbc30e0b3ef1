using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.metadata;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Internal identity of a persistent instance. A new object carries a temporary OID
	/// (NewObjectOID) until the store gives it a real one; getRealOID then returns that one.
	/// </summary>
	[JavaInterface]
	public interface OID
	{
		/// <summary>True while this is the temporary identity of an object not yet stored.</summary>
		bool isNew();

		/// <summary>The stored identity: this OID itself, or for a new object its real OID once
		/// assigned (null before that).</summary>
		OID getRealOID();

		/// <summary>The real OID if there is one, else this OID.</summary>
		OID getAvailableOID();

		/// <summary>True once the exact class of the instance is known.</summary>
		bool isResolved();

		/// <summary>Takes the exact class from the state.</summary>
		void resolve(State state);

		/// <summary>The class of the instance; an unresolved OID throws.</summary>
		ClassMetaData getClassMetaData();

		/// <summary>The best class known so far (the exact one or the least derived one).</summary>
		ClassMetaData getAvailableClassMetaData();

		long getLongPrimaryKey();

		void setLongPrimaryKey(long pk);

		/// <summary>The primary key part as text.</summary>
		String toPkString();

		/// <summary>Short form for messages, e.g. "Order-1234".</summary>
		String toSString();

		String toStringImp();
	}
}
