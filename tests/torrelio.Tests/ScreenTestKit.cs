/*
 * Builds a shared test environment for screen tests and gives them helpers to drive the UI. setup
 * points the configPath appSetting at a temp folder, starts a message-box watchdog, sets session
 * globals, recreates the test tables and writes the .sql script files that the screens read by
 * form name. teardown closes open forms, stops the watchdog, clears configPath and asserts that no
 * message box went unanswered, so each test must call setup before it runs and teardown after. The
 * other helpers pump the message loop, click buttons, raise protected event handlers, and fill
 * file dialogs through reflection on FileDialog's non-public members. ItemList, ItemEntry and
 * ItemMainte are screen subclasses wired to those scripts: each sets Name to match a script file
 * and overrides base hooks such as the key field, auto search and import-line parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using torrelio;

namespace torrelio.Tests
{
    /// <summary>
    /// Screens as an application writes them (list, entry, maintenance) over the test_item / test_line
    /// tables, their script files under a temporary configPath, and the UI steps the tests use; the
    /// settings and the stubs/ folder that every test file shares.
    /// </summary>
    public static class Kit
    {
        /// <summary>
        /// Scripts are written here and configPath points here, so each form's &lt;Name&gt;.sql is
        /// read from this folder; the folder is shared by all tests and is not deleted.
        /// </summary>
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "screen_scripts");

        /// <summary>The project's stubs/ folder, found upward from the library's folder.</summary>
        public static readonly string Stubs = findStubs();

        /// <summary>
        /// Walks from the library assembly's folder up through each parent and returns the first
        /// stubs folder that holds httpserver.py. Because Stubs is a static readonly field set from
        /// this method, reaching the root without a match surfaces as a TypeInitializationException
        /// on the first use of Kit.
        /// </summary>
        private static string findStubs()
        {
            for (DirectoryInfo d = new DirectoryInfo(Path.GetDirectoryName(typeof(BaseForm).Assembly.Location)); d != null; d = d.Parent)
            {
                if (File.Exists(Path.Combine(d.FullName, "stubs", "httpserver.py"))) return Path.Combine(d.FullName, "stubs");
            }
            throw new DirectoryNotFoundException("stubs");
        }

        /// <summary>Puts stubs/ first on PATH, so the library starts the stand-ins (xdg-open, lp's printer).</summary>
        public static void useStubs()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // The StartsWith guard keeps repeated calls from stacking duplicate entries; the ':'
            // separator is the Unix PATH separator.
            if (!path.StartsWith(Stubs)) Environment.SetEnvironmentVariable("PATH", Stubs + ":" + path);
        }

        /// <summary>Closes the open forms (dropping an entry's changes), stops the watchdog, puts configPath
        /// back as the config file has it; no message box may have been left unanswered.</summary>
        public static void teardown()
        {
            foreach (Form f in UiTestHelper.openForms())
            {
                // An entry's change flag is cleared before Close, the same step the tests take
                // themselves before closing an entry.
                if (f is ItemEntry) ((ItemEntry)f).Logic.setChangeFlg(false);
                f.Close();
            }
            watchdog.Stop();
            watchdog.Dispose();
            // Setting the field to null matters because watch returns early while a timer exists;
            // without it the next setup would not create a new one.
            watchdog = null;
            // seen holds Form keys from earlier boxes, so it is emptied to keep them out of the
            // next test's timing.
            seen.Clear();
            setConfig("configPath", "");
            // The assertion comes after all cleanup, so a failing test still leaves the forms
            // closed and the timer stopped.
            Xunit.Assert.Empty(Unanswered);
        }

        /// <summary>Sets an appSetting in the configuration Mono's ConfigurationManager holds.</summary>
        public static void setConfig(string key, string value)
        {
            // The result is discarded; the call is made only so the app settings are loaded before
            // the non-public fields are read.
            ConfigurationManager.AppSettings.Get(key);
            // configSystem and cfg are private runtime fields reached by reflection; on a runtime
            // without them GetField returns null and the chain throws.
            object cs = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Configuration cfg = (Configuration)cs.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cs);
            // Removing the key first leaves a single entry that holds the new value.
            cfg.AppSettings.Settings.Remove(key);
            cfg.AppSettings.Settings.Add(key, value);
        }

        /// <summary>Points configPath at Dir; makes the tables and scripts.</summary>
        public static void setup()
        {
            Directory.CreateDirectory(Dir);
            // configPath is set before the scripts are written and before any test builds a form.
            setConfig("configPath", Dir);
            // watch also empties Unanswered, so teardown checks only boxes from the current test.
            watch();
            SessionUtil.setGlobal("login_id", "tester");
            SessionUtil.setGlobal("login_auth_kino_list", "");
            // Recreating the tables gives each test the same data: A01 qty 5, A02 qty 7, B01 qty
            // 3, plus lines stem and seed for A01. The m_hanyo delete removes the '99' rows
            // f12-nv, f12-save and grd-sizesv that a previous test may have stored.
            TestDb.exec(@"drop table if exists test_item; drop table if exists test_line; drop table if exists test_log;
create table test_item (item_cd text primary key, item_name text, qty int, upd_time timestamp default clock_timestamp());
create table test_line (item_cd text, line_no int, part text);
create table test_log (what text);
insert into test_item (item_cd, item_name, qty) values ('A01','Apple',5), ('A02','Apricot',7), ('B01','Banana',3);
insert into test_line values ('A01',1,'stem'), ('A01',2,'seed');
delete from m_hanyo where mst_kbn = '99' and han_cd in ('f12-nv','f12-save','grd-sizesv');");
            // A null item_name means no filter; otherwise the name is matched as a prefix, so "Ap"
            // yields A01 Apple and A02 Apricot.
            script("ItemList", @"[grdList]
select item_cd, item_name, qty from test_item where (@item_name::text is null or item_name like @item_name || '%') order by item_cd");
            // One text serves both ItemEntry and ItemMainte, with a section per operation. qty is
            // selected as text, the two exclusive-time sections read upd_time, which update resets
            // with clock_timestamp(), and the *Original sections only write to test_log, so a test
            // can see which ones ran.
            string entry = @"[select]
select item_cd, item_name, qty::text as qty from test_item where item_cd = @item_cd
[grdList]
select line_no, part from test_line where item_cd = @item_cd order by line_no
[existKey]
select 1 from test_item where item_cd = @item_cd
[insert]
insert into test_item (item_cd, item_name, qty) values (@item_cd, @item_name, @qty)
[update]
update test_item set item_name = @item_name, qty = @qty, upd_time = clock_timestamp() where item_cd = @item_cd
[delete]
delete from test_item where item_cd = @item_cd
[doDelete]
delete from test_item where item_cd = @item_cd; insert into test_log values ('doDelete')
[loadExclusiveTime]
select upd_time::text as w_exclusive_time from test_item where item_cd = @item_cd
[getExclusiveNowTime]
select upd_time::text as w_exclusive_time from test_item where item_cd = @item_cd
[deleteRecord]
delete from test_line where item_cd = @item_cd
[insertRecord]
insert into test_line values (@item_cd, @line_no::int, @part)
[updateRecord]
update test_item set qty = (select count(*) from test_line where item_cd = @item_cd) where item_cd = @item_cd
[loadOriginal]
insert into test_log values ('load ' || @item_cd)
[updateOriginal]
insert into test_log values ('upd ' || @item_cd)
[deleteOriginal]
insert into test_log values ('delorig')
";
            script("ItemEntry", entry);
            script("ItemMainte", entry);
        }

        /// <summary>Texts of message boxes nobody answered within 3 s (closed by the watchdog).</summary>
        public static List<string> Unanswered = new List<string>();
        /// <summary>
        /// This is the WinForms Timer, so ticks run on the UI thread and only while the message
        /// loop is pumped.
        /// </summary>
        private static Timer watchdog;
        /// <summary>
        /// Records when each message box was first noticed.
        /// </summary>
        private static Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();

        /// <summary>Closes a message box left unanswered (an error from parseError) so no test hangs.</summary>
        public static void watch()
        {
            Unanswered.Clear();
            // Only one timer is ever started; a repeat call just clears the list.
            if (watchdog != null) return;
            watchdog = new Timer();
            watchdog.Interval = 200;
            watchdog.Tick += (o, e) =>
            {
                foreach (Form f in UiTestHelper.openForms())
                {
                    // Message boxes are recognised by a type name containing "MessageBox" and must
                    // be visible.
                    if (f.GetType().Name.IndexOf("MessageBox", StringComparison.Ordinal) < 0 || !f.Visible) continue;
                    // The first sighting stores the time. A box still open more than 3 s later has
                    // its text recorded and is closed by setting DialogResult, which ends a modal
                    // form.
                    if (!seen.ContainsKey(f)) seen[f] = DateTime.Now;
                    else if (DateTime.Now - seen[f] > TimeSpan.FromSeconds(3))
                    {
                        Unanswered.Add(UiTestHelper.messageText(f));
                        f.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            watchdog.Start();
        }

        public static void script(string formName, string text)
        {
            // Overwrites any earlier script for the form.
            File.WriteAllText(Path.Combine(Dir, formName + ".sql"), text);
        }

        /// <summary>
        /// Hashtable order is not column order, so each row's values are sorted as strings before
        /// joining. For example, (1, 'K1', 4) becomes "1|4|K1", and rows are joined with ';'.
        /// </summary>
        public static string rows(string sql)
        {
            List<string> l = new List<string>();
            foreach (Hashtable r in TestDb.rows(sql))
            {
                List<string> v = new List<string>();
                foreach (object o in r.Values) v.Add(DbUtil.getDbString(o));
                v.Sort();
                l.Add(string.Join("|", v));
            }
            return string.Join(";", l);
        }

        public static void pump()
        {
            // Several DoEvents passes let chained posted work run, such as a click that opens a
            // form which then loads its rows.
            for (int i = 0; i < 5; i++) Application.DoEvents();
        }

        public static void press(Form f, string btn)
        {
            ((Button)((BaseForm)f).getControl(btn)).PerformClick();
            // Pumping after the click lets the handlers' follow-up events finish before the test
            // continues.
            pump();
        }

        /// <summary>Types a value into a field and leaves it (the field's check event runs).</summary>
        public static void type(BaseTextBox tb, string value)
        {
            // The protected OnEnter and OnValidated are called directly instead of moving focus,
            // so this works even when the form is not active.
            UiTestHelper.invoke(tb, "OnEnter", new object[] { EventArgs.Empty }, typeof(EventArgs));
            tb.Value = value;
            UiTestHelper.invoke(tb, "OnValidated", new object[] { EventArgs.Empty }, typeof(EventArgs));
            pump();
        }

        /// <summary>Runs act while answering the message boxes it opens in turn; returns their texts.</summary>
        public static List<string> msgs(Action act, params DialogResult[] answers)
        {
            List<string> texts = new List<string>();
            List<Func<bool>> steps = new List<Func<bool>>();
            // One answering step per expected box, taken in order; each answer appends that box's
            // text to texts.
            foreach (DialogResult a in answers) steps.Add(UiTestHelper.answer(a, texts));
            using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, steps.ToArray()))
            {
                act();
                // After act returns, waits up to 40 × 20 ms = 800 ms for boxes that open later,
                // then check confirms that the steps ran.
                for (int i = 0; i < 40 && texts.Count < answers.Length; i++) { System.Threading.Thread.Sleep(20); pump(); }
                s.check();
            }
            return texts;
        }

        /// <summary>A step answering a Mono open/save file dialog with path.</summary>
        public static Func<bool> fileDialog(string path)
        {
            return () =>
            {
                // Returns false while no visible DialogForm is open, and true once it has filled
                // in and confirmed one.
                foreach (Form f in UiTestHelper.openForms())
                {
                    if (f.GetType().Name != "DialogForm" || !f.Visible) continue;
                    // The FileDialog comes from the form's private owner field. Setting the
                    // file-name combo's text and calling its open/save handler submits the path as
                    // if it were typed and clicked.
                    object dlg = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    BindingFlags fl = BindingFlags.NonPublic | BindingFlags.Instance;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", fl).GetValue(dlg)).Text = path;
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", fl).Invoke(dlg, new object[] { null, EventArgs.Empty });
                    return true;
                }
                return false;
            };
        }

        /// <summary>A list in select mode that searches with the name and picks a single row itself.</summary>
        public static ItemList picker(string name)
        {
            ItemList l = new ItemList();
            // autoSearch makes autoInitSearch return true, so the list searches when it opens,
            // with item_name seeded from initValues.
            l.Logic.autoSearch = true;
            l.AutoSelectMode = true;
            l.initValues = new Hashtable { { "item_name", name } };
            return l;
        }

        public static BaseTextBox field(Control parent, string name, int x, int y)
        {
            BaseTextBox tb = new BaseTextBox();
            tb.Name = name;
            tb.Location = new Point(x, y);
            tb.Size = new Size(120, 23);
            parent.Controls.Add(tb);
            return tb;
        }

        public static void columns(DataGridView g, params string[] names)
        {
            // Existing columns are cleared, and headers equal names, so lookups by column name
            // work in cells and in the tests.
            g.Columns.Clear();
            foreach (string n in names)
            {
                DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
                c.Name = n;
                c.HeaderText = n;
                g.Columns.Add(c);
            }
        }

        public static string cells(DataGridView g, string col)
        {
            List<string> l = new List<string>();
            // The new-row placeholder is skipped, and null cells become "" through
            // Convert.ToString.
            foreach (DataGridViewRow r in g.Rows) if (!r.IsNewRow) l.Add(Convert.ToString(r.Cells[col].Value));
            return string.Join(",", l);
        }
    }

    /// <summary>List of items with a name condition; F9/F10 open ItemEntry.</summary>
    public class ItemList : ViewListForm
    {
        public BaseTextBox item_name;
        public ItemList()
        {
            // Name picks the script file, so this list reads ItemList.sql.
            Name = "ItemList";
            StartPosition = FormStartPosition.Manual;
            item_name = Kit.field(splitContainer1.Panel1, "item_name", 10, 10);
            Kit.columns(grdList, "item_cd", "item_name", "qty");
            // The base logic field and the typed Logic field point to the same object.
            logic = Logic = new ItemListLogic(this);
        }
        public BaseGrid Grid { get { return grdList; } }
        public BaseLabel Count { get { return lbl_listCount; } }
        public ItemListLogic Logic;
    }

    public class ItemListLogic : ViewListLogic
    {
        /// <summary>
        /// May hold several comma-separated fields; with "item_cd,qty" the tests receive "A02/7"
        /// for Apricot.
        /// </summary>
        public string keyId = "item_cd";
        public bool autoSearch = false;
        public Color current = Color.Empty;
        public BaseEntryForm opened;
        public Action<BaseEntryForm> onOpen;
        public ItemListLogic(BaseSearchForm f) : base(f) { }
        protected override BaseForm getViewForm()
        {
            // Each view opening builds a new ItemEntry and keeps it in opened for the test to
            // inspect.
            opened = new ItemEntry();
            return opened;
        }
        protected override string getKeyFieldId() { return keyId; }
        protected override bool autoInitSearch() { return autoSearch; }
        /// <summary>
        /// A reset sets the name condition back to "A".
        /// </summary>
        protected override void setDefaultCustom() { setFieldString("item_name", "A"); }
        protected override Color getListCurrentColor() { return current; }
        public void focus(int row) { setListFieldFocus("grdList", row, "item_cd"); }
    }

    /// <summary>Entry of one item (key item_cd) with its lines in grdList.</summary>
    public class ItemEntry : RegistStdForm
    {
        public BaseTextBox item_cd, item_name, qty, cond_part;
        public ItemEntry()
        {
            Name = "ItemEntry";
            StartPosition = FormStartPosition.Manual;
            // item_cd is the key that the select, existKey and exclusive-time sections filter on.
            KeyFields = "item_cd";
            item_cd = Kit.field(splitContainer1.Panel1, "item_cd", 10, 44);
            item_name = Kit.field(splitContainer1.Panel1, "item_name", 140, 44);
            qty = Kit.field(splitContainer1.Panel1, "qty", 270, 44);
            cond_part = Kit.field(splitContainer1.Panel1, "cond_part", 400, 44);
            Kit.columns(grdList, "line_no", "part");
            btnF08.Visible = true;
            btnCopy.Visible = true;
            logic = Logic = new ItemEntryLogic(this);
        }
        public BaseGrid Grid { get { return grdList; } }
        public string Mode { get { return mode_disp.Value; } }
        public ItemEntryLogic Logic;
    }

    public class ItemEntryLogic : RegistStdLogic
    {
        public ItemEntryLogic(BaseEntryForm f) : base(f) { }
        protected override void initCustom() { }
        protected override void settingForm(bool isUpdated) { }
        protected override bool checkPrepareSaveCustom() { return true; }
        protected override bool isNeedCheckUniqueKey() { return true; }
        protected override bool isNeedExclusive() { return true; }
        protected override bool parseImportLine(IXLWorksheet oSheet, int seqNo, int rowNo)
        {
            string part = getCellString(oSheet, rowNo, 1);
            if (part == "") return false;
            setSessionLocalString("line_no", (seqNo + 1).ToString());
            setSessionLocalString("part", part);
            return true;
        }
        // what a screen's lookup buttons would call
        public void lookupKey(BaseSearchForm f) { searchLoadKey(f, "item_cd"); }
        public bool importLines() { return loadListItemsFromImportExcel("ITEMX", "grdList", "part"); }
        /// <summary>
        /// The condition list maps index 0 to the cond_part field with a like match against the
        /// grid's part column.
        /// </summary>
        public void findLine() { SortedList m = new SortedList(); m.Add(0, new string[] { "part", "like" }); searchEntryList("grdList", m, "part"); }
        public string session(string key) { return getSessionString(key); }
        /// <summary>
        /// Every grid item search gets a picker seeded with "Ban", so its single match B01 is
        /// written to the cell.
        /// </summary>
        protected override ISearchForm getSearchForm(string p) { return Kit.picker("Ban"); }
    }

    /// <summary>Maintenance screen of an item; switches as the test sets them.</summary>
    public class ItemMainte : RegistMainteForm
    {
        public BaseTextBox item_cd, item_name, qty;
        public ItemMainte(ItemMainteLogic.Opt opt)
        {
            Name = "ItemMainte";
            KeyFields = "item_cd";
            item_cd = Kit.field(this, "item_cd", 60, 40);
            item_name = Kit.field(this, "item_name", 190, 40);
            qty = Kit.field(this, "qty", 320, 40);
            Grid = new BaseGrid();
            // The name grdLines forms the stored column-width key "ItemMainte.grdLines".
            Grid.Name = "grdLines";
            Grid.Location = new Point(10, 80);
            Kit.columns(Grid, "part");
            Controls.Add(Grid);
            logic = new ItemMainteLogic(this, opt);
        }
        public string Mode { get { return ((BaseTextBox)getControl("mode_disp")).Value; } }
        public BaseGrid Grid;
    }

    public class ItemMainteLogic : RegistMainteLogic
    {
        /// <summary>
        /// Each value is its own bit, so options combine with |, and each override tests just its
        /// own bit.
        /// </summary>
        [Flags] public enum Opt { None = 0, StoredProc = 1, NewAfterDelete = 2, CloseAfterDelete = 4, CloseAfterRegist = 8 }
        private readonly Opt opt;
        public ItemMainteLogic(BaseEntryForm f, Opt opt) : base(f) { this.opt = opt; }
        protected override bool useStoredProc() { return (opt & Opt.StoredProc) != 0; }
        protected override bool isModeNewAfterDeleted() { return (opt & Opt.NewAfterDelete) != 0; }
        protected override bool isCloseAfterDeleted() { return (opt & Opt.CloseAfterDelete) != 0; }
        protected override bool isCloseAfterRegisted() { return (opt & Opt.CloseAfterRegist) != 0; }
        protected override bool needRegistedMessage() { return false; }
    }
}
