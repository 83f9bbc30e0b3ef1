/*
 * Splits a JDOQL query's character stream into numbered tokens. Punctuation, operators and fixed
 * words are recognised by a chain of string-literal DFA methods, jjMoveStringLiteralDfa0_0 through
 * jjMoveStringLiteralDfa9_0. Each step reads one more character and narrows a bit set of candidate
 * kinds, where bit n of active0 is kind n and bit n of active1 is kind 64+n. When no literal can
 * continue, jjStopStringLiteralDfa_0 picks a state for jjMoveNfa_0, which goes on matching the
 * longer patterns. The fields jjmatchedKind and jjmatchedPos hold the best match found so far, and
 * jjFillToken turns that match into a Token.
 */
namespace com.valvirel.core.jdo.query
{

using System;

	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/query/JDOQLParserConstants;")]
	public partial class JDOQLParserTokenManager : JDOQLParserConstants
	{
		/// <summary>
		/// Sets the stream for debugging output, which the constructor first points at standard
		/// output.
		/// </summary>
		public virtual void  setDebugStream(java.io.PrintStream ds)
		{
			this.debugStream = ds;
		}
		/// <summary>
		/// Given the candidate literal kinds still live after pos+1 characters, returns the NFA
		/// state to continue in, or -1 if none applies. Where the consumed text could also be kind
		/// 42, it records kind 42 as a provisional match. For example, at pos 0 with bit 31 live,
		/// it sets kind 42 and returns state 14.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjStopStringLiteralDfa_0(int pos, long active0, long active1)
		{
			switch (pos)
			{
				
				case 0: 
					// A live kind 70 (active1 bit 6) resumes in state 41, the same state
					// jjMoveStringLiteralDfa0_0 uses after matching kind 70.
					if ((active1 & (long) (0x0000000000000040L)) != 0L)
						
						return 41;
					if ((active0 & (long) (0x0000000080000000L)) != 0L)
					{
						
						jjmatchedKind = 42;
						return 14;
					}
					if ((active0 & (long) (0x000000807bfffe00L)) != 0L)
					{
						
						jjmatchedKind = 42;
						return 24;
					}
					if ((active0 & (long) (0x0040000000000000L)) != 0L)
						
						return 4;
					if ((active0 & (long) (0x0000000004000000L)) != 0L)
					{
						
						jjmatchedKind = 42;
						return 18;
					}
					// None of the remaining candidates maps to an NFA state, so the caller stops
					// with what is already recorded.
					return - 1;
				
				case 1: 
					// These bits belong to literals that were already recorded as complete at this
					// length, so matching only continues in state 24 and the recorded kind is
					// kept.
					if ((active0 & (long) (0x0000000000100400L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x00000080ffeffa00L)) != 0L)
					{
						// Kind 42 is recorded only if no match already ends at position 1, so a
						// literal recorded there first, such as kind 20 in
						// jjMoveStringLiteralDfa1_0, is not overwritten.
						if (jjmatchedPos != 1)
						{
							
							jjmatchedKind = 42;
							jjmatchedPos = 1;
						}
						
						return 24;
					}
					return - 1;
				
				case 2:  
					if ((active0 & (long) (0x000000001009c000L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x00000080efe63e00L)) != 0L)
					{
						
						jjmatchedKind = 42;
						jjmatchedPos = 2;
						return 24;
					}
					return - 1;
				
				case 3:  
					if ((active0 & (long) (0x00000080a0c00000L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x000000004f263e00L)) != 0L)
					{
						
						jjmatchedKind = 42;
						jjmatchedPos = 3;
						return 24;
					}
					return - 1;
				
				case 4:  
					if ((active0 & (long) (0x0000000044061000L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x000000000b202e00L)) != 0L)
					{
						// Same guard as at position 1: jjMoveStringLiteralDfa4_0 can record kind
						// 18 at position 4 and still go on looking for a longer literal.
						if (jjmatchedPos != 4)
						{
							
							jjmatchedKind = 42;
							jjmatchedPos = 4;
						}
						
						return 24;
					}
					return - 1;
				
				case 5:  
					if ((active0 & (long) (0x000000000a002000L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x0000000001200e00L)) != 0L)
					{
						
						jjmatchedKind = 42;
						jjmatchedPos = 5;
						return 24;
					}
					return - 1;
				
				case 6:  
					if ((active0 & (long) (0x0000000000200000L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x0000000001000e00L)) != 0L)
					{
						
						jjmatchedKind = 42;
						jjmatchedPos = 6;
						return 24;
					}
					return - 1;
				
				case 7:  
					if ((active0 & (long) (0x0000000000000a00L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x0000000001000400L)) != 0L)
					{
						
						jjmatchedKind = 42;
						jjmatchedPos = 7;
						return 24;
					}
					return - 1;
				
				case 8:  
					if ((active0 & (long) (0x0000000000000400L)) != 0L)
						
						return 24;
					if ((active0 & (long) (0x0000000001000000L)) != 0L)
					{
						
						jjmatchedKind = 42;
						jjmatchedPos = 8;
						return 24;
					}
					return - 1;
				
				// No literal candidate is longer than ten characters, so positions past 8 never
				// reach an NFA state.
				default:  
					return - 1;
				
			}
		}
		/// <summary>
		/// Falls back from the literal DFA to the NFA, starting at the state chosen for the
		/// candidates that remain, at position pos+1.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjStartNfa_0(int pos, long active0, long active1)
		{
			return jjMoveNfa_0(jjStopStringLiteralDfa_0(pos, active0, active1), pos+1);
		}
		/// <summary>
		/// Records a literal that cannot be extended, and returns the number of characters
		/// consumed.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjStopAtPos(int pos, int kind)
		{
			
			jjmatchedKind = kind;
			jjmatchedPos = pos;
			return pos + 1;
		}
		/// <summary>
		/// Records kind as matched at pos, then reads one more character and lets the NFA try to
		/// extend the match from state. A longer NFA match can replace the recorded kind.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjStartNfaWithStates_0(int pos, int kind, int state)
		{
			
			jjmatchedKind = kind;
			jjmatchedPos = pos;
			try
			{
				curChar = input_stream.readChar();
			}
			catch (java.io.IOException e)
			{
				// End of input keeps the literal already recorded, which is pos+1 characters long.
				return pos + 1;
			}
			return jjMoveNfa_0(state, pos+1);
		}
		/// <summary>
		/// Entry point for a token: switches on the first character's code. Single-character tokens
		/// stop at once. Characters that may begin a two-character operator record the
		/// one-character kind as a fallback and pass the two-character candidate bit on. Letters
		/// pass the set of fixed words that begin with them.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa0_0()
		{
			switch ((int) curChar)
			{
				
				case 33:  
					// For '!' (code 33), kind 57 stands unless the next character completes the
					// kind 62 candidate.
					jjmatchedKind = 57;
					return jjMoveStringLiteralDfa1_0(0x4000000000000000L, 0x0L);
				
				case 36:  
					return jjStopAtPos(0, 53);
				
				case 37:  
					return jjStopAtPos(0, 73);
				
				case 38:  
					jjmatchedKind = 71;
					return jjMoveStringLiteralDfa1_0(0x0L, 0x1L);
				
				case 40:  
					return jjStopAtPos(0, 45);
				
				case 41:  
					return jjStopAtPos(0, 46);
				
				case 42:  
					return jjStopAtPos(0, 69);
				
				case 43:  
					jjmatchedKind = 65;
					return jjMoveStringLiteralDfa1_0(0x0L, 0x4L);
				
				case 44:  
					return jjStopAtPos(0, 52);
				
				case 45:  
					jjmatchedKind = 67;
					return jjMoveStringLiteralDfa1_0(0x0L, 0x10L);
				
				case 46:  
					// '.' and '/' are recorded as literals, but the NFA may still continue from
					// states 4 and 41 and replace them with a longer match.
					return jjStartNfaWithStates_0(0, 54, 4);
				
				case 47:  
					return jjStartNfaWithStates_0(0, 70, 41);
				
				case 59:  
					return jjStopAtPos(0, 51);
				
				case 60:  
					jjmatchedKind = 56;
					return jjMoveStringLiteralDfa1_0(0x1000000000000000L, 0x0L);
				
				case 61:  
					return jjMoveStringLiteralDfa1_0(0x800000000000000L, 0x0L);
				
				case 62:  
					jjmatchedKind = 55;
					return jjMoveStringLiteralDfa1_0(0x2000000000000000L, 0x0L);
				
				case 91:  
					return jjStopAtPos(0, 49);
				
				case 93:  
					return jjStopAtPos(0, 50);
				
				// For 'a', bits 9, 10, 16 and 20 are the kinds whose literal begins with that
				// letter.
				case 97:  
					return jjMoveStringLiteralDfa1_0(0x0000000000110600L, 0x0L);
				
				case 98:  
					return jjMoveStringLiteralDfa1_0(0x0000000000600000L, 0x0L);
				
				case 99:  
					return jjMoveStringLiteralDfa1_0(0x0000000000860000L, 0x0L);
				
				case 100:  
					return jjMoveStringLiteralDfa1_0(0x0000000003000800L, 0x0L);
				
				case 102:  
					return jjMoveStringLiteralDfa1_0(0x0000000004000000L, 0x0L);
				
				case 103:  
					return jjMoveStringLiteralDfa1_0(0x0000000000001000L, 0x0L);
				
				case 104:  
					return jjMoveStringLiteralDfa1_0(0x0000000000002000L, 0x0L);
				
				case 105:  
					return jjMoveStringLiteralDfa1_0(0x0000000018000000L, 0x0L);
				
				case 108:  
					return jjMoveStringLiteralDfa1_0(0x0000000020000000L, 0x0L);
				
				case 109:  
					return jjMoveStringLiteralDfa1_0(0x000000000000c000L, 0x0L);
				
				case 110:  
					return jjMoveStringLiteralDfa1_0(0x0000008000000000L, 0x0L);
				
				case 115:  
					return jjMoveStringLiteralDfa1_0(0x0000000040080000L, 0x0L);
				
				case 116:  
					return jjMoveStringLiteralDfa1_0(0x0000000080000000L, 0x0L);
				
				case 123:  
					return jjStopAtPos(0, 47);
				
				case 124:  
					jjmatchedKind = 72;
					// The unchecked cast is needed because bit 63 makes the constant negative as a
					// signed long.
					return jjMoveStringLiteralDfa1_0(unchecked((long) 0x8000000000000000L), 0x0L);
				
				case 125:  
					return jjStopAtPos(0, 48);
				
				case 126:  
					return jjStopAtPos(0, 58);
				
				default:  
					// Any other character starts the NFA from state 0 with nothing recorded yet.
					return jjMoveNfa_0(0, 0);
				
			}
		}
		/// <summary>
		/// Second literal step. It reads the next character and either completes a two-character
		/// operator or narrows the letter candidates for the next step. On a character that matches
		/// no candidate, it falls back to the NFA.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa1_0(long active0, long active1)
		{
			try
			{
				curChar = input_stream.readChar();
			}
			catch(java.io.IOException e)
			{
				// At end of input, only the provisional kind recorded by jjStopStringLiteralDfa_0
				// is kept, and the return value is ignored. One character was consumed.
				jjStopStringLiteralDfa_0(0, active0, active1);
				return 1;
			}
			switch ((int) curChar)
			{
				
				case 38: 
					if ((active1 & (long) (0x0000000000000001L)) != 0L)
						return jjStopAtPos(1, 64);
					break;
				
				case 43: 
					if ((active1 & (long) (0x0000000000000004L)) != 0L)
						return jjStopAtPos(1, 66);
					break;
				
				case 45: 
					if ((active1 & (long) (0x0000000000000010L)) != 0L)
						return jjStopAtPos(1, 68);
					break;
				
				// '=' completes whichever of the kinds 59 to 62 was started by the first
				// character, which jjMoveStringLiteralDfa0_0 signalled with a single bit.
				case 61: 
					if ((active0 & (long) (0x800000000000000L)) != 0L)
						return jjStopAtPos(1, 59);
					else if ((active0 & (long) (0x1000000000000000L)) != 0L)
						return jjStopAtPos(1, 60);
					else if ((active0 & (long) (0x2000000000000000L)) != 0L)
						return jjStopAtPos(1, 61);
					else if ((active0 & (long) (0x4000000000000000L)) != 0L)
						return jjStopAtPos(1, 62);
					break;
				
				case 97: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000006000L, active1, 0L);
				
				case 98: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000000200L, active1, 0L);
				
				case 101: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000001000000L, active1, 0L);
				
				case 104: 
					return jjMoveStringLiteralDfa2_0(active0, 0x00000000c0800000L, active1, 0L);
				
				case 105: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000008800L, active1, 0L);
				
				case 108: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000004000000L, active1, 0L);
				
				case 109: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000008000000L, active1, 0L);
				
				case 110: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000010000000L, active1, 0L);
				
				case 111: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000022260000L, active1, 0L);
				
				case 114: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000001000L, active1, 0L);
				
				case 115: 
					// Kind 20 is already complete after two characters, so it is recorded before
					// the longer kind 10 is pursued.
					if ((active0 & (long) (0x0000000000100000L)) != 0L)
					{
						
						jjmatchedKind = 20;
						jjmatchedPos = 1;
					}
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000000400L, active1, 0L);
				
				case 117: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000008000080000L, active1, 0L);
				
				case 118: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000010000L, active1, 0L);
				
				case 121: 
					return jjMoveStringLiteralDfa2_0(active0, 0x0000000000400000L, active1, 0L);
				
				case 124: 
					if ((active0 & unchecked((long) (0x8000000000000000L))) != 0L)
						return jjStopAtPos(1, 63);
					break;
				
			}
			// The next character fits no candidate, so matching resumes from the state for the
			// candidates live after one character.
			return jjStartNfa_0(0, active0, active1);
		}
		/// <summary>
		/// Later literal steps share one shape. They intersect the candidates allowed by the
		/// character just read (active0 &amp;= old0), stop if none are left, read the next
		/// character, and either finish a word, pass a smaller set on, or fall back to the NFA.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa2_0(long old0, long active0, long old1, long active1)
		{
			// An empty intersection means the character just read ended every candidate, so the
			// previous set old0 decides the NFA state.
			if (((active0 &= old0) | (active1 &= old1)) == 0L)
				return jjStartNfa_0(0, old0, old1); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				// From here on active1 is dropped: every literal still pending after two
				// characters sits in active0.
				jjStopStringLiteralDfa_0(1, active0, 0L);
				return 2;
			}
			switch ((int) curChar)
			{
				
				case 97: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000000800000L);
				
				case 99: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000000000400L);
				
				case 103: 
					if ((active0 & (long) (0x0000000000010000L)) != 0L)
						return jjStartNfaWithStates_0(2, 16, 24);
					break;
				
				case 105: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000080000000L);
				
				case 108: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000008000000000L);
				
				case 109: 
					if ((active0 & (long) (0x0000000000080000L)) != 0L)
						return jjStartNfaWithStates_0(2, 19, 24);
					break;
				
				case 110: 
					if ((active0 & (long) (0x0000000000008000L)) != 0L)
						return jjStartNfaWithStates_0(2, 15, 24);
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000020000000L);
				
				case 111: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000044201000L);
				
				case 112: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000008000000L);
				
				case 115: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000001000a00L);
				
				case 116: 
					if ((active0 & (long) (0x0000000010000000L)) != 0L)
						return jjStartNfaWithStates_0(2, 28, 24);
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000000400000L);
				
				case 117: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000002060000L);
				
				case 118: 
					return jjMoveStringLiteralDfa3_0(active0, 0x0000000000002000L);
				
				case 120: 
					if ((active0 & (long) (0x0000000000004000L)) != 0L)
						return jjStartNfaWithStates_0(2, 14, 24);
					break;
				
			}
			return jjStartNfa_0(1, active0, 0L);
		}
		/// <summary>
		/// Third step. For example, "all" followed by 'l' reaches kind 39 through bit 39
		/// (0x8000000000), which is then handed to state 24 for possible extension.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa3_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(1, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(2, active0, 0L);
				return 3;
			}
			switch ((int) curChar)
			{
				
				case 97: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000004000000L);
				
				case 98: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000002000000L);
				
				case 99: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000001000000L);
				
				case 101: 
					if ((active0 & (long) (0x0000000000400000L)) != 0L)
						return jjStartNfaWithStates_0(3, 22, 24);
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000000000400L);
				
				case 103: 
					if ((active0 & (long) (0x0000000020000000L)) != 0L)
						return jjStartNfaWithStates_0(3, 29, 24);
					break;
				
				case 105: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000000002000L);
				
				case 108: 
					if ((active0 & (long) (0x0000008000000000L)) != 0L)
						return jjStartNfaWithStates_0(3, 39, 24);
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000000200000L);
				
				case 110: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000000060000L);
				
				case 111: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000008000000L);
				
				case 114: 
					if ((active0 & (long) (0x0000000000800000L)) != 0L)
						return jjStartNfaWithStates_0(3, 23, 24);
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000040000000L);
				
				case 115: 
					if ((active0 & (long) (0x0000000080000000L)) != 0L)
						return jjStartNfaWithStates_0(3, 31, 24);
					break;
				
				case 116: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000000000a00L);
				
				case 117: 
					return jjMoveStringLiteralDfa4_0(active0, 0x0000000000001000L);
				
			}
			return jjStartNfa_0(2, active0, 0L);
		}
		/// <summary>
		/// Fifth-character step, with the same shape as jjMoveStringLiteralDfa3_0.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa4_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(2, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(3, active0, 0L);
				return 4;
			}
			switch ((int) curChar)
			{
				
				case 101: 
					return jjMoveStringLiteralDfa5_0(active0, 0x0000000001200000L);
				
				case 105: 
					return jjMoveStringLiteralDfa5_0(active0, 0x0000000000000800L);
				
				case 108: 
					return jjMoveStringLiteralDfa5_0(active0, 0x0000000002000000L);
				
				case 110: 
					return jjMoveStringLiteralDfa5_0(active0, 0x0000000000002400L);
				
				case 112: 
					if ((active0 & (long) (0x0000000000001000L)) != 0L)
						return jjStartNfaWithStates_0(4, 12, 24);
					break;
				
				case 114: 
					return jjMoveStringLiteralDfa5_0(active0, 0x0000000008000200L);
				
				case 116: 
					// After "count", kind 18 is recorded at position 4 but matching goes on with
					// bit 17, because "count(*)" is also a candidate.
					if ((active0 & (long) (0x0000000000040000L)) != 0L)
					{
						
						jjmatchedKind = 18;
						jjmatchedPos = 4;
					}
					else if ((active0 & (long) (0x0000000004000000L)) != 0L)
						return jjStartNfaWithStates_0(4, 26, 24);
					else if ((active0 & (long) (0x0000000040000000L)) != 0L)
						return jjStartNfaWithStates_0(4, 30, 24);
					return jjMoveStringLiteralDfa5_0(active0, 0x0000000000020000L);
				
			}
			return jjStartNfa_0(3, active0, 0L);
		}
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa5_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(3, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(4, active0, 0L);
				return 5;
			}
			switch ((int) curChar)
			{
				
				// Only kind 17 continues through a non-letter: '(' here, then '*' and ')' in the
				// next two steps.
				case 40: 
					return jjMoveStringLiteralDfa6_0(active0, 0x0000000000020000L);
				
				case 97: 
					return jjMoveStringLiteralDfa6_0(active0, 0x0000000000200200L);
				
				case 100: 
					return jjMoveStringLiteralDfa6_0(active0, 0x0000000000000400L);
				
				case 101: 
					if ((active0 & (long) (0x0000000002000000L)) != 0L)
						return jjStartNfaWithStates_0(5, 25, 24);
					break;
				
				case 103: 
					if ((active0 & (long) (0x0000000000002000L)) != 0L)
						return jjStartNfaWithStates_0(5, 13, 24);
					break;
				
				case 110: 
					return jjMoveStringLiteralDfa6_0(active0, 0x0000000001000800L);
				
				case 116: 
					if ((active0 & (long) (0x0000000008000000L)) != 0L)
						return jjStartNfaWithStates_0(5, 27, 24);
					break;
				
			}
			return jjStartNfa_0(4, active0, 0L);
		}
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa6_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(4, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(5, active0, 0L);
				return 6;
			}
			switch ((int) curChar)
			{
				
				case 42: 
					return jjMoveStringLiteralDfa7_0(active0, 0x0000000000020000L);
				
				case 99: 
					return jjMoveStringLiteralDfa7_0(active0, 0x0000000000000a00L);
				
				case 100: 
					return jjMoveStringLiteralDfa7_0(active0, 0x0000000001000000L);
				
				case 105: 
					return jjMoveStringLiteralDfa7_0(active0, 0x0000000000000400L);
				
				case 110: 
					if ((active0 & (long) (0x0000000000200000L)) != 0L)
						return jjStartNfaWithStates_0(6, 21, 24);
					break;
				
			}
			return jjStartNfa_0(5, active0, 0L);
		}
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa7_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(5, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(6, active0, 0L);
				return 7;
			}
			switch ((int) curChar)
			{
				
				// Kind 17 ends with jjStopAtPos rather than jjStartNfaWithStates_0, so no NFA
				// extension is tried after the closing parenthesis.
				case 41: 
					if ((active0 & (long) (0x0000000000020000L)) != 0L)
						return jjStopAtPos(7, 17);
					break;
				
				case 105: 
					return jjMoveStringLiteralDfa8_0(active0, 0x0000000001000000L);
				
				case 110: 
					return jjMoveStringLiteralDfa8_0(active0, 0x0000000000000400L);
				
				case 116: 
					if ((active0 & (long) (0x0000000000000200L)) != 0L)
						return jjStartNfaWithStates_0(7, 9, 24);
					else if ((active0 & (long) (0x0000000000000800L)) != 0L)
						return jjStartNfaWithStates_0(7, 11, 24);
					break;
				
			}
			return jjStartNfa_0(6, active0, 0L);
		}
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa8_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(6, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(7, active0, 0L);
				return 8;
			}
			switch ((int) curChar)
			{
				
				case 103: 
					if ((active0 & (long) (0x0000000000000400L)) != 0L)
						return jjStartNfaWithStates_0(8, 10, 24);
					break;
				
				case 110: 
					return jjMoveStringLiteralDfa9_0(active0, 0x0000000001000000L);
				
			}
			return jjStartNfa_0(7, active0, 0L);
		}
		/// <summary>
		/// Last literal step. Kind 24 is the longest candidate and is completed at position 9,
		/// after ten characters.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private int jjMoveStringLiteralDfa9_0(long old0, long active0)
		{
			if (((active0 &= old0)) == 0L)
				return jjStartNfa_0(7, old0, 0L); 
			try { curChar = input_stream.readChar(); }
			catch(java.io.IOException e) {
				jjStopStringLiteralDfa_0(8, active0, 0L);
				return 9;
			}
			switch ((int) curChar)
			{
				
				case 103: 
					if ((active0 & (long) (0x0000000001000000L)) != 0L)
						return jjStartNfaWithStates_0(9, 24, 24);
					break;
				
			}
			return jjStartNfa_0(8, active0, 0L);
		}
		/// <summary>
		/// Adds an NFA state to the working set at most once per round: jjrounds stamps each state
		/// with the round that last added it. State indices must be below 64, the size of jjrounds.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private void  jjCheckNAdd(int state)
		{
			if (jjrounds[state] != jjround)
			{
				// jjnewStateCnt is the fill level of jjstateSet. That array has room for 128
				// entries, twice the 64 states, and is never bounds-checked here.
				jjstateSet[jjnewStateCnt++] = state;
				jjrounds[state] = jjround;
			}
		}
		/// <summary>
		/// Copies jjnextStates[start] through jjnextStates[end] inclusive, without the duplicate
		/// check. The do-while runs at least once, so start == end adds one state.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private void  jjAddStates(int start, int end)
		{
			do 
			{
				jjstateSet[jjnewStateCnt++] = jjnextStates[start]; 
			}
			while (start++ != end);
		}
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private void  jjCheckNAddTwoStates(int state1, int state2)
		{
			jjCheckNAdd(state1);
			jjCheckNAdd(state2);
		}
		/// <summary>
		/// Like jjAddStates, but each state goes through jjCheckNAdd, so states already in this
		/// round are skipped.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private void  jjCheckNAddStates(int start, int end)
		{
			do 
			{
				jjCheckNAdd(jjnextStates[start]); 
			}
			while (start++ != end);
		}
		/// <summary>
		/// Adds the two consecutive entries jjnextStates[start] and jjnextStates[start+1].
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private void  jjCheckNAddStates(int start)
		{
			jjCheckNAdd(jjnextStates[start]);
			jjCheckNAdd(jjnextStates[start + 1]);
		}


		
		[com.ms.vjsharp.cor.JavaFlags(24)]
		public static readonly long[] jjbitVec0;
		[com.ms.vjsharp.cor.JavaFlags(24)]
		public static readonly long[] jjbitVec2;
		/// <summary>
		/// Tests whether a character may take an NFA transition. For high byte 0 it checks bit l2
		/// of word i2 in jjbitVec2. For any other high byte it checks bit l1 of word i1 in
		/// jjbitVec0.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(26)]
		private static bool jjCanMove_0(int hiByte, int i1, int i2, long l1, long l2)
		{
			switch (hiByte)
			{
				
				case 0: 
					return ((jjbitVec2[i2] & (long) l2) != 0L);
				
				default:  
					if ((jjbitVec0[i1] & (long) l1) != 0L)
						return true;
					return false;
				
			}
		}
		/// <summary>
		/// Flat list of NFA successor states, addressed by index ranges through jjAddStates and
		/// jjCheckNAddStates.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(24)]
		public static readonly int[] jjnextStates;
		/// <summary>
		/// Fixed text of each kind, indexed by kind number. A null entry makes jjFillToken take the
		/// text from the input instead.
		/// </summary>
		public static readonly System.String[] jjstrLiteralImages;
		public static readonly System.String[] lexStateNames;
		[com.ms.vjsharp.cor.JavaFlags(24)]
		public static readonly long[] jjtoToken;
		[com.ms.vjsharp.cor.JavaFlags(24)]
		public static readonly long[] jjtoSkip;
		[com.ms.vjsharp.cor.JavaFlags(24)]
		public static readonly long[] jjtoSpecial;
		public java.io.PrintStream debugStream;
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public JavaCharStream input_stream;
		/// <summary>
		/// Round stamp for each of the 64 NFA states; compared with jjround to de-duplicate states.
		/// </summary>
		private readonly int[] jjrounds = new int[64];
		private readonly int[] jjstateSet = new int[128];
		/// <summary>
		/// Most recent character read. Each step overwrites it and then switches on its code.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public char curChar;
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public int curLexState;
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public int defaultLexState;
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public int jjnewStateCnt;
		/// <summary>
		/// Current round number. A state counts as added only when its jjrounds entry equals this
		/// value.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public int jjround;
		/// <summary>
		/// Index, counted from 0, of the last character in the best match so far.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public int jjmatchedPos;
		/// <summary>
		/// Kind of the best match so far; jjFillToken builds the Token from it.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(0)]
		public int jjmatchedKind;
		/// <summary>
		/// Starts in lexical state 0 with output to standard output. jjround and jjrounds start at
		/// zero here; only ReInit calls ReInitRounds.
		/// </summary>
		public JDOQLParserTokenManager(JavaCharStream stream)
		{
			curLexState = 0;
			defaultLexState = 0;
			debugStream = java.lang.System.@out;
			input_stream = stream;
		}
		
		/// <summary>
		/// this(stream) runs first, so SwitchTo checks the state after the defaults are set. Any
		/// value other than 0 throws.
		/// </summary>
		public JDOQLParserTokenManager(JavaCharStream stream, int lexState) : this(stream)
		{
			SwitchTo(lexState);
		}
		
		/// <summary>
		/// Reuses the manager on a new stream, resetting the match position, the state count, the
		/// lexical state and the round stamps. curChar and jjmatchedKind are not reset.
		/// </summary>
		public virtual void  ReInit(JavaCharStream stream)
		{
			jjmatchedPos = jjnewStateCnt = 0;
			curLexState = defaultLexState;
			input_stream = stream;
			ReInitRounds();
		}
		[com.ms.vjsharp.cor.JavaFlags(18)]
		private void  ReInitRounds()
		{
			int i;
			// jjround starts at Int32.MinValue + 1 and every stamp at Int32.MinValue, so no state
			// appears already added in the first round.
			jjround = (- 2147483647);
			for (i = 64; i-- > 0; )
				jjrounds[i] = System.Int32.MinValue;
		}
		
		/// <summary>
		/// Order matters: ReInit resets curLexState to the default before SwitchTo applies
		/// lexState.
		/// </summary>
		public virtual void  ReInit(JavaCharStream stream, int lexState)
		{
			ReInit(stream);
			SwitchTo(lexState);
		}
		
		/// <summary>
		/// There is only lexical state 0. Any other value, negative or not, throws TokenMgrError
		/// and leaves curLexState unchanged.
		/// </summary>
		public virtual void  SwitchTo(int lexState)
		{
			if (lexState >= 1 || lexState < 0)
				throw new TokenMgrError("Error: Ignoring invalid lexical state : " + lexState + ". State unchanged.", TokenMgrError.INVALID_LEXICAL_STATE);
			else
				curLexState = lexState;
		}
		/// <summary>
		/// Builds a Token for the current match. The kind is set again after Token.newToken, and
		/// the line and column span comes from input_stream's record of the token's start and end.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public virtual Token jjFillToken()
		{
			
			Token t = Token.newToken(jjmatchedKind);
			t.kind = jjmatchedKind;
			System.String im = jjstrLiteralImages[jjmatchedKind];
			// Kinds with a fixed text reuse the table string. Other kinds copy the matched
			// characters from the stream.
			t.image = (im == null) ? input_stream.GetImage() : im;
			t.beginLine = input_stream.getBeginLine();
			t.beginColumn = input_stream.getBeginColumn();
			t.endLine = input_stream.getEndLine();
			t.endColumn = input_stream.getEndColumn();
			return t;
		}

        #region added

        /// <summary>
        /// Calls ObjectImpl.clone(this) and then returns base.MemberwiseClone(). That copy is
        /// shallow, so the clone shares input_stream, jjrounds and jjstateSet with this object.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4227076)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual System.Object MemberwiseClone()
        {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }

        /// <summary>
        /// Delegates to ObjectImpl.jloToString for the text form of this object.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override System.String ToString()
        {
            return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
        }
		#endregion	
	}
}
