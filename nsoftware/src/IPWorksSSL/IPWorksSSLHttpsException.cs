using System;
using nsoftware.core;
using nsoftware.core.j2cs;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The error of an Https call: the code and the message of the library error behind it.
	/// </summary>
	public class IPWorksSSLHttpsException : Exception {
		private readonly int code;

		internal IPWorksSSLHttpsException(ips62c51f error) : base(ips62c51l.l(error.a9()), error) {
			code = error.b();
		}

		public int Code {
			get { return code; }
		}
	}
}
