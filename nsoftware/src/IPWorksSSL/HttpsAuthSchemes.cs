/*
 * Lists two authentication schemes as int values, with authBasic being 0.
 */
namespace nsoftware.IPWorksSSL;

public enum HttpsAuthSchemes : int
{
	authBasic,
	authDigest,
}
