/*
 * Dialog that lists the installed printers and reports which one was chosen and whether to print.
 * On Load, SelectPrinterLogic fills printerName, preselecting the printer stored for KinoId. On
 * close, SelectPrinterName takes the combo text only when a real printer is selected. PrintFlg is
 * set only by F2, so the caller needs both SelectPrinterName and PrintFlg to decide what to do.
 */
namespace torrelio
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// プリンタ選択の処理
    /// </summary>
    public class SelectPrinterForm : BaseForm
    {
        #region private変数
        /// <summary>ロジック</summary>
        private SelectPrinterLogic logic;

        /// <summary>選択したプリンタ名</summary>
        private string _selectPrinterName = string.Empty;

        /// <summary>機能ID</summary>
        private string _kinoId = string.Empty;

        /// <summary>発行するか</summary>
        private bool _printFlg = false;
        #endregion

        #region public変数
        /// <summary>
        /// 選択したプリンタのプロパティ
        /// </summary>
        public string SelectPrinterName
        {
            get { return _selectPrinterName; }
            set { _selectPrinterName = value; }
        }

        /// <summary>
        /// KINO_IDのプロパティ
        /// </summary>
        public string KinoId
        {
            // createCombo reads this during Load to choose the preselected printer, so it must be
            // set before the form is shown.
            get { return _kinoId; }
            set { _kinoId = value; }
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
        public SelectPrinterForm()
        {
            InitializeComponent();
            logic = new SelectPrinterLogic(this);
        }

        /// <summary>
        /// フォームロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectPrinterForm_Load(object sender, EventArgs e)
        {
            try
            {
                logic.init();
            }
            catch (Exception exp)
            {
                parseError(exp);
            }
        }

        private void SelectPrinterForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Index 0 is the "(通常使うプリンタ)" entry and -1 means nothing is selected. In both
                // cases SelectPrinterName keeps its previous value, which is empty unless the
                // caller set it.
                if (printerName.SelectedIndex > 0)
                {
                    // This runs on every close, including F12 and the window's close box, so a
                    // name can be set even when PrintFlg is false.
                    SelectPrinterName = printerName.Text;
                }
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
                // F12 leaves PrintFlg false.
                logic.end();
            }
            catch (Exception exp)
            {
                parseError(exp);
            }
        }

        /// <summary>
        /// 発行するファンクション
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnF02_Click(object sender, EventArgs e)
        {
            try
            {
                // PrintFlg is set before end() so it is already true when FormClosed runs and when
                // the caller reads it.
                PrintFlg = true;
                logic.end();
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
        /// <summary>
        /// DropDownList style restricts input to the listed entries, which
        /// SelectPrinterLogic.createCombo supplies.
        /// </summary>
        private System.Windows.Forms.ComboBox printerName;
        private BaseLabel baseLabel21;
        private BaseButton btnF02;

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
            this.printerName = new System.Windows.Forms.ComboBox();
            this.baseLabel21 = new BaseLabel();
            this.btnF02 = new BaseButton();
            this.SuspendLayout();
            // 
            // btnF12
            // 
            this.btnF12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF12.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF12.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF12.GroupId = "1";
            this.btnF12.Location = new System.Drawing.Point(410, 49);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new System.Drawing.Size(100, 30);
            this.btnF12.TabIndex = 918;
            this.btnF12.TabStop = false;
            this.btnF12.Text = "F12:終了";
            this.btnF12.UseVisualStyleBackColor = false;
            this.btnF12.Click += new System.EventHandler(this.btnF12_Click);
            // 
            // printerName
            // 
            this.printerName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printerName.FormattingEnabled = true;
            this.printerName.Location = new System.Drawing.Point(80, 10);
            this.printerName.Name = "printerName";
            this.printerName.Size = new System.Drawing.Size(430, 21);
            this.printerName.TabIndex = 10423;
            // 
            // baseLabel21
            // 
            this.baseLabel21.AutoSize = true;
            this.baseLabel21.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel21.GroupId = "";
            this.baseLabel21.IsDynamic = false;
            this.baseLabel21.Location = new System.Drawing.Point(5, 15);
            this.baseLabel21.MaxLength = 2147483647;
            this.baseLabel21.Name = "baseLabel21";
            this.baseLabel21.Prefix = "";
            this.baseLabel21.Size = new System.Drawing.Size(71, 15);
            this.baseLabel21.TabIndex = 10424;
            this.baseLabel21.Text = "プリンタ";
            this.baseLabel21.TextKind = ControlUtil.TextKinds.Normal;
            this.baseLabel21.Value = "プリンタ";
            // 
            // btnF02
            // 
            this.btnF02.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnF02.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF02.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF02.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF02.ForeColor = System.Drawing.Color.Green;
            this.btnF02.GroupId = "1";
            this.btnF02.Location = new System.Drawing.Point(5, 50);
            this.btnF02.Name = "btnF02";
            this.btnF02.NoCheckFlg = false;
            this.btnF02.Size = new System.Drawing.Size(100, 30);
            this.btnF02.TabIndex = 10425;
            this.btnF02.TabStop = false;
            this.btnF02.Text = "F2:発行";
            this.btnF02.UseVisualStyleBackColor = false;
            this.btnF02.Click += new System.EventHandler(this.btnF02_Click);
            // 
            // SelectPrinterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnF12;
            this.ClientSize = new System.Drawing.Size(514, 81);
            this.Controls.Add(this.btnF02);
            this.Controls.Add(this.baseLabel21);
            this.Controls.Add(this.printerName);
            this.Controls.Add(this.btnF12);
            this.KeyPreview = true;
            this.Name = "SelectPrinterForm";
            this.Text = "プリンタ選択";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectPrinterForm_FormClosed);
            this.Load += new System.EventHandler(this.SelectPrinterForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
