/*
 * Checks whether the database configured for a project can be reached. CheckForCreateOrUpdateDB
 * collects connection settings from ConfigHelper through the two SetDBParameter overloads. Only
 * when that succeeds does it call DoesSQLServerDBExists. That method builds a connection string,
 * opens a connect-only Database and runs a probe query. The probe's outcome, or the kind of
 * exception it raises, decides the true or false result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OpenAccess;
using ZenreTra.Sdk.Addin.VSAddin;
using ZenreTra.Sdk.Addin.Sql;
using OpenAccess.Exceptions;
using ZenreTra.Sdk.Addin.Model;
using ZenreTra.Sdk.Addin.Config;
using System.Collections;

namespace OpenAccess.Sdk.Addin.Sql
{
  class CreateDBCommands
	{
    /// <summary>
    /// Reads driver and backend from the project, then delegates to the other overload for the
    /// rest. Driver and backend are written even when that overload returns false.
    /// </summary>
    private static bool SetDBParameter(ref string dbName, ref string serverName, ref string userID, ref string password, ref bool integratedSecurity, ref string driver, ref string backend, VAProject project) {
      driver = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetDriver(project);
      backend = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetBackend(project);
      
      return SetDBParameter(ref dbName, ref serverName, ref userID, ref password, ref integratedSecurity, project);
    }

    /// <summary>
    /// Returns false for a project that is not on the VOA backend, leaving every ref argument
    /// untouched. A non-empty dbName passed in by the caller takes precedence over the configured
    /// name.
    /// </summary>
    private static bool SetDBParameter(ref string dbName, ref string serverName, ref string userID, ref string password, ref bool integratedSecurity, VAProject project) {
      if (!ZenreTra.Sdk.Addin.Config.ConfigHelper.IsVOABackend(project)) {
        return false;
      }
      
      if ((dbName == null) || (dbName == ""))
      {
        dbName = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetDatabaseName(project);
      }
      serverName = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetServerName(project);
      // Colons become commas, so "host:1433" is passed on as "host,1433".
      if (serverName.IndexOf(":") >= 0) {
        serverName = serverName.Replace(":", ",");
      }
      userID = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetUser(project);
      password = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetPassword(project);
      integratedSecurity = ZenreTra.Sdk.Addin.Config.ConfigHelper.GetIntegratedSecurity(project);
      return true;
    }

    /// <summary>
    /// Returns true once the probe query runs or fails in a tolerated way. Returns false on
    /// DatabaseNotFoundException or on the mysql error case below. Any other store error is
    /// rethrown as SQLUserException.
    /// </summary>
    private static bool DoesSQLServerDBExists(string databaseName, string serverName, string userId, string password, bool integratedSecurity, string driver, string backend, DomainCaller.CreateOrUpdateCaller createOrUpdateCaller)
    {
      Database db = null;
      IObjectScope os = null;
      bool exists = false;
      string connString = "";
      
      // The progress message is written only when the caller is the post-build event.
      if(createOrUpdateCaller == DomainCaller.CreateOrUpdateCaller.PostBuildEvent)
      {
        BaseAddin.Output.WriteOutputWindow("OpenAccess: Checking if database " + databaseName + " exists...", DomainCaller.projectSpecificVerbose);
      }

      // Repeats the colon-to-comma rewrite, so a raw server name passed straight in ends up in the
      // same form.
      serverName = serverName.Replace(':', ',');

      try
      {
        connString = string.Format("Backend={0};Server={1};Database={2};Driver={3};Integrated Security={4};", new object[] { backend, serverName, databaseName, driver, integratedSecurity.ToString() });

        if(!(integratedSecurity)) {
          if((userId.Length < 0) && (password.Length < 0)) {
            throw new SQLUserException("Check for existence of database " +
                                        databaseName +
                                        " failed. User Name or password could not be left empty.");
          }

          // Credentials are appended only without integrated security. The trailing ";" keeps the
          // string well formed before ";ConnectOnly=true;" is added.
          connString += "USER=" + userId;
          connString += ";PASSWORD=" + password;
          connString += ";";
        }

        db = OpenAccess.Database.Get(connString + ";ConnectOnly=true;");
        db.Properties.ConnectionTimeout = 0;
        os = db.GetObjectScope();
        // Enumerating the results is what forces the query to execute.
        IQuery query = os.GetSqlQuery("select * from testtable12345678", null, "");
        try
        {
          System.Collections.IEnumerable objects = query.Execute();
          foreach(object o in objects) {
          }
        }
        catch(DataStoreException dsex)
        { 
          // An error carrying this code or naming the probe table still proves the server
          // answered, so it counts as success. Any other error goes to the outer handler.
          if(!(dsex.Message.IndexOf("ORA-00942") > -1 || 
               dsex.Message.IndexOf("testtable12345678") > -1))
          {
            throw;
          }
        }
        exists = true;
      }
      catch (OpenAccess.Exceptions.DatabaseNotFoundException)
      {
      }
      catch (OpenAccess.Exceptions.DataStoreException ex)
      {
        // Rethrown inner errors land here too. The message gives server and user id but not the
        // password.
        if (ex.BackendError.Description.IndexOf("#42000") > -1 && backend == "mysql") {
          ;
        } else {
          throw new SQLUserException("Check for existence of database " +
                                        databaseName +
                                        " failed. Server name: " +
                                        serverName +
                                        ". User id: " +
                                        userId +
                                        ". " +
                                        ex.Message);
        }
      }
      finally
      {
        // The object scope is released on every path, including thrown ones.
        if (os != null)
        {
          os.Dispose();
          os = null;
        }
      }
      return exists;
    }
    
    /// <summary>
    /// The answer variable carries the integrated-security flag into DoesSQLServerDBExists. The
    /// &amp;&amp; skips any connection attempt when SetDBParameter returns false.
    /// </summary>
    internal static bool CheckForCreateOrUpdateDB(VAProject project)
    {
      bool answer = false;

      // Verbosity is set first, because DoesSQLServerDBExists writes output using
      // DomainCaller.projectSpecificVerbose.
      DomainCaller.setProjectVerbose(project);

      string driver = "";
      string dbName = "";
      string serverName = "";
      string userID = "";
      string password = "";
      string backend = "";
      return SetDBParameter(ref dbName, ref serverName, 
                     ref userID, ref password, 
                     ref answer,
                     ref driver, ref backend, project) &&
        DoesSQLServerDBExists(dbName, 
                       serverName, 
                       userID, 
                       password, 
                       answer, driver, 
                       backend,
                       DomainCaller.CreateOrUpdateCaller.PostBuildEvent);
    }

    /// <summary>
    /// All members are static; the instance constructor does nothing.
    /// </summary>
    public CreateDBCommands()
		{
		}
	}
}
