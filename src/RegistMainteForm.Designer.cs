namespace torrelio
{
    partial class RegistMainteForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlfooter = new System.Windows.Forms.Panel();
            this.btnF03 = new torrelio.BaseButton();
            this.btnSF10 = new torrelio.BaseButton();
            this.btnF10 = new torrelio.BaseButton();
            this.btnF01 = new torrelio.BaseButton();
            this.btnF12 = new torrelio.BaseButton();
            this.btnF09 = new torrelio.BaseButton();
            this.mode_disp = new torrelio.BaseTextBox();
            this.btnCreate = new torrelio.BaseButton();
            this.btnUpdate = new torrelio.BaseButton();
            this.btnCopy = new torrelio.BaseButton();
            this.pnlfooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlfooter
            // 
            this.pnlfooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlfooter.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pnlfooter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlfooter.Controls.Add(this.btnF03);
            this.pnlfooter.Controls.Add(this.btnSF10);
            this.pnlfooter.Controls.Add(this.btnF10);
            this.pnlfooter.Controls.Add(this.btnF01);
            this.pnlfooter.Controls.Add(this.btnF12);
            this.pnlfooter.Controls.Add(this.btnF09);
            this.pnlfooter.Location = new System.Drawing.Point(-2, 625);
            this.pnlfooter.Name = "pnlfooter";
            this.pnlfooter.Size = new System.Drawing.Size(1189, 40);
            this.pnlfooter.TabIndex = 111;
            // 
            // btnF03
            // 
            this.btnF03.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF03.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold);
            this.btnF03.GroupId = "1";
            this.btnF03.Location = new System.Drawing.Point(143, 3);
            this.btnF03.Name = "btnF03";
            this.btnF03.NoCheckFlg = false;
            this.btnF03.Size = new System.Drawing.Size(100, 30);
            this.btnF03.TabIndex = 920;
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
            this.btnSF10.Location = new System.Drawing.Point(860, 3);
            this.btnSF10.Name = "btnSF10";
            this.btnSF10.NoCheckFlg = true;
            this.btnSF10.Size = new System.Drawing.Size(100, 30);
            this.btnSF10.TabIndex = 919;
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
            this.btnF10.Location = new System.Drawing.Point(725, 3);
            this.btnF10.Name = "btnF10";
            this.btnF10.NoCheckFlg = true;
            this.btnF10.Size = new System.Drawing.Size(100, 30);
            this.btnF10.TabIndex = 918;
            this.btnF10.TabStop = false;
            this.btnF10.Text = "F10:修正";
            this.btnF10.UseVisualStyleBackColor = false;
            this.btnF10.Click += new System.EventHandler(this.btnF10_Click);
            // 
            // btnF01
            // 
            this.btnF01.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF01.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold);
            this.btnF01.ForeColor = System.Drawing.Color.Blue;
            this.btnF01.GroupId = "1";
            this.btnF01.Location = new System.Drawing.Point(3, 3);
            this.btnF01.Name = "btnF01";
            this.btnF01.NoCheckFlg = false;
            this.btnF01.Size = new System.Drawing.Size(100, 30);
            this.btnF01.TabIndex = 915;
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
            this.btnF12.Location = new System.Drawing.Point(1081, 3);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new System.Drawing.Size(100, 30);
            this.btnF12.TabIndex = 917;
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
            this.btnF09.Location = new System.Drawing.Point(625, 3);
            this.btnF09.Name = "btnF09";
            this.btnF09.NoCheckFlg = false;
            this.btnF09.Size = new System.Drawing.Size(100, 30);
            this.btnF09.TabIndex = 916;
            this.btnF09.TabStop = false;
            this.btnF09.Text = "F9:新規";
            this.btnF09.UseVisualStyleBackColor = false;
            this.btnF09.Click += new System.EventHandler(this.btnF09_Click);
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
            this.mode_disp.Location = new System.Drawing.Point(5, 5);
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
            this.mode_disp.TextKind = ControlUtil.TextKinds.Normal;
            this.mode_disp.ToUpper = false;
            this.mode_disp.Value = "新規";
            // 
            // btnCreate
            // 
            this.btnCreate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnCreate.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCreate.GroupId = "";
            this.btnCreate.Location = new System.Drawing.Point(50, 5);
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
            this.btnUpdate.Location = new System.Drawing.Point(100, 5);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.NoCheckFlg = true;
            this.btnUpdate.Size = new System.Drawing.Size(51, 32);
            this.btnUpdate.TabIndex = 10260;
            this.btnUpdate.TabStop = false;
            this.btnUpdate.Text = "修正";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnF10_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnCopy.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCopy.ForeColor = System.Drawing.Color.Blue;
            this.btnCopy.GroupId = "";
            this.btnCopy.Location = new System.Drawing.Point(155, 5);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.NoCheckFlg = true;
            this.btnCopy.Size = new System.Drawing.Size(51, 32);
            this.btnCopy.TabIndex = 10278;
            this.btnCopy.TabStop = false;
            this.btnCopy.Text = "複製";
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // RegistMainteForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 662);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.mode_disp);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.pnlfooter);
            this.KeyPreview = true;
            this.Name = "RegistMainteForm";
            this.Text = "Form1【BaseForm】";
            this.KeyValidated += new torrelio.BaseForm.KeyValidatedEventHandler(this.RegistMainteForm_KeyValidated);
            this.ItemSearch += new torrelio.BaseForm.ItemSearchEventHandler(this.RegistMainteForm_ItemSearch);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RegistMainteForm_FormClosing);
            this.Load += new System.EventHandler(this.RegistMainteForm_Load);
            this.pnlfooter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        // プロジェクト作成後に追加
        protected RegistMainteLogic logic = null;
        protected System.Windows.Forms.Panel pnlfooter;
        protected BaseButton btnCopy;
        protected BaseButton btnF03;
        protected BaseButton btnSF10;
        protected BaseButton btnF10;
        protected BaseButton btnF01;
        protected BaseButton btnF12;
        protected BaseButton btnF09;
        protected BaseButton btnCreate;
        protected BaseButton btnUpdate;
        protected BaseTextBox mode_disp;

        #endregion
    }
}
