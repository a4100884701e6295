namespace nsoftware.core
{
  internal struct TableEntry
	{
		internal int Id;
    /// <summary>
    /// These unmanaged pointers mean the struct is usable only from unsafe code.
    /// </summary>
    internal unsafe ips62c11ba* Data;
    internal ips62c11av Kind;
    internal unsafe void* State;
  }
}
