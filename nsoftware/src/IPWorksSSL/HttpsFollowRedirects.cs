namespace nsoftware.IPWorksSSL;

/// <summary>
/// Three redirect policies as ints; frNever, being 0, is the default value.
/// </summary>
public enum HttpsFollowRedirects : int
{
	frNever,
	frAlways,
	frSameScheme,
}
