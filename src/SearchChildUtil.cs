/*
 * Opens SearchChildForm as a modal code picker and writes the chosen code back, either into a grid
 * cell (viewList) or into a form field through the logic object (view). Both return false and
 * change nothing when the picker returns an empty code, or when changeOnly is set and the code
 * equals the current value. On a change they store the code and raise the named form event through
 * the logic object, then return true; viewList also positions the picker beside the cell and fills
 * or clears related columns.
 */
using System;

using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public abstract class SearchChildUtil
    {
        public static bool viewList(BaseSimpleLogic oLogic, BaseForm oForm, string gridFieldId, int rowNo, string parentColId, SortedList sList, string dstColId, string subColId, string raiseEventId, string initStr, string ppColId, string ssColId, string currentValue)
        {
            // Defaults changeOnly to true, so picking the code already in the cell changes
            // nothing.
            return viewList(oLogic, oForm, gridFieldId, rowNo, parentColId, sList, dstColId, subColId, raiseEventId, initStr, ppColId, ssColId, currentValue, true);
        }

        /// <summary>
        /// ツリー型のチャイルド検索を行う(入力補完なし)
        /// </summary>
        /// <param name="oLogic">ロジック</param>
        /// <param name="oForm">フォーム</param>
        /// <param name="gridFieldId">対象フィールドID</param>
        /// <param name="rowNo">対象行</param>
        /// <param name="parentColId">編集対象列ID</param>
        /// <param name="sList">チャイルド検索元リスト</param>
        /// <param name="dstColId">入力結果反映対象列ID</param>
        /// <param name="subColId">初期化対象列ID</param>
        /// <param name="raiseEventId">発生させるイベントID</param>
        /// <param name="initStr">イベント発生に使用する文字列(あいまい検索時に使用)</param>
        /// <param name="ppColId">編集対象コードの親コード取得対象列</param>
        /// <param name="ssColId">編集対象コードのひもづくコード取得対象列</param>
        /// <param name="currentValue">編集前の状態を示すキー文字列</param>
        public static bool viewList(BaseSimpleLogic oLogic, BaseForm oForm, string gridFieldId, int rowNo, string parentColId, SortedList sList, string dstColId, string subColId, string raiseEventId, string initStr,string ppColId,string ssColId,string currentValue, bool changeOnly)
        {
            // Passes a null limitList, so the picker gets no _limitCodeList.
            return viewList(oLogic,oForm,gridFieldId,rowNo,parentColId,sList,dstColId,subColId,raiseEventId,initStr, ppColId,ssColId,currentValue,changeOnly,null);
        }

        public static bool viewList(BaseSimpleLogic oLogic, BaseForm oForm, string gridFieldId, int rowNo, string parentColId, SortedList sList, string dstColId, string subColId, string raiseEventId, string initStr, string ppColId, string ssColId, string currentValue, bool changeOnly,SortedList limitList)
        {
            string hanCd = "";
            BaseGrid listObj = (BaseGrid)oForm.getControl(gridFieldId);
            DataGridViewRow dgvRow = listObj.Rows[rowNo];
            SearchChildForm childForm = new SearchChildForm();
            childForm.target = listObj;
            childForm._codeList = sList;
            childForm._limitCodeList = limitList;
            childForm.hintMode = true;
            // initStr is trimmed and upper-cased into the picker's starting value; a null initStr
            // throws.
            childForm.nowValue = initStr.Trim().ToUpper();
            childForm.curValue = currentValue;

            // 描画位置を探索実施フィールドに合わせる
            int y = listObj.Top;
            int x = listObj.Left;
            Control pc = listObj.Parent;
            // Adds the Top and Left of every ancestor up to the top-level form, whose own position
            // is in screen coordinates.
            while (pc != null)
            {
                y += pc.Top;
                x += pc.Left;
                pc = pc.Parent;
            }
            DataGridViewCell c = dgvRow.Cells[dstColId];
            Rectangle r = listObj.GetCellDisplayRectangle(c.ColumnIndex, c.RowIndex, false);

            childForm.directPosFlg = true;
            // The picker's top aligns with the cell's top, and its left is the cell's right edge
            // (cell X plus cell width), so it opens beside the target cell.
            childForm.directPosTop = y + r.Location.Y;
            childForm.directPosLeft = x + r.Location.X + c.Size.Width;
            childForm.multiSearch = true;

            childForm.ShowDialog();
            // The chosen values are plain fields, still readable once the window is released.
            childForm.Dispose();
            hanCd = childForm.hanCd;

            // An empty code means nothing was chosen.
            if (string.Empty.Equals(hanCd))
            {
                return false;
            }
            // The current value is compared in its string form from getCellString.
            if (hanCd.Equals(listObj.getCellString(dgvRow.Cells[dstColId].Value)))
            {
                if (changeOnly)
                {
                    return false;
                }
            }
            dgvRow.Cells[dstColId].Value = hanCd;
            // rowNo is recorded on the grid before the related columns change and before the event
            // is raised.
            listObj.setEventRowNo(rowNo);

            // Optional columns: parentColId receives the picker's pKey, ppColId its ppKey, and
            // subColId is cleared to "". An empty id skips that step.
            if (!string.IsNullOrEmpty(parentColId))
            {
                dgvRow.Cells[parentColId].Value = childForm.pKey;
            }
            if (!string.IsNullOrEmpty(ppColId))
            {
                dgvRow.Cells[ppColId].Value =childForm.ppKey;
            }
            if (!string.IsNullOrEmpty(subColId))
            {
                dgvRow.Cells[subColId].Value = "";
            }
            if (!string.IsNullOrEmpty(raiseEventId))
            {
                // 入力補完用のイベント発生
                oLogic.checkFormEvent(raiseEventId);
            }

            // The grid's edit and focus values are refreshed only after every cell has been set
            // and the event has run.
            listObj.refreshEditValue();
            listObj.refreshFocusValue();
            return true;
        }

        /// <summary>
        /// ツリー型のチャイルド検索を行う(入力補完なし)
        /// </summary>
        /// <param name="oLogic">ロジック</param>
        /// <param name="oForm">フォーム</param>
        /// <param name="oCtl">検索起動コントロール</param>
        /// <param name="sList">チャイルド検索元リスト</param>
        /// <param name="dstFieldId">入力結果反映対象フィールドID</param>
        /// <param name="raiseEventId">発生させるイベントID</param>
        /// <param name="initStr">イベント発生に使用する文字列(あいまい検索時に使用)</param>
        /// <param name="currentValue">編集対象コードのひもづくコード(編集時検索用)</param>
        public static bool view(BaseSimpleLogic oLogic, BaseForm oForm, Control oCtl, SortedList sList, string dstFieldId, string raiseEventId, string initStr, string currentValue, bool changeOnly)
        {
            return view(oLogic, oForm, oCtl, sList, dstFieldId, raiseEventId, initStr, currentValue, changeOnly, false);
        }

        public static bool view(BaseSimpleLogic oLogic, BaseForm oForm, Control oCtl, SortedList sList, string dstFieldId, string raiseEventId, string initStr, string currentValue, bool changeOnly, bool btnMode)
        {
            string hanCd = "";
            SearchChildForm childForm = new SearchChildForm();
            childForm.target = oCtl;
            childForm._codeList = sList;
            childForm.hintMode = true;
            // Same flow as viewList but with no direct position set; the picker gets oCtl as its
            // target.
            childForm.nowValue = initStr.Trim().ToUpper();
            childForm.curValue = currentValue;
            childForm.multiSearch = true;
            // btnMode is passed through to the picker; the shorter overload sets it to false.
            childForm.btnMode = btnMode;
            
            childForm.ShowDialog();
            childForm.Dispose();

            hanCd = childForm.hanCd;

            if (string.Empty.Equals(hanCd))
            {
                return false;
            }
            // Both the comparison and the update go through oLogic's field accessors by dstFieldId
            // rather than through the control.
            if (hanCd.Equals(oLogic.getFieldString(dstFieldId)))
            {
                if (changeOnly)
                {
                    return false;
                }
            }
            oLogic.setFieldString(dstFieldId, hanCd);

            if (!string.IsNullOrEmpty(raiseEventId))
            {
                // 入力補完用のイベント発生
                oLogic.checkFormEvent(raiseEventId);
            }

            return true;
        }
    }
}
