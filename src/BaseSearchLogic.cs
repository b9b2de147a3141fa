/*
 * Drives a search screen: init prefills fields from initValues, search rebuilds the session from
 * the inputs and fills grdList from the script section of that name, and select turns the chosen
 * rows into key strings. Subclasses hook in through prepareSearch, which can cancel a search,
 * beginSearch and beginSelect around the grid fill, and getKeyFieldId for the key columns. Results
 * travel back in SelectedAllValues and DialogResult, which getSearchValue reads after ShowDialog
 * returns.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 検索画面ロジック 親クラス: 条件で一覧 (grdList) を検索し、選択モードでは選んだ行のキーを返す
    /// </summary>
    public class BaseSearchLogic : BaseSimpleLogic {
        /// <summary>
        /// Hides the base field with the search-form type; the base constructor still sets its own
        /// thisForm, so both point at the same form.
        /// </summary>
        protected new BaseSearchForm thisForm;
        public BaseSearchLogic(BaseSearchForm f):base(f){ thisForm = f; }
        protected virtual bool prepareSearch(){return true;}
        protected virtual void beginSearch(){}
        protected virtual void beginSelect(){}

        /// <summary>
        /// 選んだ行のキーになる列 ("a,b" のようにカンマ区切り)
        /// </summary>
        protected virtual string getKeyFieldId(){return null;}

        /// <summary>
        /// 初期化: 開いた側から渡された initValues を同じ Name の項目に入れる
        /// </summary>
        public new void init()
        {
            base.init();
            if (thisForm.initValues != null)
            {
                foreach (DictionaryEntry ent in thisForm.initValues)
                {
                    // Keys and values must be strings because of the casts; a key with no matching
                    // control is skipped.
                    setFieldString((string)ent.Key, (string)ent.Value);
                }
            }
        }

        /// <summary>
        /// 検索: セッションを作り直して入力を写し、prepareSearch が通れば grdList の節で一覧を作る
        /// </summary>
        /// <param name="isShowMessage">0件のとき HMSVCOMN_05 を出す</param>
        public void search(bool isShowMessage)
        {
            createSession();
            setInput();
            if (!prepareSearch())
            {
                return;
            }
            beginSearch();
            searchGrid("grdList", isShowMessage, false);
            beginSelect();
        }

        /// <summary>
        /// 選択 (選択モードのみ): 選んだ行 (無ければ現在行) のキーを行順に SelectedAllValues に入れ、OK で閉じる
        /// </summary>
        public void select()
        {
            if (!thisForm.SelectMode)
            {
                return;
            }
            BaseGrid oGrid = (BaseGrid)thisForm.getControl("grdList");
            if (String.IsNullOrEmpty(thisForm.SelectedKeySeparator))
            {
                thisForm.SelectedKeySeparator = "/";
            }
            string keyId = getKeyFieldId();
            // With no key columns the first grid column is the key; e.g. "code, branch" gives two
            // columns, which getRowKey trims.
            string[] keyAry = String.IsNullOrEmpty(keyId) ? new string[] { oGrid.Columns[0].Name } : keyId.Split(',');

            // Keyed by row index, so each row appears once however many of its cells are selected,
            // and rows come out in ascending order.
            SortedList rowNos = new SortedList();
            foreach (DataGridViewCell cell in oGrid.SelectedCells)
            {
                rowNos[cell.RowIndex] = cell.RowIndex;
            }
            if (rowNos.Count == 0 && oGrid.CurrentCell != null)
            {
                rowNos[oGrid.CurrentCell.RowIndex] = oGrid.CurrentCell.RowIndex;
            }
            SortedList values = new SortedList();
            foreach (int rowNo in rowNos.Keys)
            {
                string key = getRowKey(oGrid, rowNo, keyAry, thisForm.SelectedKeySeparator);
                if (!String.IsNullOrEmpty(key))
                {
                    // Rows giving an empty key, such as the new-row placeholder, are left out.
                    values.Add(rowNo, key);
                }
            }
            if (values.Count == 0)
            {
                return;
            }
            thisForm.SelectedAllValues = values;
            thisForm.DialogResult = DialogResult.OK;
            if (!thisForm.Modal)
            {
                thisForm.Close();
            }
        }
    }
}
