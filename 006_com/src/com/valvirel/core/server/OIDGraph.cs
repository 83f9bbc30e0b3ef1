using System;
using com.valvirel.core.common;
using com.valvirel.core.util;

namespace com.valvirel.core.server
{
	/// <summary>
	/// The instances of one store and the references between them (edges from a state to the
	/// instances its pass 1 reference fields refer to). sort() orders them so that every
	/// instance comes after the instances it refers to, which is the order new rows must be
	/// inserted in when foreign keys are checked. Instances in a reference cycle keep their
	/// order.
	/// </summary>
	public class OIDGraph
	{
		private readonly OID[] oids;
		private readonly State[] states;
		private readonly State[] origStates;
		private readonly int size;
		private readonly java.util.HashMap index = new java.util.HashMap();

		public OIDGraph(OID[] oids, State[] states, State[] origStates, int size)
		{
			this.oids = oids;
			this.states = states;
			this.origStates = origStates;
			this.size = size;
			for (int i = 0; i < size; i++)
				index.put(oids[i], new java.lang.Integer(i));
		}

		/// <summary>Position of oid in the graph, or -1.</summary>
		public virtual int indexOf(OID oid)
		{
			java.lang.Integer i = (java.lang.Integer) index.get(oid);
			return i == null ? -1 : i.intValue();
		}

		/// <summary>Reorders the arrays the graph was built from (depth first, referenced
		/// instances first).</summary>
		public virtual void sort()
		{
			int[][] edges = new int[size][];
			for (int i = 0; i < size; i++)
			{
				IntArray e = new IntArray(4);
				if (states[i] != null)
					states[i].findDirectEdges(this, e);
				edges[i] = e.toArray();
			}
			int[] mark = new int[size];
			int[] order = new int[size];
			int n = 0;
			for (int i = 0; i < size; i++)
				n = visit(i, edges, mark, order, n);
			OID[] o2 = new OID[size];
			State[] s2 = new State[size];
			State[] os2 = new State[size];
			for (int k = 0; k < size; k++)
			{
				o2[k] = oids[order[k]];
				s2[k] = states[order[k]];
				os2[k] = origStates[order[k]];
			}
			Array.Copy(o2, oids, size);
			Array.Copy(s2, states, size);
			Array.Copy(os2, origStates, size);
		}

		private static int visit(int i, int[][] edges, int[] mark, int[] order, int n)
		{
			if (mark[i] != 0)
				return n;
			mark[i] = 1;
			int[] e = edges[i];
			for (int k = 0; k < e.Length; k++)
			{
				if (e[k] != i)
					n = visit(e[k], edges, mark, order, n);
			}
			mark[i] = 2;
			order[n++] = i;
			return n;
		}
	}
}
