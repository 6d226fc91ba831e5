namespace Alvario.Common.SentryRaven
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Crash and feedback reports. The report server can't be had, so each report is written as a
    /// text file to ReportsFolder, with the files sent along beside it, where it waits to be
    /// collected.
    /// </summary>
    public class SentryManager
    {
        private static readonly SentryManager current = new SentryManager();

        private readonly object writeLock = new object();

        public static SentryManager Current => current;

        public string ReportsFolder { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SelbeTo", "CleanMyPC", "Reports");

        /// <summary>
        /// Keeps the report of an unhandled exception. Called while the program goes down, so a
        /// report that cannot be written is given up (null) rather than thrown.
        /// </summary>
        public string Save(Exception exception)
        {
            try
            {
                return Write("crash", exception, null, null, null);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps a report the user sent, with the exception it is about, if any, and copies the
        /// files that go with it (the zipped logs, the user's attachments) beside its text under
        /// the report's name; a file that is not there is left out. Throws when the report could
        /// not be written, so the caller can tell the user.
        /// </summary>
        public string Send(Exception exception, string userName, string email, string message, params string[] files)
        {
            string path = Write("feedback", exception, userName, email, message);
            for (int i = 0; i < files.Length; i++)
            {
                if (File.Exists(files[i]))
                {
                    File.Copy(files[i], Path.ChangeExtension(path, null) + "-" + i + "-" + Path.GetFileName(files[i]));
                }
            }

            return path;
        }

        private string Write(string kind, Exception exception, string userName, string email, string message)
        {
            var text = new StringBuilder()
                .AppendLine("Kind: " + kind)
                .AppendLine("Time: " + DateTime.UtcNow.ToString("o"))
                .AppendLine("OS: " + Environment.OSVersion)
                .AppendLine("User: " + userName)
                .AppendLine("Email: " + email)
                .AppendLine("Message: " + message)
                .AppendLine("Exception:")
                .AppendLine(exception?.ToString());

            lock (writeLock)
            {
                Directory.CreateDirectory(ReportsFolder);
                string path = Path.Combine(ReportsFolder, kind + "-" + DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fffffff") + ".txt");
                File.WriteAllText(path, text.ToString(), Encoding.UTF8);
                return path;
            }
        }
    }
}
