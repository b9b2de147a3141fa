/*
 * Sets the login globals a host would set after sign-in, fills the m_hanyo code master with four
 * sample rows when it is empty, then runs the list screen; seed inserts one row per call.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Npgsql;

namespace torrelio.Example
{
    /// <summary>
    /// A host program's part: the login globals, a few code-master rows on first start, the list screen.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // As a host does after sign-in (this example has no sign-in screen).
            SessionUtil.setGlobal("login_id", "demo");
            SessionUtil.setGlobal("login_term", Environment.MachineName);

            ArrayList count = DbUtil.selectDb("select count(*) as n from m_hanyo");
            // Seeding runs only when count(*) is 0, so any existing row, whatever its del_flg,
            // keeps the sample rows from being added again.
            if ("0".Equals(DbUtil.getDbString(((Hashtable)count[0])["n"])))
            {
                seed("EX", "001", "東京", "01");
                seed("EX", "002", "大阪", "02");
                seed("EX", "003", "名古屋", "03");
                seed("EY", "A", "現金", "01");
            }
            // Blocks in the message loop until the list form closes.
            Application.Run(new HanyoListForm());
        }

        static void seed(string kbn, string cd, string name, string sortKey)
        {
            // Each call opens and disposes its own connection, so the four inserts are separate
            // statements with no shared transaction.
            using (NpgsqlConnection conn = DbUtil.openConnection())
            using (NpgsqlCommand cmd = new NpgsqlCommand(
                "insert into m_hanyo (mst_kbn, han_cd, han_name, sort_key, del_flg, cre_id, cre_time, upd_id, upd_time)"
                + " values (@kbn, @cd, @name, @sort, 0, 'demo', now(), 'demo', now())", conn))
            {
                cmd.Parameters.AddWithValue("kbn", kbn);
                cmd.Parameters.AddWithValue("cd", cd);
                cmd.Parameters.AddWithValue("name", name);
                cmd.Parameters.AddWithValue("sort", sortKey);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
