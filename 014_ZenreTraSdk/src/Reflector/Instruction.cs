/*
 * Represents one decoded IL instruction: its offset, opcode, raw operand and operand bytes, tied
 * to the module reader and method it came from so that token operands can be resolved later.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace ZenreTra.Sdk.Reflector
{
	public sealed class Instruction
	{
		private ModuleReader		moduleReader;
		private MethodBase			methodBase;
		private int					offset;
		private OpCode				code;
		private Object				operand;
		private byte[]				operandData;

		public Instruction(ModuleReader moduleReader, MethodBase methodBase, int offset, 
						   OpCode code, Object operand, byte[] operandData)
		{
			this.moduleReader = moduleReader;
			this.methodBase = methodBase;
			this.offset = offset;
			this.code = code;
			this.operand = operand;
			this.operandData = operandData;
		}

		public int Offset
		{
			get
			{
				return offset;
			}
		}

		public OpCode Code
		{
			get
			{
				return code;
			}
		}
		
		public Object Operand
		{
			get
			{
				// Field, method, signature, token and type operands are stored as a raw token.
				// Here they are resolved on every read with no caching. The cast throws if the
				// stored operand is not a boxed int. For constructors, the method context passed
				// is null.
				switch(code.OperandType)
				{
					case OperandType.InlineField:
					case OperandType.InlineMethod:
					case OperandType.InlineSig:
					case OperandType.InlineTok:
					case OperandType.InlineType:
						Object token = moduleReader.ResolveToken((int) operand, 
																 methodBase.DeclaringType, 
																 methodBase as MethodInfo);
						return token;

					default:
						return operand;
				}
			}
		}

		public byte[] GetOperandData()
		{
			return operandData;
		}
	}
}
