/*
 * A list screen that builds a header area, a read-only two-column grid with a row-count label, and
 * a footer of function-key buttons, and hands every user action to the ViewListLogic held in the
 * logic field. Each event handler makes one logic call inside try/catch and passes any exception
 * to the base parseError. The logic field starts null. The Load handler calls init only if logic
 * has been set; the other handlers use it without a check.
 */
namespace torrelio
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    public class ViewListForm : BaseSearchForm
    {
        private DataGridViewTextBoxColumn ddoutou_kbn;
        private DataGridViewTextBoxColumn dkbn_naiyo;
        private BaseLabel baseLabel10;
        protected BaseButton btnF01;
        protected BaseButton btnF05;
        protected BaseButton btnF06;
        protected BaseButton btnF09;
        protected BaseButton btnF10;
        protected BaseButton btnF12;
        private IContainer components = null;
        protected BaseGrid grdList;
        protected BaseLabel lbl_listCount;
        /// <summary>
        /// Starts null and is not assigned in this class. Button, grid and form handlers
        /// dereference it directly, so it must be set before any of them fire, or a
        /// NullReferenceException goes to parseError.
        /// </summary>
        protected ViewListLogic logic = null;
        protected Panel pnlfooter;
        protected SplitContainer splitContainer1;
        protected SplitContainer splitContainer2;

        public ViewListForm()
        {
            // Creates the controls and attaches every event handler, including Load, so it must
            // run before the form is shown.
            this.InitializeComponent();
        }

        private void btnF01_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.select();
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void btnF05_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.search(true);
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void btnF06_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.formClear();
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void btnF09_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.doInsert();
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void btnF10_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.doUpdate();
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void btnF12_Click(object sender, EventArgs e)
        {
            try
            {
                this.logic.end();
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is never filled here, so this check avoids a null dereference;
            // base.Dispose still runs in both cases.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wired to the grid in InitializeComponent but intentionally empty, like CellLeave below.
        /// </summary>
        private void grdList_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void grdList_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void grdList_ItemSearch(object sender, GridItemSearchEventArgs e)
        {
            try
            {
                // Forwards the grid's field, column, search and event identifiers to the logic
                // unchanged.
                this.logic.searchGridItem(e.FieldId, e.ColId, e.SearchId, e.EventId);
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void grdList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Passes the raw event args so the logic can read which row was entered.
                this.logic.doRowEnter(e);
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void grdList_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                this.logic.doRowLeave(e);
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void grdList_SelectRow(object sender, SelectRowEventArgs e)
        {
            try
            {
                // In select mode, choosing a grid row does the same as the F1 button; otherwise
                // the logic's update-list event runs.
                if (base.SelectMode)
                {
                    this.logic.select();
                }
                else
                {
                    this.logic.doUpdateListEvent();
                }
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        /// <summary>
        /// Layout is suspended while the controls are built and resumed at the end. The footer sits
        /// at y 630, directly below splitContainer1, which is 630 high with its top panel fixed at
        /// 85 px. The grid's CountObject is linked to lbl_listCount, which the "件" label follows.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            this.pnlfooter = new Panel();
            this.btnF10 = new BaseButton();
            this.btnF09 = new BaseButton();
            this.btnF06 = new BaseButton();
            this.btnF05 = new BaseButton();
            this.btnF12 = new BaseButton();
            this.btnF01 = new BaseButton();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer2 = new SplitContainer();
            this.grdList = new BaseGrid();
            this.ddoutou_kbn = new DataGridViewTextBoxColumn();
            this.dkbn_naiyo = new DataGridViewTextBoxColumn();
            this.lbl_listCount = new BaseLabel();
            this.baseLabel10 = new BaseLabel();
            this.pnlfooter.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.grdList.BeginInit();
            base.SuspendLayout();
            this.pnlfooter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlfooter.BackColor = SystemColors.GradientActiveCaption;
            this.pnlfooter.BorderStyle = BorderStyle.Fixed3D;
            this.pnlfooter.Controls.Add(this.btnF10);
            this.pnlfooter.Controls.Add(this.btnF09);
            this.pnlfooter.Controls.Add(this.btnF06);
            this.pnlfooter.Controls.Add(this.btnF05);
            this.pnlfooter.Controls.Add(this.btnF12);
            this.pnlfooter.Controls.Add(this.btnF01);
            this.pnlfooter.Location = new Point(0, 630);
            this.pnlfooter.Name = "pnlfooter";
            this.pnlfooter.Size = new Size(1184, 37);
            this.pnlfooter.TabIndex = 901;
            this.btnF10.BackColor = SystemColors.ControlLight;
            this.btnF10.Font = new Font("ＭＳ ゴシック", 9f, FontStyle.Bold);
            this.btnF10.GroupId = "1";
            this.btnF10.Location = new Point(875, 0);
            this.btnF10.Name = "btnF10";
            this.btnF10.NoCheckFlg = false;
            this.btnF10.Size = new Size(100, 30);
            this.btnF10.TabIndex = 133;
            this.btnF10.TabStop = false;
            this.btnF10.Text = "F10:参照";
            this.btnF10.UseVisualStyleBackColor = false;
            this.btnF10.Click += new EventHandler(this.btnF10_Click);
            this.btnF09.BackColor = SystemColors.ControlLight;
            this.btnF09.Font = new Font("ＭＳ ゴシック", 9f, FontStyle.Bold);
            this.btnF09.GroupId = "1";
            this.btnF09.Location = new Point(775, 0);
            this.btnF09.Name = "btnF09";
            this.btnF09.NoCheckFlg = false;
            this.btnF09.Size = new Size(100, 30);
            this.btnF09.TabIndex = 132;
            this.btnF09.TabStop = false;
            this.btnF09.Text = "F9:新規登録";
            this.btnF09.UseVisualStyleBackColor = false;
            this.btnF09.Click += new EventHandler(this.btnF09_Click);
            this.btnF06.BackColor = SystemColors.ControlLight;
            this.btnF06.Font = new Font("ＭＳ ゴシック", 9f, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.btnF06.GroupId = "1";
            this.btnF06.Location = new Point(345, 0);
            this.btnF06.Name = "btnF06";
            this.btnF06.NoCheckFlg = false;
            this.btnF06.Size = new Size(100, 30);
            this.btnF06.TabIndex = 120;
            this.btnF06.TabStop = false;
            this.btnF06.Text = "F6:クリア";
            this.btnF06.UseVisualStyleBackColor = false;
            this.btnF06.Click += new EventHandler(this.btnF06_Click);
            this.btnF05.BackColor = SystemColors.ControlLight;
            this.btnF05.Font = new Font("ＭＳ ゴシック", 9f, FontStyle.Bold);
            this.btnF05.GroupId = "1";
            this.btnF05.Location = new Point(245, 0);
            this.btnF05.Name = "btnF05";
            this.btnF05.NoCheckFlg = false;
            this.btnF05.Size = new Size(100, 30);
            this.btnF05.TabIndex = 110;
            this.btnF05.TabStop = false;
            this.btnF05.Text = "F5:一覧表示";
            this.btnF05.UseVisualStyleBackColor = false;
            this.btnF05.Click += new EventHandler(this.btnF05_Click);
            this.btnF12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnF12.BackColor = SystemColors.ControlLight;
            this.btnF12.Font = new Font("ＭＳ ゴシック", 9f, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.btnF12.GroupId = "1";
            this.btnF12.Location = new Point(1075, 0);
            this.btnF12.Name = "btnF12";
            this.btnF12.NoCheckFlg = false;
            this.btnF12.Size = new Size(100, 30);
            this.btnF12.TabIndex = 130;
            this.btnF12.TabStop = false;
            this.btnF12.Text = "F12:終了";
            this.btnF12.UseVisualStyleBackColor = false;
            this.btnF12.Click += new EventHandler(this.btnF12_Click);
            this.btnF01.BackColor = SystemColors.ControlLight;
            this.btnF01.Font = new Font("ＭＳ ゴシック", 9f, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.btnF01.GroupId = "1";
            this.btnF01.Location = new Point(3, 0);
            this.btnF01.Name = "btnF01";
            this.btnF01.NoCheckFlg = false;
            this.btnF01.Size = new Size(100, 30);
            this.btnF01.TabIndex = 100;
            this.btnF01.Text = "F1:選択";
            this.btnF01.UseVisualStyleBackColor = false;
            this.btnF01.Click += new EventHandler(this.btnF01_Click);
            this.splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new Size(1185, 630);
            this.splitContainer1.SplitterDistance = 85;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            this.splitContainer2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer2.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer2.FixedPanel = FixedPanel.Panel2;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.grdList);
            this.splitContainer2.Panel1.Controls.Add(this.lbl_listCount);
            this.splitContainer2.Panel1.Controls.Add(this.baseLabel10);
            this.splitContainer2.Panel2MinSize = 0;
            this.splitContainer2.Size = new Size(1185, 540);
            this.splitContainer2.SplitterDistance = 536;
            this.splitContainer2.TabIndex = 2164;
            this.splitContainer2.TabStop = false;
            this.grdList.AllowBlank = false;
            this.grdList.AllowUserToAddRows = false;
            this.grdList.AllowUserToDeleteRows = false;
            this.grdList.AllowUserToResizeColumns = false;
            this.grdList.AllowUserToResizeRows = false;
            this.grdList.AlwaysEntryMode = false;
            this.grdList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdList.AutoNewRow = false;
            this.grdList.ChangedEventMode = true;
            this.grdList.CheckboxId = "checkbox";
            this.grdList.ChgFlgId = "chg_flg";
            this.grdList.ColorManualFlg = false;
            this.grdList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Sunken;
            this.grdList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grdList.Columns.AddRange(new DataGridViewColumn[] { this.ddoutou_kbn, this.dkbn_naiyo });
            this.grdList.ConfigFormId = "";
            this.grdList.CountObject = this.lbl_listCount;
            this.grdList.DeleteInsertMode = false;
            this.grdList.EditKeepMode = false;
            this.grdList.EnterKeyNormalMode = false;
            this.grdList.FocusReadOnlyMode = false;
            this.grdList.ForwardStrictHelperButton = null;
            this.grdList.ForwardStrictMode = false;
            this.grdList.GridColor = SystemColors.ControlLight;
            this.grdList.KeyChangeableMode = false;
            this.grdList.KeySeparator = "";
            this.grdList.Location = new Point(5, 25);
            this.grdList.LockBackColor = Color.White;
            this.grdList.Name = "grdList";
            this.grdList.ReadOnly = true;
            this.grdList.RecFlgId = "rec_flg";
            this.grdList.RegistManualMode = false;
            this.grdList.Required = true;
            this.grdList.RightToLeft = RightToLeft.No;
            this.grdList.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Sunken;
            style.Alignment = DataGridViewContentAlignment.MiddleRight;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("ＭＳ ゴシック", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            style.ForeColor = SystemColors.WindowText;
            style.NullValue = null;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.grdList.RowHeadersDefaultCellStyle = style;
            this.grdList.RowHeadersVisible = false;
            this.grdList.RowHeadersWidth = 70;
            this.grdList.RowTemplate.DefaultCellStyle.Font = new Font("ＭＳ ゴシック", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.grdList.RowTemplate.Height = 24;
            this.grdList.SaveColumnSize = false;
            this.grdList.SeqFlgId = "";
            this.grdList.ShowRowErrors = false;
            this.grdList.Size = new Size(1170, 505);
            this.grdList.StaticMode = false;
            this.grdList.TabIndex = 501;
            this.grdList.SelectRow += new BaseGrid.SelectRowEventHandler(this.grdList_SelectRow);
            this.grdList.ItemSearch += new BaseGrid.GridItemSearchEventHandler(this.grdList_ItemSearch);
            this.grdList.CellEnter += new DataGridViewCellEventHandler(this.grdList_CellEnter);
            this.grdList.CellLeave += new DataGridViewCellEventHandler(this.grdList_CellLeave);
            this.grdList.RowEnter += new DataGridViewCellEventHandler(this.grdList_RowEnter);
            this.grdList.RowLeave += new DataGridViewCellEventHandler(this.grdList_RowLeave);
            this.ddoutou_kbn.HeaderText = "区分";
            this.ddoutou_kbn.Name = "ddoutou_kbn";
            this.ddoutou_kbn.ReadOnly = true;
            this.ddoutou_kbn.Width = 120;
            this.dkbn_naiyo.HeaderText = "区分説明";
            this.dkbn_naiyo.Name = "dkbn_naiyo";
            this.dkbn_naiyo.ReadOnly = true;
            this.dkbn_naiyo.Width = 250;
            this.lbl_listCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbl_listCount.Font = new Font("ＭＳ ゴシック", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.lbl_listCount.GroupId = "";
            this.lbl_listCount.IsDynamic = false;
            this.lbl_listCount.Location = new Point(1073, 5);
            this.lbl_listCount.MaxLength = int.MaxValue;
            this.lbl_listCount.Name = "lbl_listCount";
            this.lbl_listCount.Prefix = "";
            this.lbl_listCount.Size = new Size(79, 19);
            this.lbl_listCount.TabIndex = 2162;
            this.lbl_listCount.Text = "0";
            this.lbl_listCount.TextAlign = ContentAlignment.MiddleRight;
            this.lbl_listCount.TextKind = ControlUtil.TextKinds.F;
            this.lbl_listCount.Value = "0";
            this.baseLabel10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.baseLabel10.Font = new Font("ＭＳ ゴシック", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.baseLabel10.GroupId = "";
            this.baseLabel10.IsDynamic = false;
            this.baseLabel10.Location = new Point(1153, 5);
            this.baseLabel10.MaxLength = int.MaxValue;
            this.baseLabel10.Name = "baseLabel10";
            this.baseLabel10.Prefix = "";
            this.baseLabel10.Size = new Size(20, 19);
            this.baseLabel10.TabIndex = 2163;
            this.baseLabel10.Text = "件";
            this.baseLabel10.TextAlign = ContentAlignment.MiddleLeft;
            this.baseLabel10.TextKind = ControlUtil.TextKinds.F;
            this.baseLabel10.Value = "件";
            base.AutoScaleDimensions = new SizeF(7f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(1184, 662);
            base.Controls.Add(this.splitContainer1);
            base.Controls.Add(this.pnlfooter);
            base.KeyPreview = true;
            base.Name = "ViewListForm";
            this.Text = "Form1【BaseForm】";
            base.ItemSearch += new BaseForm.ItemSearchEventHandler(this.ViewListForm_ItemSearch);
            base.Dispatch += new BaseForm.DispatchEventHandler(this.ViewListForm_Dispatch);
            base.Load += new EventHandler(this.ViewListForm_Load);
            this.pnlfooter.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.grdList.EndInit();
            base.ResumeLayout(false);
        }

        private void ViewListForm_Dispatch(object sender, DispatchEventArgs e)
        {
            try
            {
                // Hands the dispatch parameter array to the logic as received.
                this.logic.dispatch(e.paramAry);
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void ViewListForm_ItemSearch(object sender, ItemSearchEventArgs e)
        {
            try
            {
                // Form-level search passes only the object and search ids, unlike the grid search,
                // which also passes column and event ids.
                this.logic.searchItem(e.ObjectId, e.SearchId);
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }

        private void ViewListForm_Load(object sender, EventArgs e)
        {
            try
            {
                // At design time only a debug trace is written, so logic.init never runs in the
                // designer.
                if (base.DesignMode)
                {
                    Debug.WriteLine("ViewListForm_Load");
                }
                else if (this.logic != null)
                {
                    this.logic.init();
                }
            }
            catch (Exception exception)
            {
                base.parseError(exception);
            }
        }
    }
}
