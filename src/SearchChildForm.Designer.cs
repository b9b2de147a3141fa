namespace torrelio
{
    partial class SearchChildForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grdList = new System.Windows.Forms.DataGridView();
            this.han_cd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pp_han_cd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pp_han_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_han_cd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_han_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_han_cd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.han_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.p_key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pp_key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.keyword = new BaseTextBox();
            this.limit_cd = new BaseTextBox();
            this.btn_limit_cd = new SearchButton();
            this.pnl_limit = new System.Windows.Forms.Panel();
            this.grpKeys = new System.Windows.Forms.GroupBox();
            this.rdo_10 = new System.Windows.Forms.RadioButton();
            this.rdo_9 = new System.Windows.Forms.RadioButton();
            this.rdo_8 = new System.Windows.Forms.RadioButton();
            this.rdo_7 = new System.Windows.Forms.RadioButton();
            this.rdo_6 = new System.Windows.Forms.RadioButton();
            this.rdo_5 = new System.Windows.Forms.RadioButton();
            this.rdo_4 = new System.Windows.Forms.RadioButton();
            this.rdo_3 = new System.Windows.Forms.RadioButton();
            this.rdo_2 = new System.Windows.Forms.RadioButton();
            this.rdo_1 = new System.Windows.Forms.RadioButton();
            this.rdo_0 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).BeginInit();
            this.pnl_limit.SuspendLayout();
            this.grpKeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdList
            // 
            this.grdList.AllowUserToAddRows = false;
            this.grdList.AllowUserToDeleteRows = false;
            this.grdList.AllowUserToResizeRows = false;
            this.grdList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdList.ColumnHeadersVisible = false;
            this.grdList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.han_cd,
            this.pp_han_cd,
            this.pp_han_name,
            this.p_han_cd,
            this.p_han_name,
            this.c_han_cd,
            this.han_name,
            this.p_key,
            this.pp_key});
            this.grdList.Location = new System.Drawing.Point(5, 33);
            this.grdList.Name = "grdList";
            this.grdList.ReadOnly = true;
            this.grdList.RowHeadersVisible = false;
            this.grdList.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.grdList.RowTemplate.Height = 24;
            this.grdList.Size = new System.Drawing.Size(625, 291);
            this.grdList.StandardTab = true;
            this.grdList.TabIndex = 20;
            this.grdList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdList_CellDoubleClick);
            this.grdList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdList_CellDoubleClick);
            this.grdList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdList_KeyDown);
            // 
            // han_cd
            // 
            this.han_cd.HeaderText = "han_cd";
            this.han_cd.Name = "han_cd";
            this.han_cd.ReadOnly = true;
            this.han_cd.Visible = false;
            this.han_cd.Width = 140;
            // 
            // pp_han_cd
            // 
            this.pp_han_cd.HeaderText = "pp_han_cd";
            this.pp_han_cd.Name = "pp_han_cd";
            this.pp_han_cd.ReadOnly = true;
            this.pp_han_cd.Visible = false;
            this.pp_han_cd.Width = 50;
            // 
            // pp_han_name
            // 
            this.pp_han_name.HeaderText = "pp_han_name";
            this.pp_han_name.Name = "pp_han_name";
            this.pp_han_name.ReadOnly = true;
            this.pp_han_name.Visible = false;
            // 
            // p_han_cd
            // 
            this.p_han_cd.HeaderText = "p_han_cd";
            this.p_han_cd.Name = "p_han_cd";
            this.p_han_cd.ReadOnly = true;
            this.p_han_cd.Visible = false;
            this.p_han_cd.Width = 50;
            // 
            // p_han_name
            // 
            this.p_han_name.HeaderText = "p_han_name";
            this.p_han_name.Name = "p_han_name";
            this.p_han_name.ReadOnly = true;
            this.p_han_name.Visible = false;
            // 
            // c_han_cd
            // 
            this.c_han_cd.HeaderText = "c_han_cd";
            this.c_han_cd.Name = "c_han_cd";
            this.c_han_cd.ReadOnly = true;
            this.c_han_cd.Width = 50;
            // 
            // han_name
            // 
            this.han_name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.han_name.HeaderText = "han_name";
            this.han_name.Name = "han_name";
            this.han_name.ReadOnly = true;
            // 
            // p_key
            // 
            this.p_key.HeaderText = "p_key";
            this.p_key.Name = "p_key";
            this.p_key.ReadOnly = true;
            this.p_key.Visible = false;
            // 
            // pp_key
            // 
            this.pp_key.HeaderText = "pp_key";
            this.pp_key.Name = "pp_key";
            this.pp_key.ReadOnly = true;
            this.pp_key.Visible = false;
            // 
            // keyword
            // 
            this.keyword.AlignManualMode = false;
            this.keyword.AlwaysValidateMode = false;
            this.keyword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.keyword.AutoDefaultMode = false;
            this.keyword.AutoForwardMode = false;
            this.keyword.BackColor = System.Drawing.SystemColors.Window;
            this.keyword.BackColorKeepFlg = false;
            this.keyword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.keyword.ByteMode = false;
            this.keyword.ChildObject = null;
            this.keyword.ChildValue = "";
            this.keyword.CodeFieldsMap = null;
            this.keyword.CodeHintMode = false;
            this.keyword.CodeKbn = "";
            this.keyword.CustomInputCheck = false;
            this.keyword.DefaultValue = "";
            this.keyword.EnterKeyFlg = false;
            this.keyword.EnterValidateMode = false;
            this.keyword.ExceptChanged = false;
            this.keyword.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.keyword.GroupId = "";
            this.keyword.ImeManualMode = false;
            this.keyword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.keyword.IsDynamic = false;
            this.keyword.KeepBackColor = 0;
            this.keyword.Location = new System.Drawing.Point(400, 5);
            this.keyword.LockReadOnlyMode = true;
            this.keyword.MaxValue = 2147483647;
            this.keyword.MinValue = -2147483648;
            this.keyword.Name = "keyword";
            this.keyword.NameObject = null;
            this.keyword.ParentCode = null;
            this.keyword.ParentConnectMode = false;
            this.keyword.Prefix = "";
            this.keyword.SearchId = "";
            this.keyword.SearchMode = true;
            this.keyword.Size = new System.Drawing.Size(230, 22);
            this.keyword.StaticMode = false;
            this.keyword.TabIndex = 100;
            this.keyword.TextKind = ControlUtil.TextKinds.Normal;
            this.keyword.ToUpper = false;
            this.keyword.Value = "";
            this.keyword.TextChanged += new System.EventHandler(this.keyword_TextChanged);
            // 
            // limit_cd
            // 
            this.limit_cd.AlignManualMode = false;
            this.limit_cd.AlwaysValidateMode = false;
            this.limit_cd.AutoDefaultMode = false;
            this.limit_cd.AutoForwardMode = false;
            this.limit_cd.BackColorKeepFlg = false;
            this.limit_cd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.limit_cd.ByteMode = false;
            this.limit_cd.ChildObject = null;
            this.limit_cd.ChildValue = "";
            this.limit_cd.CodeFieldsMap = null;
            this.limit_cd.CodeHintMode = false;
            this.limit_cd.CodeKbn = "";
            this.limit_cd.CustomInputCheck = false;
            this.limit_cd.DefaultValue = "";
            this.limit_cd.EnterKeyFlg = false;
            this.limit_cd.EnterValidateMode = false;
            this.limit_cd.ExceptChanged = false;
            this.limit_cd.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.limit_cd.GroupId = "limit";
            this.limit_cd.ImeManualMode = false;
            this.limit_cd.IsDynamic = false;
            this.limit_cd.KeepBackColor = 0;
            this.limit_cd.Location = new System.Drawing.Point(5, 5);
            this.limit_cd.LockReadOnlyMode = true;
            this.limit_cd.MaxValue = 2147483647;
            this.limit_cd.MinValue = -2147483648;
            this.limit_cd.Name = "limit_cd";
            this.limit_cd.NameObject = null;
            this.limit_cd.ParentCode = null;
            this.limit_cd.ParentConnectMode = false;
            this.limit_cd.Prefix = "";
            this.limit_cd.SearchId = "limit_cd";
            this.limit_cd.SearchMode = true;
            this.limit_cd.Size = new System.Drawing.Size(75, 22);
            this.limit_cd.StaticMode = false;
            this.limit_cd.TabIndex = 10;
            this.limit_cd.TextKind = ControlUtil.TextKinds.Code;
            this.limit_cd.ToUpper = false;
            this.limit_cd.Value = "";
            this.limit_cd.TextChanged += new System.EventHandler(this.keyword_TextChanged);
            // 
            // btn_limit_cd
            // 
            this.btn_limit_cd.GroupId = "limit";
            this.btn_limit_cd.LinkObject = this.limit_cd;
            this.btn_limit_cd.Location = new System.Drawing.Point(80, 5);
            this.btn_limit_cd.Name = "btn_limit_cd";
            this.btn_limit_cd.Size = new System.Drawing.Size(30, 23);
            this.btn_limit_cd.TabIndex = 10428;
            this.btn_limit_cd.TabStop = false;
            this.btn_limit_cd.Text = "▼";
            this.btn_limit_cd.UseVisualStyleBackColor = true;
            // 
            // pnl_limit
            // 
            this.pnl_limit.Controls.Add(this.limit_cd);
            this.pnl_limit.Controls.Add(this.btn_limit_cd);
            this.pnl_limit.Location = new System.Drawing.Point(5, 0);
            this.pnl_limit.Name = "pnl_limit";
            this.pnl_limit.Size = new System.Drawing.Size(115, 30);
            this.pnl_limit.TabIndex = 10;
            this.pnl_limit.Visible = false;
            // 
            // grpKeys
            // 
            this.grpKeys.Controls.Add(this.rdo_10);
            this.grpKeys.Controls.Add(this.rdo_9);
            this.grpKeys.Controls.Add(this.rdo_8);
            this.grpKeys.Controls.Add(this.rdo_7);
            this.grpKeys.Controls.Add(this.rdo_6);
            this.grpKeys.Controls.Add(this.rdo_5);
            this.grpKeys.Controls.Add(this.rdo_4);
            this.grpKeys.Controls.Add(this.rdo_3);
            this.grpKeys.Controls.Add(this.rdo_2);
            this.grpKeys.Controls.Add(this.rdo_1);
            this.grpKeys.Controls.Add(this.rdo_0);
            this.grpKeys.Location = new System.Drawing.Point(121, -5);
            this.grpKeys.Name = "grpKeys";
            this.grpKeys.Size = new System.Drawing.Size(277, 37);
            this.grpKeys.TabIndex = 180;
            this.grpKeys.TabStop = false;
            // 
            // rdo_10
            // 
            this.rdo_10.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_10.AutoSize = true;
            this.rdo_10.Checked = true;
            this.rdo_10.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_10.Location = new System.Drawing.Point(356, 8);
            this.rdo_10.Name = "rdo_10";
            this.rdo_10.Size = new System.Drawing.Size(33, 25);
            this.rdo_10.TabIndex = 210;
            this.rdo_10.TabStop = true;
            this.rdo_10.Text = "全";
            this.rdo_10.UseVisualStyleBackColor = true;
            this.rdo_10.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_9
            // 
            this.rdo_9.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_9.AutoSize = true;
            this.rdo_9.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_9.Location = new System.Drawing.Point(321, 8);
            this.rdo_9.Name = "rdo_9";
            this.rdo_9.Size = new System.Drawing.Size(33, 25);
            this.rdo_9.TabIndex = 209;
            this.rdo_9.Text = "わ";
            this.rdo_9.UseVisualStyleBackColor = true;
            this.rdo_9.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_8
            // 
            this.rdo_8.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_8.AutoSize = true;
            this.rdo_8.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_8.Location = new System.Drawing.Point(286, 8);
            this.rdo_8.Name = "rdo_8";
            this.rdo_8.Size = new System.Drawing.Size(33, 25);
            this.rdo_8.TabIndex = 208;
            this.rdo_8.Text = "ら";
            this.rdo_8.UseVisualStyleBackColor = true;
            this.rdo_8.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_7
            // 
            this.rdo_7.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_7.AutoSize = true;
            this.rdo_7.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_7.Location = new System.Drawing.Point(251, 8);
            this.rdo_7.Name = "rdo_7";
            this.rdo_7.Size = new System.Drawing.Size(33, 25);
            this.rdo_7.TabIndex = 207;
            this.rdo_7.Text = "や";
            this.rdo_7.UseVisualStyleBackColor = true;
            this.rdo_7.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_6
            // 
            this.rdo_6.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_6.AutoSize = true;
            this.rdo_6.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_6.Location = new System.Drawing.Point(216, 8);
            this.rdo_6.Name = "rdo_6";
            this.rdo_6.Size = new System.Drawing.Size(33, 25);
            this.rdo_6.TabIndex = 206;
            this.rdo_6.Text = "ま";
            this.rdo_6.UseVisualStyleBackColor = true;
            this.rdo_6.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_5
            // 
            this.rdo_5.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_5.AutoSize = true;
            this.rdo_5.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_5.Location = new System.Drawing.Point(181, 8);
            this.rdo_5.Name = "rdo_5";
            this.rdo_5.Size = new System.Drawing.Size(33, 25);
            this.rdo_5.TabIndex = 205;
            this.rdo_5.Text = "は";
            this.rdo_5.UseVisualStyleBackColor = true;
            this.rdo_5.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_4
            // 
            this.rdo_4.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_4.AutoSize = true;
            this.rdo_4.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_4.Location = new System.Drawing.Point(146, 8);
            this.rdo_4.Name = "rdo_4";
            this.rdo_4.Size = new System.Drawing.Size(33, 25);
            this.rdo_4.TabIndex = 204;
            this.rdo_4.Text = "な";
            this.rdo_4.UseVisualStyleBackColor = true;
            this.rdo_4.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_3
            // 
            this.rdo_3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_3.AutoSize = true;
            this.rdo_3.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_3.Location = new System.Drawing.Point(111, 8);
            this.rdo_3.Name = "rdo_3";
            this.rdo_3.Size = new System.Drawing.Size(33, 25);
            this.rdo_3.TabIndex = 203;
            this.rdo_3.Text = "た";
            this.rdo_3.UseVisualStyleBackColor = true;
            this.rdo_3.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_2
            // 
            this.rdo_2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_2.AutoSize = true;
            this.rdo_2.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_2.Location = new System.Drawing.Point(76, 8);
            this.rdo_2.Name = "rdo_2";
            this.rdo_2.Size = new System.Drawing.Size(33, 25);
            this.rdo_2.TabIndex = 202;
            this.rdo_2.Text = "さ";
            this.rdo_2.UseVisualStyleBackColor = true;
            this.rdo_2.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_1
            // 
            this.rdo_1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_1.AutoSize = true;
            this.rdo_1.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_1.Location = new System.Drawing.Point(41, 8);
            this.rdo_1.Name = "rdo_1";
            this.rdo_1.Size = new System.Drawing.Size(33, 25);
            this.rdo_1.TabIndex = 201;
            this.rdo_1.Text = "か";
            this.rdo_1.UseVisualStyleBackColor = true;
            this.rdo_1.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // rdo_0
            // 
            this.rdo_0.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdo_0.AutoSize = true;
            this.rdo_0.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rdo_0.Location = new System.Drawing.Point(5, 8);
            this.rdo_0.Name = "rdo_0";
            this.rdo_0.Size = new System.Drawing.Size(33, 25);
            this.rdo_0.TabIndex = 200;
            this.rdo_0.Text = "あ";
            this.rdo_0.UseVisualStyleBackColor = true;
            this.rdo_0.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            // 
            // SearchChildForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(633, 327);
            this.Controls.Add(this.grpKeys);
            this.Controls.Add(this.pnl_limit);
            this.Controls.Add(this.keyword);
            this.Controls.Add(this.grdList);
            this.KeyPreview = true;
            this.Name = "SearchChildForm";
            this.Text = "コード選択";
            this.ItemSearch += new BaseForm.ItemSearchEventHandler(this.SearchChildForm_ItemSearch);
            this.Load += new System.EventHandler(this.SearchChildForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).EndInit();
            this.pnl_limit.ResumeLayout(false);
            this.pnl_limit.PerformLayout();
            this.grpKeys.ResumeLayout(false);
            this.grpKeys.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.DataGridView grdList;
        private System.Windows.Forms.DataGridViewTextBoxColumn han_cd;
        private System.Windows.Forms.DataGridViewTextBoxColumn pp_han_cd;
        private System.Windows.Forms.DataGridViewTextBoxColumn pp_han_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn p_han_cd;
        private System.Windows.Forms.DataGridViewTextBoxColumn p_han_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn c_han_cd;
        private System.Windows.Forms.DataGridViewTextBoxColumn han_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn p_key;
        private System.Windows.Forms.DataGridViewTextBoxColumn pp_key;
        private BaseTextBox keyword;
        private BaseTextBox limit_cd;
        private SearchButton btn_limit_cd;
        private System.Windows.Forms.Panel pnl_limit;
        private System.Windows.Forms.GroupBox grpKeys;
        private System.Windows.Forms.RadioButton rdo_10;
        private System.Windows.Forms.RadioButton rdo_9;
        private System.Windows.Forms.RadioButton rdo_8;
        private System.Windows.Forms.RadioButton rdo_7;
        private System.Windows.Forms.RadioButton rdo_6;
        private System.Windows.Forms.RadioButton rdo_5;
        private System.Windows.Forms.RadioButton rdo_4;
        private System.Windows.Forms.RadioButton rdo_3;
        private System.Windows.Forms.RadioButton rdo_2;
        private System.Windows.Forms.RadioButton rdo_1;
        private System.Windows.Forms.RadioButton rdo_0;
    }
}
