namespace nsoftware.Sys.Internal.Private;

/// <summary>
/// Values 1 and 2 are fixed explicitly; zero is no defined member.
/// </summary>
public enum KeyDisposition : int
{
	REG_CREATED_NEW_KEY = 1,
	REG_OPENED_EXISTING_KEY = 2,
}
