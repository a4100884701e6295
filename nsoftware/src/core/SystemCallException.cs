using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A failed system call: the system's error code and what was being done.
  /// </summary>
  internal class SystemCallException : CoreException {
    internal SystemCallException(int code, string message) : base(code, JString.ValueOf(message)) {
    }
  }
}
