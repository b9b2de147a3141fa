using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace torrelio
{
    public class FileUtil {
        /// <summary>
        /// ライブラリと同じフォルダのプログラムを起動する。
        /// Returns the started process's id, or 0 when it could not be started.
        /// </summary>
        public static int execProcess(string exeName, string args) {
            try {
                string execPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.FileName = Path.Combine(execPath, exeName);
                processInfo.Arguments = args;
                Process process = Process.Start(processInfo);
                return process == null ? 0 : process.Id;
            } catch {
                return 0;
            }
        }

        /// <summary>
        /// 出力したファイルを関連付けられたアプリケーションで開く。
        /// Under Mono on Linux the document is handed to xdg-open, as Mono's own shell execute
        /// reports "Access denied" for a file that is not executable.
        /// </summary>
        public static void execShowReportApp(string fileName) {
            if (Environment.OSVersion.Platform == PlatformID.Unix) {
                ProcessStartInfo processInfo = new ProcessStartInfo("xdg-open", "\"" + fileName + "\"");
                processInfo.UseShellExecute = false;
                using (Process.Start(processInfo)) { }
            } else {
                using (Process.Start(fileName)) { }
            }
        }
    }
}
