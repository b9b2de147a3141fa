/*
 * Tests the mail, process, image-file and HTTP helpers against real local servers and child
 * programs. These are a python3 SMTP debugging server whose printout is parsed back into messages,
 * an HTTP server script that prints each request, and boot executables that log their arguments
 * beside the library. The nested Server class owns each python3 child and collects its output
 * lines. On Dispose it kills the child and restores the configuration system that System.Web may
 * have replaced. The tests poll with short sleeps, because the servers and programs run as
 * separate processes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using torrelio;
using Xunit;

namespace torrelio.Tests
{
    /// <summary>
    /// Mail sending (doSendMail / MailUtil), child processes, ServerUtil requests, image files.
    /// </summary>
    public class MailProcessServerTests
    {
        /// <summary>
        /// Folder of the torrelio assembly; hmsboot.log and hmsrepboot.log are read from here.
        /// </summary>
        static readonly string LibDir = Path.GetDirectoryName(typeof(MailUtil).Assembly.Location);

        /// <summary>
        /// A python3 server started by a test (killed on Dispose); its stdout lines are collected.
        /// Under the xunit runner the first use of System.Web (HttpUtility in ServerUtil) puts its own
        /// configuration system in place, after which appSettings reads empty: Dispose puts back the one
        /// found at start.
        /// </summary>
        class Server : IDisposable
        {
            /// <summary>
            /// Private static field of ConfigurationManager, read and written through reflection,
            /// since there is no public way to swap the configuration system.
            /// </summary>
            static readonly FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            /// <summary>
            /// Captured when the Server is constructed, which happens before the test's first
            /// ServerUtil call.
            /// </summary>
            readonly object config = ConfigSystem.GetValue(null);
            readonly Process proc = new Process();
            readonly List<string> lines = new List<string>();

            public Server(string args)
            {
                // -u makes python3 unbuffered, so each printed line reaches OutputDataReceived as
                // soon as it is printed.
                proc.StartInfo = new ProcessStartInfo("python3", "-u " + args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                // Output events arrive on another thread, so every add to lines and every copy of
                // it holds the lock.
                proc.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                // stderr is read and dropped so that a full pipe cannot block the child.
                proc.ErrorDataReceived += (s, e) => { };
                proc.Start();
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();
            }

            public string[] Lines { get { lock (lines) return lines.ToArray(); } }

            /// <summary>Waits (at most 10 s) until the output satisfies done.</summary>
            public string[] WaitFor(Func<string[], bool> done)
            {
                // Polls for at most 200 × 50 ms = 10 s. On timeout the current lines are returned
                // anyway, and the caller's assertions fail on them.
                for (int i = 0; i < 200 && !done(Lines); i++) Thread.Sleep(50);
                return Lines;
            }

            public void Dispose()
            {
                // Kill can throw when the process has already exited. That is ignored, so the
                // configuration is still restored.
                try { proc.Kill(); proc.WaitForExit(5000); } catch { }
                ConfigSystem.SetValue(null, config);
            }
        }

        static Server StartSmtp()
        {
            // Binding to port 0 lets the system pick a free port; it is read, released and then
            // handed to the SMTP server.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server s = new Server("-m smtpd -n -c DebuggingServer 127.0.0.1:" + port);
            // Waits up to 10 s until the server accepts a connection.
            for (int i = 0; i < 200; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; } catch (SocketException) { Thread.Sleep(50); }
            }
            // The smtp row points the mail code at this server: host, the chosen port, then 0.
            TestDb.code("90", "smtp", "127.0.0.1", port.ToString(), "0");
            return s;
        }

        /// <summary>The mails the DebuggingServer printed (each line as a Python bytes literal).</summary>
        static List<string> Mails(string[] lines)
        {
            List<string> mails = new List<string>();
            StringBuilder cur = null;
            foreach (string line in lines)
            {
                // The DebuggingServer frames each message between a MESSAGE FOLLOWS line and an
                // END MESSAGE line. Each line in between looks like b'...', so Substring drops the
                // b' prefix and the closing quote, and Regex.Unescape turns escape sequences back
                // into characters. For example, b'To: x' becomes To: x.
                if (line.Contains("MESSAGE FOLLOWS")) cur = new StringBuilder();
                else if (line.Contains("END MESSAGE")) { mails.Add(cur.ToString()); cur = null; }
                else if (cur != null) cur.Append(Regex.Unescape(line.Substring(2, line.Length - 3))).Append("\n");
            }
            return mails;
        }

        /// <summary>A header's value, encoded words decoded; null when absent.</summary>
        static string Header(string mail, string name)
        {
            // Matches Name: value at the start of any line, ignoring case; only the first match is
            // used.
            Match m = Regex.Match(mail, "^" + name + ": (.*)$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            // Decodes utf-8 encoded words. B is plain base64. Q maps _ to a space, =XX to byte XX
            // and any other character to its own byte, and the bytes are then read as UTF-8:
            // =?utf-8?Q?a_b?= becomes a b. Other charsets are left as they are.
            return Regex.Replace(m.Groups[1].Value, @"=\?utf-8\?([QB])\?(.*?)\?=", w => w.Groups[1].Value == "B"
                ? Encoding.UTF8.GetString(Convert.FromBase64String(w.Groups[2].Value))
                : Encoding.UTF8.GetString(Regex.Matches(w.Groups[2].Value.Replace('_', ' '), "=([0-9A-F]{2})|.").Cast<Match>()
                    .Select(c => c.Groups[1].Success ? Convert.ToByte(c.Groups[1].Value, 16) : (byte)c.Value[0]).ToArray()), RegexOptions.IgnoreCase);
        }

        /// <summary>The decoded body of the (base64) MIME part whose headers contain key.</summary>
        static byte[] Part(string mail, string key)
        {
            // Splitting at every line that starts with -- cuts the mail at its MIME boundaries;
            // the first piece whose text contains key is taken.
            string part = Regex.Split(mail, "\n--").First(p => p.Contains(key));
            // The body starts after the first blank line, and its base64 lines are joined before
            // decoding.
            string body = part.Substring(part.IndexOf("\n\n") + 2);
            return Convert.FromBase64String(body.Replace("\n", ""));
        }

        static void SendLog(long no, byte[] image, string to, string cc, string title)
        {
            // Deleted first, so a rerun with the same send_no starts from a single row.
            TestDb.exec("delete from t_send_log where send_no = @p0", no);
            // file_name is fixed to report.pdf and eml_kind to K1, which ties the row to the BR K1
            // code each test defines; the body is 本文 plus the title.
            TestDb.exec("insert into t_send_log (send_no, send_title, send_content, file_name, file_image, email, eml_kind, email_cc) values (@p0, @p1, @p2, 'report.pdf', @p3, @p4, 'K1', @p5)",
                no, title, "本文 " + title, image, to, cc);
        }

        [Fact]
        public void DoSendMailSendsLogRowWithAttachment()
        {
            string sign = Path.GetTempFileName();
            File.WriteAllText(sign, "-- 署名 --");
            // BR K1 gives the sender, a signature file path, template text and 1. The expected
            // body below shows the signature file's text and then the template text appended to
            // the row's content, each after a CRLF.
            TestDb.code("BR", "K1", "kind", "", "sender@example.com", sign, "Template text", "1");
            // eml.debug 0 sends the mail to the log row's own To and Cc.
            TestDb.code("90", "eml.debug", "0");
            // 3000 bytes in a repeating pattern, enough to span several base64 lines of the
            // attachment.
            byte[] image = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            SendLog(9501, image, "to1@example.com, to2@example.com", "cc1@example.com", "月次報告 report");
            using (Server smtp = StartSmtp())
            {
                // The second argument names a folder under the temp path, and the attachment is
                // also written there, as the last assertion checks.
                SystemUtil.doSendMail("9501", "mail_attach");
                // Single fails if the server printed more than one message.
                string mail = Mails(smtp.WaitFor(l => Mails(l).Count > 0)).Single();
                Assert.Equal("sender@example.com", Header(mail, "From"));
                Assert.Equal("to1@example.com, to2@example.com", Header(mail, "To"));
                Assert.Equal("cc1@example.com", Header(mail, "Cc"));
                Assert.Equal("sender@example.com", Header(mail, "Reply-To"));
                Assert.Equal("月次報告 report", Header(mail, "Subject"));
                Assert.Equal("本文 月次報告 report\r\n-- 署名 --\r\nTemplate text", Encoding.UTF8.GetString(Part(mail, "text/plain")));
                Assert.Equal(image, Part(mail, "filename=report.pdf"));
            }
            Assert.Equal(image, File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "mail_attach", "report.pdf")));
        }

        [Fact]
        public void DoSendMailRedirectsInDebugAndSkipsRowWithoutFile()
        {
            TestDb.code("BR", "K1", "kind", "", "sender@example.com");
            // eml.debug 1 with a debug To and Cc: the mail goes to those addresses instead of the
            // row's.
            TestDb.code("90", "eml.debug", "1", "debug@example.com", "debugcc@example.com", "0");
            // This row has no file image, and no mail is sent for it, so the only message the
            // server prints is 9503's.
            SendLog(9502, null, "to1@example.com", "", "no file");
            SendLog(9503, new byte[] { 1, 2, 3 }, "to1@example.com", "cc1@example.com", "with file");
            using (Server smtp = StartSmtp())
            {
                SystemUtil.doSendMail("9502", "mail_attach");
                SystemUtil.doSendMail("9503", "mail_attach");
                string mail = Mails(smtp.WaitFor(l => Mails(l).Count > 0)).Single();
                Assert.Equal("with file", Header(mail, "Subject"));
                Assert.Equal("debug@example.com", Header(mail, "To"));
                Assert.Equal("debugcc@example.com", Header(mail, "Cc"));
                // In this setup no Reply-To header is written. The body has no signature or
                // template text, because this BR row gives neither.
                Assert.Null(Header(mail, "Reply-To"));
                Assert.Equal("本文 with file", Encoding.UTF8.GetString(Part(mail, "text/plain")));
            }
        }

        [Fact]
        public void OutputImageFileReplacesReadOnlyFileAndNullRemovesIt()
        {
            string file = Path.Combine(Path.GetTempPath(), "output_image.bin");
            File.WriteAllBytes(file, new byte[] { 9, 9, 9, 9 });
            // Made read-only so the test checks that outputImageFile still replaces the file.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.True(ImageUtil.outputImageFile(file, new byte[] { 1, 2 }));
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(file));
            // A null image deletes the file and returns false.
            Assert.False(ImageUtil.outputImageFile(file, null));
            Assert.False(File.Exists(file));
        }

        static string[] LogLines(string name)
        {
            string log = Path.Combine(LibDir, name + ".log");
            // A missing log means nothing has been written yet; returning an empty array lets the
            // polling loops simply count lines.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        static bool Running(int pid)
        {
            // GetProcessById throws ArgumentException when no process has that id, which counts as
            // not running.
            try { return !Process.GetProcessById(pid).HasExited; } catch (ArgumentException) { return false; }
        }

        [Fact]
        public void ProcessUtilStartsBootProgramsAndClosesThem()
        {
            File.Delete(Path.Combine(LibDir, "hmsboot.log"));
            File.Delete(Path.Combine(LibDir, "hmsrepboot.log"));
            SessionUtil.setGlobal("login_id", "boot_user");
            ProcessUtil pu = new ProcessUtil();
            // P01 gets two arguments and P02 none. Each boot program logs a tab-separated line:
            // pid, login id, program id, then the arguments.
            pu.execProcess("P01", "a b");
            pu.execProcess("P02", null);
            string[][] started = new string[0][];
            try
            {
                for (int i = 0; i < 200 && started.Length < 2; i++)
                {
                    Thread.Sleep(50);
                    // The two programs start independently and their lines may come in either
                    // order. Sorting on the program id (field 2) fixes the order, and Skip(1) then
                    // drops the pid.
                    started = LogLines("hmsboot").Select(l => l.Split('\t')).Where(l => l.Length > 2).OrderBy(l => l[2]).ToArray();
                }
                Assert.Equal(new[] { "boot_user", "P01", "a", "b" }, started[0].Skip(1));
                Assert.Equal(new[] { "boot_user", "P02" }, started[1].Skip(1));
            }
            finally
            {
                // closeProcess runs even after a failed assertion, so the boot programs are told
                // to close in every case.
                Assert.True(pu.closeProcess());
            }
            // Gives the closed programs up to 5 s to exit.
            for (int i = 0; i < 100 && started.Any(l => Running(int.Parse(l[0]))); i++) Thread.Sleep(50);
            Assert.False(started.Any(l => Running(int.Parse(l[0]))));

            // FileUtil.execProcess returns the pid. The quoted @x y stays one argument, as the log
            // line shows.
            int pid = FileUtil.execProcess("hmsrepboot.exe", "1 R01 \"@x y\"");
            try
            {
                for (int i = 0; i < 200 && LogLines("hmsrepboot").Length < 1; i++) Thread.Sleep(50);
                Assert.Equal(pid + "\t1\tR01\t@x y", LogLines("hmsrepboot").Single());
            }
            finally
            {
                Process.GetProcessById(pid).Kill();
            }
            // A program that does not exist gives pid 0 rather than an exception.
            Assert.Equal(0, FileUtil.execProcess("nothere.exe", ""));
        }

        [Fact]
        public void ExecShowReportAppOpensFileThroughDesktop()
        {
            Kit.useStubs();
            string log = Path.Combine(Path.GetTempPath(), "show_report.log");
            File.Delete(log);
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
            string file = Path.Combine(Path.GetTempPath(), "show_report.xlsx");
            File.WriteAllText(file, "x");
            // With Kit.useStubs in effect, the opened path is written to the file named by
            // XDG_OPEN_LOG, so the test polls for it and trims the line end.
            FileUtil.execShowReportApp(file);
            for (int i = 0; i < 100 && !File.Exists(log); i++) Thread.Sleep(50);
            Assert.Equal(file, File.ReadAllText(log).Trim());
        }

        /// <summary>The HTTP stand-in on a free port serving dir; ServerUtil points at it.</summary>
        static Server StartHttp(string dir, string idPass)
        {
            // The script gets the folder to serve, port 0 for any free port, and an id:pass pair,
            // empty for none. Its first printed line carries the chosen port as its second word.
            Server s = new Server("\"" + Path.Combine(Kit.Stubs, "httpserver.py") + "\" \"" + dir + "\" 0 " + idPass);
            string port = s.WaitFor(l => l.Length > 0)[0].Split(' ')[1];
            ServerUtil.gstrServerURL = "http://127.0.0.1:" + port + "/";
            // The static credentials are cleared, so values from an earlier test are not sent to
            // this server.
            ServerUtil.gstrBasicId = string.Empty;
            ServerUtil.gstrBasicPass = string.Empty;
            return s;
        }

        static string TempDir(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), name);
            // Removed and recreated so that files from an earlier run cannot satisfy the
            // assertions; rep holds the file to download.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(Path.Combine(dir, "rep"));
            return dir;
        }

        [Fact]
        public void ServerRequestsSendQueryDownloadAndUpload()
        {
            string dir = TempDir("server_web");
            File.WriteAllText(Path.Combine(dir, "page.txt"), "答え ok");
            byte[] pdf = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(Path.Combine(dir, "rep", "r1.pdf"), pdf);
            string upload = Path.Combine(Path.GetTempPath(), "server_upload.csv");
            File.WriteAllText(upload, "a,b\n1,2\n");
            using (Server web = StartHttp(dir, ""))
            {
                // Names and values are URL-encoded on the way out: the space becomes +, & becomes
                // %26, and 名 and 日 become their UTF-8 bytes in %xx form.
                Assert.Equal("答え ok", ServerUtil.RequestSimple("page.txt", new[] { "q", "名" }, new[] { "a b&c", @"x\\y日" }));
                // Element 0 is the port line, so [1] is the first request. A trailing - means no
                // Authorization header, and case is ignored because the hex digits may come in
                // either case.
                Assert.Equal("GET /page.txt?q=a+b%26c&%e5%90%8d=x%5cy%e6%97%a5 -", web.WaitFor(l => l.Length > 1)[1], true);

                string saved = Path.Combine(Path.GetTempPath(), "server_download.pdf");
                ServerUtil.RequestDownload("rep/r1.pdf", new string[] { }, new string[] { }, saved);
                Assert.Equal(pdf, File.ReadAllBytes(saved));

                // RequestUpload returns the uploaded file's name, and the server stored the same
                // bytes under that name in dir.
                Assert.Equal("server_upload.csv", ServerUtil.RequestUpload("up", new[] { "id" }, new[] { "7" }, upload));
                Assert.Equal(File.ReadAllBytes(upload), File.ReadAllBytes(Path.Combine(dir, "server_upload.csv")));
            }
        }

        [Fact]
        public void ServerRequestsSendBasicCredentialsOnlyWhenIdSet()
        {
            string dir = TempDir("server_webauth");
            File.WriteAllText(Path.Combine(dir, "page.txt"), "secret");
            string upload = Path.Combine(Path.GetTempPath(), "server_upload_auth.txt");
            File.WriteAllText(upload, "x");
            using (Server web = StartHttp(dir, "user:pw"))
            {
                // With no id set, the request goes out without credentials and the server answers
                // 401.
                WebException e = Assert.Throws<WebException>(() => ServerUtil.RequestSimple("page.txt", null, null));
                Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)e.Response).StatusCode);
                ServerUtil.gstrBasicId = "user";
                ServerUtil.gstrBasicPass = "pw";
                Assert.Equal("secret", ServerUtil.RequestSimple("page.txt", null, null));
                Assert.Equal("server_upload_auth.txt", ServerUtil.RequestUpload("up", null, null, upload));
                // The server prints method, path and Authorization value for each request, so both
                // the GET and the POST must have carried the Basic header.
                Assert.Contains("GET /page.txt Basic dXNlcjpwdw==", web.Lines);
                Assert.Contains("POST /up Basic dXNlcjpwdw==", web.Lines);
                // Put back so the static credentials do not carry over into other tests.
                ServerUtil.gstrBasicId = string.Empty;
                ServerUtil.gstrBasicPass = string.Empty;
            }
        }

        [Fact]
        public void CreateInstanceLoadsAssemblyBesideLibrary()
        {
            // Loads the assembly by its name torrelio.Tests and creates the class from its full
            // name, which needs the implicit parameterless constructor MailProcessServerTests has.
            object o = AssemblyUtil.createInstance("torrelio.Tests", "torrelio.Tests.MailProcessServerTests");
            Assert.IsType<MailProcessServerTests>(o);
        }
    }
}
