using System;

namespace OpenAccess.RT
{
	
	
	/// <summary>
	/// Wrapper for primitive values. This tracks manipulation of the boxed values in our
	/// collections.
	/// </summary>
	internal sealed class  PrimitiveHolder : EditableObjectWrapper
	{
		internal PrimitiveHolder(System.Object val, IFinishNotification container):base(val, container)
		{
		}
		internal override object Value
		{
			get
			{
				return val;
			}
			set
			{
				// Only replaces the held boxed value; this setter itself sends nothing to the
				// container.
				val = value;
			}
		}
	}
}
