using System.Windows.Forms;

namespace torrelio
{
    public class BaseButton : Button {
        public string GroupId { get; set; }
        public bool NoCheckFlg { get; set; }
    }
}
