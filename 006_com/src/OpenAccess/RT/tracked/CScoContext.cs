using System;
using com.valvirel.core.jdo;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// Where a tracked blob lives: its owning instance, the owner's state manager and the field
	/// number of the blob field, so that a change to the blob marks that field dirty.
	/// </summary>
	public class CScoContext
	{
		private PersistenceCapable owner;
		private ValvirelStateManager sm;
		private readonly int managedFieldNo;

		public CScoContext(PersistenceCapable owner, ValvirelStateManager sm, int managedFieldNo)
		{
			this.owner = owner;
			this.sm = sm;
			this.managedFieldNo = managedFieldNo;
		}

		public virtual Object getOwner()
		{
			return owner;
		}

		/// <summary>Marks the blob field of the owner dirty.</summary>
		public virtual void makeDirty()
		{
			if (sm != null)
				sm.makeDirty(owner, managedFieldNo);
		}

		/// <summary>Cuts the links to the owner.</summary>
		public virtual void release()
		{
			owner = null;
			sm = null;
		}
	}
}
