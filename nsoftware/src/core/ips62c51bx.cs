namespace nsoftware.core {
  /// <summary>
  /// The worker of a component's event thread; ips62c51v keeps a field of this type.
  /// </summary>
  internal class ips62c51bx {
  }
}
