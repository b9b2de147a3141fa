/*
 * Base logic for entry screens that create, edit and delete records, built on EntryLogic and
 * completed by subclasses through abstract and virtual hooks. init reads permission and code
 * settings, picks btnF01 or btnF12 as the save button, stores its id in saveBtnId, and only then
 * calls initCustom. Every later enable or disable of the save button goes through that id. A save
 * runs doRegist, then an optional timestamp check against exclusiveTime, which beginEntryUpd
 * recorded, then regist; the update step runs the updateOriginal script and then deleteOriginal.
 * Import reads rows of the first sheet of an .xlsx file through parseImportLine and commits each
 * row with insertRecord, between the deleteRecord and updateRecord scripts.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using ClosedXML.Excel;

namespace torrelio {
    /// <summary>
    /// 新規、修正、削除の標準ロジック
    /// </summary>
    public abstract class RegistStdLogic : EntryLogic
    {
        #region membervariable

        /// <summary>
        /// True only when both code settings "f12-nv" and "f12-save" are "1". procF12 then saves
        /// instead of calling end().
        /// </summary>
        private bool saveF12 = false;
        /// <summary>
        /// Id of the button that acts as save. All lock, unlock and mode handlers go through it, so
        /// until init switches it to btnF12 they act on btnF01.
        /// </summary>
        private string saveBtnId = "btnF01";

        // 照会権限があればtrue
        protected bool readonlyAuth = false;
        /// <summary>
        /// Timestamp read by the loadExclusiveTime script when update mode begins. checkExclusive
        /// compares it with the current value; it stays empty until update mode has begun with
        /// isNeedExclusive true.
        /// </summary>
        protected string exclusiveTime = "";
        /// <summary>
        /// True only while base.copyNew runs inside copyNew, so overridden hooks called during a
        /// copy can tell a copy from a normal new entry.
        /// </summary>
        protected bool nowCopyFlg = false;
        /// <summary>
        /// Set after base.init and the button swap but before initCustom, so code reached during
        /// base.init sees false.
        /// </summary>
        protected bool initEndFlg = false;

        #endregion

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public RegistStdLogic(BaseEntryForm _thisForm) : base(_thisForm) { 
        }
        #endregion

        #region abstract

        /// <summary>
        /// (protected)初期化処理（カスタマイズ）
        /// </summary>
        protected abstract void initCustom();

        /// <summary>
        /// (protected)入力項目の設定（カスタマイズ）
        /// </summary>
        /// <param name="isUpdated"></param>
        protected abstract void settingForm(bool isUpdated);

        /// <summary>
        /// (protected)保存前の個別チェック（カスタマイズ）
        /// </summary>
        /// <returns>エラーならばfalse</returns>
        protected abstract bool checkPrepareSaveCustom();

        #endregion

        /// <summary>
        /// モード変更時にキー項目のロックを実行するか
        /// </summary>
        /// <returns></returns>
        protected override bool needKeyLock()
        {
            // 更新モードはロックしない
            if( thisForm.entryMode == EntryInf.MODE.UPD ) {
                // Update mode leaves key fields editable; new and every other mode return true and
                // lock them.
                return false;
            }
            return true;
        }

        #region 初期化処理

        /// <summary>
        /// (protected)初期化共通前処理
        /// </summary>
        protected virtual void preInitCustom()
        {
        }

        /// <summary>
        /// (public)初期化
        /// </summary>
        public void init()
        {
            // Read before preInitCustom and base.init, so mode handlers reached during base.init
            // already see the permission. For a form named "Abc" the key checked is "Abc.R".
            readonlyAuth = AuthUtil.checkAuth(thisForm.Name + ".R");

            // localにもloginidをセット
            setSessionLocalString("login_id", getSessionString("login_id"));

            // Subclass hook that runs before the shared base initialization.
            preInitCustom();

            base.init();

            // F12保存可の時はFooterのボタンF01->F12に切替え
            if("1".Equals(CodeUtil.getName("99", "f12-nv"))) {
                // "f12-save" only matters when "f12-nv" is "1". With "f12-nv" "1" and "f12-save"
                // anything else, btnF12 is hidden instead. When "f12-nv" is not "1", neither
                // button changes.
                if("1".Equals(CodeUtil.getName("99", "f12-save"))) {
                    setFieldVisible("btnF01", false);
                    Button btnUpd = (Button)thisForm.getControl("btnF01");
                    Button btnF12 = (Button)thisForm.getControl("btnF12");
                    // btnF12 takes btnF01's caption with "F1" replaced, so a caption "F1 保存"
                    // becomes "F12 保存", and it also takes btnF01's text colour.
                    btnF12.Text = btnUpd.Text.Replace("F1","F12");
                    btnF12.ForeColor = btnUpd.ForeColor;
                    // クリアルール設定
                    if(btnF12 is BaseButton) {
                        ((BaseButton)btnF12).NoCheckFlg = false;
                    }
                    // From here on procF12 saves, and every save-button toggle targets btnF12.
                    saveF12 = true;
                    saveBtnId = "btnF12";
                }
                else {
                // F12でクローズ 
                    setFieldVisible("btnF12", false);
                }
            }

            initEndFlg = true;

            // Runs after the save button is settled, so subclasses see the final saveBtnId.
            initCustom();

            // 列幅を保存/復元する場合
            bool sizeSave = "1".Equals(CodeUtil.getName("99", "grd-sizesv"));
            // With no entry list ids, only the control "grdList" is used. Each id must name a
            // BaseGrid, or the cast throws.
            if(sizeSave) {
                ArrayList lst = getEntryListIds();
                if(lst != null) {
                    foreach(string gridId in lst) {
                        BaseGrid grd = (BaseGrid)thisForm.getControl(gridId);
                        grd.SaveColumnSize = true;
                        grd.loadColSize();
                    }
                }
                else {
                    BaseGrid grd = (BaseGrid)thisForm.getControl("grdList");
                    grd.SaveColumnSize = true;
                    grd.loadColSize();
                }
            }
        }

        /// <summary>
        /// (protected)初期画面照会時の前処理をカスタマイズする
        /// </summary>
        /// <returns>エラーならfalse</returns>
        protected virtual bool prepareSearchCustom()
        {
            return true;
        }

        /// <summary>
        /// (protected)画面初期化時の検索条件取得
        /// </summary>
        /// <returns>条件値に不正があったらfalse</returns>
        protected override bool prepareSearch()
        {
            // 初期画面照会時の前処理をカスタマイズ
            if( !prepareSearchCustom() ) {
                // The custom precheck runs first; if it fails, loadOriginal is never executed.
                return false;
            }

            // 別トランザクションで更新
            if( !updateScriptCommit("loadOriginal") ) {
                // loadOriginal goes through the committing update call, so its changes are
                // committed before the screen search continues.
                return false;
            }

            return true;
        }
        #endregion

        #region 更新処理

        /// <summary>
        /// (protected)更新後処理のカスタマイズ
        /// </summary>
        /// <returns>エラーならfalse</returns>
        protected virtual bool updateAfterCustom()
        {
            return true;
        }

        /// <summary>
        /// (protected)更新時の標準処理(カスタマイズ)
        /// </summary>
        /// <returns>エラーならfalse</returns>
        protected override bool updateCustom()
        {
            // 入力内容を反映
            if( !updateScript("updateOriginal") ) {
                // The order is fixed: input is written by updateOriginal, then the subclass
                // post-step runs, then the key reload and cleanup. A failure at any stage stops
                // the later ones.
                return false;
            }

            // 更新後処理のカスタマイズ
            if( !updateAfterCustom() ) {
                // A false from the subclass hook aborts before the key reload and the
                // deleteOriginal cleanup.
                return false;
            }

            // 新規続けて登録ではない場合、キーを再読込
            if( !isNewContinue() ) {
                // 登録時に再読込すべきキーを読込
                loadNewKey();

                // 一時データ削除
                updateScript("deleteOriginal");
            }
            // When isNewContinue is true, loadNewKey and deleteOriginal are both skipped and the
            // method still reports success.
            return true;
        }
        #endregion

        #region 各モード開始時の初期処理

        /// <summary>
        /// (protected)新規モードを開始したとき
        /// </summary>
        protected override void beginEntryNew()
        {
            // 標準処理
            base.beginEntryNew();

            // 照会権限がある場合は、保存ボタンを使用不可にする
            setFieldEnabled(saveBtnId, !readonlyAuth);

            // 削除ボタンを使用不可
            setFieldEnabled("btnSF10", false);

            // カスタム処理
            settingForm(false);
        }

        /// <summary>
        /// (protected)検索結果なしならば
        /// </summary>
        protected override void beginEntryNone()
        {
            // 標準処理
            base.beginEntryNone();
            // 保存、削除ボタンを使用不可にする
            setFieldEnabled(saveBtnId, false);
            // With no search result, both buttons are disabled whatever the permission, unlike the
            // new and update modes.
            setFieldEnabled("btnSF10", false);

            // カスタム処理
            settingPreUpdate();
        }

        /// <summary>
        /// (protected)「修正/取消」モードを開始したとき
        /// </summary>
        protected override void beginEntryUpd()
        {
            //----------------------------------------------
            // 画面モード設定
            switch( thisForm.refMode ) {
            // Only the UPD and DEL reference modes change the view; any other refMode skips
            // straight to the button settings.
            case EntryInf.REFMODE.UPD :
                // 更新モード設定処理
                setUpdModeView();
                break;
            case EntryInf.REFMODE.DEL :
                // 削除モード設定処理
                setDelModeView();
                break;
            }
            // 標準処理
            setFieldEnabled(saveBtnId, !readonlyAuth);
            // Both buttons follow readonlyAuth: a user with only view permission gets both
            // disabled.
            setFieldEnabled("btnSF10", !readonlyAuth);

            // カスタムの設定入力項目
            settingForm(true);

            // 排他チェック対象の場合
            if(isNeedExclusive()) {
                // The session value is cleared first, so if loadExclusiveTime sets nothing,
                // exclusiveTime becomes "" rather than a value left from an earlier record.
                setSessionLocalString("w_exclusive_time", "");
                selectScript("loadExclusiveTime");
                exclusiveTime = getSessionString("w_exclusive_time");
            }
        }
        #endregion

        #region 登録

        /// <summary>
        /// (internal)カスタマイズ処理：排他チェックを行うかどうか
        /// </summary>
        /// <returns></returns>
        protected virtual bool isNeedExclusive()
        {
            // The default false turns the timestamp check off in both beginEntryUpd and doRegist.
            return false;
        }

        /// <summary>
        /// (internal)カスタマイズ処理：登録時にキーを再読み込みする処理
        /// </summary>
        protected virtual void loadNewKey()
        {
        }

        /// <summary>
        /// (internal)ロード後の画面の入力を行うために選択肢等の設定。ロードしたデータの設定等
        /// </summary>
        protected virtual void settingPreUpdate()
        {
        }

        /// <summary>
        /// doRegist passes this result as the first argument to regist; the default is true.
        /// </summary>
        protected virtual bool needRegistConfirm()
        {
            return true;
        }

        /// <summary>
        /// (private)排他チェック
        /// </summary>
        /// <returns>エラーならばfalse</returns>
        private bool checkExclusive()
        {
            // Clearing and then refetching the value through getExclusiveNowTime mirrors
            // beginEntryUpd. For example, a stored "A" and a fetched "B" count as a change.
            setSessionLocalString("w_exclusive_time", "");
            selectScript("getExclusiveNowTime");
            if( !exclusiveTime.Equals(getSessionString("w_exclusive_time")) ) {
                // 排他チェック
                if( !(MessageUtil.showMessage("HMSVCOMN_19") == DialogResult.OK) ) {
                    // The user declined the HMSVCOMN_19 prompt; the save is abandoned and the
                    // screen is not reloaded.
                    return false;
                }

                // 対象データを読み直す
                setChangeFlg(false);
                // The change flag is cleared before searchEx, so reloading the record discards the
                // unsaved input.
                searchEx();
                // The save is still abandoned after the reload; the user must save again against
                // the fresh data.
                return false;
            }

            return true;
        }

        /// <summary>
        /// (protected)入力項目チェック後の登録確認
        /// </summary>
        /// <returns>登録するならばtrue</returns>
        public bool doRegist()
        {
            // The check only applies in update mode with isNeedExclusive true; new records go
            // straight to regist.
            if(isNeedExclusive()) {
                if(thisForm.entryMode == EntryInf.MODE.UPD) {
                    // 変更モードのみ
                    if(!checkExclusive()) {
                        return false;
                    }
                }
            }
            // Confirmation follows needRegistConfirm; the other two arguments are always true
            // here.
            return regist(needRegistConfirm(), true, true);
        }

        /// <summary>
        /// (protected)カスタマイズ: ユニークキーチェックを行うか
        /// </summary>
        /// <returns>チェックするならばtrue</returns>
        protected virtual bool isNeedCheckUniqueKey()
        {
            // With the default false, checkPrepareSave never calls checkUniqueKey.
            return false;
        }

        /// <summary>
        /// (protected)カスタマイズ: 常にキーを入力するか
        /// </summary>
        /// <returns></returns>
        protected virtual bool needKeyInput()
        {
            return true;
        }

        /// <summary>
        /// (protected)ユニークキーチェック
        /// </summary>
        /// <returns>false=NG</returns>
        public bool checkUniqueKey()
        {
            // キー構成フィールド取得
            thisForm.setKeys();
            // setKeys runs before the needKeyInput test, so key fields are collected even when the
            // check is skipped.
            if(!needKeyInput()) {
                return true;
            }

            // スクリプト実行
            ArrayList lst = selectScriptList("existKey");
            // The existKey script returns the rows that already hold the key; an empty list means
            // the key is free.
            return lst.Count == 0;
        }

        /// <summary>
        /// (protected)ユニークキーチェックのエラーメッセージ
        /// </summary>
        protected virtual void showKeyUniqueError()
        {
            MessageUtil.showMessage("HMSVCOMN_18");
        }
        #endregion

        #region 新規登録/更新前チェック(共通・個別)

        /// <summary>
        /// (private)保存前チェック（新規登録/更新）
        /// </summary>
        /// <returns>エラーならばfalse</returns>
        protected override bool checkPrepareSave()
        {
            // 新規モードのとき
            if( thisForm.entryMode == EntryInf.MODE.NEW ) {
                // 主キー重複チェック
                if( isNeedCheckUniqueKey() ) {
                    // The duplicate check runs only in NEW mode with isNeedCheckUniqueKey true;
                    // checkPrepareSaveCustom runs in every mode afterwards.
                    if( !checkUniqueKey() ) {
                        // ユニークキーエラー
                        showKeyUniqueError();
                        return false;
                    }
                }
            }

            // 個別チェック
            if( !checkPrepareSaveCustom() ) {
                return false;
            }

            return true;
        }
        #endregion

        #region 削除前チェック

        /// <summary>
        /// (protected)削除前チェック（カスタマイズ）
        /// </summary>
        /// <returns>エラーならばfalse</returns>
        protected virtual bool checkPrepareDeleteCustom()
        {
            return true;
        }

        /// <summary>
        /// (protected)削除前チェック
        /// </summary>
        /// <returns>エラーならばfalse</returns>
        protected override bool checkPrepareDelete()
        {
            // 個別チェック
            if( !checkPrepareDeleteCustom() ) {
                // The delete precheck is only the subclass hook; its false aborts doDelete before
                // the confirmation prompt.
                return false;
            }

            return true;
        }
        #endregion

        #region 取込処理

        /// <summary>
        /// (private) ファイル選択ダイアログの表示
        /// </summary>
        /// <returns></returns>
        private string getOpenFileDialog()
        {
            // Offers .xlsx files or all files. Cancelling returns "", which importStd treats as no
            // file.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "エクセルファイル|*.xlsx|全てのファイル(*.*)|*.*";
            dlg.Title = "ファイルを選択してください。";
            DialogResult dlgResult = dlg.ShowDialog();
            if(dlgResult == DialogResult.OK) {
                return dlg.FileName;
            }
            return "";
        }

        /// <summary>
        /// (internal)カスタマイズ
        /// </summary>
        protected virtual void importCustom()
        {
            importStd();
        }

        /// <summary>
        /// (protected)
        /// </summary>
        protected void importStd()
        {
            // ファイル選択
            string sFilePath = getOpenFileDialog();
            // A cancelled dialog leaves the data untouched; no script runs.
            if(string.IsNullOrEmpty(sFilePath)) {
                return;
            }

            try {
                cursorWait(thisForm);
                // Order: deleteRecord, then one insertRecord per parsed row in doImport, then
                // updateRecord, each committed on its own, and finally grdList is searched again.
                updateScriptCommit("deleteRecord");
                doImport(sFilePath);
                updateScriptCommit("updateRecord");
                searchGrid("grdList", false, false);
            }
            catch(Exception ex) {
                // Exceptions reach the caller; the finally block restores the cursor first.
                throw ex;
            }
            finally {
                cursorNormal(thisForm);
            }
        }

        /// <summary>
        /// (public) 取込ボタンのハンドラ
        /// </summary>
        public void import()
        {
            importCustom();
        }

        /// <summary>
        /// エクセルの項目を文字列で取得
        /// </summary>
        /// <param name="oSheet"></param>
        /// <param name="rowNo"></param>
        /// <param name="colNo"></param>
        /// <returns></returns>
        protected string getCellString(IXLWorksheet oSheet, int rowNo, int colNo)
        {
            string sRet = "";
            // A null cell value gives ""; otherwise the value's ToString text is returned.
            object oValue = oSheet.Cell(rowNo, colNo).Value;
            if(oValue != null) {
                sRet = oValue.ToString();
            }
            return sRet;
        }

        /// <summary>
        /// (internal)エクセルの1行を解析してDB転送領域に設定
        /// </summary>
        /// <param name="oSheet">シート情報</param>
        /// <param name="seqNo">取込行の連番</param>
        /// <param name="rowNo">エクセル行番号</param>
        /// <returns>続きがあればtrue。終わったらfalse</returns>
        protected virtual bool parseImportLine(IXLWorksheet oSheet, int seqNo, int rowNo)
        {
            // The default returns false at the first row, so doImport inserts nothing unless a
            // subclass overrides this.
            return false;
        }
        /// <summary>
        /// (private)取込
        /// </summary>
        /// <param name="sFilename"></param>
        private void doImport(string sFilename)
        {
            FileStream objFileStream = null;
            XLWorkbook objWorkbook = null;
            IXLWorksheet objWorksheet = null;

            try {
                // 入力ファイル
                objFileStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // FileShare.ReadWrite lets the file open while another program has it open for
                // writing. Worksheet(1) is the first sheet, since ClosedXML numbers sheets from 1.
                objWorkbook = new XLWorkbook(objFileStream, XLEventTracking.Disabled);
                objWorksheet = objWorkbook.Worksheet(1);
                // 次行がまだあるなら続ける
                int totalNo = 2;
                int seqNo = 0;
                // Row 1 is never passed. Rows 2 to 9999 are offered, at most 9998 of them, while
                // seqNo counts from 0: the first call gets seqNo 0 and row 2, the third gets seqNo
                // 2 and row 4.
                for(totalNo = 2; totalNo < 10000; totalNo++) {
                    if(!parseImportLine(objWorksheet, seqNo, totalNo)) {
                        break;
                    }
                    else {
                        // parseImportLine must have filled the transfer area, because insertRecord
                        // commits that row at once.
                        updateScriptCommit("insertRecord");
                    }
                    seqNo++;
                }
            }
            finally {
                if(objWorkbook != null) {
                    // The workbook is disposed before the stream it was read from.
                    objWorkbook.Dispose();
                }
                if(objFileStream != null) {
                    objFileStream.Close();
                    objFileStream.Dispose();
                }
            }
        }
        #endregion

        #region 削除ボタンの制御

        /// <summary>
        /// (protected)削除ボタン(カスタマイズ：既に削除されている等の判別を行う)
        /// </summary>
        protected virtual bool doDeleteCustom()
        {
            return true;
        }

        /// <summary>
        /// (public)削除ボタンのハンドラ
        /// </summary>
        public bool doDelete()
        {
            // 削除前チェック
            if( !checkPrepareDelete() ) {
                // Order: subclass precheck, the HMSVCOMN_13 confirmation, setKeys, then the
                // doDelete script. Any failure stops the later steps.
                return false;
            }

            // 削除確認
            if( MessageUtil.showMessage("HMSVCOMN_13") != DialogResult.OK ) {
                return false;
            }

            // 主キー設定
            thisForm.setKeys();

            // 削除実行
            if( !updateScriptCommit("doDelete") ) {
                // When the doDelete script fails, the screen stays in its current mode.
                return false;
            }

            // 参照モードへ
            modeRef(EntryInf.REFMODE.UPD);

            // Reached only after the delete is committed and the form has moved to reference mode
            // with REFMODE.UPD.
            return true;
        }
        #endregion

        #region 新規ボタンの制御

        /// <summary>
        /// (public)イベントハンドラ
        /// </summary>
        public void doCopy()
        {
            modeCopy();
        }

        /// <summary>
        /// (protected)コピー処理
        /// </summary>
        protected virtual bool modeCopy()
        {
            if( thisForm.entryMode == EntryInf.MODE.NEW ) {
                // A copy needs a loaded record, so it is refused while already in new mode.
                return false;
            }
            copyNew();
            return true;
        }
        #endregion

        #region イベント（汎用）

        /// <summary>
        /// (public)ハンドラ
        /// </summary>
        public void procF12()
        {
            // saveF12 was set in init; without it, F12 ends the screen.
            if( saveF12 ) {
                doRegist();
            }
            else {
                end();
            }
        }

        /// <summary>
        /// (internal)FocusControl設定(RowNo)
        /// </summary>
        /// <param name="rowNo">規定行のフィールド設定 -1の場合は標準</param>
        /// <returns>skipする項目IDのarraylist</returns>
        protected virtual ArrayList getFocusColList(int rowNo)
        {
            // Null leaves e unhandled, so the grid's standard focus order applies; a list sets
            // Handled and replaces focusFields.
            return null;
        }

        /// <summary>
        /// (public)ハンドラ
        /// </summary>
        /// <param name="e">引数</param>
        public void doFocusControl(FocusControlEventArgs e)
        {
            ArrayList lst = getFocusColList(e.RowNo);
            if(lst != null) {
                e.Handled = true;
                e.focusFields = lst;
            }
        }

        /// <summary>
        /// (internal)グリッドのvalidation
        /// </summary>
        /// <param name="e"></param>
        protected virtual void checkListItem(CheckCellEventArgs e)
        {
        }

        /// <summary>
        /// (public)CellChecking ハンドラ
        /// </summary>
        /// <param name="e"></param>
        public void doCheckCell(CheckCellEventArgs e)
        {
            checkListItem(e);
        }

        /// <summary>
        /// (internal)ダブルクリック時処理
        /// </summary>
        /// <param name="rowNo"></param>
        /// <param name="colNo"></param>
        protected virtual void doubleClickCustom(int rowNo, int colNo)
        {
        }

        /// <summary>
        /// (public) ハンドラ
        /// </summary>
        /// <param name="e"></param>
        public void doCellDoubleClick(DataGridViewCellEventArgs e)
        {
            doubleClickCustom(e.RowIndex, e.ColumnIndex);
        }
        #endregion

        #region 制御
        /// <summary>
        /// 更新系ボタンを使用不可にします。（登録、削除）
        /// </summary>
        public void lockUpdateProc()
        {
            // These toggles act on whichever button init chose as save, together with btnSF10.
            setFieldEnabled(saveBtnId, false);
            setFieldEnabled("btnSF10", false);
        }

        /// <summary>
        /// 更新系ボタンを使用可能にします。（登録、削除）
        /// </summary>
        public void unlockUpdateProc()
        {
            setFieldEnabled(saveBtnId, true);
            setFieldEnabled("btnSF10", true);
        }

        /// <summary>
        /// Disables only the save button; btnSF10 keeps its state.
        /// </summary>
        public void lockUpdateProcDeleteOk()
        {
            setFieldEnabled(saveBtnId, false);
        }

        public void lockDeleteProc()
        {
            setFieldEnabled("btnSF10", false);
        }

        public bool isUpdateLocked()
        {
            // Locked means disabled, so this is just the inverse of the save button's enabled
            // state.
            return !getFieldEnabled(saveBtnId);
        }

        public bool isDeleteLocked()
        {
            return !getFieldEnabled("btnSF10");
        }

        public void copyNew()
        {
            // The flag is raised only around the base copy.
            nowCopyFlg = true;
            base.copyNew();
            nowCopyFlg = false;
        }
        #endregion

        #region リスト行対応

        /// <summary>
        /// (internal)カスタマイズ：入力対象のリスト項目IDのリスト
        /// </summary>
        /// <returns></returns>
        protected virtual ArrayList getEntryListIds()
        {
            return null;
        }
        /// <summary>
        /// (public)行削除
        /// </summary>
        public void doDeleteRow()
        {
            // With entry list ids, only the grid whose id equals the form's last object is
            // changed; if none matches, nothing happens. The event name carries the grid id, so
            // grid "grdA" raises "delete_row_grdA".
            ArrayList lst = getEntryListIds();
            if(lst != null) {
                string lastIds = thisForm.getLastObject();
                foreach(string gridId in lst) {
                    if(gridId.Equals(lastIds)) {
                        if(deleteSelectedRow(gridId, true)) {
                            checkFormEvent("delete_row_" + gridId);     // 行削除イベント
                            setChangeFlg(true); // 変更ありに
                        }
                        // フォーカス設定
                        focusField(gridId);
                    }
                }
            }
            else {
                // 行削除
                if(deleteSelectedRow("grdList", true)) {
                    // The event and the change flag follow only a successful row delete; focus
                    // returns to the grid either way.
                    checkFormEvent("delete_row");     // 行削除イベント
                    setChangeFlg(true); // 変更ありに
                }
                // フォーカス設定
                focusField("grdList");
            }
        }
        /// <summary>
        /// (public)行挿入
        /// </summary>
        public void doInsertRow()
        {
            // Picks the target grid the same way as doDeleteRow, but raises no event and does not
            // touch the change flag.
            ArrayList lst = getEntryListIds();
            if(lst != null) {
                string lastIds = thisForm.getLastObject();
                foreach(string gridId in lst) {
                    if(gridId.Equals(lastIds)) {
                        insertRow(gridId, 1);
                        // フォーカス設定
                        focusField(gridId);
                    }
                }
            }
            else {
                // 行挿入
                insertRow("grdList", 1);
                // フォーカス設定
                focusField("grdList");
            }
        }
        #endregion

        #region リスト項目の入力チェック

        /// <summary>
        ///(internal)規定リスト入力制御
        /// </summary>
        /// <param name="e"></param>
        protected virtual void checkListInput(GridItemCheckEventArgs e)
        {
        }

        /// <summary>
        /// (public) ハンドラ
        /// </summary>
        /// <param name="e"></param>
        public void doListItemCheck(GridItemCheckEventArgs e)
        {
            checkListInput(e);
        }
        #endregion


        /// <summary>
        /// (protected)コード・名称フィールドについて片一方のみの入力かを確認。
        /// コードのみの入力項目ならエラー
        /// </summary>
        /// <param name="codeFldId"></param>
        /// <param name="nameFldId"></param>
        /// <param name="fieldTitle"></param>
        /// <returns></returns>
        protected bool checkCodeNameField(string codeFldId, string nameFldId, string fieldTitle)
        {
            // Fails only when the code has a value and the name is empty: both empty or both
            // filled pass. On failure HMSVCOMN_25 is shown with fieldTitle and focus goes to the
            // code field.
            if(!string.IsNullOrEmpty(getFieldString(codeFldId)) &&
               string.IsNullOrEmpty(getFieldString(nameFldId))) {
                MessageUtil.showMessage("HMSVCOMN_25", new string[] { fieldTitle });
                focusField(codeFldId);
                return false;
            }
            return true;
        }

        /// <summary>
        /// (protected) 黒赤伝表示形式の処理モード変更のためのメソッド。
        /// </summary>
        /// <param name="iMode"></param>
        /// <param name="iRefMode"></param>
        /// <param name="isCopyMode"></param>
        protected void settingMode_MinusDen(EntryInf.MODE iMode, EntryInf.REFMODE iRefMode, bool isCopyMode)
        {
            // readOnly is never changed below, so lockControls always receives true here; only
            // isNewClear depends on the mode.
            bool readOnly = true;
            bool isNewClear = false;
            
            // Both modes are stored before the switch, so needKeyLock, called below, sees the new
            // entryMode.
            thisForm.entryMode = iMode;
            thisForm.refMode = iRefMode;

            // Only NEW has a case. Every other mode skips clearing and grid add mode and locks
            // controls with isNewClear false.
            switch(thisForm.entryMode) {
            case EntryInf.MODE.NEW:
                // コピー新規以外の場合は、画面をクリア
                if(!isCopyMode) {
                    // A copy keeps the loaded field values, but clearNewKey still clears the key
                    // below.
                    thisForm.clearAll();
                }

                // 主キーをクリアして使用可能へ
                thisForm.clearNewKey();
                // カーソルを行追加可にする
                setGridAddMode(true);
                // フィールドをnew用にちょっと変えます。
                isNewClear = true;
                break;
            }
            // コントロールのロック
            thisForm.lockControls(readOnly, isNewClear, needKeyLock());
        }
    }
}
