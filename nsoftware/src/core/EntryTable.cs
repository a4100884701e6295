/*
 * Holds an unmanaged array of pointers to TableEntry records, together with its count, capacity,
 * trust kind and an untyped state pointer.
 */
namespace nsoftware.core
{
  internal struct EntryTable
	{
		internal int Count;
		internal TrustStatus Kind;
		internal int Capacity;
		internal unsafe TableEntry** Items;
		internal unsafe void* State;
  }
}
