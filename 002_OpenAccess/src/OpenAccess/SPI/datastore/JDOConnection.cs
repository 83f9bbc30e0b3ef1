/*
 * Exposes the underlying datastore connection as an untyped object for the caller to cast.
 */
using System;
namespace OpenAccess.SPI.datastore
{
	using OpenAccess.RT;
	
	public interface JDOConnection
	{
		System.Object getNativeConnection();
	}
}
