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
        const DialogResult OK = DialogResult.OK, CANCEL = DialogResult.Cancel;

        public ScreenLogicTests()
        {
            Kit.setup();
        }

        public void Dispose()
        {
            foreach (Form f in UiTestHelper.openForms()) f.Close();
            Assert.Empty(Kit.Unanswered);
        }

        [Fact]
        public void ListSearchesClearsOpensTheEntryAndColoursTheCurrentRow()
        {
            T7List f = new T7List();
            f.Logic.current = Color.Yellow;
            f.Show();
            Kit.pump();
            try
            {
                Assert.False(f.getControl("btnF01").Visible);
                // F5: the grid's script with the condition field, count shown
                Kit.type(f.item_name, "Ap");
                Kit.press(f, "btnF05");
                Assert.Equal("A01,A02", Kit.cells(f.Grid, "item_cd"));
                Assert.Equal("2", f.Count.Value);
                List<string> t = Kit.msgs(() => { Kit.type(f.item_name, "Zz"); Kit.press(f, "btnF05"); }, OK);
                Assert.Equal(new[] { "該当するデータがありません。" }, t);
                Assert.Equal("0", f.Count.Value);
                // F6: cleared, defaults set; "_search" dispatch searches with them
                Kit.press(f, "btnF06");
                Assert.Equal("A", f.item_name.Value);
                f.checkFormEvent("_search");
                Assert.Equal("A01,A02", Kit.cells(f.Grid, "item_cd"));
                // current row colour, the left row gets its colour back
                f.Logic.focus(0);
                f.Logic.focus(1);
                Kit.pump();
                Assert.Equal(Color.Yellow, f.Grid.Rows[1].DefaultCellStyle.BackColor);
                Assert.NotEqual(Color.Yellow, f.Grid.Rows[0].DefaultCellStyle.BackColor);
                // F10 with "a,b" keys: joined by "/" and split again into the entry's initValues
                f.Logic.keyId = "item_cd,item_name";
                Hashtable init = null;
                string shown = "";
                using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, UiTestHelper.on<T7Entry>(e =>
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
                Assert.Equal("A02", init["item_cd"]);
                Assert.Equal("Apricot", init["item_name"]);
                Assert.Equal("修正:7", shown);
                // F9: opens the entry without keys, in new mode
                using (UiTestHelper.Steps s = UiTestHelper.schedule(8000, UiTestHelper.on<T7Entry>(e =>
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
                Assert.Null(init);
                Assert.Equal("新規", shown);
            }
            finally
            {
                f.Close();
            }
        }
    }
}
