namespace torrelio.Example
{
    /// <summary>
    /// 汎用マスタ一覧のロジック: F9/F10 open the entry screen with the selected keys.
    /// </summary>
    public class HanyoListLogic : ViewListLogic
    {
        public HanyoListLogic(BaseSearchForm form) : base(form)
        {
        }

        protected override BaseForm getViewForm()
        {
            return new HanyoEntryForm();
        }

        protected override string getKeyFieldId()
        {
            return "mst_kbn,han_cd";
        }

        protected override bool isReloadAfterEntry()
        {
            return true;
        }
    }
}
