/*
 * Adds two groups of helpers to the base entry logic for an entry form. One group paints the mode
 * label and window color for new, update and delete modes. The other opens a search form prefilled
 * from form fields or grid cells. It keeps the first part of the returned key, writes it into a
 * field or grid cell, and raises that control's events. Grid helpers also reload saved column
 * widths, insert rows imported from Excel, and step through rows that match the "cond_" condition
 * fields. Between calls, saveCondValues carries the previous conditions so that repeating a search
 * finds the next match.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

namespace torrelio {
    #region 入力系
    public abstract class EntryLogic : BaseEntryLogic {
        /// <summary>
        /// ウィンドウ背景色
        /// </summary>
        /// <returns></returns>
        protected virtual Color getWindowBackColor() {
            return SystemColors.Window;
        }
        /// <summary>
        /// メンテ画面
        /// </summary>
        protected BaseEntryForm mainteForm = null;

        /// <summary>
        /// 一覧条件サーチ用にポイントが移動された時の値
        /// </summary>
        protected String saveCondValues = "";

        public EntryLogic(BaseEntryForm _thisForm)
            : base(_thisForm) {
            // mainteForm is the same form passed to the base, kept with its entry type so refMode
            // and the mode_disp control can be reached.
            mainteForm = _thisForm;
        }

        /// <summary>
        /// The form must hold a BaseTextBox named mode_disp for the cast to succeed. Text and
        /// colors go to that box, while wCol becomes the window background through setBackColor.
        /// </summary>
        private void setModeView(String sMode, Color fCol, Color bCol, Color wCol) {
            BaseTextBox oBase = (BaseTextBox)mainteForm.getControl("mode_disp");
            oBase.ForeColor = fCol;
            oBase.BackColor = bCol;
            oBase.Value = sMode;
            setBackColor(wCol);
        }

        protected override void beginEntryNew() {
            setNewModeView();
        }

        /// <summary>
        /// NEW does nothing here because beginEntryNew already sets the new-mode view. Any REFMODE
        /// value not listed leaves the view as it is.
        /// </summary>
        protected override void beginEntryNone() {
            switch (mainteForm.refMode) {
                case EntryInf.REFMODE.NEW:
                    break;
                case EntryInf.REFMODE.UPD:
                    setUpdModeView();
                    break;
                case EntryInf.REFMODE.DEL:
                    setDelModeView();
                    break;
            }
        }
        protected void setNewModeView() {
            setModeView("新規", Color.White, Color.Blue, getWindowBackColor());
        }
        protected void setUpdModeView() {
            setModeView("修正", Color.White, Color.Green, getWindowBackColor());
        }
        protected void setDelModeView() {
            // Delete is the only mode that ignores getWindowBackColor and turns the window red.
            setModeView("削除", Color.White, Color.Red, Color.Red);
        }

        /// <summary>
        /// サーチ型のフィールドのサーチ実行
        /// </summary>
        /// <param name="oForm"></param>
        /// <param name="fieldIds"></param>
        /// <param name="resFieldId"></param>
        public void searchWithParams(BaseSearchForm oForm, String[] fieldIds, String resFieldId) {
            ArrayList fieldIdList = new ArrayList();
            if (fieldIds != null) {
                foreach (String fieldId in fieldIds) {
                    fieldIdList.Add(new String[] { fieldId, fieldId });
                }
            }
            searchWithParams(oForm, fieldIdList, resFieldId);
        }

        /// <summary>
        /// サーチ型のフィールドのサーチ実行
        /// </summary>
        /// <param name="oForm"></param>
        /// <param name="fieldIdList"></param>
        /// <param name="resFieldId"></param>
        public void searchWithParams(BaseSearchForm oForm, ArrayList fieldIdList, String resFieldId) {
            Hashtable searchParams = new Hashtable();
            if (fieldIdList != null) {
                foreach (String[] fieldIds in fieldIdList) {
                    if (!String.IsNullOrEmpty(getFieldString(fieldIds[1]))) {
                        searchParams.Add(fieldIds[0], getFieldString(fieldIds[1]));
                    }
                }
            }
            // initValues is set only when something was collected. With every field empty, the
            // search form keeps whatever initValues it already had.
            if (searchParams.Count > 0) {
                oForm.initValues = searchParams;
            }
            String resValue = getSearchValue(oForm);
            if (!String.IsNullOrEmpty(resValue)) {
                String sepStr = oForm.SelectedKeySeparator;
                // The returned key can carry several parts joined by the form's separator, and
                // only the first is kept. For example, "A01/3" with separator "/" writes "A01".
                if (resValue.IndexOf(sepStr) >= 0) {
                    string[] strBuf = resValue.Split(new String[] { sepStr }, StringSplitOptions.None);
                    resValue = strBuf[0];
                }
                setFieldString(resFieldId, resValue);
                // checkEvent runs on the result control only after the value is written, so the
                // control's event handling sees the new value.
                thisForm.checkEvent(thisForm.getControl(resFieldId));
            }
        }

        /// <summary>
        /// サーチ型のリストフィールドのサーチ実行
        /// </summary>
        /// <param name="oForm"></param>
        /// <param name="listFieldId"></param>
        /// <param name="colIds"></param>
        /// <param name="resColId"></param>
        /// <param name="raiseEventId"></param>
        public void searchWithListParams(BaseSearchForm oForm, String listFieldId, String[] colIds, String resColId, String raiseEventId) {
            // The String[] overloads turn each column id into a {id, id} pair, so it is both the
            // parameter name and the grid column read. The ArrayList overloads without fieldIdList
            // pass null for it, and overloads without multiFlg pass false.
            searchWithListParams(oForm, listFieldId, colIds, resColId, raiseEventId, false);
        }
        public void searchWithListParams(BaseSearchForm oForm, String listFieldId, String[] colIds, String resColId, String raiseEventId, bool multiFlg) {
            ArrayList colIdList = new ArrayList();
            foreach (String colId in colIds) {
                colIdList.Add(new String[] { colId, colId });
            }
            searchWithListParams(oForm, listFieldId, colIdList, resColId, raiseEventId, multiFlg);
        }
        public void searchWithListParams(BaseSearchForm oForm, String listFieldId, ArrayList colIdList, String resColId, String raiseEventId) {
            searchWithListParams(oForm, listFieldId, colIdList, null, resColId, raiseEventId, false);
        }
        public void searchWithListParams(BaseSearchForm oForm, String listFieldId, ArrayList colIdList, String resColId, String raiseEventId, bool multiFlg) {
            searchWithListParams(oForm, listFieldId, colIdList, null, resColId, raiseEventId, multiFlg);
        }
        public string searchWithListParams(BaseSearchForm oForm, String listFieldId, ArrayList colIdList, ArrayList fieldIdList, String resColId, String raiseEventId) {
            return searchWithListParams(oForm, listFieldId, colIdList, fieldIdList, resColId, raiseEventId, false);
        }
        public string searchWithListParams(BaseSearchForm oForm, String listFieldId, ArrayList colIdList, ArrayList fieldIdList, String resColId, String raiseEventId, bool multiFlg) {
            // Every public list-search overload ends here. The returned string is whatever
            // SearchTools.searchWithListParams returns.
            return SearchTools.searchWithListParams(this, thisForm, oForm, listFieldId, colIdList, fieldIdList, resColId, raiseEventId, multiFlg);
        }

        /// <summary>
        /// Collects parameters from form fields first, then from grid columns. searchOrder records
        /// that insertion order, which the Hashtable does not keep, and is handed to the form as
        /// initValuesOrder.
        /// </summary>
        public string searchWithListParams_BK(BaseSearchForm oForm, String listFieldId, ArrayList colIdList, ArrayList fieldIdList, String resColId, String raiseEventId, bool multiFlg) {
            String resValue = "";

            Hashtable searchParams = new Hashtable();
            ArrayList searchOrder = new ArrayList();
            if (fieldIdList != null) {
                foreach (String[] fieldIds in fieldIdList) {
                    if (!String.IsNullOrEmpty(getFieldString(fieldIds[1]))) {
                        searchParams.Add(fieldIds[0], getFieldString(fieldIds[1]));
                        searchOrder.Add(fieldIds[0]);
                    }
                }
            }
            // Unlike fieldIdList, colIdList is used without a null check. A column parameter that
            // has the same name as a filled field parameter makes Hashtable.Add throw.
            foreach (String[] colIds in colIdList) {
                if (!String.IsNullOrEmpty(getListFieldString(listFieldId, colIds[1]))) {
                    searchParams.Add(colIds[0], getListFieldString(listFieldId, colIds[1]));
                    searchOrder.Add(colIds[0]);
                }
            }
            if (searchParams.Count > 0) {
                oForm.initValues = searchParams;
                oForm.initValuesOrder = searchOrder;
            }
            resValue = getSearchValue(oForm);

            if (!String.IsNullOrEmpty(resValue)) {
                BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);

                bool multiSelectFlg = false;
                // With more than one selection, resValue becomes the first value of
                // SelectedAllValues, a SortedList ordered by key. With one selection or none, the
                // value from getSearchValue is kept.
                SortedList selectList = oForm.SelectedAllValues;
                if (selectList != null) {
                    multiSelectFlg = selectList.Count > 1;
                    if (multiSelectFlg) {
                        foreach (String sVal in selectList.Values) {
                            resValue = sVal;
                            break;
                        }
                    }
                }

                String sepStr = oForm.SelectedKeySeparator;
                String strValue = resValue;
                if (resValue.IndexOf(sepStr) >= 0) {
                    string[] strBuf = resValue.Split(new String[] { sepStr }, StringSplitOptions.None);
                    strValue = strBuf[0];
                }
                // When the event row is the grid's uncommitted new row, a real row is added before
                // the value is written.
                if (oGrid.Rows[oGrid.getEventRowNo()].IsNewRow) {
                    oGrid.Rows.Add();
                }

                setListFieldString(listFieldId, resColId, strValue);

                // The named form event runs once for the first value, then refreshFocusValue is
                // called on the grid.
                if (!string.IsNullOrEmpty(raiseEventId)) {
                    thisForm.checkFormEvent(raiseEventId);
                    oGrid.refreshFocusValue();
                }

                // Worked case with three values selected and the event row at 4. The first value
                // has already gone into row 4 above, and the deferred loop skips it at index 0. On
                // the second value it inserts 2 rows at 5 and writes that value to row 5. On the
                // third value the event row moves to 6 and the value is written there.
                // raiseEventId runs after each write.
                if (multiFlg && multiSelectFlg) {
                    // The extra rows are filled after the current event has finished, so the grid
                    // is not changed while it is still handling the event. Any exception there is
                    // shown to the user through the form's error message.
                    thisForm.BeginInvoke(new MethodInvoker(delegate () {
                        try {
                            int loopCnt = 0;
                            foreach (String sVal in selectList.Values) {
                                if (loopCnt > 0) {
                                    int rowNo = oGrid.getEventRowNo();
                                    rowNo++;
                                    if (loopCnt == 1) {
                                        // 2項目以上は追加行
                                        oGrid.insertRow(rowNo, selectList.Count - 1);
                                    }
                                    oGrid.setEventRowNo(rowNo);

                                    string str = sVal;
                                    // Each extra value is cut at the separator in the same way as
                                    // the first.
                                    if (sVal.IndexOf(sepStr) >= 0) {
                                        string[] strBuf = sVal.Split(new String[] { sepStr }, StringSplitOptions.None);
                                        str = strBuf[0];
                                    }

                                    setListFieldString(listFieldId, resColId, str);
                                    if (!string.IsNullOrEmpty(raiseEventId)) {
                                        thisForm.checkFormEvent(raiseEventId);
                                    }
                                }
                                loopCnt++;
                            }
                        } catch (Exception ex) {
                            thisForm.parseError(ex);
                        }
                    }));
                }
                // These run right away, before the deferred rows are filled, so focus lands on
                // resColId in the first value's row.
                oGrid.refreshEditValue();
                setListFieldFocus(listFieldId, oGrid.getEventRowNo(), resColId);
            }
            // Returns the first selected key with all its parts. When that was empty, it returns
            // what getSearchValue gave.
            return resValue;
        }

        /// <summary>
        /// Uses "/" when the form gives no separator and writes the part before it; a key with no
        /// separator is written whole. The Tab keystroke sent afterwards moves focus on from the
        /// field, as a user's Tab would.
        /// </summary>
        protected void searchLoadKey(BaseSearchForm oForm, String resFieldId) {
            String resValue = getSearchValue(oForm);

            if (!String.IsNullOrEmpty(resValue)) {
                String sepStr = "/";
                if (!String.IsNullOrEmpty(oForm.SelectedKeySeparator)) {
                    sepStr = oForm.SelectedKeySeparator;
                }
                String[] strBuf = resValue.Split(new String[] { sepStr }, StringSplitOptions.None);

                setFieldString(resFieldId, strBuf[0]);
                SendKeys.Send("{TAB}");
            }
        }

        /// <summary>
        /// Walks every control of the form and reloads stored column widths only for grids whose
        /// SaveColumnSize is set.
        /// </summary>
        protected void loadAllListColSize() {

            System.Collections.IEnumerator iEnumerator = thisForm.AllControls.GetEnumerator();
            while (iEnumerator.MoveNext()) {
                object oObject = iEnumerator.Current;
                if (oObject is BaseGrid) {
                    BaseGrid oGrid = ((BaseGrid)oObject);
                    if (oGrid.SaveColumnSize) {
                        oGrid.loadColSize();
                    }
                }
            }
        }

        /// <summary>
        /// Puts imported records into the grid starting at the current row and writes each record's
        /// columns one by one. Returns false, with the grid untouched, when the import yields null
        /// or no records.
        /// </summary>
        protected bool loadListItemsFromImportExcel(String pid, String gridFieldId, String baseColId) {

            ArrayList attrList = new ArrayList();

            // attrList goes in empty, and after the call the loop below reads it as the list of
            // column names for each record.
            ArrayList resList = ImportUtil.importExcelSimple(pid, "", attrList);

            if (resList == null) {
                return false;
            }
            if (resList.Count == 0) {
                return false;
            }

            BaseGrid oGrid = (BaseGrid)thisForm.getControl(gridFieldId);

            int nowRow = 0;
            if (oGrid.CurrentCell != null) {
                nowRow = oGrid.CurrentCell.RowIndex;
            }
            int setRow = nowRow;
            setListFieldFocus(gridFieldId, setRow, baseColId);

            int listLength = oGrid.RowCount;

            // Example: with RowCount 6 and the current row at 5 (the last), resList.Count rows are
            // appended. With the current row at 2, that many rows are inserted at 2.
            if (setRow >= listLength - 1) {
                // 末尾行ならば追加
                oGrid.Rows.Add(resList.Count);
            } else {
                // 現在行以後に挿入
                oGrid.insertRow(setRow, resList.Count);
            }

            foreach (Hashtable valueAtts in resList) {
                // The event row and focus move to each target row before its cells are written.
                oGrid.setEventRowNo(setRow);
                setListFieldFocus(gridFieldId, setRow, baseColId);

                foreach (String attr in attrList) {
                    String value = valueAtts[attr].ToString();
                    // Empty values and read-only cells are skipped. Each write is followed by
                    // raiseCurrentRowEvent for that column.
                    if (!String.IsNullOrEmpty(value)) {
                        if (!oGrid.Rows[setRow].Cells[attr].ReadOnly) {
                            setListFieldString(gridFieldId, attr, value);
                            oGrid.raiseCurrentRowEvent(attr);
                        }
                    }
                }

                setRow++;
            }

            // Focus returns to the row where the import began.
            setListFieldFocus(gridFieldId, nowRow, baseColId);
            focusField(gridFieldId);
            return true;
        }

        /// <summary>
        /// 画面上部の一覧条件でサーチ
        /// </summary>
        /// <param name="condMap"></param>
        protected bool searchEntryListProc(String gridFieldId, SortedList condMap, bool nextFlg, String baseColId) {
            // Scans the rows as a ring, starting at row 0, or at the row after the current one
            // when nextFlg is set. It stops at the first visible, committed row where any one
            // non-empty condition matches. condMap values are {column id, type}. Type "like"
            // matches when the cell contains the text of field "cond_" + column; any other type
            // needs an exact match. Example: with 5 rows, the current row at 3 and nextFlg set,
            // rows 4, 0, 1, 2 and 3 are each checked once.
            bool found = false;
            String keyField = "";
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(gridFieldId);

            int nowRow = 0;
            if (nextFlg) {
                if (oGrid.CurrentCell != null) {
                    nowRow = oGrid.CurrentCell.RowIndex + 1;
                }
            }
            // Starting past the end, such as the row after the last one, wraps to row 0.
            if (nowRow >= oGrid.RowCount) {
                nowRow = 0;
            }

            int setRow = nowRow;
            do {
                DataGridViewRow row = oGrid.Rows[setRow];
                if (row.Visible) {
                    if (!row.IsNewRow) {
                        foreach (String[] condMapVal in condMap.Values) {
                            keyField = condMapVal[0];
                            String condType = condMapVal[1];
                            String condValue = getFieldString("cond_" + keyField);
                            if (!String.IsNullOrEmpty(condValue)) {
                                String val = oGrid.getCellString(row.Cells[keyField].Value);
                                if ("like".Equals(condType)) {
                                    if (val.IndexOf(condValue) >= 0) {
                                        found = true;
                                        break;
                                    }
                                } else {
                                    if (condValue.Equals(val)) {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // The break leaves setRow on the matching row, which is then focused.
                        if (found) {
                            break;
                        }
                    }
                }
                setRow++;
                if (setRow >= oGrid.RowCount) {
                    setRow = 0;
                }
            } while (nowRow != setRow);

            if (found) {
                setListFieldFocus(gridFieldId, setRow, baseColId);
                focusField(gridFieldId);
            }
            return found;
        }

        /// <summary>
        /// Builds a signature of all condition values joined by "/" to tell a repeated search from
        /// a new one. For example, three conditions with only the first filled with "abc" give
        /// "abc//".
        /// </summary>
        protected void searchEntryList(String gridFieldId, SortedList condMap, String baseColId) {
            String condValues = "";
            bool noCond = false;
            foreach (String[] condMapVal in condMap.Values) {
                String keyField = condMapVal[0];
                String condValue = getFieldString("cond_" + keyField);
                if (!String.IsNullOrEmpty(condValue)) {
                    noCond = true;
                }
                condValues += condValue + "/";
            }

            if (!noCond) {
                // 条件無しならば条件項目にフォーカス移動し終了
                saveCondValues = "";
                // condMap[0] looks up the SortedList entry whose key is 0, not the first entry by
                // position, and focuses that entry's "cond_" field.
                this.focusField("cond_" + ((String[])condMap[0])[0]);
                return;
            }

            // 前回一覧条件が変わっていないかを確認し、
            // もし変わっていなければ、次項を検索
            bool nextFlg = false;
            // saveCondValues holds the previous signature. If the conditions are unchanged, the
            // search continues from the row after the current one. If they changed, the new
            // signature is saved and the search starts again from row 0.
            if (saveCondValues.Equals(condValues)) {
                nextFlg = true;
            } else {
                saveCondValues = condValues;
            }

            // 条件に合う最初の項目を見つける
            if (!searchEntryListProc(gridFieldId, condMap, nextFlg, baseColId)) {
                // Shown when no row matches after a full pass around the ring.
                MessageUtil.showMessage("HMSVCOMN_05");
            }
        }

    }

    #endregion


}
