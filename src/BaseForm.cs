using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 画面 親クラス: 項目の検索・クリア・ロック、ファンクションキー (F1～F12 は btnF01～btnF12、
    /// Shift+F は btnSF01～)、項目検索 (ItemSearch)、キー確定 (KeyValidated)、画面イベント (Dispatch)
    /// </summary>
    public class BaseForm : Form {
        public delegate void ItemSearchEventHandler(object sender, ItemSearchEventArgs e);
        public delegate void KeyValidatedEventHandler(object sender, KeyValidatedEventArgs e);
        public delegate void DispatchEventHandler(object sender, DispatchEventArgs e);
        public event ItemSearchEventHandler ItemSearch;
        public event KeyValidatedEventHandler KeyValidated;
        public event DispatchEventHandler Dispatch;

        /// <summary>キー項目の Name (カンマ区切り)</summary>
        public string KeyFields { get; set; }

        /// <summary>この画面のロジック (BaseSimpleLogic のコンストラクタが設定)</summary>
        internal BaseSimpleLogic formLogic;

        /// <summary>最後にフォーカスのあった入力項目</summary>
        private string lastObject = "";

        public BaseForm() {
            KeyFields = "";
        }

        /// <summary>
        /// 画面上のすべてのコントロール (入れ子も含む、親が先)
        /// </summary>
        public ArrayList AllControls {
            get {
                ArrayList list = new ArrayList();
                addControls(this, list);
                return list;
            }
        }

        private static void addControls(Control parent, ArrayList list) {
            foreach (Control ctl in parent.Controls) {
                list.Add(ctl);
                addControls(ctl, list);
            }
        }

        /// <summary>
        /// 例外をメッセージで表示する (ここからは投げない)
        /// </summary>
        public void parseError(Exception ex) {
            try {
                Cursor = Cursors.Default;
                string msg = (ex == null) ? "" : ex.Message;
                MessageBox.Show(msg, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Name でコントロールを探す (無ければ null)
        /// </summary>
        public Control getControl(string fieldId) {
            if (string.IsNullOrEmpty(fieldId)) {
                return null;
            }
            foreach (Control ctl in AllControls) {
                if (fieldId.Equals(ctl.Name)) {
                    return ctl;
                }
            }
            return null;
        }

        /// <summary>
        /// 項目の入力イベント: キー項目がそろったら KeyValidated
        /// </summary>
        public void checkEvent(Control ctl) {
            if (ctl == null) {
                return;
            }
            ArrayList keys = getKeyList();
            if (keys.IndexOf(ctl.Name) < 0) {
                return;
            }
            foreach (string key in keys) {
                if (string.IsNullOrEmpty(getValue(getControl(key)))) {
                    return;
                }
            }
            if (KeyValidated != null) {
                KeyValidated(this, new KeyValidatedEventArgs());
            }
        }

        /// <summary>
        /// 画面イベントを起こす: Dispatch の paramAry は { 画面名, イベントID }
        /// </summary>
        public void checkFormEvent(string eventId) {
            if (Dispatch != null) {
                DispatchEventArgs e = new DispatchEventArgs();
                e.paramAry = new string[] { Name, eventId };
                Dispatch(this, e);
            }
        }

        /// <summary>
        /// 項目検索 (F4・検索ボタン) を起こす
        /// </summary>
        internal void raiseItemSearch(string objectId, string searchId) {
            if (ItemSearch != null) {
                ItemSearchEventArgs e = new ItemSearchEventArgs();
                e.ObjectId = objectId;
                e.SearchId = searchId ?? "";
                ItemSearch(this, e);
            }
        }

        /// <summary>
        /// キー項目の値をロジックのセッション(ローカル)へ
        /// </summary>
        public void setKeys() {
            if (formLogic == null) {
                return;
            }
            foreach (string key in getKeyList()) {
                formLogic.setSessionLocalString(key, getValue(getControl(key)));
            }
        }

        /// <summary>
        /// 最後にフォーカスのあった入力項目の Name
        /// </summary>
        public string getLastObject() {
            return lastObject;
        }

        /// <summary>
        /// 入力項目をすべてクリア (StaticMode の項目は残す)
        /// </summary>
        public void clearAll() {
            foreach (Control ctl in AllControls) {
                if (ctl is BaseTextBox) {
                    if (!((BaseTextBox)ctl).StaticMode) {
                        ((BaseTextBox)ctl).Value = "";
                    }
                } else if (ctl is BaseGrid) {
                    BaseGrid grid = (BaseGrid)ctl;
                    if (!grid.StaticMode && grid.DataSource == null) {
                        grid.Rows.Clear();
                    }
                } else if (ctl is BaseLabel) {
                    if (((BaseLabel)ctl).IsDynamic) {
                        ((BaseLabel)ctl).Value = "";
                    }
                } else if (ctl is TextBox) {
                    ctl.Text = "";
                } else if (ctl is CheckBox) {
                    ((CheckBox)ctl).Checked = false;
                } else if (ctl is ComboBox) {
                    ComboBox cmb = (ComboBox)ctl;
                    cmb.SelectedIndex = (cmb.Items.Count > 0) ? 0 : -1;
                }
            }
        }

        /// <summary>
        /// キー項目をクリアして入力可に
        /// </summary>
        public void clearNewKey() {
            foreach (string key in getKeyList()) {
                Control ctl = getControl(key);
                if (ctl == null) {
                    continue;
                }
                setValue(ctl, "");
                lockControl(ctl, false, true);
            }
        }

        /// <summary>
        /// キー項目のロック: keyLock で新規クリア以外の時にロック (readOnly なら ReadOnly、でなければ使用不可)
        /// </summary>
        public void lockControls(bool readOnly, bool isNewClear, bool keyLock) {
            bool locked = keyLock && !isNewClear;
            foreach (string key in getKeyList()) {
                Control ctl = getControl(key);
                if (ctl != null) {
                    lockControl(ctl, locked, readOnly);
                }
            }
        }

        private void lockControl(Control ctl, bool locked, bool readOnly) {
            if (readOnly && ctl is TextBoxBase) {
                ((TextBoxBase)ctl).ReadOnly = locked;
                ctl.TabStop = !locked;
            } else {
                ctl.Enabled = !locked;
            }
            // 項目の検索ボタンも合わせる
            foreach (Control c in AllControls) {
                if (c is SearchButton && ((SearchButton)c).LinkObject == ctl) {
                    c.Enabled = !locked;
                }
            }
        }

        /// <summary>
        /// タブ順で最初の入力項目にフォーカス
        /// </summary>
        public void focusFirstObject() {
            Control ctl = firstObject(this);
            if (ctl != null) {
                ctl.Focus();
            }
        }

        private static Control firstObject(Control parent) {
            ArrayList children = new ArrayList(parent.Controls);
            children.Sort(new TabOrder());
            foreach (Control ctl in children) {
                if (!ctl.Visible || !ctl.Enabled) {
                    continue;
                }
                if (isInput(ctl) && ctl.TabStop) {
                    if (!(ctl is TextBoxBase) || !((TextBoxBase)ctl).ReadOnly) {
                        return ctl;
                    }
                }
                if (!(ctl is BaseGrid) && ctl.Controls.Count > 0) {
                    Control c = firstObject(ctl);
                    if (c != null) {
                        return c;
                    }
                }
            }
            return null;
        }

        private class TabOrder : IComparer {
            public int Compare(object x, object y) {
                return ((Control)x).TabIndex.CompareTo(((Control)y).TabIndex);
            }
        }

        private static bool isInput(Control ctl) {
            return ctl is TextBoxBase || ctl is ComboBox || ctl is DataGridView || ctl is CheckBox
                || ctl is RadioButton || ctl is ListBox || ctl is DateTimePicker || ctl is NumericUpDown;
        }

        /// <summary>
        /// 画面タイトル
        /// </summary>
        public void setFormTitle(string title) {
            Text = title;
        }

        /// <summary>
        /// キー項目の一覧
        /// </summary>
        private ArrayList getKeyList() {
            ArrayList list = new ArrayList();
            if (!string.IsNullOrEmpty(KeyFields)) {
                foreach (string key in KeyFields.Split(',')) {
                    if (!string.IsNullOrEmpty(key.Trim())) {
                        list.Add(key.Trim());
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 項目の値 (フレームワークの項目は Value)
        /// </summary>
        internal static string getValue(Control ctl) {
            if (ctl == null) {
                return "";
            }
            if (ctl is BaseTextBox) {
                return ((BaseTextBox)ctl).Value ?? "";
            }
            if (ctl is BaseLabel) {
                return ((BaseLabel)ctl).Value ?? "";
            }
            if (ctl is CheckBox) {
                return ((CheckBox)ctl).Checked ? "1" : "0";
            }
            return ctl.Text ?? "";
        }

        /// <summary>
        /// 項目へ値を設定 (フレームワークの項目は Value)
        /// </summary>
        internal static void setValue(Control ctl, string value) {
            if (ctl is BaseTextBox) {
                ((BaseTextBox)ctl).Value = value;
            } else if (ctl is BaseLabel) {
                ((BaseLabel)ctl).Value = value;
            } else if (ctl is CheckBox) {
                ((CheckBox)ctl).Checked = "1".Equals(value);
            } else {
                ctl.Text = value ?? "";
            }
        }

        /// <summary>
        /// 入力項目にフォーカスが来たら最後の項目として覚える
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            foreach (Control ctl in AllControls) {
                if (isInput(ctl)) {
                    ctl.Enter += new EventHandler(control_Enter);
                }
            }
            base.OnLoad(e);
        }

        private void control_Enter(object sender, EventArgs e) {
            lastObject = ((Control)sender).Name;
        }

        /// <summary>
        /// ファンクションキー: F1～F12 は btnF01～btnF12、Shift+F1～F12 は btnSF01～btnSF12 を押す
        /// (SearchMode の項目での F4 は項目検索)
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) {
            if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12 && !e.Control && !e.Alt) {
                bool itemSearch = e.KeyCode == Keys.F4 && !e.Shift
                    && ActiveControl is BaseTextBox && ((BaseTextBox)ActiveControl).SearchMode;
                int no = e.KeyCode - Keys.F1 + 1;
                Control btn = getControl((e.Shift ? "btnSF" : "btnF") + no.ToString("00"));
                if (!itemSearch && btn is Button && btn.Visible && btn.Enabled) {
                    e.Handled = true;
                    ((Button)btn).PerformClick();
                    return;
                }
            }
            base.OnKeyDown(e);
        }
    }
}
