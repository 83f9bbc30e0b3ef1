/*
 * Declares the handler signature for events carrying SemanticPredicateEventArgs.
 */
namespace antlr.debug {
public delegate void SemanticPredicateEventHandler(object sender, SemanticPredicateEventArgs e);
}
