/*
 * Aliases share values: MODE has NONE 0, NEW and INSERT 1, REF 2, UPD and UPDATE 3.
 */
namespace torrelio
{
    /// <summary>
    /// 登録画面のモード: 同じ値に複数の名前がある (どの名前も使われている)
    /// </summary>
    public class EntryInf
    {
        public enum MODE { NONE, NEW, INSERT = NEW, REF, UPD, UPDATE = UPD }

        public enum REFMODE { HOME, NEW, UPD, UPDATE = UPD, MODE_UPD = UPD, DEL, DELETE = DEL, SEEK, VIEW = SEEK }
    }
}
