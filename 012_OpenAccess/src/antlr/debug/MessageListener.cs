/*
 * Listener receiving error and warning reports, each with MessageEventArgs.
 */
namespace antlr.debug {
public interface MessageListener : Listener {
	void reportError(object source, MessageEventArgs e);
	void reportWarning(object source, MessageEventArgs e);
} 
}
