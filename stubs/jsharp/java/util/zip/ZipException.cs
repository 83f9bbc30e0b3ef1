// Stand-in for the J# class library (vjslib) namespace java.util.zip, which no registry serves. The
// code names the namespace in a using directive only; its exception type keeps the namespace present.
namespace java.util.zip
{
	public class ZipException : java.io.IOException
	{
		public ZipException() : base() { }
		public ZipException(string message) : base(message) { }
	}
}
