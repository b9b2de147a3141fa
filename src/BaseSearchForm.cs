/*
 * Holds the state a search screen shares with its logic: whether it was opened to pick rows,
 * values to prefill, and the keys that were picked.
 */
using System.Collections;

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
