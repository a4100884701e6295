using System;
using System.Collections;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  /// <summary>
  /// Runs the transport's events on the component's event thread: the socket's thread queues
  /// them here and waits (IsEmpty) until the event thread has run them (Run).
  /// </summary>
  internal class EventDispatcher {
    private readonly Transport owner;
    private readonly Queue queue = new Queue();

    internal EventDispatcher(Transport owner) {
      this.owner = owner;
    }

    internal void ReportConnected(CoreException error) { Add(() => owner.ReportConnected(error)); }
    internal void ReportDisconnected(CoreException error) { Add(() => owner.ReportDisconnected(error)); }
    internal void ReportConnectionStatus(JString description, CoreException error) { Add(() => owner.ReportConnectionStatus(description, error)); }
    internal void ReportHandshake(CoreException error, object handle, object stream) { Add(() => owner.ReportHandshake(error, handle, stream)); }
    internal void ReportServerCertificate(byte[] certEncoded, JString certSubject, JString certIssuer, JString status, bool[] accept) { Add(() => owner.ReportServerCertificate(certEncoded, certSubject, certIssuer, status, accept)); }
    internal void ReportSSLStatus(JString message) { Add(() => owner.ReportSSLStatus(message)); }

    // True when every queued event has run.
    internal bool IsEmpty() {
      lock (queue) {
        return queue.Count == 0;
      }
    }

    internal void Run() {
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
