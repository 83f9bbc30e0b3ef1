using System;
using com.ms.vjsharp.cor;
using java = com.ms.vjsharp.cor;

namespace OpenAccess.RT.sql
{
	/// <summary>
	/// An object that can be used to get information about 
	/// the types and properties of parameters in a Statement object.
	/// @version 1.0
	/// </summary>
    [JavaInterface]
	public interface ParameterMetaData
	{
		/*
		* For the getParameterMode method.
		*/
		public const int parameterModeIn = 1;
		/// <summary>
		/// The mode numbers are the standard codes: In is 1, InOut is 2 and Out is 4.
		/// They are not a bit pattern, so InOut is not In|Out.
		/// Code that compares these values must rely on the numbers, not on the order of the lines.
		/// </summary>
		public const int parameterModeInOut = 2;
		/// <summary>
		/// Out is 4, the standard code for an output-only parameter.
		/// </summary>
		public const int parameterModeOut = 4;
		/// <summary>
		/// 0 means the mode is unknown; it is also what an unset int field would hold.
		/// </summary>
		public const int parameterModeUnknown = 0;

		/*
		* For the isNullable method.
		*/
		public const int parameterNoNulls = 0;
		/// <summary>
		/// The nullability codes are the standard codes 0, 1 and 2: no nulls, nullable and
		/// unknown.
		/// </summary>
		public const int parameterNullable = 1;
		/// <summary>
		/// Unknown is 2, so an int that was never set reads as "no nulls", not as unknown
		/// nullability.
		/// </summary>
		public const int parameterNullableUnknown = 2;

		/// <summary>
		///  Retrieves the number of parameters in the PreparedStatement object for 
		///  which this ParamterMetaData object contains information.
		/// </summary>
		/// <returns>The number of parameters.
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        int getParameterCount();

		/// <summary>
		/// Retrieves that is the fully qualified name of the class 
		/// in the Java programming language that would be used by the method PreparedStatement.setObject 
		/// to set the value in the specified parameter. This may be different from 
		/// the type that would be returned by ResultSetMetaData.getColumnClassName.
		/// </summary>
		/// <param name="param">the first parameter is 1, the second is 2.
		/// </param>
		/// <returns>Fully qualified name of the class in the Java programming language that
		/// would be used by the method PreparedStatement.setObject to set the value in
		/// the specified parameter.
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        string getParameterClassName(int param);

		/// <summary>
		/// Retrieves the designated parameter's mode.
		/// </summary>
		/// <param name="param">The first parameter is 1, the second is 2.
		/// </param>
		/// <returns>mode of the parameter; one of ParameterMetaData.parameterModeIn,
		/// ParameterMetaData.parameterModeOut, ParameterMetaData.parameterModeInOut or
		/// ParameterMetaData.parameterModeUnknown.
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getParameterMode(int param);

		/// <summary>
		/// Retrieves the designated parameter's SQL type.
		/// </summary>
		/// <param name="param">The first parameter is 1, the second is 2.
		/// </param>
		/// <returns>SQL type from java.sql.Types.
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getParameterType(int param);

		/// <summary>
		/// Retrieves the designated parameter's database specific type name.
		/// </summary>
		/// <param name="param">The first parameter is 1, the second is 2
		/// </param>
		/// <returns>Type the name used by the database. If the parameter
		/// type is a user defined type, then a fully qualified type name is returned.
		/// If a JDBC type is passed this method will return the database specific type name.
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		string getParameterTypeName(int param);

		/// <summary>
		/// Retrieves the designated parameter's number of decimal digits.
		/// </summary>
		/// <param name="param">the first parameter is 1, the second is 2.
		/// </param>
		/// <returns>precision
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getPrecision(int param);

		/// <summary>
		/// Retrieves the designated parameter's number of digits to right of the
		/// decimal point.
		/// </summary>
		/// <param name="param">the first column is 1, the second is 2
		/// </param>
		/// <returns>Scale
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int getScale(int param);

		/// <summary>
		/// Retrieves whether null values are allowed in the designated parameter.
		/// </summary>
		/// <param name="param">The first parameter is 1, the second is 2.
		/// </param>
		/// <returns>the nullability status of the given parameter; one of ParameterMetaData.parameterNoNulls,
		/// ParameterMetaData.parameterNullable, ParameterMetaData.parameterNullableUnknown.
		/// </returns>
		/// <exception cref="SQLException"> thrown on failure.
		/// </exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		int isNullable(int param);

		/// <summary>
		/// Retrieves whether values for the designated parameter can be signed numbers.
		/// </summary>
		/// <param name="param">The first parameter is 1, the second is 2.
		/// </param>
		/// <returns>true if so; false otherwise.
		/// </returns>
		/// <exception cref="SQLException">  thrown on failure.
		/// </exception>
		/// <seealso cref="ResultSetMetaData.isSigned">
		/// </seealso>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
        bool isSigned(int param);
	}
}
