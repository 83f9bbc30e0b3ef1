using System;
namespace com.valvirel.core.jdo.tools.ant
{
	public partial class SchemaMigrationTask:JdoTaskBase
	{
		private com.valvirel.core.jdbc.sql.diff.ControlParams controlParams = null;
		/// <summary>
		/// Every schema check is on by default; each setter can turn one off.
		/// </summary>
		private bool checkLength = System.Convert.ToBoolean(true);
		private bool checkType = System.Convert.ToBoolean(true);
		private bool checkScale = System.Convert.ToBoolean(true);
		private bool checkNulls = System.Convert.ToBoolean(true);
		private bool checkPK = System.Convert.ToBoolean(true);
		private bool checkIndex = System.Convert.ToBoolean(true);
		private bool checkConstraint = System.Convert.ToBoolean(true);
		private bool checkExtraColumns = System.Convert.ToBoolean(true);
		private System.String outPutdir = null;
		/// <summary>
		/// Off by default.
		/// </summary>
		private bool direct = System.Convert.ToBoolean(false);
		public System.String outName = null;
		private System.String completePath;
		
		/// <summary> Specify the dir that the generated SQLScript to be put in.</summary>
		/// <param name="dir">the output Directory name.
		/// </param>
		virtual public void  setOutputdir(System.String dir)
		{
			outPutdir = dir;
		}
		
		/// <summary> this is the path of the generated SQL Script.
		/// If the outName is not set, a file name is computed from
		/// the SQL driver name and the current time.
		/// </summary>
		/// <param name="o">output file name(optional) </param>
		virtual public void  setOut(System.String o)
		{
			outName = o;
		}
		
		/// <summary> Called by the projects to let the task know which file is
		/// generated. This might be used when you need to run the file
		/// immediately after the task is executed.
		/// </summary>
		/// <returns> the pathname of the file generated in the last run.
		///
		/// </returns>
		virtual public System.String getOutputName()
		{
			System.String path = completePath;
			return path;
		}
		
		/// <summary> Specify the direct relation ship </summary>
		/// <param name="direct">the direct flag
		/// </param>
		virtual public void  setDirect(bool direct)
		{
			this.direct = direct;
		}
		
		/// <summary>
		/// The datastore value is accepted but not stored.
		/// </summary>
		virtual public void  setDatastore(System.String datastore)
		{
		}
		
		virtual public void  setCheckConstraint(bool checkConstraint)
		{
			this.checkConstraint = checkConstraint;
		}
		
		virtual public void  setCheckExtraColumns(bool checkExtraColumns)
		{
			this.checkExtraColumns = checkExtraColumns;
		}
		
		virtual public void  setCheckIndex(bool checkIndex)
		{
			this.checkIndex = checkIndex;
		}
		
		virtual public void  setCheckLength(bool checkLength)
		{
			this.checkLength = checkLength;
		}
		
		virtual public void  setCheckNulls(bool checkNulls)
		{
			this.checkNulls = checkNulls;
		}
		
		virtual public void  setCheckPK(bool checkPK)
		{
			this.checkPK = checkPK;
		}
		
		virtual public void  setCheckScale(bool checkScale)
		{
			this.checkScale = checkScale;
		}
		
		virtual public void  setCheckType(bool checkType)
		{
			this.checkType = checkType;
		}
		
		virtual public void  setOutPutdir(System.String outPutdir)
		{
			this.outPutdir = outPutdir;
		}
		
		public override void  execute()
		{
			// The base task runs first; the check flags are then copied into a new ControlParams
			// on every run, so setter calls made before this run take effect.
			base.execute();
			controlParams = new com.valvirel.core.jdbc.sql.diff.ControlParams();
			controlParams.setCheckConstraint(checkConstraint);
			controlParams.setCheckExtraColumns(checkExtraColumns);
			controlParams.setCheckIndex(checkIndex);
			controlParams.setCheckLength(checkLength);
			controlParams.setCheckNulls(checkNulls);
			controlParams.setCheckPK(checkPK);
			controlParams.setCheckScale(checkScale);
			controlParams.setCheckType(checkType);
			
			migrateDatabase();
		}
		
		/// <param name="sqlDriver">extractor to figure out file name </param>
		private System.String getFileName(com.valvirel.core.jdbc.sql.SqlDriver sqlDriver)
		{
			// The computed name is stored back into outName, so later calls on this task reuse the
			// same name instead of making a new timestamp. Example: driver name "x" at 2:05:09 PM
			// gives "Schema_Migration_x_2024-01-31_14-05-09.sql".
			if (outName == null)
				//if not specified, compute the SQL Script file name.
			{
				java.text.SimpleDateFormat format = new java.text.SimpleDateFormat("yyyy-MM-dd_HH-mm-ss");
				outName = new System.Text.StringBuilder().Append("Schema_Migration_").Append(sqlDriver.getName()).Append("_").Append(format.format(new java.util.Date())).Append(".sql").ToString();
			}
			System.String fileName = outName;
			return fileName;
		}
		
		private void  assureDir(System.String d)
		{
			java.io.File f = new java.io.File(d);
			if (f.exists())
			{
				if (!f.isDirectory())
					throw new java.io.IOException(new System.Text.StringBuilder().Append("The path '").Append(d).Append("' is not a directory.").ToString());
			}
			else
			{
				// mkdir creates only the last path element, so this fails when the parent folder
				// does not exist yet.
				if (!f.mkdir())
					throw new java.io.IOException(new System.Text.StringBuilder().Append("Unable to generate directory '").Append(d).Append("'.").ToString());
			}
		}
		
		/// <summary> sql Script runner </summary>
		/// <exception cref=""> Exception </exception>
		public virtual void  runScript(OpenAccess.RT.sql.Connection con, System.String script)
		{
			// Leave any open transaction by rolling it back, then switch to auto-commit, so each
			// script statement commits as soon as it runs and nothing pending from earlier work is
			// committed with the script.
			if (!con.getAutoCommit())
			{
				con.rollback();
				con.setAutoCommit(true);
			}
			
			SQLScriptParser parser = new SQLScriptParser();
			java.util.ArrayList cmds = parser.parse(script, true);
			
			java.util.Iterator it = cmds.iterator(); // parts  iterator
			
			while (it.hasNext())
			{
				SQLScriptParser.SQLScriptPart part = (SQLScriptParser.SQLScriptPart) it.next();
				logInfo(new System.Text.StringBuilder().Append("Executing: ").Append(part.getSql()).ToString());
				
				OpenAccess.RT.sql.Statement stmt = null;
				
				try
				{
					stmt = con.createStatement();
					// Statements run in parse order and there is no catch here, so the first
					// failing statement ends the run; earlier statements stay committed because
					// auto-commit is on.
					stmt.execute(part.getSql());
				}
				finally
				{
					// A failure while closing is ignored so it cannot hide the exception from
					// execute or stop the loop after a statement that ran.
					try
					{
						if (stmt != null)
							stmt.close();
					}
					catch (OpenAccess.RT.sql.SQLException)
					{
					}
				}
			}
		}
	}
}
