namespace nsoftware.core {
  /// <summary>
  /// The worker of a component's event thread; TimedComponent keeps a field of this type.
  /// </summary>
  internal class EventWorker {
  }
}
