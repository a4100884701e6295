using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// An error of the transport: its connection state, host, port and firewall.
  /// </summary>
  internal class ips62c51bh : ips62c51f {
    internal ips62c51bh(int code) : base(code) {
    }

    internal ips62c51bh(int code, ips62c51l message) : base(code, message) {
    }

    public override ips62c51l a9() {
      if (message == null) {
        switch (code) {
          case 100: message = ips62c51l.d("The remote port cannot be changed while connected."); break;
          case 101: message = ips62c51l.d("The remote host cannot be changed while connected."); break;
          case 104: message = ips62c51l.d("Already connected."); break;
          case 118: message = ips62c51l.d("Firewall error."); break;
          case 211: message = ips62c51l.d("Action impossible while connected."); break;
          case 212: message = ips62c51l.d("Action impossible while connecting or connected."); break;
          case 1105: message = ips62c51l.d("Already connecting."); break;
          case 1117: message = ips62c51l.d("Not connected."); break;
          case 1119: message = ips62c51l.d("The local host cannot be changed while connected."); break;
          default: base.a9(); break;
        }
      }
      return message;
    }
  }
}
