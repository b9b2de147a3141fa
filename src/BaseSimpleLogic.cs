using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 画面ロジック 親クラス
    /// </summary>
    public class BaseSimpleLogic : BaseLogic
    {
        protected BaseForm thisForm;

        public BaseSimpleLogic(BaseForm f)
        {
            thisForm = f;
            if (f != null)
            {
                // 画面からロジックへ (setKeys がセッションに書く)
                f.formLogic = this;
            }
        }

        protected virtual ISearchForm getSearchForm(string p) { return null; }

        // ================================================================ 画面・項目 (issue 6)

        /// <summary>
        /// 初期処理: 画面タイトルの上書き (区分 92)
        /// </summary>
        public void init()
        {
            SystemUtil.setFormTitle(thisForm);
        }

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        public void end()
        {
            thisForm.Close();
        }

        /// <summary>
        /// 項目の値 (Name で画面全体から探す。フレームワークの項目は Value、無ければ "")
        /// </summary>
        public string getFieldString(string fieldId)
        {
            return BaseForm.getValue(thisForm.getControl(fieldId));
        }

        /// <summary>
        /// 項目に値を設定 (無い項目は何もしない)
        /// </summary>
        public void setFieldString(string fieldId, string value)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                BaseForm.setValue(ctl, value);
            }
        }

        /// <summary>
        /// 項目自身の表示設定 (親が未表示でも設定した値)
        /// </summary>
        protected bool getFieldVisible(string fieldId)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl == null)
            {
                return false;
            }
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Control.Visible is false while a parent is hidden (during Load, too): read the control's own flag
            System.Reflection.FieldInfo monoFlag = typeof(Control).GetField("is_visible", flags);
            if (monoFlag != null)
            {
                return (bool)monoFlag.GetValue(ctl);
            }
            System.Reflection.MethodInfo getState = typeof(Control).GetMethod("GetState", flags, null, new Type[] { typeof(int) }, null);
            if (getState != null)
            {
                return (bool)getState.Invoke(ctl, new object[] { 2 });
            }
            return ctl.Visible;
        }

        protected void setFieldVisible(string fieldId, bool visible)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                ctl.Visible = visible;
            }
        }

        protected bool getFieldEnabled(string fieldId)
        {
            Control ctl = thisForm.getControl(fieldId);
            return ctl != null && ctl.Enabled;
        }

        protected void setFieldEnabled(string fieldId, bool enabled)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                ctl.Enabled = enabled;
            }
        }

        /// <summary>
        /// 項目の見出し (ラベル・ボタン等の表示文字列。入力欄の値は変えない)
        /// </summary>
        public void setFieldTitle(string fieldId, string title)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl == null || ctl is TextBoxBase)
            {
                return;
            }
            if (ctl is BaseLabel)
            {
                ((BaseLabel)ctl).Value = title;
            }
            else
            {
                ctl.Text = title;
            }
        }

        protected void focusField(string fieldId)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                ctl.Focus();
            }
        }

        /// <summary>
        /// 画面イベントを起こす (画面の Dispatch)
        /// </summary>
        public void checkFormEvent(string eventId)
        {
            thisForm.checkFormEvent(eventId);
        }

        /// <summary>
        /// 項目検索: getSearchForm(検索ID、無ければ項目ID) の検索画面で選んだ値を項目へ入れ、項目イベントを起こす
        /// </summary>
        public void searchItem(string objectId, string searchId)
        {
            string procId = string.IsNullOrEmpty(searchId) ? objectId : searchId;
            ISearchForm oForm = getSearchForm(procId);
            if (!(oForm is BaseSearchForm))
            {
                return;
            }
            string val = getSearchValue((BaseSearchForm)oForm);
            if (!string.IsNullOrEmpty(val))
            {
                setFieldString(objectId, val);
                thisForm.checkEvent(thisForm.getControl(objectId));
            }
        }

        protected void setTitle(string title)
        {
            thisForm.setFormTitle(title);
        }

        protected void setBackColor(Color color)
        {
            thisForm.BackColor = color;
        }

        protected void cursorWait(Form oForm)
        {
            oForm.Cursor = Cursors.WaitCursor;
        }

        protected void cursorNormal(Form oForm)
        {
            oForm.Cursor = Cursors.Default;
        }

        // ---------------------------------------------------------------- end of the issue 6 block



        // ================================================================ セッション・スクリプト・一覧 (issue 7)

        public void setSessionLocalString(string key, string value) { throw new NotImplementedException("issue 7"); }
        protected string getSessionString(string key) { throw new NotImplementedException("issue 7"); }
        protected void createSession() { throw new NotImplementedException("issue 7"); }
        protected void setInput() { throw new NotImplementedException("issue 7"); }
        public void beginTran() { throw new NotImplementedException("issue 7"); }
        public void commitTran() { throw new NotImplementedException("issue 7"); }
        public void rollbackTran() { throw new NotImplementedException("issue 7"); }
        protected void selectScript(string sectionId) { throw new NotImplementedException("issue 7"); }
        public ArrayList selectScriptList(string sectionId) { throw new NotImplementedException("issue 7"); }
        protected bool updateScript(string sectionId) { throw new NotImplementedException("issue 7"); }
        protected bool updateScriptCommit(string sectionId) { throw new NotImplementedException("issue 7"); }

        public string getListFieldString(string listFieldId, string colId) { throw new NotImplementedException("issue 7"); }
        public void setListFieldString(string listFieldId, string colId, string value) { throw new NotImplementedException("issue 7"); }
        public void setListFieldFocus(string listFieldId, int rowNo, string colId) { throw new NotImplementedException("issue 7"); }
        protected string getListFieldSelectedValue(string listFieldId, string[] colIds) { throw new NotImplementedException("issue 7"); }
        protected void searchGrid(string listFieldId, bool showMessage, bool option) { throw new NotImplementedException("issue 7"); }
        protected void setGridAddMode(bool addMode) { throw new NotImplementedException("issue 7"); }
        protected void insertRow(string listFieldId, int count) { throw new NotImplementedException("issue 7"); }
        protected bool deleteSelectedRow(string listFieldId, bool needConfirm) { throw new NotImplementedException("issue 7"); }

        public void searchGridItem(string fieldId, string colId, string searchId, string eventId) { throw new NotImplementedException("issue 7"); }
        public string getSearchValue(BaseSearchForm oForm) { throw new NotImplementedException("issue 7"); }
        protected void showModal(BaseForm oForm) { throw new NotImplementedException("issue 7"); }

        // ---------------------------------------------------------------- end of the issue 7 block
    }
}
