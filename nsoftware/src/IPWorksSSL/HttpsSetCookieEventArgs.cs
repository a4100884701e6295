/*
 * Carries one cookie's name, value, expiry, domain, path and secure flag to a SetCookie handler;
 * the properties are read-only and return internal fields that code in the same assembly fills in.
 */
using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https SetCookie event.
	/// </summary>
	public class HttpsSetCookieEventArgs : EventArgs {
		internal string _Name;
		internal string _Value;
		internal string _Expires;
		internal string _Domain;
		internal string _Path;
		internal bool _Secure;

		public string Name { get { return _Name; } }
		public string Value { get { return _Value; } }
		public string Expires { get { return _Expires; } }
		public string Domain { get { return _Domain; } }
		public string Path { get { return _Path; } }
		public bool Secure { get { return _Secure; } }
	}
}
