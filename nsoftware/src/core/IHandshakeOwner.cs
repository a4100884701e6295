namespace nsoftware.core {
  /// <summary>
  /// The owner of an SSL handshake.
  /// </summary>
  internal interface IHandshakeOwner {
  }
}
