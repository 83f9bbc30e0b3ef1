/*
 * Parser bound to model metadata; it sends OQL parsing to OQLParser.parseOQL and passes itself
 * along.
 */
using com.valvirel.core.jdo.query;
namespace OpenAccess.RT {
	public class OQLQueryParser : com.valvirel.core.jdo.query.QueryParser {

		public OQLQueryParser(object o) : base((com.valvirel.core.metadata.ModelMetaData) o) {

		}

		public override void parseOQL(com.valvirel.core.jdo.QueryDetails q) {
			OpenAccess.RT.OQL.OQLParser.parseOQL(this, q);
		}
	}
}
