namespace com.valvirel.core.jdo.tools.ant {
    using System;

    /// <summary>
    /// Base of the schema tasks. The task is given the configuration properties and the
    /// metadata (JdoRoot) of the persistent classes; execute builds the storage manager factory
    /// from them the way a PersistenceManagerFactory does, so the tasks can use its metadata,
    /// SqlDriver and connections. Messages go to the MessageOutput set with replaceOutput, or to
    /// the console.
    /// </summary>
    public abstract class JdoTaskBase
    {
        public java.util.Properties configProperties;
        public com.valvirel.core.logging.LogEventStore pes;
        public com.valvirel.core.storagemanager.StorageManagerFactory smf;
        /// <summary>
        /// The factory at the end of the chain of inner factories, the one that talks to the
        /// datastore.
        /// </summary>
        public com.valvirel.core.storagemanager.StorageManagerFactory innermostSmf;
        public java.lang.ClassLoader loader = java.lang.Class.FromType(typeof(JdoTaskBase)).getClassLoader();
        private java.util.ArrayList jdoRoots = new java.util.ArrayList();
        private MessageOutput output;

        public virtual void replaceOutput(MessageOutput output)
        {
            this.output = output;
        }

        public virtual void setConfigProperties(java.util.Properties props)
        {
            this.configProperties = props;
        }

        public virtual void addJdoRoot(com.valvirel.core.metadata.parser.JdoRoot root)
        {
            jdoRoots.add(root);
        }

        /// <summary>
        /// Forget the added metadata and close the storage manager factory built from it, with
        /// its connections, so the task can run again with other metadata.
        /// </summary>
        public virtual void clearJdoRoot()
        {
            jdoRoots.clear();
            releaseFactory();
        }

        private void releaseFactory()
        {
            if (this.smf != null) {
                com.valvirel.core.storagemanager.StorageManagerFactory f = this.smf;
                this.smf = null;
                this.innermostSmf = null;
                f.destroy();
            }
        }

        public virtual com.valvirel.core.common.config.ConfigParser getConfigParser()
        {
            return new com.valvirel.core.common.config.ConfigParser();
        }

        /// <summary>
        /// Does the task need the connection pool of the factory? A task that connects on its
        /// own returns false.
        /// </summary>
        public virtual Boolean isCreateConnectionPool()
        {
            return true;
        }

        /// <summary>
        /// Build the storage manager factory from the configuration properties and the added
        /// metadata.
        /// </summary>
        public virtual void execute()
        {
            if (this.configProperties == null) {
                throwBuildException("No configuration properties set", null);
            }
            releaseFactory();
            java.util.Properties props = new java.util.Properties();
            props.putAll(this.configProperties);
            com.valvirel.core.metadata.parser.JdoRoot[] roots = new com.valvirel.core.metadata.parser.JdoRoot[jdoRoots.size()];
            jdoRoots.toArray(roots);
            props.put("roots", roots);
            com.valvirel.core.common.config.ConfigInfo config = getConfigParser().parse(props);

            this.pes = new com.valvirel.core.logging.LogEventStore();
            com.valvirel.core.util.BeanUtils.setProperties(this.pes, config.perfProps);

            com.valvirel.core.storagemanager.StorageManagerFactoryBuilder builder = new com.valvirel.core.storagemanager.StorageManagerFactoryBuilder();
            builder.setLogEventStore(this.pes);
            builder.setConfig(config);
            builder.setLoader(this.loader);
            builder.setKeepHyperdriveBytecode(false);
            this.smf = (com.valvirel.core.storagemanager.StorageManagerFactory)builder.createStorageManagerFactory();
            this.innermostSmf = this.smf;
            for (com.valvirel.core.storagemanager.StorageManagerFactory s = this.smf.getInnerStorageManagerFactory(); s != null; s = s.getInnerStorageManagerFactory()) {
                this.innermostSmf = s;
            }
            if (isCreateConnectionPool() && this.innermostSmf is com.valvirel.core.jdbc.JdbcStorageManagerFactory) {
                ((com.valvirel.core.jdbc.JdbcStorageManagerFactory)this.innermostSmf).createPool(this.loader);
            }
        }

        public virtual void log(String msg)
        {
            if (output != null) {
                output.log(msg);
            } else {
                Console.Out.WriteLine(msg);
            }
        }

        public virtual void logInfo(String msg)
        {
            if (output != null) {
                output.logInfo(msg);
            } else {
                Console.Out.WriteLine(msg);
            }
        }

        public virtual void logWarning(String msg)
        {
            if (output != null) {
                output.logWarning(msg);
            } else {
                Console.Out.WriteLine("Warning: " + msg);
            }
        }

        public virtual void logError(String msg)
        {
            if (output != null) {
                output.logError(msg);
            } else {
                Console.Error.WriteLine("Error: " + msg);
            }
        }

        /// <summary>
        /// Report msg as an error and stop the task with an exception carrying msg and cause.
        /// </summary>
        public virtual void throwBuildException(String msg, java.lang.Throwable cause)
        {
            logError(msg);
            throw com.valvirel.core.common.BindingSupportImpl.getInstance().runtime(msg, cause);
        }
    }
}
