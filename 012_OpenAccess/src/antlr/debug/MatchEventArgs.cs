/*
 * Declares the handler signature for events carrying MatchEventArgs.
 */
namespace antlr.debug {
public delegate void MatchEventHandler(object sender, MatchEventArgs e);
}
