using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The view of a field's meta data that second class objects (SCO collections and maps)
	/// need.
	/// </summary>
	[JavaInterface]
	public interface ValvirelFieldMetaData
	{
		String getName();

		String getQName();

		int getManagedFieldNo();

		bool isOrdered();

		bool isManaged();

		bool isMaster();

		bool isManyToMany();

		int getInverseFieldNo();

		ValvirelFieldMetaData getInverseFieldMetaData();

		bool isElementTypePC();

		bool isKeyTypePC();

		OpenAccess.Reflect.Class getElementType();

		OpenAccess.Reflect.Class getKeyType();

		java.util.Comparator getComparator();
	}
}
