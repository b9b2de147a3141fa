/*
 * A label whose Value reads and writes Text, turning a null assignment into an empty string; the
 * other properties simply hold settings for code that reads them.
 */
using System.Windows.Forms;

namespace torrelio
{
    public class BaseLabel : Label {
        public string GroupId { get; set; }
        public bool IsDynamic { get; set; }
        public int MaxLength { get; set; }
        public string Prefix { get; set; }
        public ControlUtil.TextKinds TextKind { get; set; }
        /// <summary>値 (Text と同じ)</summary>
        public string Value {
            get { return Text; }
            set { Text = value ?? ""; }
        }
    }
}
