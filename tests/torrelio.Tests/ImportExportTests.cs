/*
 * Runs the table-driven import and export jobs against a live database. Each import test defines a
 * work table, a work SQL function, a commit function and the job's definition rows through
 * TestDb.code. It then writes a Shift_JIS CSV or an .xlsx file into a per-test temporary folder,
 * runs ImportUtil, and reads back what the commit copied into imp_tg. The export tests define
 * exp_src and its column rows, call ExportUtil.outputFromDb or doExport, and inspect the written
 * CSV or workbook. Message boxes are answered through UiTestHelper.respond, which also reports
 * which messages appeared.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ClosedXML.Excel;
using torrelio;
using Xunit;

namespace torrelio.Tests
{
    /// <summary>
    /// Import (ImportConfig / ImportUtil) and export (ExportUtil.outputFromDb / doExport) jobs.
    /// The work table, work function and commit function are the calling application's: these
    /// tests create small ones of their own.
    /// </summary>
    public class ImportExportTests : IDisposable
    {
        /// <summary>
        /// Session id passed to importCsv and importExcel; the work table and the commit function
        /// select their rows by it.
        /// </summary>
        const string SID = "41";
        /// <summary>
        /// Fresh folder for each test instance, removed with all its contents in Dispose.
        /// </summary>
        readonly string dir;
        /// <summary>
        /// The import CSVs are written in this encoding and the exported CSVs are read back in it;
        /// it matches the shift_jis named in both the IMP1 and the EXP1 definitions.
        /// </summary>
        static readonly Encoding SJIS = Encoding.GetEncoding("shift_jis");

        public ImportExportTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "imptest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The work function stores p_login into cre_id, which is why each expected import row
            // ends in tester.
            SessionUtil.setGlobal("login_id", "tester");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>Work table keyed by s_id and row_no, a work function that inserts the row, and
        /// a commit function that copies into imp_tg and returns 0 (1 when a row is named BAD).</summary>
        static void importSetup(string startRow)
        {
            // The work function fills only s_id, row_no, cd and cre_id. Yet name, amt, dt and calc
            // still reach imp_tg, as the expected rows show, so they get into imp_wk by a route
            // other than this function. The commit function refuses the whole session as soon as
            // one of its rows has name BAD: it returns 1 and copies nothing.
            TestDb.exec(@"drop table if exists imp_wk; drop table if exists imp_tg;
create table imp_wk (s_id bigint, row_no bigint, cd text, name text, amt numeric, dt text, calc text,
  cre_id text, upd_time timestamp, primary key (s_id, row_no));
create table imp_tg (row_no bigint, cd text, name text, amt numeric, dt text, calc text, cre_id text);
create or replace function imp_wk_fn(p_sid bigint, p_row bigint, p_cd text, p_login text) returns void as
  $$ insert into imp_wk (s_id, row_no, cd, cre_id) values (p_sid, p_row, p_cd, p_login) $$ language sql;
create or replace function imp_cm_fn(p_sid bigint, p_login text) returns integer as $$
begin
  if exists (select 1 from imp_wk where s_id = p_sid and name = 'BAD') then return 1; end if;
  insert into imp_tg select row_no, cd, name, amt, dt, calc, cre_id from imp_wk where s_id = p_sid;
  return 0;
end $$ language plpgsql;
delete from m_hanyo where han_cd like 'IMP1%';");
            TestDb.code("97", "IMP1", "import", "imp_wk", "imp_wk_fn", "imp_cm_fn", startRow, "1", "cd",
                "", "", "", "", "", "shift_jis");
            // items on purpose out of field order: ImportConfig sorts them by field number
            TestDb.code("AY", "IMP1-01", "calc", "", "5", "calc", "");
            TestDb.code("AY", "IMP1-02", "code", "", "1", "cd", "");
            TestDb.code("AY", "IMP1-03", "name", "", "2", "name", "");
            // The n on amt makes the value a number, so the quoted 1,234 in the CSV test arrives
            // as 1234.
            TestDb.code("AY", "IMP1-04", "amount", "", "3", "amt", "n");
            TestDb.code("AY", "IMP1-05", "date", "", "4", "dt", "");
        }

        /// <summary>
        /// Lists imp_tg in row_no order as row_no|cd|name|amt|dt|calc|cre_id; followed by a
        /// semicolon. A null column shows as nothing, because concatenating null adds an empty
        /// string.
        /// </summary>
        static string targetRows()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Hashtable r in TestDb.rows("select * from imp_tg order by row_no"))
            {
                // amt is a numeric column, so it goes through DbUtil.getDbString to compare as
                // text such as 1234 or 1234.5.
                sb.Append(r["row_no"] + "|" + r["cd"] + "|" + r["name"] + "|" + DbUtil.getDbString(r["amt"])
                    + "|" + r["dt"] + "|" + r["calc"] + "|" + r["cre_id"] + ";");
            }
            return sb.ToString();
        }

        string csv(string name, string text)
        {
            string f = Path.Combine(dir, name);
            // Written in the encoding the IMP1 definition names, so the Japanese text survives the
            // trip into the database.
            File.WriteAllText(f, text, SJIS);
            return f;
        }

        [Fact]
        public void ImportCsvLoadsRowsUpToEmptyKeyAndReturnsCommitResult()
        {
            importSetup("2");
            // A01 has a comma inside its quoted name and a quoted 1,234. A02 stops after two
            // fields, so amt, dt and calc stay null. A03 has a fifth field, which goes to calc
            // (field 5). The next line's empty cd ends the load, so A09 never reaches the table.
            string f = csv("a.csv", "cd,name,amt,dt\r\n"
                + "A01,\"東京, 本社\",\"1,234\",20200302\r\n"
                + "A02,短い\r\n"
                + "A03,普通,5,20201231,x\r\n"
                + ",空キー,1,1\r\n"
                + "A09,after,1,1\r\n");
            Assert.True(ImportUtil.importCsv("IMP1", SID, f));
            Assert.Equal("2|A01|東京, 本社|1234|20200302||tester;3|A02|短い||||tester;"
                + "4|A03|普通|5|20201231|x|tester;", targetRows());

            // the commit function's non-0 answer is false; the work table is cleared per session
            TestDb.exec("delete from imp_tg");
            // Same SID as the first import. The single imp_wk row left afterwards shows that the
            // three earlier rows were deleted before this load. The commit's answer of 1 leaves
            // imp_tg empty.
            string bad = csv("bad.csv", "cd,name\r\nB01,BAD\r\n");
            Assert.False(ImportUtil.importCsv("IMP1", SID, bad));
            Assert.Equal("", targetRows());
            Assert.Single(TestDb.rows("select * from imp_wk"));
        }

        [Fact]
        public void ImportCsvFileListNumbersLinesOnAcrossFilesAndCommitsOnce()
        {
            importSetup("2");
            ArrayList files = new ArrayList();
            files.Add(csv("1.csv", "h\r\nA01,一\r\nA02,二\r\n"));
            files.Add(csv("2.csv", "h\r\nA03,三\r\n"));
            Assert.True(ImportUtil.importCsv("IMP1", SID, files));
            Assert.Equal("2|A01|一||||tester;3|A02|二||||tester;5|A03|三||||tester;", targetRows());
        }

        [Fact]
        public void ImportExcelReadsFormulaResultsAndDatesAndStopsAtEmptyKey()
        {
            importSetup("2");
            string f = Path.Combine(dir, "in.xlsx");
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.Worksheets.Add("S");
                ws.Cell(1, 1).Value = "code";
                // Written as text, so the imported cd keeps its leading zeros (007).
                ws.Cell(2, 1).SetValue("007");
                ws.Cell(2, 2).Value = "名前";
                ws.Cell(2, 3).Value = 1234.5;
                ws.Cell(2, 4).Value = new DateTime(2020, 3, 2);
                // C2*2 is 1234.5 × 2 = 2469; that result, not the formula, is what lands in calc.
                ws.Cell(2, 5).FormulaA1 = "C2*2";
                ws.Cell(3, 1).Value = "B02";
                ws.Cell(3, 3).Value = 7;
                ws.Cell(3, 5).FormulaA1 = "CONCATENATE(A3,\"-x\")";
                // Row 4 is left empty, so its blank key ends the import and B05 on row 5 is never
                // read.
                ws.Cell(5, 1).Value = "B05";
                // EvaluateFormulasBeforeSaving stores the computed formula results in the file,
                // next to the formulas.
                wb.SaveAs(f, new SaveOptions { EvaluateFormulasBeforeSaving = true });
            }
            Assert.True(ImportUtil.importExcel("IMP1", SID, f));
            Assert.Equal("2|007|名前|1234.5|20200302|2469|tester;3|B02||7||B02-x|tester;", targetRows());

            ArrayList cols = new ArrayList();
            // importExcelSimple takes no session id. It fills cols with the item columns sorted by
            // field number: cd, name, amt, dt, calc rather than the order the items were defined
            // in. It returns one Hashtable per row keyed by those names, and stops at the same
            // empty key.
            ArrayList list = ImportUtil.importExcelSimple("IMP1", f, cols);
            Assert.Equal(new object[] { "cd", "name", "amt", "dt", "calc" }, cols.ToArray());
            Assert.Equal(2, list.Count);
            Assert.Equal("B02-x", ((Hashtable)list[1])["calc"]);
        }

        // ---------------------------------------------------------------- export

        /// <summary>Logic of a screen; outputFromDb only runs its selectDb, outside a transaction.</summary>
        static BaseSimpleLogic logic()
        {
            return new BaseSimpleLogic(null);
        }

        static void exportSetup(string header)
        {
            // name is char(6), so PostgreSQL pads it: ab comes back as ab plus four spaces, and
            // the CSV keeps those spaces inside the quotes. The four rows cover a negative amount,
            // null dates and a null cur.
            TestDb.exec(@"drop table if exists exp_src;
create table exp_src (cd varchar(10), name char(6), amt numeric, dt date, cur text);
insert into exp_src values ('007', 'ab', 1234.5, '2020-03-02', 'JPY'), ('002', '名', -1, null, 'X'),
  ('010', 'c', 3, '2021-01-31', 'USD'), ('X', 'x', 9, null, null);
delete from m_hanyo where han_cd like 'EXP1%';");
            // cd desc orders the output rows; the last argument is koumoku6, where N turns the
            // header row off.
            TestDb.code("AS", "EXP1", "export", "exp_src", "cd desc", "shift_jis", "", "amt >= 0", header);
            TestDb.code("AT", "EXP1-1", "コード", "", "", "cd", "");
            // cur is this item's param column; the n and dt on the next two items make amt a
            // number and dt a date in the output.
            TestDb.code("AT", "EXP1-2", "名称", "", "", "name", "", "cur");
            TestDb.code("AT", "EXP1-3", "金額", "", "", "amt", "n", "cd");
            TestDb.code("AT", "EXP1-4", "日付", "", "", "dt", "dt");
            // With exp-view 0, an Excel export ends with the done message HMSVCOMN_12 instead of
            // opening the file.
            TestDb.code("99", "exp-view", "0");
        }

        [Fact]
        public void OutputFromDbWritesCsvWithQuotesHeaderAndEncoding()
        {
            exportSetup("");
            string f = Path.Combine(dir, "out.csv");
            // The call's condition begins with and because it is appended to the definition's own
            // filter amt >= 0.
            Assert.True(ExportUtil.outputFromDb(logic(), false, "EXP1", "and cd <> 'X'", f));
            string[] lines = File.ReadAllLines(f, SJIS);
            Assert.Equal("\"コード\",\"名称\",\"金額\",\"日付\"", lines[0]);
            // 002 fails amt >= 0 and X fails the call's condition, leaving 010 and 007 in cd desc
            // order. Text and date values are quoted and the n column is not; the date is written
            // as DateTime.ToString in the current culture.
            Assert.Equal("\"010\",\"c     \",3,\"" + new DateTime(2021, 1, 31) + "\"", lines[1]);
            Assert.Equal("\"007\",\"ab    \",1234.5,\"" + new DateTime(2020, 3, 2) + "\"", lines[2]);
            Assert.Equal(3, lines.Length);

            // koumoku6 "N": no header; no rows: false and no file
            exportSetup("N");
            Assert.True(ExportUtil.outputFromDb(logic(), false, "EXP1", "and cd = '007'", f));
            Assert.Equal(new[] { "\"007\",\"ab    \",1234.5,\"" + new DateTime(2020, 3, 2) + "\"" }, File.ReadAllLines(f, SJIS));
            string none = Path.Combine(dir, "none.csv");
            Assert.False(ExportUtil.outputFromDb(logic(), false, "EXP1", "and cd = 'none'", none));
            Assert.False(File.Exists(none));

            // a double quote inside a quoted value is doubled
            TestDb.exec("update exp_src set name = 'a\"b' where cd = '007'");
            Assert.True(ExportUtil.outputFromDb(logic(), false, "EXP1", "and cd = '007'", f));
            // a"b padded to char(6) is a"b plus three spaces, and its quote is doubled inside the
            // quoted field.
            Assert.Equal("\"007\",\"a\"\"b   \",1234.5,\"" + new DateTime(2020, 3, 2) + "\"", File.ReadAllLines(f, SJIS)[0]);
        }

        [Fact]
        public void OutputFromDbWritesExcelWithDateRowHeadersTypesAndLayout()
        {
            exportSetup("");
            string f = Path.Combine(dir, "out.xlsx");
            bool ok = false;
            // respond answers every dialog with OK and returns what it saw: here only the done
            // message.
            Assert.Equal(new[] { "HMSVCOMN_12" }, UiTestHelper.respond(DialogResult.OK, () => ok = ExportUtil.outputFromDb(logic(), true, "EXP1", "and cd <> 'X'", f)));
            Assert.True(ok);
            using (XLWorkbook wb = new XLWorkbook(f))
            {
                IXLWorksheet ws = wb.Worksheet(1);
                // Row 1 holds the export date as yyyyMMdd and row 2 the header, so the data starts
                // on row 3.
                Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), ImportUtil.getExcelCellString(ws, 1, 1));
                // an "@param" item puts the first row's param column into its header (name@cur, amt#@cd)
                Assert.Equal("コード|USD|010|日付", row(ws, 2));
                // 010 comes first (cd desc). Its cur USD and its cd 010 are the values that
                // replaced the 名称 and 金額 headers, and its date cell reads back as yyyyMMdd digits.
                Assert.Equal("010|c|3|20210131", row(ws, 3));
                Assert.Equal("007|ab|1234.5|20200302", row(ws, 4));
                Assert.Equal(4, ws.LastRowUsed().RowNumber());
                // cd is stored as text with the @ format, so codes like 007 keep their zeros,
                // while amt is a number and dt a real date cell.
                Assert.Equal(XLDataType.Text, ws.Cell(3, 1).DataType);
                Assert.Equal("@", ws.Cell(3, 1).Style.NumberFormat.Format);
                Assert.Equal(XLDataType.Number, ws.Cell(3, 3).DataType);
                Assert.Equal(XLDataType.DateTime, ws.Cell(3, 4).DataType);
                // The header row is framed with thin borders; the data row below it has no bottom
                // border.
                Assert.Equal(XLBorderStyleValues.Thin, ws.Cell(2, 4).Style.Border.TopBorder);
                Assert.Equal(XLBorderStyleValues.Thin, ws.Cell(2, 1).Style.Border.LeftBorder);
                Assert.Equal(XLBorderStyleValues.None, ws.Cell(3, 1).Style.Border.BottomBorder);
                // Panes are frozen below row 2 only: the date and header rows stay in view, and no
                // columns are fixed.
                Assert.Equal(2, ws.SheetView.SplitRow);
                Assert.Equal(0, ws.SheetView.SplitColumn);
                // columns were fitted to their contents: short names narrower than the dates
                Assert.True(ws.Column(2).Width < ws.Column(1).Width);
            }

            // koumoku6 "N": data from row 1, and the "@param" values are not written over it
            exportSetup("N");
            string nohead = Path.Combine(dir, "nohead.xlsx");
            // The returned flag is not checked here, only the sheet's first row.
            UiTestHelper.respond(DialogResult.OK, () => ExportUtil.outputFromDb(logic(), true, "EXP1", "and cd <> 'X'", nohead));
            using (XLWorkbook wb = new XLWorkbook(nohead))
            {
                Assert.Equal("010|c|3|20210131", row(wb.Worksheet(1), 1));
            }

            // an empty result: "no data" message, false, no file
            string none = Path.Combine(dir, "none.xlsx");
            Assert.Equal(new[] { "HMSVCOMN_05" }, UiTestHelper.respond(DialogResult.OK, () => ok = ExportUtil.outputFromDb(logic(), true, "EXP1", "and cd = 'none'", none)));
            Assert.False(ok);
            Assert.False(File.Exists(none));

            // "exp-view" 1: the file is opened (stubs/xdg-open records it) instead of the done message
            TestDb.code("99", "exp-view", "1");
            Kit.useStubs();
            string log = Path.Combine(dir, "open.log"), view = Path.Combine(dir, "view.xlsx");
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
            try
            {
                // With exp-view 1, no message box appears (an empty list) and the function still
                // returns true.
                Assert.Empty(UiTestHelper.respond(DialogResult.OK, () => ok = ExportUtil.outputFromDb(logic(), true, "EXP1", "", view)));
                Assert.True(ok);
                // The file is opened by a separate process, so the log is polled for up to 5 s
                // (100 × 50 ms).
                for (int i = 0; i < 100 && !File.Exists(log); i++) System.Threading.Thread.Sleep(50);
                Assert.Equal(new[] { view }, File.ReadAllLines(log));
            }
            finally { Environment.SetEnvironmentVariable("XDG_OPEN_LOG", null); }
        }

        [Fact]
        public void DoExportWritesScriptResultUnderCustomHeader()
        {
            exportSetup("");
            // the section comes from <configPath>/<form Name>.sql; configPath "" is the current folder
            File.WriteAllText(Path.Combine(dir, "ExpForm.sql"), "[exp_list]\nselect * from exp_src where cd <> @skip order by cd\n");
            BaseForm form = new BaseForm();
            form.Name = "ExpForm";
            BaseSimpleLogic l = new BaseSimpleLogic(form);
            l.setSessionLocalString("skip", "X");
            string f = Path.Combine(dir, "script.xlsx"), ids = Path.Combine(dir, "ids.xlsx"), cwd = Environment.CurrentDirectory;
            bool ok = false;
            // The current folder is shared by the whole process, so it is switched to dir only for
            // the two exports and put back in finally.
            Environment.CurrentDirectory = dir;
            try
            {
                // The column ids carry suffixes (amt#, dt#d). The header text is a comma list that
                // matches them in order, as the expected header row shows.
                Assert.Equal(new[] { "HMSVCOMN_12" }, UiTestHelper.respond(DialogResult.OK, () => ok = ExportUtil.doExport(null, f, null, l, "exp_list",
                    new[] { "cd", "amt#", "name", "dt#d" }, "Code,Amount,Name,Date")));
                // the column ids alone, no header text and no grid: the same rows
                UiTestHelper.respond(DialogResult.OK, () => ExportUtil.doExport(null, ids, null, l, "exp_list", new[] { "cd", "amt#", "name", "dt#d" }, null));
            }
            finally { Environment.CurrentDirectory = cwd; form.Dispose(); }
            Assert.True(ok);
            using (XLWorkbook wb = new XLWorkbook(ids))
            {
                // The rows are ordered by cd, so 002 is on row 3, and its null dt gives an empty
                // cell.
                Assert.Equal("002|-1|名|", row(wb.Worksheet(1), 3));
            }
            using (XLWorkbook wb = new XLWorkbook(f))
            {
                IXLWorksheet ws = wb.Worksheet(1);
                Assert.Equal("Code|Amount|Name|Date", row(ws, 2));
                Assert.Equal("002|-1|名|", row(ws, 3));
                Assert.Equal("010|3|c|20210131", row(ws, 5));
                // Row 1 holds the date, row 2 the header, and rows 3 to 5 the three rows whose cd
                // is not X.
                Assert.Equal(5, ws.LastRowUsed().RowNumber());
            }
        }

        /// <summary>
        /// Joins the first four cells of a row, as getExcelCellString reads them, with | between
        /// them.
        /// </summary>
        static string row(IXLWorksheet ws, int r)
        {
            string s = "";
            for (int c = 1; c <= 4; c++)
            {
                s += (c > 1 ? "|" : "") + ImportUtil.getExcelCellString(ws, r, c);
            }
            return s;
        }
    }
}
