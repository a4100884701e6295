namespace nsoftware.core {
  /// <summary>
  /// A connection of the transport.
  /// </summary>
  internal interface IConnection {
  }
}
