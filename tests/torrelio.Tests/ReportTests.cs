/*
 * Drives ReportCaller end to end. Each test writes report definitions through TestDb.code, puts
 * layout or template files into its own configPath folder, and runs outputReport or one of the den
 * helpers. It then checks what came out: the PDF that the CUPS PDF printer writes (read back with
 * pdftotext and pdftoppm), the files passed to xdg-open, the request paths printed by the python3
 * HTTP server, or hmsrepboot's argument log. The constructor points configPath, outputPath and
 * XDG_OPEN_LOG at the test folder and clears the m_hanyo kinds the tests write. Dispose waits for
 * the print queue to empty and resets the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;
using torrelio;

namespace torrelio.Tests
{
    /// <summary>
    /// Report output: ReportCaller's routes (Direct to the CUPS PDF printer, Web, OpenXML, Excel)
    /// and the report builders. Each test gets its own configPath / outputPath folder.
    /// </summary>
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// CUPS-PDF output folder; when HOME is unset, /root is used.
        /// </summary>
        static readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");
        readonly string dir = Path.Combine(Path.GetTempPath(), "report_" + Guid.NewGuid().ToString("N"));
        readonly string openLog;

        public ReportTests()
        {
            Directory.CreateDirectory(dir);
            // Kept inside the test folder, so each test reads only its own opens.
            openLog = dir + "/xdg-open.log";
            Kit.setConfig("configPath", dir);
            Kit.setConfig("outputPath", dir + "/");
            Kit.setConfig("reportOpenXML", "");
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", openLog);
            Kit.useStubs();
            // Rows left in these kinds by earlier runs would change which reports, names and
            // printers are chosen.
            TestDb.exec("delete from m_hanyo where mst_kbn in ('97', '98', 'R8', 'printer') or (mst_kbn = '92' and han_cd like 'RW8%')");
        }

        public void Dispose()
        {
            // Waits for pending print jobs first, so this test's PDF cannot turn up as a new file
            // in the next test.
            idle();
            Kit.setConfig("configPath", "");
            Kit.setConfig("outputPath", "");
            Kit.setConfig("reportOpenXML", "");
        }

        /// <summary>
        /// The PDF that CUPS-PDF writes for a print job started by <paramref name="run"/> (its windows answered OK, see
        /// <paramref name="seen"/>): its pages' text.
        /// </summary>
        static string[] printed(Action run, out string pdf, out List<string> seen)
        {
            Directory.CreateDirectory(PdfDir);
            idle();
            // Files already present are ignored; only a new .pdf counts.
            HashSet<string> before = new HashSet<string>(Directory.GetFiles(PdfDir));
            seen = UiTestHelper.respond(DialogResult.OK, run);
            pdf = null;
            long size = -1;
            // Polls for up to 300 × 200 ms = 60 s. A file is accepted once it is non-empty and its
            // size is unchanged over two polls in a row, since CUPS-PDF may still be writing it.
            for (int i = 0; i < 300; i++)
            {
                string f = Directory.GetFiles(PdfDir, "*.pdf").FirstOrDefault(x => !before.Contains(x));
                if (f != null && new FileInfo(f).Length > 0 && new FileInfo(f).Length == size) { pdf = f; break; }
                size = f == null ? -1 : new FileInfo(f).Length;
                Thread.Sleep(200);
            }
            Assert.NotNull(pdf);
            // pdftotext writes to stdout (-) and ends every page with a form feed, so the split
            // leaves an empty last piece that is dropped: three pages give four pieces, of which
            // three are kept.
            string text = tool("pdftotext", "-layout \"" + pdf + "\" -");
            return text.Split('\f').Take(text.Split('\f').Length - 1).ToArray();
        }

        /// <summary>The files given to the xdg-open stand-in so far (it runs on its own: waits a little for it).</summary>
        string[] opened()
        {
            for (int i = 0; i < 50 && !File.Exists(openLog); i++) Thread.Sleep(100);
            // The extra 100 ms gives a second line time to arrive after the log first appears.
            Thread.Sleep(100);
            return File.Exists(openLog) ? File.ReadAllLines(openLog) : new string[0];
        }

        /// <summary>Waits (at most 30 s) until the print jobs sent so far (e.g. by the Web reports' lp) are done.</summary>
        static void idle()
        {
            // lpstat -o lists the jobs still queued, and empty output means none. The wait lasts
            // at most 150 × 200 ms = 30 s.
            for (int i = 0; i < 150 && tool("lpstat", "-o").Trim().Length > 0; i++) Thread.Sleep(200);
        }

        static string tool(string exe, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // stdout is read to the end before WaitForExit, so a full pipe cannot stall the
                // child.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>Dark pixels of page 1 of the PDF (turned into a PNG at 72 dpi) inside the rectangle given in points.</summary>
        static int darkPixels(string pdf, int x, int y, int w, int h)
        {
            string png = Path.GetTempPath() + "report_page";
            // At 72 dpi one pixel is one PDF point, so the rectangle can be given in points;
            // -singlefile writes report_page.png without a page number in the name.
            tool("pdftoppm", "-r 72 -png -f 1 -l 1 -singlefile \"" + pdf + "\" " + png);
            int n = 0;
            using (Bitmap bmp = new Bitmap(png + ".png"))
            {
                for (int i = x; i < x + w; i++)
                    for (int j = y; j < y + h; j++)
                        if (bmp.GetPixel(i, j).GetBrightness() < 0.5f) n++;
            }
            return n;
        }

        /// <summary>Work table and function of the Direct reports: fnc_copy_report_slip(s_id, from, to) copies the rows of t_report_slip between from and to.</summary>
        static void directData(params string[] rows)
        {
            TestDb.exec("create table if not exists t_report_slip (den_no text, tok_nm text, grp text, item text, stamp bytea)");
            TestDb.exec("create table if not exists w_report_slip (s_id int, den_no text, tok_nm text, grp text, item text, stamp bytea)");
            // Replaces the session's rows with those whose den_no lies between from and to,
            // compared as text.
            TestDb.exec("create or replace function fnc_copy_report_slip(p_sid int, p_from text, p_to text) returns void language sql as $$ "
                + "delete from w_report_slip where s_id = p_sid; insert into w_report_slip select p_sid, * from t_report_slip where den_no between p_from and p_to $$");
            TestDb.exec("delete from t_report_slip");
            byte[] stamp;
            // A 20 × 20 all-black PNG stored as every row's stamp, so the place where it is drawn
            // shows up as dark pixels.
            using (Bitmap bmp = new Bitmap(20, 20))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp)) g.Clear(Color.Black);
                bmp.Save(ms, ImageFormat.Png);
                stamp = ms.ToArray();
            }
            foreach (string r in rows)
            {
                // Each row string is den_no,tok_nm,grp,item; the same stamp is added to every row.
                string[] v = r.Split(',');
                TestDb.exec("insert into t_report_slip values (@p0, @p1, @p2, @p3, @p4)", v[0], v[1], v[2], v[3], stamp);
            }
        }

        static ArrayList list(params string[] values)
        {
            return new ArrayList(values);
        }

        [Fact]
        public void DirectReportPrintsOnePagePerRowOnTheChosenPrinterFromItsLayout()
        {
            directData("D1,Tokui One,A,a1", "D2,Tokui Two,A,a2", "D3,Tokui Three,B,b1", "D9,Not Asked,B,b9");
            // idx 1:0 gives the function's from parameter list slot 1 and its to parameter slot 0.
            // With list(D3, D1) that is D1 to D3, so D9 stays out, and the pages come out in
            // den_no order.
            TestDb.code("97", "RD8", "direct", "Direct", "w_report_slip", "fnc_copy_report_slip", "1:0", "", "f2=DejaVu Sans,16", "den_no");
            // den_no and tok_nm are placed with fonts f1 and f2, r1 and l1 draw a frame and a
            // rule, and v1 is the area where SvgImageLogic draws the filled RD8.svg. _images names
            // the SVG element that takes the row's stamp bytes.
            File.WriteAllText(dir + "/RD8.properties", "# direct layout\n_fonts=f1,f2\nfont.f1=DejaVu Sans,12\nfont.f2=DejaVu Sans,9\n"
                + "_columns=den_no,tok_nm,grp\nden_no=50,40,f1\ntok_nm=50,70,f2\n_shapes=r1,l1,v1\nr1=rect,30,30,400,70\nl1=line,30,65,430,65\n"
                + "v1=imagev,30,150,300,150\n_svg=torrelio.SvgImageLogic\n_images=stamp\n");
            File.WriteAllText(dir + "/RD8.svg", "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"200\" height=\"100\">"
                + "<text id=\"tok_nm\" x=\"100\" y=\"50\">x</text><image id=\"stamp\" x=\"0\" y=\"0\" width=\"100\" height=\"100\" xlink:href=\"none.png\" /></svg>");

            string pdf;
            List<string> seen;
            // Preview is false and confirmation is on, so the confirmation and then the printer
            // dialog are both answered OK.
            string[] pages = printed(() => Assert.True(ReportCaller.outputReport("RD8", false, list("D3", "D1"), true, "", "", "81")), out pdf, out seen);

            Assert.Equal(new[] { "HMSVCOMN_11", "printer" }, seen);
            Assert.Equal(3, pages.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Contains("D" + (i + 1), pages[i]);
            }
            Assert.Contains("Tokui Two", pages[1]);
            Assert.DoesNotContain("Not Asked", string.Join("", pages));
            // the vector template: the row's value in its temporary SVG, the stamp image (black) drawn in its place
            string svg = Directory.GetFiles(Path.GetTempPath(), "*_RD8_1.svg").OrderBy(f => File.GetLastWriteTime(f)).Last();
            Assert.Contains(">Tokui One<", File.ReadAllText(svg));
            // Most of the 3600 pixels around the stamp's place must be dark, and an area the
            // layout leaves blank must have none.
            Assert.True(darkPixels(pdf, 40, 130, 60, 60) > 3000);
            Assert.Equal(0, darkPixels(pdf, 250, 250, 60, 40));
        }

        [Fact]
        public void DirectReportWithIterateFillsTheSubAreaAndPrintsOnePagePerBreakGroup()
        {
            directData("D1,T1,A,a1", "D2,T2,A,a2", "D3,T3,B,b1");
            // idx 0:1 keeps the list order (D1 to D9), and no confirmation is asked. Rows are
            // sorted by grp, then den_no, so each group's rows come together.
            TestDb.code("97", "RD8I", "iterate", "Direct", "w_report_slip", "fnc_copy_report_slip", "0:1", "", "", "grp, den_no");
            // _iterate=grp starts a new page whenever grp changes. The det sub-area starts at y
            // 100 and moves 20 per row, taking item from RD8I_det.svg.
            File.WriteAllText(dir + "/RD8I.properties", "_fonts=f1\nfont.f1=DejaVu Sans,12\n_columns=grp,den_no,item\ngrp=50,40,f1\n"
                + "_shapes=v1\nv1=imagev,30,80,300,300\n_svg=torrelio.SvgImageLogic\n_iterate=grp\n_sub_areas=det\ndet.y=100,20\n_sub_columns=item\n");
            File.WriteAllText(dir + "/RD8I.svg", "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"300\" height=\"300\"><text id=\"grp\" x=\"0\" y=\"20\">g</text><g id=\"det\" /></svg>");
            // %ROW% becomes the row number within the page and %POS_Y% its y, 100 + 20 × (row −
            // 1): row 1 at 100, row 2 at 120.
            File.WriteAllText(dir + "/RD8I_det.svg", "<text id=\"item%ROW%\" x=\"10\" y=\"%POS_Y%\">i</text>");

            string pdf;
            List<string> seen;
            string[] pages = printed(() => ReportCaller.outputReport("RD8I", false, list("D1", "D9"), false, "", "", "82"), out pdf, out seen);

            // D1 to D9 selects D1, D2 and D3: group A gives one page with two detail rows, group B
            // one page with one.
            Assert.Equal(2, pages.Length);
            Assert.Contains("A", pages[0]);
            Assert.Contains("B", pages[1]);
            // The last two temporary SVGs written are the two pages, A then B.
            string[] svgs = Directory.GetFiles(Path.GetTempPath(), "*_RD8I_*.svg").OrderBy(f => File.GetLastWriteTime(f)).ToArray();
            string first = File.ReadAllText(svgs[svgs.Length - 2]);
            Assert.Contains("id=\"item1\" x=\"10\" y=\"100\">a1<", first);
            Assert.Contains("id=\"item2\" x=\"10\" y=\"120\">a2<", first);
            Assert.DoesNotContain("b1", first);
            Assert.Contains("id=\"item1\" x=\"10\" y=\"100\">b1<", File.ReadAllText(svgs[svgs.Length - 1]));
        }

        [Fact]
        public void DirectReportStopsOnCancelAndOnNoRows()
        {
            directData("D1,T1,A,a1");
            TestDb.code("97", "RD8", "direct", "Direct", "w_report_slip", "fnc_copy_report_slip", "0:1");
            // Emptied so the check after the cancelled run shows whether the copy function ran.
            TestDb.exec("delete from w_report_slip");
            // cancelled confirmation: nothing run, no printer dialog
            Assert.Equal(new[] { "HMSVCOMN_11" }, UiTestHelper.respond(DialogResult.Cancel, () => Assert.True(ReportCaller.outputReport("RD8", false, list("D1", "D9"), true))));
            // outputReport returns true in both cases, the cancelled one and the one without rows.
            Assert.Empty(TestDb.rows("select * from w_report_slip"));
            // no rows: HMSVCOMN_05 and no printer dialog
            Assert.Equal(new[] { "HMSVCOMN_05" }, UiTestHelper.respond(DialogResult.OK, () => Assert.True(ReportCaller.outputReport("RD8", false, list("X1", "X9"), false, "", "", "83"))));
        }

        [Fact]
        public void OpenXmlReportFillsTheTemplateAndPrintsOrOpensIt()
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.AddWorksheet("S");
                ws.Cell(1, 1).Value = "Slip %1%";
                ws.Cell(2, 2).Value = "%2% and %3%";
                ws.Cell(3, 1).Value = 5;
                // A3 is 5, so A3*1000.5 = 5002.5, shown with #,##0.00 as 5,002.50. NumberFormatId
                // 3 is the built-in #,##0, so 1234567 prints as 1,234,567.
                ws.Cell(4, 1).FormulaA1 = "A3*1000.5";
                ws.Cell(4, 1).Style.NumberFormat.Format = "#,##0.00";
                ws.Cell(5, 1).Value = new DateTime(2026, 12, 14);
                ws.Cell(5, 1).Style.NumberFormat.Format = "yyyy/mm/dd";
                ws.Cell(6, 1).Value = 1234567;
                ws.Cell(6, 1).Style.NumberFormat.NumberFormatId = 3;
                // Saved in configPath as RX8.xlsx, the template that report RX8 uses.
                wb.SaveAs(dir + "/RX8.xlsx");
            }
            TestDb.code("97", "RX8", "openxml", "OpenXML");
            // For login terminal T8, printing R8 with K1 goes to printer PDF, so no printer dialog
            // is shown and the output lands in PdfDir.
            TestDb.code("printer", "T8:R8-K1", "PDF");
            SessionUtil.setGlobal("login_term", "T8");

            string pdf;
            List<string> seen;
            // The template's %1% to %3% are filled from the list's slots in order.
            string[] pages = printed(() => Assert.True(ReportCaller.outputReport("RX8", false, list("S-100", "Alpha", "Beta"), false, "R8", "K1")), out pdf, out seen);
            Assert.Empty(seen);
            Assert.Single(pages);
            Assert.Contains("Slip S-100", pages[0]);
            Assert.Contains("Alpha and Beta", pages[0]);
            Assert.Contains("5,002.50", pages[0]);
            Assert.Contains("2026/12/14", pages[0]);
            Assert.Contains("1,234,567", pages[0]);
            // The filled copy is kept in outputPath as RX8_ plus 14 digits, and its numeric cells
            // still hold numbers.
            string saved = Directory.GetFiles(dir, "RX8_*.xlsx").Single();
            Assert.Matches("/RX8_[0-9]{14}\\.xlsx$", saved);
            using (XLWorkbook wb = new XLWorkbook(saved))
            {
                Assert.Equal("Slip S-100", wb.Worksheet(1).Cell(1, 1).GetString());
                Assert.Equal(5.0, wb.Worksheet(1).Cell(3, 1).GetDouble());
            }
            // Deleted so the preview step below finds exactly one copy.
            File.Delete(saved);

            // preview: the filled copy is opened; setting reportOpenXML = "1" routes a report of no kind here too
            Kit.setConfig("reportOpenXML", "1");
            TestDb.code("97", "RX8", "openxml", "");
            // Preview shows no message box.
            Assert.Empty(UiTestHelper.respond(DialogResult.OK, () => ReportCaller.outputReport("RX8", true, list("P", "Q", "R"), false)));
            saved = Directory.GetFiles(dir, "RX8_*.xlsx").Single();
            Assert.Equal(saved, opened().Single());
            // no template: HMSVCOMN_05
            Assert.Equal(new[] { "HMSVCOMN_05" }, UiTestHelper.respond(DialogResult.OK, () => ReportCaller.outputReport("RX9", true, list("P"), false)));
        }

        /// <summary>A one-page PDF showing <paramref name="text"/>.</summary>
        static string onePagePdf(string text)
        {
            // Five objects: catalog, page tree, the page, its content stream and a Helvetica font.
            // text is put into a literal string unescaped, so it must not contain parentheses or
            // backslashes.
            string[] objs = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + (text.Length + 35) + " >>\nstream\nBT /F1 24 Tf 72 700 Td (" + text + ") Tj ET\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            string pdf = "%PDF-1.4\n";
            string xref = "xref\n0 6\n0000000000 65535 f \n";
            for (int i = 0; i < objs.Length; i++)
            {
                // Each xref entry records the offset where its object starts. The content is
                // ASCII, so string length equals byte count, and each entry is exactly 20 bytes,
                // as the format requires.
                xref += pdf.Length.ToString("D10") + " 00000 n \n";
                pdf += (i + 1) + " 0 obj\n" + objs[i] + "\nendobj\n";
            }
            // startxref is the offset of the xref keyword, which is the length of everything
            // before it.
            return pdf + xref + "trailer\n<< /Size 6 /Root 1 0 R >>\nstartxref\n" + pdf.Length + "\n%%EOF\n";
        }

        /// <summary>
        /// Runs the code against the HTTP server stand-in serving <c>dir/web</c>: gives the paths it was asked for.
        /// System.Web (ServerUtil) may put its own configuration system in place: the one in use before is put back.
        /// </summary>
        List<string> webRequests(Action run)
        {
            // The same private ConfigurationManager field the mail tests restore; it is saved here
            // and put back in finally.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object config = configSystem.GetValue(null);
            Directory.CreateDirectory(dir + "/web");
            File.WriteAllText(dir + "/web/report.pdf", onePagePdf("Web Report"));
            List<string> log = new List<string>();
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Kit.Stubs + "/httpserver.py\" \"" + dir + "/web\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                try
                {
                    // The server's first output line carries its port as the second word, and that
                    // port becomes the web-url setting the Web reports call.
                    TestDb.code("90", "web-url", "http://127.0.0.1:" + p.StandardOutput.ReadLine().Split(' ')[1] + "/");
                    // Every later line is a request whose second word is the path and query. A
                    // background thread collects them, so it cannot keep the test process alive.
                    Thread reader = new Thread(() => { string l; while ((l = p.StandardOutput.ReadLine()) != null) lock (log) log.Add(l.Split(' ')[1]); }) { IsBackground = true };
                    reader.Start();
                    run();
                    // Gives the server 200 ms to print its last requests before it is killed.
                    Thread.Sleep(200);
                }
                finally
                {
                    p.Kill();
                    p.WaitForExit(5000);
                    configSystem.SetValue(null, config);
                }
            }
            // A copy is taken under the lock, since the reader thread may still be adding lines.
            lock (log) return new List<string>(log);
        }

        [Fact]
        public void WebReportDownloadsThePdfFromTheServerAndOpensOrPrintsIt()
        {
            // idx 1:0 makes %1% take slot 1 and %2% slot 0, so list(N1, A2) gives no=A2&nm=N1.
            TestDb.code("97", "RW8", "web", "Web", "report.pdf?no=%1%&nm=%2%", "", "1:0");
            // The download is saved in the temp folder under the report id, an underscore and the
            // last argument (84).
            string file = Path.GetTempPath() + "RW8_84.pdf";
            File.Delete(file);
            List<string> seen = null;
            // Preview with confirmation: after HMSVCOMN_11, the PDF is downloaded and opened
            // instead of printed.
            List<string> requests = webRequests(() => seen = UiTestHelper.respond(DialogResult.OK, () => Assert.True(ReportCaller.outputReport("RW8", true, list("N1", "A2"), true, "", "", "84"))));
            Assert.Equal(new[] { "HMSVCOMN_11" }, seen);
            Assert.Equal(new[] { "/report.pdf?no=A2&nm=N1" }, requests);
            Assert.Equal(File.ReadAllText(dir + "/web/report.pdf"), File.ReadAllText(file));
            Assert.Equal(file, opened().Single());
            // not preview: printed
            string pdf;
            string[] pages = null;
            // Not preview: the same download is printed through the CUPS PDF printer.
            webRequests(() => pages = printed(() => ReportCaller.outputReport("RW8", false, list("N1", "A2"), false, "", "", "84"), out pdf, out seen));
            Assert.Contains("Web Report", pages.Single());
            // Still one line in the open log: the print run opened nothing.
            Assert.Single(opened());
        }

        /// <summary>A Web report <paramref name="pid"/> asking the server for report.pdf?<paramref name="query"/> (%n% = slot idx[n-1]).</summary>
        static void webReport(string pid, string query, string idx)
        {
            // The third field repeats pid and the kind is Web. idx gives, for each %n%, the list
            // slot it takes.
            TestDb.code("97", pid, pid, "Web", "report.pdf?" + query, "", idx);
        }

        [Fact]
        public void UriDenExpandsTheComboAndCallsEachLayoutsReportsWithItsNames()
        {
            Kit.setConfig("outputPath", "");
            // k, f, d, p and o take slots 5, 6, 47, 48 and 8.
            webReport("RW8U", "r=U&k=%1%&f=%2%&d=%3%&p=%4%&o=%5%", "5:6:47:48:8");
            webReport("RW8V", "r=V&k=%1%&f=%2%&d=%3%&p=%4%&o=%5%", "5:6:47:48:8");
            // combo L1,L2 makes K1 stand for layouts L1 and L2, which are called in that order.
            TestDb.code("R8", "K1", "K1", "combo L1,L2");
            // L1 calls RW8U then RW8V. L2 calls RW8U only and carries opt6, which shows up as
            // o=opt6.
            TestDb.code("R8", "L1", "LayOne", "RW8U", "RW8V", "", "", "", "", "", "", "", "pdf");
            TestDb.code("R8", "L2", "LayTwo", "RW8U", "", "", "", "", "opt6");
            // rfnm for L1 gives L1's file names the prefix PRE_. For L2, f is built from RW8U's 92
            // title Slip instead, while d still shows PRE_nm.xlsx.
            TestDb.code("98", "rfnm-R8-L1", "link", "PRE_");
            TestDb.code("92", "RW8U", "Slip");
            ArrayList names = new ArrayList();
            Hashtable map = new Hashtable { { "den_s_id", "85" } };
            Assert.Equal(new[] {
                "/report.pdf?r=U&k=LayOne&f=PRE_nm.xlsx&d=PRE_nm.xlsx&p=L1&o=",
                "/report.pdf?r=V&k=LayOne&f=PRE_nm.xlsx&d=PRE_nm.xlsx&p=L1&o=",
                "/report.pdf?r=U&k=LayTwo&f=Slip_nm.xlsx&d=PRE_nm.xlsx&p=L2&o=opt6" },
                webRequests(() => Assert.True(ReportCaller.reportUriDen("R8", "K1", map, "nm", true, names))));
            // names receives only the two L1 file names.
            Assert.Equal(new[] { "PRE_nm.xlsx", "PRE_nm.xlsx" }, names.Cast<string>());
        }

        [Fact]
        public void SirDenCallsEachReportWithItsKindAndShoriAndRefusesAnUnknownKind()
        {
            Kit.setConfig("outputPath", "");
            // k, f, s and d take slots 5, 6, 7 and 32.
            webReport("RW8S", "r=S&k=%1%&f=%2%&s=%3%&d=%4%", "5:6:7:32");
            // RW8S:Other:Sh2 calls the same report with kind Other and shori Sh2, in place of the
            // row's SirKind and Sh1.
            TestDb.code("R8", "S1", "SirKind", "RW8S", "RW8S:Other:Sh2", "", "", "", "Sh1", "", "", "", "pdf");
            TestDb.code("92", "RW8S", "Buy");
            ArrayList names = new ArrayList();
            Hashtable map = new Hashtable { { "den_s_id", "86" } };
            Assert.Equal(new[] {
                "/report.pdf?r=S&k=SirKind&f=Buy_nm.xlsx&s=Sh1&d=Buy_nm.xlsx",
                "/report.pdf?r=S&k=Other&f=Buy_nm.xlsx&s=Sh2&d=Buy_nm.xlsx" },
                webRequests(() =>
                {
                    Assert.True(ReportCaller.reportSirDen("R8", "S1", map, "nm", true, names));
                    // An unknown kind returns false and sends no request, so only two paths are
                    // logged.
                    Assert.False(ReportCaller.reportSirDen("R8", "NONE", map, "nm", true, names));
                }));
            Assert.Equal(new[] { "Buy_nm.xlsx", "Buy_nm.xlsx" }, names.Cast<string>());
        }

        [Fact]
        public void KanriNormalCallsItsFirstTwoReportsWithTheKindsSettings()
        {
            webReport("RW8K", "r=K&n=%1%&m=%2%&b=%3%", "0:35:1");
            // Three reports are listed but only the first two are requested: n is the kind name, m
            // the sm setting and b the map's bum_cd (slot 1).
            TestDb.code("R8", "N1", "Kanri", "RW8K", "RW8K", "RW8K", "", "", "sm");
            Hashtable map = new Hashtable { { "bum_cd", "B1" }, { "s_id", "87" } };
            Assert.Equal(Enumerable.Repeat("/report.pdf?r=K&n=Kanri&m=sm&b=B1", 2),
                webRequests(() => Assert.True(ReportCaller.reportKanriNormal("R8", "N1", map, true))));
        }

        [Fact]
        public void SeikyuPrintsUriDenLinkedLayoutsAsSlipsAndTheOthersWithItsOwnList()
        {
            Kit.setConfig("outputPath", "");
            webReport("RW8U", "r=U&k=%1%&f=%2%&d=%3%&p=%4%", "5:6:47:48");
            webReport("RW8C", "r=C&s=%1%&n=%2%&h=%3%&d=%4%", "0:1:2:10");
            webReport("RW8D", "r=D&a=%1%&b=%2%&c=%3%&e=%4%&g=%5%&h=%6%", "5:6:7:9:10:17");
            TestDb.code("R8", "C1", "C1", "combo C2,C3");
            // rlnk links C2 to uriden, so its report is called like a UriDen slip (r=U with k, f
            // and p).
            TestDb.code("98", "rlnk-R8-C2", "link", "uriden");
            TestDb.code("R8", "C2", "SeiUri", "RW8U");
            // C3 calls RW8C, then RW8D under the name Named; rn reaches RW8C as n.
            TestDb.code("R8", "C3", "SeiKind", "RW8C", "RW8D:Named", "", "", "", "rn", "", "", "", "pdf");
            TestDb.code("92", "RW8U", "Slip");
            TestDb.code("92", "RW8C", "Inv");
            TestDb.code("92", "RW8D", "Inv2");
            ArrayList names = new ArrayList();
            bool ok = false;
            // "report:name" form: the file goes to dst_filename (slot 17), not the title (10); the invoice s_id is the session id
            string named = Path.GetTempPath() + "RW8D_88.pdf";
            File.Delete(named);
            // For RW8C, s is the map's s_id 88, n the rn setting and h the kind name. For RW8D,
            // Named fills a and e and prefixes b, c is 88 again, and h gets Inv2's file name.
            Assert.Equal(new[] {
                "/report.pdf?r=U&k=SeiUri&f=Slip_nm.xlsx&d=&p=C2",
                "/report.pdf?r=C&s=88&n=rn&h=SeiKind&d=Inv_nm.xlsx",
                "/report.pdf?r=D&a=Named&b=Named_nm.xlsx&c=88&e=Named&g=&h=Inv2_nm.xlsx" },
                webRequests(() => Assert.True(ReportCaller.reportSeikyu("R8", "C1", new Hashtable { { "s_id", "88" } }, "nm", true, names, true, ref ok))));
            // The Named report's PDF is saved in the temp folder as RW8D_88.pdf.
            Assert.True(File.Exists(named));
            // names collects C3's two file names; C2's slip adds none.
            Assert.Equal(new[] { "Inv_nm.xlsx", "Inv2_nm.xlsx" }, names.Cast<string>());
        }

        [Fact]
        public void ExcelReportStartsRepbootWithAtArgumentsEvenWhenOpenXmlIsSet()
        {
            // Set so the test shows that the Excel kind still starts hmsrepboot and does not take
            // the OpenXML route.
            Kit.setConfig("reportOpenXML", "1");
            TestDb.code("97", "RE8", "excel", "Excel");
            string log = Path.GetDirectoryName(typeof(ReportCaller).Assembly.Location) + "/hmsrepboot.log";
            File.Delete(log);
            // Cancel at the confirmation starts nothing, yet outputReport returns true.
            Assert.Equal(new[] { "HMSVCOMN_11" }, UiTestHelper.respond(DialogResult.Cancel, () => Assert.True(ReportCaller.outputReport("RE8", true, list("a"), true))));
            // Without confirmation no dialog appears and hmsrepboot is started.
            Assert.Empty(UiTestHelper.respond(DialogResult.OK, () => Assert.True(ReportCaller.outputReport("RE8", true, list("a b", "", "c"), false))));
            for (int i = 0; i < 100 && !File.Exists(log); i++) Thread.Sleep(100);
            string[] line = File.ReadAllLines(log).Single().Split('\t');
            Process.GetProcessById(int.Parse(line[0])).Kill();
            // The log line is pid, 1, the report id, then each list value prefixed with @: a b
            // stays one argument as @a b, and the empty value becomes @ alone.
            Assert.Equal(new[] { "1", "RE8", "@a b", "@", "@c" }, line.Skip(1));
        }
    }
}
