/*
 * Listener for parserConsume and parserLA events, each carrying TokenEventArgs.
 */
namespace antlr.debug {
public interface ParserTokenListener : Listener {
	void parserConsume(object source, TokenEventArgs e);
	void parserLA(object source, TokenEventArgs e);
} 
}
