/*
 * Opens a search form pre-filled from the caller's fields and the grid's current row, then writes
 * the chosen code into a grid column. For a multi-selection, it also writes the extra codes into
 * rows inserted below. Values flow from the owner form into oForm.initValues, come back through
 * logic.getSearchValue and SelectedAllValues, and are cut at the form's key separator before being
 * written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 検索ツールクラス
    /// </summary>
    public abstract class SearchTools
    {
        /// <summary>
        /// 起動引数付きのSearchサービス呼び出し処理
        /// </summary>
        /// <param name="logic">呼出元フォームのロジッククラス</param>
        /// <param name="ownerForm">呼出元フォーム</param>
        /// <param name="oForm">呼出先フォームのフォームクラス</param>
        /// <param name="listFieldId">リストID</param>
        /// <param name="colIdList">[0]:検索項目ID [1]:リスト項目ID</param>
        /// <param name="fieldIdList">[0]:検索項目ID [1]:フィールド項目ID</param>
        /// <param name="resColId">[結果返却用の列ID</param>
        /// <param name="raiseEventId">検索末のイベント発火ID</param>
        /// <param name="multiFlg">多選択利用フラグ</param>
        /// <returns></returns>
        public static string searchWithListParams(BaseSimpleLogic logic, BaseForm ownerForm,
                                                    BaseSearchForm oForm,
                                                    string listFieldId, ArrayList colIdList,
                                                    ArrayList fieldIdList,
                                                    string resColId,
                                                    string raiseEventId,
                                                    Boolean multiFlg)
        {
            string rslt = "";

            Hashtable initValues = new Hashtable();
            ArrayList initOrders = new ArrayList();

            //呼び出し元フォームの項目ここから
            if (fieldIdList != null)
            {
                // Each fieldIdList entry is {search id, caller field id}. Empty caller values are
                // skipped, so the search form gets only the fields that are filled.
                foreach (string[] ids in fieldIdList)
                {
                    if (string.IsNullOrEmpty(logic.getFieldString(ids[1])))
                    {
                        continue;
                    }

                    initValues.Add(ids[0], logic.getFieldString(ids[1]));
                    // initOrders keeps the order in which values were added, which the Hashtable
                    // does not keep.
                    initOrders.Add(ids[0]);
                }
            }

            // Each colIdList entry is {search id, list column id}, read from the list's current
            // row. Hashtable.Add throws on a search id already added by either list, so ids must
            // be distinct across both lists.
            foreach (string[] ids in colIdList)
            {
                if (string.IsNullOrEmpty(logic.getListFieldString(listFieldId, ids[1])))
                {
                    continue;
                }
                initValues.Add(ids[0], logic.getListFieldString(listFieldId, ids[1]));
                initOrders.Add(ids[0]);
            }

            // Initial values are assigned only when at least one was found; otherwise oForm's
            // initValues is left as it was.
            if (initValues.Count > 0)
            {
                oForm.initValues = initValues;
                oForm.initValuesOrder = initOrders;
            }

            //呼出先フォームの呼び出し
            rslt = logic.getSearchValue(oForm);
            //呼出先フォームの呼び出しここまで

            if (!string.IsNullOrEmpty(rslt))
            {
                BaseGrid oGrid = (BaseGrid)ownerForm.getControl(listFieldId);

                bool checkFlg = false;
                // With more than one selection, rslt becomes the first entry of SelectedAllValues
                // in its sorted order. With one selection or none, the value from getSearchValue
                // is kept.
                SortedList selectList = oForm.SelectedAllValues;

                if (selectList != null)
                {
                    checkFlg = (selectList.Count > 1);

                    if (checkFlg == true)
                    {
                        foreach (string selectValue in selectList.Values)
                        {
                            rslt = selectValue;
                            break;
                        }
                    }
                }

                // Only the text before the first separator is written. Example: separator "|" and
                // "A01|Widget" give "A01".
                string sepStr = oForm.SelectedKeySeparator;

                string val = rslt;
                if (rslt.IndexOf(sepStr) >= 0)
                {
                    string[] ids = rslt.Split(new string[] { sepStr }, StringSplitOptions.None);

                    val = ids[0];
                }

                // When the event row is the grid's new-row placeholder, a real row is added before
                // the value is written.
                if (oGrid.Rows[oGrid.getEventRowNo()].IsNewRow)
                {
                    oGrid.Rows.Add();
                }

                logic.setListFieldString(listFieldId, resColId, val);

                // The event runs before the focus value is refreshed, so its handlers see the
                // newly written code.
                if (!string.IsNullOrEmpty(raiseEventId))
                {
                    ownerForm.checkFormEvent(raiseEventId);
                    oGrid.refreshFocusValue();
                }

                // The extra selections are written later through BeginInvoke, after this method
                // has refreshed and focused the first row. Example: three selections on event row
                // 4 put the first in row 4 now; later, two rows are inserted at 5, and rows 5 and
                // 6 get the second and third.
                if (multiFlg == true && checkFlg == true)
                {
                    ownerForm.BeginInvoke(new MethodInvoker(delegate()
                    {
                        try
                        {
                            int curIndex = 0;
                            foreach (string selectValue in selectList.Values)
                            {
                                if (curIndex > 0)
                                {
                                    int insertRow = oGrid.getEventRowNo();
                                    insertRow++;

                                    if (curIndex == 1)
                                    {
                                        // Rows for all remaining selections are inserted once, on
                                        // the second value, and each later value moves the event
                                        // row down by one.
                                        oGrid.insertRow(insertRow, selectList.Count - 1);
                                    }

                                    oGrid.setEventRowNo(insertRow);
                                    string val2 = selectValue;

                                    if (selectValue.IndexOf(sepStr) >= 0)
                                    {
                                        string[] ids2 = selectValue.Split(new string[] { sepStr }, StringSplitOptions.None);

                                        val2 = ids2[0];
                                    }

                                    logic.setListFieldString(listFieldId, resColId, val2);

                                    if (!string.IsNullOrEmpty(raiseEventId))
                                    {
                                        ownerForm.checkFormEvent(raiseEventId);
                                    }
                                }

                                curIndex++;
                            }
                        }
                        catch
                        {
                            //多選択で画面の表示を崩したくないので無視
                        }
                    }));
                }

                oGrid.refreshEditValue();
                logic.setListFieldFocus(listFieldId, oGrid.getEventRowNo(), resColId);
            }

            // Returns the raw first selection, including any part after the separator, or "" when
            // nothing was chosen.
            return rslt;
        }
    }
}
