using System;
using System.Diagnostics;
using System.IO;

namespace torrelio
{
    public class ReportWeb
    {
        public bool run(string pid, string sessionId, string sURL, bool isPreview)
        {
            //一時フォルダのパスを取得する
            string temppath = System.IO.Path.GetTempPath();
            // The file name contains pid and sessionId so that concurrent reports do not overwrite
            // each other. The same pair reuses and overwrites the same file.
            string filename = temppath + pid + "_" + sessionId + ".pdf";
            ProcessStartInfo proc;

            // Points every later ServerUtil request in the process at this server.
            ServerUtil.gstrServerURL = CodeUtil.getName("90", "web-url");

            ServerUtil.RequestDownload(sURL, new string[] { }, new string[] { }, filename);


            if (isPreview)
            {
                System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo();
                p.FileName = filename;
                // Mono's shell execute refuses a file that is not executable ("Access denied"): there the
                // document is opened through FileUtil.execShowReportApp (xdg-open).
                if (Environment.OSVersion.Platform == PlatformID.Unix) { FileUtil.execShowReportApp(filename); } else
                using (System.Diagnostics.Process.Start(p)) { }
            }
            else 
            {
                proc = new ProcessStartInfo();
                // Shell execute is needed for the "print" verb to reach the application registered
                // for PDF files.
                proc.UseShellExecute = true;

                proc.WorkingDirectory = Environment.CurrentDirectory;
                proc.Verb = "print";
                proc.FileName = filename;
                proc.ErrorDialog = false;
                // Mono has no shell verbs: there the PDF goes to the default printer through CUPS' lp.
                if (Environment.OSVersion.Platform == PlatformID.Unix) { using (Process lp = Process.Start("lp", "\"" + filename + "\"")) { lp.WaitForExit(); } } else
                using (Process.Start(proc)) { }
            }

            return true;
        }
    }
}
