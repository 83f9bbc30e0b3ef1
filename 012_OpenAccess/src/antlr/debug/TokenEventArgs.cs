/*
 * Declares the handler signature for events carrying TokenEventArgs.
 */
namespace antlr.debug {
public delegate void TokenEventHandler(object sender, TokenEventArgs e);
}
