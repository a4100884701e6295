namespace nsoftware.core
{
	/// <summary>
	/// Certificate error whose text is chosen from its code on first request, unless a message was
	/// passed in.
	/// </summary>
	internal class CertificateError:ips62c11bt
	{
		internal CertificateError(int code,nsoftware.core.j2cs.ips62c11a message):base(code,message)
		{
		}
		
		/// <summary>
		/// With no message given, ae picks the text from the code.
		/// </summary>
		internal CertificateError(int code):base(code,(nsoftware.core.j2cs.ips62c11a) null)
		{
		}
		
		public override nsoftware.core.j2cs.ips62c11a ae()
		{
			// A message already set is returned as is; the switch runs only while ge is still
			// null.
			if (this.ge == null)
			{
				switch (this.gd)
				{
					
					case 10270: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10271: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("The certificate store could not be opened.");
						break;
					
					case 10272: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("The certificate could not be found.");
						break;
					
					case 10273: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10274: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("Can't get certificate chain");
						break;
					
					case 10275: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10276: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10283: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10284: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10279: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("to implement");
						break;
					
					case 10280: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("The certificate could not be decoded");
						break;
					
					case 10281: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("Cannot find the security provider.");
						break;
					
					// Other codes go to the base; its return value is dropped, and ge is read
					// afterwards.
					default: 
						base.ae();
						break;
					}
			}
			nsoftware.core.j2cs.ips62c11a result;
			result = this.ge;
			return result;
		}
	}
}
