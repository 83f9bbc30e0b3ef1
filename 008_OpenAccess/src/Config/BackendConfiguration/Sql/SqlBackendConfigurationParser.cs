/*
 * Turns the child elements of a SQL backend configuration XML node into key/value entries in a
 * Java-style Properties object. The public Parse overload first builds a connection string from
 * the connection data and stores default properties through ConfigManager. It then calls the
 * second overload, which walks the element children and hands each one to Translate. Translate
 * collects mapping nodes into two parallel lists (node and source label), encodes typeMapping
 * elements as comma-separated strings, and renames any other key/value element. The two static
 * counters number the type mappings and are reset at the start of each parse that has children.
 */
using System;
using System.Collections;
using System.Xml;
using java.util;
using OpenAccess.Config.Connection;
using OpenAccess.Config.References;
using OpenAccess.Config.Sql;
using XPath=OpenAccess.Config.Xml.XPathQueries;
using OpenAccess.Config.Xml;
using OpenAccess.Exceptions;
using OpenAccess.Exceptions.Message;

namespace OpenAccess.Config.BackendConfiguration.Sql
{
	/// <summary>
	/// The parser for sql backend configurations.
	/// </summary>
	class SqlBackendConfigurationParser
	{
		internal SqlBackendConfigurationParser()
		{
		}
	
		internal static void Parse (XmlNode valvirelNode, XmlNode backendConfigurationNode, ConnectionData connectionData, 
			ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, string configFileName) 
		{
			// Parse default connection string, if there is any.
			
			string connectionString;
			
			// Only Backend and, when not empty, Driver come from the connection data; for example
			// Backend "mssql" with Driver "d" yields
			// "Server=...;Database=...;Backend=mssql;Driver=d".
			connectionString = "Server=...;Database=...;Backend=" + connectionData.Backend;
			if(connectionData.Driver.Length != 0)
			{
				connectionString += ";Driver=" + connectionData.Driver;
			}

			ConfigManager.SetDefaultGenieProperties(
				connectionData.ConnectionProperties,
				new ConnectionString(connectionString)  // make sure OpenAccess.Net understands the connectionString sytax -> throws appropriate exceptions
				);

			// The entries parsed here go into the same Properties that were just filled with
			// defaults, so an element with the same key replaces the default value.
			Parse(valvirelNode, backendConfigurationNode, mappingXmlNodes, mappingSources, connectionData.ConnectionProperties, refs, configFileName);
		}

		internal static void Parse (XmlNode valvirelNode, XmlNode backendConfigurationNode, 
					ArrayList mappingXmlNodes, ArrayList mappingSources, Properties backendProps, ReferenceData[] refs, string configFileName) 
		{
			// A null node or one with no children leaves the properties untouched and does not
			// reset the type-mapping counters.
			if ((backendConfigurationNode != null) && backendConfigurationNode.HasChildNodes)
			{
				clrTypeMappingCount = 0;
				adoTypeMappingCount = 0;
				XmlNodeList backendConfigurationItemList = backendConfigurationNode.ChildNodes;
				foreach (XmlNode backendConfigurationItem in backendConfigurationItemList) 
				{
					// Text, comment and whitespace children are skipped, so Translate and
					// ParseTypeMapping only ever see elements.
					if (backendConfigurationItem.NodeType == XmlNodeType.Element)
						Translate 
							(valvirelNode, backendConfigurationItem, 
							mappingXmlNodes, mappingSources, backendProps, refs, configFileName);
				}
			}

		}

		private static void Translate  (XmlNode valvirelNode,
						XmlNode backendConfigurationItemNode, 
						ArrayList mappingXmlNodes, 
						ArrayList mappingSources, 
						Properties backendProps, 
						ReferenceData[] refs,
						string configFileName)
		{
			switch (backendConfigurationItemNode.LocalName) 
			{
				case "mapping": //corresponds to the "mapping" node of Mapping.Net.
				{
					// Entries are added to mappingXmlNodes and mappingSources in pairs, so the
					// same index in both lists describes one mapping; inline mappings carry the
					// label "unknown".
					if (mappingXmlNodes != null)
						mappingXmlNodes.Add (backendConfigurationItemNode);
					if (mappingSources != null)
						mappingSources.Add ("unknown");
					break;
				}
				case "mappingname": //corresponds to the "mapping-id" node of Mapping.Net.
				{
					string mappingName = backendConfigurationItemNode.InnerXml;
					// When no node list is supplied, the name is neither looked up nor checked.
					if (mappingXmlNodes != null)
					{
						bool mappingNodeFoundInConfigFile = false;
						// first, try to find in the native configuration.
						XmlNode mappingNode = XPath.GetMapping (valvirelNode, mappingName);
						if (mappingNode != null)
						{
							mappingXmlNodes.Add (mappingNode);
							mappingSources.Add(configFileName + ":mapping-id=" + mappingName);
							mappingNodeFoundInConfigFile = true;
						}

						// second, try to find in the configuration of the referenced files.
						for (int i=0; i<refs.Length; i++)
						{
							if (refs[i].ConfigRoot != null)
							{
								mappingNode = XPath.GetMapping (refs[i].ConfigRoot, mappingName);
								if (mappingNode != null)
								{
									mappingNodeFoundInConfigFile = true;
									mappingXmlNodes.Add (mappingNode);
									mappingSources.Add(refs[i].ConfigSource + ":mapping-id=" + mappingName);
								}
							}
						}
						// The exception is thrown only when neither this file nor any referenced
						// file defines the name.
						if (!mappingNodeFoundInConfigFile)
							throw new ConfigurationException ("Mapping node " + mappingName + " not found in config file");
					}
					break;
				}
				case "typeMapping": 
				{
					string typeMapping;
					bool genericTypeMapping = ParseTypeMapping (backendConfigurationItemNode, out typeMapping);
					string mapping;
					// CLR-type mappings and ADO-type mappings are numbered separately, for example
					// valvirel.jdbcJavaType.0 and valvirel.jdbcType.0.
					if (genericTypeMapping)
						mapping = "valvirel.jdbcJavaType." + clrTypeMappingCount++;
					else
						mapping = "valvirel.jdbcType." + adoTypeMappingCount++;
					// For example the first CLR-type mapping is stored under
					// valvirel.jdbcJavaType.0 and the second under valvirel.jdbcJavaType.1, while
					// an ADO-type mapping in between gets valvirel.jdbcType.0.
					backendProps.put(mapping, typeMapping);
					break;
				}
				default:
				{
					// Elements that XmlHelper.IsChildKeyValuePair rejects are dropped without an
					// error.
					if (XmlHelper.IsChildKeyValuePair(backendConfigurationItemNode)) 
					{
						string key = backendConfigurationItemNode.LocalName;
						// Key translation: option.X becomes OpenAccess.RT.option.X, dbDriver
						// becomes valvirel.jdbcDriver, and any other key gets the prefix valvirel.
						if (key.StartsWith("option."))
							key = "OpenAccess.RT." + key;
						else if (key.StartsWith("db"))
							key = "valvirel.jdbc" + key.Substring(2);
						else
							key = "valvirel." + key;

						backendProps.put
							(key,
							 backendConfigurationItemNode.InnerXml);
					}
					break;
				}
			}	//end switch
		}

		/// <summary>
		/// Static, so the numbering is shared by every parse in the process and continues from the
		/// previous value if a parse skips the reset.
		/// </summary>
		private static int clrTypeMappingCount = 0;
		private static int adoTypeMappingCount = 0;


		/// <summary>
		/// Returns true when a CLRType child is present, which selects the CLR form of the mapping
		/// string; missing fields are written as "-".
		/// </summary>
		private static bool ParseTypeMapping(XmlNode typeMappingNode, out string typeMapping)
		{
			bool genericTypeMapping = false;
			// The cast holds because Parse only forwards element nodes.
			string enableValue = XmlHelper.GetXmlAttribute((XmlElement)typeMappingNode, "enabled");
			string backendValue = XmlHelper.GetXmlAttribute((XmlElement)typeMappingNode, "backend");
			// The enabled value is lowercased and quoted, the backend value is quoted unchanged;
			// an absent attribute becomes "-".
			enableValue = enableValue == null ? "-" : '"' + enableValue.ToLower() + '"';
			backendValue = backendValue == null ? "-" : '"' + backendValue + '"';
			string clrType = "-";
			string adoType = "-";
			string sqlType = "-";
			string length = "-";
			string scale = "-";
			string nulls = "-";
			string equality = "-";
			string converterFactory = "-";
			XmlNodeList typeMappingConfigurationList = typeMappingNode.ChildNodes;
			// A repeated child element overwrites the value from an earlier one, and unknown
			// element names are ignored.
			foreach(XmlNode typeMappingConfigurationNode in typeMappingConfigurationList)
			{
				if(typeMappingConfigurationNode.NodeType == XmlNodeType.Element && 
					XmlHelper.IsChildKeyValuePair(typeMappingConfigurationNode))
				{
					string value = '\"' + typeMappingConfigurationNode.InnerXml + '\"';
					switch(typeMappingConfigurationNode.LocalName)
					{
						case "CLRType":
							// CLRType and ADOType are kept unquoted here, while every other field
							// uses the quoted value.
							clrType = typeMappingConfigurationNode.InnerXml;
							break;
						case "ADOType":
							adoType = typeMappingConfigurationNode.InnerXml;
							break;
						case "SQLType":
							sqlType = value;
							break;
						case "Length":
							length = value;
							break;
						case "Scale":
							scale = value;
							break;
						case "Nulls":
							nulls = value;
							break;
						case "Equality":
							equality = value;
							break;
						case "ConverterFactory":
							converterFactory = value;
							break;
						default:
							break;
					}
				}
			}
			if(!clrType.Equals("-"))
			{
				genericTypeMapping = true;
				if(adoType != "-")
					adoType = "\"" + adoType + "\"";
				// CLR form has ten fields; for example CLRType System.String, SQLType varchar and
				// Length 255 give System.String,-,-,"varchar","255",-,-,-,-,-.
				typeMapping = clrType + "," + backendValue + "," + adoType + "," +
					sqlType + "," + length + "," + 
					scale + "," + nulls + "," + 
					equality + "," + converterFactory + "," + 
					enableValue;
			}
			else
			{
				// ADO form has eight fields, with the ADO type first and unquoted and no enabled
				// field.
				typeMapping = adoType + "," + backendValue + "," +
					sqlType + "," + length + "," + 
					scale + "," + nulls + "," + 
					equality + "," + converterFactory;
			}
			return genericTypeMapping;
		}
	}
}
