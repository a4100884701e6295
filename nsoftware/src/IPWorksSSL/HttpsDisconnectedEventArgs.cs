using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Disconnected event.
	/// </summary>
	public class HttpsDisconnectedEventArgs : EventArgs {
		internal int _StatusCode;
		internal string _Description;

		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
	}
}
