using System.Runtime.CompilerServices;
using System.Net.Sockets;

namespace nsoftware.core {
	internal class CertificateSelectionError: CertificateError {
		
		internal CertificateSelectionError(int code, nsoftware.core.j2cs.ips62c18c message) : base(code, message) {
		}
		
		/// <summary>
		/// Handles only code 10144 here. Every other code, including the certificate codes, goes
		/// through CertificateError.a2().
		/// </summary>
		public override nsoftware.core.j2cs.ips62c18c a2() {
			if (il == null)switch (ik) {
				case 10144:
					il = nsoftware.core.j2cs.ips62c18c.c("No certificate selected.  Please select a certificate first.");
					break;
				
				default:
					base.a2();
					break;
				
			}
			
			return il;
		}
	}
}
