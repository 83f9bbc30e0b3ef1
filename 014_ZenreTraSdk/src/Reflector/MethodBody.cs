using System;
using System.Diagnostics.SymbolStore;
using System.Reflection;

namespace ZenreTra.Sdk.Reflector
{
	/// <summary>
	/// The IL body of one method: its code size, decoded instructions, locals and exception
	/// clauses. Branch operands hold absolute target offsets.
	/// </summary>
	public sealed class MethodBody
	{
		private MethodBase method;
		private int codeSize;
		private Instruction[] instructions;
		private Type[] locals;
		private ExceptionHandler[] exceptions;

		internal MethodBody(MethodBase method, int codeSize, Instruction[] instructions, Type[] locals, ExceptionHandler[] exceptions)
		{
			this.method = method;
			this.codeSize = codeSize;
			this.instructions = instructions;
			this.locals = locals;
			this.exceptions = exceptions;
		}

		public int CodeSize
		{
			get
			{
				return codeSize;
			}
		}

		/// <summary>
		/// The method's definition token, the key of its entry in the symbol store.
		/// </summary>
		public SymbolToken MethodDefToken
		{
			get
			{
				return new SymbolToken(method.MetadataToken);
			}
		}

		public Instruction[] GetInstructions()
		{
			return instructions;
		}

		public Type[] GetLocals()
		{
			return locals;
		}

		public ExceptionHandler[] GetExceptions()
		{
			return exceptions;
		}
	}
}
