/*
 * Filters a state-manager enumeration down to the entries the container reports as named, passing
 * those entries through unchanged.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess {

	internal class OSMRootFilter : IEnumerator {
		// object var
	
		private IEnumerator enu; // original enumerator to fetch state managers
		private ObjectContainer container;
    
		// ctor
		internal OSMRootFilter (IEnumerator i, ObjectContainer c) {
			enu = i;
			container = c;
		}

		// IEnumerator methods
		void IEnumerator.Reset () {
			enu.Reset();
		}

		bool IEnumerator.MoveNext() {
			while (enu.MoveNext()) {
				OpenAccess.RT.DisconnectedStateManager dsm = (OpenAccess.RT.DisconnectedStateManager)enu.Current; 
				// Entries that are not named are skipped, so MoveNext may advance the inner
				// enumerator several times per call.
				if (container.IsNamed(dsm)) return true;
			}
			return false;
		}

		Object IEnumerator.Current {
			get {
				return enu.Current;
			}
		}
	}
}
