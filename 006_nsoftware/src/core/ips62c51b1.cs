using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// Runs the transport's events on the component's event thread (the issue "Https over plain
  /// HTTP").
  /// </summary>
  internal class ips62c51b1 {
    private readonly ips62c51ay owner;

    internal ips62c51b1(ips62c51ay owner) {
      this.owner = owner;
    }

    internal void a(ips62c51f error) { throw new NotImplementedException(); }
    internal void b(ips62c51f error) { throw new NotImplementedException(); }
    internal bool c() { throw new NotImplementedException(); }
    internal void d() { throw new NotImplementedException(); }
    internal void e(ips62c51l description, ips62c51f error) { throw new NotImplementedException(); }
    internal void f(ips62c51f error, object handle, object stream) { throw new NotImplementedException(); }
    internal void g(byte[] certEncoded, ips62c51l certSubject, ips62c51l certIssuer, ips62c51l status, bool[] accept) { throw new NotImplementedException(); }
    internal void h(ips62c51l message) { throw new NotImplementedException(); }
  }
}
