using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Header event.
	/// </summary>
	public class HttpsHeaderEventArgs : EventArgs {
		internal string _Field;
		internal string _Value;

		public string Field { get { return _Field; } }
		public string Value { get { return _Value; } }
	}
}
