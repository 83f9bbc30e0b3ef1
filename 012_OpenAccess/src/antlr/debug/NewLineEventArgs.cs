/*
 * Declares the handler signature for events carrying NewLineEventArgs.
 */
namespace antlr.debug {
public delegate void NewLineEventHandler(object sender, NewLineEventArgs e);
}
