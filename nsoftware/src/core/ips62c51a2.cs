using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A failed system call: the system's error code and what was being done.
  /// </summary>
  internal class ips62c51a2 : CoreException {
    internal ips62c51a2(int code, string message) : base(code, JString.ValueOf(message)) {
    }
  }
}
