/*
 * Pairs an extent name with its class metadata. getClassName and ToString handle missing metadata
 * by returning null or an unknown-type message.
 */
using System;

namespace OpenAccess.RT {
	internal sealed class OQLExtentDefinition {
		public String extentName;
		public com.valvirel.core.metadata.ClassMetaData cmd;

		public OQLExtentDefinition(String extentName, com.valvirel.core.metadata.ClassMetaData cmd) {
			this.extentName = extentName;
			this.cmd = cmd;
		}

		public String getName() {
			return extentName;
		}

		public String getClassName() {
			if (cmd != null) {
				return cmd.qname;
			} else {
				return null;
			}
		}

		public override String ToString() {
			if (cmd != null) {
				return "Extent " + getName() + " for class " + cmd.qname;
			} else {
				return "Extent of unknown type";
			}
		}
	}
}
