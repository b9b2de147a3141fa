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
                System.Diagnostics.Process.Start(p);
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
                Process.Start(proc);
            }

            return true;
        }
    }
}
