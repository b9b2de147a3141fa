/*
 * Dialog for viewing and editing one multiline text in biko1. The caller sets FieldTitle and
 * MultilineTextValue, and on Load MultilineViewLogic.init puts them into the window title and the
 * text box. When the form closes, the box's text is copied back into MultilineTextValue for the
 * caller to read. F12 is the cancel button and calls the logic's end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class MultilineViewForm : torrelio.BaseForm
    {
        private string _fieldTitle = string.Empty;
        /// <summary>
        /// Input before the form loads, then the edited text after it closes.
        /// </summary>
        private string _multilineTextValue = string.Empty;

        private BaseTextBox biko1;
        private BaseButton btnF12;
        private BaseLabel baseLabel7;

        private System.ComponentModel.IContainer components = null;

        public string FieldTitle
        {
            get
            {
                return _fieldTitle;
            }
            set
            {
                _fieldTitle = value;
            }
        }

        public string MultilineTextValue
        {
            get
            {
                return _multilineTextValue;
            }
            set
            {
                _multilineTextValue = value;
            }
        }

        MultilineViewLogic logic;

        /// <summary>
        /// 初期処理
        /// </summary>
        public MultilineViewForm()
        {
            InitializeComponent();
            logic = new MultilineViewLogic(this);
        }

        private void MultilineViewForm_Load(object sender, EventArgs e)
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

        private void MultilineViewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Copied in FormClosed rather than by a button, so the text is returned however
                // the form is closed, Escape included.
                _multilineTextValue = biko1.Text;
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// biko1 is multiline with a vertical scroll bar and anchored on all sides, and the label
        /// tells the user that ctrl+enter inserts a line break.
        /// </summary>
        private void InitializeComponent()
        {
            this.biko1 = new torrelio.BaseTextBox();
            this.btnF12 = new torrelio.BaseButton();
            this.baseLabel7 = new torrelio.BaseLabel();
            this.SuspendLayout();
            // 
            // biko1
            // 
            this.biko1.AlignManualMode = false;
            this.biko1.AlwaysValidateMode = false;
            this.biko1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.biko1.AutoDefaultMode = false;
            this.biko1.AutoForwardMode = false;
            this.biko1.BackColor = System.Drawing.SystemColors.Window;
            this.biko1.BackColorKeepFlg = false;
            this.biko1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.biko1.ByteMode = false;
            this.biko1.ChildObject = null;
            this.biko1.ChildValue = "";
            this.biko1.CodeHintMode = false;
            this.biko1.CodeKbn = "";
            this.biko1.CustomInputCheck = false;
            this.biko1.DefaultValue = "";
            this.biko1.EnterKeyFlg = false;
            this.biko1.EnterValidateMode = false;
            this.biko1.ExceptChanged = false;
            this.biko1.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.biko1.GroupId = "";
            this.biko1.ImeManualMode = false;
            this.biko1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.biko1.IsDynamic = false;
            this.biko1.KeepBackColor = 0;
            this.biko1.Location = new System.Drawing.Point(0, 0);
            this.biko1.LockReadOnlyMode = true;
            this.biko1.MaxValue = int.MaxValue;
            this.biko1.MinValue = int.MinValue;
            this.biko1.Multiline = true;
            this.biko1.Name = "biko1";
            this.biko1.NameObject = null;
            this.biko1.ParentCode = null;
            this.biko1.Prefix = "";
            this.biko1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.biko1.SearchId = "";
            this.biko1.SearchMode = true;
            this.biko1.Size = new System.Drawing.Size(510, 525);
            this.biko1.StaticMode = false;
            this.biko1.TabIndex = 101;
            this.biko1.TextKind = torrelio.ControlUtil.TextKinds.All;
            this.biko1.ToUpper = false;
            this.biko1.Value = "";
            // 
            // btnF12
            // 
            this.btnF12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnF12.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnF12.GroupId = "1";
            this.btnF12.Location = new System.Drawing.Point(410, 530);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new System.Drawing.Size(100, 30);
            this.btnF12.TabIndex = 918;
            this.btnF12.TabStop = false;
            this.btnF12.Text = "F12:終了";
            this.btnF12.UseVisualStyleBackColor = false;
            this.btnF12.Click += new System.EventHandler(this.btnF12_Click);
            // 
            // baseLabel7
            // 
            this.baseLabel7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.baseLabel7.AutoSize = true;
            this.baseLabel7.Font = new System.Drawing.Font("ＭＳ ゴシック", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.baseLabel7.ForeColor = System.Drawing.Color.Blue;
            this.baseLabel7.GroupId = "";
            this.baseLabel7.IsDynamic = false;
            this.baseLabel7.Location = new System.Drawing.Point(5, 535);
            this.baseLabel7.MaxLength = int.MaxValue;
            this.baseLabel7.Name = "baseLabel7";
            this.baseLabel7.Prefix = "";
            this.baseLabel7.Size = new System.Drawing.Size(151, 15);
            this.baseLabel7.TabIndex = 10314;
            this.baseLabel7.Text = "改行：ctrl + enter";
            this.baseLabel7.TextKind = torrelio.ControlUtil.TextKinds.None;
            this.baseLabel7.Value = "改行：ctrl + enter";
            // 
            // MultilineViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnF12;
            this.ClientSize = new System.Drawing.Size(514, 562);
            this.Controls.Add(this.baseLabel7);
            this.Controls.Add(this.btnF12);
            this.Controls.Add(this.biko1);
            this.KeyPreview = true;
            this.Name = "MultilineViewForm";
            this.Text = "コード選択";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MultilineViewForm_FormClosed);
            this.Load += new System.EventHandler(this.MultilineViewForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
