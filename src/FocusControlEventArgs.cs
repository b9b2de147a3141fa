/*
 * Event arguments carrying a row number, a Handled flag and a list of focus fields.
 */
using System;
using System.Collections;

namespace torrelio
{
    public class FocusControlEventArgs : EventArgs {
        public int RowNo { get; set; }
        public bool Handled { get; set; }
        public ArrayList focusFields { get; set; }
    }
}
