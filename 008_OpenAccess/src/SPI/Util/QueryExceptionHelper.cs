using System;

namespace OpenAccess.SPI.Util
{
	/// <summary>
	/// Carries the further errors of a query as the inner exception of the first one; a
	/// <see cref="OpenAccess.Exceptions.QueryException"/> takes them over as its nested exceptions.
	/// </summary>
	[CLSCompliant(false)]
	public class QueryExceptionHelper : java.lang.Throwable
	{
		public Exception[] exceptions;

		public QueryExceptionHelper(Exception[] exceptions)
		{
			this.exceptions = exceptions;
		}
	}
}
