namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Evaluates query nodes in memory against an object, for queries that must see changes not
	/// yet flushed to the database. Each method gets the node and the object and gives the
	/// resulting value.
	/// </summary>
	public interface MemVisitor
	{
		Field visitNotEqualNode(NotEqualNode node, object obj);

		Field visitOrNode(OrNode node, object obj);

		Field visitOrderNode(OrderNode node, object obj);

		Field visitParamNode(ParamNode node, object obj);

		Field visitParamNodeProxy(ParamNodeProxy node, object obj);

		Field visitPrimaryExprNode(PrimaryExprNode node, object obj);
	}
}
