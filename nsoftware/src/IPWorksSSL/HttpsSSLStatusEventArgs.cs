using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https SSLStatus event.
	/// </summary>
	public class HttpsSSLStatusEventArgs : EventArgs {
		internal string _Message;

		public string Message { get { return _Message; } }
	}
}
