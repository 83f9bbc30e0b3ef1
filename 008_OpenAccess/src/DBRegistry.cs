/*
 * Caches Database objects under the URL or connection id string the caller passed. A string
 * containing a semicolon is taken as a URL. Anything else is a connection id, resolved to a URL
 * through configuration and then handed to the matching backend. The synchronized methods and the
 * cleanup thread's lock all use the registry instance as their monitor. SetActive(false) schedules
 * a database's adapter to be closed after its connection timeout, and a background thread polls
 * those deadlines.
 */
using System;
using System.Collections;
using OpenAccess.SPI;
using OpenAccess.Exceptions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

using System.Threading;

namespace OpenAccess
{
	internal class DBRegistry
	{
		private Hashtable dbs = new Hashtable();
		private bool exitListenerActivated = false;
		private const string urlIndicator = ";";
		/// <summary>
		/// Maps connection ids to URLs. The value "unknown" marks an id whose configuration lookup
		/// failed, so later requests fail at once until Remove clears it.
		/// </summary>
		private Hashtable conId2UrlMap= new Hashtable();
		private Thread dbCleanupThread = null;
        /// <summary>
        /// Maps each Database to the UTC tick deadline after which the cleanup thread closes its
        /// adapter. It is created on the first deactivation that schedules a close.
        /// </summary>
        private Hashtable inactiveDatabases = null;

		public DBRegistry ()
		{
		}

		/// <summary>
		/// Returns a string containing the indicator unchanged. Otherwise it returns the cached
		/// URL, which is null for an id never resolved and "unknown" for one that failed.
		/// </summary>
		internal string ConnectionId2URL(string conId) 
		{
			if(conId.IndexOf(urlIndicator) == -1) 			
			{
				return (string) conId2UrlMap[conId];
			}
			return conId;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal Database GetDatabase(string urlOrConnectionId, System.Xml.XmlElement configOverride) 
		{ 
			return GetDatabase(urlOrConnectionId, configOverride, null);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		internal Database GetDatabase(string urlOrConnectionId, System.Xml.XmlElement configOverride, Assembly[] entryAssemblies) 
		{
			Database db;
            db = (Database)dbs[urlOrConnectionId];
            if (db == null)
            {
				string url = null;
				string conId = null;
				OpenAccess.Config.ConfigManager cm = null;

				if(urlOrConnectionId.IndexOf(urlIndicator) == -1) 
				{
					url = (string) conId2UrlMap[urlOrConnectionId];

					if(url == null) 
					{
						cm = Backends.CreateRuntimeConfigManager(urlOrConnectionId, configOverride, entryAssemblies);
                        
                        try
                        {
							url = cm.MapConnectionId2Url();
							conId2UrlMap[urlOrConnectionId] = url;
                        }
                        catch (OpenAccess.Exceptions.ConfigurationException)
                        {
                            // Recording the failure means the next request for this id throws at
                            // the "unknown" branch without building a config manager again.
                            conId2UrlMap[urlOrConnectionId] = "unknown";
                            throw;
                        }
					}
					// Cached Unknown
					else if("unknown".Equals(url)) 
					{
						throw new OpenAccess.Exceptions.ConfigurationException("Connection " + urlOrConnectionId + " not found in config files");
					}

					// conId is set only for connection ids. cm is non-null only when this call
					// resolved the id, so an id already cached reaches the backend with conId but
					// no config manager.
					conId = urlOrConnectionId;
				}
				else 
				{
					url = urlOrConnectionId;
					
					// no conId to filter configuration.
				}
                                
				IBackend be = Backends.GetBackendForURL(url); 

				db = be.GetDatabase(url, conId, cm);

                dbs[urlOrConnectionId] = db;
            }

			// The ProcessExit handler is attached once per registry, on the first GetDatabase
			// call, whether or not a database was newly created.
			if(!exitListenerActivated)
			{
				exitListenerActivated = true;
				AppDomain.CurrentDomain.ProcessExit += new System.EventHandler(ExitListener);
			}

			return db;
		}

	 	[MethodImpl(MethodImplOptions.Synchronized)]
		internal void Remove (string urlOrConnectionId)
		{
			// Clears both caches for the key, so the next GetDatabase resolves it afresh,
			// including an id cached as unknown.
			dbs.Remove(urlOrConnectionId);
			if(conId2UrlMap.Contains(urlOrConnectionId)) 
            {
                conId2UrlMap.Remove(urlOrConnectionId);
			}
		}

		internal static void ExitListener(Object sender, EventArgs e)
		{
			Backends.OnExit();
		}


        /// <summary>
        /// Activating drops any pending close. Deactivating with a negative timeout schedules
        /// nothing, and a repeated deactivation replaces the earlier deadline.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void SetActive(Database db, bool value)
        {
            if (value)
            {
                if (inactiveDatabases != null && inactiveDatabases.Count > 0)
                {
                    inactiveDatabases.Remove(db);
                }
                return;
            }
            else
            {
                if (db.Properties.ConnectionTimeout < 0)
                {
                    return;
                }
                if (inactiveDatabases == null)
                {
                    inactiveDatabases = new Hashtable();
                }
                // The cleanup thread starts once, on the first scheduled close. It is a background
                // thread, so it does not keep the process alive.
                if (dbCleanupThread == null)
                {
                    ThreadStart threadStart = new ThreadStart(this.DBCleanupMethod);
                    Thread thread = new Thread(threadStart);
                    thread.IsBackground = true;
                    thread.Start();
                    dbCleanupThread = thread;
                }
                // One millisecond is 10,000 ticks, so the timeout counts in milliseconds: 5000
                // puts the deadline 50,000,000 ticks, five seconds, ahead.
                inactiveDatabases[db] = DateTime.UtcNow.Ticks + db.Properties.ConnectionTimeout * 10000;
            }
        }



        internal void DBCleanupMethod()
        {

            try
            {
                while (true)
                {
                    Thread.Sleep(200);
                    if (inactiveDatabases != null)
                    {
                        if (inactiveDatabases.Count > 0)
                        {
                            long realTime = DateTime.UtcNow.Ticks;
                            lock (this)
                            {
                                bool loopAgain = true;
                                // Removing an entry invalidates the Hashtable enumerator, so after
                                // each close the scan breaks and restarts until a full pass closes
                                // nothing.
                                while (loopAgain)
                                {
                                    loopAgain = false;
                                    foreach (Database db in inactiveDatabases.Keys)
                                    {
                                        if (realTime >= (long)inactiveDatabases[db])
                                        {
                                            try
                                            {
                                                db.Adapter.Close(false);
                                                inactiveDatabases.Remove(db);
                                                loopAgain = true;
                                                break;
                                            }
                                            catch (Exception exc)
                                            {
                                                // A failed close leaves the entry in the table, so
                                                // it is tried again on a later pass.
                                                Console.WriteLine(exc);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {

            }
            finally
            {
                Console.WriteLine("Terminate DBCleanupMethod");
            }
        }


	}
}
