using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Xml;

using EnvDTE;
using VSLangProj;

using OpenAccess;
using OpenAccess.Sdk.IDEMetaData;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Xml;
using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Config;
using OpenAccess.Sdk.Addin.UserControls.Voa;
using ZenreTra.Sdk.Addin.Exceptions;
using ZenreTra.Sdk.Addin.UserOutput;

using com.valvirel.core.metadata;


namespace OpenAccess.Sdk.Addin.BackendConfiguration
{
	/// <summary>
	/// Represents the VAProject's backend properties
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("D5FE4B03-8884-4670-99C7-20CCEAE0EE01")]
	internal class BackendProperties
	{
		private VAProject project;
		private string configFileName;
		private string connectionId;
		private PropertyTable propTable;

		public BackendProperties(VAProject activeProject)
		{
			project = activeProject;
			configFileName = project.GetFullyQualifiedConfigFileName();
			// Read once here. A missing or empty id is only reported when the dialog is opened.
			connectionId = project.GetProjectExtenderProperty("ConnectionId");
		}

		public void ShowBackendConfigProperties()
		{
			Cursor savedCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				com.valvirel.core.util.classhelper.ClassHelper.setDesignTime(true);
				MdProjectHelper.Reset();
				propTable = new PropertyTable(project);

				// Create new properties for those that are not in the 
				// property table
				ICollection properties = PropertiesManager.GetProperties();
				java.util.Properties configProperties = ReadPropertiesFromConfigFile();
                foreach(string name in properties)
				{
					PropertySpec property  = PropertiesManager.GetPropertySpec(name);
					propTable.Properties.Add(property);
					// Properties that need special handling
					if((name == PropertiesManager.CLRMappingProperty) || (name == PropertiesManager.ADOMappingProperty))
					{
						// Stored without conversion, as the lists ReadPropertiesFromConfigFile put
						// there.
						propTable[name] = configProperties.get(name);
					}
					// all other properties
					else if(configProperties.get(name) != null)
					{
						// Type.GetType must resolve the spec's type name, or it returns null and
						// GetConverter throws.
						TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(Type.GetType(property.TypeName));
						propTable[name] = conv.ConvertFrom(configProperties.get(name));
					}
					// If there was no value set in the config file 
					// use the default value
					if((propTable[name] == null) 
						||(property.TypeName == Type.GetType("System.String").AssemblyQualifiedName
						&& "".Equals(propTable[name]))) 
					{
						// Null or an empty string counts as unset. The default is applied before
						// validation.
						propTable[name] = property.DefaultValue;
					}
					// validate the properties
					property.Validate(propTable, propTable[name]);
				}

				propTable.DefaultProperty = PropertiesManager.GetDefaultProperty();

				BackendPropertiesForm form = null;
				form = new BackendPropertiesForm(propTable);
				form.Text = form.Text + " - " + project.Name;

				// register event handler to search assemblies
				// This is required first for the TableConfiguration UITypeEditor
				ResolveHelper helper = new ResolveHelper();
				ResolveEventHandler resolveHandler = 
							new ResolveEventHandler(helper.GetAssembly);
				// The handler is needed only while the dialog runs and is removed right after it
				// closes.
				AppDomain.CurrentDomain.AssemblyResolve += resolveHandler;
				// Restored before ShowDialog so the wait cursor is not shown over the dialog.
				Cursor.Current = savedCursor;
				
				DialogResult result = form.ShowDialog();

				// remove event handler
				AppDomain.CurrentDomain.AssemblyResolve -= resolveHandler;
				// OK was pressed and BECP is dirty so update config file
				if((result == DialogResult.OK) && (propTable.IsDirty))
				{
					// On Cancel, or on OK with no change, edits made to propTable are dropped and
					// the config file is left untouched.
					SetProperties();
				}
			}
			catch(Exception ae)
			{ 
				// Errors are shown to the user instead of propagating. An AddinException's
				// suggested fix is appended directly to the message.
				string errorMsg = ae.Message;
				AddinException ex2 = ae as AddinException;
				if(ex2 != null)
					errorMsg += ex2.SuggestedFix;
				MyMessageBox.UserError(errorMsg);
			}
			Cursor.Current = savedCursor;
		}

		/// <summary>
		/// Parses the configuration file for the values of
		/// the backend configuration settings
		/// </summary>
		/// <returns>Properties with the property names and their values</returns>
		private java.util.Properties ReadPropertiesFromConfigFile()
		{
			java.util.Properties result = new java.util.Properties();

			// Checked before the config file is read, so there is no file access without a
			// connection id.
			if(connectionId == null || connectionId == "")
			{
				AddinException exc = new AddinException(project);
				exc.Add(AddinException.ErrorCode.ErrorConnectionIdPropertyNotSet, "");
				throw exc;
			}
			try
			{
                // Extract the settings from the config file
                OpenAccess.Config.ConfigManager confManager = 
                                new OpenAccess.Config.ConfigManager(this.configFileName, 
                                                                    false, null, null, connectionId);
                OpenAccess.Config.Connection.ConnectionData confData = confManager.GetConnectionData(null, null);
				java.util.Properties connProps = confData.ConnectionProperties;

				// Prepare the mapping of the ADO and CLR type mappings
				ArrayList mappingCLR = new ArrayList();
				ArrayList mappingADO = new ArrayList();

				// Create the hashtable with the properties and their values
				java.util.Enumeration keyEnum = connProps.keys();
				string key, key2;
				while(keyEnum.hasMoreElements())
				{
					key = (string)keyEnum.nextElement();
					key2 = key;
					// Remove the valvirel prefix from the property names
					if(key.StartsWith("valvirel.jdbc"))
					{
						// "valvirel.jdbc" is tested first because "valvirel." also matches it. For
						// example, "valvirel.jdbc.url" becomes "db.url" (prefix length 13) and
						// "valvirel.x" becomes "x" (length 9); other keys are kept. If two keys map
						// to the same name, the one enumerated later wins.
						key2 = "db" + key.Substring(13);
					}
					else if(key.StartsWith("valvirel."))
					{
						key2 = key.Substring(9);
					}
					result.put(key2, connProps.get(key));
				}
				
				// Add the backend
				String backend = AddinDefs.GetBackendString(confData.Backend);
				// For mssql with any driver other than "ntds", the displayed backend is replaced
				// by a fixed name.
				if (confData.Backend == @"mssql" && confData.Driver != @"ntds")
				{
					backend = @"Microsoft SQL Server 2005 / EXPRESS";
				}
				// Put after the connection properties, so these override any connection property
				// of the same name.
				result.put("backend", backend);
				result.put("driver", confData.Driver);

				// Add the type mappings
				result.put(PropertiesManager.CLRMappingProperty, mappingCLR);
				result.put(PropertiesManager.ADOMappingProperty, mappingADO);
			}
			catch (AddinException e)
			{
				// AddinExceptions pass through unwrapped. Everything else becomes an
				// ErrorParsingConfigFile error carrying the original message.
				throw e;
			}
			catch (Exception e)
			{
				AddinException ex = new AddinException(project);
				ex.AddWithDesc(AddinException.ErrorCode.ErrorParsingConfigFile, 
					e.Message);
				throw ex;
			}
			return result;
		}

		/// <summary>
		/// Store the changed properties in the configuration file
		/// and update the mdProject
		/// </summary>
		private void SetProperties()
		{
			// The whole document is changed in memory and written only after all updates succeed.
			XmlDocument configXML = ConfigHelper.LoadConfigFile(configFileName);
			try
			{
				XmlNode rootNode = ConfigHelper.GetRootNode(configXML);
				if(rootNode != null)
				{
					XmlNode node = ConfigWriter.GetConnectionItemNode(rootNode, this.connectionId, 
						"backendconfigurationname", null, false, false);
					// The connection item's inner XML names the backend configuration to edit. If
					// this or the root node is missing, nothing changes, but the file is still
					// rewritten.
					if (node != null)
					{
						XmlElement backendConfNode = 
							(XmlElement)ConfigWriter.GetBackendConfigurationNode(rootNode, node.InnerXml, 
							null, false);
						if(backendConfNode != null)
						{
							foreach(PropertySpec pi in propTable.Properties)
							{
								// Mapping properties are stored through SaveMdProjectProps below,
								// not here.
								if(pi.Name != PropertiesManager.ADOMappingProperty
									&& pi.Name != PropertiesManager.CLRMappingProperty)
								{
									string value = TypeDescriptor.GetConverter(Type.GetType(pi.TypeName)).ConvertToString(propTable[pi.Name]);
									// Check to see if the value is the default value.  
									// If it is, then remove the attribute or element.
									bool isDefaultValue = propTable[pi.Name].Equals(pi.DefaultValue);
									// Backend-category settings are attributes on the backend
									// configuration node; all others are child elements.
									if(pi.Category == "Backend")
									{
										if (pi.Name == @"backend")
										{
											// Converts the display name back to the backend kind.
											// "backend" is always written, even when it equals its
											// default.
											value = AddinDefs.GetBackendKind(value);
											backendConfNode.SetAttribute(pi.Name, value);
										}
										else
										{
											// remove current backend attribute
											backendConfNode.RemoveAttribute(pi.Name);
											// Removing first and writing only non-default values
											// keeps defaults out of the file.
											if (!isDefaultValue)
												backendConfNode.SetAttribute(pi.Name, value);
										}
									}
									else
									{
										if (isDefaultValue)
										{
											// remove node because it is the default value
											XmlHelper.RemoveXmlNode(backendConfNode, pi.Name);
										}
										else
										{
											// Find or create node and store the new value
											ConfigWriter.GetBackendConfigItemNode(backendConfNode, pi.Name, value, true, true);
										}
									}
								}
							}
							// Now handle the type mapping settings
							OpenAccess.Sdk.Addin.Model.VSMetadata metadata = new OpenAccess.Sdk.Addin.Model.VSMetadata();
							metadata.MdProject = propTable.MdProject;
							MdProjectHelper.SaveMdProjectProps(metadata, backendConfNode);
						}
					}
				}
			}
			catch (Exception e)
			{
				AddinException exc = new AddinException(project);
				exc.AddWithDesc(AddinException.ErrorCode.ErrorWritingBackendPropertiesFailed, 
					e.Message);
				throw exc;
			}
			
			// And save the config file back to disk
			try
			{
				// A null encoding writes UTF-8, and the file is overwritten in full.
				XmlTextWriter xmlWriter = new XmlTextWriter(configFileName, null);	// UTF-8
				xmlWriter.Formatting = Formatting.Indented;
				configXML.Save(xmlWriter);
				xmlWriter.Close(); 
			}
			catch (Exception e)
			{
				AddinException exc = new AddinException(project);
				exc.AddWithDesc(AddinException.ErrorCode.ErrorWritingBackendPropertiesFailed, 
					e.Message);
				throw exc;
			}
		}
	}
}
