using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class DispatchEventArgs : EventArgs {
        public string[] paramAry { get; set; }
    }
}
