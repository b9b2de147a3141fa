using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class BaseSearchLogic : BaseSimpleLogic {
        protected new BaseSearchForm thisForm;
        public BaseSearchLogic(BaseSearchForm f):base(f){}
        protected virtual bool prepareSearch(){return true;}
        protected virtual void beginSearch(){}
        protected virtual void beginSelect(){}
        public void search(bool isShowMessage) { throw new NotImplementedException("issue 7"); }
        public void select() { throw new NotImplementedException("issue 7"); }
    }
}
