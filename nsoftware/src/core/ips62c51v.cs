using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  internal class ips62c51v : nsoftware.core.ips62c51an, IStateListener {
    protected internal int c;
    protected internal bool d;
    protected internal long e;
    protected internal CoreException a = null;
    protected internal ips62c51bx b = null;
    protected internal System.Threading.Thread f;
    private nsoftware.core.j2cs.ips62c51k threadStack = new nsoftware.core.j2cs.ips62c51k();
    private bool trackThreads = true;
    private bool guiAvailable;
    internal ips62c51v(Object owner) : base(owner) {
      try {
        q(true);
      } catch(nsoftware.core.CoreException) {
      }
    }
    internal void j(bool value) {
      trackThreads = value;
    }
    internal void e9(System.Threading.Thread thread) {
      if (trackThreads) {
        threadStack.h(f);
        f = thread;
      }
    }
    internal void da() {
      if (trackThreads) {
        // Restores the thread saved by the matching e9 call; calls must pair in reverse order.
        f = (System.Threading.Thread)threadStack.b(threadStack.d()-1);
        threadStack.a(threadStack.d()-1);
      }
    }
    protected internal override nsoftware.core.j2cs.JString bj(nsoftware.core.ips62c51as setting) {
      nsoftware.core.j2cs.JString result;
      if (setting.a(nsoftware.core.j2cs.JString.ValueOf("AbsoluteTimeout"))) {
        if (!setting.b()) {
          i(setting.e());
          result = nsoftware.core.ips62c51an.d;
        }
        else {
          result = nsoftware.core.j2cs.JString.ValueOf(string.Concat((object)nsoftware.core.j2cs.JString.ToString(nsoftware.core.ips62c51an.d), (object)et()));
        }
      }
      else 
      if (setting.a(nsoftware.core.j2cs.JString.ValueOf("GuiAvailable"))) {
        if (!setting.b()) {
          q(setting.e());
          result = nsoftware.core.ips62c51an.d;
        }
        else {
          result = nsoftware.core.j2cs.JString.ValueOf(string.Concat((object)nsoftware.core.j2cs.JString.ToString(nsoftware.core.ips62c51an.d), (object)eq()));
        }
      }
      else {
        result = base.bj(setting);
      }
      return result;
    }
    public virtual void i(bool value) {
      d = value;
    }
    public virtual bool et() {
      bool result = d;
      return result;
    }
    public virtual void av(int value) {
      nsoftware.core.j2cs.ips62c51d.d(base.s);
      try {
        c = value;
        nsoftware.core.j2cs.ips62c51d.b(base.s);
      } finally {
        nsoftware.core.j2cs.ips62c51d.c(base.s);
      }
    }
    public virtual int aw() {
      int result = c;
      return result;
    }
    internal void cx() {
      nsoftware.core.j2cs.ips62c51d.d(base.s);
      try {
        es();
        // Clears any pending error along with restarting the timer.
        a = (CoreException)null;
      } finally {
        nsoftware.core.j2cs.ips62c51d.c(base.s);
      }
    }
    internal virtual void es() {
      // A zero timeout leaves e at 0, which the other methods read as "no timer running".
      e = c == 0 ? 0L : nsoftware.core.j2cs.ips62c51j.a();
    }
    internal virtual void ax() {
      nsoftware.core.j2cs.ips62c51d.d(base.s);
      try {
        s(new CoreException(301));
        nsoftware.core.j2cs.ips62c51d.b(base.s);
      } finally {
        nsoftware.core.j2cs.ips62c51d.c(base.s);
      }
    }
    internal override void be(bool value) {
      ax();
    }
    internal void s(CoreException error) {
      // Only the first pending error is kept; a later error never replaces it. Passing null clears
      // it.
      if ((object)error == null || (object)a == null) {
        a = error;
      }
    }
    public override void q(bool value) {
      nsoftware.core.j2cs.ips62c51d.d(base.s);
      try {
        guiAvailable = value;
      } finally {
        nsoftware.core.j2cs.ips62c51d.c(base.s);
      }
    }
    public bool eq() {
      bool result = guiAvailable;
      return result;
    }
    public void OnStateChanged(int value) {
      // Activity restarts the timer only when the timer is running and AbsoluteTimeout is off;
      // with it on, the deadline stays fixed.
      if (!d && e != 0L) {
        es();
      }
    }
    public void eu() {
      nsoftware.core.j2cs.ips62c51d.d(base.s);
      try {
        ae(50);
      } finally {
        nsoftware.core.j2cs.ips62c51d.c(base.s);
      }
    }
    internal void er() {
      // With no running timer this waits a fixed 100. Otherwise it is the time left until the
      // deadline: e=10000, c=5 and a now of 13000 give 2000. Once the deadline has passed the
      // value goes negative and ae raises error 201.
      int remaining = e == 0L ? 100 : (int)(e + c * 1000 - nsoftware.core.j2cs.ips62c51j.a());
      ae(remaining);
    }
    internal virtual void ae(int timeout) {
      if (timeout < 0) {
        throw new CoreException(201);
      }
      // A pending error is raised before waiting so a failed operation does not sleep first.
      if ((object)a != null) {
        throw a;
      }
      if (guiAvailable) {
        System.Windows.Forms.Application.DoEvents();
      }
      if (timeout > 0) {
        try {
          // Each wait lasts at most 20, so an error recorded during the wait surfaces quickly.
          nsoftware.core.j2cs.ips62c51d.a(base.s, timeout > 20 ? 20 : timeout);
        }
        catch(System.Exception) {
        }
      }
      // Checked again because an error may be recorded during the wait.
      if ((object)a != null) {
        throw a;
      }
    }
  }
}
