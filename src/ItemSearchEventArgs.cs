using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class ItemSearchEventArgs : EventArgs {
        public string ObjectId { get; set; }
        public string SearchId { get; set; }
    }
}
