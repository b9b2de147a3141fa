// Stand-in for hmsboot.exe and hmsrepboot.exe, other programs of the product that the library
// starts (ProcessUtil.execProcess, ReportCaller through FileUtil.execProcess). It appends one line
// "<process id><TAB><arg 1><TAB><arg 2>..." to "<its file name>.log" beside itself, then stays
// alive until it is closed or killed (at most ten minutes, so a forgotten one does not linger).
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace hmsstub
{
    public static class Boot
    {
        public static void Main(string[] args)
        {
            string self = typeof(Boot).Assembly.Location;
            string log = Path.Combine(Path.GetDirectoryName(self), Path.GetFileNameWithoutExtension(self) + ".log");
            string line = Process.GetCurrentProcess().Id + "\t" + string.Join("\t", args) + Environment.NewLine;
            // Mono's append mode only seeks to the end, so two instances started together would write
            // over each other: a lock file, made only when absent, lets one append at a time.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(line);
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new FileStream(log + ".lock", FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose))
                    using (FileStream fs = new FileStream(log, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                    {
                        fs.Write(bytes, 0, bytes.Length);
                    }
                    break;
                }
                catch (IOException) when (i < 200)
                {
                    Thread.Sleep(25);
                }
            }
            Thread.Sleep(TimeSpan.FromMinutes(10));
        }
    }
}
