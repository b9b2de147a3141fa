/*
 * A TextBox that records its text on entry and, after validation, calls the owning BaseForm's
 * checkEvent only when the text differs from that recorded value. F4 pressed alone with SearchMode
 * on is consumed and becomes the form's raiseItemSearch with the box's Name and SearchId.
 * SearchButton raises the same search by click. The many settable properties below carry no
 * behavior in this class.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 入力項目: Value は表示中の文字列。SearchMode なら F4 でフォームの ItemSearch を起こし、
    /// 入力で値が変わればフォームの checkEvent を通す。
    /// </summary>
    public class BaseTextBox : TextBox {
        /// <summary>入った時点の値 (離れる時に変更を見る)</summary>
        private string enterValue = "";

        /// <summary>値 (Text と同じ)</summary>
        public string Value {
            get { return Text; }
            // Null is stored as empty text, so a null assignment leaves Value as "".
            set { Text = value ?? ""; }
        }
        public bool AlignManualMode { get; set; }
        public bool AlwaysValidateMode { get; set; }
        public bool AutoDefaultMode { get; set; }
        public bool AutoForwardMode { get; set; }
        public bool BackColorKeepFlg { get; set; }
        public bool ByteMode { get; set; }
        public Control ChildObject { get; set; }
        public string ChildValue { get; set; }
        public Hashtable CodeFieldsMap { get; set; }
        public bool CodeHintMode { get; set; }
        public string CodeKbn { get; set; }
        public bool CustomInputCheck { get; set; }
        public string DefaultValue { get; set; }
        public bool EnterKeyFlg { get; set; }
        public bool EnterValidateMode { get; set; }
        public bool ExceptChanged { get; set; }
        public string GroupId { get; set; }
        public bool ImeManualMode { get; set; }
        public bool IsDynamic { get; set; }
        public int KeepBackColor { get; set; }
        public bool LockReadOnlyMode { get; set; }
        public int MaxValue { get; set; }
        public int MinValue { get; set; }
        public Control NameObject { get; set; }
        public Control ParentCode { get; set; }
        public bool ParentConnectMode { get; set; }
        public string Prefix { get; set; }
        public string SearchId { get; set; }
        public bool SearchMode { get; set; }
        public bool StaticMode { get; set; }
        public ControlUtil.TextKinds TextKind { get; set; }
        public bool ToUpper { get; set; }

        protected override void OnEnter(EventArgs e) {
            // Taken on every entry, so OnValidated compares against the text the user started
            // editing from, not the text at load time.
            enterValue = Text;
            base.OnEnter(e);
        }

        protected override void OnValidated(EventArgs e) {
            // The base call runs first, so Validated handlers on the box run before the form's
            // checkEvent.
            base.OnValidated(e);
            // 入力で変わった時だけ項目イベント
            if (!Text.Equals(enterValue)) {
                // Reset before calling the form, so a second validation without re-entering raises
                // nothing for the same change. For example, entering with "A", typing "B" and
                // validating twice calls checkEvent once.
                enterValue = Text;
                BaseForm f = FindForm() as BaseForm;
                if (f != null) {
                    f.checkEvent(this);
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            // F4 with Shift, Control or Alt falls through to normal key handling. So does F4 when
            // the form is not a BaseForm, because Handled is set only inside the form check.
            if (e.KeyCode == Keys.F4 && !e.Shift && !e.Control && !e.Alt && SearchMode) {
                BaseForm f = FindForm() as BaseForm;
                if (f != null) {
                    e.Handled = true;
                    f.raiseItemSearch(Name, SearchId);
                    return;
                }
            }
            base.OnKeyDown(e);
        }
    }
}
