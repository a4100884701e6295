using System;
using System.Collections;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// Runs the transport's events on the component's event thread: the socket's thread queues
  /// them here and waits (c) until the event thread has run them (d).
  /// </summary>
  internal class ips62c51b1 {
    private readonly ips62c51ay owner;
    private readonly Queue queue = new Queue();

    internal ips62c51b1(ips62c51ay owner) {
      this.owner = owner;
    }

    internal void a(CoreException error) { Add(() => owner.q(error)); }
    internal void b(CoreException error) { Add(() => owner.o(error)); }
    internal void e(JString description, CoreException error) { Add(() => owner.fl(description, error)); }
    internal void f(CoreException error, object handle, object stream) { Add(() => owner.ff(error, handle, stream)); }
    internal void g(byte[] certEncoded, JString certSubject, JString certIssuer, JString status, bool[] accept) { Add(() => owner.fv(certEncoded, certSubject, certIssuer, status, accept)); }
    internal void h(JString message) { Add(() => owner.bg(message)); }

    // True when every queued event has run.
    internal bool c() {
      lock (queue) {
        return queue.Count == 0;
      }
    }

    internal void d() {
      while (true) {
        Action next;
        lock (queue) {
          if (queue.Count == 0) return;
          next = (Action)queue.Peek();
        }
        next();
        lock (queue) {
          queue.Dequeue();
        }
      }
    }

    private void Add(Action action) {
      lock (queue) {
        queue.Enqueue(action);
      }
    }
  }
}
