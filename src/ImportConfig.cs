/*
 * Builds an import definition from code-management category "97" and the matching m_hanyo rows.
 * load first reads the scalar settings (table, start row, key column, key IDs, work and commit
 * targets, encoding) through CodeUtil.getValue. It then fills fieldMap, keyed by field ID, and
 * sortfieldIdList, keyed by zero-padded field number, from every row whose han_cd starts with the
 * definition ID. The parameterless constructor leaves all fields at their defaults until load is
 * called.
 */
using System.Collections;

namespace torrelio
{
    /// <summary>
    /// 取込定義(コード管理：97)
    /// </summary>
    public class ImportConfig
    {
        /// <summary>テーブルID</summary>
        public string tableId;

        /// <summary>取込み項目のHashMap</summary>
        /// <remarks>
        /// ハッシュマップに格納すると、直感的でないインデックスやオフセットを使わずに、
        /// プログラミング言語のデータ型でデータにアクセスできるようになりますが、あくまでもオブジェクトの配列です。
        /// 
        /// 例:
        /// KEY        VALUE
        /// "seq_no" : fields[1],  //こうすると配列でなく、seq_noとでアクセスできる。
        /// </remarks>
        public Hashtable fieldMap;

        /// <summary>取込みを開始する行</summary>
        public int startRow;

        /// <summary>キーの項目番号</summary>
        public int keyColNo;

        /// <summary>キー項目群</summary>
        public string[] keyIds;

        /// <summary>一時取込み先</summary>
        public string workStoredId;

        /// <summary>本取込み先</summary>
        public string commitStoredId;

        /// <summary>エンコードタイプ</summary>
        public string encodingType;

        /// <summary>ソートリスト</summary>
        public SortedList sortfieldIdList;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public ImportConfig()
        {
        }

        /// <summary>
        /// コンストラク
        /// </summary>
        /// <param name="pid">取込定義ID</param>
        public ImportConfig(string pid)
        {
            // All loading happens here, so any parse failure or duplicate key inside load surfaces
            // as an exception from the constructor.
            load(pid);
        }

        #region メソッド

        /// <summary>
        /// 取込定義(コード管理：97)を取得する
        /// </summary>
        /// <param name="pid">取込定義ID</param>
        public void load(string pid)
        {
            this.tableId = CodeUtil.getValue("97", pid, "koumoku1");
            // int.Parse throws if the stored value is empty or not numeric, so koumoku4 and
            // koumoku5 must always hold integers.
            this.startRow = int.Parse(CodeUtil.getValue("97", pid, "koumoku4"));
            this.keyColNo = int.Parse(CodeUtil.getValue("97", pid, "koumoku5"));
            string keyIds = CodeUtil.getValue("97", pid, "koumoku6");
            // keyIds stays null when koumoku6 is empty. Items are not trimmed, so "a, b" yields
            // "a" and " b".
            if (!string.IsNullOrEmpty(keyIds))
            {
                this.keyIds = keyIds.Split(',');
            }
            this.workStoredId = CodeUtil.getValue("97", pid, "koumoku2");
            this.commitStoredId = CodeUtil.getValue("97", pid, "koumoku3");
            this.encodingType = CodeUtil.getValue("97", pid, "koumoku12");

            // 取込項目マップ
            this.fieldMap = new Hashtable();
            this.sortfieldIdList = new SortedList();
            string sql = "select * from m_hanyo";
            sql += " where mst_kbn = 'AY'";
            // Single quotes are doubled so the ID embeds as a SQL literal. The "-%" pattern
            // matches codes such as "P1-01" when the ID is "P1".
            sql = sql + " and han_cd like '" + (pid ?? string.Empty).Replace("'", "''") + "-%'";
            sql += " order by sort_key, han_cd";
            ArrayList arry =  DbUtil.selectDb(sql);
            foreach (Hashtable row in arry)
            {
                string fieldId = DbUtil.getDbString(row["koumoku3"]);
                int fieldNo = int.Parse(DbUtil.getDbString(row["koumoku2"]));
                string fieldType = DbUtil.getDbString(row["koumoku4"]);
                string defName = DbUtil.getDbString(row["han_name"]);

                // Hashtable.Add throws on a duplicate field ID. The fourth argument is passed as
                // -1 for every item.
                this.fieldMap.Add(fieldId, new ImportStdItem(fieldNo, fieldId, fieldType, -1, defName));
                // Seven-digit padding makes string order equal numeric order: 5 becomes "0000005"
                // and sorts before 12 ("0000012"). A repeated field number makes SortedList.Add
                // throw.
                this.sortfieldIdList.Add(fieldNo.ToString("0000000"), fieldId);
            }
        }
        #endregion
    }
}
