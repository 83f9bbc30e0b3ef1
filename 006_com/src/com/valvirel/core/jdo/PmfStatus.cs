/*
 * A serializable holder for a server name, a date and free and total memory counts in K. Only the
 * server value has a setter; the other three fields are read through getters.
 */
using System;
using java.io;
using java.util;
namespace com.valvirel.core.jdo {

	 /**
	  * Information about the health of the pmf.
	  */
	public class PmfStatus : Serializable {

        private String server;
        private Date date;
        private int freeK;
        private int totalK;

        public virtual String getServer() {
            return this.server;
        }

        public virtual void setServer(String server) {
            this.server = server;
        }

        public virtual Date getDate() {
            return date;
        }

        /// <summary>
        /// Returned exactly as stored, with no conversion from K to another unit.
        /// </summary>
        public virtual int getFreeK() {
            return freeK;
        }
        public virtual int getTotalK() {
            return totalK;
        }
    }

}
