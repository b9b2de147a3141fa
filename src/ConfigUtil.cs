/*
 * Reads settings from the host program's appSettings, and key=value print layout files from the
 * folder named by the configPath setting.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Text;

namespace torrelio
{
    /// <summary>
    /// 設定 (ホストプログラムの .config の appSettings)
    /// </summary>
    public class ConfigUtil
    {
        public static string getAppConfig(string key)
        {
            // A missing key gives "", never null.
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        /// <summary>
        /// 印刷レイアウト: &lt;configPath&gt;/&lt;pid&gt;.properties の key=value 行 (# で始まる行と = のない行は読まない)
        /// </summary>
        public static SortedList getPrintConfig(string pid)
        {
            SortedList config = new SortedList();
            // configPath is joined with "/" directly; if the file is absent, File.ReadAllLines
            // throws.
            string fileName = getAppConfig("configPath") + "/" + pid + ".properties";
            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                int pos = line.IndexOf('=');
                // Spaces before # still make a comment line because of TrimStart.
                if (line.TrimStart().StartsWith("#") || pos < 0)
                {
                    continue;
                }
                // Splits at the first =, so "a = b=c" gives key "a" and value "b=c". A later line
                // with the same key replaces the earlier value.
                config[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
            }
            return config;
        }
    }
}
