/*
 * Small dialog that asks for a print start position and whether to print. Load, F1 and F12 forward
 * to PrintSettingLogic, and any exception is passed to parseError instead of escaping the handler.
 * After the dialog closes, the caller reads StartPos and PrintFlg. PrintFlg becomes true only
 * through F1, because the logic's doRun sets it. Both buttons carry DialogResult.Cancel, so under
 * ShowDialog either one closes the dialog with Cancel; callers must therefore test PrintFlg rather
 * than the dialog result.
 */
namespace torrelio
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 印字設定の処理
    /// </summary>
    public class PrintSettingForm : BaseForm
    {
        #region private変数
        /// <summary>ロジック</summary>
        private PrintSettingLogic logic;

        /// <summary>印字開始位置</summary>
        private string _startPos = string.Empty;

        /// <summary>発行するか</summary>
        private bool _printFlg = false;
        #endregion

        #region public変数
        /// <summary>
        /// 印字開始位置のプロパティ
        /// </summary>
        public string StartPos
        {
            get { return _startPos; }
            set { _startPos = value; }
        }

        /// <summary>
        /// 発行するかのプロパティ
        /// </summary>
        public bool PrintFlg
        {
            get { return _printFlg; }
            set { _printFlg = value; }
        }
        #endregion

        #region コントローラ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public PrintSettingForm()
        {
            InitializeComponent();
            // The logic keeps a back-reference to this form and writes StartPos and PrintFlg
            // through it.
            logic = new PrintSettingLogic(this);
        }

        /// <summary>
        /// フォームロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintSettingForm_Load(object sender, EventArgs e)
        {
            try
            {
                // init presets the start_pos field to "1".
                logic.init();
            }
            catch (Exception exp)
            {
                parseError(exp);
            }
        }

        /// <summary>
        /// The try block is empty, so closing the form does nothing beyond the base behaviour.
        /// </summary>
        private void PrintSettingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
            }
            catch (Exception exp)
            {
                parseError(exp);
            }
        }

        /// <summary>
        /// Endファンクション
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnF12_Click(object sender, EventArgs e)
        {
            try
            {
                // Ending through F12 leaves PrintFlg false and StartPos empty, so the caller
                // treats the dialog as cancelled.
                logic.end();
            }
            catch (Exception exp)
            {
                parseError(exp);
            }
        }

        /// <summary>
        /// 実行ファンクション
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnF01_Click(object sender, EventArgs e)
        {
            try
            {
                // doRun copies start_pos into StartPos and sets PrintFlg before ending the screen.
                logic.doRun();
            }
            catch (Exception exp)
            {
                parseError(exp);
            }

        }
        #endregion

        #region Windows フォーム デザイナーで生成されたコード
        /// <summary>必要なデザイナー変数です。</summary>
        private System.ComponentModel.IContainer components = null;

        private BaseButton btnF12;
        private BaseLabel baseLabel21;
        private BaseButton btnF01;
        /// <summary>
        /// doRun reads this box by its name "start_pos". It is configured as numeric with MinValue
        /// 1 and MaxValue 60, which matches the "(1 ～ 60)" text of baseLabel1.
        /// </summary>
        private BaseTextBox start_pos;
        private BaseLabel baseLabel1;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so only base.Dispose releases
            // the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnF12 = new BaseButton();
            this.baseLabel21 = new BaseLabel();
            this.btnF01 = new BaseButton();
            this.start_pos = new BaseTextBox();
            this.baseLabel1 = new BaseLabel();
            this.SuspendLayout();
            // 
            // btnF12
            // 
            this.btnF12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF12.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF12.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF12.GroupId = "1";
            this.btnF12.Location = new System.Drawing.Point(117, 49);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new System.Drawing.Size(100, 30);
            this.btnF12.TabIndex = 918;
            this.btnF12.TabStop = false;
            this.btnF12.Text = "F12:終了";
            this.btnF12.UseVisualStyleBackColor = false;
            this.btnF12.Click += new System.EventHandler(this.btnF12_Click);
            // 
            // baseLabel21
            // 
            this.baseLabel21.AutoSize = true;
            this.baseLabel21.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel21.GroupId = "";
            this.baseLabel21.IsDynamic = false;
            this.baseLabel21.Location = new System.Drawing.Point(5, 10);
            this.baseLabel21.MaxLength = 2147483647;
            this.baseLabel21.Name = "baseLabel21";
            this.baseLabel21.Prefix = "";
            this.baseLabel21.Size = new System.Drawing.Size(71, 15);
            this.baseLabel21.TabIndex = 10424;
            this.baseLabel21.Text = "開始位置";
            this.baseLabel21.TextKind = ControlUtil.TextKinds.Normal;
            this.baseLabel21.Value = "開始位置";
            // 
            // btnF01
            // 
            this.btnF01.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnF01.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF01.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF01.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF01.ForeColor = System.Drawing.Color.Blue;
            this.btnF01.GroupId = "1";
            this.btnF01.Location = new System.Drawing.Point(0, 50);
            this.btnF01.Name = "btnF01";
            this.btnF01.NoCheckFlg = false;
            this.btnF01.Size = new System.Drawing.Size(100, 30);
            this.btnF01.TabIndex = 10425;
            this.btnF01.TabStop = false;
            this.btnF01.Text = "F1:実行";
            this.btnF01.UseVisualStyleBackColor = false;
            this.btnF01.Click += new System.EventHandler(this.btnF01_Click);
            // 
            // start_pos
            // 
            this.start_pos.AlignManualMode = false;
            this.start_pos.AlwaysValidateMode = false;
            this.start_pos.AutoDefaultMode = false;
            this.start_pos.AutoForwardMode = false;
            this.start_pos.BackColorKeepFlg = true;
            this.start_pos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.start_pos.ByteMode = false;
            this.start_pos.ChildObject = null;
            this.start_pos.ChildValue = "";
            this.start_pos.CodeFieldsMap = null;
            this.start_pos.CodeHintMode = false;
            this.start_pos.CodeKbn = "";
            this.start_pos.CustomInputCheck = false;
            this.start_pos.DefaultValue = "";
            this.start_pos.EnterKeyFlg = false;
            this.start_pos.EnterValidateMode = false;
            this.start_pos.ExceptChanged = false;
            this.start_pos.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.start_pos.GroupId = "";
            this.start_pos.ImeManualMode = false;
            this.start_pos.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.start_pos.IsDynamic = false;
            this.start_pos.KeepBackColor = -1;
            this.start_pos.Location = new System.Drawing.Point(80, 5);
            this.start_pos.LockReadOnlyMode = true;
            this.start_pos.MaxValue = 60;
            this.start_pos.MinValue = 1;
            this.start_pos.Name = "start_pos";
            this.start_pos.NameObject = null;
            this.start_pos.ParentCode = null;
            this.start_pos.ParentConnectMode = false;
            this.start_pos.Prefix = "";
            this.start_pos.SearchId = "";
            this.start_pos.SearchMode = true;
            this.start_pos.Size = new System.Drawing.Size(30, 22);
            this.start_pos.StaticMode = false;
            this.start_pos.TabIndex = 10426;
            this.start_pos.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.start_pos.TextKind = ControlUtil.TextKinds.Numeric;
            this.start_pos.ToUpper = false;
            this.start_pos.Value = "";
            // 
            // baseLabel1
            // 
            this.baseLabel1.AutoSize = true;
            this.baseLabel1.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel1.GroupId = "";
            this.baseLabel1.IsDynamic = false;
            this.baseLabel1.Location = new System.Drawing.Point(115, 10);
            this.baseLabel1.MaxLength = 2147483647;
            this.baseLabel1.Name = "baseLabel1";
            this.baseLabel1.Prefix = "";
            this.baseLabel1.Size = new System.Drawing.Size(79, 15);
            this.baseLabel1.TabIndex = 10427;
            this.baseLabel1.Text = "(1 ～ 60)";
            this.baseLabel1.TextKind = ControlUtil.TextKinds.Normal;
            this.baseLabel1.Value = "(1 ～ 60)";
            // 
            // PrintSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnF12;
            this.ClientSize = new System.Drawing.Size(219, 81);
            this.Controls.Add(this.baseLabel1);
            this.Controls.Add(this.start_pos);
            this.Controls.Add(this.btnF01);
            this.Controls.Add(this.baseLabel21);
            this.Controls.Add(this.btnF12);
            this.KeyPreview = true;
            this.Name = "PrintSettingForm";
            this.Text = "印字設定";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PrintSettingForm_FormClosed);
            this.Load += new System.EventHandler(this.PrintSettingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
