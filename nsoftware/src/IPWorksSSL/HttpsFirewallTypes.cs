namespace nsoftware.IPWorksSSL;

/// <summary>
/// Four firewall kinds as ints 0 to 3, with fwNone being 0.
/// </summary>
public enum HttpsFirewallTypes : int
{
	fwNone,
	fwTunnel,
	fwSOCKS4,
	fwSOCKS5,
}
