using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https ConnectionStatus event.
	/// </summary>
	public class HttpsConnectionStatusEventArgs : EventArgs {
		internal string _ConnectionEvent;
		internal int _StatusCode;
		internal string _Description;

		public string ConnectionEvent { get { return _ConnectionEvent; } }
		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
	}
}
