/*
 * Keeps the function ids the logged-in user may use as one bracketed string in session state and
 * checks membership against it. setKinoList must run before checkAuth can find anything.
 */
using System;
using System.Collections;
using torrelio;

namespace torrelio {
    public abstract class AuthUtil {
        /// <summary>
        /// 判定Key
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static String getSearchKey(String sValue) {
            // Both the stored ids and the checked key pass through here, so checks ignore case.
            // The brackets stop "ab" from matching inside "[abc]".
            return "[" + sValue.ToLower() + "]";
        }

        /// <summary>
        /// 利用可能機能の保持
        /// </summary>
        /// <param name="oList"></param>
        public static void setKinoList(ArrayList oList) {
            String strList = "";
            foreach (Hashtable values in oList) {
                // Each row's kino_id adds one token, e.g. ids "A" and "b" give "[a][b]".
                strList += getSearchKey(DbUtil.getDbString(values["kino_id"]));
            }
            SessionUtil.setGlobal("login_auth_kino_list", strList);
        }

        /// <summary>
        /// 機能が利用可能か判定
        /// </summary>
        /// <param name="authKey"></param>
        /// <returns></returns>
        public static bool checkAuth(String authKey) {

            return SessionUtil.getGlobal("login_auth_kino_list").IndexOf(getSearchKey(authKey)) >= 0;
        }

    }
}
