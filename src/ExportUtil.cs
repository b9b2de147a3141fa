/*
 * Writes tabular data out as .xlsx or CSV files. Output paths come from a save dialog or, when the
 * "exp-atfile" setting from CodeUtil is "1", from a timestamped name in the temp folder. Every
 * Excel path ends in the last doExport overload, which fills one "Sheet1" from either the visible
 * rows of a BaseGrid or a list of Hashtable rows returned by the logic object. For the Hashtable
 * path, column types travel as suffixes on column ids ("#d", "#", "@name"); doExportExcel builds
 * these suffixes and doExport parses them. outputFromDb reads table and column definitions from
 * CodeUtil and m_hanyo, then branches to Excel or CSV.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

using torrelio;
using ClosedXML.Excel;

namespace torrelio
{
    /// <summary>
    /// エクセル出力処理用のユーティリティクラス
    /// </summary>
    public abstract class ExportUtil
    {
        /// <summary>
        /// 指定セルに数値型として値を代入する
        /// </summary>
        /// <param name="oSheet">対象シート</param>
        /// <param name="rowNo">行番号</param>
        /// <param name="colNo">列番号</param>
        /// <param name="oValue">代入する値</param>
        /// <param name="commaFlg">桁区切りの有無</param>
        private static void setCellValue(IXLWorksheet oSheet, int rowNo, int colNo, object oValue, bool commaFlg)
        {
            // Forwards with dp 0, so when commaFlg is set the format is "#,##0" with no decimal
            // part.
            setCellValue(oSheet, rowNo, colNo, oValue, 0, commaFlg);
        }

        /// <summary>
        /// Forwards with dp 0 and commaFlg false, so no number format is set and only the value is
        /// assigned.
        /// </summary>
        private static void setCellValue(IXLWorksheet oSheet, int rowNo, int colNo, object oValue)
        {
            setCellValue(oSheet, rowNo, colNo, oValue, 0, false);
        }



        /// <summary>
        /// 指定セルに数値型として値を代入する
        /// </summary>
        /// <param name="oSheet">対象シート</param>
        /// <param name="rowNo">行番号</param>
        /// <param name="colNo">列番号</param>
        /// <param name="oValue">代入する値</param>
        /// <param name="dp">小数点桁数</param>
        /// <param name="commaFlg">桁区切りの有無</param>
        private static void setCellValue(IXLWorksheet oSheet, int rowNo, int colNo, object oValue, int dp, bool commaFlg)
        {
            // Only the comma case sets a format, and dp is ignored without commaFlg. Example: dp 2
            // with commaFlg true builds "#,##0" + "." + "00" = "#,##0.00"; dp 0 leaves "#,##0".
            if (commaFlg)
            {
                string fmt = "#,##0";
                if (dp > 0) {
                    fmt = fmt + "." + new string('0', dp);
                }
                oSheet.Cell(rowNo, colNo).Style.NumberFormat.Format = fmt;
            }

            oSheet.Cell(rowNo, colNo).Value = oValue;
        }

        /// <summary>
        /// 指定セルに日時型として値を代入する
        /// </summary>
        private static void setCellDateType(IXLWorksheet oSheet, int rowNo, int colNo, object oValue)
        {
            // Behaves like the unformatted setCellValue: no number format is applied and only the
            // value is assigned.
            oSheet.Cell(rowNo, colNo).Value = oValue;
        }

        /// <summary>
        /// 指定セルに文字列として値を代入する
        /// </summary>
        /// <param name="oSheet">対象シート</param>
        /// <param name="rowNo">行番号</param>
        /// <param name="colNo">列番号</param>
        /// <param name="oValue">代入する値</param>
        private static void setCellString(IXLWorksheet oSheet, int rowNo, int colNo, object oValue)
        {
            // Applies Excel's text format "@" before writing the value. This is used for header
            // texts and for every data column not flagged as a number or a date.
            oSheet.Cell(rowNo, colNo).Style.NumberFormat.Format = "@";
            setCellValue(oSheet, rowNo, colNo, oValue);
        }

        /// <summary>
        /// エクセル(*.xlsx)ファイル出力用のファイルダイアログを表示する
        /// </summary>
        /// <param name="sTitle">ファイルダイアログのタイトル</param>
        /// <returns>選択したファイル名</returns>
        public static string getOutputExcelFilename(string sTitle)
        {
            // Passes empty strings, which the next overload treats as not given, leaving the
            // dialog defaults in place.
            return getOutputExcelFilename(sTitle, "", "");
        }

        /// <summary>
        /// エクセル(*.xlsx)ファイル出力用のファイルダイアログを表示する
        /// </summary>
        /// <param name="sTitle">ファイルダイアログのタイトル</param>
        /// <param name="fileName">初期ファイル名</param>
        /// <param name="initDir">初期ディレクトリ</param>
        /// <returns>選択したファイル名</returns>
        public static string getOutputExcelFilename(string sTitle, string fileName, string initDir)
        {
            string sFilename = "";

            SaveFileDialog ofd = new SaveFileDialog();

            // FileName and InitialDirectory are set only for non-empty arguments, so null and ""
            // behave the same.
            if (!string.IsNullOrEmpty(fileName)) {
                ofd.FileName = fileName;
            }
            if (!string.IsNullOrEmpty(initDir))
            {
                ofd.InitialDirectory = initDir;
            }
            ofd.Filter = "エクセル形式(*.xlsx)|*.xlsx|すべてのファイル(*.*)|*.*";
            ofd.FilterIndex = 1;
            ofd.Title = sTitle;
            // RestoreDirectory puts the process's current directory back after the dialog closes;
            // OverwritePrompt asks before an existing file is replaced.
            ofd.RestoreDirectory = true;
            ofd.OverwritePrompt = true;
            ofd.CheckPathExists = true;

            // A cancelled or closed dialog returns "", and the callers in this class check for
            // that with "".Equals and stop.
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return sFilename;
            }
            sFilename = ofd.FileName;

            return sFilename;
        }


        /// <summary>
        /// エクセルファイルにデータを出力する
        /// </summary>
        /// <param name="oList">対象リスト</param>
        /// <returns>出力成功／失敗</returns>
        public static bool outputExcel(BaseGrid oList)
        {
            // Chain of defaults: no blankMap, no file name, no logic, no storage key and no extra
            // hidden columns.
            return outputExcel(oList, null);
        }

        public static bool outputExcel(BaseGrid oList, Hashtable blankMap)
        {
            return outputExcel(oList, blankMap, "", null, "");
        }

        public static bool outputExcel(BaseGrid oList, Hashtable blankMap,string fileName, BaseLogic logic, string localStorageKey)
        {
            return outputExcel(oList, blankMap, fileName, logic, localStorageKey, "");
        }

        public static bool outputExcel(BaseGrid oList, Hashtable blankMap, string fileName, BaseLogic logic, string localStorageKey, string includeHideCols)
        {
            // テンポラリに出力して起動かどうか
            bool tmpExec = ("1".Equals(CodeUtil.getName("99", "exp-atfile")));
            string defDir = "";

            // テンポラリモードの場合は、ファイル選択ダイアログを出さない
            string sFilename = "";
            // The temp-folder branch is taken only when the "exp-atfile" setting is "1" and no
            // localStorageKey is given. A caller passing a storage key always gets the save
            // dialog.
            if (tmpExec && string.IsNullOrEmpty(localStorageKey))
            {
                // 一時フォルダに出力する
                string tpath = Path.GetTempPath();

                // The name is the current local time formatted as yyyyMMddHHmmss, fourteen digits,
                // plus .xlsx, directly inside the temp folder.
                sFilename = tpath + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
            }
            else
            {
                // The dialog's starting folder is the "koumoku1" value stored under
                // localStorageKey. Both logic and the key are needed; otherwise defDir stays ""
                // and the dialog uses its own default.
                if (logic != null && !string.IsNullOrEmpty(localStorageKey))
                {
                    defDir = SystemUtil.loadLocalStorageValue(logic, localStorageKey, "koumoku1");
                }
                sFilename = getOutputExcelFilename("作成するファイルを指定してください", fileName, defDir);
            }

            // Empty means the dialog was cancelled: nothing is written and no message is shown.
            if ("".Equals(sFilename))
            {
                // 処理続行不可
                return false;
            }

            // 出力対象とする非表示列
            ArrayList includeHideList = null;
            if (!string.IsNullOrEmpty(includeHideCols))
            {
                // Names are split on commas without trimming and are later matched exactly against
                // the column Name. For "colA, colB" the second entry is " colB", which does not
                // match a column named colB.
                includeHideList = new ArrayList(includeHideCols.Split(','));
            }

            // Grid mode: logic and sectionId are null, so rows come from oList, directSqlMode
            // plays no part, and a header block is written.
            bool rtn = doExport(oList, sFilename, blankMap, null, null, null, null, false, true, includeHideList);
            // The chosen file is stored as the next starting folder only after a successful
            // export, and only when both logic and a storage key were given.
            if (rtn && logic != null && !string.IsNullOrEmpty(localStorageKey))
            {
                SystemUtil.saveLocalStorageInitDir(logic, localStorageKey, sFilename);

            }
            return rtn;
        }

        /// <summary>
        /// エクセル(*.xlsx)ファイル出力を行う(スクリプト実行型)
        /// </summary>
        /// <param name="logic">ロジック</param>
        /// <param name="sectionId">SQLスクリプトのセクションID</param>
        /// <returns>出力成功／失敗</returns>
        public static bool outputExcelScript(BaseSimpleLogic logic, string sectionId, ICollection colIds, string customHeader)
        {
            // ファイル名を取得する
            string sFilename = getOutputExcelFilename("作成するファイルを指定してください");

            // Cancel gives "" and stops before any query runs.
            if ("".Equals(sFilename))
            {
                // 処理続行不可
                return false;
            }

            // Script mode: oList is null, so columns come from colIds and header texts only from
            // customHeader. Because directSqlMode defaults to false, sectionId goes to
            // logic.selectScriptList.
            return doExport(null, sFilename, null, logic, sectionId, colIds, customHeader);
        }

        /// <summary>
        /// エクセル(*.xlsx)ファイル出力を行う
        /// </summary>
        /// <param name="oList">対象リスト</param>
        /// <param name="outputFilename">出力ファイル名</param>
        /// <returns>出力成功／失敗</returns>
        public static bool doExport(BaseGrid oList, string outputFilename, Hashtable blankMap, BaseSimpleLogic logic, string sectionId,ICollection _colIds,string customHeader)
        {
            // The overload chain fills in directSqlMode false, then includeHeader true, then
            // includeHideList null.
            return doExport(oList, outputFilename, blankMap, logic, sectionId, _colIds, customHeader, false);
        }

        public static bool doExport(BaseGrid oList, string outputFilename, Hashtable blankMap, BaseSimpleLogic logic, string sectionId, ICollection _colIds, string customHeader,bool directSqlMode)
        {
            return doExport(oList, outputFilename, blankMap, logic, sectionId, _colIds, customHeader, directSqlMode, true);
        }

        public static bool doExport(BaseGrid oList, string outputFilename, Hashtable blankMap, BaseSimpleLogic logic, string sectionId, ICollection _colIds, string customHeader, bool directSqlMode, bool includeHeader)
        {
            return doExport(oList, outputFilename, blankMap, logic, sectionId, _colIds, customHeader, directSqlMode, includeHeader, null);
        }
        public static bool doExport(BaseGrid oList, string outputFilename, Hashtable blankMap, BaseSimpleLogic logic, string sectionId, ICollection _colIds, string customHeader, bool directSqlMode, bool includeHeader, ArrayList includeHideList)
        {
            bool rtnVal = false;

            // エクセルオブジェクトの宣言
            XLWorkbook oBook = null;
            IXLWorksheet oSheet = null;
            
            try {
            
                ArrayList scriptList = null;

                // A non-null sectionId selects the Hashtable-row path. In directSqlMode the string
                // itself is passed to logic.selectDb as the query; outputFromDb passes a full
                // SELECT here.
                if (sectionId != null)
                {
                    // SQL文を実行する
                    if (directSqlMode)
                    {
                        scriptList = logic.selectDb(sectionId);
                    }
                    else
                    {
                        scriptList = logic.selectScriptList(sectionId);
                    }
                    // An empty result shows a message and returns false before any workbook
                    // exists, so no file is created.
                    if (scriptList.Count < 1)
                    {
                        // 該当データがありません。
                        MessageUtil.showMessage("HMSVCOMN_05");
                        return false;
                    }
                }

                // 出力開始
                oBook = new XLWorkbook();
                oSheet = oBook.Worksheets.Add("Sheet1");

                // colList keeps the output column order, and numberList and dtList hold the
                // stripped ids of columns flagged "#" and "#d". parameterMap maps a column id to
                // the row key whose value goes into that column's header cell.
                ArrayList colList = new ArrayList();
                ArrayList numberList = new ArrayList();
                ArrayList dtList = new ArrayList();

                Hashtable parameterMap = new Hashtable();

                if (_colIds != null)
                {
                    // Example: "amount#@code" has no "#d"; its '#' at index 6 gives colId "amount"
                    // in numberList, and the '@' at index 7 of the original string maps "amount"
                    // to "code". "day#d" goes to dtList as "day". A marker at index 0 is not
                    // recognised because every test uses > 0.
                    foreach (string col in _colIds)
                    {
                        string colId = col;
                        int stgChar = colId.IndexOf("#d");
                        if (stgChar > 0)
                        {
                            colId = colId.Substring(0, stgChar);
                            dtList.Add(colId);
                        }
                        else
                        {
                            stgChar = colId.IndexOf('#');
                            if (stgChar > 0)
                            {
                                colId = colId.Substring(0, stgChar);
                                numberList.Add(colId);
                            }
                        }
                        if (colId.IndexOf('@') > 0)
                        {
                            // A column without a type marker still carries "@name": cut it off too.
                            colId = colId.Substring(0, colId.IndexOf('@'));
                        }
                        colList.Add(colId);

                        // パラメータ設定が含まれています。
                        stgChar = col.IndexOf("@");
                        if (stgChar > 0)
                        {
                            // Hashtable.Add throws ArgumentException if two ids that carry '@'
                            // parameters strip to the same colId.
                            parameterMap.Add(colId, col.Substring(stgChar + 1));
                        }
                    }
                }


                // 行カウンタ
                int rowCnt = 1;

                // Row 1 holds the export date as yyyy/MM/dd, written without the text format, so
                // the header row becomes row 2.
                if (includeHeader)
                {
                    setCellValue(oSheet, rowCnt, 1, DateTime.Now.ToString("yyyy/MM/dd"));
                    ++rowCnt;
                }

                // 列番号を初期化
                int parameterRowCnt = rowCnt;
                // parameterRowCnt stays on the header row (2 with a header, 1 without) while
                // rowCnt later moves on to the data rows.
                int colCnt = 1;

                // Header texts are written left to right from column 1, and colCnt advances even
                // when includeHeader is false. The data columns still come only from _colIds, so
                // the header count is never checked against them.
                if (customHeader!=null)
                {
                    // カンマ区切り文字列をバラす
                    string[] cols = customHeader.Split(',');
                    // 並び順にカウントアップしながら出力
                    foreach (string curHeaderText in cols)
                    {
                        if (includeHeader)
                        {
                            setCellString(oSheet, rowCnt, colCnt, curHeaderText);
                        }
                        ++colCnt;
                    }
                }
                else if (_colIds == null) {
                    // Columns are visited in the order of the Columns collection, which is by
                    // column index rather than by DisplayIndex.
                    foreach (DataGridViewColumn curColumn in oList.Columns)
                    {
                        if (!curColumn.Visible) {
                            // 非表示列はスキップ
                            // ただし非表示列もインポート可にする製品もあるため、その場合は一部のみ可能とする
                            if (includeHideList != null) {
                                // A hidden column is kept only if its Name appears in
                                // includeHideList; with no list, every hidden column is dropped.
                                if (includeHideList.IndexOf(curColumn.Name) < 0) {
                                    continue;
                                }
                            } else {
                                continue;
                            }
                        }

                        // ここですべての列を出力対象とする。理由は書式を決定してるので、SQLで列指定をすると作業量増える
                        colList.Add(curColumn.Name);

                        // ヘッダーテキストを取得。FormEditor で空白のみを許可しているので thim だと空白しかできない
                        string curHeaderText = curColumn.HeaderText;
                        // Full-width spaces are removed, so a header made only of them becomes
                        // empty and falls back to the blankMap entry for the column name. Without
                        // such an entry the header cell is written empty.
                        curHeaderText = curHeaderText.Replace("　", "");

                        if (string.IsNullOrEmpty(curHeaderText))
                        {
                            if (blankMap != null)
                            {
                                if (blankMap.ContainsKey(curColumn.Name))
                                {
                                    curHeaderText = (string)blankMap[curColumn.Name];
                                }

                            }
                        }
                        

                        // セルに設定
                        if (includeHeader)
                        {
                            setCellString(oSheet, rowCnt, colCnt, curHeaderText);
                        }
                        ++colCnt;
                    }
                }

                // From here on, gridColIds fixes both the data column order and the width of the
                // header border.
                string[] gridColIds = (string[])colList.ToArray(typeof(string));

                if (includeHeader)
                {
                    // データ部は次の行から
                    rowCnt++;
                }

                // Each column id is looked up in rowMap by exact key; a missing key yields null,
                // which is passed to DbUtil.getDbString.
                if (sectionId != null)
                {
                    bool firstFlg = true;

                    foreach (Hashtable rowMap in scriptList)
                    {
                        // 出力開始列を初期化
                        colCnt = 1;

                        foreach (string colName in gridColIds)
                        {
                            try
                            {
                                // データベース値のデータ型を意識して書き込む
                                if (dtList.Contains(colName))
                                {
                                    // Date and number columns differ from the rest only in
                                    // skipping the "@" text format. The value written is still the
                                    // string from DbUtil.getDbString.
                                    setCellDateType(oSheet, rowCnt, colCnt, DbUtil.getDbString(rowMap[colName]));
                                }
                                else if (numberList.Contains(colName))
                                {
                                    setCellValue(oSheet, rowCnt, colCnt, DbUtil.getDbString(rowMap[colName]));
                                }
                                else
                                {
                                    setCellString(oSheet, rowCnt, colCnt, DbUtil.getDbString(rowMap[colName]));
                                }

                                // The parameter value is written into the header row only once,
                                // taken from the first data row; without a header row it is not written.
                                if (firstFlg && includeHeader && parameterMap.Count > 0)
                                {
                                    if (parameterMap.ContainsKey(colName))
                                    {
                                        // Overwrites this column's header text with the first
                                        // row's value of the mapped key. For example,
                                        // parameterMap["amount"] = "code" puts rowMap["code"] into
                                        // the header cell above amount.
                                        setCellString(oSheet, parameterRowCnt, colCnt, DbUtil.getDbString(rowMap[parameterMap[colName]]));
                                    }
                                }

                            }
                            catch (Exception e)
                            {
                                throw e;
                            }
                            ++colCnt;
                        }
                        ++rowCnt;
                        // Cleared after the first row, so parameter values are read from that row
                        // only.
                        firstFlg = false;
                    }
                }
                else
                {
                    foreach (DataGridViewRow curRow in oList.Rows)
                    {
                        // 非表示行は出力しない
                        if (!curRow.Visible)
                        {
                            continue;
                        }

                        // ぶっちぎり最後のガワをなくまで。
                        if (curRow.IsNewRow)
                        {
                            // IsNewRow marks the blank entry row a DataGridView shows for adding
                            // rows; it holds no data.
                            continue;
                        }

                        // 出力開始列を初期化
                        colCnt = 1;

                        foreach (string colName in gridColIds)
                        {
                            int scale = 0;
                            bool comma= false;
                            // isNumberColEx reports the column's decimal places and comma setting
                            // through ref. Scale 2 with comma true gives the format "#,##0.00";
                            // comma false writes the value with no format whatever the scale.
                            if (oList.isNumberColEx(colName, ref scale,ref comma)){
                                setCellValue(oSheet, rowCnt, colCnt, oList.getCellString(curRow.Cells[colName].Value), scale, comma);
                            }else if (oList.isDateTypeCol(colName))
                            {
                                // All three branches pass the value through oList.getCellString,
                                // so the sheet receives the grid's string form of each cell.
                                setCellDateType(oSheet, rowCnt, colCnt, oList.getCellString(curRow.Cells[colName].Value));
                            }
                            else
                            {
                                setCellString(oSheet, rowCnt, colCnt, oList.getCellString(curRow.Cells[colName].Value));
                            }
                            ++colCnt;
                        }
                        ++rowCnt;
                    }
                }
                // Row 2 is fixed as the header row, matching the includeHeader layout with the
                // date in row 1. The border spans columns 1 to gridColIds.Length, and freezing two
                // rows keeps the date and header in view while scrolling.
                if (includeHeader)
                {
                    // ヘッダー行にボーダーをつける
                    IXLRange range = oSheet.Range(oSheet.Cell(2, 1), oSheet.Cell(2, gridColIds.Length));
                    range.Style.Border.SetTopBorder(XLBorderStyleValues.Thin);
                    range.Style.Border.SetBottomBorder(XLBorderStyleValues.Thin);
                    range.Style.Border.SetLeftBorder(XLBorderStyleValues.Thin);
                    range.Style.Border.SetRightBorder(XLBorderStyleValues.Thin);

                    // ウィンドウ枠固定
                    oSheet.SheetView.Freeze(2, 0);
                }

                // 書き込み終了後に、列幅を自動調整する。
                oSheet.ColumnsUsed(XLCellsUsedOptions.AllContents, null).AdjustToContents();

                // Excel保存（保存ダイアログなしで指定ファイル名の xlsx で保存させる）
                oBook.SaveAs(outputFilename);
                // Success is recorded right after saving, before the viewer opens or the
                // completion message appears.
                rtnVal = true;

                // When the "exp-view" setting is "1", the saved file is opened through
                // FileUtil.execShowReportApp instead of showing the completion message.
                bool export_viewmode = ("1".Equals(CodeUtil.getName("99", "exp-view")));
                if (export_viewmode)
                {
                    FileUtil.execShowReportApp(outputFilename);
                }
                else
                {
                    // 出力処理 が完了しました。
                    MessageUtil.showMessage("HMSVCOMN_12");
                }
            } catch (Exception e) {
                throw e;
            }
            finally {
                // 終了処理
                if (oSheet != null)
                {
                    oSheet = null;
                }
                if (oBook != null)
                {
                    // Runs on every exit and disposes the workbook whenever it was created; on the
                    // early no-data return it is still null.
                    oBook.Dispose();
                    oBook = null;
                }
             }

            return rtnVal;
        }

        /// <summary>
        /// 特定のSQLの実行結果をCSVまたはエクセルに出力する。
        /// 基本マスタからフィールド情報を見る
        /// </summary>
        /// <param name="logic">ロジック</param>
        /// <param name="excelMode">エクセル出力かどうか</param>
        /// <param name="expKind">出力種別</param>
        /// <param name="sWhere">抽出条件</param>
        /// <param name="sFilename">出力ファイル名</param>
        /// <returns>出力成功／失敗</returns>
        public static bool outputFromDb(BaseSimpleLogic logic, bool excelMode, string expKind, string sWhere, string sFilename)
        {
            return outputFromDb(logic, excelMode, expKind, sWhere, "", sFilename);
        }

        public static bool outputFromDb(BaseSimpleLogic logic, bool excelMode, string expKind, string sWhere, string sTblParam, string sFilename)
        {
            bool rtnVal = false;
            try
            {

                // Table name, ORDER BY list and an optional extra condition come from the "AS"
                // code entry for expKind, fields koumoku1, koumoku2 and koumoku5.
                string sTblName=CodeUtil.getValue("AS", expKind, "koumoku1");
                string sOrder=CodeUtil.getValue("AS", expKind, "koumoku2");
                string sAddWhere = CodeUtil.getValue("AS", expKind, "koumoku5");

                if (!string.IsNullOrEmpty(sAddWhere))
                {
                    // The caller's sWhere follows "where 1 = 1 " directly, so it is expected to
                    // start with a connective such as " and x = 1". The extra condition is then
                    // joined with " and ".
                    sWhere = sWhere + " and " + sAddWhere;
                }

                // Any koumoku6 value other than "N", including empty, keeps the header.
                bool includeHeader = !"N".Equals(CodeUtil.getValue("AS", expKind, "koumoku6"));

                    // sTblParam is appended straight after the table name with no separator.
                    // Example: table t, sWhere " and a = 1" and order k give "select * from t
                    // where 1 = 1  and a = 1 order by k".
                    string sSQL = "select * from " + sTblName + sTblParam + " where 1 = 1 " + sWhere + " order by " + sOrder;
                    // Field definitions are the m_hanyo rows with mst_kbn 'AT' whose han_cd starts
                    // with expKind and '-'; their sort_key, han_cd order becomes the column order
                    // in both outputs. Single quotes in expKind are doubled, and a null expKind
                    // concatenates as empty, giving the pattern '-%'.
                    string sExportFileds = "select * from m_hanyo where mst_kbn = 'AT' and han_cd like '" + (expKind == null ? null : expKind.Replace("'", "''")) + "-%' order by sort_key, han_cd";

                    if (excelMode) { 
                        rtnVal = doExportExcel(logic, expKind, sFilename, sSQL, sExportFileds, includeHeader);
                    }
                    else { 
                        rtnVal = doExportCsv(logic, expKind, sFilename, sSQL, sExportFileds, includeHeader);
                    }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
            }
            return rtnVal;
        }

        /// <summary>
        /// 基本マスタ設定による出力を行う。
        /// CSVに対して出力する。
        /// </summary>
        /// <param name="outputFilename">出力CSVファイル名</param>
        /// <param name="sGetExportListSql">出力リスト取得用SQL</param>
        /// <param name="sGetExportFieldList">出力フィールドリスト取得用SQL</param>
        private static bool doExportCsv(BaseSimpleLogic logic, string expKind, string outputFilename, string sGetExportListSql, string sGetExportFieldList,bool includeHeader)
        {
            StreamWriter sw = null;
            string strHeader = "";

            try
            {

                //リスト取得
                ArrayList fieldlist = logic.selectDb(sGetExportListSql);
                // With no data rows this returns false before the file is opened, so no file is
                // created or replaced and no message is shown.
                if (fieldlist.Count<1){
                    return false;
                }

                //フィールドリスト取得
                ArrayList exportlist = logic.selectDb(sGetExportFieldList);

                // Encoding.GetEncoding takes the koumoku3 value of the "AS" entry as the encoding
                // name; append false replaces an existing file.
                sw = new StreamWriter(outputFilename, false, Encoding.GetEncoding(CodeUtil.getValue("AS", expKind,"koumoku3")));

                // まずヘッダー（nullだったらしゃーなし）
                strHeader = "";
                int cntHeader=0;
                // The header line is built from each field's han_name, always quoted with inner
                // quotes doubled. It is built even when includeHeader is false and it is not
                // written.
                foreach (Hashtable rowMap in exportlist)
                {
                    if (cntHeader > 0)
                    {
                        strHeader += ",";
                    }
                    strHeader = strHeader + "\"" + DbUtil.getDbString(rowMap["han_name"]).Replace("\"", "\"\"") + "\"";
                    cntHeader++;
                }
                if (includeHeader) { 
                    sw.WriteLine(strHeader);
                }

                string outBodyStr = "";

                int cnt = 0;

                // 各データ行を後で結合
                foreach (Hashtable rowMap in fieldlist)
                {

                    outBodyStr = "";
                    cnt = 0;
                     foreach (Hashtable rowMapField in exportlist)
                     {
                        if (cnt > 0)
                        {
                            outBodyStr += ",";
                        }

                        // koumoku3 names the key to read from the data row, and koumoku4 gives the
                        // field's kind.
                        string cName = DbUtil.getDbString(rowMapField["koumoku3"]);
                        string cKind = DbUtil.getDbString(rowMapField["koumoku4"]);


                        bool addquote = true;
                        // Only kind "n" is written without quotes. A double quote inside a quoted
                        // value is doubled.
                        if (cKind.Equals("n"))
                        {
                            addquote = false;
                        }

                        // Example: a value He said "hi" becomes "He said ""hi""" in the file,
                        // while a kind "n" value such as 12.5 is written as is.
                        string val = DbUtil.getDbStringNoTrim(rowMap[cName]);
                        if (addquote)
                        {
                            outBodyStr = outBodyStr + "\"" + val.Replace("\"", "\"\"") + "\"";
                        }
                        else
                        {
                            outBodyStr += val;
                        }
                        cnt++;
                     }
                    // 最後に改行を付与してから出力ストリームに
                    sw.WriteLine(outBodyStr);
                }
                // 書き出しが終わったらクローズ
                sw.Flush();
                // Closing here and nulling sw keeps the finally block from closing it twice; after
                // an exception, finally closes the partly written file instead.
                sw.Close();
                sw = null;

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
            }

            // Returns true whenever rows existed; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// 基本マスタ設定による出力を行う。
        /// Excelに対して出力する
        /// </summary>
        /// <param name="outputFilename">出力ファイル名</param>
        /// <param name="sGetExportListSql">出力リスト取得用SQL</param>
        /// <param name="sGetExportFieldList">出力フィールドリスト取得用SQL</param>
        private static bool doExportExcel(BaseSimpleLogic logic, string expKind, string outputFilename, string sGetExportListSql, string sGetExportFieldList,bool includeHeader)
        {
            bool rtnVal = false;
            try
            {

                //フィールドリスト取得
                ArrayList exportlist = DbUtil.selectDb(sGetExportFieldList);

                string strHeader = "";
                int cntHeader = 0;
                ArrayList fieldlist = new ArrayList();
                foreach (Hashtable rowMap in exportlist)
                {
                    // Each field definition becomes a doExport column id: koumoku4 "dt" appends
                    // "#d", "n" appends "#", and a non-empty koumoku5 appends "@" and its value.
                    // For example, price with kind n and parameter code gives "price#@code".
                    string stgName=DbUtil.getDbString(rowMap["koumoku3"]);
                    string stgKind=DbUtil.getDbString(rowMap["koumoku4"]);
                    if ("dt".Equals(stgKind))
                    {
                        stgName += "#d";
                    }
                    else if ("n".Equals(stgKind))
                    {
                        stgName += "#";
                    }
                    string paramStr = DbUtil.getDbString(rowMap["koumoku5"]);
                    if(!string.IsNullOrEmpty(paramStr)) {
                        stgName+="@"+paramStr;
                    }
                    fieldlist.Add(stgName);
                    if (cntHeader > 0)
                    {
                        strHeader += ",";
                    }
                    // Header texts are joined by commas without quoting, and doExport splits them
                    // on commas back into cells.
                    strHeader += DbUtil.getDbString(rowMap["han_name"]);
                    cntHeader++;
                }

                // directSqlMode true makes doExport run sGetExportListSql through logic.selectDb.
                // With no grid, columns come from fieldlist and headers from strHeader.
                rtnVal = doExport(null, outputFilename, null, logic, sGetExportListSql, fieldlist, strHeader,true,includeHeader);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
            }
            return rtnVal;
        }
    }
}
