using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using OpenAccess;
using OpenAccess.Config;
using OpenAccess.SPI;
using Xunit;
using ConfigurationException = OpenAccess.Exceptions.ConfigurationException;

namespace Tests.Api
{
    /// <summary>
    /// A connection id and an openaccess configuration resolve, through
    /// ConfigManager, ConfigFileReader, ConnectionParser, BackendConfigurationParser and
    /// ConnectionString, to the connection URL and the backend properties the runtime is opened
    /// with. The runtime itself (loaded by name after that) is not needed.
    /// </summary>
    public class ConfigChainTests
    {
        /// <summary>
        /// The chain: the connection names its backend configuration by id, and that configuration
        /// names the mapping by id. A mismatch of either id breaks the lookup.
        /// </summary>
        const string Config =
            "<openaccess>" +
            "<references><reference assemblyname='OpenAccess' /></references>" +
            "<connections>" +
            "<connection id='ShopConnection'>" +
            "<databasename>shop</databasename><servername>localhost</servername>" +
            "<user>app</user><password>secret</password>" +
            "<backendconfigurationname>mysqlConfiguration</backendconfigurationname>" +
            "</connection>" +
            "</connections>" +
            "<backendconfigurations>" +
            "<backendconfiguration id='mysqlConfiguration' backend='mysql'>" +
            "<mappingname>shopMapping</mappingname>" +
            "<logging.logEvents>all</logging.logEvents>" +
            "</backendconfiguration>" +
            "</backendconfigurations>" +
            "<mappings current='shopMapping'><mapping id='shopMapping'><namespace name='Shop' /></mapping></mappings>" +
            "</openaccess>";

        /// <summary>
        /// Driver and Port are not in the config. They come from the mysql backend as filled-in
        /// values, and every pair ends in ';'.
        /// </summary>
        const string ShopUrl = "Backend=mysql;Driver=genericADO2;Server=localhost;Port=3306;Database=shop;" +
            "Integrated Security=false;User=app;Password=secret;";

        static readonly Assembly[] Roots = new Assembly[] { typeof(ConfigChainTests).Assembly };

        static XmlElement ConfigElement()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Config);
            return doc.DocumentElement;
        }

        [Fact]
        public void ConfigFileGivesTheConnectionUrlBackendAndProperties()
        {
            string file = Path.GetTempFileName();
            // The config is wrapped in a <configuration> root, as in an application config file.
            File.WriteAllText(file, "<?xml version='1.0'?><configuration>" + Config + "</configuration>");
            try
            {
                ConfigManager cm = new ConfigManager(file, true, typeof(ConfigChainTests).Assembly, null, "ShopConnection");
                Assert.Equal(ShopUrl, cm.MapConnectionId2Url());

                ArrayList mappings = new ArrayList();
                ArrayList sources = new ArrayList();
                // Besides returning the properties, the call fills the mappings and sources lists
                // it is given.
                java.util.Properties props = cm.GetGenieConfigProps(null, null, mappings, sources);
                Assert.Equal(ShopUrl, props.getProperty("OpenAccess.RT.option.ConnectionURL"));
                Assert.Equal("mysql", props.getProperty("valvirel.db"));
                Assert.Equal("OpenAccess.RT.Adonet2Generic.Impl.DBDriver", props.getProperty("OpenAccess.RT.option.ConnectionDriverName"));
                // the backend configuration's own setting wins over the default ("none")
                Assert.Equal("all", props.getProperty("valvirel.logging.logEvents"));
                // l2CacheEnabled is not in the config, so this is a default.
                Assert.Equal("false", props.getProperty("valvirel.l2CacheEnabled"));
                // the mapping named by the backend configuration is found in the same file
                Assert.Equal(1, mappings.Count);
                // The source names the file and, after ":mapping-id=", the mapping used.
                Assert.Equal(file + ":mapping-id=shopMapping", sources[0]);
                Assert.Equal("OpenAccess", cm.GetReferences()[0].AssemblyName);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The password is read as the element's text, the way the add-in writes it, so an
        /// escaped character reaches the connection string as the character itself.
        /// </summary>
        [Fact]
        public void EscapedPasswordIsReadAsItsText()
        {
            string file = Path.GetTempFileName();
            // Replacing "secret<" only touches the password element's text. In the file, &amp;
            // stands for a single '&'.
            File.WriteAllText(file, "<?xml version='1.0'?><configuration>" + Config.Replace("secret<", "s&amp;cret<") + "</configuration>");
            try
            {
                ConfigManager cm = new ConfigManager(file, true, typeof(ConfigChainTests).Assembly, null, "ShopConnection");
                Assert.Equal(ShopUrl.Replace("secret", "s&cret"), cm.MapConnectionId2Url());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DatabaseGetMapsTheConnectionIdBeforeLoadingTheRuntime()
        {
            // db stays null when the runtime assembly cannot be loaded. The URL is then checked
            // through the registry alone.
            Database db = null;
            try
            {
                db = Database.Get("ShopConnection", ConfigElement(), Roots);
            }
            catch (FileNotFoundException e)
            {
                // OpenAccess.Runtime, loaded by name once the URL is known, is not built here.
                Assert.Contains("OpenAccess.Runtime", e.Message);
            }
#pragma warning disable 618
            // ConnectionId2URL is marked obsolete, so its warning is switched off just for this
            // line. It gives the URL because the id was mapped before the runtime load.
            Assert.Equal(ShopUrl, Database.ConnectionId2URL("ShopConnection"));
#pragma warning restore 618
            if (db != null)
            {
                Assert.Equal(ShopUrl, db.ConnectionURL);
                db.Dispose();
            }
        }

        [Fact]
        public void UnknownOrMissingConnectionIdFailsWithTheConfigurationError()
        {
            ConfigurationException first = Assert.Throws<ConfigurationException>(
                () => Database.Get("NoSuchConnection", ConfigElement(), Roots));
            Assert.Equal(ConfigurationException.ConfigErrorType.ConnectionSectionWithSpecifiedIdMissing, first.ErrorOccurred);
            Assert.Contains("NoSuchConnection", first.Message);

            // the registry remembers the failed id and refuses it again without reading the config
            ConfigurationException again = Assert.Throws<ConfigurationException>(
                () => Database.Get("NoSuchConnection", ConfigElement(), Roots));
            Assert.Equal("Connection NoSuchConnection not found in config files", again.Message);

            // An empty id is an argument error.
            Assert.Throws<ArgumentException>(() => Database.Get(""));
        }

        [Fact]
        public void ConnectionWithoutServerIsRejected()
        {
            XmlElement config = ConfigElement();
            XmlNode server = config.SelectSingleNode("connections/connection/servername");
            server.ParentNode.RemoveChild(server);
            // Creating the manager does not check the connection. The missing servername only
            // shows when the URL is built.
            ConfigManager cm = Backends.CreateRuntimeConfigManager("ShopConnection", config, Roots);
            Exception e = Assert.ThrowsAny<Exception>(() => cm.MapConnectionId2Url());
            Assert.Equal("Element: servername is not set for connection: ShopConnection.", e.Message);
        }
    }
}
