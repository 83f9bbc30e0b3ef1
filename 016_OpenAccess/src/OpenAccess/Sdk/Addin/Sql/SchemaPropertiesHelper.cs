/*
 * Builds the SchemaProperties a schema or database operation starts from, using the project's
 * config file and the "ConnectionId" extender property. Url is always set to empty. A missing
 * value shows an error box but still returns null in that field, so processing goes on.
 */
using System;
using System.Windows.Forms;

using OpenAccess.SPI;
using Microsoft.Win32;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.UserOutput;

using OpenAccess.Sdk.Addin.ToolWindow;

namespace OpenAccess.Sdk.Addin.Sql
{
	/// <summary>
	/// SchemaPropertiesHelper.
	/// </summary>
	class SchemaPropertiesHelper
	{
		public SchemaPropertiesHelper()
		{
		}


        public static SchemaProperties Get(VAProject project)
        {
			SchemaProperties schemaProperties = new SchemaProperties();

            // Url is set to an empty string; the connection is chosen through Config and
            // ConnectionId.
            schemaProperties.Url = "";
            schemaProperties.Config = GetConfigFileName(project);
            schemaProperties.ConnectionId = GetConnectionId(project);
            
            return schemaProperties;
		}


        private static String GetConfigFileName(VAProject project)
        {
            string cfg = project.GetFullyQualifiedConfigFileName();
            if (cfg == null)
            {
                // The error is only displayed; null is still returned and stored in Config.
                MyMessageBox.UserError("Cannot create/update db because project property: \"ConfigFile\" is not set!");
            }
			return cfg;
		}

		private static String GetConnectionId(VAProject project)
		{
            String connection = project.GetProjectExtenderProperty("ConnectionId");
            // An empty string is treated the same as a missing property: the user sees an error
            // and the value is returned as null.
            if( ( connection == null ) 
                || ( connection.Equals( "" ) ) )
            {
                MyMessageBox.UserError("Cannot create/update database because project property: \"Connection\" is not set!");
                connection = null;
            }
			
			return connection;
		}
	}
}
