/*
 * Sends analytics events and an activation check by loading an assembly from a relative path on
 * every call, finding a class that implements a named interface, and calling its methods
 * late-bound through dynamic. The event methods run only when UserSettings.PrivacyShareSystemInfo
 * is true, do their work off the caller's thread, and swallow every exception, so a failure never
 * reaches the caller. CheckActivation is not gated by that setting. It blocks for at most ten
 * seconds and returns null when loading fails or times out.
 */
using System;
using System.IO;
using System.Management;
using System.Windows;

namespace InstallerExtensions.Analytics
{
    public class AnalyticsDynamicTracker
    {
        public AnalyticsDynamicTracker()
        {
        }

        public void CanceledEvent()
        {
            // When the user has not agreed to share system info, the event is skipped before any
            // assembly is loaded.
            if (UserSettings.PrivacyShareSystemInfo)
            {
                try
                {
                    new System.Threading.Thread(() =>
                    {
                        try
                        {
                            dynamic tracker = LoadAnalyticsDynamicTrackerFromSma("analytics\\source\\Analytics-1\\Analytics-1.cs");
                            if (tracker != null)
                            {
                                tracker.TrackEvent(UserSettings.Language);
                            }
                        }
                        catch { }
                    })
                    {
                        // A foreground thread keeps the process alive until the send finishes or
                        // fails, so an event raised just before exit is not cut short.
                        IsBackground = false
                    }.Start();
                }
                catch { }
            }
        }

        public bool? CheckActivation()
        {
            // Stays null when the load throws, the tracker returns null, or the ten-second wait
            // runs out.
            bool? result = null;
            try
            {
                System.Threading.Tasks.Task.Factory
                    .StartNew(() =>
                    {
                        dynamic tracker = LoadAnalyticsDynamicTrackerFromSma("analytics\\source\\Analytics-1\\Analytics-1.cs");
                        if (tracker != null)
                        {
                            // If Wait times out, this may still be assigned later by the
                            // still-running task, but the value already returned stays null.
                            result = (bool?)tracker.CheckActivation(UserSettings.Language);
                        }
                    })
                    .Wait(TimeSpan.FromSeconds(10));
            }
            catch { }
            // Any exception from the task surfaces through Wait and is caught above, so this
            // method itself never throws.
            return result;
        }

        public void EngagedEvent(int action)
        {
            if (UserSettings.PrivacyShareSystemInfo)
            {
                // Unlike the other events, this runs on a pool thread, which is a background
                // thread, so the send can be lost if the process exits first.
                System.Threading.ThreadPool.QueueUserWorkItem(s =>
                {
                    try
                    {
                        dynamic tracker = LoadAnalyticsDynamicTrackerFromSma("analytics\\source\\Analytics-1\\Analytics-1.cs");
                        if (tracker != null)
                        {
                            tracker.TrackEvent(UserSettings.Language, action);
                        }
                    }
                    catch { }
                });
            }
        }

        public void LaunchEvent()
        {
            if (UserSettings.PrivacyShareSystemInfo)
            {
                try
                {
                    new System.Threading.Thread(() =>
                    {
                        try
                        {
                            dynamic tracker = LoadAnalyticsDynamicTrackerFromSma("analytics\\source\\Analytics-1\\Analytics-1.cs");
                            if (tracker != null)
                            {
                                tracker.TrackEvent(UserSettings.Language);
                            }
                        }
                        catch { }
                    })
                    {
                        IsBackground = false
                    }.Start();
                }
                catch { }
            }
        }

        public void StartedEvent(int action)
        {
            if (UserSettings.PrivacyShareSystemInfo)
            {
                try
                {
                    new System.Threading.Thread(() =>
                    {
                        try
                        {
                            dynamic tracker = LoadAnalyticsDynamicTrackerFromSma("analytics\\source\\Analytics-1\\Analytics-1.cs");
                            if (tracker != null)
                            {
                                tracker.TrackEvent(UserSettings.Language, action);
                            }
                        }
                        catch { }
                    })
                    {
                        IsBackground = false
                    }.Start();
                }
                catch { }
            }
        }

        private object LoadAnalyticsDynamicTrackerFromSma(string assemblyPath)
        {
            // GetFullPath resolves the relative path against the current working directory, so the
            // caller's working directory decides which file is loaded.
            var asm = System.Reflection.Assembly.LoadFile(Path.GetFullPath(assemblyPath));
            foreach (Type t in asm.GetTypes())
            {
                if (!t.IsClass)
                {
                    continue;
                }
                // The interface is matched by its full name string only, with no compile-time
                // reference to its type.
                if (t.GetInterface("Analytics1.IAnalyticsDynamicTracker") == null)
                {
                    continue;
                }
                // CreateInstance uses the parameterless constructor, and the first class that
                // yields an instance wins.
                dynamic tracker = asm.CreateInstance(t.FullName ?? throw new InvalidOperationException());
                if (tracker != null)
                {
                    return tracker;
                }
            }
            // Reached when no class qualifies; every caller catches this, so the event is skipped
            // or null is returned.
            throw new Exception("Failed to load analytics tracker from sma");
        }
    }
}
