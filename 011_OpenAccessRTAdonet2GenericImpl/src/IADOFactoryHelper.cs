using System;
using System.Data.Common;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	sealed class IADOFactoryHelper
	{
		/// <summary>
		/// Range and overflow errors, and any non-Java exception, become SQL exceptions; Java
		/// exceptions pass through unchanged.
		/// </summary>
		internal static Exception MapException(Exception exc)
		{
			if (exc is ArgumentOutOfRangeException || exc is OverflowException)
			{
				return new OpenAccess.RT.sql.SQLException(exc);
			}

			Type type = typeof(java.lang.Exception);
			if (!type.IsAssignableFrom(exc.GetType()))
				return new OpenAccess.RT.sql.SQLException(exc);
			return exc;
		}
	}
}
