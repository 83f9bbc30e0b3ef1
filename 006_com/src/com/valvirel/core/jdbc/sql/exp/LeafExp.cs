namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// Base class for expressions with no children (columns, literals, parameters).
/// </summary>
public class LeafExp : SqlExp {

    public LeafExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new LeafExp();
    }

    public override SqlExp normalize(SqlDriver driver, SelectExp sel, bool convertExists) {
        return null;
    }
}
}
