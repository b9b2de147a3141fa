/*
 * Opens each dialog of the library modally and drives it from scheduled callbacks. A callback
 * receives the dialog once it is shown, reads the values it displays, changes fields, saves a
 * screenshot and presses a key. The test then checks the properties the dialog handed back: F1 or
 * F2 confirm, while F12 or Escape cancel. The search child tests use a host form whose Dispatch
 * handler records the event ids passed to SearchChildUtil. Their code lists are built from
 * Hashtable rows keyed by column name and sorted by code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using static torrelio.Tests.UiTestHelper;

namespace torrelio.Tests
{
    /// <summary>
    /// The dialogs, each shown modally under Xvfb and driven by its keys.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Shorthands for finding a named control; grid expects the dialog's list to be named
        /// grdList.
        /// </summary>
        private static Control ctl(BaseForm f, string name) { return f.getControl(name); }
        private static DataGridView grid(BaseForm f) { return (DataGridView)f.getControl("grdList"); }

        /// <summary>
        /// The dialog first shows 1 as the start position. F1 sets PrintFlg and returns the typed
        /// position as a string, while F12 leaves PrintFlg false and StartPos empty.
        /// </summary>
        [Fact]
        public void PrintSettingStartsAtOneAndF1ReturnsTheTypedPositionF12Nothing()
        {
            using (PrintSettingForm f = new PrintSettingForm())
            {
                string shown = null;
                run(f, on<PrintSettingForm>(x =>
                {
                    shown = ((BaseTextBox)ctl(x, "start_pos")).Value;
                    ((BaseTextBox)ctl(x, "start_pos")).Value = "12";
                    screenshot(x, "print-setting");
                    key(ctl(x, "start_pos"), Keys.F1);
                }));
                Assert.Equal("1", shown);
                Assert.True(f.PrintFlg);
                Assert.Equal("12", f.StartPos);
            }
            using (PrintSettingForm f = new PrintSettingForm())
            {
                run(f, on<PrintSettingForm>(x =>
                {
                    ((BaseTextBox)ctl(x, "start_pos")).Value = "5";
                    key(ctl(x, "start_pos"), Keys.F12);
                }));
                Assert.False(f.PrintFlg);
                Assert.Equal("", f.StartPos);
            }
        }

        /// <summary>
        /// Double-clicking a MultilineText opens MultilineViewForm, titled with FieldTitle and
        /// holding the current value. The edited text comes back to the box even though the dialog
        /// is left with Escape.
        /// </summary>
        [Fact]
        public void MultilineTextDoubleClickEditsTheValueInTheViewForm()
        {
            using (BaseForm host = new BaseForm())
            {
                MultilineText box = new MultilineText { Name = "note", FieldTitle = "備考", Multiline = true };
                host.Controls.Add(box);
                box.Value = "line1";
                string title = null, shown = null;
                using (Steps s = schedule(10000, on<MultilineViewForm>(x =>
                {
                    title = x.Text;
                    shown = ((BaseTextBox)ctl(x, "biko1")).Value;
                    ((BaseTextBox)ctl(x, "biko1")).Value = "line1\r\nline2";
                    screenshot(x, "multiline-view");
                    key(ctl(x, "biko1"), Keys.Escape);
                })))
                {
                    // OnDoubleClick is protected, so it is raised by reflection. The scheduled
                    // callback acts on the modal dialog this call opens.
                    invoke(box, "OnDoubleClick", new object[] { EventArgs.Empty }, typeof(EventArgs));
                    s.check();
                }
                Assert.Equal("備考", title);
                Assert.Equal("line1", shown);
                Assert.Equal("line1\r\nline2", box.Value);
            }
        }

        /// <summary>
        /// The template code row for MailKind gives the title and the body. Each %key% marker in
        /// the body is replaced from ContentMap, and %other%, which has no key, stays as written.
        /// F1 hands back the edited title and the shown body through MailTitle and MailContent.
        /// </summary>
        [Fact]
        public void MailSendShowsTheTemplateOfTheKindAndF1HandsBackTitleAndBody()
        {
            TestDb.code("BR", "M6", "%name% 様 注文 %no% %other%", "ご注文の確認");
            Hashtable map = new Hashtable { { "name", "山田" }, { "no", "A-1" } };
            string target = null, title = null, body = null;
            using (MailSendForm f = new MailSendForm { MailTarget = "yamada@example.com", MailKind = "M6", ContentMap = map })
            {
                run(f, on<MailSendForm>(x =>
                {
                    target = ((BaseTextBox)ctl(x, "mail_target")).Value;
                    title = ((BaseTextBox)ctl(x, "mail_title")).Value;
                    body = ((BaseTextBox)ctl(x, "mail_content")).Value;
                    ((BaseTextBox)ctl(x, "mail_title")).Value = "件名2";
                    screenshot(x, "mail-send");
                    key(ctl(x, "mail_title"), Keys.F1);
                }));
                Assert.Equal("yamada@example.com", target);
                Assert.Equal("ご注文の確認", title);
                Assert.Equal("山田 様 注文 A-1 %other%", body);
                Assert.True(f.EntryFlg);
                Assert.Equal("件名2", f.MailTitle);
                Assert.Equal(body, f.MailContent);
            }
            using (MailSendForm f = new MailSendForm { MailTarget = "a@example.com", MailKind = "M6" })
            {
                // F12 cancels: EntryFlg stays false, and both the title and the content are empty.
                run(f, on<MailSendForm>(x => key(ctl(x, "mail_title"), Keys.F12)));
                Assert.False(f.EntryFlg);
                Assert.Equal("", f.MailTitle + f.MailContent);
            }
        }

        /// <summary>
        /// The printer list starts with the default entry, followed by the installed printers. The
        /// code row for the terminal and function id (T6:P600) preselects PDF, and F2 confirms that
        /// printer.
        /// </summary>
        [Fact]
        public void SelectPrinterListsThePrintersAndPreselectsTheSavedOne()
        {
            SessionUtil.setGlobal("login_term", "T6");
            TestDb.code("printer", "T6:P600", "PDF");
            string first = null; int count = 0; object sel = null;
            using (SelectPrinterForm f = new SelectPrinterForm { KinoId = "P600" })
            {
                run(f, on<SelectPrinterForm>(x =>
                {
                    ComboBox c = (ComboBox)ctl(x, "printerName");
                    first = (string)c.Items[0]; count = c.Items.Count; sel = c.SelectedItem;
                    screenshot(x, "select-printer");
                    key(c, Keys.F2);
                }));
                Assert.Equal("(通常使うプリンタ)", first);
                Assert.True(count > 1);
                Assert.Equal("PDF", sel);
                Assert.True(f.PrintFlg);
                Assert.Equal("PDF", f.SelectPrinterName);
            }
            // nothing saved for this function: the default entry, and F12 returns no printer
            using (SelectPrinterForm f = new SelectPrinterForm { KinoId = "P601" })
            {
                run(f, on<SelectPrinterForm>(x =>
                {
                    sel = ((ComboBox)ctl(x, "printerName")).SelectedIndex;
                    key(ctl(x, "printerName"), Keys.F12);
                }));
                // With no saved entry, index 0, the default entry, is selected.
                Assert.Equal(0, sel);
                Assert.False(f.PrintFlg);
                Assert.Equal("", f.SelectPrinterName);
            }
        }

        /// <summary>
        /// Builds one code row as the search lists read it: code, name, a sort key equal to the
        /// code, kana in koumoku3, and a limit code. With pKey it also adds parent and grandparent
        /// code, name and key columns, where the keys are pKey and "pp" + pKey.
        /// </summary>
        private static Hashtable code(string cd, string name, string kana, string limit, string pKey)
        {
            Hashtable h = new Hashtable { { "han_cd", cd }, { "han_name", name }, { "sort_key", cd }, { "koumoku3", kana }, { "limit_cd", limit } };
            if (pKey != null)
            {
                h["p_han_cd"] = "P" + cd; h["p_han_name"] = "親" + cd; h["p_key"] = pKey;
                h["pp_han_cd"] = "PP" + cd; h["pp_han_name"] = "祖" + cd; h["pp_key"] = "pp" + pKey;
            }
            return h;
        }

        /// <summary>
        /// Keys the rows by han_cd, so the list is in code order; SortedList.Add throws on a
        /// duplicate code.
        /// </summary>
        private static SortedList codes(params Hashtable[] rows)
        {
            SortedList l = new SortedList();
            foreach (Hashtable h in rows) l.Add(h["han_cd"], h);
            return l;
        }

        /// <summary>
        /// Five rows: 01 and 03 have no limit code, 02 and 04 carry L1, and 05 carries L2.
        /// </summary>
        private static SortedList fruits(string pKey)
        {
            return codes(code("01", "APPLE", "ｱｯﾌﾟﾙ", "", pKey), code("02", "APRICOT", "ｱﾌﾟﾘｺｯﾄ", "L1", pKey),
                code("03", "HASSAKU", "ﾊｯｻｸ", "", pKey), code("04", "KIWI", "ｷｳｲ", "L1", pKey),
                code("05", "BUNTAN", "ﾌﾞﾝﾀﾝ", "L2", pKey));
        }

        /// <summary>
        /// Reads han_name from every grid row in display order, which shows what the current filter
        /// leaves.
        /// </summary>
        private static List<string> names(SearchChildForm f)
        {
            List<string> l = new List<string>();
            foreach (DataGridViewRow r in grid(f).Rows) l.Add((string)r.Cells["han_name"].Value);
            return l;
        }

        /// <summary>A form with a code field "fld" and its logic; Dispatch records the events raised.</summary>
        private static BaseForm host(List<string> events, out BaseSimpleLogic logic)
        {
            BaseForm f = new BaseForm { Name = "frmHost" };
            f.Controls.Add(new BaseTextBox { Name = "fld" });
            // The event id is the second dispatch parameter; the first is the form name, as the
            // field test shows.
            f.Dispatch += (o, e) => events.Add(e.paramAry[1]);
            logic = new BaseSimpleLogic(f);
            return f;
        }

        /// <summary>
        /// The keyword " ap " is trimmed and matched without regard to case, listing APPLE and
        /// APRICOT; clearing it lists all five. The group from rdo_5 keeps HASSAKU and BUNTAN, and
        /// "bu" within that group leaves BUNTAN.
        /// </summary>
        [Fact]
        public void SearchChildViewFiltersByKeywordAndKanaGroupAndWritesTheChosenCode()
        {
            List<string> events = new List<string>();
            BaseSimpleLogic logic;
            using (BaseForm f = host(events, out logic))
            {
                List<string> byKeyword = null, all = null, byGroup = null, byLower = null, groupLower = null;
                bool r;
                using (Steps s = schedule(10000, on<SearchChildForm>(x =>
                {
                    byKeyword = names(x);
                    ((BaseTextBox)ctl(x, "keyword")).Value = "";
                    all = names(x);
                    ((RadioButton)ctl(x, "rdo_5")).Checked = true;
                    byGroup = names(x);
                    ((BaseTextBox)ctl(x, "keyword")).Value = "bu";   // typed in lower case
                    groupLower = names(x);
                    ((BaseTextBox)ctl(x, "keyword")).Value = "";
                    screenshot(x, "search-child");
                    // The group is still on, so Enter takes its first row, HASSAKU: 03 is written
                    // and ev1 is dispatched.
                    key(grid(x), Keys.Enter);
                })))
                {
                    r = SearchChildUtil.view(logic, f, f.getControl("fld"), fruits(null), "fld", "ev1", " ap ", "", true, true);
                    s.check();
                }
                Assert.Equal(new[] { "APPLE", "APRICOT" }, byKeyword);
                Assert.Equal(5, all.Count);
                Assert.Equal(new[] { "HASSAKU", "BUNTAN" }, byGroup);
                Assert.Equal(new[] { "BUNTAN" }, groupLower);
                Assert.True(r);
                Assert.Equal("03", logic.getFieldString("fld"));
                Assert.Equal(new[] { "ev1" }, events);

                // the same code again with changeOnly: false and no event; Esc writes nothing
                using (Steps s = schedule(10000, on<SearchChildForm>(x =>
                {
                    ((BaseTextBox)ctl(x, "keyword")).Value = "ki";
                    // Lower-case "ki" finds only KIWI.
                    byLower = names(x);
                    ((BaseTextBox)ctl(x, "keyword")).Value = "";
                    // Row 2 of the unfiltered list is 03, the value the field already holds, so
                    // view returns false and adds no event.
                    grid(x).CurrentCell = grid(x).Rows[2].Cells["han_name"];
                    key(grid(x), Keys.Enter);
                })))
                {
                    r = SearchChildUtil.view(logic, f, f.getControl("fld"), fruits(null), "fld", "ev1", "", "", true);
                    s.check();
                }
                Assert.False(r);
                Assert.Equal(new[] { "KIWI" }, byLower);
                // Escape closes the list without writing: the field keeps 03, and events still
                // holds only ev1.
                using (Steps s = schedule(10000, on<SearchChildForm>(x => key(grid(x), Keys.Escape))))
                {
                    r = SearchChildUtil.view(logic, f, f.getControl("fld"), fruits(null), "fld", "ev1", "", "", false);
                    s.check();
                }
                Assert.False(r);
                Assert.Equal("03", logic.getFieldString("fld"));
                Assert.Equal(new[] { "ev1" }, events);
            }
        }

        /// <summary>
        /// viewList fills row 1 of the host grid. The code goes to cd, the chosen row's parent key
        /// to p_cd and its grandparent key to pp_cd, and sub is emptied. Row 1 becomes the event
        /// row, ev2 is dispatched, and row 0 is left alone.
        /// </summary>
        [Fact]
        public void SearchChildViewListFiltersByLimitCodeAndWritesCodeAndParentKeysIntoTheRow()
        {
            List<string> events = new List<string>();
            BaseSimpleLogic logic;
            using (BaseForm f = host(events, out logic))
            {
                BaseGrid g = new BaseGrid { Name = "grd" };
                foreach (string c in new[] { "cd", "p_cd", "pp_cd", "sub" }) g.Columns.Add(c, c);
                f.Controls.Add(g);
                g.Rows.Add(2);
                g.Rows[1].Cells["sub"].Value = "old";
                // The list opened by btn_limit_cd; its codes L1 and L2 match the limit_cd column
                // of the fruit rows.
                SortedList limits = codes(code("L1", "限定1", "", "", null), code("L2", "限定2", "", "", null));
                List<string> noLimit = null, limited = null;
                bool r;
                // Steps in order. The outer dialog first lists only the rows without a limit code
                // and opens the limit list. The nested list, whose limit button is hidden, takes
                // L1. The outer dialog, now showing L1 rows, then gets a click on row 1, KIWI. A
                // step returns false when the dialog found is not the one it expects.
                using (Steps s = schedule(10000,
                    on<SearchChildForm>(x =>
                    {
                        noLimit = names(x);
                        ((Button)ctl(x, "btn_limit_cd")).PerformClick();   // opens the limit code list
                    }),
                    () =>
                    {
                        SearchChildForm inner = find<SearchChildForm>();
                        if (inner.getControl("btn_limit_cd").Visible) return false;
                        grid(inner).CurrentCell = grid(inner).Rows[0].Cells["han_name"];
                        key(grid(inner), Keys.Enter);
                        return true;
                    },
                    () =>
                    {
                        SearchChildForm x = find<SearchChildForm>();
                        if (!x.getControl("btn_limit_cd").Visible) return false;
                        limited = names(x);
                        grid(x).CurrentCell = grid(x).Rows[1].Cells[6];   // a click: mouse down moves the cell, then CellClick
                        // OnCellClick is protected, so reflection raises it for the cell just made
                        // current.
                        invoke(grid(x), "OnCellClick", new object[] { new DataGridViewCellEventArgs(6, 1) }, typeof(DataGridViewCellEventArgs));
                        return true;
                    }))
                {
                    r = SearchChildUtil.viewList(logic, f, "grd", 1, "p_cd", fruits("k"), "cd", "sub", "ev2", "", "pp_cd", "", "", true, limits);
                    s.check();
                }
                Assert.Equal(new[] { "APPLE", "HASSAKU" }, noLimit);
                Assert.Equal(new[] { "APRICOT", "KIWI" }, limited);
                Assert.True(r);
                DataGridViewRow row = g.Rows[1];
                Assert.Equal("04|k|ppk|", row.Cells["cd"].Value + "|" + row.Cells["p_cd"].Value + "|" + row.Cells["pp_cd"].Value + "|" + row.Cells["sub"].Value);
                Assert.Equal(1, g.getEventRowNo());
                Assert.Equal(new[] { "ev2" }, events);
                // Only the event row was written.
                Assert.Null(g.Rows[0].Cells["cd"].Value);
            }
        }
    }
}
