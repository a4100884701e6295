using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  internal class TimedComponent : ComponentBase, IStateListener {
    protected internal int timeout;
    protected internal bool absoluteTimeout;
    protected internal long timerStart;
    protected internal CoreException pendingError = null;
    protected internal EventWorker eventWorker = null;
    protected internal System.Threading.Thread eventThread;
    private JVector threadStack = new JVector();
    private bool trackThreads = true;
    private bool guiAvailable;
    internal TimedComponent(Object owner) : base(owner) {
      try {
        SetGuiAvailable(true);
      } catch(CoreException) {
      }
    }
    internal void SetTrackThreads(bool value) {
      trackThreads = value;
    }
    internal void PushEventThread(System.Threading.Thread thread) {
      if (trackThreads) {
        threadStack.AddElement(eventThread);
        eventThread = thread;
      }
    }
    internal void PopEventThread() {
      if (trackThreads) {
        // Restores the thread saved by the matching PushEventThread call; calls must pair in
        // reverse order.
        eventThread = (System.Threading.Thread)threadStack.ElementAt(threadStack.Size()-1);
        threadStack.RemoveElementAt(threadStack.Size()-1);
      }
    }
    protected internal override JString Config(ConfigSetting setting) {
      JString result;
      if (setting.Is(JString.ValueOf("AbsoluteTimeout"))) {
        if (!setting.IsRead()) {
          SetAbsoluteTimeout(setting.GetBool());
          result = ComponentBase.Empty;
        }
        else {
          result = JString.ValueOf(string.Concat(JString.ToString(ComponentBase.Empty), GetAbsoluteTimeout()));
        }
      }
      else 
      if (setting.Is(JString.ValueOf("GuiAvailable"))) {
        if (!setting.IsRead()) {
          SetGuiAvailable(setting.GetBool());
          result = ComponentBase.Empty;
        }
        else {
          result = JString.ValueOf(string.Concat(JString.ToString(ComponentBase.Empty), GetGuiAvailable()));
        }
      }
      else {
        result = base.Config(setting);
      }
      return result;
    }
    public virtual void SetAbsoluteTimeout(bool value) {
      absoluteTimeout = value;
    }
    public virtual bool GetAbsoluteTimeout() {
      return absoluteTimeout;
    }
    public virtual void SetTimeout(int value) {
      Locks.Enter(base.lockObject);
      try {
        timeout = value;
        Locks.PulseAll(base.lockObject);
      } finally {
        Locks.Exit(base.lockObject);
      }
    }
    public virtual int GetTimeout() {
      return timeout;
    }
    internal void Reset() {
      Locks.Enter(base.lockObject);
      try {
        StartTimer();
        // Clears any pending error along with restarting the timer.
        pendingError = null;
      } finally {
        Locks.Exit(base.lockObject);
      }
    }
    internal virtual void StartTimer() {
      // A zero timeout leaves timerStart at 0, which the other methods read as "no timer running".
      timerStart = timeout == 0 ? 0L : JSystem.CurrentTimeMillis();
    }
    internal virtual void Interrupt() {
      Locks.Enter(base.lockObject);
      try {
        SetError(new CoreException(301));
        Locks.PulseAll(base.lockObject);
      } finally {
        Locks.Exit(base.lockObject);
      }
    }
    internal override void Dispose(bool value) {
      Interrupt();
    }
    internal void SetError(CoreException error) {
      // Only the first pending error is kept; a later error never replaces it. Passing null clears
      // it.
      if (error == null || pendingError == null) {
        pendingError = error;
      }
    }
    public override void SetGuiAvailable(bool value) {
      Locks.Enter(base.lockObject);
      try {
        guiAvailable = value;
      } finally {
        Locks.Exit(base.lockObject);
      }
    }
    public bool GetGuiAvailable() {
      return guiAvailable;
    }
    public void OnStateChanged(int value) {
      // Activity restarts the timer only when the timer is running and AbsoluteTimeout is off;
      // with it on, the deadline stays fixed.
      if (!absoluteTimeout && timerStart != 0L) {
        StartTimer();
      }
    }
    public void DoEvents() {
      Locks.Enter(base.lockObject);
      try {
        Wait(50);
      } finally {
        Locks.Exit(base.lockObject);
      }
    }
    internal void Wait() {
      // With no running timer this waits a fixed 100. Otherwise it is the time left until the
      // deadline: timerStart=10000, timeout=5 and a now of 13000 give 2000. Once the deadline has
      // passed the value goes negative and Wait raises error 201.
      int remaining = timerStart == 0L ? 100 : (int)(timerStart + timeout * 1000 - JSystem.CurrentTimeMillis());
      Wait(remaining);
    }
    internal virtual void Wait(int timeout) {
      if (timeout < 0) {
        throw new CoreException(201);
      }
      // A pending error is raised before waiting so a failed operation does not sleep first.
      if (pendingError != null) {
        throw pendingError;
      }
      if (guiAvailable) {
        System.Windows.Forms.Application.DoEvents();
      }
      if (timeout > 0) {
        try {
          // Each wait lasts at most 20, so an error recorded during the wait surfaces quickly.
          Locks.Wait(base.lockObject, timeout > 20 ? 20 : timeout);
        }
        catch(System.Exception) {
        }
      }
      // Checked again because an error may be recorded during the wait.
      if (pendingError != null) {
        throw pendingError;
      }
    }
  }
}
