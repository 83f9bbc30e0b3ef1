/*
 * Parses, builds, verifies and renders licenses. A license is 8 data bytes plus a 40-byte DSA
 * signature, written as 96 uppercase hex characters. From splits the string, and CheckLicense
 * tries the temporary public key first and then the other public key, recording which one verified
 * as the signer name. Data bytes 0-2 hold the ID, 3-4 a day count from the base tick value z, 5
 * flag bits and 6-7 the last two bytes of a SHA-512 hash of bytes 0-5. Temporary builds an ID 0
 * license and round-trips it through ToString and From before returning it.
 */
namespace OpenAccess.SPI
{
	using System;
using System.Security.Cryptography;
using OpenAccess.RT;
using OpenAccess;
using System.Text;

	/// <summary>
	/// An instance of this class represents a license key.
	///</summary>
	/// <seealso cref="OpenAccess.DatabaseSchema.GetValidLicense"/>
	public sealed partial class License
	{
		/// <summary>
		/// Each byte becomes two uppercase hex digits, high nibble first, so 0x3A gives "3A" and
		/// the result is twice the input length.
		/// </summary>
		public static string ToHexString(byte[] bytes) {
			char[] chars = new char[bytes.Length * 2];
			for (int i = 0; i < bytes.Length; i++) {
				int b = bytes[i];
				chars[i*2] = hexDigits[b >> 4];
				chars[i*2+1] = hexDigits[b & 0xF];
			}
			return new string(chars);
		}

		/// <summary>
		/// Only '0'-'9' and 'A'-'F' map through nibbles. If a character falls outside the table,
		/// decoding stops there, and the bytes after it stay zero. An odd trailing character is
		/// ignored because the length is halved.
		/// </summary>
		public static byte[] FromHexString(string s) {
			char[] chars = s.ToCharArray();
			byte[] bytes = new byte[chars.Length / 2];
			try {
				for (int i = 0; i < bytes.Length; i++) {
					int v1 = nibbles[chars[i*2]-0x30] << 4;
					int v2 = nibbles[chars[i*2+1]-0x30];
					bytes[i] = (byte) (v1 + v2);
				}
			}
			catch (Exception) {
			}			
			return bytes;
		}

		/// <summary>
		/// The round trip through From checks that the signature verifies, the checksum matches, ID
		/// is 0, SDK is off and Temp is set. It also checks that the decoded end date is less than
		/// a day from today plus 31 days.
		/// </summary>
		public static License Temporary() {
			DateTime dt = DateTime.Today.AddDays(31);
			License lic = new License(0, dt, false, false);
			License licensetemp = From(lic.ToString());
			TimeSpan ts = new TimeSpan(Math.Abs(licensetemp.Terminates.Ticks - dt.Ticks));
			bool bb = ts.Days > 0;
			if (licensetemp.Valid && licensetemp.ID == 0 && !licensetemp.SDK && !bb && licensetemp.Temp) {
				return licensetemp;
			}else {
				throw new InvalidOperationException(Message.Translate("License Generation Error"));
			}
		}

		public static License From(string license) {
			if(license == null) {
				throw new ArgumentNullException("license");
			}
			// 16 hex characters of data (8 bytes) plus 80 of signature (40 bytes).
			if(license.Length != 96) {
				throw new ArgumentException(Message.Translate("License string incorrect."), "license");
			}
			byte[] l = FromHexString(license.Substring(0, 16));
			byte[] h = FromHexString(license.Substring(16, 80));
			return CheckLicense(l, h, null);
		}

		/// <summary>
		/// A null dsa means the temporary public key. Any dsa, including one passed in, is disposed
		/// on exit. Returns null when neither key verifies.
		/// </summary>
		public static License CheckLicense(byte[] l, byte[] h, DSACryptoServiceProvider dsa) {
			if(dsa == null)
			dsa = PubTempKey();
			
			License license;
			try {
				if(dsa.VerifyData(l, h)) {
					license = new License(l, h, "TEMP");
				}else {
					using(DSACryptoServiceProvider dSACryptoServiceProvider = Provider(false, false)) {
						if(dSACryptoServiceProvider.VerifyData(l, h)) {
							license = new License(l, h, "RENVIZO");
						}else {
							license = null;
						}
					}
				}
			}
			finally {
				if (dsa != null) {
					((IDisposable)dsa).Dispose();
				}
			}
			return license;
		}

		/// <summary>
		/// Produces the 96-character layout that From splits at character 16.
		/// </summary>
		public override string ToString() {
			return _ToString() + signStr;
		}
		/// <summary>
		/// Indicates whether this license is valid or not.
		///</summary> 
		public bool Valid {
			get {
				return _Valid();
			}
		}

		/// <summary>
		//Indicates whether the use of OpenAccess SDK classes and tools is enabled.
		// </summary>
		public bool SDK {
			get {
				// Bit 0 of the flag byte. The constructor sets it only together with bit 1, and
				// _Valid rejects bit 0 alone.
				return (bytes[5] & 1) == 1;
			}
		}
		/// <summary>
		/// Indicates whether this license an evaluation license.
		///</summary>
		public bool Temp {
			get {
				// True when bit 1 is clear. A license built with sdk and eval both false therefore
				// reports Temp.
				return (int)(bytes[5] & 2) ==0;
			}
		}
		/// <summary>
		/// The date at which this license expires.
		///</summary>
		public DateTime Terminates {
			get {
				return _Terminates();
			}
		}
		/// <summary>
		/// The identification of this license.
		///</summary> 
		public int ID {
			get {
				// 24-bit big-endian value: ID 0x012345 is stored as bytes 01 23 45.
				return (int)bytes[0] << 16 | (int)bytes[1] << 8 | (int)bytes[2];
			}
		}
		/// <summary>
		/// Obtains a user readable representation of this license.
		///</summary>
		public string Content {
			get {
				return _Content();
			}
		}

		/// <summary>
		/// Obtains the signer of this license
		///</summary>
		
		public string Signature {
			get {
				return sign;
			}
		}

		private License(byte[] l, byte[] h, string s) {
			// The lengths must match the From layout. Anything else, or a null signer, raises a
			// plain Exception.
			if(l != null && h != null && (int)l.Length == 8 && (int)h.Length == 40 && s != null) {
				this.bytes = X(l);
				this.signStr = License.ToHexString(h);
				this.sign = s;
			}else {
				throw new Exception(Message.Translate("License invalid"));
			}
		}

		#region ???
		/// <summary>
		/// Decodes the 96-character string to 48 bytes and prefixes 8 bytes of current ticks. It
		/// signs those 56 bytes with the temporary private key and appends the signature. Z
		/// processes the 96-byte result before it is hex-encoded.
		/// </summary>
		public string EnhancedLicense() {
			byte[] l = FromHexString(ToString());
			byte[] array = new byte[l.Length + 8];
			long ticks = DateTime.Now.Ticks;
			Array.Copy(BitConverter.GetBytes(ticks), 0, array, 0, 8);
			Array.Copy(l, 0, array, 8, l.Length);
			byte[] value = Provider(true, true).SignData(array);
			byte[] array2 = new byte[value.Length + array.Length];
			Array.Copy(array, 0, array2, 0, array.Length);
			Array.Copy(value, 0, array2, array.Length, value.Length);
			Z(array2);
			return ToHexString(array2);
		}

		internal static DateTime ReadDate(byte[] l, int offs) {
			// Reads the ticks from the first eight bytes, where EnhancedLicense places its
			// timestamp.
			return new DateTime(BitConverter.ToInt64(l, 0));
		}

		#endregion

		#region Private members

		private License(int id, DateTime term, bool sdk, bool eval) {
			// TimeSpan.Days truncates, and the +1 rounds up, so for a midnight term Terminates
			// lands just after term and within the one-day tolerance Temporary checks. The count
			// must fit in 16 bits because only bytes 3 and 4 store it.
			int days = new TimeSpan(term.Ticks - z).Days + 1;
			this.bytes = new byte[8];

			this.bytes[0] = (byte)(id >> 16 & 0xFF);
			this.bytes[1] = (byte)(id >> 8 & 0xFF);
			this.bytes[2] = (byte)(id & 0xFF);
			this.bytes[3] = (byte)(days >> 8 & 0xFF);
			this.bytes[4] = (byte)(days & 0xFF);
			byte[] bytes;
			if (sdk) {
				bytes = this.bytes;
				bytes[5] |= 3;
			}else if (eval) {
				bytes = this.bytes;
				bytes[5] |= 2;
			}
			// Writes the checksum into bytes 6-7 after the ID, days and flags are set, so the hash
			// covers the final contents.
			_Calc(false);
			// For a non-zero id this requests the non-temporary private key, which Provider
			// refuses by throwing.
			this.signStr = _Calculate(X(this.bytes), id == 0);
			if(id == 0) {
				this.sign = "TEMP";
			}else {
				this.sign = "RENVIZO";
			}
		}

		#region dsa public key
		/// <summary>
		/// CheckLicense falls back to this key when the temporary key does not verify, giving the
		/// signer "RENVIZO".
		/// </summary>
		private const string MY_PUB_KEY = "<DSAKeyValue>" +
     "<P>/XiAKfQJntx6VqDXnXw3PbZLodb7MASnWQhPeXnQ" +
     "d9m7BfxcWTGyQf4kTdIFqcBEck1a8w9leu7dYfc1o1" +
     "UoKbbJP2Sg9lgKIEfQanL43eF+UcnpENuXZZXl7FLU" +
     "MbB+KBSqs//L0+fVrcq6gMYYrygPHKvofqdCYWN0wq" +
     "AuzCc=</P>" +
     "<Q>8iYl/SOoUWCNAWrmjkL4d7lGFIc=</Q>" +
     "<G>heP9ue+L+uBiBcFM5zZPKcjuQ+oRq5ph5tl87iAiwAM0" +
     "igPffo/0CKlxsT+N82L4QfBGYlg4SZUSTwdX4H675M/0" +
     "raYJLVBSHC+xn+Ik7b7jr85LkJLE0dvnLMmWm30jiib/" +
     "5+lRPSmOBkIG6z3uQFUkcu7c6QZG2bRPVPEWz6U=</G>" +
     "<Y>RRj0DGVLcAylP2od4YAlmjI5UTYeUL/PlsoJW0NpF40C" +
     "97mI1FSVuK3zk3uIlg/anPIxsPuJutdJhKDM6ZiWOot4" +
     "KBpxAu49dHA8xqzxMqgAteQHzfOVKr8MZWOggHZxtvMm" +
     "setsdr+N2EAS1Pot6gLivgTJ7GGQ5YLEdAL0jOI=</Y>" +
     "<J>AAAAAQv4I4HzXq/yyeT10lTig1GcXsfr7Pxk8UXPc7uT" +
     "WF7ppsRICJCHxPjU625tN2ssE7LJ2yAQkx1OQy7M0W+2" +
     "YZB52l2e1T4+/+Z+ZtjoIH44+V0UiRAySYKWeYMGZ8en" +
     "368yHQUiQF51Dz6iKg==</J>" +
     "<Seed>cFHN33xcQPpP8joh8nqOjMP+3vw=</Seed>" +
     "<PgenCounter>4Q==</PgenCounter>" +
  "</DSAKeyValue>";

		#endregion
		#region dsa temp key
		private const string TEMP_PUB_KEY = "<DSAKeyValue>" +
     "<P>tF28g8Urlfo77tP+tW8fYFSRwIBTYnHjQkePapgQc" +
     "3coAm6bjmtMUCA6eXqEYxN/0aylQGpiicbGLzZBUjRb" +
     "sw==</P>" +
     "<Q>12vbDbttRpwthTPtFPxhmPlSV6M=</Q>" +
     "<G>N9zrBMxVTpGFYby1OurTs281NUAbxWXioIDCteHiOD99" +
     "BqehnUGDWALNCrT0mQK3rteThp+yDA8fbrN25/fKOg==</G>" +
     "<Y>eqI1LKSZY8qiw06FCAlSZK5llZmKPnAa/7hi6ItpEg" +
     "iH4njp7Iix6HcgBrB4F1Z+f8sbkY1La0KZ/V8bY3avuA" +
     "==</Y>" +
     "<J>1ldvZ3wgVhTyFALKEjPgUeG1L9pNvzhcDZtGCP/p30" +
     "bn6nLTnwedkEWK2KY=</J>" +
     "<Seed>cnTsrgP5pabnOif+tt7j9w4sFEs=</Seed>" +
     "<PgenCounter>Ww==</PgenCounter>" +
"</DSAKeyValue>";


		#endregion
		#region dsa secret temp key
		private const string TEMP_PRIV_KEY = "<DSA_PRIVATE_KEY_XML_PLACEHOLDER>";


		#endregion

		/// <summary>
		/// Inverse of the constructor's encoding: the big-endian day count from bytes 3-4 is added
		/// to the base z.
		/// </summary>
		private DateTime _Terminates() {
			int num = ((int)bytes[3] << 8) + (int)bytes[4];
			return new DateTime(z).AddDays((double)((int)num));
		}

		private bool _Calc(bool v) {
			// Hashes only bytes 0-5. With v true it compares the last two hash bytes with bytes
			// 6-7 and returns false on a mismatch. With v false it copies them in, and the return
			// value is false and unused.
			byte[] computeHash = new SHA512Managed().ComputeHash(bytes, 0, bytes.Length - 2);
			for (int i = 1; i <= 2; i++) {
				if (v) {
					if (computeHash[computeHash.Length - i] != bytes[bytes.Length - i])
						return false;
				} else {
					bytes[bytes.Length - i] = computeHash[computeHash.Length - i];
				}
			}
			return v;
		}

		private static string _Calculate(byte[] d, bool tmp) {
			var dSACryptoServiceProvider = Provider(tmp, true);
			byte[] bytes = dSACryptoServiceProvider.SignData(d);
			return License.ToHexString(bytes);
		}

		private bool _Valid() {
			// Requires a matching checksum and rejects a flag byte whose low two bits are exactly
			// 1 (SDK without bit 1).
			return this._Calc(true) && (this.bytes[5] & 3) != 1;
		}

		private string _Content() {
			string text = "";
			text += (this.Valid ? "OK(" : "INVALID(");
			text += (this.SDK ? "SDK" : (this.Temp ? "TEMP" : "EVAL"));
			text = text + ",ID=" + this.ID;
			text = text + ",Terminates=" + this.Terminates.ToShortDateString() + ")";
			return text;
		}
		private string _ToString() {
			return License.ToHexString(X(this.bytes));
		}

		internal static void Z(byte[] r) {
			for (int i = 1; i < 10; i++) {
				License.Y(r, i * 8);
			}
		}
		internal static DSACryptoServiceProvider PubTempKey() {
			return Provider(true, false);
		}

		private static char[] hexDigits = new char[] {
            '0', '1', '2', '3', '4', '5', '6', '7',
            '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'};
		/// <summary>
		/// Indexed by character minus '0': indices 0-9 are the digits, 10-16 cover ':' through '@'
		/// as 0, and 17-22 are 'A'-'F'.
		/// </summary>
		private static int[] nibbles = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0, 0, 0, 0, 10, 11, 12, 13, 14, 15 };
		private byte[] bytes;
		private string sign;
		private string signStr;
		const long z = 632664000000001445L;
		#endregion

		#region Static methods

		/// <summary>
		/// The XML key replaces the 512-bit key created here. Only the temporary private key can be
		/// loaded; asking for a non-temporary private key throws.
		/// </summary>
		private static DSACryptoServiceProvider Provider(bool temp, bool priv) {
			var csp = new CspParameters (13);
			csp.Flags = CspProviderFlags.UseMachineKeyStore;
			var dSACryptoServiceProvider = new DSACryptoServiceProvider (512, csp);
			if(priv) {
				if(temp) {
					dSACryptoServiceProvider.FromXmlString (License.TEMP_PRIV_KEY);
				}else {
					throw new Exception(Message.Translate ("?"));
				}
			}else {
				if(temp) {
					dSACryptoServiceProvider.FromXmlString (License.TEMP_PUB_KEY);
				}else {
					dSACryptoServiceProvider.FromXmlString (License.MY_PUB_KEY);
				}
			}

			return dSACryptoServiceProvider;
		}

		#endregion

	}
}
