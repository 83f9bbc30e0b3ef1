/*
 * Hooks a class implements to act before attach and after it, receiving the attached object.
 */
using System;
namespace OpenAccess.SPI.listener
{
	using OpenAccess.RT;
	
	public interface AttachCallback
	{
		void jdoPreAttach();
		void jdoPostAttach(Object attached);
	}
}
