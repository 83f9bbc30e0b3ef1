using System;
using com.valvirel.core.common;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The instances to detach: each OID once, with the state known for it and the fetch
	/// groups to follow from it.
	/// </summary>
	public class DetachStateContainer
	{
		private readonly java.util.ArrayList oids = new java.util.ArrayList();
		private readonly java.util.HashMap states = new java.util.HashMap();
		private readonly java.util.HashMap groups = new java.util.HashMap();

		public DetachStateContainer()
		{
		}

		/// <summary>Adds oid unless it is there already; a state given later fills in a missing
		/// one.</summary>
		public virtual void add(OID oid, State state, String[] fgNames)
		{
			if (oid == null)
				return;
			if (!states.containsKey(oid))
			{
				oids.add(oid);
				states.put(oid, state);
				groups.put(oid, fgNames);
			}
			else if (states.get(oid) == null && state != null)
			{
				states.put(oid, state);
			}
		}

		public virtual int size()
		{
			return oids.size();
		}

		public virtual OID getOID(int i)
		{
			return (OID) oids.get(i);
		}

		public virtual State getState(OID oid)
		{
			return (State) states.get(oid);
		}

		public virtual String[] getFetchGroups(OID oid)
		{
			return (String[]) groups.get(oid);
		}
	}
}
