namespace nsoftware.core {
	using System;
	using System.Runtime.InteropServices;
	/// <summary>
	/// The blob points into buffer, which stays pinned from Allocate until the next Allocate or
	/// until this DataBlob is finalized, so native code can use the pointer after Allocate returns.
	/// </summary>
	class DataBlob {
		internal DataBlob() {
			blob = new Blob();
			blob.Data = IntPtr.Zero;
			blob.Length = 0;
		}

		~DataBlob() {
			if (pin.IsAllocated) pin.Free();
		}

		internal void Allocate(int size) {
			if (pin.IsAllocated) pin.Free();
			buffer = new byte[size];
			pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			blob.Data = pin.AddrOfPinnedObject();
			blob.Length = size;
		}

		internal Blob GetBlob() {
			return blob;
		}

		// attribs
		private Blob blob;

		// data
		private byte[] buffer = new byte[0];
		private GCHandle pin;
	}

}
