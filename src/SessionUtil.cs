/*
 * Process-wide string store in a static synchronized Hashtable. A missing key or a stored null
 * reads back as "".
 */
using System;
using System.Collections;

namespace torrelio
{
    /// <summary>
    /// プロセス共通のセッション (文字列の表)
    /// </summary>
    public class SessionUtil
    {
        private static Hashtable globals = Hashtable.Synchronized(new Hashtable());

        public static string getGlobal(string key)
        {
            return (string)globals[key] ?? "";
        }

        public static void setGlobal(string key, string value)
        {
            globals[key] = value;
        }
    }
}
