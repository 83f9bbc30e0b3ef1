using System;
using com.valvirel.core.common;

namespace com.valvirel.core.server
{
	/// <summary>
	/// The instances to delete at the next store: their OIDs and, where known, the state read
	/// for them (used to delete rows of other tables, e.g. link tables).
	/// </summary>
	public sealed class DeletePacket
	{
		private OID[] oids = new OID[10];
		private State[] states = new State[10];
		private int size;

		public DeletePacket()
		{
		}

		public void add(OID oid, State state)
		{
			if (size == oids.Length)
			{
				Array.Resize(ref oids, size * 2);
				Array.Resize(ref states, size * 2);
			}
			oids[size] = oid;
			states[size++] = state;
		}

		public int getSize()
		{
			return size;
		}

		public bool isEmpty()
		{
			return size == 0;
		}

		public OID getOID(int i)
		{
			return oids[i];
		}

		public State getState(int i)
		{
			return states[i];
		}

		public void clear()
		{
			for (int i = 0; i < size; i++)
			{
				oids[i] = null;
				states[i] = null;
			}
			size = 0;
		}
	}
}
