/*
 * Starts the drop agent as a single instance and uses a named semaphore to serialize start-up
 * between processes launched close together. Each process waits on the semaphore, or creates it
 * with a count of 0, then runs ApplicationHelper.Startup and the single-instance check. It
 * releases the semaphore before running the app or exiting, so the next waiting process can go on.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using CleanMyPC;
using SecureEraseDropAgent.SingleInstanceAPI;

namespace SecureEraseDropAgent
{
    public class Program
    {
        public const string ApplicationMutexId = @"{5CCE0833-B546-4B7F-AE83-C69B49E64E90}";

        /// <summary>
        /// Shared by Main and ReleaseSemaphore. It is created with an initial count of 0 and a
        /// maximum of 1.
        /// </summary>
        public static Semaphore processSemaphore = null;
        public static string semaphoreName = ApplicationMutexId + @"-semaphore";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // OpenExisting throws when no semaphore by this name exists, so the catch below is
                // where a first process creates it.
                processSemaphore = Semaphore.OpenExisting(semaphoreName);
                if (processSemaphore != null)
                {
                    // Waits up to 15 seconds. On timeout it releases once itself and then waits
                    // without a time limit.
                    if (!processSemaphore.WaitOne(15000, true))
                    {
                        ReleaseSemaphore();
                        processSemaphore.WaitOne();
                    }
                }
                else
                {
                    processSemaphore = new Semaphore(0, 1, semaphoreName);
                }
            }
            catch
            {
                processSemaphore = new Semaphore(0, 1, semaphoreName);
            }

            ApplicationHelper.Startup();

            try
            {
                if (SingleInstanceHelper.InitializeAsFirstInstance(ApplicationMutexId, args))
                {
                    App app = new App();
                    // Released before Run, which blocks until the app exits, so other launches are
                    // not held for the app's whole lifetime.
                    ReleaseSemaphore();
                    app.Run();
                }
                else
                {
                    ReleaseSemaphore();
                }
            }
            catch
            {
                ReleaseSemaphore();
            }
            finally
            {
                SingleInstanceHelper.Cleanup();
            }
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new InvalidOperationException());
        }

        private static int ReleaseSemaphore()
        {
            int prevCount = -1;
            try
            {
                if (processSemaphore != null)
                {
                    // Release returns the previous count. The method returns -1 when there is no
                    // semaphore or when Release throws, for example when the count is already at
                    // its maximum of 1.
                    prevCount = processSemaphore.Release();
                }
            }
            catch
            {
                // ignored
            }
            return prevCount;
        }
    }
}
