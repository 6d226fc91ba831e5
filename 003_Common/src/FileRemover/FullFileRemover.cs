using System;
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
        /// Erases FilePath; true when nothing of it is left. A file that cannot be erased is left
        /// in place and the rest goes on.
        /// </summary>
        public bool StartShredder(Method method)
        {
            CleanSize = 0;
            int passes = method == Method.ThreeTimes ? 3 : method == Method.SevenTimes ? 7 : method == Method.ThirtyFiveTimes ? 35 : 1;
            bool isDirectory = Directory.Exists(FilePath);
            var files = isDirectory ? Directory.GetFiles(FilePath, "*", SearchOption.AllDirectories)
                : File.Exists(FilePath) ? new[] { FilePath } : new string[0];
            double total = Math.Max(1, files.Sum(file => new FileInfo(file).Length) * (double)passes);
            double done = 0;
            using (var random = RandomNumberGenerator.Create())
            {
                foreach (var file in files)
                {
                    try
                    {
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
            if (isDirectory)
            {
                foreach (var directory in Directory.GetDirectories(FilePath, "*", SearchOption.AllDirectories).OrderByDescending(d => d.Length).Concat(new[] { FilePath }))
                {
                    try
                    {
                        Directory.Delete(directory);
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                    {
                    }
                }
            }
            ProgressTick?.Invoke(100);
            return !File.Exists(FilePath) && !Directory.Exists(FilePath);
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
