namespace nsoftware.core {
	using System;
	/// <summary>
	/// The blob points into buffer only while the buffer is pinned inside Allocate; after that the
	/// GC may move the array and leave the pointer stale.
	/// </summary>
	class DataBlob {
		internal DataBlob() {
			blob = new ips62c51br();
			blob.b = IntPtr.Zero;
			blob.a = 0;
		}

		internal unsafe void Allocate(int size) {
			buffer = new byte[size];
			// Allocate(0) throws, because an empty array has no element 0 to pin.
			fixed (byte* pbuff = &buffer[0]) {
				blob.b = (IntPtr) pbuff;
				blob.a = size;
			}
		}

		internal ips62c51br GetBlob() {
			return blob;
		}

		// attribs
		private ips62c51br blob;

		// data
		private byte[] buffer = new byte[0];
	}

}
