namespace torrelio.Example
{
    /// <summary>
    /// 汎用マスタ登録のロジック: the script sections of HanyoEntryForm.sql do the work.
    /// </summary>
    public class HanyoEntryLogic : RegistMainteLogic
    {
        public HanyoEntryLogic(BaseEntryForm form) : base(form)
        {
        }
    }
}
