/*
 * Listener for enterRule and exitRule events, each carrying TraceEventArgs.
 */
namespace antlr.debug {
public interface TraceListener : Listener {
	void enterRule(object source, TraceEventArgs e);
	void exitRule(object source, TraceEventArgs e);
} 
}
