/*
 * Serializable exception for enhancer failures; only this assembly can construct it.
 */
using System;

namespace ZenreTra.Sdk.Enhancer
{
	[Serializable]
	public class FatalEnhancerException : Exception
	{
		internal FatalEnhancerException(string errTxt) : base(errTxt)
		{
		}

	}
}
