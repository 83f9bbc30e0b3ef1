/*
 * Exposes a database's connection timeout by reading and writing it straight through to the
 * database's adapter, keeping no value of its own.
 */
using OpenAccess.SPI;

namespace OpenAccess
{
    internal class DatabaseProperties : IDatabaseProperties
    {
        protected Database db;
        internal DatabaseProperties(Database _db)
        {
            db = _db;
        }

        public long ConnectionTimeout 
        {
            get { 
                return db.Adapter.ConnectionTimeout; 
            }
            set {
                db.Adapter.ConnectionTimeout = value; 
            }
        }

        
    }
}
