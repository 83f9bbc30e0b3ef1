namespace antlr.debug {
/// <summary>
/// Receives new-line events so listeners can track line positions.
/// </summary>
public interface NewLineListener : Listener {
	/**Parser encountered a new line while parsing, use
	 *it to count lines.  The line and column information
	 * associated the file is available.
	 */
	void hitNewLine(object source, NewLineEventArgs e);
}
}
