using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// A file that could not be read; the message is the system's.
  /// </summary>
  internal class FileReadException : CoreException {
    internal FileReadException(int code, JString message) : base(code, message) {
    }
  }
}
