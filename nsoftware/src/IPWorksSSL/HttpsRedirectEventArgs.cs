using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Redirect event. A handler sets Accept.
	/// </summary>
	public class HttpsRedirectEventArgs : EventArgs {
		internal string _Location;
		internal bool _Accept;

		public string Location { get { return _Location; } }
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
	}
}
