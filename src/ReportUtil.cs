using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class ReportUtil {
        public bool printMain(string[] args, string printerId) { throw new NotImplementedException("issue 8"); }
    }
}
