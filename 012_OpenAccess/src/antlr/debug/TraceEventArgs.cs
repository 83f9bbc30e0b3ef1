/*
 * Declares the handler signature for events carrying TraceEventArgs.
 */
namespace antlr.debug {
public delegate void TraceEventHandler(object sender, TraceEventArgs e);
}
