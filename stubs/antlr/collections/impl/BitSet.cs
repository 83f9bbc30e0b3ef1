// Stand-in for antlr 2.7's runtime class antlr.collections.impl.BitSet (no served package carries
// antlr 2's API); written from its callers, the token sets of the OQL parser and walkers in
// 012_OpenAccess/src/OpenAccess/RT/OQL.
namespace antlr.collections.impl {
	/// <summary>
	/// A set of token types: bit n of the words (64 per word) stands for type n.
	/// </summary>
	public class BitSet {
		private readonly long[] dataBits;

		public BitSet(long[] bits) {
			dataBits = bits;
		}

		public bool member(int el) {
			if (el < 0) {
				return false;
			}
			int n = el >> 6;
			if (n >= dataBits.Length) {
				return false;
			}
			return (dataBits[n] & (1L << (el & 63))) != 0;
		}
	}
}
