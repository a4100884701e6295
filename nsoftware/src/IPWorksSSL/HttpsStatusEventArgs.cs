using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Status event.
	/// </summary>
	public class HttpsStatusEventArgs : EventArgs {
		internal string _HTTPVersion;
		internal int _StatusCode;
		internal string _Description;

		public string HTTPVersion { get { return _HTTPVersion; } }
		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
	}
}
