/*
 * Blocks waiting threads while Pause is true: the setter, under a lock, resets or sets a
 * manual-reset event that every WaitForResume overload waits on.
 */
using System;
using System.Threading;

namespace Common;

public class PauseObject
{
    private bool pause;
    private object pauseGetSetLockObj = new();

    /// <summary>
    /// Starts signaled, so waits pass until Pause is first set.
    /// </summary>
    public ManualResetEvent Resume = new(true);

    public bool Pause
    {
        get
        {
            lock (pauseGetSetLockObj)
            {
                return pause;
            }
        }
        set
        {
            lock (pauseGetSetLockObj)
            {
                pause = value;
                if (pause)
                    Resume.Reset();
                else
                    Resume.Set();
            }
        }
    }
    public void WaitForResume() => Resume.WaitOne();
    /// <summary>
    /// Returns false if still paused when the timeout ends.
    /// </summary>
    public bool WaitForResume(int millisecondsTimeout) => Resume.WaitOne(millisecondsTimeout, false);
    public bool WaitForResume(TimeSpan timeout) => Resume.WaitOne(timeout, false);

}
