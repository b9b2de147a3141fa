/*
 * Picks import files and turns Excel or CSV contents into lists of Hashtable rows that SystemUtil
 * loads under a session id. An ImportConfig built from the program id supplies the start row, key
 * column, encoding and field map (field id to 1-based column number). Both readers begin at
 * startRow, stop at the first row whose key is empty, and store the row's position under
 * "_line_seq" next to one entry per configured field. The multi-file CSV import calls
 * importListBegin, then importListLoad once per non-empty file, then importListCommit, carrying
 * line numbers across files.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

using torrelio;
using ClosedXML.Excel;

using Microsoft.VisualBasic.FileIO;

namespace torrelio
{
    /// <summary>
    /// 取込処理用のユーティリティクラス
    /// </summary>
    public abstract class ImportUtil 
    {
        /// <summary>
        /// ファイル選択ダイアログを表示する(カレントディレクトリ指定付)
        /// </summary>
        /// <param name="oForm">呼び出し元フォーム</param>
        /// <param name="iniPath">カレントディレクトリ指定</param>
        /// <returns>選択したディレクトリパス</returns>
        public static string getOpenDirDialog(System.Windows.Forms.Form oForm, string iniPath)
        {
            // No new-folder button is offered, and iniPath preselects a folder only when it is
            // non-empty; cancel returns "".
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "フォルダを指定してください。";
            fbd.ShowNewFolderButton = false;
            
            if (!string.IsNullOrEmpty(iniPath)) {
                fbd.SelectedPath = iniPath;
            }

            if (fbd.ShowDialog(oForm) == DialogResult.OK)
            {
                return fbd.SelectedPath;
            }
            return "";

        }

        /// <summary>
        /// Findファイル選択ダイアログを表示する
        /// </summary>
        /// <returns>選択ファイルパス</returns>
        public static string getOpenCsvFileDialog()
        {
            // Each picker returns the chosen path, or "" when the dialog is cancelled.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "CSVファイル|*.csv|全てのファイル(*.*)|*.*";
            ofd.Title = "ファイルを選択してください。";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                return ofd.FileName;
            }
            return "";
        }

        /// <summary>
        /// Excelファイル選択ダイアログを表示する
        /// </summary>
        /// <returns>選択ファイルパス</returns>
        public static string getOpenExcelFileDialog()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "エクセルファイル|*.xlsx|全てのファイル(*.*)|*.*";
            ofd.Title = "ファイルを選択してください。";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                return ofd.FileName;
            }
            return "";
        }

        /// <summary>
        /// Findファイル選択ダイアログを表示する(Excel,CSV)
        /// </summary>
        /// <returns>選択ファイルパス</returns>
        public static string getOpenImportFileDialog()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // A single filter lists both .xlsx and .csv files.
            ofd.Filter = "取込ファイル(*.xlsx;*.csv)|*.xlsx;*.csv|全てのファイル(*.*)|*.*";
            ofd.Title = "ファイルを選択してください。";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                return ofd.FileName;
            }
            return "";
        }


        /// <summary>
        /// 指定されたセルの値を文字列として取得する
        /// </summary>
        /// <remarks>
        /// 結果が数値の場合はDouble型で返ってくるため、文字列に変換する
        /// </remarks>
        public static string getExcelCellString(IXLWorksheet oSheet, int rowNo, int colNo)
        {
            string rtn = "";
            object xlValue = "";

            // Formula cells give CachedValue, the result stored in the file, with no
            // recalculation. Dates become an eight-digit yyyyMMdd string, other values go through
            // ToString, and null yields "".
            if (oSheet.Cell(rowNo, colNo).HasFormula)
            {
                xlValue = oSheet.Cell(rowNo, colNo).CachedValue;
            }
            else if (oSheet.Cell(rowNo, colNo).DataType == XLDataType.DateTime)
            {
                xlValue = oSheet.Cell(rowNo, colNo).GetDateTime().ToString("yyyyMMdd");
            }
            else {
                xlValue = oSheet.Cell(rowNo, colNo).Value;
            }

            if (xlValue != null)
            {
                rtn = xlValue.ToString();
            }
            return rtn;
        }


        /// <summary>
        /// Excelファイルのデータを取込用の一時テーブルに登録する
        /// </summary>
        /// <param name="pid">プログラムID</param>
        /// <param name="sessionId">セッションID</param>
        /// <param name="sFilename">取込ファイル名</param>
        public static bool importExcel(string pid, string sessionId, string sFilename)
        {

            ImportConfig config = new ImportConfig(pid);
            
            // Reads rows up to the first empty key, then importList registers them under
            // sessionId.
            ArrayList list = readExcelList(config, sFilename);

            return SystemUtil.importList(config, sessionId, list);
        }


        /// <summary>
        /// Excelファイルのデータを取込用配列として返す
        /// </summary>
        /// <param name="pid">プログラムID</param>
        /// <param name="sFilename">取込ファイル名</param>
        /// <returns>取込配列</returns>
        public static ArrayList importExcelSimple(string pid, string sFilename, ArrayList colList)
        {

            // With no file name the user is asked to pick one; cancel returns null rather than an
            // empty list.
            if (string.IsNullOrEmpty(sFilename)) {

                // ファイル名を取得する
                sFilename = getOpenExcelFileDialog();

                if ("".Equals(sFilename))
                {
                    // 処理続行不可
                    return null;
                }
            }

            ImportConfig config = new ImportConfig(pid);

            // colList must be a non-null list from the caller. It receives the values of
            // config.sortfieldIdList before the file is read.
            foreach (string targetFld in config.sortfieldIdList.Values) {
                colList.Add(targetFld);
            }

            return readExcelList(config, sFilename);
        }

        /// <summary>
        /// CSVファイルのデータを取込用の一時テーブルに登録する(複数ファイル対応)
        /// </summary>
        /// <param name="pid">プログラムID</param>
        /// <param name="sessionId">セッションID</param>
        /// <param name="fileList">CSVファイル名配列</param>
        public static bool importCsv(string pid, string sessionId, ArrayList fileList)
        {
            ImportConfig config = new ImportConfig(pid);
            // Begin, load and commit share sessionId, so all files go into one import that is
            // committed once at the end.
            SystemUtil.importListBegin(config, sessionId);

            long offset = 0;

            foreach (string sFilename in fileList)
            {
                ArrayList list = readCsvList(config, sFilename, offset);
                if (list.Count > 0)
                {
                    offset = (long)((Hashtable)list[list.Count - 1])["_line_seq"];
                    // データ登録
                    SystemUtil.importListLoad(config, sessionId, list);
                }
            }

            // 最後に一括コミット
            return SystemUtil.importListCommit(config, sessionId);
        }

        public static bool importCsv(string pid, string sessionId, string sFilename)
        {
            ImportConfig config = new ImportConfig(pid);

            // Single-file variant with offset 0, so _line_seq is the file's own line number.
            ArrayList list = readCsvList(config, sFilename, 0);

            return SystemUtil.importList(config, sessionId, list);
        }



        /// <summary>
        /// 現在のエクセルシートの値をリストで返す
        /// </summary>
        /// <param name="config">プログラム設定</param>
        /// <param name="sFilename">インポートファイル名</param>
        private static ArrayList readExcelList(ImportConfig config, string sFilename)
        {
            ArrayList list = new ArrayList();

            FileStream sourceStream = null;
            XLWorkbook oBook = null;
            IXLWorksheet oSheet = null;

            try
            {
                // FileShare.ReadWrite lets the file open even while another process holds it open
                // for writing.
                sourceStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                oBook = new XLWorkbook(sourceStream, XLEventTracking.Disabled);
                // Worksheet(1) is the first sheet; any other sheets are ignored.
                oSheet = oBook.Worksheet(1);

                // 列数、行数カウント
                int rowCnt = config.startRow;

                // LastRowUsed returns null for an empty sheet, which then gives an empty list.
                int maxRows = oSheet.LastRowUsed()?.RowNumber() ?? 0;
                while (rowCnt <= maxRows)
                {

                    // Rows run from startRow to the last used row, ending at the first empty key
                    // cell; rows below it are not read.
                    string pKey = getExcelCellString(oSheet, rowCnt, config.keyColNo);

                    if (string.IsNullOrEmpty(pKey))
                    {
                        break;
                    }
                    Hashtable row = new Hashtable();
                    // _line_seq is the Excel row number, stored as an int. A field id equal to
                    // "_line_seq", or repeated in fieldMap, makes Hashtable.Add throw.
                    row["_line_seq"] = rowCnt;
                    foreach (ImportStdItem fld in config.fieldMap.Values)
                    {
                        // fld.seqNo is used directly as the 1-based column number.
                        row.Add(fld.fieldId, getExcelCellString(oSheet, rowCnt, fld.seqNo));
                    }
                    list.Add(row);
                    rowCnt++;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally {

                // The workbook is disposed before the stream it was loaded from is closed.
                if (oBook != null)
                {
                    oBook.Dispose();
                }

                // Excelの終了
                if (sourceStream != null)
                {
                    sourceStream.Close();
                    sourceStream.Dispose();
                }
            }
            return list;
        }

        /// <summary>
        /// CSVファイルの値をリストで返す
        /// </summary>
        /// <param name="config">プログラム設定</param>
        /// <param name="sFilename">インポートファイル名</param>
        /// <param name="offset">行番号オフセット</param>
        private static ArrayList readCsvList(ImportConfig config, string sFilename, long offset)
        {
            ArrayList list = new ArrayList();

            TextFieldParser csvFile = null;

            try
            {
                // Csvの読込
                csvFile = new TextFieldParser(sFilename, System.Text.Encoding.GetEncoding(config.encodingType));
                csvFile.TextFieldType = FieldType.Delimited;
                //セパレータをコンマに
                csvFile.SetDelimiters(new string[] { "," });

                // startRow - 1 records are skipped; a quoted field spanning several lines counts
                // as one record.
                int headSkip = config.startRow - 1;

                while (!csvFile.EndOfData)
                {
                    //１行読込み
                    long ln = csvFile.LineNumber;
                    // ln was read before ReadFields, so it is the line on which this record
                    // starts.
                    String[] curRow = csvFile.ReadFields();
                    if (headSkip > 0)
                    {
                        headSkip--;
                    }
                    else
                    {

                        // keyColNo is 1-based; a record with fewer than keyColNo fields throws
                        // IndexOutOfRangeException.
                        string pKey = curRow[config.keyColNo - 1];
                        if (string.IsNullOrEmpty(pKey))
                        {
                            break;
                        }
                        // 取り込んで行う処理
                        Hashtable row = new Hashtable();
                        row["_line_seq"] = offset+ln;
                        foreach (ImportStdItem fld in config.fieldMap.Values)
                        {
                            // Short records are padded: a field whose seqNo is past the record's
                            // end gets "", for example seqNo 5 on a 3-field record.
                            if (curRow.Length < fld.seqNo)
                            {
                                row.Add(fld.fieldId, "");
                            }
                            else
                            {
                                row.Add(fld.fieldId, curRow[fld.seqNo - 1]);
                            }
                        }
                        list.Add(row);

                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (csvFile != null)
                {
                    csvFile.Close();
                    csvFile.Dispose();
                    csvFile = null;
                }
            }
            return list;
        }
    }
}
