namespace nsoftware.core
{
	/// <summary>
	/// Adds the text for code 10144; every other code is resolved by CertificateError.
	/// </summary>
	internal class CertificateSelectionError:CertificateError
	{
		internal CertificateSelectionError(int code,nsoftware.core.j2cs.ips62c11a message):base(code,message)
		{
		}
		
		public override nsoftware.core.j2cs.ips62c11a ae()
		{
			if (this.ge == null)
			{
				switch (this.gd)
				{
					
					case 10144: 
						this.ge = nsoftware.core.j2cs.ips62c11a.c("No certificate selected.  Please select a certificate first.");
						break;
					
					default: 
						base.ae();
						break;
					}
			}
			return this.ge;
		}
	}
}
