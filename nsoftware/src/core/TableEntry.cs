/*
 * Holds one unmanaged table record: an integer id, a pointer to a certificate context, a trust
 * kind and an untyped state pointer.
 */
namespace nsoftware.core
{
  internal struct TableEntry
	{
		internal int Id;
    internal unsafe CertificateContext* Data;
    internal TrustStatus Kind;
    internal unsafe void* State;
  }
}
