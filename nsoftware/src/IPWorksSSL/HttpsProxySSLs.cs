namespace nsoftware.IPWorksSSL;

/// <summary>
/// Four proxy SSL modes as ints 0 to 3, with psAutomatic first.
/// </summary>
public enum HttpsProxySSLs : int
{
	psAutomatic,
	psAlways,
	psNever,
	psTunnel,
}
