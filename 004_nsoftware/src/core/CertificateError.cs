using System.Runtime.CompilerServices;
using System.Net.Sockets;

namespace nsoftware.core {
	/// <summary>
	/// Maps the listed certificate codes to fixed messages and hands every other code to ips62c18b.
	/// </summary>
	internal class CertificateError: ips62c18b {
		
		internal CertificateError(int code, nsoftware.core.j2cs.ips62c18c message) : base(code, message) {
		}
		
		internal CertificateError(int code): base(code, (nsoftware.core.j2cs.ips62c18c)null) {
		}
		
		public override nsoftware.core.j2cs.ips62c18c a2() {
			// The lookup runs only while il is null, so an il that is already set is returned
			// unchanged on every later call.
			if (il == null)switch (ik) {
				case 10270:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10271:
					il = nsoftware.core.j2cs.ips62c18c.c("The certificate store could not be opened.");
					break;
				
				case 10272:
					il = nsoftware.core.j2cs.ips62c18c.c("The certificate could not be found.");
					break;
				
				case 10273:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10274:
					il = nsoftware.core.j2cs.ips62c18c.c("Can't get certificate chain");
					break;
				
				case 10275:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10276:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10283:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10284:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10279:
					il = nsoftware.core.j2cs.ips62c18c.c("to implement");
					break;
				
				case 10280:
					il = nsoftware.core.j2cs.ips62c18c.c("The certificate could not be decoded");
					break;
				
				case 10281:
					il = nsoftware.core.j2cs.ips62c18c.c("Cannot find the security provider.");
					break;
				
				// Unlisted codes go to base.a2(). Its return value is discarded, and il is
				// returned as that call leaves it.
				default:
					base.a2();
					break;
				
			}
			
			return il;
		}
	}
}
