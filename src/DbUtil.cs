/*
 * Opens PostgreSQL connections from the dbConnection setting and turns query results into lists of
 * Hashtables keyed by column name. selectDb and updateDb run literal SQL text, and each opens and
 * disposes its own connection. readRows works on any command whose connection is already open. The
 * string helpers convert database values to text and prepare values for embedding in SQL text.
 */
using System;
using System.Collections;
using System.Data;
using Npgsql;

namespace torrelio
{
    /// <summary>
    /// データベースアクセス (PostgreSQL, 設定 dbConnection)
    /// </summary>
    public class DbUtil
    {
        /// <summary>
        /// 設定 dbConnection から接続を開く
        /// </summary>
        public static NpgsqlConnection openConnection()
        {
            // The caller owns the returned open connection and must dispose it.
            NpgsqlConnection conn = new NpgsqlConnection(ConfigUtil.getAppConfig("dbConnection"));
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 検索結果を列名をキーとする Hashtable の一覧にする (NULL は null)
        /// </summary>
        public static ArrayList readRows(NpgsqlCommand cmd)
        {
            // One Hashtable per row, in read order, and an empty list when there are no rows. If
            // two columns share a name, the later column's value replaces the earlier one in that
            // row.
            ArrayList list = new ArrayList();
            using (NpgsqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    Hashtable row = new Hashtable();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    list.Add(row);
                }
            }
            return list;
        }

        public static ArrayList selectDb(string sql)
        {
            using (NpgsqlConnection conn = openConnection())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                return readRows(cmd);
            }
        }

        public static bool updateDb(string sql)
        {
            using (NpgsqlConnection conn = openConnection())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
            {
                cmd.ExecuteNonQuery();
                // Returns true whenever ExecuteNonQuery returns; a failure surfaces as an
                // exception, not false.
                return true;
            }
        }

        public static string getDbString(object value)
        {
            // Trims after conversion, so "  A  " gives "A", and null or DBNull gives "".
            return getDbStringNoTrim(value).Trim();
        }

        public static string getDbStringNoTrim(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "";
            }
            return value.ToString();
        }

        /// <summary>
        /// '…' の中に置く文字列 (引用符を重ねる)
        /// </summary>
        public static string sqlString(string value)
        {
            // Only doubles single quotes, so it's becomes it''s; the caller adds the surrounding
            // quotes.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 空文字は null
        /// </summary>
        public static string sqlNullValue(string value)
        {
            // Returns the SQL keyword null for null or "". Any other text comes back unchanged and
            // unquoted, so a string value must be quoted by the caller.
            return string.IsNullOrEmpty(value) ? "null" : value;
        }
    }
}
