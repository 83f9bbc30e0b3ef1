/*
 * Prepares the rewrite of one method body by working out, per original IL offset, which short
 * branches must be widened to their four-byte form and which leave instructions need a second
 * leave after them. The constructor fills both tables in one go. It maps every original offset to
 * an estimated new offset, adding the bytes later insertions will take: leaves at handler ends, an
 * extra byte before ldflda, and persistent struct field access. It then repeatedly checks the
 * short branches against the shifted offsets. The rewriter queries EmitDoubleLeave and
 * ConvertInstruction with instructions of the same body, because both tables are indexed by that
 * body's offsets.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;

using ZenreTra.Sdk.Reflector;
using OpenAccess.SPI;
using MethodBody = ZenreTra.Sdk.Reflector.MethodBody;
using ExceptionHandler = ZenreTra.Sdk.Reflector.ExceptionHandler;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// With this class all instructions which 
	/// need more space are converted.
	/// </summary>
	internal class FirstPass
	{
	    /// <summary>
	    /// Indexed by original IL offset; true marks a short branch whose recomputed operand falls
	    /// outside the signed byte range.
	    /// </summary>
	    private bool[] replacements;
		/// <summary>
		/// Indexed by original IL offset; true marks a leave that gets a second leave emitted after
		/// it.
		/// </summary>
		private bool[] doubleLeaves;
        private bool replaceFieldAccess;

		internal FirstPass(MethodBody methodBody,bool replaceFieldAccess)
		{
            doubleLeaves = new bool[methodBody.CodeSize];
            replacements = new bool[methodBody.CodeSize];
            this.replaceFieldAccess = replaceFieldAccess;
            
            GetListOfReplacements(methodBody);
        }

        internal bool EmitDoubleLeave(ZenreTra.Sdk.Reflector.Instruction ins)
		{
			return doubleLeaves[ins.Offset];
		}

        /// <summary>
        /// Unflagged instructions come back unchanged. A flagged one becomes the long form at the
        /// same offset, with the same operand value and a fresh four-byte operand buffer. leave.s
        /// is matched by name, the other short branches by OpCode equality.
        /// </summary>
        internal ZenreTra.Sdk.Reflector.Instruction ConvertInstruction(ZenreTra.Sdk.Reflector.Instruction ins)
        {
            if (!replacements[ins.Offset])
            {
                return ins;
            }

            OpCode code = OpCodes.Nop;

            // Mapping!
            if (ins.Code.Name == OpCodes.Leave_S.Name)
            {
                code = OpCodes.Leave;
            } 
            else if (ins.Code == OpCodes.Beq_S)
            {
                code = OpCodes.Beq;
            }
                
            else if (ins.Code == OpCodes.Bge_S)
            {
                code = OpCodes.Bge;
            }
                
            else if (ins.Code == OpCodes.Bge_Un_S)
            {
                code = OpCodes.Bge_Un;
            }
                
            else if (ins.Code == OpCodes.Bgt_S)
            {
                code = OpCodes.Bgt;
            }
                
            else if (ins.Code == OpCodes.Bgt_Un_S)
            {
                code = OpCodes.Bgt_Un;
            }
                
            else if (ins.Code == OpCodes.Ble_S)
            {
                code = OpCodes.Ble;
            }
                
            else if (ins.Code == OpCodes.Ble_Un_S)
            {
                code = OpCodes.Ble_Un;
            }
                
            else if (ins.Code == OpCodes.Blt_S)
            {
                code = OpCodes.Blt;
            }
                
            else if (ins.Code == OpCodes.Blt_Un_S)
            {
                code = OpCodes.Blt_Un;
            }
                
            else if (ins.Code == OpCodes.Bne_Un_S)
            {
                code = OpCodes.Bne_Un;
            }
                
            else if (ins.Code == OpCodes.Br_S)
            {
                code = OpCodes.Br;
            }
                
            else if (ins.Code == OpCodes.Brfalse_S)
            {
                code = OpCodes.Brfalse;
            }
                
            else if (ins.Code == OpCodes.Brtrue_S)
            {
                code = OpCodes.Brtrue;
            }

            byte[] operandData = new byte[4];

            return new ZenreTra.Sdk.Reflector.Instruction(null, null, ins.Offset, code, (int)ins.Operand, operandData);
        }
        
        private void PrintCodeLineItem(String code, int pos, int way)
        {
		}
		
        private void PrintInsertedOffset(string why, int count)
        {
		}
		
		private void PrintCodeLine(ExceptionHandler[] exceptions, ZenreTra.Sdk.Reflector.Instruction ins)
		{
		}

		private void PrintExceptionHandler(ZenreTra.Sdk.Reflector.ExceptionHandler[] exceptions, ZenreTra.Sdk.Reflector.Instruction[] instructions)
		{
		}


		#region Replacement of codes with conflicting offsets

		private void GetListOfReplacements(MethodBody methodBody)
		{
			// list of exception handlers
			ExceptionHandler[] handlers = methodBody.GetExceptions();
			ArrayList branches = new ArrayList();
			// One slot larger than the code size, so the code end, which a branch or handler
			// boundary may point at, also has a mapped offset.
			int[] offset = new int[methodBody.CodeSize+1];
			int newOffset = 0;
			Instruction[] inss = methodBody.GetInstructions();
			// Counts handler starts and ends at each offset; two handlers ending at the same
			// offset give a count of 2 there.
			int[] handlerpos = new int[methodBody.CodeSize + 1];

            // compute handlerpos. there should be no need to compute removes, because those are small oprations
            foreach (ExceptionHandler handler in handlers)
            {
                int start = handler.HandlerOffset;
                int end = handler.HandlerOffset + handler.HandlerLength;
                handlerpos[start]++;
                handlerpos[end]++;
            }
			
			// foreach instruction
			int len = inss.Length;

            // compute newOffset and replacements
			for (int i = 0; i < len; i++)
			{
				ZenreTra.Sdk.Reflector.Instruction ins = inss[i];

				// compute the new offset
				offset[ins.Offset] = newOffset;

				// get the opcode of this instructions
				int nextHandlerpos = methodBody.CodeSize;
				// The boundary checked is where the next instruction starts, or the code end for
				// the last one, so a hit means the current instruction is the last one before a
				// handler boundary.
				if (i+1 < len)
					nextHandlerpos = inss[i+1].Offset;

                if (handlerpos[nextHandlerpos] > 0)
				{

                    if (ins.Code.Name.StartsWith("leave.s"))
                    {
                        // leave.s takes 2 bytes and leave takes 5, so widening adds 3.
                        newOffset += 3;
                        PrintInsertedOffset("leave.s --> leave", 3);
                    }
                    else if (ins.Code.Name.StartsWith("endfi"))
                    {
                        // IL_04ac: br IL_04ae.endfinally -> no change
                        // dont worry: the next changes add a leave anyways
                        newOffset = newOffset + 0;
                    }
                    else if (ins.Code.Name.StartsWith("leave"))
                    {
                    }
                    else
                    {
                        // Any other instruction ending just before a boundary gets a 5-byte leave
                        // emitted after it.
                        newOffset += 5;
                        PrintInsertedOffset("Add leave", 5);
                    }
					
					// if there is more than one handler at
					// this position -> every additional handler should add a "leave" command
					if (handlerpos[nextHandlerpos] > 1)
					{
						// + 5 because we have 1 command with an operand
						//   that is 4 byte in size
						newOffset += 5;

                        PrintInsertedOffset("Add leave", 5);
					}

                    // if we have a leave instruction here and the jump destination
                    // did get changed, we should create an additional leave!
                    // If it is 'leave.s', convert it, too!
                    if (ins.Code.Name.StartsWith("leave"))
                    {
                        // get the position the leave command is going to
                        int jumppos = GetJumpPos(nextHandlerpos, handlers);
                        // Without a resolved handler end there is nothing to compare the leave's
                        // operand with, so the pass stops here.
                        if (jumppos == -1)
                            throw new EnhancerException("Can not calculate jump end pos!");

                        // When the leave's operand differs from the position GetJumpPos derives, a
                        // second leave is planned. A leave.s is also queued, so its operand is
                        // checked in the loop below.
                        if (jumppos != (int)ins.Operand)
                        {
                            doubleLeaves[ins.Offset] = true;
                            newOffset += 5; // another leave needed

                            PrintInsertedOffset("Add additional leave to avoid redirection! JumpPos: " + (int)ins.Operand + " Handler start: " + nextHandlerpos + " ;;", 5);

                            if (ins.Code.Name.StartsWith("leave.s"))
                                branches.Add(ins);
 
                        }
 
                    }
				}

				else
				{
					// store all branching opcodes, without breaks!				
					if (ins.Code.OperandType == OperandType.ShortInlineBrTarget)
						branches.Add(ins);

					// One byte is reserved before ldflda for a one-byte dup.
					if (ins.Code.Equals(OpCodes.Ldflda))
					{
						newOffset += 1;
						PrintInsertedOffset("ldflda --> dup;ldflda", 1);
					}
                    else
                        if (replaceFieldAccess && PersistentAwareness.IsOpCodeReturningPersistentStruct(ins.Code, ins.Operand))
                        {
                            // The lookahead needs a following instruction; when it reads a field
                            // of a persistent value type, 6 bytes are reserved.
                            if (i < len - 1)
                            {
                                if (inss[i + 1].Code.Equals(OpCodes.Ldfld))
                                {
                                    FieldInfo fi = (FieldInfo)inss[i + 1].Operand;
                                    if (Util.IsPersistentType(fi.DeclaringType) && fi.DeclaringType.IsValueType)
                                    {
                                        //We have to add at least 4 byte for 
                                        // 2 ldc, one add and one ldind + one additional byte later added
                                        newOffset += 6;
                                        PrintInsertedOffset("Add for replaceFieldAccess", 6);
                                    }
                                }
                            }
                        }
				}
				

			}

            offset[methodBody.CodeSize] = newOffset;

            // Repeats until a pass flags no new branch, because widening one branch shifts later
            // offsets and can push another out of range. Each branch is flagged at most once, so
            // there are at most as many passes as queued branches plus one.
            bool abort;
            do
            {
                abort = true;
                foreach (ZenreTra.Sdk.Reflector.Instruction ins in branches)
                {
                    // get the operand of the branch
                    if (!replacements[ins.Offset])
                    {
                        sbyte operand = (sbyte)ins.GetOperandData()[0];

                        int opcodeSize = ins.Code.Size + 1; // + 1 wegen operand
                        // Example: a branch at offset 10 with opcodeSize 2 and operand 100 looks
                        // up offset[112]. With offset[112] = 150 and offset[10] = 20, newOperand
                        // is 230, which is above 127, so the branch is flagged.
                        int newOperand = operand + offset[operand + ins.Offset + opcodeSize] - offset[ins.Offset];

                        if (newOperand > 127 || newOperand < -128)
                        {
                            replacements[ins.Offset] = true;
                            abort = false;

                            // Widening adds 3 bytes, so every mapped offset after this branch
                            // moves by 3.
                            for (int j = ins.Offset + 1; j < offset.Length; j++)
                            {
                                offset[j] += 3;
                            }
                                                    
                        }
                    }
                }
            } while (!abort);
		}

		/// <summary>
		/// Walks the handlers in array order. A handler ending at the position moves the position
		/// to that handler's try end, and any handler whose try ends at the current position
		/// supplies its handler end. The last such handler wins, and -1 means none matched.
		/// Example: with try 0 to 20 and handler 20 to 30, position 30 moves to 20 and the method
		/// returns 30.
		/// </summary>
		private int GetJumpPos(int handlerpos, ExceptionHandler[] exceptions)
		{
			int retVal = -1; 
					
			foreach (ExceptionHandler eh in exceptions)
			{
				if ((eh.HandlerOffset + eh.HandlerLength) == handlerpos)
					handlerpos = eh.TryOffset + eh.TryLength;

				if ((eh.TryOffset + eh.TryLength) == handlerpos)
					retVal = eh.HandlerOffset + eh.HandlerLength;
			}
			
			return retVal;
		}

		#endregion
	}
}
