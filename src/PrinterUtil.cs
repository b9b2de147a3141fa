/*
 * Looks up a printer name in the "printer" code list, keyed by the session's login_term and pid
 * joined with a colon, e.g. "T1:P".
 */
namespace torrelio
{
    //  ====================================================
    
    //      Util系クラス 親クラス

    //  ====================================================
    public abstract class PrinterUtil
    {
        public static string getPrinterId(string pid)
        {
            return CodeUtil.getName("printer", SessionUtil.getGlobal("login_term") + ":" + pid);
        }
    }
}
