/*
 * On a BaseForm with LinkObject set, a click focuses the linked BaseTextBox and raises the form's
 * item search with that box's Name and SearchId. The linked box's SearchMode is not checked.
 */
using System;
using System.Windows.Forms;

namespace torrelio
{
    public class SearchButton : Button {
        public string GroupId { get; set; }
        public BaseTextBox LinkObject { get; set; }

        /// <summary>
        /// 押されたら LinkObject の項目検索 (F4 と同じ) をフォームに起こす
        /// </summary>
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            BaseForm f = FindForm() as BaseForm;
            if (f != null && LinkObject != null) {
                LinkObject.Focus();
                f.raiseItemSearch(LinkObject.Name, LinkObject.SearchId);
            }
        }
    }
}
