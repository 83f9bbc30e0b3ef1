using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// Makes the select that filters the instances of a query, so a second select (e.g. for the
	/// collections of the instances found) can be joined to it.
	/// </summary>
	[JavaInterface]
	public interface FilterExpFactory
	{
		/// <summary>
		/// A new copy of the filtering select, with its joins, where clause and parameters but no
		/// select list.
		/// </summary>
		com.valvirel.core.jdbc.sql.exp.SelectExp createFilterExp();
	}
}
