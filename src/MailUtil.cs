using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;

namespace torrelio
{
    public class MailUtil {
        /// <summary>
        /// メール送信
        /// The body is content, then the text of signFile and signTemplate where given. to and cc may
        /// list several addresses separated by commas. isRepForm (reply to the sender) sets the From
        /// address as the Reply-To.
        /// </summary>
        public static void send(string smtpHost, int port, string from, string to, string title, string content,
            string signFile, string signTemplate, ArrayList attachments, bool isRepForm, bool isSsl, string cc) {
            string body = content;
            if (!string.IsNullOrEmpty(signFile)) {
                body += "\r\n" + File.ReadAllText(signFile, Encoding.UTF8);
            }
            if (!string.IsNullOrEmpty(signTemplate)) {
                body += "\r\n" + signTemplate;
            }
            using (MailMessage message = new MailMessage()) {
                message.From = new MailAddress(from);
                message.To.Add(to);
                if (!string.IsNullOrEmpty(cc)) {
                    message.CC.Add(cc);
                }
                if (isRepForm) {
                    message.ReplyToList.Add(message.From);
                }
                message.Subject = title;
                message.SubjectEncoding = new UTF8Encoding(false);
                message.Body = body;
                message.BodyEncoding = new UTF8Encoding(false);
                if (attachments != null) {
                    foreach (string fileName in attachments) {
                        message.Attachments.Add(new Attachment(fileName));
                    }
                }
                using (SmtpClient client = new SmtpClient(smtpHost, port)) {
                    client.EnableSsl = isSsl;
                    client.Send(message);
                }
            }
        }
    }
}
