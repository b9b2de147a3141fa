/*
 * Runs the example program's list and entry screens side by side, using the example's own config
 * folder, against m_hanyo rows of kind EXT. Each step is checked against the screen or the
 * database. Kit presses function buttons, types into fields, pumps window messages and answers
 * message boxes with the given results. EXT rows are deleted before the test and again in finally,
 * so a failed run leaves none behind.
 */
using System.IO;
using System.Windows.Forms;
using torrelio.Example;
using Xunit;

namespace torrelio.Tests
{
    /// <summary>
    /// The example program's screens over m_hanyo, with its own script files.
    /// </summary>
    public class ExampleTests
    {
        const DialogResult OK = DialogResult.OK;

        [Fact]
        public void ExampleListsSavesEditsAndDeletesCodeRows()
        {
            // The path is relative to the test binary folder, so it depends on the build output
            // layout.
            string config = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../../example/config"));
            Kit.setConfig("configPath", config);
            SessionUtil.setGlobal("login_id", "demo");
            TestDb.exec("delete from m_hanyo where mst_kbn = 'EXT'");
            TestDb.code("EXT", "001", "東京");
            HanyoListForm list = new HanyoListForm();
            HanyoEntryForm entry = new HanyoEntryForm();
            try
            {
                list.Show();
                entry.Show();
                Kit.pump();
                // a new row saved from the entry screen
                Kit.press(entry, "btnF09");
                Kit.type((BaseTextBox)entry.getControl("mst_kbn"), "EXT");
                Kit.type((BaseTextBox)entry.getControl("han_cd"), "002");
                Kit.type((BaseTextBox)entry.getControl("han_name"), "大阪");
                // Saving with F1 shows two message boxes, and both are answered OK.
                Assert.Equal(2, Kit.msgs(() => Kit.press(entry, "btnF01"), OK, OK).Count);
                // the list searches with the condition and shows it
                Kit.type((BaseTextBox)list.getControl("mst_kbn"), "EXT");
                Kit.press(list, "btnF05");
                DataGridView grid = (DataGridView)list.getControl("grdList");
                // Only EXT rows are listed: the seeded 東京 and the new 大阪, in code order.
                Assert.Equal("東京,大阪", Kit.cells(grid, "han_name"));
                // the key loads the row; edited and deleted
                Kit.press(entry, "btnF10");
                Kit.type((BaseTextBox)entry.getControl("mst_kbn"), "EXT");
                Kit.type((BaseTextBox)entry.getControl("han_cd"), "002");
                Assert.Equal("大阪", entry.getControl("han_name").Text);
                Kit.type((BaseTextBox)entry.getControl("koumoku1"), "note");
                Kit.msgs(() => Kit.press(entry, "btnF01"), OK, OK);
                Assert.Equal("note", Kit.rows("select koumoku1 from m_hanyo where mst_kbn = 'EXT' and han_cd = '002'"));
                // Shift+F10 deletes after one OK; Kit.rows then gives an empty string because no
                // row matches.
                Kit.msgs(() => Kit.press(entry, "btnSF10"), OK);
                Assert.Equal("", Kit.rows("select han_cd from m_hanyo where mst_kbn = 'EXT' and han_cd = '002'"));
            }
            finally
            {
                entry.Dispose();
                list.Dispose();
                // Clears the config path so later tests do not read the example's script files.
                Kit.setConfig("configPath", "");
                TestDb.exec("delete from m_hanyo where mst_kbn = 'EXT'");
            }
        }
    }
}
