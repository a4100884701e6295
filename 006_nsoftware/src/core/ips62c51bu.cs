using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// The socket of the transport: connect, receive in lines or records, send (the issue "Https
  /// over plain HTTP").
  /// </summary>
  internal abstract class ips62c51bu {
    internal bool an;
    internal bool ks;
    internal ips62c51m kf;

    internal void a(bool value) { throw new NotImplementedException(); }
    internal void aa(byte[] lineEnd, int maxLength, bool acceptData) { throw new NotImplementedException(); }
    internal void ac(byte[] data) { throw new NotImplementedException(); }
    internal void ad(byte[] lineEnd) { throw new NotImplementedException(); }
    internal void b(bool value) { throw new NotImplementedException(); }
    internal void bj(ips62c51bs stream, bool value) { throw new NotImplementedException(); }
    internal void bk(int value) { throw new NotImplementedException(); }
    internal void bl(int recordSize) { throw new NotImplementedException(); }
    internal void bm(int value) { throw new NotImplementedException(); }
    internal void bn(int port) { throw new NotImplementedException(); }
    internal void c(bool value) { throw new NotImplementedException(); }
    internal int c0() { throw new NotImplementedException(); }
    internal void cg(string host) { throw new NotImplementedException(); }
    internal void ch(string host) { throw new NotImplementedException(); }
    internal void ci(string parameters) { throw new NotImplementedException(); }
    internal void cl(ips62c51bs stream) { throw new NotImplementedException(); }
    internal ips62c51l cp() { throw new NotImplementedException(); }
    internal bool cq() { throw new NotImplementedException(); }
    internal object cr() { throw new NotImplementedException(); }
    internal ips62c51bs cs() { throw new NotImplementedException(); }
    internal int ct() { throw new NotImplementedException(); }
    internal void cv() { throw new NotImplementedException(); }
    internal void cx() { throw new NotImplementedException(); }
    internal void e1(bool connect, bool wait) { throw new NotImplementedException(); }
    internal void e2(ips62c51bs stream) { throw new NotImplementedException(); }
    internal void ey(object handle) { throw new NotImplementedException(); }
    internal void z(byte[] buffer, int offset, int length, int flags) { throw new NotImplementedException(); }
  }
}
