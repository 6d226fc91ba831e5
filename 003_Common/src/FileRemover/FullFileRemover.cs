using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Common.FileRemover
{
    /// <summary>
    /// Erases a file, or a folder with everything in it, so that its content cannot be recovered:
    /// each file is overwritten as many times as the method asks, cut to nothing, renamed and
    /// deleted; then the emptied folders are deleted. The work can be paused through PauseObj.
    /// </summary>
    public class FullFileRemover
    {
        /// <summary>
        /// How many times each file is overwritten; the values are the erase levels 1 to 4 of the
        /// settings. The last pass writes random bytes, the ones before it zeros and ones by turns.
        /// </summary>
        public enum Method
        {
            Once = 1,
            ThreeTimes = 2,
            SevenTimes = 3,
            ThirtyFiveTimes = 4
        }

        private const int BufferSize = 64 * 1024;

        public string FilePath { get; set; }

        /// <summary>
        /// The bytes of the files erased by the last StartShredder.
        /// </summary>
        public long CleanSize { get; private set; }

        public PauseObject PauseObj { get; } = new PauseObject();

        /// <summary>
        /// The share of the work done, 0 to 100, raised as the files are overwritten.
        /// </summary>
        public event Action<double> ProgressTick;

        /// <summary>
        /// Erases FilePath; true when nothing of it is left. A file or folder that cannot be erased
        /// is left in place and the rest goes on.
        /// </summary>
        public bool StartShredder(Method method)
        {
            CleanSize = 0;
            int passes = method == Method.ThreeTimes ? 3 : method == Method.SevenTimes ? 7 : method == Method.ThirtyFiveTimes ? 35 : 1;
            var files = new List<string>();
            var directories = new List<string>();
            if (Directory.Exists(FilePath))
                Walk(FilePath, files, directories);
            else if (File.Exists(FilePath))
                files.Add(FilePath);
            double total = Math.Max(1, files.Sum(file => new FileInfo(file).Length) * (double)passes);
            double done = 0;
            using (var random = RandomNumberGenerator.Create())
            {
                foreach (var file in files)
                {
                    try
                    {
                        // A file link goes as the link; what it points at is not the user's choice.
                        if ((File.GetAttributes(file) & FileAttributes.ReparsePoint) != 0)
                        {
                            File.Delete(file);
                            continue;
                        }
                        long length = new FileInfo(file).Length;
                        Erase(file, length, passes, random, written =>
                        {
                            done += written;
                            ProgressTick?.Invoke(done * 100 / total);
                        });
                        CleanSize += length;
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                    {
                    }
                }
            }
            // Each folder is listed before its contents, so in reverse each is deleted after them;
            // a folder link goes as the link.
            foreach (var directory in Enumerable.Reverse(directories))
            {
                try
                {
                    Directory.Delete(directory);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                }
            }
            ProgressTick?.Invoke(100);
            return !File.Exists(FilePath) && !Directory.Exists(FilePath);
        }

        /// <summary>
        /// Lists the folder and, folder by folder, the files and folders under it. A folder link
        /// (symbolic link, junction) is listed but not entered; a folder that cannot be read is
        /// listed without its contents, which then stay.
        /// </summary>
        private static void Walk(string directory, List<string> files, List<string> directories)
        {
            directories.Add(directory);
            try
            {
                if ((File.GetAttributes(directory) & FileAttributes.ReparsePoint) != 0)
                    return;
                files.AddRange(Directory.GetFiles(directory));
                foreach (var child in Directory.GetDirectories(directory))
                    Walk(child, files, directories);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
        }

        private void Erase(string path, long length, int passes, RandomNumberGenerator random, Action<long> written)
        {
            File.SetAttributes(path, FileAttributes.Normal);
            var buffer = new byte[BufferSize];
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.None, BufferSize, FileOptions.WriteThrough))
            {
                for (int pass = 0; pass < passes; pass++)
                {
                    bool last = pass == passes - 1;
                    if (!last)
                        for (int i = 0; i < buffer.Length; i++)
                            buffer[i] = pass % 2 == 0 ? (byte)0x00 : (byte)0xFF;
                    stream.Position = 0;
                    for (long left = length; left > 0; left -= BufferSize)
                    {
                        PauseObj.WaitForResume();
                        int count = (int)Math.Min(BufferSize, left);
                        if (last)
                            random.GetBytes(buffer);
                        stream.Write(buffer, 0, count);
                        written(count);
                    }
                    stream.Flush(true);
                }
                stream.SetLength(0);
            }
            var hidden = Path.Combine(Path.GetDirectoryName(path), Guid.NewGuid().ToString("N"));
            File.Move(path, hidden);
            File.Delete(hidden);
        }
    }
}
