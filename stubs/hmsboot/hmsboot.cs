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
            for (int i = 0; ; i++)
            {
                try
                {
                    File.AppendAllText(log, line);
                    break;
                }
                catch (IOException)
                {
                    if (i == 50) throw;
                    Thread.Sleep(20);
                }
            }
            Thread.Sleep(TimeSpan.FromMinutes(10));
        }
    }
}
