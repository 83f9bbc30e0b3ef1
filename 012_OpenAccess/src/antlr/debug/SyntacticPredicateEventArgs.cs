/*
 * Declares the handler signature for events carrying SyntacticPredicateEventArgs.
 */
namespace antlr.debug {
public delegate void SyntacticPredicateEventHandler(object sender, SyntacticPredicateEventArgs e);
}
