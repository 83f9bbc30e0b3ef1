/*
 * Implements the backend SPI entry points. It creates a Database bound to a new DatabaseAdapter,
 * hands out the schema adapter, the config builder and the binding support singleton, converts
 * values to object ids, creates OQL parsers and reads the license.
 */
using System;
using OpenAccess.Config;

namespace OpenAccess.RT
{
	public class BackendImpl : SPI.IBackend
	{
        public Database GetDatabase(string url, string connectionId, ConfigManager configManager) {
            // Adapter and database point at each other; the database needs the adapter to be
            // built, so the back reference is set afterwards through SetDatabase.
            DatabaseAdapter adapter = new DatabaseAdapter(url, connectionId, configManager);
            Database db=new Database(adapter);
            adapter.SetDatabase(db);
            return db;
        }


        public OpenAccess.SPI.ISchemaAdapter GetSchemaAdapter() {
            return new GenieSchemaAdapter();
        }

        public OpenAccess.SPI.IConfigBuilder GetConfigBuilder()
        {
            return new OpenAccess.RT.Metadata.ConfigBuilder();
        }

        public com.valvirel.spi.BindingSupportIfc BindingSupport
        {
            get
            {
                return BindingSupportImpl.Instance;
            }
        }

        /// <summary>
        /// A plain cast, so a value that is not an IObjectId throws InvalidCastException here,
        /// whereas Cast2IObjectId reports it through BindingSupport.
        /// </summary>
        public IObjectId MakeObjectId(object oid)
        {
            return (IObjectId)oid;
        }

        public void OnExit()
        {
        }

        public com.valvirel.spi.ClassMetaData GetOfflineClassMetaData(OpenAccess.SPI.dataobjects.PersistenceCapable pc)
        {
            throw BindingSupport.notImplemented("GetOfflineClassMetaData");
        }

        /// <summary>
        /// The id of the object of type t whose id has the string form oidString, as the class's
        /// own id builder reads it; null when t is not a registered persistent class.
        /// </summary>
        public IObjectId ObjectId(Type t, string oidString)
        {
            return Cast2IObjectId(PersistentClassesRegistry.getInstance().newObjectIdInstance(ClassHelper.FromType(t), oidString));
        }

        public IObjectId Cast2IObjectId(object o)
        {
            // Null passes through as null; any value that is not an id raises the binding layer's
            // illegal-argument exception.
            if (o == null) return null;
            if (o is IObjectId) return (IObjectId)o;
            throw BindingSupport.illegalArgument("not an object id");
        }

        public object CreateParser(object o)
        {
            return new OQLQueryParser(o);
        }
        public bool IsExtent(object o) {
            return false;
        }
        public string VerifyLicense() {
            // Resetting first makes each call read the license anew instead of reusing an earlier
            // manager.
            com.valvirel.core.jdo.license.LicenseManager.reset();
            com.valvirel.core.jdo.license.LicenseManager manager = com.valvirel.core.jdo.license.LicenseManager.get();
            return manager.getLicense();
        }

    }
}
