using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using torrelio;
using Xunit;

namespace torrelio.Tests
{
    /// <summary>
    /// Lookups from a screen through a list opened in select mode (getSearchValue), and the
    /// entry helpers over grid rows.
    /// </summary>
    public class ScreenLookupTests : IDisposable
    {
        public ScreenLookupTests()
        {
            Kit.setup();
        }

        public void Dispose()
        {
            Kit.teardown();
        }

        /// <summary>In the open list: search with name, choose the rows, F1 (or a double click when
        /// name is "B"; Esc when rows is empty).</summary>
        static string pick(Func<string> call, string name, params int[] rows)
        {
            string res = null;
            using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, UiTestHelper.on<ItemList>(l =>
            {
                Kit.pump();
                if (rows.Length == 0) { l.Close(); return; }
                Kit.type(l.item_name, name);
                Kit.press(l, "btnF05");
                l.Logic.focus(rows[0]);
                l.Grid.ClearSelection();
                foreach (int r in rows) l.Grid.Rows[r].Cells[0].Selected = true;
                if (name == "B") // a row choice (double click) instead of F1
                    UiTestHelper.invoke(l.Grid, "OnCellDoubleClick", new object[] { new DataGridViewCellEventArgs(0, rows[0]) }, typeof(DataGridViewCellEventArgs));
                else
                    Kit.press(l, "btnF01");
            })))
            {
                res = call();
                s.check();
            }
            Kit.pump();
            return res;
        }

        [Fact]
        public void EntryLookupsFillFieldsAndRowsFromTheChosenKeys()
        {
            ItemEntry e = new ItemEntry();
            e.Show();
            Kit.pump();
            // searchWithParams: the name goes to the list, which picks its single row; the key
            // is written and its check event loads the record
            Kit.press(e, "btnF10");
            e.item_name.Value = "Ban";
            e.Logic.searchWithParams(Kit.picker(null), new[] { "item_name" }, "item_cd");
            Kit.pump();
            Assert.Equal("B01:3:修正", e.item_cd.Value + ":" + e.qty.Value + ":" + e.Mode);
            // searchLoadKey: F1 in the list returns the chosen row's key; Esc returns nothing
            Kit.press(e, "btnF10");
            pick(() => { e.Logic.lookupKey(new ItemList()); return ""; }, "Ap", 1);
            Assert.Equal("A02", e.item_cd.Value);
            e.item_cd.Value = "";
            pick(() => { e.Logic.lookupKey(new ItemList()); return ""; }, "Ap");
            Assert.Equal("", e.item_cd.Value);
            // searchWithListParams with several rows: the first into the event row, the others
            // into rows inserted below it
            Kit.type(e.item_cd, "A01");
            e.Logic.setListFieldFocus("grdList", 0, "part");
            string first = pick(() => e.Logic.searchWithListParams(new ItemList(), "grdList", new ArrayList { new[] { "part", "part" } }, null, "part", null, true), "", 0, 2);
            Assert.Equal("A01", first);
            Assert.Equal("A01,B01,seed", Kit.cells(e.Grid, "part"));
            // a grid cell's item search (getSearchForm)
            e.Logic.setListFieldFocus("grdList", 2, "part");
            e.Logic.searchGridItem("grdList", "part", "item", "");
            Assert.Equal("A01,B01,B01", Kit.cells(e.Grid, "part"));
            e.Logic.setChangeFlg(false);
            e.Close();
        }

        [Fact]
        public void ListLookupsWriteTheKeyOrItsFirstPart()
        {
            ItemList f = new ItemList();
            f.Show();
            Kit.pump();
            f.checkFormEvent("_search");
            // searchWithParams: into a field (the row chosen by a double click)
            pick(() => { f.Logic.searchWithParams(new ItemList(), new[] { "item_name" }, "item_name"); return ""; }, "B", 0);
            Assert.Equal("B01", f.item_name.Value);
            // searchWithListParams: "A02/7" returned, its first part into the cell
            ItemList lookup = new ItemList();
            lookup.Logic.keyId = "item_cd,qty";
            f.Logic.focus(2);
            string val = pick(() => f.Logic.searchWithListParams(lookup, "grdList", new ArrayList(), null, "item_name", null), "Ap", 1);
            Assert.Equal("A02/7", val);
            Assert.Equal("A02", f.Grid.Rows[2].Cells["item_name"].Value);
            f.Close();
        }

        [Fact]
        public void EntryListHelpersFindRowsImportRowsAndRestoreWidths()
        {
            ItemEntry e = new ItemEntry();
            e.Show();
            Kit.pump();
            Kit.press(e, "btnF10");
            Kit.type(e.item_cd, "A01");
            // searchEntryList over cond_part: first match, the next on the same condition, wrap,
            // HMSVCOMN_05 when nothing matches
            List<int> at = new List<int>();
            e.cond_part.Value = "e";
            for (int i = 0; i < 3; i++) { e.Logic.findLine(); at.Add(e.Grid.CurrentCellAddress.Y); }
            Assert.Equal(new[] { 0, 1, 0 }, at);
            e.cond_part.Value = "zz";
            Assert.Equal(new[] { "該当するデータがありません。" }, Kit.msgs(() => e.Logic.findLine(), DialogResult.OK));
            // loadListItemsFromImportExcel: the configured columns of the chosen sheet go into
            // rows inserted at the current row
            TestDb.exec("delete from m_hanyo where han_cd like 'ITEMX%'");
            TestDb.code("97", "ITEMX", "lines", "", "", "", "2", "1", "part");
            TestDb.code("AY", "ITEMX-01", "part", "", "1", "part", "");
            string xlsx = System.IO.Path.Combine(Kit.Dir, "parts.xlsx");
            using (ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook())
            {
                ClosedXML.Excel.IXLWorksheet ws = wb.Worksheets.Add("s");
                ws.Cell(1, 1).Value = "part";
                ws.Cell(2, 1).Value = "leaf";
                ws.Cell(3, 1).Value = "core";
                wb.SaveAs(xlsx);
            }
            e.Logic.setListFieldFocus("grdList", 1, "part");
            bool done = false;
            using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, Kit.fileDialog(xlsx)))
            {
                done = e.Logic.importLines();
                s.check();
            }
            Assert.True(done);
            Assert.Equal("stem,leaf,core,seed", Kit.cells(e.Grid, "part"));
            e.Logic.setChangeFlg(false);
            e.Close();
            // loadAllListColSize (maintenance init under "grd-sizesv"): the stored widths
            TestDb.code("99", "grd-sizesv", "1");
            SystemUtil.saveLocalStorage(null, "colsize:ItemMainte.grdLines", "part:177", "", "", "", "", "", "", "");
            ItemMainte m = new ItemMainte(ItemMainteLogic.Opt.None);
            m.Show();
            Kit.pump();
            Assert.Equal(177, m.Grid.Columns["part"].Width);
            Assert.True(m.Grid.SaveColumnSize);
            m.Close();
        }

        class ImpLogic : StdLogic
        {
            public ImpLogic(BaseForm f) : base(f) { }
            public void insert() { updateScript("insertLine"); }
        }

        /// <summary>Lines "code,qty" into test_imp; a line "STOP" fails.</summary>
        class LineImport : AbstractImport
        {
            readonly ArrayList fields = new ArrayList { new ImportStdItem(0, "item_cd", "", 0, "code"), new ImportStdItem(1, "qty", "n", 0, "qty") };
            public LineImport(BaseSimpleLogic l) : base(l) { }
            protected override string getPid() { return "ITEMI"; }
            protected override string getFileEncoding() { return "utf-8"; }
            protected override void doBegin() { setRegFieldIds(fields); }
            protected override void doEnd() { }
            protected override bool parseLineMain(object objLine)
            {
                string[] items = ((string)objLine).Split(',');
                if (items[0] == "STOP") return false;
                setInsertParams(fields, items);
                ((ImpLogic)logic).insert();
                return true;
            }
        }

        [Fact]
        public void ImportRunsEveryLineInOneTransactionAndExportRunsAScript()
        {
            TestDb.exec("drop table if exists test_imp; create table test_imp (file_row int, item_cd text, qty int)");
            Kit.script("ItemImport", @"[insertLine]
insert into test_imp (file_row${import_reg_fields}) values (@import_row_no::int, ${import_value_0}, ${import_value_1})
[export]
select item_cd, item_name, qty from test_item where qty > @min_qty::int order by item_cd");
            BaseForm f = new BaseForm();
            f.Name = "ItemImport";
            ImpLogic logic = new ImpLogic(f);
            string file = System.IO.Path.Combine(Kit.Dir, "imp.txt");
            System.IO.File.WriteAllText(file, "K1,4\nK'2,\n");
            Assert.True(new LineImport(logic).loadFile(file));
            Assert.Equal("1|4|K1;|2|K'2", Kit.rows("select file_row, item_cd, qty from test_imp order by file_row"));
            // a failing line or a bad number rolls back the lines before it
            TestDb.exec("delete from test_imp");
            System.IO.File.WriteAllText(file, "K3,1\nSTOP\n");
            Assert.False(new LineImport(logic).loadFile(file));
            System.IO.File.WriteAllText(file, "K4,1\nK5,x\n");
            Assert.Throws<FormatException>(() => new LineImport(logic).loadFile(file));
            Assert.Equal("", Kit.rows("select * from test_imp"));
            Assert.False(new LineImport(logic).loadFile(file + ".none"));

            // outputExcelScript: the script's rows under the given header, to the chosen file
            logic.setSessionLocalString("min_qty", "4");
            string xlsx = System.IO.Path.Combine(Kit.Dir, "out.xlsx");
            System.IO.File.Delete(xlsx);
            List<string> texts = new List<string>();
            using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, Kit.fileDialog(xlsx), UiTestHelper.answer(DialogResult.OK, texts)))
            {
                Assert.True(ExportUtil.outputExcelScript(logic, "export", new[] { "item_cd", "item_name", "qty#" }, "コード,名称,数量"));
                s.check();
            }
            using (ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook(xlsx))
            {
                ClosedXML.Excel.IXLWorksheet ws = wb.Worksheet(1);
                Assert.Equal("コード|A01|A02|", ws.Cell(2, 1).GetString() + "|" + ws.Cell(3, 1).GetString() + "|" + ws.Cell(4, 1).GetString() + "|" + ws.Cell(5, 1).GetString());
                Assert.Equal("Apricot/7", ws.Cell(4, 2).GetString() + "/" + ws.Cell(4, 3).GetString());
            }
            Assert.Equal(new[] { "出力しました。" }, texts);
        }
    }
}
