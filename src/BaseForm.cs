using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class BaseForm : Form {
        public delegate void ItemSearchEventHandler(object sender, ItemSearchEventArgs e);
        public delegate void KeyValidatedEventHandler(object sender, KeyValidatedEventArgs e);
        public delegate void DispatchEventHandler(object sender, DispatchEventArgs e);
        public event ItemSearchEventHandler ItemSearch;
        public event KeyValidatedEventHandler KeyValidated;
        public event DispatchEventHandler Dispatch;
        public ArrayList AllControls { get { throw new NotImplementedException("issue 6"); } }
        public void parseError(Exception ex) { throw new NotImplementedException("issue 6"); }
        public Control getControl(string fieldId) { throw new NotImplementedException("issue 6"); }
        public void checkEvent(Control ctl) { throw new NotImplementedException("issue 6"); }
        public void checkFormEvent(string eventId) { throw new NotImplementedException("issue 6"); }
        public void setKeys() { throw new NotImplementedException("issue 6"); }
        public string getLastObject() { throw new NotImplementedException("issue 6"); }
        public void clearAll() { throw new NotImplementedException("issue 6"); }
        public void clearNewKey() { throw new NotImplementedException("issue 6"); }
        public void lockControls(bool readOnly, bool isNewClear, bool keyLock) { throw new NotImplementedException("issue 6"); }
        public void focusFirstObject() { throw new NotImplementedException("issue 6"); }
        public void setFormTitle(string title) { throw new NotImplementedException("issue 6"); }
    }
}
