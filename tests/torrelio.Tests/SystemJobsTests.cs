/*
 * Exercises shared utility calls against the real PostgreSQL test database. Each fact clears or
 * replaces the rows it relies on through TestDb, sets session globals such as login_id or
 * login_term, calls the utility and compares what is stored or returned. TranLogic stands in for a
 * logic left with an open transaction, so the system log can be checked from inside and outside
 * that transaction. The answer helper drives modal message boxes from a WinForms timer, because
 * the call under test does not return until its box is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using torrelio;
using Xunit;

namespace torrelio.Tests
{
    /// <summary>
    /// Authority, system/operation logs, local storage, rounding, fuzzy search SQL, title
    /// overrides, system switches, printer ids and messages, against the real PostgreSQL.
    /// </summary>
    public class SystemJobsTests
    {
        /// <summary>A logic holding an open transaction, as beginTran leaves it.</summary>
        class TranLogic : BaseLogic
        {
            /// <summary>
            /// Opens a dedicated connection and begins a transaction on it, filling the two fields
            /// the base class uses for transactional work.
            /// </summary>
            public TranLogic()
            {
                tranConnection = DbUtil.openConnection();
                transaction = tranConnection.BeginTransaction();
            }
            /// <summary>
            /// Commits first, then disposes the connection; only after the commit does the K2 row
            /// become visible to TestDb's own connections.
            /// </summary>
            public void commit()
            {
                transaction.Commit();
                tranConnection.Dispose();
            }
        }

        /// <summary>
        /// Reads column "n" from the first row, so the query must alias its single value as n, e.g.
        /// "select count(*) as n from ...". An empty result throws on the ArrayList index.
        /// </summary>
        static int count(string sql)
        {
            return Convert.ToInt32(((Hashtable)TestDb.rows(sql)[0])["n"]);
        }

        [Fact]
        public void AuthUtilGrantsOnlyListedFunctionsIgnoringCase()
        {
            // One id is padded with spaces and in lower case; the asserts show ids are matched
            // after trimming and regardless of case, and that "a1" is not taken as a prefix of
            // "A10".
            AuthUtil.setKinoList(TestDb.rows("select 'A10' as kino_id union all select ' b02 '"));
            Assert.True(AuthUtil.checkAuth("a10"));
            Assert.True(AuthUtil.checkAuth("B02"));
            Assert.False(AuthUtil.checkAuth("a1"));
            Assert.False(AuthUtil.checkAuth("c03"));
        }

        [Fact]
        public void SystemLogWritesOneRowAloneOrInTheLogicsTransaction()
        {
            // The login id carries a quote, so the expected row proves quoted text is stored
            // intact; the same value lands in both cre_id and upd_id.
            SessionUtil.setGlobal("login_id", "u'1");
            TestDb.exec("delete from t_syslog");
            // With a null logic the row is written on its own connection and is visible to TestDb
            // at once.
            Assert.True(SystemUtil.systemLog(null, "K1", "it's", "2", "3", "4", "5", "note"));
            Hashtable r = (Hashtable)TestDb.rows("select * from t_syslog")[0];
            Assert.Equal("K1|it's|2|3|4|5|note|u'1|u'1|0",
                string.Join("|", new object[] { r["log_kind"], r["koumoku1"], r["koumoku2"], r["koumoku3"],
                    r["koumoku4"], r["koumoku5"], r["biko1"], r["cre_id"], r["upd_id"], r["del_flg"] }));
            Assert.IsType<DateTime>(r["cre_time"]);

            TranLogic logic = new TranLogic();
            // Passing the logic makes the insert join its open transaction.
            Assert.True(SystemUtil.systemLog(logic, "K2", "", "", "", "", "", ""));
            // seen inside the transaction, not outside until it commits
            Assert.Equal(2, logic.selectDb("select * from t_syslog").Count);
            // A separate connection still counts only the K1 row until commit.
            Assert.Equal(1, count("select count(*) as n from t_syslog"));
            logic.commit();
            Assert.Equal(1, count("select count(*) as n from t_syslog where log_kind = 'K2'"));
        }

        [Fact]
        public void OperationLogWritesOneRow()
        {
            SessionUtil.setGlobal("login_id", "op1");
            TestDb.exec("delete from t_ope_log");
            // The expected string shows tan_cd and cre_id both taken from login_id; the quoted
            // detail checks that quotes survive.
            Assert.True(SystemUtil.operationLog(new BaseLogic(), "menu", "open", "form 'A'"));
            ArrayList rows = TestDb.rows("select * from t_ope_log");
            Assert.Single(rows);
            Hashtable r = (Hashtable)rows[0];
            Assert.Equal("menu|open|op1|form 'A'|op1",
                string.Join("|", new object[] { r["log_kind"], r["log_kind_d"], r["tan_cd"], r["log_detail"], r["cre_id"] }));
        }

        [Fact]
        public void LocalStorageReplacesTheTerminalsRowAndReadsItBack()
        {
            // login_term keys the rows, so saves made as T9 must leave the T8 row alone.
            SessionUtil.setGlobal("login_term", "T9");
            TestDb.exec("delete from t_local_storage");
            TestDb.exec("insert into t_local_storage (term_id, store_key, koumoku1) values ('T8', 'k', 'other')");
            SystemUtil.saveLocalStorage(null, "k", "v1", "a", "", "", "", "", "", "");
            // Values are given in slot order, so "h8" lands in koumoku8; this second save under
            // the same key replaces the whole row, which is why koumoku2, "a" before, reads back
            // empty.
            SystemUtil.saveLocalStorage(null, "k", "v'2", "", "", "", "", "", "", "h8");
            Assert.Equal(1, count("select count(*) as n from t_local_storage where term_id = 'T9'"));
            Assert.Equal(1, count("select count(*) as n from t_local_storage where term_id = 'T8' and koumoku1 = 'other'"));
            Assert.Equal("v'2", SystemUtil.loadLocalStorageValue(null, "k", "koumoku1"));
            Hashtable rec = SystemUtil.loadLocalStorage(null, "k");
            Assert.Equal("h8", rec["koumoku8"]);
            Assert.Equal("", rec["koumoku2"]);
            // For an unknown key the record is null, while the single-value read gives an empty
            // string.
            Assert.Null(SystemUtil.loadLocalStorage(null, "none"));
            Assert.Equal("", SystemUtil.loadLocalStorageValue(null, "none", "koumoku1"));

            // Only the folder part of the path is kept, stored in koumoku1.
            SystemUtil.saveLocalStorageInitDir(null, "dir", "/home/user/out/list.xlsx");
            Assert.Equal("/home/user/out", SystemUtil.loadLocalStorageValue(null, "dir", "koumoku1"));
        }

        [Fact]
        public void CalcRoundValueFloorsCeilsOrRoundsHalfAwayFromZero()
        {
            // "0" floors toward negative infinity: 1.239 → 1.23 and -1.231 → -1.24.
            Assert.Equal(1.23m, SystemUtil.calcRoundValue(1.239m, 2, "0"));
            Assert.Equal(-1.24m, SystemUtil.calcRoundValue(-1.231m, 2, "0"));
            // "1" ceils; with -1 digits it works on tens, so 121 → 130.
            Assert.Equal(1.24m, SystemUtil.calcRoundValue(1.231m, 2, "1"));
            Assert.Equal(130m, SystemUtil.calcRoundValue(121m, -1, "1"));
            // "2" and an empty mode round half away from zero (2.5 → 3, -2.5 → -3); as a decimal,
            // 1.005 is exact and goes to 1.01.
            Assert.Equal(3m, SystemUtil.calcRoundValue(2.5m, 0, "2"));
            Assert.Equal(-3m, SystemUtil.calcRoundValue(-2.5m, 0, ""));
            Assert.Equal(1.01m, SystemUtil.calcRoundValue(1.005m, 2, "2"));
        }

        [Fact]
        public void MultiCondSqlMatchesEveryWordIgnoringWidthAndCase()
        {
            // Leading, trailing and repeated spaces, including the ideographic space U+3000, leave
            // two words, each giving its own " and (" clause.
            string sql = SystemUtil.getMultiCondSql(" abc　WIDGET  ", "fnc_translate_case(han_name)");
            Assert.Equal(2, sql.Split(new[] { " and (" }, StringSplitOptions.None).Length - 1);
            // A quote in a word is doubled inside the SQL literal.
            Assert.Contains("''", SystemUtil.getMultiCondSql("o'n", "x"));

            TestDb.exec("delete from m_hanyo where mst_kbn = 'T1'");
            // Row 1 holds full-width letters yet must still match the half-width, upper-case
            // search below.
            TestDb.code("T1", "1", "ＡＢＣ Ｗｉｄｇｅｔ");
            TestDb.code("T1", "2", "abc gadget");
            TestDb.code("T1", "3", "O'Neil abc widget");
            TestDb.code("T1", "4", "widget");
            // Appends the generated conditions to a query over group T1 and joins the matching
            // codes in han_cd order.
            Func<string, string> find = w =>
            {
                List<string> cds = new List<string>();
                foreach (Hashtable r in TestDb.rows("select han_cd from m_hanyo where mst_kbn = 'T1'"
                    + SystemUtil.getMultiCondSql(w, "fnc_translate_case(han_name)") + " order by han_cd"))
                {
                    cds.Add((string)r["han_cd"]);
                }
                return string.Join(",", cds);
            };
            // Rows 2 and 4 each lack one of the two words, so every word has to match.
            Assert.Equal("1,3", find(" abc　WIDGET  "));
            // The quoted word matches only row 3's "O'Neil", regardless of case.
            Assert.Equal("3", find("o'N"));
            // A search of whitespace alone adds no condition and returns every row.
            Assert.Equal("1,2,3,4", find("　"));
        }

        [Fact]
        public void WebReportInfoFillsTheQueryFromTheListedSlotsAndTakesAnEmptyList()
        {
            ArrayList list = new ArrayList { "x", "y" };
            // The "1:0" entry maps %1% to list[1] and %2% to list[0], giving a=y&b=x.
            TestDb.code("97", "SJ97", "web", "Web", "rep.pdf?a=%1%&b=%2%", "", "1:0");
            Assert.Equal("rep.pdf?a=y&b=x", SystemUtil.getWebReportInfo("SJ97", list, "1"));
            // code replaces the row; with no placeholders and an empty slot list the URL comes
            // back unchanged.
            TestDb.code("97", "SJ97", "web", "Web", "rep.pdf", "", "");
            Assert.Equal("rep.pdf", SystemUtil.getWebReportInfo("SJ97", list, "1"));
        }

        [Fact]
        public void TitlesTakeOverridesFromGroups92And98()
        {
            TestDb.exec("delete from m_hanyo where mst_kbn in ('92', '98')");
            // mnuA has a koumoku1 value and mnuB only a name; the asserts show koumoku1 wins when
            // present and han_name is used otherwise.
            TestDb.code("92", "mnuA", "NameA", "ItemA");
            TestDb.code("92", "mnuB", "NameB");
            TestDb.code("98", "fld1", "Header1");
            ToolStripMenuItem menu = new ToolStripMenuItem("orig");
            SystemUtil.setMenuTitle(menu, "mnuB");
            Assert.Equal("NameB", menu.Text);
            SystemUtil.setMenuTitle(menu, "mnuA");
            Assert.Equal("ItemA", menu.Text);
            // An unknown id leaves the current text untouched, as it does for headers, labels and
            // form titles below.
            SystemUtil.setMenuTitle(menu, "none");
            Assert.Equal("ItemA", menu.Text);

            using (BaseGrid grid = new BaseGrid())
            {
                grid.Columns.Add("c1", "orig1");
                grid.Columns.Add("c2", "orig2");
                // Grid headers and form labels take their overrides from group 98, keyed by field
                // id.
                SystemUtil.setListFieldTitle(grid, "c1", "fld1");
                SystemUtil.setListFieldTitle(grid, "c2", "none");
                Assert.Equal("Header1|orig2", grid.Columns["c1"].HeaderText + "|" + grid.Columns["c2"].HeaderText);
            }

            TestDb.code("92", "frmT", "Custom title");
            using (BaseForm form = new BaseForm { Name = "frmT", Text = "orig" })
            {
                Label lbl = new Label { Name = "lbl1", Text = "origL" };
                form.Controls.Add(lbl);
                BaseSimpleLogic logic = new BaseSimpleLogic(form);
                // The label is found by name on the form the logic was built with.
                SystemUtil.setFieldTitle(logic, "lbl1", "none");
                Assert.Equal("origL", lbl.Text);
                SystemUtil.setFieldTitle(logic, "lbl1", "fld1");
                Assert.Equal("Header1", lbl.Text);
                // The form title is looked up in group 92 by the form's Name.
                SystemUtil.setFormTitle(form);
                Assert.Equal("Custom title", form.Text);
                form.Name = "frmNone";
                form.Text = "orig";
                SystemUtil.setFormTitle(form);
                Assert.Equal("orig", form.Text);
            }
        }

        [Fact]
        public void SystemModeIsOnOnlyForAValueOtherThanEmptyOrZero()
        {
            TestDb.exec("delete from m_hanyo where mst_kbn = '99'");
            // Group 99 is keyed by mode name and holds the value in han_name; a missing row, an
            // empty value and "0" all count as off.
            TestDb.code("99", "modeE", "");
            TestDb.code("99", "mode0", "0");
            TestDb.code("99", "mode1", "1");
            Assert.False(SystemUtil.isSystemModeOn("none"));
            Assert.False(SystemUtil.isSystemModeOn("modeE"));
            Assert.False(SystemUtil.isSystemModeOn("mode0"));
            Assert.True(SystemUtil.isSystemModeOn("mode1"));
        }

        [Fact]
        public void PrinterIdIsReadUnderTerminalAndPid()
        {
            TestDb.exec("delete from m_hanyo where mst_kbn = 'printer'");
            // The key joins terminal and printer id with a colon, and the stored value comes back
            // trimmed; a change in either part gives "".
            TestDb.code("printer", "T9:P100", " PDF ");
            SessionUtil.setGlobal("login_term", "T9");
            Assert.Equal("PDF", PrinterUtil.getPrinterId("P100"));
            Assert.Equal("", PrinterUtil.getPrinterId("P200"));
            SessionUtil.setGlobal("login_term", "T8");
            Assert.Equal("", PrinterUtil.getPrinterId("P100"));
        }

        /// <summary>Shows a box and presses a button from a timer: "caption|text|buttons|result".</summary>
        static string answer(DialogResult press, Func<DialogResult> show)
        {
            // Stays "none" if no window opened before show returned.
            string seen = "none";
            // A WinForms timer ticks on the UI thread, so it fires inside the modal loop that show
            // runs.
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Copied first so the loop is not walking Application.OpenForms while an answered
                // form closes.
                List<Form> forms = new List<Form>();
                foreach (Form f in Application.OpenForms) forms.Add(f);
                foreach (Form f in forms)
                {
                    // Stopping at the first form found means only one tick acts; while no form is
                    // open the timer keeps ticking.
                    t.Stop();
                    // The message text is read from the box's private msgbox_text field; a box
                    // type without it yields "?".
                    FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    List<string> buttons = new List<string>();
                    foreach (Control c in f.Controls) if (c is Button) buttons.Add(c.Text);
                    seen = f.Text + "|" + (fi == null ? "?" : fi.GetValue(f)) + "|" + string.Join("/", buttons);
                    // Setting DialogResult closes the modal box and makes show return this value.
                    f.DialogResult = press;
                }
            };
            t.Start();
            DialogResult result = show();
            t.Dispose();
            // Yields e.g. "HMSVCOMN_01|message text|OK/Cancel|Cancel", which the test splits on
            // '|'.
            return seen + "|" + result;
        }

        [Fact]
        public void MessagesShowTheirButtonsAndArgumentsAndReturnThePressedButton()
        {
            string[] okCancel = { "HMSVCOMN_01", "HMSVCOMN_03", "HMSVCOMN_11", "HMSVCOMN_13", "HMSVCOMN_19" };
            string[] okOnly = { "HMSVCOMN_02", "HMSVCOMN_05", "HMSVCOMN_12", "HMSVCOMN_14", "HMSVCOMN_18" };
            foreach (string id in okCancel)
            {
                // The caption must equal the message id, and the text must differ from it, so the
                // id was resolved to a message.
                string[] s = answer(DialogResult.Cancel, () => MessageUtil.showMessage(id)).Split('|');
                Assert.Equal(new[] { id, "OK/Cancel", "Cancel" }, new[] { s[0], s[2], s[3] });
                Assert.NotEqual(id, s[1]);
                Assert.Equal("OK", answer(DialogResult.OK, () => MessageUtil.showMessage(id)).Split('|')[3]);
            }
            foreach (string id in okOnly)
            {
                string[] s = answer(DialogResult.OK, () => MessageUtil.showMessage(id)).Split('|');
                Assert.Equal(new[] { id, "OK", "OK" }, new[] { s[0], s[2], s[3] });
                Assert.NotEqual(id, s[1]);
            }
            // The single argument must open the message text and leave no {0} placeholder behind.
            string[] a = answer(DialogResult.OK, () => MessageUtil.showMessage("HMSVCOMN_25", new[] { "得意先" })).Split('|');
            Assert.StartsWith("得意先", a[1]);
            Assert.DoesNotContain("{0}", a[1]);
            Assert.Equal("OK|OK", a[2] + "|" + a[3]);
        }
    }
}
