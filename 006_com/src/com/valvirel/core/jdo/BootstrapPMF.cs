using System;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The class named by javax.jdo.PersistenceManagerFactoryClass: it creates the factory the
	/// properties ask for. This runtime serves local factories (valvirel.remotePMs must not be
	/// true).
	/// </summary>
	public sealed class BootstrapPMF
	{
		private BootstrapPMF()
		{
		}

		public static OpenAccess.RT.PersistenceManagerFactory getPersistenceManagerFactory(java.util.Properties props)
		{
			if ("true".Equals(props.getProperty("valvirel.remotePMs")))
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().invalidOperation("Remote persistence managers are not available in this runtime (valvirel.remotePMs)");
			}
			return PersistenceManagerFactoryImp.getPersistenceManagerFactory(props);
		}
	}
}
