namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A visitor of query nodes. visitXxx gets a node with the results of its children (see
	/// Node.visit), arriveXxx gets a node and a message and walks on by itself (see Node.arrive).
	/// NodeVisitorAdapter gives defaults for all of them.
	/// </summary>
	public interface NodeVisitor
	{
		/// <summary>
		/// These are the methods for a bottom-up walk: results holds what was returned for the
		/// node's children. Adding a node type means adding a method here, which every implementing
		/// class must then provide.
		/// </summary>
		object visitLiteralNode(LiteralNode node, object[] results);
		object visitAddNode(AddNode node, object[] results);
		object visitMultiplyNode(MultiplyNode node, object[] results);
		object visitUnaryNode(UnaryNode node, object[] results);
		object visitUnaryOpNode(UnaryOpNode node, object[] results);
		object visitNotEqualNode(NotEqualNode node, object[] results);
		object visitEqualNode(EqualNode node, object[] results);
		object visitLikeNode(LikeNode node, object[] results);
		object visitCompareOpNode(CompareOpNode node, object[] results);
		object visitParamNode(ParamNode node, object[] results);
		object visitFieldNode(FieldNode node, object[] results);
		object visitFieldNavNode(FieldNavNode node, object[] results);
		object visitVarNode(VarNode node, object[] results);
		object visitMethodNode(MethodNode node, object[] results);
		object visitAndNode(AndNode node, object[] results);
		object visitOrNode(OrNode node, object[] results);
		object visitAggregateCountStarNode(AggregateCountStarNode node, object[] results);
		object visitAggregateNode(AggregateNode node, object[] results);
		object visitAsValueNode(AsValueNode node, object[] results);
		object visitGroupingNode(GroupingNode node, object[] results);
		object visitResultNode(ResultNode node, object[] results);
		object visitVarBindingNode(VarBindingNode node, object[] results);
		object visitOrderNode(OrderNode node, object[] results);
		/// <summary>
		/// Every node type with a visit method also has an arrive method, and there are more:
		/// CastNode, ArgNode, ImportNode, ExistsNode, the proxy nodes and others exist only here,
		/// so only an arrive walk reaches them. Each implementation decides itself whether and how
		/// to go on to the children.
		/// </summary>
		object arriveLiteralNode(LiteralNode node, object msg);
		object arriveFieldNavNode(FieldNavNode node, object msg);
		object arriveMethodNode(MethodNode node, object msg);
		object arrivePrimaryExprNode(PrimaryExprNode node, object msg);
		object arriveFieldNode(FieldNode node, object msg);
		object arriveEqualNode(EqualNode node, object msg);
		object arriveLikeNode(LikeNode node, object msg);
		object arriveNotEqualNode(NotEqualNode node, object msg);
		object arriveAndNode(AndNode node, object msg);
		object arriveOrNode(OrNode node, object msg);
		object arriveMultiplyNode(MultiplyNode node, object msg);
		object arriveAddNode(AddNode node, object msg);
		object arriveUnaryOpNode(UnaryOpNode node, object msg);
		object arriveCompareOpNode(CompareOpNode node, object msg);
		object arriveUnaryNode(UnaryNode node, object msg);
		object arriveBinaryNode(BinaryNode node, object msg);
		object arriveCastNode(CastNode node, object msg);
		object arriveParamNode(ParamNode node, object msg);
		object arriveParamNodeProxy(ParamNodeProxy node, object msg);
		object arriveArgNode(ArgNode node, object msg);
		object arriveArrayNode(ArrayNode node, object msg);
		object arriveImportNode(ImportNode node, object msg);
		object arriveLeafNode(LeafNode node, object msg);
		object arriveOrderNode(OrderNode node, object msg);
		object arriveVarNode(VarNode node, object msg);
		object arriveVarNodeProxy(VarNodeProxy node, object msg);
		object arriveReservedFieldNode(ReservedFieldNode node, object msg);
		object arriveAggregateCountStarNode(AggregateCountStarNode node, object msg);
		object arriveAggregateNode(AggregateNode node, object msg);
		object arriveAsValueNode(AsValueNode node, object msg);
		object arriveGroupingNode(GroupingNode node, object msg);
		object arriveResultNode(ResultNode node, object msg);
		object arriveVarBindingNode(VarBindingNode node, object msg);
		object arriveExistsNode(ExistsNode existsNode, object msg);
		object arriveCastedThisNode(CastedThisNode castedThisNode, object msg);
	}
}
