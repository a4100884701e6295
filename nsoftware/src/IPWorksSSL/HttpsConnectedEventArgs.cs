using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Connected event.
	/// </summary>
	public class HttpsConnectedEventArgs : EventArgs {
		internal int _StatusCode;
		internal string _Description;

		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
	}
}
