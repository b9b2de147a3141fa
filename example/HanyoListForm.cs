using System.Drawing;
using System.Windows.Forms;

namespace torrelio.Example
{
    /// <summary>
    /// 汎用マスタ一覧: condition mst_kbn, list of m_hanyo rows.
    /// </summary>
    public class HanyoListForm : ViewListForm
    {
        private BaseTextBox mst_kbn;

        public HanyoListForm()
        {
            Label title = new Label();
            title.Text = "区分";
            title.Location = new Point(10, 14);
            title.Size = new Size(60, 20);
            mst_kbn = new BaseTextBox();
            mst_kbn.Name = "mst_kbn";
            mst_kbn.Location = new Point(70, 10);
            mst_kbn.Size = new Size(100, 23);
            splitContainer1.Panel1.Controls.Add(title);
            splitContainer1.Panel1.Controls.Add(mst_kbn);

            grdList.Columns.Clear();
            addColumn("mst_kbn", "区分", 80);
            addColumn("han_cd", "コード", 120);
            addColumn("han_name", "名称", 300);
            addColumn("sort_key", "並び順", 80);

            Name = "HanyoListForm";
            Text = "汎用マスタ一覧";
            logic = new HanyoListLogic(this);
        }

        private void addColumn(string name, string header, int width)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = name;
            col.HeaderText = header;
            col.Width = width;
            col.ReadOnly = true;
            grdList.Columns.Add(col);
        }
    }
}
