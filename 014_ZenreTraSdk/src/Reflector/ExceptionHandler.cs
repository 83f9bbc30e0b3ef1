/*
 * Holds one exception-handling clause of a method body: its kind, the protected range as an offset
 * and length, and the handler range in the same form. There are three constructors. The filter and
 * catch-type constructors chain to the base one and then set their one extra value. Values can't
 * change after construction; they are read through the getters.
 */
using System;

namespace ZenreTra.Sdk.Reflector
{
	public class ExceptionHandler
	{
		private ExceptionHandlerType type;
		
		private int tryOffset;
		private int tryLength;
		private int handlerOffset;
		private int handlerLength;
		
		/// <summary>
		/// Set only by the filter constructor; otherwise it stays 0, so 0 can't tell "no filter"
		/// from a filter at offset 0.
		/// </summary>
		private int filterOffset;
		
		/// <summary>
		/// Set only by the catch-type constructor; null for every other clause.
		/// </summary>
		private Type catchType;

		internal ExceptionHandler(ExceptionHandlerType type, int tryOffset, int tryLength, 
								  int handlerOffset, int handlerLength)
		{
			this.type = type;
			
			this.tryOffset = tryOffset;
			this.tryLength = tryLength;
			this.handlerOffset = handlerOffset;
			this.handlerLength = handlerLength;
		}

		internal ExceptionHandler(ExceptionHandlerType type, int tryOffset, int tryLength, 
								  int handlerOffset, int handlerLength, int filterOffset)
				: this(type, tryOffset, tryLength, handlerOffset, handlerLength)
		{
			this.filterOffset = filterOffset;
		}

		internal ExceptionHandler(ExceptionHandlerType type, int tryOffset, int tryLength, 
								  int handlerOffset, int handlerLength, Type catchType)
				: this(type, tryOffset, tryLength, handlerOffset, handlerLength)
		{
			this.catchType = catchType;
		}

		public ExceptionHandlerType Type
		{
			get
			{
				return type;
			}
		}
	
		public int TryOffset
		{
			get
			{
				return tryOffset;
			}
		}
	
		public int TryLength
		{
			get
			{
				return tryLength;
			}
		}
		
		public int HandlerOffset
		{
			get
			{
				return handlerOffset;
			}
		}	
	
		public int HandlerLength
		{
			get
			{
				return handlerLength;
			}
		}
	
		public int FilterOffset
		{
			get
			{
				return filterOffset;
			}
		}
	
		public Type CatchType
		{
			get
			{
				return catchType;
			}
		}
	}
}
