using System;

namespace nsoftware.IPWorksSSL {
	/// <summary>
	/// The arguments of the Https EndTransfer event.
	/// </summary>
	public class HttpsEndTransferEventArgs : EventArgs {
		internal int _Direction;

		public int Direction { get { return _Direction; } }
	}
}
