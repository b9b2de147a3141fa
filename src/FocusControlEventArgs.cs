using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class FocusControlEventArgs : EventArgs {
        public int RowNo { get; set; }
        public bool Handled { get; set; }
        public ArrayList focusFields { get; set; }
    }
}
