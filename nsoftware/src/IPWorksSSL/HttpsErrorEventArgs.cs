using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Error event.
	/// </summary>
	public class HttpsErrorEventArgs : EventArgs {
		internal int _ErrorCode;
		internal string _Description;

		public int ErrorCode { get { return _ErrorCode; } }
		public string Description { get { return _Description; } }
	}
}
