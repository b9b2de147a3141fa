/*
 * Reads rows of the m_hanyo table by mst_kbn and han_cd. Each lookup opens and disposes its own
 * connection.
 */
using System;
using System.Collections;
using Npgsql;

namespace torrelio
{
    /// <summary>
    /// 汎用コードマスタ m_hanyo の参照
    /// </summary>
    public class CodeUtil
    {
        public static string id_han_cd = "han_cd";
        public static string id_han_nm = "han_name";
        public static string id_sort_key = "sort_key";

        public static string getName(string mstKbn, string hanCd)
        {
            return getValue(mstKbn, hanCd, id_han_nm);
        }

        /// <summary>
        /// Returns "" when no row matches or the column is NULL, and trims the value. getName reads
        /// the han_name column this way.
        /// </summary>
        public static string getValue(string mstKbn, string hanCd, string colId)
        {
            Hashtable row = getObject(mstKbn, hanCd);
            return row == null ? "" : DbUtil.getDbString(row[colId]);
        }

        public static Hashtable getObject(string mstKbn, string hanCd)
        {
            using (NpgsqlConnection conn = DbUtil.openConnection())
            using (NpgsqlCommand cmd = new NpgsqlCommand("select * from m_hanyo where mst_kbn = @kbn and han_cd = @cd", conn))
            {
                // Null keys are sent as "", so they match only rows whose key is an empty string.
                cmd.Parameters.AddWithValue("kbn", mstKbn ?? "");
                cmd.Parameters.AddWithValue("cd", hanCd ?? "");
                ArrayList rows = DbUtil.readRows(cmd);
                // Only the first matching row is returned; when nothing matches the result is
                // null.
                return rows.Count > 0 ? (Hashtable)rows[0] : null;
            }
        }
    }
}
