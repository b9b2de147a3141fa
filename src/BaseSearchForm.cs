using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class BaseSearchForm : BaseForm, ISearchForm {
        public bool SelectMode { get; set; }
        public bool AutoSelectMode { get; set; }
        public Hashtable initValues { get; set; }
        public ArrayList initValuesOrder { get; set; }
        public string SelectedKeySeparator { get; set; }
        public SortedList SelectedAllValues { get; set; }
    }
}
