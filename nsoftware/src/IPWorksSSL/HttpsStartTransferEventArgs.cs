using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https StartTransfer event.
	/// </summary>
	public class HttpsStartTransferEventArgs : EventArgs {
		internal int _Direction;

		public int Direction { get { return _Direction; } }
	}
}
