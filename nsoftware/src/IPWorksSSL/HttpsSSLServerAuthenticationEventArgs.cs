using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https SSLServerAuthentication event. A handler sets Accept.
	/// </summary>
	public class HttpsSSLServerAuthenticationEventArgs : EventArgs {
		internal byte[] _CertEncodedB;
		internal string _CertSubject;
		internal string _CertIssuer;
		internal string _Status;
		internal bool _Accept;

		public byte[] CertEncodedB { get { return _CertEncodedB; } }
		public string CertSubject { get { return _CertSubject; } }
		public string CertIssuer { get { return _CertIssuer; } }
		public string Status { get { return _Status; } }
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
	}
}
