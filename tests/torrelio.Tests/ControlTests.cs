/*
 * Drives the base form, its simple logic and the grid with real key presses and events inside a
 * shown form, and checks the order of the events they raise. Each test builds its controls in code
 * and hands step callbacks to run, which execute while the form is up. The callbacks append event
 * strings to a list, and the list is compared afterwards. The grid tests also check the row
 * counter label, the event row number, and column widths kept across two form instances through
 * the local storage table.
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
    /// The base form, its logic's field access and the grid, as the screens use them.
    /// </summary>
    public class ControlTests
    {
        /// <summary>
        /// Exposes the protected field visibility calls of BaseSimpleLogic, so the Load handler can
        /// hide a field and read visibility back.
        /// </summary>
        private class Logic : BaseSimpleLogic
        {
            public Logic(BaseForm f) : base(f) { }
            public bool visible(string id) { return getFieldVisible(id); }
            public void hide(string id) { setFieldVisible(id, false); }
        }

        /// <summary>
        /// Some fields sit on the form and others inside a panel, so getControl, setFieldString and
        /// clearAll must search nested controls. KeyFields names k1 and k2, so validating them
        /// raises KeyValidated.
        /// </summary>
        [Fact]
        public void FieldsAreFoundByNameAnywhereAndTheFormEventsAreRaised()
        {
            BaseForm f = new BaseForm { Name = "frmFields", KeyFields = "k1,k2", KeyPreview = true };
            Panel p = new Panel { Name = "pnl", TabIndex = 1 };
            BaseTextBox k1 = new BaseTextBox { Name = "k1", SearchMode = true, SearchId = "s1" }, k2 = new BaseTextBox { Name = "k2" };
            SearchButton sb = new SearchButton { Name = "btnK1", LinkObject = k1 };
            // After clearAll, cap keeps its caption, set to 新 by setFieldTitle below, while the
            // dynamic label is emptied.
            BaseLabel cap = new BaseLabel { Name = "cap", Value = "見出し" }, dyn = new BaseLabel { Name = "dyn", IsDynamic = true };
            BaseButton f4 = new BaseButton { Name = "btnF04" };
            p.Controls.AddRange(new Control[] { k1, k2, sb, cap, dyn });
            // StaticMode field: clearAll keeps its value S, as the last assertion checks.
            f.Controls.AddRange(new Control[] { new BaseTextBox { Name = "fix", StaticMode = true, Value = "S", TabIndex = 9 }, f4, p });
            List<string> ev = new List<string>();
            f.ItemSearch += (o, e) => ev.Add("search:" + e.ObjectId + "/" + e.SearchId);
            f.KeyValidated += (o, e) => ev.Add("keys");
            f.Dispatch += (o, e) => ev.Add(string.Join("/", e.paramAry));
            f4.Click += (o, e) => ev.Add("F4");
            Logic logic = new Logic(f);
            string inLoad = null;   // the control's own setting, though the form is not shown yet
            // Inside Load, the hidden dyn already reads as invisible while cap reads as visible,
            // giving "True False". The value written to dyn is read back after the form has
            // closed.
            f.Load += (o, e) => { logic.hide("dyn"); inLoad = logic.visible("cap") + " " + logic.visible("dyn"); logic.setFieldString("dyn", "x"); };
            // Expected trace: focusFirstObject lands on k1. F4 in the search field raises
            // ItemSearch with its SearchId, while F4 in k2 clicks btnF04. Typing into k1 and
            // leaving it raises KeyValidated, and checkFormEvent dispatches the form name and the
            // event id.
            run(f, step(() =>
            {
                f.focusFirstObject();
                ev.Add(f.ActiveControl.Name);
                key(k1, Keys.F4);           // search field: the form's ItemSearch, not btnF04
                k2.Focus(); key(k2, Keys.F4);
                // The search button reports its linked field k1, not itself, so the entry is
                // search:k1/s1 again.
                sb.PerformClick();
                // Filling k2 from the program adds nothing to ev; the single "keys" entry comes
                // from the typing on the next line.
                logic.setFieldString("k2", "B");
                k1.Focus(); k1.Value = "A"; k2.Focus(); // typing: Validated -> checkEvent -> KeyValidated
                logic.checkFormEvent("_search");
                // Locking makes the key field read-only and disables its search button ("True
                // False"). clearNewKey reverses both and empties k1 and k2, giving "False True "
                // with empty values.
                f.lockControls(true, false, true);
                ev.Add(k1.ReadOnly + " " + sb.Enabled);
                f.clearNewKey();
                ev.Add(k1.ReadOnly + " " + sb.Enabled + " " + k1.Value + k2.Value);
                // After unlocking with false, k1 is left disabled and getLastObject names k2.
                f.lockControls(false, false, true);
                ev.Add(k1.Enabled + " " + f.getLastObject());
                logic.end();
            }));
            Assert.Equal(new[] { "k1", "search:k1/s1", "F4", "search:k1/s1", "keys", "frmFields/_search", "True False", "False True ", "False k2" }, ev);
            Assert.Equal("True False", inLoad);
            Assert.Equal("x", logic.getFieldString("dyn"));
            // Unknown ids do not throw: getControl gives null, getFieldString gives an empty
            // string, and setFieldString is ignored.
            Assert.Null(f.getControl("none"));
            Assert.Equal("", logic.getFieldString("none"));
            logic.setFieldString("none", "v");
            // AllControls includes cap even though it sits inside the panel.
            Assert.True(f.AllControls.Contains(cap));

            // setFieldTitle on a label replaces its text; on a text box it leaves the value A as
            // it is.
            logic.setFieldString("k1", "A");
            logic.setFieldTitle("cap", "新");
            logic.setFieldTitle("k1", "新");
            Assert.Equal("A", k1.Value);
            // clearAll empties the text box and the dynamic label but keeps the label caption and
            // the static field, giving "|新||S".
            f.clearAll();
            Assert.Equal("|新||S", k1.Value + "|" + cap.Value + "|" + dyn.Value + "|" + logic.getFieldString("fix"));
            f.Dispose();
        }

        /// <summary>
        /// The code row for frmTitle supplies a title that init puts over the form's own Text.
        /// parseError shows the exception message in a message box, which is answered with OK and
        /// recorded.
        /// </summary>
        [Fact]
        public void InitTakesTheTitleOverrideAndParseErrorShowsTheMessage()
        {
            TestDb.code("92", "frmTitle", "上書き");
            using (BaseForm f = new BaseForm { Name = "frmTitle", Text = "元" })
            {
                new Logic(f).init();
                Assert.Equal("上書き", f.Text);
                List<string> msgs = new List<string>();
                run(f, step(() => f.parseError(new InvalidOperationException("失敗しました"))), answer(DialogResult.OK, msgs), step(f.Close));
                Assert.Equal(new[] { "失敗しました" }, msgs);
            }
        }

        /// <summary>
        /// The row count label follows additions, insertRow and Clear. getEventRowNo gives the row
        /// each grid event was raised for.
        /// </summary>
        [Fact]
        public void GridCountsRowsKeepsTheEventRowAndRaisesItsEvents()
        {
            BaseForm f = new BaseForm { Name = "frmGrid" };
            BaseLabel cnt = new BaseLabel();
            BaseGrid g = new BaseGrid { Name = "grd", CountObject = cnt, AllowUserToAddRows = false };
            foreach (string c in new[] { "a", "b", "c" }) g.Columns.Add(c, c);
            f.Controls.AddRange(new Control[] { g, cnt });
            List<string> ev = new List<string>();
            g.ItemSearch += (o, e) => ev.Add("search:" + e.FieldId + "/" + e.ColId + "@" + g.getEventRowNo());
            g.ItemCheck += (o, e) => ev.Add("check@" + g.getEventRowNo());
            g.CheckCell += (o, e) => ev.Add("cell@" + g.getEventRowNo());
            g.SelectRow += (o, e) => ev.Add("select@" + g.getEventRowNo());
            // Declares a and c as the only fields Enter moves between, so Enter goes from a to c
            // on a row and from c to a on the next row.
            g.FocusControl += (o, e) => { e.Handled = true; e.focusFields = new ArrayList { "a", "c" }; };
            g.Rows.Add("1", "x", "y");
            g.Rows.Add("3", null, null);
            // Two blank rows are inserted at index 1, which pushes "3" to row 3. An index past the
            // end still adds its row, at row 4, so the label shows 5.
            g.insertRow(1, 2);
            g.insertRow(9, 1);
            Assert.Equal("5", cnt.Value);
            // getCellString turns null cells and DBNull into an empty string, so the blanks at
            // rows 1, 2 and 4 read as "".
            Assert.Equal("1||||3|", g.getCellString(g.Rows[0].Cells[0].Value) + "|" + g.getCellString(g.Rows[1].Cells[0].Value) + "|"
                + g.getCellString(DBNull.Value) + "||" + g.getCellString(g.Rows[3].Cells[0].Value) + "|" + g.getCellString(g.Rows[4].Cells[0].Value));
            string cur = null;
            run(f, step(() =>
            {
                g.Focus();
                g.CurrentCell = g.Rows[3].Cells["a"];
                // F4 in cell a of row 3 raises ItemSearch with the grid name, the column and event
                // row 3.
                key(g, Keys.F4);
                key(g, Keys.Enter);                      // a -> c on the same row
                cur = g.CurrentCell.RowIndex + g.CurrentCell.OwningColumn.Name;
                key(g, Keys.Enter);                      // c -> a on the next row
                cur += g.CurrentCell.RowIndex + g.CurrentCell.OwningColumn.Name;
                g.Rows[4].Cells["a"].Value = "prog";     // written by the program: no ItemCheck
                g.refreshFocusValue();
                g.CurrentCell = g.Rows[0].Cells["b"];
                // Editing b on row 0 and then moving to c commits "typed" and raises CheckCell,
                // then ItemCheck, for row 0.
                g.BeginEdit(false);
                g.EditingControl.Text = "typed";
                g.CurrentCell = g.Rows[0].Cells["c"];     // leaving the edited cell
                // raiseCurrentRowEvent uses the event row set just before it, so ItemCheck reports
                // row 2.
                g.setEventRowNo(2);
                g.raiseCurrentRowEvent("b");
                // With the grid read-only, Enter raises SelectRow for the current row 0.
                g.ReadOnly = true;
                key(g, Keys.Enter);
                f.Close();
            }));
            Assert.Equal("3c4a", cur);
            Assert.Equal("typed", g.Rows[0].Cells["b"].Value);
            Assert.Equal(new[] { "search:grd/a@3", "cell@0", "check@0", "check@2", "select@0" }, ev);
            g.Rows.Clear();
            Assert.Equal("0", cnt.Value);
            f.Dispose();
        }

        /// <summary>
        /// The first form sets column b to 123 and closes. The second form gets it back through
        /// loadColSize. The saved widths for this form are deleted first, so the first pass starts
        /// without them.
        /// </summary>
        [Fact]
        public void GridColumnWidthsAreSavedAndRestoredWhenSaveColumnSize()
        {
            SessionUtil.setGlobal("login_term", "T6");
            TestDb.exec("delete from t_local_storage where store_key like 'colsize:frmColSize.%'");
            int[] widths = new int[2];
            for (int i = 0; i < 2; i++)
            {
                using (BaseForm f = new BaseForm { Name = "frmColSize" })
                {
                    BaseGrid g = new BaseGrid { Name = "grd", SaveColumnSize = true };
                    g.Columns.Add("a", "a");
                    g.Columns.Add("b", "b");
                    f.Controls.Add(g);
                    // Copies the loop variable so each step closure sees its own pass number.
                    int n = i;
                    run(f, step(() =>
                    {
                        g.loadColSize();
                        if (n == 0) g.Columns["b"].Width = 123;
                        widths[n] = g.Columns["b"].Width;
                        f.Close();
                    }));
                }
            }
            Assert.Equal(new[] { 123, 123 }, widths);
        }
    }
}
