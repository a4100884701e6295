using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https Transfer event.
	/// </summary>
	public class HttpsTransferEventArgs : EventArgs {
		internal int _Direction;
		internal long _BytesTransferred;
		internal byte[] _TextB;

		public int Direction { get { return _Direction; } }
		public long BytesTransferred { get { return _BytesTransferred; } }
		public byte[] TextB { get { return _TextB; } }
	}
}
