/*
 * Warning for a truncated value: it passes fixed reason text and SQL state "01004" to SQLWarning,
 * then keeps the index, the parameter and read flags, and the two sizes for the getters.
 */
using com.ms.vjsharp.lang;
using java.lang;

namespace OpenAccess.RT.sql
{
	public class DataTruncation
		: SQLWarning
	{
		

		public DataTruncation(int index, bool parameter, bool read, int dataSize
			, int transferSize) : base("Data truncation", "01004")
		{
			
			this.index = index;
			this.parameter = parameter;
			this.read = read;
			this.dataSize = dataSize;
			this.transferSize = transferSize;
			// Logs on construction through DriverManager.println, so each instance writes one line
			// whenever a log writer is set.
			DriverManager.println("    DataTruncation: "
			+ "index(" + index + ") " + "parameter(" + (parameter ? "true" : "false") + ") " + 
			"read(" + (read ? "true" : "false") + ") " + "data size(" + dataSize + ") " + 
			"transfer size(" + transferSize + ")");
		}

		public virtual int getIndex()
		{
			return index;
		}

		public virtual bool getParameter()
		{
			return parameter;
		}

		public virtual bool getRead()
		{
			return read;
		}

		public virtual int getDataSize()
		{
			return dataSize;
		}

		public virtual int getTransferSize()
		{
			return transferSize;
		}

		private int index;
		private bool parameter;
		private bool read;
		private int dataSize;
		private int transferSize;
	}
}
