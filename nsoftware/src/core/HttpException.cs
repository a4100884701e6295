using nsoftware.core.j2cs;

namespace nsoftware.core
{
	internal class HttpException : ips62c51f
	{
		internal HttpException(int code, ips62c51l message):base(code, message)
		{
		}


		/// <summary>
		/// A null message lets a9 pick the text by code.
		/// </summary>
		internal HttpException(int code):base(code, (ips62c51l)null)
		{
		}


		public override ips62c51l a9()
		{
			// Text is filled in only when none was given, so a constructor message always wins and
			// built text is kept for later calls.
			if (message == null)
			{
				switch (code)
				{
					case 151:
						message = ips62c51l.d("HTTP protocol error.");
						break;
					case 152:
						message = ips62c51l.d("No server specified in URL.");
						break;
					case 153:
						message = ips62c51l.d("Specified URLScheme is invalid.");
						break;
					case 143:
						message = ips62c51l.d("Busy performing other action.");
						break;
					case 155:
						message = ips62c51l.d("Range operation is not supported by server. Set range to empty to retrieve the entire page.");
						break;
					case 156:
						message = ips62c51l.d("Invalid cookie index.");
						break;
					case 154:
					default:
						base.a9();
						break;
				}
			}
			return message;
		}
	}

}
