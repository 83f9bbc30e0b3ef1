/*
 * Lets callers look up rule and semantic predicate names by number.
 */
namespace antlr.debug {
public interface DebuggingParser {
	string getRuleName(int n);
	string getSemPredName(int n); 
}
}
