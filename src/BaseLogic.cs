/*
 * Runs SQL either through DbUtil on a separate connection or, once beginTran has set transaction
 * and tranConnection, as a command bound to that open transaction, so statements issued between
 * begin and commit or rollback share one unit of work.
 */
using System;
using System.Collections;
using Npgsql;

namespace torrelio
{
    /// <summary>
    /// ロジック 親クラス: 開いているトランザクションがあればその接続を使う
    /// </summary>
    public class BaseLogic
    {
        protected NpgsqlConnection tranConnection;
        protected NpgsqlTransaction transaction;

        /// <summary>
        /// SQL を実行する (トランザクション中はその中で、外では単独で確定)
        /// </summary>
        public bool executeCommit(string sql)
        {
            if (transaction == null)
            {
                return DbUtil.updateDb(sql);
            }
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, tranConnection, transaction))
            {
                cmd.ExecuteNonQuery();
            }
            // Inside a transaction the affected row count is ignored and true is returned.
            return true;
        }

        public ArrayList selectDb(string sql)
        {
            if (transaction == null)
            {
                return DbUtil.selectDb(sql);
            }
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, tranConnection, transaction))
            {
                return DbUtil.readRows(cmd);
            }
        }
    }
}
