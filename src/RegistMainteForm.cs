/*
 * Each user action on this maintenance form goes straight to the RegistMainteLogic instance in the
 * protected logic field, so the form itself holds no data or rules. Button clicks and the base
 * form's ItemSearch and KeyValidated events each call one logic method. Each call is wrapped in
 * try/catch, so any exception is passed to parseError instead of escaping the event. The logic
 * field starts as null, so it must be assigned before the first event arrives.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace torrelio
{
    /// <summary>
    /// メンテナンス用フォーム
    /// </summary>
    public partial class RegistMainteForm : BaseEntryForm
    {
        #region 初期処理
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RegistMainteForm()
        {
            // Creates the controls and subscribes every handler below, but leaves logic null.
            InitializeComponent();
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// Load イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void RegistMainteForm_Load(object sender, EventArgs e)
        {
            try
            {
                // In the designer only a debug trace is written, so logic is never initialised
                // there.
                if (this.DesignMode)
                {
                    Debug.WriteLine("RegistMainteForm_Load");
                }
                else
                {
                    // Only Load checks logic for null. Every other handler dereferences it
                    // directly, so an unset logic field gives a NullReferenceException that goes
                    // to parseError.
                    if (this.logic != null)
                    {
                        logic.init();
                    }
                }
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 登録ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnF01_Click(object sender, EventArgs e)
        {
            try
            {
                // The F1 registration button runs procF01. Any validation or saving happens inside
                // the logic.
                this.logic.procF01();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 新規ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnF09_Click(object sender, EventArgs e)
        {
            try
            {
                // The footer F9 button and the header btnCreate button share this handler, so both
                // switch the screen to new-entry mode.
                this.logic.modeNew();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 修正ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnF10_Click(object sender, EventArgs e)
        {
            try
            {
                // The footer F10 button and the header btnUpdate button both come here and pass
                // MODE_UPD explicitly. The KeyValidated handler instead calls the overload with no
                // argument.
                this.logic.modeRef(EntryInf.REFMODE.MODE_UPD);
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 終了ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnF12_Click(object sender, EventArgs e)
        {
            try
            {
                // F12 leaves the screen through procF12. Whether the form closes depends on the
                // logic, and closing still passes through the FormClosing check below.
                this.logic.procF12();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 削除実行ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnSF10_Click(object sender, EventArgs e)
        {
            try
            {
                // SF10, the button labelled in red for deletion, hands the whole delete step to
                // procSF10.
                this.logic.procSF10();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 検索ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnF03_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.searchEvent();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// ItemSearch イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void RegistMainteForm_ItemSearch(object sender, ItemSearchEventArgs e)
        {
            try
            {
                // ObjectId and SearchId come from the control that raised ItemSearch, so the logic
                // can tell which field the search is for.
                this.logic.searchItem(e.ObjectId, e.SearchId);
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// KeyValidated イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void RegistMainteForm_KeyValidated(object sender, KeyValidatedEventArgs e)
        {
            try
            {
                // searchEx returns true when it handled the key itself, and then nothing more is
                // done. Otherwise the change flag is cleared before modeRef reloads the record, so
                // freshly loaded data does not count as an unsaved edit.
                if (!this.logic.searchEx())
                {
                    // 検索しなかった場合のみ
                    this.logic.setChangeFlg(false);
                    this.logic.modeRef();
                }
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 複製ボタン クリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the header btnCopy button reaches copyNew.
                logic.copyNew();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// FormClosing イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生情報</param>
        private void RegistMainteForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // confirmLost returning false cancels the close. If it throws, parseError runs and
                // e.Cancel is left unchanged.
                if (!logic.confirmLost())
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }
        #endregion
    }
}
