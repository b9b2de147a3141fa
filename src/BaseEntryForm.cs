using System.Collections;

namespace torrelio
{
    public class BaseEntryForm : BaseForm {
        public EntryInf.MODE entryMode { get; set; }
        public EntryInf.REFMODE refMode { get; set; }
        public Hashtable initValues { get; set; }
    }
}
