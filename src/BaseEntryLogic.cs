using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class BaseEntryLogic : BaseSimpleLogic {
        protected new BaseEntryForm thisForm;
        public BaseEntryLogic(BaseEntryForm f):base(f){}
        protected virtual bool prepareSearch(){return true;}
        protected virtual void beginEntryNew(){}
        protected virtual void beginEntryNone(){}
        protected virtual void beginEntryUpd(){}
        protected virtual bool needKeyLock(){return true;}
        protected virtual bool updateCustom(){return true;}
        protected virtual bool checkPrepareSave(){return true;}
        protected virtual bool checkPrepareDelete(){return true;}
        public void modeNew() { throw new NotImplementedException("issue 7"); }
        public void modeRef() { throw new NotImplementedException("issue 7"); }
        public void modeRef(EntryInf.REFMODE refMode) { throw new NotImplementedException("issue 7"); }
        public void copyNew() { throw new NotImplementedException("issue 7"); }
        public bool searchEx() { throw new NotImplementedException("issue 7"); }
        public void searchEvent() { throw new NotImplementedException("issue 7"); }
        public bool confirmLost() { throw new NotImplementedException("issue 7"); }
        public void setChangeFlg(bool changed) { throw new NotImplementedException("issue 7"); }
        protected bool isNewContinue() { throw new NotImplementedException("issue 7"); }
        protected bool regist(bool needConfirm, bool needCompleteMessage, bool refreshAfter) { throw new NotImplementedException("issue 7"); }
        protected bool delete(bool needConfirm, bool needCompleteMessage, bool refreshAfter) { throw new NotImplementedException("issue 7"); }
    }
}
