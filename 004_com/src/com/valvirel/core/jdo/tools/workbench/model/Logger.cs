/*
 * Declares a logging sink. error takes a message, a Throwable or both; warn takes a message or a
 * Throwable; info and status take only a message.
 */
namespace com.valvirel.core.jdo.tools.workbench.model
{
	using System;
	
	[com.ms.vjsharp.cor.JavaInterface]
	public interface Logger
	{
		
		void  error(System.String message);
		
		void  error(java.lang.Throwable t);
		
		void  error(System.String message, java.lang.Throwable t);
		
		void  warn(System.String message);
		
		void  warn(java.lang.Throwable t);
		
		void  info(System.String message);
		
		void  status(System.String message);
		
		
	}
	
}
