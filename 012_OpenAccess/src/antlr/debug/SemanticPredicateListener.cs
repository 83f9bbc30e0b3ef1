/*
 * Listener with one callback for evaluated semantic predicates.
 */
namespace antlr.debug {
public interface SemanticPredicateListener : Listener {
	void semanticPredicateEvaluated(object source, SemanticPredicateEventArgs e);
}
}
