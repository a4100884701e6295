using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The check of a server certificate, answered by the transport: its SSLServerAuthentication
  /// with the certificate, its subject, its issuer and a status text, and SSLAcceptServerCert.
  /// </summary>
  internal class ServerCertificateCheck {
    private readonly Transport owner;

    internal ServerCertificateCheck(Transport owner) {
      this.owner = owner;
    }

    internal bool Check(X509Certificate certificate, SslPolicyErrors errors) {
      string status = errors == SslPolicyErrors.None ? "OK" : "";
      if ((errors & SslPolicyErrors.RemoteCertificateChainErrors) != 0) status += "The certificate chain is not trusted. ";
      if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0) status += "The certificate name does not match the server. ";
      bool[] accept = { errors == SslPolicyErrors.None };
      lock (owner.lockObject) {
        owner.ReportServerCertificate(certificate.GetRawCertData(), JString.ValueOf(certificate.Subject), JString.ValueOf(certificate.Issuer), JString.ValueOf(status.Trim()), accept);
      }
      return accept[0];
    }
  }
}
