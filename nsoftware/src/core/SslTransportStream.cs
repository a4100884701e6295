using System;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The SSL stream over the transport's stream (System.Net.Security.SslStream as a client). The
  /// server's certificate is put to the checks (SetChecks); the transport given to
  /// SetStatusListener hears how the handshake ended; the transport's certificate is the client's.
  /// </summary>
  internal class SslTransportStream : TransportStream {
    internal object socketHandle;

    private readonly Transport transport;
    private ServerCertificateCheck checks;
    private Transport statusListener;

    internal SslTransportStream(TransportStream inner, IHandshakeOwner owner, Transport transport, object lockObject) : base(null) {
      this.transport = transport;
      socketHandle = transport.socket.GetSocket();
      stream = new SslStream(inner.stream, false, Validate);
    }

    private SslStream Ssl {
      get { return (SslStream)stream; }
    }

    internal bool IsAuthenticated() {
      return Ssl.IsAuthenticated;
    }

    internal void SetChecks(ServerCertificateCheck value) {
      checks = value;
    }

    internal void SetStatusListener(Transport value) {
      statusListener = value;
    }

    // Starts the handshake; the transport's certificate, with its private key where a store
    // of CryptoProvider gave one, is offered when the server asks for a client certificate.
    internal IAsyncResult BeginHandshake(object state, AsyncCallback callback, object asyncState) {
      X509CertificateCollection certificates = new X509CertificateCollection();
      byte[] der = transport.GetSSLCertEncoded();
      if (der.Length > 0) {
        X509Certificate2 withKey;
        lock (CryptoProvider.PrivateKeys) {
          CryptoProvider.PrivateKeys.TryGetValue(Convert.ToBase64String(der), out withKey);
        }
        certificates.Add(withKey != null ? withKey : new X509Certificate2(der));
      }
      return Ssl.BeginAuthenticateAsClient(JString.ToString(transport.GetRemoteHost()), certificates, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false, callback, asyncState);
    }

    internal void EndHandshake(IAsyncResult result) {
      Ssl.EndAuthenticateAsClient(result);
      if (statusListener != null) {
        statusListener.ReportSSLStatus(JString.ValueOf("Connected with " + Ssl.SslProtocol + ", " + Ssl.CipherAlgorithm + " " + Ssl.CipherStrength + " bits."));
      }
    }

    private bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) {
      return checks != null && certificate != null && checks.Check(certificate, errors);
    }
  }
}
