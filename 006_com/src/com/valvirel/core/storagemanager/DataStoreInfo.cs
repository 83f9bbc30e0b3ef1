using System;

namespace com.valvirel.core.storagemanager
{
	/// <summary>
	/// What kind of store a factory serves: its name, type (e.g. "jdbc") and dialect (e.g.
	/// "mysql").
	/// </summary>
	[Serializable]
	public class DataStoreInfo
	{
		private readonly String name;
		private readonly String dataStoreType;
		private readonly String dialect;

		public DataStoreInfo(String name, String dataStoreType, String dialect)
		{
			this.name = name;
			this.dataStoreType = dataStoreType;
			this.dialect = dialect;
		}

		public virtual String getName()
		{
			return name;
		}

		public virtual String getDataStoreType()
		{
			return dataStoreType;
		}

		public virtual String getDialect()
		{
			return dialect;
		}
	}
}
