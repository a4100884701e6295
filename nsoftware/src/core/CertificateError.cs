namespace nsoftware.core
{
	/// <summary>
	/// Certificate error whose text is chosen from its code on first request, unless a message was
	/// passed in.
	/// </summary>
	internal class CertificateError:CoreException
	{
		internal CertificateError(int code,nsoftware.core.j2cs.JString message):base(code,message)
		{
		}
		
		/// <summary>
		/// With no message given, GetMessage picks the text from the code.
		/// </summary>
		internal CertificateError(int code):base(code, null)
		{
		}
		
		public override nsoftware.core.j2cs.JString GetMessage()
		{
			// A message already set is returned as is; the switch runs only while message is still
			// null.
			if (this.message == null)
			{
				switch (this.code)
				{
					
					case 10270: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10271: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("The certificate store could not be opened.");
						break;
					
					case 10272: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("The certificate could not be found.");
						break;
					
					case 10273: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10274: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("Can't get certificate chain");
						break;
					
					case 10275: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10276: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10283: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10284: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10279: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("to implement");
						break;
					
					case 10280: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("The certificate could not be decoded");
						break;
					
					case 10281: 
						this.message = nsoftware.core.j2cs.JString.ValueOf("Cannot find the security provider.");
						break;
					
					// Other codes go to the base; its return value is dropped, and message is read
					// afterwards.
					default: 
						base.GetMessage();
						break;
					}
			}
			nsoftware.core.j2cs.JString result;
			result = this.message;
			return result;
		}
	}
}
