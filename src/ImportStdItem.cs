/*
 * Describes one import column: seqNo indexes the split line, fieldId is listed by setRegFieldIds,
 * and fieldType "n" marks a value that setInsertParams checks as a number instead of quoting.
 */
namespace torrelio
{
    public class ImportStdItem
    {
        public int seqNo;
        public string fieldId;
        public string fieldType;
        public int size;
        public string fieldName;
        public ImportStdItem()
        {
        }
        public ImportStdItem(int pseqNo, string pfieldId, string pfieldType, int psize, string pfieldName)
        {
            seqNo = pseqNo;
            fieldId = pfieldId;
            fieldType = pfieldType;
            size = psize;
            fieldName = pfieldName;
        }
    }
}
