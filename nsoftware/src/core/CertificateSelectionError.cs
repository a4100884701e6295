/*
 * Gives code 10144 its selection message on first request and passes other codes to the
 * certificate error lookup.
 */
namespace nsoftware.core
{
	internal class CertificateSelectionError:CertificateError
	{
		internal CertificateSelectionError(int code,nsoftware.core.j2cs.JString message):base(code,message)
		{
		}
		
		public override nsoftware.core.j2cs.JString GetMessage()
		{
			if (this.message == null)
			{
				switch (this.code)
				{
					
					case 10144: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("No certificate selected.  Please select a certificate first.");
						break;
					
					default: 
						// Called to set message as a side effect; its return value is dropped and
						// message is returned below.
						base.GetMessage();
						break;
					}
			}
			return this.message;
		}
	}
}
