namespace OpenAccess.Config.Xml
{
	using System;
	using System.Xml;
	using System.IO;
	using System.Configuration;
	using OpenAccess.Exceptions;
	using ConfigurationException = OpenAccess.Exceptions.ConfigurationException;

	internal class ConfigFileReader
	{
		internal ConfigFileReader()
		{
		}

		#region Private Functions

		/// <summary>
		/// Fails with an exception when the section is missing.
		/// </summary>
		internal static XmlNode GetRaldeVexNode(bool fromAppConfig, string configFileName, ref XmlTextReader xmlTextReader)
		{
			return GetRaldeVexNode(fromAppConfig, configFileName, ref xmlTextReader, true);
		}
		/// <summary>
		/// Reads from the app config or from a file; on success with a file, the caller owns
		/// xmlTextReader and must close it. With throwException false a missing section returns
		/// null.
		/// </summary>
		internal static XmlNode GetRaldeVexNode(bool fromAppConfig, string configFileName, ref XmlTextReader xmlTextReader, bool throwException)
		{
			XmlNode node = null;
			xmlTextReader = null;

			if (fromAppConfig) 
			{
				// ConfigurationSettings is the obsolete API; it returns whatever the registered
				// section handler yields, cast here to XmlNode.
				node = (XmlNode)ConfigurationSettings.GetConfig("openaccess");
				if (node == null) 
				{
					if (throwException)
					{
						string exceptionString = "The \"openaccess\" section cannot be found in the application's configuration file.\n";
						throw new ConfigurationException(exceptionString, ConfigurationException.ConfigErrorType.ConfigSectionNotFound);
					}
				}
			} 
			else 
			{
				node = GetRootNodeFromConfigFile(configFileName, ref xmlTextReader);
				if (node == null)
				{
					if (throwException)
					{
						string exceptionString = "The 'openaccess' section cannot be found in the configuration file - " + configFileName + ".\n";
						throw new ConfigurationException(exceptionString, ConfigurationException.ConfigErrorType.ConfigSectionNotFound);
					}
				}
			}

			return node;
		}

		/// <summary>
		/// Loads the whole file, then returns the "openaccess" element only when exactly one
		/// exists; none or several give null.
		/// </summary>
		private static XmlNode GetRootNodeFromConfigFile(string configFileName, ref XmlTextReader xmlTextReader)
		{
			XmlNode node = null;

			XmlDocument document = new XmlDocument();

			try
			{
				xmlTextReader = new XmlTextReader(configFileName);
				// Disabling the resolver stops external DTDs and entities from being fetched while
				// loading.
				xmlTextReader.XmlResolver = null;
				document.Load(xmlTextReader);
			}
			catch (Exception e)
			{
				// This is the exception message returned from TextReader.Load() previous to the
				// file path being modified below.
				string exceptionString = e.Message + "\n";

				// If the exception is not a parsing error then use the above message
				XmlException xe = e as XmlException;
				if (xe != null)
				{
					// In this case we have a parsing error and exceptionString will be in the format:
					// "some the message" + "'" + "file:///" + "<configfileName>" + ".", line " + <line number> + ", position " + <char number> + ".\n"

					// To get rid of the 'file:///' element, remove all chars from exceptionString starting 
					// at the last chars of 'file:///' and keep the rest of the string
					int trimIndex = exceptionString.LastIndexOf("'file:");
					// A match at index 0 leaves the message unchanged.
					if (trimIndex > 0)
					{
						exceptionString = exceptionString.Substring(0, trimIndex);
						exceptionString = exceptionString + " - " + configFileName + ". Line " + xe.LineNumber + ", position " + xe.LinePosition + ".\n";
					}
				}

				throw new ConfigurationException(exceptionString, ConfigurationException.ConfigErrorType.ErrorParsingConfigFile);
			}

			XmlNodeList nodes = document.GetElementsByTagName("openaccess");
			if (nodes != null && nodes.Count == 1)
			{
				node = nodes.Item(0);
			}

			return node;
		}
		internal static void CloseTextReader(XmlTextReader xmlTextReader)
		{
			if (xmlTextReader != null)
			{
				xmlTextReader.Close();
			}
		}

		internal static XmlNode GetRaldeVexNode(Stream stream, ref XmlTextReader xmlTextReader, string source, bool throwException)
		{
			XmlNode node = null;
			String exceptionString = "Cannot find \"openaccess\" section";
			xmlTextReader = null;

			node = GetRootNodeFromConfigFile(stream, ref xmlTextReader, source);
			if (node == null)
			{
				if (throwException)
				{
					throw new ConfigurationException(exceptionString + " in config file embedded in :" + source);
				}
			}

			return node;
		}

		/// <summary>
		/// Same lookup as the file overload, but any load failure loses the original message and
		/// reports only the source.
		/// </summary>
		private static XmlNode GetRootNodeFromConfigFile(Stream stream, ref XmlTextReader xmlTextReader, string source)
		{
			XmlNode node = null;

			XmlDocument document = new XmlDocument();

			try
			{
				xmlTextReader = new XmlTextReader(stream);
				xmlTextReader.XmlResolver = null;
				document.Load(xmlTextReader);
			}
			catch (Exception)
			{
				throw new ConfigurationException("Embedded config file cannot be loaded from " + source);
			}

			XmlNodeList nodes = document.GetElementsByTagName("openaccess");
			if (nodes != null && nodes.Count == 1)
			{
				node = nodes.Item(0);
			}

			return node;
		}
		#endregion // End Private Functions
	}
}
