/*
 * Hooks run before detach and after it, receiving the detached object.
 */
using System;
namespace OpenAccess.SPI.listener
{
	
	using OpenAccess.RT;
	
	public interface DetachCallback
	{
		void jdoPreDetach();
		void jdoPostDetach(Object detached);
	}
}
