using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class MessageUtil {
        public static DialogResult showMessage(string messageId) { throw new NotImplementedException("issue 3"); }
        public static DialogResult showMessage(string messageId, string[] args) { throw new NotImplementedException("issue 3"); }
    }
}
