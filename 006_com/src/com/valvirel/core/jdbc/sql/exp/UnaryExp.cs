namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// Base class for expressions with exactly one child.
/// </summary>
public class UnaryExp : SqlExp {

    public UnaryExp(SqlExp child) : base(child) {
    }

    public UnaryExp() {
    }

    public /* protected internal */ override SqlExp createInstance() {
        return new UnaryExp();
    }
}
}
