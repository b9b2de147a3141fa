/*
 * Static helpers that build SQL text by joining values escaped with DbUtil.sqlString and run it
 * either through a supplied BaseLogic or directly through DbUtil. They cover log inserts, a
 * key/value table scoped to each terminal, a three-stage import through a work table and database
 * functions, report lookups, screen title overrides, rounding and sending one stored mail. The
 * current login id and terminal come from SessionUtil.getGlobal and fill audit columns or filter
 * rows. Import stages must run in order: clear the session's work rows, load each row, then call
 * the commit function, which is what importList does. Report and mail helpers take their function
 * names, table names, parameter positions and SMTP settings from CodeUtil entries, not from
 * arguments.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace torrelio {
    /// <summary>
    /// システム系統一処理
    /// </summary>
    public abstract class SystemUtil {
        /// <summary>
        /// ログの登録
        /// @param logic ロジック
        /// @param log_kind ログ区分
        /// @param koumoku1 項目1
        /// @param koumoku2 項目2
        /// @param koumoku3 項目3
        /// @param koumoku4 項目4
        /// @param koumoku5 項目5
        /// @param biko1 備考
        /// @return
        /// </summary>
        public static bool systemLog(BaseLogic logic,
                string log_kind, string koumoku1, string koumoku2, string koumoku3,
                string koumoku4, string koumoku5, string biko1) {
            // Each text value is quoted after DbUtil.sqlString. log_seq comes from the database
            // sequence and del_flg is fixed at 0. Both the creator and the updater are the current
            // login_id, and both times are now().
            string sql = "insert into t_syslog ";
            sql += "(log_seq, log_kind, koumoku1, koumoku2, koumoku3, koumoku4, koumoku5, biko1, del_flg, cre_id, cre_time, upd_id, upd_time) values (";
            sql += "  nextval('seq_sys_log_seq')";
            sql += ", '" + DbUtil.sqlString(log_kind) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku1) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku2) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku3) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku4) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku5) + "'";
            sql += ", '" + DbUtil.sqlString(biko1) + "'";
            sql += ", 0";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", now()";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", now()";
            sql += ")";
            // With a logic the statement runs through its executeCommit, otherwise through
            // DbUtil.updateDb; whichever runs supplies the returned result.
            if (logic != null) {
                return logic.executeCommit(sql);
            } else {
                return DbUtil.updateDb(sql);
            }
        }
        /// <summary>
        /// ローカルストレージの登録
        /// @param logic ロジック
        /// @param store_key 端末共通キー
        /// @param koumoku1 項目1
        /// @param koumoku2 項目2
        /// @param koumoku3 項目3
        /// @param koumoku4 項目4
        /// @param koumoku5 項目5
        /// @param koumoku6 項目6
        /// @param koumoku7 項目7
        /// @param koumoku8 項目8
        /// @return
        /// </summary>
        public static bool saveLocalStorage(BaseLogic logic,
                string store_key, string koumoku1, string koumoku2, string koumoku3,
                string koumoku4, string koumoku5, string koumoku6, string koumoku7,
                string koumoku8) {
            // Deleting and then inserting the row for the current login_term and store_key works
            // as an upsert, so after both statements succeed the pair has exactly one row.
            string sql = "delete from t_local_storage where ";
            sql += "     term_id = '" + DbUtil.sqlString(SessionUtil.getGlobal("login_term")) + "'";
            sql += " and store_key = '" + DbUtil.sqlString(store_key) + "'";
            if(logic != null) {
                logic.executeCommit(sql);
            } else {
                DbUtil.updateDb(sql);
            }
            //
            sql = "insert into t_local_storage ";
            sql += "(term_id, store_key, koumoku1, koumoku2, koumoku3, koumoku4, koumoku5, koumoku6, koumoku7, koumoku8, del_flg, cre_id, cre_time, upd_id, upd_time) values (";
            sql += "  '" + DbUtil.sqlString(SessionUtil.getGlobal("login_term")) + "'";
            sql += ", '" + DbUtil.sqlString(store_key) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku1) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku2) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku3) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku4) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku5) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku6) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku7) + "'";
            sql += ", '" + DbUtil.sqlString(koumoku8) + "'";
            sql += ", 0";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", now()";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", now()";
            sql += ")";
            if(logic != null) {
                logic.executeCommit(sql);
            } else {
                DbUtil.updateDb(sql);
            }
            // Neither statement's result is checked; true is returned once both have been issued.
            return true;
        }
        /// <summary>
        /// ローカルストレージの登録(初期ファイル名)
        /// @param logic ロジック
        /// @param store_key 端末共通キー
        /// @param fileName ファイル名
        /// @return
        /// </summary>
        public static bool saveLocalStorageInitDir(BaseLogic logic, string store_key, string fileName) {
            // Only the directory part of fileName goes into koumoku1, e.g. "C:\data\in.csv" stores
            // "C:\data"; the other seven fields are stored as empty strings.
            return saveLocalStorage(logic, store_key, Path.GetDirectoryName(fileName), "", "", "", "", "", "", "");
        }
        /// <summary>
        /// ローカルストレージのロード
        /// @param logic ロジック
        /// @param store_key 端末共通キー
        /// @return
        /// </summary>
        public static Hashtable loadLocalStorage(BaseLogic logic, string store_key) {
            // Uses the same terminal and store_key filter that saveLocalStorage writes with, so a
            // value is only visible on the terminal that stored it.
            string sql = "select * from t_local_storage where";
            sql += "     term_id = '" + DbUtil.sqlString(SessionUtil.getGlobal("login_term")) + "'";
            sql += " and store_key = '" + DbUtil.sqlString(store_key) + "'";
            ArrayList recs;
            if (logic != null) {
                recs = logic.selectDb(sql);
            } else {
                recs = DbUtil.selectDb(sql);
            }
            // The first row is returned as a Hashtable keyed by column name, or null when nothing
            // is stored, so callers must check for null.
            if(recs.Count > 0) {
                return (Hashtable)recs[0];
            } else {
                return null;
            }
        }
        /// <summary>
        /// ローカルストレージのロード(個別項目)
        /// @param logic ロジック
        /// @param store_key 端末共通キー
        /// @param field_id 項目ID
        /// @return
        /// </summary>
        public static string loadLocalStorageValue(BaseLogic logic, string store_key, string field_id) {
            Hashtable rec = loadLocalStorage(logic, store_key);
            if(rec != null) {
                // field_id is a column name such as "koumoku1". A missing row also yields "", so
                // callers cannot tell a missing row from an empty value.
                return DbUtil.getDbString(rec[field_id]);
            } else {
                return "";
            }
        }
        /// <summary>
        /// 操作ログの登録
        /// @param logic ロジック
        /// @param sKind1 大分類
        /// @param sKind2 小分類
        /// @param sDetail 詳細
        /// @return
        /// </summary>
        public static bool operationLog(BaseLogic logic, string sKind1, string sKind2, string sDetail) {
            // Same audit pattern as systemLog, with login_id also written to tan_cd.
            string sql = "insert into t_ope_log ";
            sql += "(log_no, log_kind, log_kind_d, tan_cd, log_detail, del_flg, cre_id, cre_time, upd_id, upd_time) values (";
            sql += "  nextval('seq_ope_log_no')";
            sql += ", '" + DbUtil.sqlString(sKind1) + "'";
            sql += ", '" + DbUtil.sqlString(sKind2) + "'";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", '" + DbUtil.sqlString(sDetail) + "'";
            sql += ", 0";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", now()";
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ", now()";
            sql += ")";
            // There is no DbUtil path here, so logic must not be null.
            return logic.executeCommit(sql);
        }
        /// <summary>
        /// 四捨五入計算
        /// @param src_i
        /// @param dec_point
        /// @param roundKbn
        /// @return
        /// </summary>
        public static decimal calcRoundValue(decimal src_i, int dec_point, string roundKbn) {
            decimal ret = 0;
            // dec_round is 10 to the power dec_point, e.g. 2 gives 100, so multiplying shifts the
            // kept digits in front of the decimal point.
            decimal dec_round = (decimal)Math.Pow(10, dec_point);

            // "0" floors at that place (1.239 gives floor(123.9)/100 = 1.23; -1.231 gives -1.24).
            // "1" takes the ceiling (1.231 gives 1.24). Any other value rounds half away from zero
            // (1.235 gives 1.24).
            if ("0".Equals(roundKbn)) {
                ret = Math.Floor(src_i * dec_round) / dec_round;
            } else if ("1".Equals(roundKbn)) {
                ret = Math.Ceiling(src_i * dec_round) / dec_round;
            } else {
                // Math.Round on decimal accepts only 0 to 28 decimals, so a negative dec_point
                // throws here even though the floor and ceiling branches accept it.
                ret = Math.Round(src_i, dec_point, MidpointRounding.AwayFromZero);
            }

            return ret;
        }
        /// <summary>
        /// インポート処理開始
        /// @param config 設定
        /// @param sessionId セッションID
        /// </summary>
        public static void importListBegin(ImportConfig config, string sessionId) {
            string sql = "";
            /////////////////
            // WKのクリア
            /////////////////
            sql = "delete from " + config.tableId;
            // sessionId is inserted without quotes, so it must be numeric text. Clearing this
            // session's rows first keeps a reload from adding rows next to old ones.
            sql += " where s_id = " + sessionId;
            DbUtil.updateDb(sql);
        }
        /// <summary>
        /// インポート処理終了
        /// @param config 設定
        /// @param sessionId セッションID
        /// </summary>
        public static bool importListCommit(ImportConfig config, string sessionId) {
            string sql = "";
            /////////////////
            // 本処理登録
            /////////////////
            sql = "select " + config.commitStoredId;
            sql += "(";
            sql += sessionId;
            sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
            sql += ") as w_ret";
            ArrayList recs = DbUtil.selectDb(sql);
            // The text "0" means success and any other value gives false. When the query returns
            // no row at all, the method returns true.
            if (recs.Count > 0) {
                Hashtable rec = (Hashtable)recs[0];
                if (!"0".Equals(rec["w_ret"].ToString())) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// インポート処理保存
        /// @param config 設定
        /// @param sessionId セッションID
        /// @param list 一覧
        /// </summary>
        public static void importListLoad(ImportConfig config, string sessionId, ArrayList list) {
            string sql = "";
            foreach (Hashtable rec in list) {
                ///////////////////////////
                //データ領域の確保
                ///////////////////////////
                sql = "select " + config.workStoredId;
                sql += "(";
                sql += sessionId;
                sql += ", " + DbUtil.sqlNullValue(DbUtil.getDbString(rec["_line_seq"]));
                if (config.keyIds != null) {
                    foreach (string keyId in config.keyIds) {
                        sql += ", '" + DbUtil.sqlString(DbUtil.getDbString(rec[keyId])) + "'";
                    }

                }
                sql += ", '" + DbUtil.sqlString(SessionUtil.getGlobal("login_id")) + "'";
                sql += ")";
                DbUtil.updateDb(sql);

                ///////////////////////////
                //項目登録
                ///////////////////////////
                sql = "update " + config.tableId + " set upd_time = now()";
                foreach (ImportStdItem item in config.fieldMap.Values) {
                    sql += ", " + item.fieldId + " = ";
                    // Fields typed "n" go in unquoted after thousands separators are removed
                    // ("1,234" becomes 1234). The record value is cast to string, so it must be a
                    // non-null string. Other fields are quoted as text.
                    if("n".Equals(item.fieldType)) {
                        string s = (string)rec[item.fieldId];
                        s = s.Replace(",", "");
                        sql += DbUtil.sqlNullValue(DbUtil.getDbString(s));
                    } else {
                        sql += "'" + DbUtil.sqlString(DbUtil.getDbString(rec[item.fieldId])) + "'";
                    }
                }
                sql += " where s_id = " + sessionId;
                // row_no must equal the "_line_seq" passed to the work function, or this update
                // matches no row.
                sql += " and row_no = " + DbUtil.sqlNullValue(DbUtil.getDbString(rec["_line_seq"]));
                DbUtil.updateDb(sql);
            }
        }
        /// <summary>
        /// インポート処理
        /// @param config 設定
        /// @param sessionId セッションID
        /// @param list 一覧
        /// @return
        /// </summary>
        public static bool importList(ImportConfig config, string sessionId, ArrayList list) {
            /////////////////
            // WKのクリア
            /////////////////
            importListBegin(config, sessionId);
            /////////////////
            // WKのロード
            /////////////////
            importListLoad(config, sessionId, list);
            /////////////////
            // 本処理登録
            /////////////////
            return importListCommit(config, sessionId);
        }
        /// <summary>
        /// ダイレクト帳票に関するindexPanel.aspxから取得
        /// @param pid パネルID
        /// @param paramList パラメタリスト
        /// @param sessionId セッションID
        /// @return
        /// </summary>
        public static ArrayList getDirectReportResults(string pid, ArrayList paramList, string sessionId) {
            string sql = "";
            // Settings come from code category "97" keyed by pid: koumoku4 holds colon-separated
            // indexes into paramList, koumoku3 the function name, koumoku2 the table and koumoku7
            // the sort order. For example, "0:2" passes paramList[0] and then paramList[2] after
            // sessionId.
            string value = CodeUtil.getValue("97", pid, "koumoku4");
            string[] values = value.Split(':');
            /////////////////
            // WKの作成
            /////////////////
            sql = "select " + CodeUtil.getValue("97", pid, "koumoku3");
            sql += "(";
            sql += sessionId;
            foreach (string parms in values) {
                // Empty segments, as in "0::2" or a trailing colon, are skipped. A non-numeric
                // segment throws FormatException, and an index outside paramList throws
                // ArgumentOutOfRangeException.
                if(string.IsNullOrEmpty(parms)) {
                    continue;
                }
                sql += ", '" + DbUtil.sqlString((string)paramList[int.Parse(parms)]) + "'";
            }
            sql += ")";
            // The function's result is ignored; it is only run so that it fills the work table for
            // this session, which the next query reads.
            DbUtil.updateDb(sql);
            /////////////////
            // WKの検索
            /////////////////
            sql = "select * from " + CodeUtil.getValue("97", pid, "koumoku2");
            sql += " where s_id = " + sessionId;
            string order = CodeUtil.getValue("97", pid, "koumoku7");
            if(string.IsNullOrEmpty(order)) {
                // The default "1, 2" sorts by the first two columns of the select.
                order = "1, 2";
            }
            sql += " order by " + order;
            //
            return DbUtil.selectDb(sql);
        }
        /// <summary>
        /// Web帳票(WebReportService)に関するindexPanel.aspxから取得
        /// @param pid パネルID
        /// @param paramList パラメタリスト
        /// @param sessionId セッションID
        /// @return
        /// </summary>
        public static string getWebReportInfo(string pid, ArrayList paramList, string sessionId) {
            // koumoku2 is a template with %1%, %2% placeholders. seq counts only non-empty
            // segments, so with koumoku4 "3::5", %1% gets paramList[3] and %2% gets paramList[5].
            // Every occurrence of a placeholder is replaced.
            string ret = CodeUtil.getValue("97", pid, "koumoku2");
            string value = CodeUtil.getValue("97", pid, "koumoku4");
            string[] values = value.Split(':');
            int seq = 1;
            foreach (string parms in values) {
                if(string.IsNullOrEmpty(parms)) {
                    continue;
                }
                // 置換
                ret = ret.Replace("%" + seq.ToString() + "%", (string)paramList[int.Parse(parms)]);
                seq ++;
            }
            return ret;
        }
        /// <summary>
        /// 複数条件あいまいのSQLの取得
        /// @param w_hin_nm 検索値
        /// @param fieldStmt 項目式
        /// @return
        /// </summary>
        public static string getMultiCondSql(string w_hin_nm, string fieldStmt) {
            string ret = "";
            // A full-width space becomes an ASCII space so either one separates words, and empty
            // tokens from repeated spaces are skipped.
            w_hin_nm = w_hin_nm.Replace("　", " ");
            string[] ws = w_hin_nm.Split(' ');
            foreach(string x in ws) {
                if(string.IsNullOrEmpty(x)) {
                    continue;
                }
                ret += " and (" + fieldStmt + " LIKE '%'||fnc_translate_case('" + DbUtil.sqlString(x) + "')||'%')\n";
            }
            return ret;
        }
        /// <summary>
        /// 画面タイトルの上書きの反映
        /// @param oForm フォーム
        /// </summary>
        public static void setFormTitle(BaseForm oForm) {
            // The form's Name is the key in category "92"; when no name is configured the title is
            // left alone.
            string hanCd = CodeUtil.getName("92", oForm.Name);
            if(string.IsNullOrEmpty(hanCd)) {
                return;
            }
            oForm.setFormTitle(hanCd);
        }
        /// <summary>
        /// メニュータイトルの上書きの反映
        /// @param oMenu メニュー
        /// @param hanCd 判定コード
        /// </summary>
        public static void setMenuTitle(ToolStripMenuItem oMenu, string hanCd) {
            string hanCd1 = CodeUtil.getName("92", hanCd);
            string hanCd2 = CodeUtil.getValue("92", hanCd, "koumoku1");
            // The koumoku1 value takes precedence over the entry name, and if both are empty the
            // menu text is unchanged.
            if(!string.IsNullOrEmpty(hanCd2)) {
                oMenu.Text = hanCd2;
            } else if (!string.IsNullOrEmpty(hanCd1)) {
                oMenu.Text = hanCd1;
            }
        }
        /// <summary>
        /// 項目名のタイトルの上書きの反映
        /// @param logic ロジック
        /// @param fieldId 項目ID
        /// @param hanCd 判定コード
        /// </summary>
        public static void setFieldTitle(BaseSimpleLogic logic, string fieldId, string hanCd) {
            string hanCd1 = CodeUtil.getName("98", hanCd);
            // The field title changes only when category "98" has a name for hanCd.
            if(!string.IsNullOrEmpty(hanCd1)) {
                logic.setFieldTitle(fieldId, hanCd1);
            }
        }
        /// <summary>
        /// 項目名のタイトルの上書きの反映(Grid)
        /// @param oGrid グリッド
        /// @param colId 列ID
        /// @param hanCd 判定コード
        /// </summary>
        public static void setListFieldTitle(BaseGrid oGrid, string colId, string hanCd) {
            string hanCd1 = CodeUtil.getName("98", hanCd);
            // Same category "98" lookup as setFieldTitle, applied to a grid column header.
            if(!string.IsNullOrEmpty(hanCd1)) {
                oGrid.Columns[colId].HeaderText = hanCd1;
            }
        }
        /// <summary>
        /// システムで判定する機能がONかどうかの判定
        /// @param hanCd 判定コード
        /// </summary>
        public static bool isSystemModeOn(string hanCd) {
            string hanCd1 = CodeUtil.getName("99", hanCd);
            // A missing or empty name and "0" both mean off; any other text, such as "1" or "2",
            // means on.
            if(string.IsNullOrEmpty(hanCd1) || "0".Equals(hanCd1)) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// メール送信の実施
        /// @param sendNo 送信ログ番号
        /// @param atchPathPrefix 添付ファイル用フォルダ名
        /// </summary>
        public static void doSendMail(string sendNo, string atchPathPrefix) {
            // sendNo is inserted unquoted. When there is no row the method returns without sending
            // or reporting anything.
            string sql = "select send_title, send_content, file_name, file_image, email, eml_kind, email_cc from t_send_log where send_no = " + sendNo;
            ArrayList recs = DbUtil.selectDb(sql);
            if(recs.Count < 1) {
                return;
            }
            ArrayList atch = new ArrayList();
            string tempDir = Path.GetTempPath();
            Hashtable rec = (Hashtable)recs[0];
            // The attachment goes to a subfolder of the temp directory named atchPathPrefix. Only
            // the file-name part of file_name is kept, so prefix "mail" and "x/a.pdf" give the
            // temp path plus "mail" and "a.pdf".
            string atchDir = tempDir + atchPathPrefix + Path.DirectorySeparatorChar;
            SafeCreateDirectory(atchDir);
            string atchPath = atchDir + Path.GetFileName(DbUtil.getDbString(rec["file_name"]));
            // 出力
            if(ImageUtil.outputImageFile(atchPath, rec["file_image"])) {
                atch.Add(atchPath);
                // 送信設定
                string emlKind = DbUtil.getDbString(rec["eml_kind"]);
                string emlSrc = CodeUtil.getName("90", "smtp");
                // The SMTP host is the name of the "90"/"smtp" entry and the port its koumoku1.
                // int.Parse throws if the port is not numeric.
                int emlPort = int.Parse(CodeUtil.getValue("90", "smtp", "koumoku1"));
                // The sender, signature file, signature template and the isRepForm flag come from
                // category "BR", keyed by the eml_kind stored on the log row.
                string emlFrom = CodeUtil.getValue("BR", emlKind, "koumoku2");
                string emlTo = DbUtil.getDbString(rec["email"]);
                string emlCc = DbUtil.getDbString(rec["email_cc"]);
                string emlTitle = DbUtil.getDbString(rec["send_title"]);
                string emlContent = DbUtil.getDbString(rec["send_content"]);
                string signFile = CodeUtil.getValue("BR", emlKind, "koumoku3");
                string signTemplate = CodeUtil.getValue("BR", emlKind, "koumoku4");
                bool isRepForm = "1".Equals(CodeUtil.getValue("BR", emlKind, "koumoku5"));
                bool isSsl = "1".Equals(CodeUtil.getValue("90", "smtp", "koumoku2"));
                // デバック
                if ("1".Equals(CodeUtil.getName("90", "eml.debug"))) {
                    emlTo = CodeUtil.getValue("90", "eml.debug", "koumoku1");
                    emlCc = CodeUtil.getValue("90", "eml.debug", "koumoku2");
                    isRepForm = "1".Equals(CodeUtil.getValue("90", "eml.debug", "koumoku3"));
                }
                // 送信
                MailUtil.send(emlSrc, emlPort, emlFrom, emlTo, emlTitle, emlContent, signFile, signTemplate, atch, isRepForm, isSsl, emlCc);
            }
        }
        /// <summary>
        /// Returns null when the folder already exists, otherwise the created DirectoryInfo;
        /// Directory.CreateDirectory also creates any missing parent folders. doSendMail ignores
        /// the result.
        /// </summary>
        private static DirectoryInfo SafeCreateDirectory(string path) {
            if (Directory.Exists(path)) return null;
            return Directory.CreateDirectory(path);
        }
    }
}
