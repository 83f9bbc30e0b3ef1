namespace antlr {
using ANTLRException = antlr.ANTLRException;

	/*A token stream is supposed to be an object that can return the next
	* token upon request.  
	*/
	public interface TokenStream	{
		/*Return the next token in the stream.<p>
		* @return the next token in the stream
		*/
		Token nextToken(); 
	}
}
