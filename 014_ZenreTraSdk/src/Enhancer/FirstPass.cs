using System;
using System.Reflection;
using System.Reflection.Emit;
using ZenreTra.Sdk.Reflector;
using MethodBody = ZenreTra.Sdk.Reflector.MethodBody;

namespace ZenreTra.Sdk.Enhancer
{
	/// <summary>
	/// This class is the first pass for the given method body.
	/// - It removes the leave opcode, that are directly followed by a leave S opcode, 
	///		converting the s version into the non-s version and removing the 
	///		s version, because the following VM would otherwise lead to an exception
	/// - It removes unneccessary IL between field access operations and store or load operations, 
	///		because these are handled by the VM directly.
	/// </summary>
	internal partial class FirstPass
	{
		/// <summary>
		/// When true, the unneeded IL around field access is removed as the class summary
		/// describes.
		/// </summary>
		private bool replaceFieldAccess;
		/// <summary>
		/// If the entry is true, the instruction at this offset is converted
		/// into its non-short form
		/// </summary>
		private bool[] replacements;

		/// <summary>
		/// If the entry is true, the emitter must emit a leave instruction,
		/// otherwise the emitter does nothing and searches for the second leave
		/// instruction
		/// </summary>
		private bool[] doubleLeaves;

		/// <summary>
		/// Constructor
		/// </summary>
		internal FirstPass(MethodBody methodBody, bool replaceFieldAccess)
		{
			// Both arrays are indexed by IL byte offset, so they need CodeSize entries, not one
			// per instruction.
			this.doubleLeaves = new bool[methodBody.CodeSize];
			this.replacements = new bool[methodBody.CodeSize];
			this.replaceFieldAccess = replaceFieldAccess;
			this.GetListOfReplacements(methodBody);
				
		}

		/// <summary>
		/// This method returns true, if the emitter must not emit 
		/// this instruction
		/// </summary>
		/// <param name="ins"></param>
		/// <returns></returns>
		internal bool EmitDoubleLeave (Instruction ins)
		{

			// The offset must lie inside the body, or the lookup throws.
			return this.doubleLeaves[ins.Offset];
		}

		/// <summary>
		/// This method converts the short jump to normal jump instructions.
		/// (see excalation of the leave s opcode as given in the .net framework help)
		/// </summary>
		/// <param name="ins"></param>
		/// <returns></returns>
		internal Instruction ConvertInstruction(Instruction ins)
		{
			if (!this.replacements[ins.Offset]) 
			{
				return ins;
			}
			// A flagged opcode missing from this list turns into Nop with the operand kept.
			OpCode convertedOpCode = OpCodes.Nop;
			if (ins.Code.Name == OpCodes.Leave_S.Name) 
			{
				convertedOpCode = OpCodes.Leave;
			}
			else if (ins.Code.Name == OpCodes.Beq_S.Name) 
			{
				convertedOpCode = OpCodes.Beq;
			}
			else if (ins.Code.Name == OpCodes.Bge_S.Name) 
			{
				convertedOpCode = OpCodes.Bge;
			}
			else if (ins.Code.Name == OpCodes.Bge_Un_S.Name) 
			{
				convertedOpCode = OpCodes.Bge_Un;
			}
			else if (ins.Code.Name == OpCodes.Bgt_S.Name) 
			{
				convertedOpCode = OpCodes.Bgt;
			}
			else if (ins.Code.Name == OpCodes.Bgt_Un_S.Name) 
			{
				convertedOpCode = OpCodes.Bgt_Un;
			}
			else if (ins.Code.Name == OpCodes.Ble_S.Name) 
			{
				convertedOpCode = OpCodes.Ble;
			}
			else if (ins.Code.Name == OpCodes.Ble_Un_S.Name) 
			{
				convertedOpCode = OpCodes.Ble_Un;
			}
			else if (ins.Code.Name == OpCodes.Blt_S.Name) 
			{
				convertedOpCode = OpCodes.Blt;
			}
			else if (ins.Code.Name == OpCodes.Blt_Un_S.Name) 
			{
				convertedOpCode = OpCodes.Blt_Un;
			}
			else if (ins.Code.Name == OpCodes.Bne_Un_S.Name) 
			{
				convertedOpCode = OpCodes.Bne_Un;
			}
			else if (ins.Code.Name == OpCodes.Br_S.Name) 
			{
				convertedOpCode = OpCodes.Br;
			}
			else if (ins.Code.Name == OpCodes.Brfalse_S.Name) 
			{
				convertedOpCode = OpCodes.Brfalse;
			}
			else if (ins.Code.Name == OpCodes.Brtrue_S.Name) 
			{
				convertedOpCode = OpCodes.Brtrue;
			}
			// The long form takes a 4-byte operand; here the original operand is carried over as
			// an int.
			return new Instruction(
				null,null,
				ins.Offset, convertedOpCode, (int) ins.Operand,
				new byte[4]);
				
		}

		private void PrintCodeLineItem(String code, int pos, int way)
		{
			return;
		}

		private void PrintInsertedOffset(String why, int count)
		{
			return;
		}
		
		private void PrintCodeLine(ExceptionHandler[] exceptions, Instruction ins)
		{
			return;
		}

		private void PrintExceptionHandler(ExceptionHandler[] exceptions, Instruction[] instructions)
		{
			return;
		}

		/// <summary>
		/// This method returns the end offset of the handler belonging to the
		/// try block that ends at the given position, or -1 if there is none
		/// </summary>
		/// <param name="handlerpos"></param>
		/// <param name="exceptions"></param>
		/// <returns></returns>
		private int GetJumpPos(int handlerpos, ExceptionHandler[] exceptions)
		{
			// A result of -1 means no try block ends at the given position.
			int result = -1;
			foreach (ExceptionHandler eh in exceptions) 
			{
				// When a handler ends here, the search moves to the end of its try block, so
				// nested or chained handlers resolve outward; because the loop runs only once,
				// this depends on the order of the handler array.
				if (eh.HandlerOffset+eh.HandlerLength == handlerpos) 
				{
					handlerpos = eh.TryOffset+eh.TryLength;
				}
				if (eh.TryOffset+eh.TryLength == handlerpos) 
				{
					result = eh.HandlerOffset+eh.HandlerLength;
				}
			}
			return result;
		}
	}
}
