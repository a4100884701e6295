/*
 * Maps numeric HTTP error codes to fixed English messages, filling in the message on first request
 * when the exception was built without one.
 */
using nsoftware.core.j2cs;

namespace nsoftware.core
{
	internal class HttpException : CoreException
	{
		internal HttpException(int code, JString message):base(code, message)
		{
		}


		/// <summary>
		/// Passes a null message so GetMessage picks the text from the code table.
		/// </summary>
		internal HttpException(int code):base(code, null)
		{
		}


		public override JString GetMessage()
		{
			// A message given at construction wins, and a filled-in one is kept, so later calls
			// skip the switch.
			if (message == null)
			{
				switch (code)
				{
					case 151:
						message = JString.ValueOf("HTTP protocol error.");
						break;
					case 152:
						message = JString.ValueOf("No server specified in URL.");
						break;
					case 153:
						message = JString.ValueOf("Specified URLScheme is invalid.");
						break;
					case 143:
						message = JString.ValueOf("Busy performing other action.");
						break;
					case 155:
						message = JString.ValueOf("Range operation is not supported by server. Set range to empty to retrieve the entire page.");
						break;
					case 156:
						message = JString.ValueOf("Invalid cookie index.");
						break;
					// Code 154 has no text of its own here and takes the base handling, like any
					// unlisted code.
					case 154:
					default:
						base.GetMessage();
						break;
				}
			}
			return message;
		}
	}

}
