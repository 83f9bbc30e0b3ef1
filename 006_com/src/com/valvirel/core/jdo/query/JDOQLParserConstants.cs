namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Marks the classes that share the JDOQL token kinds; the kinds themselves and their printable
	/// images are constants of JDOQLParser.
	/// </summary>
	public interface JDOQLParserConstants
	{
	}
}
