namespace antlr.debug {
/**Non-GUI interface for reporting trace events
 */
public interface Listener {
	/**To avoid having two required methods (which would make
	 * version-to-version compatibility messy), this one should
	 * be used to refresh the display.  For GUIs, this method 
	 * might do nothing.  For batch situations (where there is no
	 * ongoing display), this method might dump the output to the
	 * appropriate stream.
	 */
	void refresh();
	/**When the debugger is detatched, the session is over.
	 */
	void doneParsing(object source, TraceEventArgs e);
}
}
