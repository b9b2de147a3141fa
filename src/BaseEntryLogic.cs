using System;
using System.Collections;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 入力画面ロジック 親クラス: 新規 (NEW) / 参照 (REF, キー入力待ち) / 修正 (UPD, 読込済み) のモードと、
    /// スクリプトの節 select / insert / update / delete による読込・登録・削除
    /// </summary>
    public class BaseEntryLogic : BaseSimpleLogic {
        protected new BaseEntryForm thisForm;
        public BaseEntryLogic(BaseEntryForm f):base(f){ thisForm = f; }
        protected virtual bool prepareSearch(){return true;}
        protected virtual void beginEntryNew(){}
        protected virtual void beginEntryNone(){}
        protected virtual void beginEntryUpd(){}
        protected virtual bool needKeyLock(){return true;}
        protected virtual bool updateCustom(){return true;}
        protected virtual bool checkPrepareSave(){return true;}
        protected virtual bool checkPrepareDelete(){return true;}

        /// <summary>入力に変更があるか</summary>
        private bool changeFlg = false;
        /// <summary>画面を組み立て中 (変更とみなさない)</summary>
        private bool changeLocked = false;
        /// <summary>searchEx の実行中</summary>
        private bool searching = false;

        /// <summary>
        /// 初期化: 変更の監視を始め、初期モードにする (画面の初期化が済んでから)。
        /// initValues があり新規指定でなければそのキーで読み込む。無ければ新規 (initValues は初期値)
        /// </summary>
        public new void init()
        {
            base.init();
            foreach (Control ctl in thisForm.AllControls)
            {
                if (ctl is BaseTextBox && ((BaseTextBox)ctl).ExceptChanged) continue;
                if (ctl is TextBoxBase || ctl is ComboBox || ctl is CheckBox)
                {
                    ctl.TextChanged += new EventHandler(onChanged);
                    if (ctl is CheckBox) ((CheckBox)ctl).CheckedChanged += new EventHandler(onChanged);
                }
                else if (ctl is BaseGrid)
                {
                    ((BaseGrid)ctl).CellValueChanged += new DataGridViewCellEventHandler(onChanged);
                }
            }
            if (thisForm.IsHandleCreated)
            {
                thisForm.BeginInvoke((MethodInvoker)delegate() { initMode(); });
            }
            else
            {
                initMode();
            }
        }

        private void onChanged(object sender, EventArgs e)
        {
            if (!changeLocked && thisForm.entryMode != EntryInf.MODE.REF)
            {
                changeFlg = true;
            }
        }

        private void initMode()
        {
            Hashtable initValues = thisForm.initValues;
            if (thisForm.entryMode != EntryInf.MODE.NEW && initValues != null && initValues.Count > 0)
            {
                if (thisForm.refMode == EntryInf.REFMODE.HOME || thisForm.refMode == EntryInf.REFMODE.NEW)
                {
                    thisForm.refMode = EntryInf.REFMODE.UPD;
                }
                thisForm.entryMode = EntryInf.MODE.REF;
                setInitValues(initValues);
                if (!searchEx())
                {
                    setChangeFlg(false);
                    modeRef();
                }
                return;
            }
            modeNew();
            if (initValues != null)
            {
                setInitValues(initValues);
            }
        }

        private void setInitValues(Hashtable initValues)
        {
            changeLocked = true;
            try
            {
                foreach (DictionaryEntry ent in initValues)
                {
                    setFieldString((string)ent.Key, (string)ent.Value);
                }
            }
            finally
            {
                changeLocked = false;
            }
        }

        /// <summary>
        /// 画面のクリア (一覧の現在セルは先に無しにする: Mono は消した行の現在セルを残して失敗する)
        /// </summary>
        private void clearForm()
        {
            foreach (Control ctl in thisForm.AllControls)
            {
                if (ctl is BaseGrid)
                {
                    ((BaseGrid)ctl).EndEdit();
                    resetCurrentCell((BaseGrid)ctl);
                }
            }
            thisForm.clearAll();
        }

        /// <summary>
        /// 新規モード: 画面とキーをクリアし、行追加可にして beginEntryNew
        /// </summary>
        public void modeNew()
        {
            if (!confirmLost())
            {
                return;
            }
            enterNew(true);
            changeFlg = false;
            thisForm.focusFirstObject();
        }

        /// <summary>
        /// 新規モードにする (clear なら画面もクリア)。キーはクリアして入力可、行追加可にして
        /// beginEntryNone (refMode NEW)、beginEntryNew の順に呼ぶ
        /// </summary>
        private void enterNew(bool clear)
        {
            changeLocked = true;
            try
            {
                thisForm.entryMode = EntryInf.MODE.NEW;
                thisForm.refMode = EntryInf.REFMODE.NEW;
                if (clear)
                {
                    clearForm();
                }
                thisForm.clearNewKey();
                setGridAddMode(true);
                thisForm.lockControls(false, true, needKeyLock());
                beginEntryNone();
                beginEntryNew();
            }
            finally
            {
                changeLocked = false;
            }
        }

        /// <summary>
        /// プログラムが一覧を埋めるのは変更としない (利用者のセル編集だけが変更)
        /// </summary>
        protected override void searchGrid(string listFieldId, bool showMessage, bool option)
        {
            bool locked = changeLocked;
            changeLocked = true;
            try
            {
                base.searchGrid(listFieldId, showMessage, option);
            }
            finally
            {
                changeLocked = locked;
            }
        }

        /// <summary>
        /// 今の参照種別 (refMode) で参照モードへ
        /// </summary>
        public void modeRef()
        {
            modeRef(thisForm.refMode);
        }

        /// <summary>
        /// 参照モード (キー入力待ち): 画面をクリアして入力をロックし beginEntryNone
        /// </summary>
        /// <param name="refMode">修正 / 削除 / 参照のどれのための参照か</param>
        public void modeRef(EntryInf.REFMODE refMode)
        {
            if (!confirmLost())
            {
                return;
            }
            changeLocked = true;
            try
            {
                thisForm.entryMode = EntryInf.MODE.REF;
                thisForm.refMode = refMode;
                clearForm();
                setGridAddMode(false);
                // キーは入力し直すのでクリア扱い (ロックしない)
                thisForm.lockControls(true, true, needKeyLock());
                beginEntryNone();
            }
            finally
            {
                changeLocked = false;
            }
            changeFlg = false;
            thisForm.focusFirstObject();
        }

        /// <summary>
        /// 表示中の内容を写して新規モードへ (キーだけクリア)
        /// </summary>
        public void copyNew()
        {
            enterNew(false);
            // 写した内容はまだ登録されていない
            changeFlg = true;
            thisForm.focusFirstObject();
        }

        /// <summary>
        /// キーで読み込む: 入力とキーを写し、prepareSearch の後に節 select を実行して列名の合う項目に入れ、
        /// 一覧は同名の節があれば検索して、修正モード (beginEntryUpd) にする。新規モードでは何もしない
        /// </summary>
        /// <returns>読み込めたら (新規モードでも) true、データが無ければ HMSVCOMN_05 を出して false</returns>
        public bool searchEx()
        {
            if (thisForm.entryMode == EntryInf.MODE.NEW || searching)
            {
                return true;
            }
            searching = true;
            changeLocked = true;
            try
            {
                setInput();
                thisForm.setKeys();
                if (!prepareSearch())
                {
                    return false;
                }
                ArrayList rows = selectScriptList("select");
                if (rows.Count == 0)
                {
                    MessageUtil.showMessage("HMSVCOMN_05");
                    return false;
                }
                Hashtable row = (Hashtable)rows[0];
                foreach (DictionaryEntry col in row)
                {
                    setSessionLocalString((string)col.Key, DbUtil.getDbString(col.Value));
                }
                foreach (Control ctl in thisForm.AllControls)
                {
                    if (ctl is BaseGrid)
                    {
                        if (!((BaseGrid)ctl).StaticMode && hasScript(ctl.Name))
                        {
                            searchGrid(ctl.Name, false, false);
                        }
                    }
                    else if (!String.IsNullOrEmpty(ctl.Name) && row.ContainsKey(ctl.Name))
                    {
                        BaseForm.setValue(ctl, DbUtil.getDbString(row[ctl.Name]));
                    }
                }
                thisForm.entryMode = EntryInf.MODE.UPD;
                setGridAddMode(thisForm.refMode == EntryInf.REFMODE.UPD);
                thisForm.lockControls(thisForm.refMode != EntryInf.REFMODE.UPD, false, needKeyLock());
                beginEntryUpd();
            }
            finally
            {
                changeLocked = false;
                searching = false;
            }
            changeFlg = false;
            return true;
        }

        /// <summary>
        /// 検索ボタン: キーで読み込み、無ければ参照モードに戻す
        /// </summary>
        public void searchEvent()
        {
            if (!searchEx())
            {
                setChangeFlg(false);
                modeRef();
            }
        }

        /// <summary>
        /// 変更があれば失ってよいか HMSVCOMN_03 で確かめる
        /// </summary>
        /// <returns>続けてよければ true</returns>
        public bool confirmLost()
        {
            if (!changeFlg)
            {
                return true;
            }
            return MessageUtil.showMessage("HMSVCOMN_03") == DialogResult.OK;
        }

        public void setChangeFlg(bool changed)
        {
            changeFlg = changed;
        }

        /// <summary>
        /// 新規を続けて入力するか (新規モードの登録は、登録後に次の新規に移る)
        /// </summary>
        protected bool isNewContinue()
        {
            return thisForm.entryMode == EntryInf.MODE.NEW;
        }

        /// <summary>
        /// 一つのトランザクションで work を実行し、true なら確定、false か例外なら取り消す
        /// </summary>
        private bool runInTran(Func<bool> work)
        {
            bool ok = false;
            beginTran();
            try
            {
                ok = work();
                if (ok)
                {
                    commitTran();
                }
            }
            finally
            {
                if (!ok)
                {
                    rollbackTran();
                }
            }
            return ok;
        }

        /// <summary>
        /// 登録: 入力とキーを写し checkPrepareSave、確認 (HMSVCOMN_01) の後、一つのトランザクションで
        /// 節 insert (新規) か update と updateCustom を実行する
        /// </summary>
        /// <param name="needConfirm">確認する</param>
        /// <param name="needCompleteMessage">完了 (HMSVCOMN_02) を出す</param>
        /// <param name="refreshAfter">登録後、新規なら次の新規へ、修正なら読み直す</param>
        protected bool regist(bool needConfirm, bool needCompleteMessage, bool refreshAfter)
        {
            setInput();
            thisForm.setKeys();
            if (!checkPrepareSave())
            {
                return false;
            }
            if (needConfirm && MessageUtil.showMessage("HMSVCOMN_01") != DialogResult.OK)
            {
                return false;
            }
            bool newContinue = isNewContinue();
            if (!runInTran(() => updateScript(thisForm.entryMode == EntryInf.MODE.NEW ? "insert" : "update") && updateCustom()))
            {
                return false;
            }
            changeFlg = false;
            if (needCompleteMessage)
            {
                MessageUtil.showMessage("HMSVCOMN_02");
            }
            if (refreshAfter)
            {
                if (newContinue)
                {
                    modeNew();
                }
                else
                {
                    searchEx();
                }
            }
            return true;
        }

        /// <summary>
        /// 削除: checkPrepareDelete、確認 (HMSVCOMN_13) の後、入力とキーを写して節 delete を実行する
        /// </summary>
        /// <param name="needConfirm">確認する</param>
        /// <param name="needCompleteMessage">完了 (HMSVCOMN_14) を出す</param>
        /// <param name="refreshAfter">削除後、修正の参照モードへ</param>
        protected bool delete(bool needConfirm, bool needCompleteMessage, bool refreshAfter)
        {
            if (!checkPrepareDelete())
            {
                return false;
            }
            if (needConfirm && MessageUtil.showMessage("HMSVCOMN_13") != DialogResult.OK)
            {
                return false;
            }
            setInput();
            thisForm.setKeys();
            if (!runInTran(() => updateScript("delete")))
            {
                return false;
            }
            changeFlg = false;
            if (needCompleteMessage)
            {
                MessageUtil.showMessage("HMSVCOMN_14");
            }
            if (refreshAfter)
            {
                modeRef(EntryInf.REFMODE.UPD);
            }
            return true;
        }
    }
}
