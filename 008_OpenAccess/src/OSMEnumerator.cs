using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess {

	/**
	 * Enumerator for state managers.
	 * @version 1.0
	 */
	internal class OSMEnumerator : IEnumerator {
		// object var
	
		private IEnumerator enu; // original enumerator to fetch state managers
		/// <summary>
		/// Entries whose state manager cannot be assigned to this type are skipped; the null case
		/// is decided by CanBeAssignedTo.
		/// </summary>
		private Type scope; // limit objects for casting
		        
		// ctor

		internal OSMEnumerator (IEnumerator i, Type _scope) {
			enu = i;
			scope = _scope;
		}

		// IEnumerator methods
		void IEnumerator.Reset () {
			enu.Reset();
		}

		bool IEnumerator.MoveNext() {
			while (enu.MoveNext()) {
				// Each element must be a DisconnectedStateManager, otherwise the cast throws.
				OpenAccess.RT.DisconnectedStateManager dsm = (OpenAccess.RT.DisconnectedStateManager)enu.Current; 
				if (dsm.CanBeAssignedTo(scope)) return true;
			}
			return false;
		}

		Object IEnumerator.Current {
			get {
				// Returns the managed object, not the state manager that MoveNext tested.
				com.valvirel.spi.OfflineStateManager osm = (OpenAccess.RT.DisconnectedStateManager)enu.Current;
				return osm.getPersistenceCapable ();
			}
		}
	}
}
