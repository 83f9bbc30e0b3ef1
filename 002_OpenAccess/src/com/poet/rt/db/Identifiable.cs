/*
 * Exposes an identity through two int accessors and one short accessor;
 * ExtendedPersistenceManager.retrieve takes this type.
 */
using System;
namespace com.poet.rt.db
{
	
	[CLSCompliant(false)]
	public interface Identifiable
	{
		int _pt_getBlkId();
		int _pt_getLVal();
		short _pt_getHVal();
	}
}
