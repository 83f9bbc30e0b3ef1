/*
 * Names the kinds of exception handler clause by their numeric flag values.
 */
namespace ZenreTra.Sdk.Reflector {
	public enum ExceptionHandlerType {
		Fault = 0x4,
		Catch = 0x0,
		Finally = 0x2,
		Filter = 0x1,
	}

}
