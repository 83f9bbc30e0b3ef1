/*
 * Wraps an existing MemoryStream and forwards every overridden member to it, except that Write and
 * WriteByte do nothing while Disabled is true. Reads, seeks, Length, Position and buffer access
 * all go to the wrapped stream. The storage this class inherits from MemoryStream is never touched
 * by these overrides. Callers set Disabled to suppress writes for a stretch of output and clear it
 * to resume writing into the same stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ZenreTra.Sdk.Enhancer
{
	internal class DisableableMemoryStream : MemoryStream
	{
		/// <summary>
		/// While true, written data is dropped and the wrapped stream's position does not advance.
		/// </summary>
		private bool disabled;
		private MemoryStream orig;

		internal DisableableMemoryStream(MemoryStream orig) {
			this.orig = orig;
		}

		public bool Disabled {
			get {
				return this.disabled;
			}
			set {
				this.disabled = value;
			}
		}

		#region original MemoryStream methods and stuff

		public override bool CanRead {
			get {
				return orig.CanRead;
			}
		}
		public override bool CanSeek {
			get {
				return orig.CanSeek;
			}
		}
		public override bool CanWrite {
			get {
				return orig.CanWrite;
			}
		}
		public override int Capacity {
			get {
				return orig.Capacity;
			}
			set {
				orig.Capacity = value;
			}
		}
		public override long Length {
			get {
				return orig.Length;
			}
		}
		/// <summary>
		/// Position is read from and written to orig.
		/// </summary>
		public override long Position {
			get {
				return orig.Position;
			}
			set {
				orig.Position = value;
			}
		}
      

		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state) {
			return orig.BeginRead(buffer, offset, count, callback, state);
		}
		public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state) {
			return orig.BeginWrite(buffer, offset, count, callback, state);
		}
		/// <summary>
		/// Closes the wrapped stream itself, not only this wrapper.
		/// </summary>
		public override void Close() {
			orig.Close();
		}
		public override int EndRead(IAsyncResult result) {
			return orig.EndRead(result);
		}
		public override void EndWrite(IAsyncResult result) {
			orig.EndWrite(result);
		}
		public override void Flush() {
			orig.Flush();
		}
		/// <summary>
		/// Unwraps another wrapper before comparing, so two wrappers around the same stream compare
		/// as their wrapped streams do; any other object is passed straight to the wrapped stream's
		/// Equals.
		/// </summary>
		public override bool Equals(object o) {
			DisableableMemoryStream other = o as DisableableMemoryStream;
			return orig.Equals(other != null ? other.orig : o);
		}
        
		public override byte[] GetBuffer() {
			return orig.GetBuffer();
		}
		public override int GetHashCode() {
			return orig.GetHashCode();
		}
		public override int Read([In, Out] byte[] buffer, int offset, int count) {
			return orig.Read(buffer, offset, count);
		}
		public override int ReadByte() {
			return orig.ReadByte();
		}		      
		public override long Seek(long offset, SeekOrigin loc) {
			return orig.Seek(offset, loc);
		}
		public override void SetLength(long len) {
			orig.SetLength(len);
		}
		public override byte[] ToArray() {
			return orig.ToArray();
		}
		public override string ToString() {
			return orig.ToString();
		}
		/// <summary>
		/// A suppressed write raises no exception, and Length and Position stay unchanged.
		/// </summary>
		public override void Write(byte[] data, int offset, int count) {
			if (!this.Disabled) {
				orig.Write(data, offset, count);
			}
		}
		public override void WriteByte(byte value) {
			if (!this.Disabled) {
				orig.WriteByte(value);
			}
		}
		public override void WriteTo(Stream str) {
			orig.WriteTo(str);
		}
		#endregion
    

	}

      
}
