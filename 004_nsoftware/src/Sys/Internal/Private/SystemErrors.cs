using System.ComponentModel;


namespace nsoftware.Sys.Internal.Private;
/// <summary>
/// Explicit numbers must stay as written, since they are compared with native error results.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Advanced)]
public enum SystemErrors : int
{
	ERROR_SUCCESS = 0,
	ERROR_GEN_FAILURE = 31,
	ERROR_BUFFER_OVERFLOW = 111,
	ERROR_INSUFFICIENT_BUFFER = 122,
	ERROR_MOD_NOT_FOUND = 126,
}
