namespace nsoftware.IPWorksSSL;

/// <summary>
/// Five certificate store kinds as ints 0 to 4, with sstUser being 0.
/// </summary>
public enum HttpsSSLCertStoreTypes : int
{
	sstUser,
	sstMachine,
	sstPFXFile,
	sstPFXBlob,
	sstPEMKey,
}
