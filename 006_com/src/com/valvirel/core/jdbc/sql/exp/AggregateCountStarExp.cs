/*
 * Writes a literal COUNT(*) into the SQL buffer, followed by the driver's alias prefix and the
 * alias when one was given. A null or empty alias leaves the field null, so nothing follows
 * COUNT(*).
 */
using System;
using java.lang;
using com.valvirel.core.util;

namespace com.valvirel.core.jdbc.sql.exp {
/// <summary>
/// A SELECT COUNT(*) construct
/// </summary>
public class AggregateCountStarExp : SqlExp {

	private String expAlias;

	public AggregateCountStarExp(String expAlias) {
		
		if (expAlias != null && expAlias.Length > 0) {
			this.expAlias = expAlias;
		}
    }
    
	
	public /* protected internal */ override void appendSQLImp(SqlDriver driver, CharBuf s,
                                                              SqlExp leftSibling) {
        s.append("COUNT(*)");
        if (expAlias != null) {
        	s.append(driver.getAliasPrepend());	
			s.append(" " + expAlias + " ");
        }

    }

}
}
