/*
 * Dialog showing a mail's recipient, subject and body, with mail data passed in and out through
 * plain properties and the work done by a MailSendLogic built in the constructor. Load calls the
 * logic's init, F1 calls doRun and F12 calls end. An exception from any of them is passed to
 * parseError instead of propagating out of the event handler.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class MailSendForm : torrelio.BaseForm
    {
        private string _mailTarget = string.Empty;
        private string _mailKind = string.Empty;
        private string _mailTitle = string.Empty;
        private string _mailContent = string.Empty;
        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        private Hashtable _contentMap = null;
        private bool _entryFlg = false;

        private BaseButton btnF12;
        private BaseButton btnF01;
        private BaseLabel baseLabel34;
        private MultilineText mail_content;
        private BaseTextBox mail_title;
        private BaseLabel baseLabel8;
        private BaseTextBox mail_target;
        private BaseLabel baseLabel1;

        private System.ComponentModel.IContainer components = null;

        public string MailTarget
        {
            get { return _mailTarget; }
            set { _mailTarget = value; }
        }

        public string MailKind
        {
            get { return _mailKind; }
            set { _mailKind = value; }
        }

        public string MailTitle
        {
            get { return _mailTitle; }
            set { _mailTitle = value; }
        }

        public string MailContent
        {
            get { return _mailContent; }
            set { _mailContent = value; }
        }

        public Hashtable ContentMap
        {
            get { return _contentMap; }
            set { _contentMap = value; }
        }
        /// <summary>
        /// フラグ切り替え
        /// </summary>
        public bool EntryFlg
        {
            get { return _entryFlg; }
            set { _entryFlg = value; }
        }
        /// <summary>
        /// Built after InitializeComponent, so the controls already exist when the logic receives
        /// the form.
        /// </summary>
        MailSendLogic logic;

        /// <summary>
        /// 初期処理
        /// </summary>
        public MailSendForm()
        {
            InitializeComponent();
            logic = new MailSendLogic(this);
        }

        private void MailSendForm_Load(object sender, EventArgs e)
        {
            try
            {
                logic.init();
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        private void MailSendForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        /// <summary>
        /// F12 is also the CancelButton with DialogResult.Cancel, so Escape fires this same click
        /// and the dialog returns Cancel.
        /// </summary>
        private void btnF12_Click(object sender, EventArgs e)
        {
            try
            {
                logic.end();
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        /// <summary>
        /// F1 carries no DialogResult, so the form closes only through doRun's end(). When doRun
        /// reports an error, the form stays open for the user to correct.
        /// </summary>
        private void btnF01_Click(object sender, EventArgs e)
        {
            try
            {
                logic.doRun();
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// mail_target is set read-only, while title and body have no such setting; the body is
        /// anchored on all four sides so it resizes with the form. KeyPreview lets the form see key
        /// presses before the focused control.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnF12 = new torrelio.BaseButton();
            this.btnF01 = new torrelio.BaseButton();
            this.baseLabel34 = new torrelio.BaseLabel();
            this.mail_title = new torrelio.BaseTextBox();
            this.baseLabel8 = new torrelio.BaseLabel();
            this.mail_target = new torrelio.BaseTextBox();
            this.baseLabel1 = new torrelio.BaseLabel();
            this.mail_content = new torrelio.MultilineText();
            this.SuspendLayout();
            // 
            // btnF12
            // 
            this.btnF12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF12.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF12.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF12.GroupId = "1";
            this.btnF12.Location = new System.Drawing.Point(732, 529);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new System.Drawing.Size(100, 30);
            this.btnF12.TabIndex = 918;
            this.btnF12.TabStop = false;
            this.btnF12.Text = "F12:終了";
            this.btnF12.UseVisualStyleBackColor = false;
            this.btnF12.Click += new System.EventHandler(this.btnF12_Click);
            // 
            // btnF01
            // 
            this.btnF01.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnF01.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF01.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnF01.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF01.ForeColor = System.Drawing.Color.Blue;
            this.btnF01.GroupId = "1";
            this.btnF01.Location = new System.Drawing.Point(0, 530);
            this.btnF01.Name = "btnF01";
            this.btnF01.NoCheckFlg = false;
            this.btnF01.Size = new System.Drawing.Size(100, 30);
            this.btnF01.TabIndex = 10425;
            this.btnF01.TabStop = false;
            this.btnF01.Text = "F1:実行";
            this.btnF01.UseVisualStyleBackColor = false;
            this.btnF01.Click += new System.EventHandler(this.btnF01_Click);
            // 
            // baseLabel34
            // 
            this.baseLabel34.AutoSize = true;
            this.baseLabel34.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel34.GroupId = "kaigai";
            this.baseLabel34.IsDynamic = false;
            this.baseLabel34.Location = new System.Drawing.Point(6, 75);
            this.baseLabel34.MaxLength = int.MaxValue;
            this.baseLabel34.Name = "baseLabel34";
            this.baseLabel34.Prefix = "";
            this.baseLabel34.Size = new System.Drawing.Size(39, 15);
            this.baseLabel34.TabIndex = 10430;
            this.baseLabel34.Text = "本文";
            this.baseLabel34.TextKind = torrelio.ControlUtil.TextKinds.None;
            this.baseLabel34.Value = "本文";
            // 
            // mail_title
            // 
            this.mail_title.AlignManualMode = false;
            this.mail_title.AlwaysValidateMode = false;
            this.mail_title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mail_title.AutoDefaultMode = false;
            this.mail_title.AutoForwardMode = false;
            this.mail_title.BackColorKeepFlg = false;
            this.mail_title.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mail_title.ByteMode = false;
            this.mail_title.ChildObject = null;
            this.mail_title.ChildValue = "";
            this.mail_title.CodeFieldsMap = null;
            this.mail_title.CodeHintMode = false;
            this.mail_title.CodeKbn = "";
            this.mail_title.CustomInputCheck = false;
            this.mail_title.DefaultValue = "";
            this.mail_title.EnterKeyFlg = false;
            this.mail_title.EnterValidateMode = false;
            this.mail_title.ExceptChanged = false;
            this.mail_title.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mail_title.GroupId = "sohin";
            this.mail_title.ImeManualMode = false;
            this.mail_title.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mail_title.IsDynamic = false;
            this.mail_title.KeepBackColor = 0;
            this.mail_title.Location = new System.Drawing.Point(80, 45);
            this.mail_title.LockReadOnlyMode = true;
            this.mail_title.MaxValue = int.MaxValue;
            this.mail_title.MinValue = int.MinValue;
            this.mail_title.Name = "mail_title";
            this.mail_title.NameObject = null;
            this.mail_title.ParentCode = null;
            this.mail_title.ParentConnectMode = false;
            this.mail_title.Prefix = "";
            this.mail_title.SearchId = "";
            this.mail_title.SearchMode = true;
            this.mail_title.Size = new System.Drawing.Size(750, 22);
            this.mail_title.StaticMode = false;
            this.mail_title.TabIndex = 10428;
            this.mail_title.TextKind = torrelio.ControlUtil.TextKinds.All;
            this.mail_title.ToUpper = false;
            this.mail_title.Value = "";
            // 
            // baseLabel8
            // 
            this.baseLabel8.AutoSize = true;
            this.baseLabel8.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel8.GroupId = "";
            this.baseLabel8.IsDynamic = false;
            this.baseLabel8.Location = new System.Drawing.Point(5, 50);
            this.baseLabel8.MaxLength = int.MaxValue;
            this.baseLabel8.Name = "baseLabel8";
            this.baseLabel8.Prefix = "";
            this.baseLabel8.Size = new System.Drawing.Size(39, 15);
            this.baseLabel8.TabIndex = 10431;
            this.baseLabel8.Text = "件名";
            this.baseLabel8.TextKind = torrelio.ControlUtil.TextKinds.None;
            this.baseLabel8.Value = "件名";
            // 
            // mail_target
            // 
            this.mail_target.AlignManualMode = false;
            this.mail_target.AlwaysValidateMode = false;
            this.mail_target.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mail_target.AutoDefaultMode = false;
            this.mail_target.AutoForwardMode = false;
            this.mail_target.BackColorKeepFlg = false;
            this.mail_target.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mail_target.ByteMode = false;
            this.mail_target.ChildObject = null;
            this.mail_target.ChildValue = "";
            this.mail_target.CodeFieldsMap = null;
            this.mail_target.CodeHintMode = false;
            this.mail_target.CodeKbn = "";
            this.mail_target.CustomInputCheck = false;
            this.mail_target.DefaultValue = "";
            this.mail_target.EnterKeyFlg = false;
            this.mail_target.EnterValidateMode = false;
            this.mail_target.ExceptChanged = false;
            this.mail_target.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mail_target.GroupId = "sohin";
            this.mail_target.ImeManualMode = false;
            this.mail_target.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mail_target.IsDynamic = false;
            this.mail_target.KeepBackColor = 0;
            this.mail_target.Location = new System.Drawing.Point(80, 5);
            this.mail_target.LockReadOnlyMode = true;
            this.mail_target.MaxValue = int.MaxValue;
            this.mail_target.MinValue = int.MinValue;
            this.mail_target.Name = "mail_target";
            this.mail_target.NameObject = null;
            this.mail_target.ParentCode = null;
            this.mail_target.ParentConnectMode = false;
            this.mail_target.Prefix = "";
            this.mail_target.ReadOnly = true;
            this.mail_target.SearchId = "";
            this.mail_target.SearchMode = true;
            this.mail_target.Size = new System.Drawing.Size(750, 22);
            this.mail_target.StaticMode = false;
            this.mail_target.TabIndex = 10432;
            this.mail_target.TextKind = torrelio.ControlUtil.TextKinds.All;
            this.mail_target.ToUpper = false;
            this.mail_target.Value = "";
            // 
            // baseLabel1
            // 
            this.baseLabel1.AutoSize = true;
            this.baseLabel1.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel1.GroupId = "";
            this.baseLabel1.IsDynamic = false;
            this.baseLabel1.Location = new System.Drawing.Point(5, 10);
            this.baseLabel1.MaxLength = int.MaxValue;
            this.baseLabel1.Name = "baseLabel1";
            this.baseLabel1.Prefix = "";
            this.baseLabel1.Size = new System.Drawing.Size(39, 15);
            this.baseLabel1.TabIndex = 10433;
            this.baseLabel1.Text = "宛先";
            this.baseLabel1.TextKind = torrelio.ControlUtil.TextKinds.None;
            this.baseLabel1.Value = "宛先";
            // 
            // mail_content
            // 
            this.mail_content.AlignManualMode = false;
            this.mail_content.AlwaysValidateMode = false;
            this.mail_content.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mail_content.AutoDefaultMode = false;
            this.mail_content.AutoForwardMode = false;
            this.mail_content.BackColorKeepFlg = false;
            this.mail_content.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mail_content.ByteMode = false;
            this.mail_content.ChildObject = null;
            this.mail_content.ChildValue = "";
            this.mail_content.CodeFieldsMap = null;
            this.mail_content.CodeHintMode = false;
            this.mail_content.CodeKbn = "";
            this.mail_content.CustomInputCheck = false;
            this.mail_content.DefaultValue = "";
            this.mail_content.EnterKeyFlg = false;
            this.mail_content.EnterValidateMode = false;
            this.mail_content.ExceptChanged = false;
            this.mail_content.FieldTitle = "連絡等";
            this.mail_content.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.mail_content.GroupId = "";
            this.mail_content.ImeManualMode = false;
            this.mail_content.ImeMode = System.Windows.Forms.ImeMode.Hiragana;
            this.mail_content.IsDynamic = false;
            this.mail_content.KeepBackColor = 0;
            this.mail_content.Location = new System.Drawing.Point(80, 70);
            this.mail_content.LockReadOnlyMode = true;
            this.mail_content.MaxValue = int.MaxValue;
            this.mail_content.MinValue = int.MinValue;
            this.mail_content.Multiline = true;
            this.mail_content.Name = "mail_content";
            this.mail_content.NameObject = null;
            this.mail_content.ParentCode = null;
            this.mail_content.ParentConnectMode = false;
            this.mail_content.Prefix = "";
            this.mail_content.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mail_content.SearchId = "";
            this.mail_content.SearchMode = true;
            this.mail_content.Size = new System.Drawing.Size(750, 455);
            this.mail_content.StaticMode = false;
            this.mail_content.TabIndex = 10429;
            this.mail_content.Text = "てすとテストtestてすとテストtestてすとテストtestてすとテストtestてすとテストtest";
            this.mail_content.TextKind = torrelio.ControlUtil.TextKinds.All;
            this.mail_content.ToUpper = false;
            this.mail_content.Value = "てすとテストtestてすとテストtestてすとテストtestてすとテストtestてすとテストtest";
            // 
            // MailSendForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnF12;
            this.ClientSize = new System.Drawing.Size(834, 561);
            this.Controls.Add(this.mail_target);
            this.Controls.Add(this.baseLabel1);
            this.Controls.Add(this.baseLabel34);
            this.Controls.Add(this.mail_content);
            this.Controls.Add(this.mail_title);
            this.Controls.Add(this.baseLabel8);
            this.Controls.Add(this.btnF01);
            this.Controls.Add(this.btnF12);
            this.KeyPreview = true;
            this.Name = "MailSendForm";
            this.Text = "メール設定";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MailSendForm_FormClosed);
            this.Load += new System.EventHandler(this.MailSendForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
