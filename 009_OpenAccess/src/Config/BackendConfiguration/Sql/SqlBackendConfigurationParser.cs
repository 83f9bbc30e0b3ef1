/*
 * Turns the child elements of a backend configuration node into entries of a backend property set
 * and gathers the mapping nodes it names. The connection-data overload first seeds default
 * properties from a connection string built from the backend and driver, then calls the
 * property-set overload, which passes each element child to Translate. Translate appends mapping
 * nodes and their source labels to two parallel lists, stores type mappings as numbered
 * comma-separated entries built by ParseTypeMapping, and turns other key/value children into
 * prefixed properties. Two static counters number the type-mapping keys and are reset at the start
 * of each parse.
 */
using System;
using System.Collections;
using System.Xml;
using OpenAccess.Config.Connection;
using OpenAccess.Config.References;
using OpenAccess.Config.Sql;
using OpenAccess.Config.Xml;
using OpenAccess.Exceptions;

namespace OpenAccess.Config.BackendConfiguration.Sql
{
	class SqlBackendConfigurationParser
	{
		/// <summary>
		/// Next index for valvirel.jdbcJavaType.N keys (and, below, valvirel.jdbcType.N keys);
		/// being static, the values persist across calls until Parse resets them.
		/// </summary>
		private static int clrTypeMappingCount = 0;
		private static int adoTypeMappingCount = 0;

		internal SqlBackendConfigurationParser()
		{
            
		}

		internal static void Parse(XmlNode valvirelNode, XmlNode backendConfigurationNode, ConnectionData connectionData, ArrayList mappingXmlNodes, ArrayList mappingSources, ReferenceData[] refs, string configFileName)
		{
			//this call is just needed for setting the default GenieProperties

			//create fake connection string because we're contructing it ourselves here and need to pass this to SetDefaultGenieProperties
			string connectionString = "Server=...;Database=...;Backend=" + connectionData.Backend;
			// Driver is an empty string when no driver attribute was given, so a length of zero
			// leaves the Driver part out and the string ends with the Backend part.
			if(connectionData.Driver.Length != 0)
				connectionString += ";Driver=" + connectionData.Driver;

			// Defaults are written before the children are parsed, so a child that sets the same
			// key replaces the default value.
			ConfigManager.SetDefaultGenieProperties(connectionData.ConnectionProperties, new ConnectionString(connectionString));

            Parse(valvirelNode, backendConfigurationNode, mappingXmlNodes, mappingSources, connectionData.ConnectionProperties, refs, configFileName);
        }

		/// <summary>
        /// Parse standalone for testing
		/// </summary>
		internal static void Parse(XmlNode valvirelNode, XmlNode backendConfigurationNode, ArrayList mappingXmlNodes, ArrayList mappingSources, java.util.Properties backendProps, ReferenceData[] refs, string configFileName)
		{
			// A null node or one without children leaves backendProps untouched and the counters
			// unreset.
			if(backendConfigurationNode != null && backendConfigurationNode.HasChildNodes)
			{
				clrTypeMappingCount = 0;
				adoTypeMappingCount = 0;
				XmlNodeList children = backendConfigurationNode.ChildNodes;

				foreach(XmlNode backendConfigurationItem in children)
				{
					// Elements are translated in document order, which fixes the numbering of
					// type-mapping keys; text, whitespace and comment children are skipped.
					if(backendConfigurationItem.NodeType == XmlNodeType.Element)
					{
						Translate(valvirelNode, backendConfigurationItem, mappingXmlNodes, mappingSources, backendProps, refs, configFileName);
					}
				}
			}
		}


		/// <summary>
		/// Translate clr/adotype node to jdbc type mappings
		/// </summary>
		private static void Translate(XmlNode valvirelNode, XmlNode backendConfigurationItemNode, ArrayList mappingXmlNodes, ArrayList mappingSources, java.util.Properties backendProps, ReferenceData[] refs, string configFileName)
		{
			switch(backendConfigurationItemNode.LocalName)
			{
				case "mapping":
					XmlNode element;
					if(mappingXmlNodes != null)
					{
						//specific mapping as xml node
						mappingXmlNodes.Add(backendConfigurationItemNode);
					}
					if(mappingSources != null)
					{
						// An inline mapping element is recorded with the source label "unknown".
						mappingSources.Add("unknown");
					}
					break;
				case "mappingname":
					string mapping = backendConfigurationItemNode.InnerXml;
					//get mapping node from valvirel node with id = mapping
					if(mappingXmlNodes != null)
					{
						//specific mapping as xml node, search for the xml mapping node in main config and in references
						bool found = false;
						element = XPathQueries.GetMapping(valvirelNode, mapping);
						if(element != null)
						{
							mappingXmlNodes.Add(element);
							mappingSources.Add(configFileName + ":mapping-id=" + mapping);
							found = true;
						}
						// All references are searched even after a match in the main root, so an
						// id defined in several places adds one node and one source label per
						// match.
						for(int i = 0; i < refs.Length; i++)
						{
							if(refs[i].ConfigRoot != null)
							{
								element = XPathQueries.GetMapping(refs[i].ConfigRoot, mapping);
								if(element != null)
								{
									found = true;
									mappingXmlNodes.Add(element);
									mappingSources.Add(refs[i].ConfigSource + ":mapping-id=" + mapping);
								}
							}
						}
						// With a node list supplied, the id must match at least once somewhere;
						// with a null list the name is ignored.
						if(!found)
						{
							throw new ConfigurationException("Mapping node " + mapping + " not found in config file");
						}
						break;
					}
					break;
				case "typeMapping":
					string backendTypeMapping;
                    bool isValidTypeMapping = ParseTypeMapping(backendConfigurationItemNode, out backendTypeMapping);
					if(isValidTypeMapping)
					{					
						// CLRType mappings and the rest use separate counters, so the sequence
						// CLR, ADO, CLR yields jdbcJavaType.0, jdbcType.0, jdbcJavaType.1.
						string key = "valvirel.jdbcJavaType." + clrTypeMappingCount++;
						backendProps.put(key, backendTypeMapping);
					}
					else
					{
						string key = "valvirel.jdbcType." + adoTypeMappingCount++;
						backendProps.put(key, backendTypeMapping);
					}
					
					break;
				default:
					// Children the helper does not accept as key/value pairs are dropped. The db
					// rule covers any name starting with db, e.g. dbSchema becomes
					// valvirel.jdbcSchema.
					if(XmlHelper.IsChildKeyValuePair(backendConfigurationItemNode))
					{
						string key = backendConfigurationItemNode.LocalName;
						// Key prefixes: option.x becomes OpenAccess.RT.option.x, dbUrl becomes
						// valvirel.jdbcUrl, anything else becomes valvirel.<name>.
						if(key.StartsWith("option."))
							key = "OpenAccess.RT." + key;
						else if(key.StartsWith("db"))
							key = "valvirel.jdbc" + key.Substring(2);
						else
							key = "valvirel." + key;
				
						backendProps.put(key, backendConfigurationItemNode.InnerXml);
					}
					break;

			}
		}
		
		/// <summary>
		/// Builds one comma-separated type-mapping string, with - for each absent field, and
		/// returns true only when a CLRType child was given.
		/// </summary>
		private static bool ParseTypeMapping(XmlNode typeMappingNode, out string typeMapping)
		{
			bool isValidTypeMapping = false;

			string typeMappingEnabled = XmlHelper.GetXmlAttribute((XmlElement) typeMappingNode, "enabled");
			string typeMapBackend = XmlHelper.GetXmlAttribute((XmlElement) typeMappingNode, "backend");

			// The enabled value is lowercased and quoted, e.g. True becomes "true"; backend is
			// quoted as given.
			typeMappingEnabled = (typeMappingEnabled != null) ? "\"" + typeMappingEnabled.ToLower() + "\"" : "-";
			typeMapBackend = (typeMapBackend != null) ? "\"" + typeMapBackend + "\"" : "-";

            string typeMapClrType = "-";
            string typeMapAdoType = "-";
            string typeMapSqlType = "-";
            string typeMapLength = "-";
            string typeMapScale = "-";
            string typeMapNulls = "-";
            string typeMapEquality = "-";
            string typeMapConverter = "-";
			
			XmlNodeList childs = typeMappingNode.ChildNodes;
			foreach(XmlNode childNode in childs)
			{
				// Only element children the helper accepts as key/value pairs are read; if a child
				// name repeats, the last one wins.
				if(childNode.NodeType == XmlNodeType.Element && XmlHelper.IsChildKeyValuePair((XmlElement) childNode))
				{
					
					string mapThisValue = "\"" + childNode.InnerXml + "\"";

					switch(childNode.LocalName)
					{
						case "CLRType":
                            // CLRType and ADOType keep their raw text here, while the other fields
                            // are quoted at once.
                            typeMapClrType = childNode.InnerXml;
							break;
						case "ADOType":
							typeMapAdoType = childNode.InnerXml;
							break;
						case "SQLType":
                            typeMapSqlType = mapThisValue;
							break;
						case "Length":
							typeMapLength = mapThisValue;
							break;
						case "Scale":
							typeMapScale = mapThisValue;
							break;
						case "Nulls":
							typeMapNulls = mapThisValue;
							break;
						case "Equality":
							typeMapEquality = mapThisValue;
							break;
						case "ConverterFactory":
							typeMapConverter = mapThisValue;
							break;
						default:
							break;
					}
				}
			}
			// With CLRType present, ADOType is quoted and a ten-field layout ending with enabled
			// is used; e.g. CLRType System.Int32, ADOType Integer, SQLType INT, enabled True gives
			// System.Int32,-,"Integer","INT",-,-,-,-,-,"true".
			if(!typeMapClrType.Equals("-"))
			{
				isValidTypeMapping = true;

				if(typeMapAdoType != "-")
					typeMapAdoType = "\"" + typeMapAdoType + "\"";

				typeMapping =
					typeMapClrType + "," +
					typeMapBackend + "," +
					typeMapAdoType + "," +
					typeMapSqlType + "," +
					typeMapLength + "," +
					typeMapScale + "," +
					typeMapNulls + "," +
					typeMapEquality + "," +
					typeMapConverter + "," +
					typeMappingEnabled;
			}
			else
			{
				// Without CLRType, an eight-field layout starts with the unquoted ADOType text and
				// leaves out the enabled flag; if ADOType is also absent the string starts with -.
				typeMapping =
					typeMapAdoType + "," +
					typeMapBackend + "," +
					typeMapSqlType + "," +
					typeMapLength + "," +
					typeMapScale + "," +
					typeMapNulls + "," +
					typeMapEquality + "," +
					typeMapConverter;
			}
			return isValidTypeMapping;
		}
	}
}
