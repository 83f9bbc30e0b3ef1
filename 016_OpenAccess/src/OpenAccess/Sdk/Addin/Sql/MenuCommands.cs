/*
 * Handles the menu commands that create or update a project's database. Each command runs only if
 * the project's "UpdateDatabase" extender property is true. It calls DomainCaller with the menu
 * caller type and then reports success with the configured database name. SQLUserException shows
 * as a user error; any other exception shows as an unexpected error with its full text.
 */
using System;
using System.Windows.Forms;

using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Core;
using ZenreTra.Sdk.Addin.Config;
using ZenreTra.Sdk.Addin.Sql;
using ZenreTra.Sdk.Addin.UserOutput;

namespace OpenAccess.Sdk.Addin.Sql
{
	/// <summary>
	/// MenuCommands.
	/// </summary>
    class MenuCommands
    {
        public MenuCommands()
        {
        }

		public static void CreateDB(VAProject project) 
        {
			try 
            {
                string updateDB = project.GetProjectExtenderProperty("UpdateDatabase");
                // The comparison goes through ToUpper, so "true", "True" and "TRUE" all enable the
                // command.
                if (updateDB.ToUpper() != "TRUE")
                    MyMessageBox.UserError("'Update Database' property of \"" + project.GetProjectName()+"\" project set to False");
                else
                {
                    // The create flag is true and the caller type is MenuCommands, so
                    // createOrUpdateSchema keeps the request as a schema create.
                    DomainCaller.createOrUpdateSchema(project, true);
                    String dbName = ConfigHelper.GetDatabaseName(project);
                    MyMessageBox.Information("Database " + dbName + " created successfully.");
                }
			} 
            catch(SQLUserException e)
            {
                MyMessageBox.UserError(e.Message);
            }
            catch( Exception e) 
            {
                MyMessageBox.UnexpectedError(e.ToString(), e);
			}
		}

        public static void UpdateDB( VAProject project ) 
        {
			try 
            {
                string updateDB = project.GetProjectExtenderProperty("UpdateDatabase");
                if (updateDB.ToUpper() != "TRUE")
                    MyMessageBox.UserError("'Update Database' property of \"" + project.GetProjectName()+"\" project set to False");
                else
                {
                    // The create flag is false, so the menu path runs a schema update, unless the
                    // database is missing and gets created first.
                    DomainCaller.createOrUpdateSchema(project, false);
                    String dbName = ConfigHelper.GetDatabaseName(project);
                    MyMessageBox.Information("Database " + dbName + " updated successfully.");
                }
			} 
            catch(SQLUserException e)
            {
                MyMessageBox.UserError(e.Message);
            }
            catch( Exception e) 
            {
                MyMessageBox.UnexpectedError(e.ToString(), e);
			}
		}

    }
}
