/*
 * Runs SQL for the tests on a fresh connection per call, so each statement commits on its own:
 * exec binds positional values as @p0, @p1 and so on, rows hands queries to DbUtil.selectDb, and
 * code replaces one m_hanyo row by deleting and then inserting it.
 */
using System.Collections;
using Npgsql;
using torrelio;

namespace torrelio.Tests
{
    /// <summary>
    /// Test helper: runs SQL against the test database named in the test config.
    /// </summary>
    public static class TestDb
    {
        public static void exec(string sql, params object[] values)
        {
            using (NpgsqlConnection conn = DbUtil.openConnection())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // A null argument becomes DBNull, so it is stored as SQL NULL.
                    cmd.Parameters.AddWithValue("p" + i, values[i] ?? System.DBNull.Value);
                }
                cmd.ExecuteNonQuery();
            }
        }

        public static ArrayList rows(string sql)
        {
            return DbUtil.selectDb(sql);
        }

        /// <summary>One m_hanyo row (replaced when present); koumoku = koumoku1, koumoku2, ...</summary>
        public static void code(string kbn, string cd, string name, params string[] koumoku)
        {
            // Deleting first lets a test call code again for the same group and code, as the web
            // report test does.
            exec("delete from m_hanyo where mst_kbn = @p0 and han_cd = @p1", kbn, cd);
            string cols = "mst_kbn, han_cd, han_name, sort_key";
            // @p1 is reused, so sort_key always equals han_cd.
            string vals = "@p0, @p1, @p2, @p1";
            object[] args = new object[3 + koumoku.Length];
            args[0] = kbn; args[1] = cd; args[2] = name;
            // For example, two koumoku values add columns koumoku1 and koumoku2, bound to @p3 and
            // @p4.
            for (int i = 0; i < koumoku.Length; i++)
            {
                cols += ", koumoku" + (i + 1);
                vals += ", @p" + (i + 3);
                args[i + 3] = koumoku[i];
            }
            // del_flg is always written as 0.
            exec("insert into m_hanyo (" + cols + ", del_flg) values (" + vals + ", 0)", args);
        }
    }
}
