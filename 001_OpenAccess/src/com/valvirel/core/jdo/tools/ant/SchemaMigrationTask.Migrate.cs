using System;
namespace com.valvirel.core.jdo.tools.ant
{
	public partial class SchemaMigrationTask
	{
		/// <summary>
		/// Compare the tables of the model with the database and write the SQL that brings the
		/// database up to date to the output file; with direct the script is also run. Nothing is
		/// run when the schema already matches.
		/// </summary>
		private void migrateDatabase()
		{
			if (!(innermostSmf is com.valvirel.core.jdbc.JdbcStorageManagerFactory))
				return;
			com.valvirel.core.jdbc.JdbcStorageManager sm = (com.valvirel.core.jdbc.JdbcStorageManager)innermostSmf.getStorageManager();
			try
			{
				com.valvirel.core.jdbc.sql.SqlDriver sqlDriver = sm.getSqlDriver();
				com.valvirel.core.jdbc.JdbcConnectionSource src = sm.getJdbcConnectionSource();
				System.String fileName = getFileName(sqlDriver);
				java.io.File file;
				if (outPutdir != null)
				{
					assureDir(outPutdir);
					file = new java.io.File(outPutdir, fileName);
				}
				else
				{
					file = new java.io.File(fileName);
				}
				completePath = file.getAbsolutePath();

				OpenAccess.RT.sql.Connection con = null;
				try
				{
					logInfo("Checking schema on " + src.getURL());
					con = src.getConnection(false, false);
					java.io.StringWriter errors = new java.io.StringWriter();
					java.io.StringWriter fix = new java.io.StringWriter();
					java.io.PrintWriter epw = new java.io.PrintWriter(errors);
					java.io.PrintWriter fpw = new java.io.PrintWriter(fix);
					bool ok = sqlDriver.checkDDL(sm.getJdbcMetaData().getTables(), con, epw, fpw, controlParams);
					epw.flush();
					fpw.flush();
					System.String script = fix.ToString();
					java.io.PrintWriter @out = new java.io.PrintWriter(new java.io.FileWriter(file));
					try
					{
						@out.print(script);
					}
					finally
					{
						@out.close();
					}
					if (ok)
					{
						logInfo("Schema is up to date");
						return;
					}
					logInfo(errors.ToString());
					logInfo("Migration script written to " + completePath);
					if (direct)
						runScript(con, script);
				}
				finally
				{
					if (con != null)
					{
						try
						{
							src.returnConnection(con);
						}
						catch (OpenAccess.RT.sql.SQLException)
						{
						}
					}
				}
			}
			finally
			{
				innermostSmf.returnStorageManager(sm);
			}
		}
	}
}
