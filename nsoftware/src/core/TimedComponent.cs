/*
 * Measures timeouts and waits on the component's lock until a deadline passes or an error is
 * stored. StartTimer and Reset record a start time in milliseconds, with 0 meaning no timer.
 * Wait() turns the timeout in seconds into the milliseconds left, and Wait(int) sleeps on the lock
 * in slices of at most 20 ms, pumping the Windows Forms message loop when GuiAvailable is on.
 * Interrupt and SetError store an error that the next wait throws. With a relative timeout,
 * OnStateChanged restarts a running timer, and Config reads and writes the AbsoluteTimeout and
 * GuiAvailable settings.
 */
using System;
using nsoftware.core.j2cs;

namespace nsoftware.core {
  internal class TimedComponent : nsoftware.core.ComponentBase, IStateListener {
    /// <summary>
    /// Seconds, as Wait() multiplies it by 1000; 0 gives no deadline.
    /// </summary>
    protected internal int timeout;
    protected internal bool absoluteTimeout;
    protected internal long timerStart;
    /// <summary>
    /// Holds the first error stored until SetError(null) or Reset clears it.
    /// </summary>
    protected internal CoreException pendingError = null;
    protected internal EventWorker eventWorker = null;
    protected internal System.Threading.Thread eventThread;
    private nsoftware.core.j2cs.JVector threadStack = new nsoftware.core.j2cs.JVector();
    private bool trackThreads = true;
    private bool guiAvailable;
    internal TimedComponent(Object owner) : base(owner) {
      // Message pumping is on by default; a CoreException from the setter is ignored, so
      // construction still succeeds.
      try {
        SetGuiAvailable(true);
      } catch(nsoftware.core.CoreException) {
      }
    }
    internal void SetTrackThreads(bool value) {
      trackThreads = value;
    }
    internal void PushEventThread(System.Threading.Thread thread) {
      // With tracking off, nothing is pushed, and PopEventThread does nothing either.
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
    protected internal override nsoftware.core.j2cs.JString Config(nsoftware.core.ConfigSetting setting) {
      nsoftware.core.j2cs.JString result;
      if (setting.Is(nsoftware.core.j2cs.JString.ValueOf("AbsoluteTimeout"))) {
        if (!setting.IsRead()) {
          SetAbsoluteTimeout(setting.GetBool());
          result = nsoftware.core.ComponentBase.Empty;
        }
        else {
          // Concatenating the bool onto the empty text gives "True" or "False".
          result = nsoftware.core.j2cs.JString.ValueOf(string.Concat(nsoftware.core.j2cs.JString.ToString(nsoftware.core.ComponentBase.Empty), GetAbsoluteTimeout()));
        }
      }
      else 
      if (setting.Is(nsoftware.core.j2cs.JString.ValueOf("GuiAvailable"))) {
        if (!setting.IsRead()) {
          SetGuiAvailable(setting.GetBool());
          result = nsoftware.core.ComponentBase.Empty;
        }
        else {
          result = nsoftware.core.j2cs.JString.ValueOf(string.Concat(nsoftware.core.j2cs.JString.ToString(nsoftware.core.ComponentBase.Empty), GetGuiAvailable()));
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
      nsoftware.core.j2cs.Locks.Enter(base.lockObject);
      try {
        timeout = value;
        // Wakes threads blocked in Wait so they do not sleep out their current slice before the
        // next wait uses the new value.
        nsoftware.core.j2cs.Locks.PulseAll(base.lockObject);
      } finally {
        nsoftware.core.j2cs.Locks.Exit(base.lockObject);
      }
    }
    public virtual int GetTimeout() {
      return timeout;
    }
    internal void Reset() {
      nsoftware.core.j2cs.Locks.Enter(base.lockObject);
      try {
        StartTimer();
        pendingError = null;
      } finally {
        nsoftware.core.j2cs.Locks.Exit(base.lockObject);
      }
    }
    internal virtual void StartTimer() {
      // A zero timeout leaves timerStart at 0, which the other methods read as "no timer running".
      timerStart = timeout == 0 ? 0L : nsoftware.core.j2cs.JSystem.CurrentTimeMillis();
    }
    internal virtual void Interrupt() {
      nsoftware.core.j2cs.Locks.Enter(base.lockObject);
      try {
        // Error 301 is kept only if no other error is pending; the pulse wakes waiters so they
        // throw it at once.
        SetError(new CoreException(301));
        nsoftware.core.j2cs.Locks.PulseAll(base.lockObject);
      } finally {
        nsoftware.core.j2cs.Locks.Exit(base.lockObject);
      }
    }
    internal override void Dispose(bool value) {
      Interrupt();
    }
    internal void SetError(CoreException error) {
      // Null always clears the error; any other error is stored only when none is pending, so the
      // first one wins.
      if (error == null || pendingError == null) {
        pendingError = error;
      }
    }
    public override void SetGuiAvailable(bool value) {
      nsoftware.core.j2cs.Locks.Enter(base.lockObject);
      try {
        guiAvailable = value;
      } finally {
        nsoftware.core.j2cs.Locks.Exit(base.lockObject);
      }
    }
    public bool GetGuiAvailable() {
      return guiAvailable;
    }
    public void OnStateChanged(int value) {
      // With a relative timeout, each state change restarts a running timer, so the timeout counts
      // idle time; a stopped timer stays stopped.
      if (!absoluteTimeout && timerStart != 0L) {
        StartTimer();
      }
    }
    public void DoEvents() {
      nsoftware.core.j2cs.Locks.Enter(base.lockObject);
      try {
        // Asks for 50 ms, but Wait(int) sleeps at most 20, and it throws any pending error.
        Wait(50);
      } finally {
        nsoftware.core.j2cs.Locks.Exit(base.lockObject);
      }
    }
    internal void Wait() {
      // With no running timer this waits a fixed 100. Otherwise it is the time left until the
      // deadline: timerStart=10000, timeout=5 and a now of 13000 give 2000. Once the deadline has
      // passed the value goes negative and Wait raises error 201.
      int remaining = timerStart == 0L ? 100 : (int)(timerStart + timeout * 1000 - nsoftware.core.j2cs.JSystem.CurrentTimeMillis());
      Wait(remaining);
    }
    internal virtual void Wait(int timeout) {
      // Zero does not sleep but still checks for errors and pumps messages.
      if (timeout < 0) {
        throw new CoreException(201);
      }
      if (pendingError != null) {
        throw pendingError;
      }
      if (guiAvailable) {
        System.Windows.Forms.Application.DoEvents();
      }
      if (timeout > 0) {
        try {
          // Each sleep is capped at 20 ms so callers loop and recheck their deadline; Monitor.Wait
          // needs the lock held, and any exception from it is ignored.
          nsoftware.core.j2cs.Locks.Wait(base.lockObject, timeout > 20 ? 20 : timeout);
        }
        catch(System.Exception) {
        }
      }
      // Catches an error stored during the sleep, such as one from Interrupt.
      if (pendingError != null) {
        throw pendingError;
      }
    }
  }
}
