using System.Drawing;
using System.Windows.Forms;

namespace torrelio.Example
{
    /// <summary>
    /// 汎用マスタ登録: keys mst_kbn and han_cd; name, sort key and koumoku1-3.
    /// </summary>
    public class HanyoEntryForm : RegistMainteForm
    {
        private int top = 50;

        public HanyoEntryForm()
        {
            addField("mst_kbn", "区分", 80);
            addField("han_cd", "コード", 120);
            addField("han_name", "名称", 300);
            addField("sort_key", "並び順", 80);
            addField("koumoku1", "項目1", 300);
            addField("koumoku2", "項目2", 300);
            addField("koumoku3", "項目3", 300);
            KeyFields = "mst_kbn,han_cd";
            Name = "HanyoEntryForm";
            Text = "汎用マスタ登録";
            logic = new HanyoEntryLogic(this);
        }

        private void addField(string name, string title, int width)
        {
            Label label = new Label();
            label.Text = title;
            label.Location = new Point(20, top + 4);
            label.Size = new Size(80, 20);
            BaseTextBox box = new BaseTextBox();
            box.Name = name;
            box.Location = new Point(100, top);
            box.Size = new Size(width, 23);
            box.TabIndex = top;
            Controls.Add(label);
            Controls.Add(box);
            top += 32;
        }
    }
}
