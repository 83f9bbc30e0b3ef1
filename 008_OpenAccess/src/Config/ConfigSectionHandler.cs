using System.Configuration;
using System.Xml;

namespace OpenAccess.Config
{
	/// <summary>
	/// Hands the "openaccess" section of the application configuration file, as it stands, to
	/// ConfigurationSettings.GetConfig("openaccess"), from where the configuration parsers read it.
	/// The file declares it as
	/// &lt;section name="openaccess" type="OpenAccess.Config.ConfigSectionHandler, OpenAccess" /&gt;.
	/// </summary>
	public class ConfigSectionHandler : IConfigurationSectionHandler
	{
		public object Create(object parent, object configContext, XmlNode section)
		{
			return section;
		}
	}
}
