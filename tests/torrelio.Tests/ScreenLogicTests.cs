/*
 * Drives the item list, entry and maintenance screens through button presses, typed values and
 * scripted dialog answers, then checks both the grid and the test_item table after each step.
 * xUnit builds a new instance for every fact, so Kit.setup runs before each one and Dispose runs
 * Kit.teardown after it. The assertions rely on the seed rows that setup leaves, such as A01 Apple
 * with qty 5 and the lines stem and seed, A02 Apricot with qty 7, and B01. Kit.msgs collects the
 * dialog texts a press raises, given one answer for each dialog the test expects. Child screens
 * are handled by callbacks that UiTestHelper.schedule registers before the press. The last two
 * facts use small logic subclasses over a bare form built in code, to test mode banners and F12
 * handling without a designed screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using torrelio;
using Xunit;

namespace torrelio.Tests
{
    /// <summary>
    /// The list, entry and maintenance screens through their forms, as the keys and buttons drive
    /// them, over the tables and scripts of ScreenTestKit.
    /// </summary>
    public class ScreenLogicTests : IDisposable
    {
        /// <summary>
        /// Short names for the answers passed to Kit.msgs: two OKs cover a confirmation followed by
        /// a completion message, and one answer covers a single question or error.
        /// </summary>
        const DialogResult OK = DialogResult.OK, CANCEL = DialogResult.Cancel;

        public ScreenLogicTests()
        {
            // Runs before every fact, so rows inserted or deleted by one fact do not carry into
            // the next.
            Kit.setup();
        }

        public void Dispose()
        {
            // Runs after every fact, including one whose assertion failed.
            Kit.teardown();
        }

        [Fact]
        public void ListSearchesClearsOpensTheEntryAndColoursTheCurrentRow()
        {
            ItemList f = new ItemList();
            // Set before Show so the row colour check further down compares against a known
            // colour.
            f.Logic.current = Color.Yellow;
            f.Show();
            Kit.pump();
            try
            {
                // The list screen has no F1 action, so its button stays hidden.
                Assert.False(f.getControl("btnF01").Visible);
                // F5: the grid's script with the condition field, count shown
                Kit.type(f.item_name, "Ap");
                // "Ap" matches only A01 and A02, so the grid holds those two and the count field
                // reads 2.
                Kit.press(f, "btnF05");
                Assert.Equal("A01,A02", Kit.cells(f.Grid, "item_cd"));
                Assert.Equal("2", f.Count.Value);
                UiTestHelper.screenshot(f, "item-list");
                // "Zz" matches nothing: the single no-data message is answered with OK, and the
                // count drops to 0 instead of keeping the earlier 2.
                List<string> msgs = Kit.msgs(() => { Kit.type(f.item_name, "Zz"); Kit.press(f, "btnF05"); }, OK);
                Assert.Equal(new[] { "該当するデータがありません。" }, msgs);
                Assert.Equal("0", f.Count.Value);
                // F6: cleared, defaults set; "_search" dispatch searches with them
                Kit.press(f, "btnF06");
                // After F6 the name condition holds its default "A", which gives the same two rows
                // as "Ap".
                Assert.Equal("A", f.item_name.Value);
                // Dispatching "_search" by name must run the same search as F5.
                f.checkFormEvent("_search");
                Assert.Equal("A01,A02", Kit.cells(f.Grid, "item_cd"));
                // current row colour, the left row gets its colour back
                f.Logic.focus(0);
                // Focus moves from row 0 to row 1, so row 1 must take the current colour and row 0
                // must get its own colour back; pump lets pending events run before the styles are
                // read.
                f.Logic.focus(1);
                Kit.pump();
                Assert.Equal(Color.Yellow, f.Grid.Rows[1].DefaultCellStyle.BackColor);
                Assert.NotEqual(Color.Yellow, f.Grid.Rows[0].DefaultCellStyle.BackColor);
                // F10 with "a,b" keys: joined by "/" and split again into the entry's initValues
                f.Logic.keyId = "item_cd,item_name";
                Hashtable init = null;
                string shown = "";
                // The callback runs when an ItemEntry appears: it records what the entry received
                // and closes it, and s.check after the press confirms that the step ran within the
                // 8000 ms given.
                using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, UiTestHelper.on<ItemEntry>(e =>
                {
                    Kit.pump();
                    init = e.initValues;
                    shown = e.Mode + ":" + e.qty.Value;
                    e.Close();
                })))
                {
                    Kit.press(f, "btnF10");
                    s.check();
                }
                // Focus was left on row 1, which is A02, so both keys come from that row. The qty
                // of 7 in the shown text proves the entry loaded the stored A02 record in update
                // mode.
                Assert.Equal("A02", init["item_cd"]);
                Assert.Equal("Apricot", init["item_name"]);
                Assert.Equal("修正:7", shown);
                // F9: opens the entry without keys, in new mode
                using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, UiTestHelper.on<ItemEntry>(e =>
                {
                    Kit.pump();
                    init = e.initValues;
                    shown = e.Mode;
                    e.Close();
                })))
                {
                    Kit.press(f, "btnF09");
                    s.check();
                }
                // F9 passes no keys at all, so initValues stays null rather than empty.
                Assert.Null(init);
                Assert.Equal("新規", shown);
                // a pre-search hook that reports an error stops F5, "_search" and the reload after entry
                PrepList p = new PrepList();
                p.Show();
                // This first F5 runs while ok is still true and fills the grid before A03 exists;
                // the list has no name condition here, which is why B01 appears.
                Kit.press(p, "btnF05");
                // A03 would show in any search that ran from here on, so its absence below proves
                // that the false hook stopped F5, "_search" and the reload after the entry.
                TestDb.exec("insert into test_item (item_cd, item_name, qty) values ('A03','Avocado',1)");
                p.P.ok = false;
                Kit.press(p, "btnF05");
                p.checkFormEvent("_search");
                Assert.Equal("A01,A02,B01", Kit.cells(p.Grid, "item_cd"));
                using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, UiTestHelper.on<ItemEntry>(e => { Kit.pump(); e.Close(); })))
                {
                    Kit.press(p, "btnF09");
                    s.check();
                }
                Assert.Equal("A01,A02,B01", Kit.cells(p.Grid, "item_cd"));
            }
            finally
            {
                // Closes the list even when an assertion above fails.
                f.Close();
            }
        }

        class PrepList : ItemList
        {
            public PrepLogic P;
            /// <summary>
            /// Sets both the base field and the typed Logic field to one instance, so the form and
            /// the test see the same hook.
            /// </summary>
            public PrepList() { logic = Logic = P = new PrepLogic(this); }
        }
        class PrepLogic : ItemListLogic
        {
            public bool ok = true;
            public PrepLogic(BaseSearchForm f) : base(f) { }
            /// <summary>
            /// Returning false reports an error and stops the search.
            /// </summary>
            protected override bool prepareSearchCustom() { return ok; }
            protected override bool isReloadAfterEntry() { return true; }
        }

        /// <summary>
        /// Shows the entry and pumps its events so that its load has finished before a test types
        /// into it.
        /// </summary>
        static ItemEntry entry()
        {
            ItemEntry e = new ItemEntry();
            e.Show();
            Kit.pump();
            return e;
        }

        [Fact]
        public void EntryLoadsSavesChecksKeysAndTimesCopiesDeletesAndAsksBeforeLosingChanges()
        {
            ItemEntry e = entry();
            Assert.Equal("新規", e.Mode);
            // F1 in new mode: a duplicate key stops at HMSVCOMN_18
            Kit.type(e.item_cd, "A01");
            Kit.type(e.item_name, "X");
            Assert.Equal(new[] { "既に登録されています。" }, Kit.msgs(() => Kit.press(e, "btnF01"), OK));
            Assert.Equal("Apple", Kit.rows("select item_name from test_item where item_cd = 'A01'"));
            // a new key: confirm, insert, done, then the next new entry
            Kit.type(e.item_cd, "C01");
            Kit.type(e.qty, "9");
            // Two dialogs, the confirmation and the completion message. Afterwards the form is
            // back in new mode with the key cleared, ready for the next entry.
            Assert.Equal(2, Kit.msgs(() => Kit.press(e, "btnF01"), OK, OK).Count);
            Assert.Equal("9|C01|X", Kit.rows("select item_cd, item_name, qty from test_item where item_cd = 'C01'"));
            Assert.Equal("新規:", e.Mode + ":" + e.item_cd.Value);
            // F10, then the key loads the record into update mode (fields and lines)
            Kit.press(e, "btnF10");
            Assert.Equal("修正", e.Mode);
            Assert.False(e.getControl("btnF01").Enabled);
            // Typing an existing key is enough to load it: the fields, the grid lines and the F1
            // and SF10 buttons all follow.
            Kit.type(e.item_cd, "A01");
            Assert.Equal(EntryInf.MODE.UPD, e.entryMode);
            Assert.Equal("Apple|5|stem,seed", e.item_name.Value + "|" + e.qty.Value + "|" + Kit.cells(e.Grid, "part"));
            Assert.True(e.getControl("btnF01").Enabled && e.getControl("btnSF10").Enabled);
            UiTestHelper.screenshot(e, "item-entry");
            Kit.type(e.item_name, "Apple2");
            Kit.msgs(() => Kit.press(e, "btnF01"), OK, OK);
            Assert.Equal("Apple2", Kit.rows("select item_name from test_item where item_cd = 'A01'"));
            // changed by someone else since loading: HMSVCOMN_19, nothing saved, reloaded
            TestDb.exec("update test_item set item_name = 'Other', upd_time = clock_timestamp() + interval '1 s' where item_cd = 'A01'");
            Kit.type(e.item_name, "Mine");
            Assert.Equal(new[] { "他のユーザーによって変更されています。データを読み直しますか？" }, Kit.msgs(() => Kit.press(e, "btnF01"), OK));
            Assert.Equal("Other", Kit.rows("select item_name from test_item where item_cd = 'A01'"));
            Assert.Equal("Other", e.item_name.Value);
            // copy: a new entry from the shown one, only the key cleared
            Kit.press(e, "btnCopy");
            Assert.Equal("新規::Other", e.Mode + ":" + e.item_cd.Value + ":" + e.item_name.Value);
            Kit.type(e.item_cd, "D01");
            Kit.msgs(() => Kit.press(e, "btnF01"), OK, OK);
            Assert.Equal("Other", Kit.rows("select item_name from test_item where item_cd = 'D01'"));
            // SF10: HMSVCOMN_13, deleted, back to reference mode; cancel deletes nothing
            Kit.press(e, "btnF10");
            Kit.type(e.item_cd, "C01");
            // Cancelling the delete question must leave the row in place.
            Kit.msgs(() => Kit.press(e, "btnSF10"), CANCEL);
            Assert.Equal("C01", Kit.rows("select item_cd from test_item where item_cd = 'C01'"));
            Assert.Equal(new[] { "削除します。よろしいですか？" }, Kit.msgs(() => Kit.press(e, "btnSF10"), OK));
            Assert.Equal("", Kit.rows("select item_cd from test_item where item_cd = 'C01'"));
            // After the delete the screen drops to reference mode rather than staying in update
            // mode.
            Assert.Equal(EntryInf.MODE.REF, e.entryMode);
            // closing with a change asks first (HMSVCOMN_03): cancel keeps the screen, OK closes
            Kit.type(e.item_cd, "A02");
            Kit.type(e.item_name, "Changed");
            Assert.Equal(new[] { "変更内容が失われます。よろしいですか？" }, Kit.msgs(() => e.Close(), CANCEL));
            Assert.True(e.Visible);
            Kit.msgs(() => e.Close(), OK);
            Assert.False(e.Visible);
            // Closing with OK discards the edit: the stored name stays Apricot.
            Assert.Equal("Apricot", Kit.rows("select item_name from test_item where item_cd = 'A02'"));
        }

        [Fact]
        public void EntryRowsImportReadOnlyPermissionAndF12Saving()
        {
            ItemEntry e = entry();
            Kit.press(e, "btnF10");
            Kit.type(e.item_cd, "A01");
            // SF5 inserts a row at the current row, SF6 deletes it after HMSVCOMN_13
            e.Logic.setListFieldFocus("grdList", 1, "part");
            Kit.press(e, "btnSF05");
            Assert.Equal("stem,,seed", Kit.cells(e.Grid, "part"));
            // Focus goes back to row 1, the new empty row, so SF6 removes that row and not seed.
            e.Logic.setListFieldFocus("grdList", 1, "part");
            Assert.Equal(new[] { "削除します。よろしいですか？" }, Kit.msgs(() => Kit.press(e, "btnSF06"), OK));
            Assert.Equal("stem,seed", Kit.cells(e.Grid, "part"));
            // Clears the change flag so that this Close raises no question.
            e.Logic.setChangeFlg(false);
            e.Close();

            // F8: the lines of the chosen .xlsx (from row 2) replace the stored ones
            string xlsx = Path.Combine(Kit.Dir, "lines.xlsx");
            using (XLWorkbook wb = new XLWorkbook())
            {
                IXLWorksheet ws = wb.Worksheets.Add("s");
                ws.Cell(1, 1).Value = "part";
                ws.Cell(2, 1).Value = "leaf";
                ws.Cell(3, 1).Value = "core";
                ws.Cell(4, 1).Value = "peel";
                wb.SaveAs(xlsx);
            }
            // Answers the file dialog opened by F8 with the workbook path.
            Action import = () =>
            {
                using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, Kit.fileDialog(xlsx)))
                {
                    Kit.press(e, "btnF08");
                    s.check();
                }
            };
            e = entry();
            Kit.press(e, "btnF10");
            Kit.type(e.item_cd, "A01");
            import();
            Assert.Equal("leaf,core,peel", Kit.cells(e.Grid, "part"));
            // The record's qty reads 3 after the import, matching the three imported lines rather
            // than the earlier 5.
            Assert.Equal("3", Kit.rows("select qty from test_item where item_cd = 'A01'"));
            // lines the program reloads are no change: SF10 asks only HMSVCOMN_13, F12 closes at once
            Assert.Equal(new[] { "削除します。よろしいですか？" }, Kit.msgs(() => Kit.press(e, "btnSF10"), OK));
            Assert.Equal("", Kit.rows("select 1 from test_item where item_cd = 'A01'"));
            Kit.type(e.item_cd, "A02");
            import();
            // F12 closes with no dialog at all, because the reloaded lines do not count as a
            // change.
            Assert.Empty(Kit.msgs(() => Kit.press(e, "btnF12")));
            Assert.False(e.Visible);

            // "<form>.R" permission: no saving in new or update mode
            AuthUtil.setKinoList(new ArrayList { new Hashtable { { "kino_id", "ItemEntry.R" } } });
            e = entry();
            Assert.False(e.getControl("btnF01").Enabled);
            Kit.press(e, "btnF10");
            Kit.type(e.item_cd, "A02");
            Assert.False(e.getControl("btnF01").Enabled || e.getControl("btnSF10").Enabled);
            e.Close();
            // Restores an empty list so later screens are not read-only.
            AuthUtil.setKinoList(new ArrayList());

            // "f12-nv" + "f12-save": F1 hidden, F12 saves; "f12-nv" alone: F12 hidden
            TestDb.code("99", "f12-nv", "1");
            TestDb.code("99", "f12-save", "1");
            e = entry();
            Assert.False(e.getControl("btnF01").Visible);
            Assert.Equal("F12:登録実行", e.getControl("btnF12").Text);
            Kit.type(e.item_cd, "E01");
            // An F12 save raises the same two dialogs as F1 and leaves the screen open, unlike the
            // earlier F12 that closed it.
            Kit.msgs(() => Kit.press(e, "btnF12"), OK, OK);
            Assert.Equal("E01", Kit.rows("select item_cd from test_item where item_cd = 'E01'"));
            Assert.True(e.Visible);
            e.Close();
            // With f12-nv still on and f12-save off, F12 is hidden and F1 is shown again.
            TestDb.code("99", "f12-save", "0");
            e = entry();
            Assert.False(e.getControl("btnF12").Visible);
            Assert.True(e.getControl("btnF01").Visible);
            e.Close();
        }

        /// <summary>
        /// A null key leaves the screen in new mode; any other key goes through F10 and typing,
        /// which loads the record in update mode.
        /// </summary>
        static ItemMainte mainte(ItemMainteLogic.Opt opt, string key)
        {
            ItemMainte m = new ItemMainte(opt);
            m.Show();
            Kit.pump();
            if (key != null)
            {
                Kit.press(m, "btnF10");
                Kit.type(m.item_cd, key);
            }
            return m;
        }

        [Fact]
        public void MainteSavesAndDeletesWithAndWithoutStoredProcAndClosesAsSet()
        {
            // without stored procedures: base delete (section delete), back to reference mode
            ItemMainte m = mainte(ItemMainteLogic.Opt.None, "A01");
            Assert.Equal("修正:Apple", m.Mode + ":" + m.item_name.Value);
            Assert.Equal(new[] { "削除します。よろしいですか？" }, Kit.msgs(() => Kit.press(m, "btnSF10"), OK));
            Assert.Equal("", Kit.rows("select 1 from test_item where item_cd = 'A01'"));
            Assert.Equal(EntryInf.MODE.REF, m.entryMode);
            // F9 returns to new mode, where A02 hits the duplicate-key message.
            Kit.press(m, "btnF09");
            Kit.type(m.item_cd, "A02");
            Assert.Equal(new[] { "既に登録されています。" }, Kit.msgs(() => Kit.press(m, "btnF01"), OK));
            Kit.type(m.item_cd, "F01");
            Assert.Equal(new[] { "登録します。よろしいですか？" }, Kit.msgs(() => Kit.press(m, "btnF01"), OK));
            Assert.Equal("F01", Kit.rows("select item_cd from test_item where item_cd = 'F01'"));
            Assert.Equal("新規", m.Mode);
            // Confirms that the plain path wrote nothing to the log table.
            Assert.Equal("", Kit.rows("select * from test_log"));
            m.Close();
            // with stored procedures: loadOriginal on reading, updateOriginal/deleteOriginal in the
            // save, doDelete, then new mode after the delete
            m = mainte(ItemMainteLogic.Opt.StoredProc | ItemMainteLogic.Opt.NewAfterDelete, "A02");
            Kit.type(m.item_name, "Apricot2");
            Kit.msgs(() => Kit.press(m, "btnF01"), OK);
            Assert.Equal("Apricot2", Kit.rows("select item_name from test_item where item_cd = 'A02'"));
            Kit.msgs(() => Kit.press(m, "btnSF10"), OK);
            Assert.Equal("", Kit.rows("select 1 from test_item where item_cd = 'A02'"));
            Assert.Equal("新規", m.Mode);
            // Traced from the logged order: the key entry loads A02, the save logs "upd A02" and
            // "delorig", the screen loads A02 again after saving, and SF10 ends in doDelete.
            Assert.Equal("load A02,upd A02,delorig,load A02,doDelete", string.Join(",", rowList("select what from test_log")));
            m.Close();
            // isCloseAfterDeleted, isCloseAfterRegisted close the screen
            m = mainte(ItemMainteLogic.Opt.StoredProc | ItemMainteLogic.Opt.CloseAfterDelete, "B01");
            Kit.msgs(() => Kit.press(m, "btnSF10"), OK);
            Assert.False(m.Visible);
            // CloseAfterRegist: a save from new mode closes the screen once G01 is stored.
            m = mainte(ItemMainteLogic.Opt.CloseAfterRegist, null);
            Kit.type(m.item_cd, "G01");
            Kit.msgs(() => Kit.press(m, "btnF01"), OK);
            Assert.Equal("G01", Kit.rows("select item_cd from test_item where item_cd = 'G01'"));
            Assert.False(m.Visible);
        }

        /// <summary>
        /// Flattens every value of every row through DbUtil.getDbString. Use it for single-column
        /// queries only, since a Hashtable does not keep column order.
        /// </summary>
        static List<string> rowList(string sql)
        {
            List<string> l = new List<string>();
            foreach (Hashtable r in TestDb.rows(sql)) foreach (object v in r.Values) l.Add(DbUtil.getDbString(v));
            return l;
        }

        /// <summary>
        /// Bare subclasses so the base logic classes can be built over a form made in code.
        /// </summary>
        class Mainte : MainteLogic { public Mainte(BaseEntryForm f) : base(f) { } }
        class ListMainte : ListMainteLogic { public ListMainte(BaseEntryForm f) : base(f) { } }
        class Entry : EntryLogic { public Entry(BaseEntryForm f) : base(f) { } }
        /// <summary>
        /// Each begin hook appends its letter and the result of its own mode check, so the string
        /// shows both the call order and that the mode was already set when the hook ran.
        /// </summary>
        class SearchMainte : SearchMainteLogic
        {
            public string hooks = "";
            public SearchMainte(BaseSearchForm f) : base(f) { }
            protected override void beginModeNew() { hooks += "n" + isNewMode(); }
            protected override void beginModeUpd() { hooks += "u" + isUpdMode(); }
            protected override void beginModeDel() { hooks += "d" + isDelMode(); }
            protected override void beginModeCopy() { hooks += "c" + isCopyMode(); }
        }
        class SearchStd : SearchStdLogic
        {
            /// <summary>
            /// Counts how often the init and save hooks run.
            /// </summary>
            public int saved = 0, inited = 0;
            public SearchStd(BaseSearchForm f) : base(f) { }
            protected override void initCustom() { inited++; }
            protected override void registCustom() { saved++; }
        }
        class Std : StdLogic
        {
            public int inited = 0;
            public Std(BaseForm f) : base(f) { }
            protected override void initCustom() { inited++; }
        }

        /// <summary>
        /// Builds a form with buttons for names starting with "btn" and text boxes for the rest,
        /// placed 110 px apart from x = 110.
        /// </summary>
        static T form<T>(params string[] names) where T : BaseForm, new()
        {
            T f = new T();
            int x = 0;
            foreach (string n in names)
            {
                Control c = n.StartsWith("btn") ? (Control)new BaseButton() : new BaseTextBox();
                c.Name = n;
                // btnF01 gets an "F1:" caption in the same style as the F12 caption checked later.
                c.Text = n == "btnF01" ? "F1:保存" : n;
                c.Location = new Point(x += 110, 10);
                f.Controls.Add(c);
            }
            return f;
        }

        static string banner(BaseForm f)
        {
            // Packs the banner text, the banner colour name, and "red" when the whole form turns
            // red, as it does only in delete mode.
            BaseTextBox b = (BaseTextBox)f.getControl("mode_disp");
            return b.Value + "/" + b.BackColor.Name + "/" + (f.BackColor == Color.Red ? "red" : "-");
        }

        [Fact]
        public void ModeBannersShowTheModeInItsColours()
        {
            // A form holding only mode_disp is enough for the mode calls.
            BaseEntryForm f = form<BaseEntryForm>("mode_disp");
            Mainte m = new Mainte(f);
            m.modeNew();
            Assert.Equal("新規/Blue/-", banner(f));
            m.modeRef(EntryInf.REFMODE.UPDATE);
            Assert.Equal("修正/Green/-", banner(f));
            m.modeRef(EntryInf.REFMODE.DELETE);
            // Delete mode is the one case that also turns the form background red.
            Assert.Equal("削除/Red/red", banner(f));
            m.modeRef(EntryInf.REFMODE.VIEW);
            Assert.Equal("参照/Purple/-", banner(f));

            f = form<BaseEntryForm>("mode_disp");
            // ListMainteLogic maps the NEW, SEEK and DEL reference modes to the same banners as
            // the others.
            ListMainte l = new ListMainte(f);
            l.modeRef(EntryInf.REFMODE.NEW);
            Assert.Equal("新規/Blue/-", banner(f));
            l.modeRef(EntryInf.REFMODE.SEEK);
            Assert.Equal("参照/Purple/-", banner(f));
            l.modeRef(EntryInf.REFMODE.DEL);
            Assert.Equal("削除/Red/red", banner(f));
            l.modeNew();
            Assert.Equal("新規/Blue/-", banner(f));

            f = form<BaseEntryForm>("mode_disp");
            Entry e = new Entry(f);
            e.modeRef(EntryInf.REFMODE.DEL);
            Assert.Equal("削除/Red/red", banner(f));
            e.modeNew();
            Assert.Equal("新規/Blue/-", banner(f));
            // EntryLogic takes UPD where MainteLogic takes UPDATE, with the same green banner.
            e.modeRef(EntryInf.REFMODE.UPD);
            Assert.Equal("修正/Green/-", banner(f));

            BaseSearchForm sf = form<BaseSearchForm>("mode_disp");
            SearchMainte s = new SearchMainte(sf);
            s.modeListNew();
            Assert.Equal("新規/Blue/-", banner(sf));
            s.modeListUpd();
            Assert.Equal("修正/Green/-", banner(sf));
            s.modeListDel();
            Assert.Equal("削除/Red/red", banner(sf));
            s.modeListCopy();
            // Copy shows the reference-mode text but in yellow, so the colour alone marks it
            // apart.
            Assert.Equal("参照/Yellow/-", banner(sf));
            // Each begin hook ran once, in call order, and saw its own mode already set.
            Assert.Equal("nTrueuTruedTruecTrue", s.hooks);
        }

        [Fact]
        public void StdScreensSwitchF12ToSavingOrHideIt()
        {
            // Both codes on: after init F1 must be hidden and F12 must take over the save caption.
            TestDb.code("99", "f12-nv", "1");
            TestDb.code("99", "f12-save", "1");
            BaseSearchForm sf = form<BaseSearchForm>("btnF01", "btnF12");
            sf.Show();
            SearchStd s = new SearchStd(sf);
            s.init();
            Assert.False(sf.getControl("btnF01").Visible);
            Assert.Equal("F12:保存", sf.getControl("btnF12").Text);
            s.procF12();
            s.processRegist();
            // init ran initCustom once; procF12 and processRegist each ran registCustom once,
            // giving 2, and the form stays open.
            Assert.Equal("1/2/True", s.inited + "/" + s.saved + "/" + sf.Visible);

            // With f12-save off, F12 is hidden, and procF12 closes the form without saving.
            TestDb.code("99", "f12-save", "0");
            sf = form<BaseSearchForm>("btnF01", "btnF12");
            sf.Show();
            s = new SearchStd(sf);
            s.init();
            Assert.False(sf.getControl("btnF12").Visible);
            s.procF12();
            Assert.Equal("0/False", s.saved + "/" + sf.Visible);

            BaseForm f = form<BaseForm>("btnF12");
            f.Show();
            Std std = new Std(f);
            std.init();
            // A plain StdLogic also runs initCustom once in init and hides F12, since f12-nv is
            // still on.
            Assert.Equal("1/False", std.inited + "/" + f.getControl("btnF12").Visible);
            f.Close();
        }
    }
}
