/*
 * Implements a Windows Forms entry screen built from a header panel (a read-only mode box plus
 * new, edit and copy buttons), a nine-column grid with a row counter, and a footer of function-key
 * buttons. Every button, grid and form event handler hands its work to the shared `logic` object
 * and sends any exception to the base class's `parseError`, so this class holds no business state
 * of its own. InitializeComponent builds and wires all controls in the constructor. `logic` starts
 * null and is not set here, so it must be assigned before the handlers that use it without a null
 * check can fire.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using torrelio;

namespace torrelio
{
    /// <summary>
    /// RegistStdFormクラス
    /// </summary>
    /// <remarks>
    /// <br>Note       : 登録規格表入力(登録規格表)編集クラスです。</br>
    /// <br>Date       : 2008.10.31</br>
    /// <br></br>
    /// <br>Update Note: 2008.12.05</br>
    /// <br>           : 画面複製ボタンを非表示に変更</br>
    /// </remarks>
    public class RegistStdForm : torrelio.BaseEntryForm
    {
        #region ■Controls
        protected BaseLabel baseLabel1;
        /// <summary>
        /// Passed to the grid as its CountObject; it starts at "0" and sits just left of the "件"
        /// label.
        /// </summary>
        protected BaseLabel listCount;
        protected BaseGrid grdList;
        protected System.Windows.Forms.Panel pnlfooter;
        protected System.Windows.Forms.SplitContainer splitContainer1;
        protected System.Windows.Forms.SplitContainer splitContainer2;
        protected BaseButton btnSF06;
        protected BaseButton btnSF05;
        protected BaseButton btnF03;
        protected BaseButton btnSF10;
        protected BaseButton btnF10;
        protected BaseButton btnF08;
        protected BaseButton btnF01;
        protected BaseButton btnF12;
        protected BaseButton btnF09;
        protected BaseButton btnCreate;
        protected BaseButton btnUpdate;
        /// <summary>
        /// Read-only and not a tab stop; it starts with the text "新規", the same text as btnCreate.
        /// </summary>
        protected BaseTextBox mode_disp;
        /// <summary>
        /// Hidden in InitializeComponent, so btnCopy_Click cannot be reached through this button
        /// unless something makes it visible.
        /// </summary>
        protected BaseButton btnCopy;
        #endregion
        /// <summary>
        /// The grid receives these columns in the order 1, 2, 3, 4, 8, 5, 7, 9, 6, so a field's
        /// number is not its display position. For example, Column8 (blank header, width 20) is the
        /// fifth column and Column6 ("金額合計") is the last.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column8;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column9;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;

        #region ■変数
        /// <summary>
        /// Every handler goes through this object; only the Load handler checks it for null.
        /// </summary>
        protected RegistStdLogic logic = null;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region ■コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <br>Note       : コンストラクタ</br>
        /// <br>Date       : 2008.10.31</br>
        public RegistStdForm()
        {
            InitializeComponent();
        }
        #endregion


        /// <summary>
        /// フォームロード処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : フォームロード時の処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void RegistStdForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                // In the designer the handler only writes a debug line and returns, so logic.init
                // never runs at design time.
                if (this.DesignMode)
                {
                    System.Diagnostics.Debug.WriteLine("RegistStdForm_Load");
                    return;
                }

                // A null logic leaves the form uninitialized without raising an error.
                if (this.logic != null) logic.init();
            }
            catch (Exception ex)
            {
                // Any failure during init is routed to the base form's error handling instead of
                // escaping the Load event.
                base.parseError(ex);
            }
        }

        /// <summary>
        /// フォーカスコントロール イベント処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : アイテム検索処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void RegistStdForm_ItemSearch(object sender, ItemSearchEventArgs e)
        {
            try
            {
                // Forwards the object id and search id from the form-level ItemSearch event
                // unchanged.
                this.logic.searchItem(e.ObjectId, e.SearchId);
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// 入力完了 イベント処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 入力完了処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void RegistStdForm_KeyValidated(object sender, KeyValidatedEventArgs e)
        {
            try
            {
                // When searchEx returns false, the change flag is cleared before switching to
                // reference mode. Clearing it first means the switch does not see pending edits,
                // and a later close does not see them in confirmLost either.
                if (!logic.searchEx())
                {
                    logic.setChangeFlg(false);
                    logic.modeRef();
                }
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// フォーカスコントロール
        /// </summary>
        /// <remarks>
        /// <br>Note       : フォーカスコントロール処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void grdList_ItemSearch(object sender, GridItemSearchEventArgs e)
        {
            try
            {
                // Passes field, column, search and event ids from the grid event through
                // unchanged.
                this.logic.searchGridItem(e.FieldId, e.ColId, e.SearchId, e.EventId);
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// 登録処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 登録処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnF01_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Registration is skipped only when the form is in reference mode with the delete
                // sub-mode. Every other combination of entryMode and refMode reaches doRegist.
                if ((entryMode == EntryInf.MODE.REF) && (refMode == EntryInf.REFMODE.DELETE))
                {
                }
                else
                {
                    logic.doRegist();
                }
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// 検索処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 検索処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnF03_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Starts the search from the F3 button.
                this.logic.searchEvent();
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// 行挿入処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 行挿入処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnSF05_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Inserts a grid row through logic when SF5 is pressed.
                logic.doInsertRow();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }


        /// <summary>
        /// 行削除処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 行削除処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnSF06_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Deletes a grid row through logic when SF6 is pressed.
                logic.doDeleteRow();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// データ取込処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : データ取込処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnF08_Click(object sender, System.EventArgs e)
        {
            try
            {
                // btnF08 is set invisible in InitializeComponent, so this handler is not reachable
                // through that button's click while it stays hidden.
                logic.import();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 新規モード処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 新規モード処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnF09_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Handles clicks from both btnF09 in the footer and btnCreate in the header, so
                // both buttons switch to new mode the same way.
                logic.modeNew();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// 修正モード処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 修正モード処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnF10_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Handles clicks from both btnF10 and btnUpdate. It always asks for reference mode
                // with the UPDATE sub-mode.
                logic.modeRef(EntryInf.REFMODE.UPDATE);
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }


        /// <summary>
        /// 削除処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 削除処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnSF10_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Deletes the record through logic when SF10 is pressed.
                logic.doDelete();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }


        /// <summary>
        /// 終了処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 終了処理を行います。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        private void btnF12_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Ends processing through logic when F12 is pressed.
                logic.procF12();
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// 閉じた時のイベント処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : 閉じた時のイベント処理を行います。</br>
        /// <br>Date       : 2008.11.20</br>
        /// </remarks>
        private void RegistStdForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // When confirmLost returns false, setting Cancel keeps the form open. If
                // confirmLost throws, Cancel stays unchanged and the close goes ahead after the
                // error is reported.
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

        /// <summary>
        /// 複写
        /// </summary>
        /// <remarks>
        /// <br>Note       : 複写処理を行います。</br>
        /// <br>Date       : 2008.12.05</br>
        /// </remarks>
        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Runs the copy through logic when btnCopy is clicked.
                logic.doCopy();
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }


        #region [プロジェクトID入力列]
        /// <summary>
        /// フォーカス移動
        /// </summary>
        /// <remarks>
        /// <br>Note       : フォーカス移動処理を行います。</br>
        /// <br>Date       : 2008.11.20</br>
        /// </remarks>
        private void grdList_FocusControl(object sender, FocusControlEventArgs e)
        {
            try
            {
                // Hands the whole event argument object to logic, which decides where focus moves.
                this.logic.doFocusControl(e);
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }

        /// <summary>
        /// セルチェック
        /// </summary>
        /// <remarks>
        /// <br>Note       : セルチェック処理を行います。</br>
        /// <br>Date       : 2008.11.20</br>
        /// </remarks>
        private void grdList_CheckCell(object sender, CheckCellEventArgs e)
        {
            try
            {
                // Cell validation happens in logic, which receives the grid's CheckCell arguments
                // unchanged.
                logic.doCheckCell(e);
            }
            catch (Exception ex)
            {
                base.parseError(ex);
            }
        }
        #endregion


        /// <summary>
        /// CellDoubleClick イベント処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : セルダブルクリック時の処理を行います。</br>
        /// <br>Date: 2008.12.03</br>
        /// </remarks>
        private void grdList_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                // Gives logic the row and column indexes of the double-clicked cell through the
                // standard DataGridViewCellEventArgs.
                logic.doCellDoubleClick(e);
            }

            catch (Exception ex)
            {
                parseError(ex);
            }
        }

        /// <summary>
        /// ItemCheck イベント処理
        /// </summary>
        /// <remarks>
        /// <br>Note       : アイテムチェック時の処理を行います。</br>
        /// <br>Date: 2008.12.03</br>
        /// </remarks>
        private void grdList_ItemCheck(object sender, GridItemCheckEventArgs e)
        {
            try
            {
                // Forwards the grid's item-check event, with its arguments, to logic unchanged.
                logic.doListItemCheck(e);
            }
            catch (Exception ex)
            {
                parseError(ex);
            }
        }


        #region ■InitializeComponent
        /// <summary>
        /// Dispose
        /// </summary>
        /// <remarks>
        /// <br>Note       : 使用中のリソースを解放します。</br>
        /// <br>Date       : 2008.10.31</br>
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal, with disposing true, releases components; the finalizer path
            // goes straight to the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class disposes the controls added to the form.
            base.Dispose(disposing);
        }
        #endregion

        #region ■Visual Studio Generated Code
        /// <summary>
        /// Builds the layout. splitContainer1 fixes the header panel at a height of 170.
        /// splitContainer2 holds the grid and counter above a fixed, empty, scrollable lower panel.
        /// The footer panel is anchored to the bottom. Layout is suspended while controls are added
        /// and resumed at the end, so the form lays out once. The form's own KeyValidated,
        /// ItemSearch, FormClosing and Load events are wired last.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mode_disp = new torrelio.BaseTextBox();
            this.btnCreate = new torrelio.BaseButton();
            this.btnUpdate = new torrelio.BaseButton();
            this.baseLabel1 = new torrelio.BaseLabel();
            this.listCount = new torrelio.BaseLabel();
            this.grdList = new torrelio.BaseGrid();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlfooter = new System.Windows.Forms.Panel();
            this.btnSF06 = new torrelio.BaseButton();
            this.btnSF05 = new torrelio.BaseButton();
            this.btnF03 = new torrelio.BaseButton();
            this.btnSF10 = new torrelio.BaseButton();
            this.btnF10 = new torrelio.BaseButton();
            this.btnF08 = new torrelio.BaseButton();
            this.btnF01 = new torrelio.BaseButton();
            this.btnF12 = new torrelio.BaseButton();
            this.btnF09 = new torrelio.BaseButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnCopy = new torrelio.BaseButton();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pnlfooter.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mode_disp
            // 
            this.mode_disp.AlignManualMode = false;
            this.mode_disp.AlwaysValidateMode = false;
            this.mode_disp.AutoDefaultMode = false;
            this.mode_disp.AutoForwardMode = false;
            this.mode_disp.BackColorKeepFlg = false;
            this.mode_disp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mode_disp.ByteMode = false;
            this.mode_disp.ChildObject = null;
            this.mode_disp.ChildValue = "";
            this.mode_disp.CodeFieldsMap = null;
            this.mode_disp.CodeHintMode = false;
            this.mode_disp.CodeKbn = "";
            this.mode_disp.CustomInputCheck = false;
            this.mode_disp.DefaultValue = "";
            this.mode_disp.EnterKeyFlg = false;
            this.mode_disp.EnterValidateMode = false;
            this.mode_disp.ExceptChanged = false;
            this.mode_disp.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mode_disp.GroupId = "";
            this.mode_disp.ImeManualMode = false;
            this.mode_disp.IsDynamic = false;
            this.mode_disp.KeepBackColor = 0;
            this.mode_disp.Location = new System.Drawing.Point(4, 4);
            this.mode_disp.LockReadOnlyMode = false;
            this.mode_disp.MaxValue = 2147483647;
            this.mode_disp.MinValue = -2147483648;
            this.mode_disp.Name = "mode_disp";
            this.mode_disp.NameObject = null;
            this.mode_disp.ParentCode = null;
            this.mode_disp.ParentConnectMode = false;
            this.mode_disp.Prefix = "";
            this.mode_disp.ReadOnly = true;
            this.mode_disp.SearchId = "";
            this.mode_disp.SearchMode = true;
            this.mode_disp.Size = new System.Drawing.Size(45, 23);
            this.mode_disp.StaticMode = false;
            this.mode_disp.TabIndex = 10261;
            this.mode_disp.TabStop = false;
            this.mode_disp.Text = "新規";
            this.mode_disp.TextKind = torrelio.ControlUtil.TextKinds.Normal;
            this.mode_disp.ToUpper = false;
            this.mode_disp.Value = "新規";
            // 
            // btnCreate
            // 
            this.btnCreate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnCreate.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCreate.GroupId = "";
            this.btnCreate.Location = new System.Drawing.Point(49, 4);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.NoCheckFlg = true;
            this.btnCreate.Size = new System.Drawing.Size(51, 32);
            this.btnCreate.TabIndex = 10259;
            this.btnCreate.TabStop = false;
            this.btnCreate.Text = "新規";
            this.btnCreate.UseVisualStyleBackColor = false;
            this.btnCreate.Click += new System.EventHandler(this.btnF09_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnUpdate.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnUpdate.GroupId = "";
            this.btnUpdate.Location = new System.Drawing.Point(99, 4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.NoCheckFlg = true;
            this.btnUpdate.Size = new System.Drawing.Size(51, 32);
            this.btnUpdate.TabIndex = 10260;
            this.btnUpdate.TabStop = false;
            this.btnUpdate.Text = "修正";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnF10_Click);
            // 
            // baseLabel1
            // 
            this.baseLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.baseLabel1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel1.GroupId = "";
            this.baseLabel1.IsDynamic = false;
            this.baseLabel1.Location = new System.Drawing.Point(1157, 0);
            this.baseLabel1.MaxLength = 2147483647;
            this.baseLabel1.Name = "baseLabel1";
            this.baseLabel1.Prefix = "";
            this.baseLabel1.Size = new System.Drawing.Size(20, 19);
            this.baseLabel1.TabIndex = 10265;
            this.baseLabel1.Text = "件";
            this.baseLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.baseLabel1.TextKind = torrelio.ControlUtil.TextKinds.Normal;
            this.baseLabel1.Value = "件";
            // 
            // listCount
            // 
            this.listCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.listCount.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.listCount.GroupId = "";
            this.listCount.IsDynamic = false;
            this.listCount.Location = new System.Drawing.Point(1100, 0);
            this.listCount.MaxLength = 2147483647;
            this.listCount.Name = "listCount";
            this.listCount.Prefix = "";
            this.listCount.Size = new System.Drawing.Size(57, 19);
            this.listCount.TabIndex = 10264;
            this.listCount.Text = "0";
            this.listCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.listCount.TextKind = torrelio.ControlUtil.TextKinds.Normal;
            this.listCount.Value = "0";
            // 
            // grdList
            // 
            this.grdList.AllowBlank = false;
            this.grdList.AllowUserToResizeColumns = false;
            this.grdList.AllowUserToResizeRows = false;
            this.grdList.AlwaysEntryMode = false;
            this.grdList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdList.AutoNewRow = false;
            this.grdList.CellDirtyHandled = false;
            this.grdList.ChangedEventMode = true;
            this.grdList.CheckboxId = "checkbox";
            this.grdList.ChgFlgId = "chg_flg";
            this.grdList.ColorManualFlg = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdList.ColumnHeadersHeight = 25;
            this.grdList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column8,
            this.Column5,
            this.Column7,
            this.Column9,
            this.Column6});
            this.grdList.ConfigFormId = "";
            this.grdList.CountObject = this.listCount;
            this.grdList.DeleteInsertMode = true;
            this.grdList.EditKeepMode = false;
            this.grdList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.grdList.EnterKeyNormalMode = false;
            this.grdList.FocusReadOnlyMode = false;
            this.grdList.ForwardStrictHelperButton = null;
            this.grdList.ForwardStrictMode = false;
            this.grdList.KeyChangeableMode = false;
            this.grdList.KeySeparator = "";
            this.grdList.Location = new System.Drawing.Point(5, 20);
            this.grdList.LockBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.grdList.MultiSelect = false;
            this.grdList.Name = "grdList";
            this.grdList.RecFlgId = "rec_flg";
            this.grdList.RegistManualMode = false;
            this.grdList.Required = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdList.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.grdList.RowHeadersVisible = false;
            this.grdList.RowHeadersWidth = 30;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("ＭＳ 明朝", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.grdList.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.grdList.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.grdList.RowTemplate.Height = 24;
            this.grdList.SaveColumnSize = false;
            this.grdList.SeqFlgId = "seq_no";
            this.grdList.Size = new System.Drawing.Size(1173, 104);
            this.grdList.StaticMode = false;
            this.grdList.TabIndex = 300;
            this.grdList.ItemSearch += new torrelio.BaseGrid.GridItemSearchEventHandler(this.grdList_ItemSearch);
            this.grdList.ItemCheck += new torrelio.BaseGrid.GridItemCheckEventHandler(this.grdList_ItemCheck);
            this.grdList.CheckCell += new torrelio.BaseGrid.CheckCellEventHandler(this.grdList_CheckCell);
            this.grdList.FocusControl += new torrelio.BaseGrid.FocusControlEventHandler(this.grdList_FocusControl);
            this.grdList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdList_CellDoubleClick);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "材質";
            this.Column1.Name = "Column1";
            this.Column1.Width = 50;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "圧力";
            this.Column2.Name = "Column2";
            this.Column2.Width = 50;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "形状";
            this.Column3.Name = "Column3";
            this.Column3.Width = 60;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "寸法";
            this.Column4.Name = "Column4";
            // 
            // Column8
            // 
            this.Column8.HeaderText = "";
            this.Column8.Name = "Column8";
            this.Column8.Width = 20;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "数量";
            this.Column5.Name = "Column5";
            this.Column5.Width = 50;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "重量";
            this.Column7.Name = "Column7";
            this.Column7.Width = 50;
            // 
            // Column9
            // 
            this.Column9.HeaderText = "指値（キロ）";
            this.Column9.Name = "Column9";
            // 
            // Column6
            // 
            this.Column6.HeaderText = "金額合計";
            this.Column6.Name = "Column6";
            // 
            // pnlfooter
            // 
            this.pnlfooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlfooter.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pnlfooter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlfooter.Controls.Add(this.btnSF06);
            this.pnlfooter.Controls.Add(this.btnSF05);
            this.pnlfooter.Controls.Add(this.btnF03);
            this.pnlfooter.Controls.Add(this.btnSF10);
            this.pnlfooter.Controls.Add(this.btnF10);
            this.pnlfooter.Controls.Add(this.btnF08);
            this.pnlfooter.Controls.Add(this.btnF01);
            this.pnlfooter.Controls.Add(this.btnF12);
            this.pnlfooter.Controls.Add(this.btnF09);
            this.pnlfooter.Location = new System.Drawing.Point(0, 627);
            this.pnlfooter.Name = "pnlfooter";
            this.pnlfooter.Size = new System.Drawing.Size(1184, 35);
            this.pnlfooter.TabIndex = 10263;
            // 
            // btnSF06
            // 
            this.btnSF06.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnSF06.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSF06.GroupId = "1";
            this.btnSF06.Location = new System.Drawing.Point(415, 0);
            this.btnSF06.Name = "btnSF06";
            this.btnSF06.NoCheckFlg = false;
            this.btnSF06.Size = new System.Drawing.Size(100, 30);
            this.btnSF06.TabIndex = 945;
            this.btnSF06.TabStop = false;
            this.btnSF06.Text = "SF6:行削除";
            this.btnSF06.UseVisualStyleBackColor = false;
            this.btnSF06.Click += new System.EventHandler(this.btnSF06_Click);
            // 
            // btnSF05
            // 
            this.btnSF05.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnSF05.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSF05.GroupId = "1";
            this.btnSF05.Location = new System.Drawing.Point(315, 0);
            this.btnSF05.Name = "btnSF05";
            this.btnSF05.NoCheckFlg = false;
            this.btnSF05.Size = new System.Drawing.Size(100, 30);
            this.btnSF05.TabIndex = 944;
            this.btnSF05.TabStop = false;
            this.btnSF05.Text = "SF5:行挿入";
            this.btnSF05.UseVisualStyleBackColor = false;
            this.btnSF05.Click += new System.EventHandler(this.btnSF05_Click);
            // 
            // btnF03
            // 
            this.btnF03.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF03.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold);
            this.btnF03.GroupId = "1";
            this.btnF03.Location = new System.Drawing.Point(200, 0);
            this.btnF03.Name = "btnF03";
            this.btnF03.NoCheckFlg = false;
            this.btnF03.Size = new System.Drawing.Size(100, 30);
            this.btnF03.TabIndex = 914;
            this.btnF03.TabStop = false;
            this.btnF03.Text = "F3:検索";
            this.btnF03.UseVisualStyleBackColor = false;
            this.btnF03.Click += new System.EventHandler(this.btnF03_Click);
            // 
            // btnSF10
            // 
            this.btnSF10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnSF10.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnSF10.ForeColor = System.Drawing.Color.Red;
            this.btnSF10.GroupId = "1";
            this.btnSF10.Location = new System.Drawing.Point(890, 0);
            this.btnSF10.Name = "btnSF10";
            this.btnSF10.NoCheckFlg = true;
            this.btnSF10.Size = new System.Drawing.Size(100, 30);
            this.btnSF10.TabIndex = 913;
            this.btnSF10.TabStop = false;
            this.btnSF10.Text = "SF10:削除実行";
            this.btnSF10.UseVisualStyleBackColor = false;
            this.btnSF10.Click += new System.EventHandler(this.btnSF10_Click);
            // 
            // btnF10
            // 
            this.btnF10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF10.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF10.GroupId = "1";
            this.btnF10.Location = new System.Drawing.Point(755, 0);
            this.btnF10.Name = "btnF10";
            this.btnF10.NoCheckFlg = true;
            this.btnF10.Size = new System.Drawing.Size(100, 30);
            this.btnF10.TabIndex = 912;
            this.btnF10.TabStop = false;
            this.btnF10.Text = "F10:修正";
            this.btnF10.UseVisualStyleBackColor = false;
            this.btnF10.Click += new System.EventHandler(this.btnF10_Click);
            // 
            // btnF08
            // 
            this.btnF08.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF08.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF08.GroupId = "1";
            this.btnF08.Location = new System.Drawing.Point(530, 0);
            this.btnF08.Name = "btnF08";
            this.btnF08.NoCheckFlg = false;
            this.btnF08.Size = new System.Drawing.Size(100, 30);
            this.btnF08.TabIndex = 81;
            this.btnF08.TabStop = false;
            this.btnF08.Text = "F8:明細取込";
            this.btnF08.UseVisualStyleBackColor = false;
            this.btnF08.Visible = false;
            this.btnF08.Click += new System.EventHandler(this.btnF08_Click);
            // 
            // btnF01
            // 
            this.btnF01.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF01.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold);
            this.btnF01.ForeColor = System.Drawing.Color.Blue;
            this.btnF01.GroupId = "1";
            this.btnF01.Location = new System.Drawing.Point(0, 0);
            this.btnF01.Name = "btnF01";
            this.btnF01.NoCheckFlg = false;
            this.btnF01.Size = new System.Drawing.Size(100, 30);
            this.btnF01.TabIndex = 60;
            this.btnF01.TabStop = false;
            this.btnF01.Text = "F1:登録実行";
            this.btnF01.UseVisualStyleBackColor = false;
            this.btnF01.Click += new System.EventHandler(this.btnF01_Click);
            // 
            // btnF12
            // 
            this.btnF12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF12.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF12.GroupId = "1";
            this.btnF12.Location = new System.Drawing.Point(1078, 0);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new System.Drawing.Size(100, 30);
            this.btnF12.TabIndex = 80;
            this.btnF12.TabStop = false;
            this.btnF12.Text = "F12:終了";
            this.btnF12.UseVisualStyleBackColor = false;
            this.btnF12.Click += new System.EventHandler(this.btnF12_Click);
            // 
            // btnF09
            // 
            this.btnF09.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF09.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF09.GroupId = "1";
            this.btnF09.Location = new System.Drawing.Point(655, 0);
            this.btnF09.Name = "btnF09";
            this.btnF09.NoCheckFlg = false;
            this.btnF09.Size = new System.Drawing.Size(100, 30);
            this.btnF09.TabIndex = 70;
            this.btnF09.TabStop = false;
            this.btnF09.Text = "F9:新規";
            this.btnF09.UseVisualStyleBackColor = false;
            this.btnF09.Click += new System.EventHandler(this.btnF09_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.btnCopy);
            this.splitContainer1.Panel1.Controls.Add(this.btnCreate);
            this.splitContainer1.Panel1.Controls.Add(this.btnUpdate);
            this.splitContainer1.Panel1.Controls.Add(this.mode_disp);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1180, 625);
            this.splitContainer1.SplitterDistance = 170;
            this.splitContainer1.TabIndex = 10266;
            this.splitContainer1.TabStop = false;
            // 
            // btnCopy
            // 
            this.btnCopy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnCopy.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCopy.ForeColor = System.Drawing.Color.Blue;
            this.btnCopy.GroupId = "";
            this.btnCopy.Location = new System.Drawing.Point(155, 4);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.NoCheckFlg = true;
            this.btnCopy.Size = new System.Drawing.Size(51, 32);
            this.btnCopy.TabIndex = 10279;
            this.btnCopy.TabStop = false;
            this.btnCopy.Text = "複製";
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Visible = false;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.grdList);
            this.splitContainer2.Panel1.Controls.Add(this.baseLabel1);
            this.splitContainer2.Panel1.Controls.Add(this.listCount);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.AutoScroll = true;
            this.splitContainer2.Size = new System.Drawing.Size(1180, 451);
            this.splitContainer2.SplitterDistance = 125;
            this.splitContainer2.TabIndex = 10267;
            this.splitContainer2.TabStop = false;
            // 
            // RegistStdForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 662);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.pnlfooter);
            this.KeyPreview = true;
            this.Name = "RegistStdForm";
            this.Text = "Form1【BaseForm】";
            this.KeyValidated += new torrelio.BaseForm.KeyValidatedEventHandler(this.RegistStdForm_KeyValidated);
            this.ItemSearch += new torrelio.BaseForm.ItemSearchEventHandler(this.RegistStdForm_ItemSearch);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RegistStdForm_FormClosing);
            this.Load += new System.EventHandler(this.RegistStdForm_Load);
            this.pnlfooter.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
