using System;
using System.Collections;
using System.Configuration;

namespace torrelio
{
    /// <summary>
    /// 設定 (ホストプログラムの .config の appSettings)
    /// </summary>
    public class ConfigUtil
    {
        public static string getAppConfig(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        public static SortedList getPrintConfig(string pid) { throw new NotImplementedException("issue 8"); }
    }
}
