namespace com.valvirel.core.jdo.tools.workbench.model {

using System;
using com.ms.vjsharp.cor;

public partial class MdProject {

    /// <summary>
    /// The basic types a collection element may have, offered before the classes of the project.
    /// </summary>
    static MdProject() {
        ELEMENT_TYPE_NAMES = java.util.Arrays.asList(new System.String[] {
            "System.String", "System.DateTime", "System.Decimal", "System.Single", "System.Double",
            "System.Boolean", "System.Char", "System.Byte", "System.SByte", "System.Int16",
            "System.UInt16", "System.Int32", "System.UInt32", "System.Int64", "System.UInt64",
            "System.Guid"
        });
    }

    /// <summary>
    /// Compiles the metadata of the jdo files with the project's settings, as the engine does
    /// when it starts, and hands the compiled classes to the MdClass instances. Nothing is done
    /// when the compiled metadata is up to date, unless force is set. A compile error is kept
    /// (see getCompileMetaDataErrors) and, unless quiet is set, thrown.
    /// </summary>
    [JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual void compileMetaData(bool quiet, bool force) {
        if (modelMetaData != null && metaDataUpToDate && !force) {
            return;
        }
        clearMetaData();
        metaDataCompileBusy = true;
        try {
            java.util.Properties props = toProperties();
            props.put(com.valvirel.core.common.config.ConfigParser.ROOTS, parseJdoFiles());
            com.valvirel.core.common.config.ConfigInfo config =
                new com.valvirel.core.common.config.ConfigParser().parse(props);
            com.valvirel.core.storagemanager.StorageManagerFactoryBuilder builder =
                new com.valvirel.core.storagemanager.StorageManagerFactoryBuilder();
            builder.setConfig(config);
            builder.setLoader(getProjectClassLoader());
            builder.setKeepHyperdriveBytecode(false);
            builder.setIgnoreConFactoryProperties(true);
            smf = (com.valvirel.core.storagemanager.StorageManagerFactory)builder.createStorageManagerFactory();
            modelMetaData = smf.getModelMetaData();
        }
        catch (java.lang.Exception x) {
            metaDataError = x;
            if (logger != null) {
                logger.error(x);
            }
            if (!quiet) {
                throw;
            }
        }
        finally {
            metaDataCompileBusy = false;
        }
        new MdProject.MetaDataCompiledTask(this).run();
    }

    /// <summary>
    /// Adds a class or interface (by qualified name) to the first jdo file; false when the
    /// project already has it.
    /// </summary>
    [JavaThrownExceptions("1;java/lang/Exception;")]
    public virtual bool addClassOrInterface(String name) {
        if (findClassOrInterface(name) != null) {
            return false;
        }
        OpenAccess.Sdk.CodeModelWrapper.Class cls = loadClass(name);
        MdJdoFile jdoFile = (MdJdoFile)jdoFileList.get(0);
        jdoFile.addClassOrInterface(name, cls != null && cls.isInterface());
        syncAllClassesAndInterfaces();
        return true;
    }
}
}
