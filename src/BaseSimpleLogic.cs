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

        public BaseSimpleLogic(BaseForm f) { throw new NotImplementedException("issue 6"); }

        protected virtual ISearchForm getSearchForm(string p) { return null; }

        // ================================================================ 画面・項目 (issue 6)

        public void init() { throw new NotImplementedException("issue 6"); }
        public void end() { throw new NotImplementedException("issue 6"); }

        public string getFieldString(string fieldId) { throw new NotImplementedException("issue 6"); }
        public void setFieldString(string fieldId, string value) { throw new NotImplementedException("issue 6"); }
        protected bool getFieldVisible(string fieldId) { throw new NotImplementedException("issue 6"); }
        protected void setFieldVisible(string fieldId, bool visible) { throw new NotImplementedException("issue 6"); }
        protected bool getFieldEnabled(string fieldId) { throw new NotImplementedException("issue 6"); }
        protected void setFieldEnabled(string fieldId, bool enabled) { throw new NotImplementedException("issue 6"); }
        public void setFieldTitle(string fieldId, string title) { throw new NotImplementedException("issue 6"); }
        protected void focusField(string fieldId) { throw new NotImplementedException("issue 6"); }

        public void checkFormEvent(string eventId) { throw new NotImplementedException("issue 6"); }
        public void searchItem(string objectId, string searchId) { throw new NotImplementedException("issue 6"); }

        protected void setTitle(string title) { throw new NotImplementedException("issue 6"); }
        protected void setBackColor(Color color) { throw new NotImplementedException("issue 6"); }
        protected void cursorWait(Form oForm) { throw new NotImplementedException("issue 6"); }
        protected void cursorNormal(Form oForm) { throw new NotImplementedException("issue 6"); }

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
