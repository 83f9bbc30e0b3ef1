using System;
using com.valvirel.spi;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// The contents of a blob field held in memory: the bytes are read from the column with
	/// the owner's state and written back with it. Writing to the blob marks the owner's field
	/// dirty (through its SCO context).
	/// </summary>
	public class BlobImp : BlobAdapter
	{
		private readonly OpenAccess.RT.PersistenceManager pm;
		private byte[] values;
		private int size;
		private short readAhead;
		private CScoContext scoContext;
		private bool deleted;

		public BlobImp(OpenAccess.RT.PersistenceManager pm, byte[] values)
		{
			this.pm = pm;
			this.values = values == null ? new byte[0] : values;
			this.size = this.values.Length;
		}

		/// <summary>The blob now belongs to the field of an instance.</summary>
		public virtual void setScoContext(CScoContext scoContext)
		{
			this.scoContext = scoContext;
		}

		public virtual CScoContext GetScoContext()
		{
			return scoContext;
		}

		/// <summary>The contents, as stored in the column.</summary>
		public virtual Object getValues()
		{
			byte[] r = new byte[size];
			Array.Copy(values, r, size);
			return r;
		}

		public virtual void makeDirty()
		{
			if (scoContext != null)
				scoContext.makeDirty();
		}

		public virtual void makeTransient()
		{
			release();
		}

		public virtual void reset()
		{
		}

		public virtual void release()
		{
			if (scoContext != null)
			{
				scoContext.release();
				scoContext = null;
			}
		}

		public virtual void check()
		{
			if (deleted)
				throw OpenAccess.RT.BindingSupportImpl.Instance.invalidOperation("The blob has been deleted");
		}

		public virtual int getSize()
		{
			check();
			return size;
		}

		public virtual void setSize(int s)
		{
			check();
			if (s < 0)
				throw OpenAccess.RT.BindingSupportImpl.Instance.illegalArgument("Negative blob size: " + s);
			if (s > values.Length)
				Array.Resize(ref values, s);
			else
				Array.Clear(values, s, values.Length - s);
			size = s;
			makeDirty();
		}

		public virtual void setReadAhead(short newReadAhead)
		{
			readAhead = newReadAhead;
		}

		public virtual short getReadAhead()
		{
			return readAhead;
		}

		public virtual void flush()
		{
		}

		/// <summary>Copies the bytes from pos into b; returns how many.</summary>
		public virtual int read(int pos, byte[] b)
		{
			check();
			if (pos >= size)
				return 0;
			int n = Math.Min(b.Length, size - pos);
			Array.Copy(values, pos, b, 0, n);
			return n;
		}

		/// <summary>Writes b at pos, growing the blob as needed; returns how many bytes.</summary>
		public virtual int write(int pos, byte[] b)
		{
			check();
			int end = pos + b.Length;
			if (end > values.Length)
				Array.Resize(ref values, Math.Max(end, values.Length * 2));
			Array.Copy(b, 0, values, pos, b.Length);
			if (end > size)
				size = end;
			makeDirty();
			return b.Length;
		}

		public virtual int write(java.io.OutputStream @out)
		{
			check();
			sbyte[] s = toByteArray();
			@out.write(s, 0, s.Length);
			return s.Length;
		}

		public virtual int read(java.io.InputStream @in, int len)
		{
			check();
			sbyte[] buf = new sbyte[len];
			int total = 0;
			while (total < len)
			{
				int n = @in.read(buf, total, len - total);
				if (n < 0)
					break;
				total += n;
			}
			byte[] b = new byte[total];
			Buffer.BlockCopy(buf, 0, b, 0, total);
			values = b;
			size = total;
			makeDirty();
			return total;
		}

		public virtual int getFlag()
		{
			return 0;
		}

		public virtual void delete()
		{
			deleted = true;
			values = new byte[0];
			size = 0;
			makeDirty();
		}

		/// <summary>A copy of the contents for another owner.</summary>
		public virtual BlobAdapter duplicate(StateManager container, bool register)
		{
			return new BlobImp(pm, (byte[]) getValues());
		}

		public virtual int getBlobHdl()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public virtual sbyte[] toByteArray()
		{
			sbyte[] r = new sbyte[size];
			Buffer.BlockCopy(values, 0, r, 0, size);
			return r;
		}
	}
}
