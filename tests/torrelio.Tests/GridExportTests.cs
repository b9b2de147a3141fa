/*
 * Exports a grid to an Excel file through ExportUtil.outputExcel and reads the file back with
 * ClosedXML. The grid has hidden columns, a hidden row, and formatted number and date columns. The
 * test checks which columns and rows are written, along with their types and number formats, the
 * header override and the completion message. It also checks the folder kept in local storage for
 * the next save dialog. A scheduled callback drives the save dialog by typing the file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;
using static torrelio.Tests.UiTestHelper;

namespace torrelio.Tests
{
    /// <summary>
    /// ExportUtil.outputExcel(grid, ...): the grid as the user sees it, into the file chosen.
    /// </summary>
    public class GridExportTests
    {
        /// <summary>
        /// Six columns: hid and hid2 are hidden, day has a full-width space header, and amt, day
        /// and qty carry formats. Row 1 is hidden, so only rows 0 and 2 reach the sheet.
        /// </summary>
        private static BaseGrid grid()
        {
            BaseGrid g = new BaseGrid { Name = "grdList" };
            g.Columns.Add("cd", "コード");
            g.Columns.Add("amt", "金額");
            g.Columns["amt"].DefaultCellStyle.Format = "N2";
            g.Columns.Add("day", "　");
            g.Columns["day"].DefaultCellStyle.Format = "yyyy/MM/dd";
            g.Columns.Add("hid", "隠し");
            g.Columns.Add("hid2", "隠し2");
            g.Columns["hid"].Visible = false;
            g.Columns["hid2"].Visible = false;
            g.Columns.Add("qty", "数量");
            g.Columns["qty"].DefaultCellStyle.Format = "#,##0";
            g.Rows.Add("007", "1234.5", "2026/03/04", "h1", "x", "1200");
            g.Rows.Add(null, "-2", null, null, null, null);
            g.Rows[1].Visible = false;
            g.Rows.Add("008", null, null, "h3", null, "0");
            return g;
        }

        /// <summary>Types name into the save dialog (recording the folder it opened in) and saves.</summary>
        private static Func<bool> saveAs(string name, List<string> dirs)
        {
            // Returns false until a visible DialogForm is open. It then records the folder combo's
            // text, puts the name into the editable combo and clicks the accept button.
            return () =>
            {
                Form d = null;
                foreach (Form f in openForms()) if (f.GetType().Name == "DialogForm" && f.Visible) d = f;
                if (d == null) return false;
                foreach (Control c in d.Controls)
                {
                    if (c.GetType().Name == "DirComboBox") dirs.Add(c.Text);
                    else if (c is ComboBox && ((ComboBox)c).DropDownStyle != ComboBoxStyle.DropDownList) c.Text = name;
                }
                ((Button)d.AcceptButton).PerformClick();
                return true;
            };
        }

        [Fact]
        public void OutputExcelWritesTheVisibleColumnsFormattedAndRemembersTheFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "grid_export");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            SessionUtil.setGlobal("login_term", "T6");
            TestDb.exec("delete from t_local_storage where store_key = 'grid_export'");
            TestDb.exec("delete from m_hanyo where mst_kbn = '99' and han_cd in ('exp-atfile', 'exp-view')");
            BaseLogic logic = new BaseLogic();
            List<string> dirs = new List<string>(), msgs = new List<string>();
            bool r;
            using (BaseGrid g = grid())
            using (Steps s = schedule(20000, saveAs(Path.Combine(dir, "a.xlsx"), dirs), answer(DialogResult.OK, msgs)))
            {
                // The header map renames day to 日付, and hid is named so the hidden column is
                // written anyway while hid2 stays out. grid_export is the local storage key for
                // the folder.
                r = ExportUtil.outputExcel(g, new Hashtable { { "day", "日付" } }, "", logic, "grid_export", "hid");
                s.check();
            }
            Assert.True(r);
            Assert.Equal(new[] { "出力しました。" }, msgs);
            Assert.Equal(dir, SystemUtil.loadLocalStorageValue(null, "grid_export", "koumoku1"));
            using (XLWorkbook book = new XLWorkbook(Path.Combine(dir, "a.xlsx")))
            {
                IXLWorksheet ws = book.Worksheet(1);
                // Headers are on sheet row 2 and data starts on row 3. The hidden grid row is
                // skipped, so 008 lands on row 4 and row 5 is empty.
                Assert.Equal("コード|金額|日付|隠し|数量", string.Join("|", row(ws, 2, 5)));
                Assert.Equal("007|1234.5|2026/03/04|h1|1200", string.Join("|", row(ws, 3, 5)));
                Assert.Equal("008|||h3|0", string.Join("|", row(ws, 4, 5)));
                Assert.Equal("", ws.Cell(5, 1).GetString());
                // 007 stays text with its leading zeros. 1234.5 becomes a number whose format, N2
                // in the grid, is written as #,##0.00; qty keeps #,##0, and the day string becomes
                // a date.
                Assert.Equal(XLDataType.Text, ws.Cell(3, 1).DataType);
                Assert.Equal(XLDataType.Number, ws.Cell(3, 2).DataType);
                Assert.Equal("#,##0.00", ws.Cell(3, 2).Style.NumberFormat.Format);
                Assert.Equal("#,##0", ws.Cell(3, 5).Style.NumberFormat.Format);
                Assert.Equal(XLDataType.DateTime, ws.Cell(3, 3).DataType);
            }

            // the next export opens in the remembered folder: a bare name is saved there
            using (BaseGrid g = grid())
            using (Steps s = schedule(20000, saveAs("b.xlsx", dirs), answer(DialogResult.OK, msgs)))
            {
                ExportUtil.outputExcel(g, null, "", logic, "grid_export");
                s.check();
            }
            // The second dialog opened in the remembered folder; its combo shows only the folder's
            // name, so the bare name is saved there.
            Assert.Equal("grid_export", dirs[1]);
            Assert.True(File.Exists(Path.Combine(dir, "b.xlsx")));

            // with the "exp-atfile" switch and no key: no dialog, a new file in the temp folder
            TestDb.code("99", "exp-atfile", "1");
            // One second back, so a file written within the same second still counts.
            DateTime before = DateTime.Now.AddSeconds(-1);
            using (BaseGrid g = grid())
            using (Steps s = schedule(20000, answer(DialogResult.OK, msgs)))
            {
                Assert.True(ExportUtil.outputExcel(g));
                s.check();
            }
            TestDb.exec("delete from m_hanyo where mst_kbn = '99' and han_cd = 'exp-atfile'");
            bool found = false;
            // outputExcel returns only a flag, not the file name, so any xlsx in the temp folder
            // written since then counts.
            foreach (string f in Directory.GetFiles(Path.GetTempPath(), "*.xlsx"))
                found |= File.GetLastWriteTime(f) >= before;
            Assert.True(found);
        }

        /// <summary>
        /// Reads cells 1 to cols of row r as strings. Date cells are formatted as yyyy/MM/dd so
        /// they compare with the grid text.
        /// </summary>
        private static List<string> row(IXLWorksheet ws, int r, int cols)
        {
            List<string> l = new List<string>();
            for (int c = 1; c <= cols; c++)
            {
                IXLCell cell = ws.Cell(r, c);
                l.Add(cell.DataType == XLDataType.DateTime ? cell.GetDateTime().ToString("yyyy/MM/dd") : cell.GetString());
            }
            return l;
        }
    }
}
