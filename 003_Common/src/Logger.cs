using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;

namespace Common
{
   /// <summary>
   /// Owns the log file's writer. Write checks the calling thread, so it runs only on the thread
   /// that created the instance, and Close shuts that thread's dispatcher down.
   /// </summary>
   internal sealed class LogWriter : DispatcherObject
   {
      readonly StreamWriter _writer;

      public LogWriter(Stream stream)
      {
         this._writer = new StreamWriter(stream);
      }

      /// <summary>
      /// Tries up to 10 names: the plain filename first, then "1" through "9" prefixed to it, for
      /// example "1app.log". Each name is opened for append with read sharing, so a file held open
      /// by another process moves on to the next name.
      /// </summary>
      public LogWriter(string filename)
      {
         int numRetries = 0;
         bool writerSet = false;
         while (!writerSet && numRetries < 10)
         {
            try
            {
               string pathForLogger = numRetries > 0
                  ? numRetries.ToString()
                  : "";
               FileStream stream = new FileStream(pathForLogger + filename, FileMode.Append, FileAccess.Write, FileShare.Read);
               StreamWriter writer = new StreamWriter(stream);
               writer.AutoFlush = true;
               this._writer = writer;
               writerSet = true;
            }
            catch
            {
               numRetries++;
            }
         }

         // When all 10 attempts fail, _writer stays null and logging is switched off globally
         // instead of throwing.
         if (!writerSet)
         {
            Logger.DontDoLogging = true;
         }
      }

      public void Write(string message)
      {
         // Throws unless called on the logger thread. Logger always reaches this through
         // BeginInvoke on the owning dispatcher.
         this.VerifyAccess();
         if (this._writer == null)
         {
            return;
         }
         this._writer.Write(message);
         this._writer.Flush();
      }

      public void Close()
      {
         this._writer?.Close();
         // Ends Dispatcher.Run on the logger thread, so that thread exits.
         this.Dispatcher.InvokeShutdown();
      }
   }

   /// <summary>
   /// Implements a very simple file logging class. Logging is written to a log file.
   /// </summary>
   public static class Logger
   {
      // Private Logger members

      // File writer
      private static LogWriter _writer;
      private static string _lastFilename;


      #region Attributes

      public static bool DontDoLogging { get; set; }
      #endregion

      #region Operations

      /// <summary>
      /// Opens and initializes a log file.
      /// </summary>
      public static void Open(string filename)
      {
         if (AppSettings.Instance.isFastExitRequested())
         {
            return;
         }

         // Open blocks until the worker thread has built the LogWriter, so _writer is set before
         // Open returns. Only then can Log post to its dispatcher.
         AutoResetEvent loggerDispatherCreated = new AutoResetEvent(false);
         Thread loggerDisp = new Thread(delegate ()
         {
            Logger._writer = new LogWriter(filename);
            loggerDispatherCreated.Set();
            // Runs the message loop that executes the queued writes. It must come after Set,
            // because Run does not return until shutdown.
            Dispatcher.Run();
         });

         loggerDisp.SetApartmentState(ApartmentState.STA);
         loggerDisp.IsBackground = true;
         // Copies the caller's cultures so that time.ToString() formats the same way as on the
         // calling thread.
         loggerDisp.CurrentCulture = Thread.CurrentThread.CurrentCulture;
         loggerDisp.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
         loggerDisp.Start();
         loggerDispatherCreated.WaitOne();
         _lastFilename = filename;
      }

      public static void Reopen()
      {
         AppSettings appSettings = AppSettings.Instance;
         if (appSettings.isFastExitRequested())
         {
            return;
         }

         if (string.IsNullOrEmpty(_lastFilename))
         {
            throw new OperationCanceledException("Can't reopen before initializing");
         }

         // Failures while closing the old writer are swallowed so the reopen still goes ahead.
         if (_writer != null && _writer.Dispatcher != null)
         {
            try
            {
               _writer.Close();
            }
            catch
            {
            }
         }

         Open(_lastFilename);
      }

      /// <summary>
      /// Appends an entry to the log with the current time stamp.
      /// </summary>
      /// <param name="entry">An object containing </param>
      public static void Log(LogEntry entry)
      {
         if (AppSettings.Instance.isFastExitRequested())
         {
            return;
         }

         Log(entry.Time, entry.Message);
      }

      /// <summary>
      /// Appends an entry to the log with the specified time stamp.
      /// </summary>
      /// <param name="time">The time stamp for the log entry.</param>
      public static void Log(DateTime time, string message)
      {
         if (AppSettings.Instance.isFastExitRequested())
         {
            return;
         }

         if (_writer != null)
         {
            // The writing is queued to the logger thread, so callers never block on file I/O. The
            // line is formatted on the caller's side as "[time] message" and ends with CRLF.
            _writer.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<string>(delegate (string msg) { _writer.Write(msg); }),
               String.Format("[{0}] {1}\r\n", time.ToString(), message));
         }
         else
         {
            // Reached when Open was never called. This path does nothing with the message.
            InternalLog(message);
         }
      }

      /// <summary>
      /// Appends an entry to the log with the current time stamp.
      /// </summary>
      /// <param name="message">A string containing the message to append.</param>
      public static void Log(string message)
      {
         // Stamps the line with UTC, whereas Log(LogEntry) uses the entry's own stamp.
         Log(DateTime.UtcNow, message);
      }

      /// <summary>
      /// Closes the log file. After the file is closed, no more updates can be made. Instances of Logger
      /// that attempt to log after the class has been closed fail silently.
      /// </summary>
      public static void Close()
      {
         // Throws if Open was never called or skipped the thread because of fast exit.
         _writer.Close();
      }

      #endregion

		public static void InternalLog(string msg)
		{
		}
   }
}
