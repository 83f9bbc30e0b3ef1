/*
 * Reads resources from a stream and exposes the base class's protected Table to code in this
 * assembly.
 */
using System.Collections;
using System.IO;
using System.Resources;

namespace ZenreTra.Sdk.Enhancer
{
	internal class RaldeVexResourceSet: ResourceSet
	{
		internal RaldeVexResourceSet(Stream stream) : base(stream)
		{
		}

		internal new Hashtable Table
		{
			get{ return base.Table; }
		}
	}
}
