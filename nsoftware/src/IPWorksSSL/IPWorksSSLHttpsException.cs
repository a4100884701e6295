using System;
using nsoftware.core;
using nsoftware.core.j2cs;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The error of an Https call: the code and the message of the library error behind it.
	/// </summary>
	public class IPWorksSSLHttpsException : Exception {
		private readonly int code;

		internal IPWorksSSLHttpsException(CoreException error) : base(JString.ToString(error.GetMessage()), error) {
			code = error.GetCode();
		}

		public int Code {
			get { return code; }
		}
	}
}
