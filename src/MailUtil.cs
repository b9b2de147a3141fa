using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class MailUtil {
        public static void send(string smtpHost, int port, string from, string to, string title, string content,
            string signFile, string signTemplate, ArrayList attachments, bool isRepForm, bool isSsl, string cc) { throw new NotImplementedException("issue 5"); }
    }
}
