using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class FileUtil {
        public static int execProcess(string exeName, string args) { throw new NotImplementedException("issue 5"); }
        public static void execShowReportApp(string fileName) { throw new NotImplementedException("issue 5"); }
    }
}
