/*
 * Reads a text file line by line inside a database transaction and hands each line to a subclass
 * parser, with helpers that stage per-row values for an insert. loadFile begins a transaction on
 * the logic object, calls doBegin, feeds lines to parseLineMain until it returns false, sets
 * breakFlg or the file ends, then closes the file, calls doEnd and commits. Returning false or
 * throwing after the transaction starts rolls it back. The file name and current line number are
 * kept in fields so setInsertParams can store them with each row's values in session-local
 * strings.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace torrelio
{
    public abstract class AbstractImport
    {
        /// <summary>
        /// Set by loadFile before the file is opened and stored by setInsertParams as
        /// import_filename.
        /// </summary>
        protected string procFileName;
        /// <summary>
        /// 1-based number of the line being parsed, updated before each parseLineMain call.
        /// </summary>
        protected long procLineNo;

        /// <summary>
        /// Open only between openFile and closeFile; closeFile sets it back to null.
        /// </summary>
        private StreamReader clsFile;
        protected abstract string getPid();
        /// <summary>
        /// Encoding name passed to Encoding.GetEncoding; an unknown name throws in openFile after
        /// the transaction has begun, so the import rolls back.
        /// </summary>
        protected abstract string getFileEncoding();

        // ポリモーフィズム
        protected abstract bool parseLineMain(object objLine);

        /// <summary>
        /// Runs after beginTran and before the file is opened, so its work commits or rolls back
        /// with the lines.
        /// </summary>
        protected abstract void doBegin();
        /// <summary>
        /// Runs after the file is closed and before commitTran.
        /// </summary>
        protected abstract void doEnd();


        /// <summary>
        /// Set once the file is found; loadFile never clears it.
        /// </summary>
        protected bool existFlg = false;

        /// <summary>
        /// Must be set before loadFile, which calls beginTran on it; the parameterless constructor
        /// leaves it null.
        /// </summary>
        protected BaseSimpleLogic logic = null;

        /// <summary>
        /// A parser sets this to end reading early; the import still commits as a success.
        /// </summary>
        protected bool breakFlg = false;

        public AbstractImport()
        {
        }

        public AbstractImport(BaseSimpleLogic logic)
        {
            this.logic = logic;
        }

        // ファイルのオープン
        private void openFile(string strFileName)
        {
            clsFile = new System.IO.StreamReader(strFileName, Encoding.GetEncoding(getFileEncoding()));
        }

        // ファイルのクローズ
        private void closeFile()
        {
            // Clearing the field makes a second call a no-op, and Close errors are ignored so a
            // close from the finally block cannot replace an earlier exception.
            if (clsFile != null)
            {
                try
                {
                    clsFile.Close();
                    clsFile = null;
                }
                catch (Exception) { }

            }
        }

        // 一行のパース
        private bool parseLine(object objLine)
        {
            return this.parseLineMain(objLine);
        }

        /// <summary>
        /// An empty name or a missing file returns false before any transaction starts; a null name
        /// throws at the Length check.
        /// </summary>
        public bool loadFile(string fileName)
        {
            bool successFlg = false;
            bool tranFlg = false;
            bool openFlg = false;

            try
            {
                if (fileName.Length == 0)
                {
                    return false;
                }

                // ファイルの存在チェック
                if (!File.Exists(fileName))
                {
                    return false;
                }

                existFlg = true;

                // ファイル名等その他引数の退避
                this.procFileName = fileName;

                logic.beginTran();
                // Set right after beginTran so the finally block knows there is a transaction to
                // roll back.
                tranFlg = true;

                doBegin();

                // ファイルのオープン
                this.openFile(this.procFileName);
                openFlg = true;

                // 前処理
                int lineNo = 0;

                // Peek gives -1 at end of stream, so an empty file calls no parser and still
                // commits.
                while (clsFile.Peek() > -1)
                {
                    try
                    {
                        lineNo++;
                        procLineNo = lineNo;

                        if (!this.parseLine(clsFile.ReadLine()))
                        {
                            // A parser returning false ends the import; the finally block closes
                            // the file and rolls back.
                            return false;
                        }
                        // Checked after the parse, so the line that set the flag has already been
                        // handled.
                        if (breakFlg)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                closeFile();
                // Cleared so the finally block does not close the file again.
                openFlg = false;

                doEnd();

                logic.commitTran();
                // Cleared so the finally block does not roll back committed work.
                tranFlg = false;

                successFlg = true;

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (openFlg) { closeFile(); }
                // Rolls back only when a transaction was started and the success point was not
                // reached.
                if (!successFlg & tranFlg)
                {
                    logic.rollbackTran();
                }
            }
        }
        /// <summary>
        /// Removes one leading and one trailing double quote: "abc" becomes abc, "abc becomes abc,
        /// and inner quotes stay.
        /// </summary>
        public string cutDblCt(string str_item)
        {
            string strResult = "";
            Regex p = new Regex("^[\"]|[\"]$");
            if (p.IsMatch(str_item))
            {
                strResult = p.Replace(str_item, "");
            }
            else
            {
                strResult = str_item;
            }

            return strResult;
        }
        /// <summary>
        /// Removes every middle dot and whitespace character anywhere in the string: "ア・イ ウ"
        /// becomes アイウ.
        /// </summary>
        public string cutKanaSpace(string str_item)
        {
            string strResult = "";
            Regex p = new Regex("[・]*[\\s]*");
            if (p.IsMatch(str_item))
            {
                strResult = p.Replace(str_item, "");
            }
            else
            {
                strResult = str_item;
            }

            return strResult;
        }
        /// <summary>
        /// Doubles each backslash, so a\b becomes a\\b; quotes are left as they are.
        /// </summary>
        public string escapeSql(string str_item)
        {

            Regex p = new Regex(@"(\\)");
            if (p.IsMatch(str_item))
            {
                str_item = p.Replace(str_item, @"\\");
            }
            return str_item;
        }
        /// <summary>
        /// Builds a list with a leading comma before each id, e.g. ", code, name"; an empty list
        /// stores an empty string.
        /// </summary>
        protected void setRegFieldIds(ArrayList fieldList)
        {
            string str_regist_field = "";
            for (int i = 0; i < fieldList.Count; i++)
            {
                ImportStdItem item = (ImportStdItem)fieldList[i];
                str_regist_field += ", " + item.fieldId;
            }
            logic.setSessionLocalString("import_reg_fields", str_regist_field);
        }
        /// <summary>
        /// Stores one value per field under import_value_0, import_value_1 … in list order, and
        /// seqNo picks the column from lineItems; a seqNo past the end of lineItems throws.
        /// </summary>
        protected void setInsertParams(ArrayList fieldList, string[] lineItems)
        {
            logic.setSessionLocalString("import_filename", procFileName);
            logic.setSessionLocalString("import_row_no", procLineNo.ToString());
            for (int i = 0; i < fieldList.Count; i++)
            {
                ImportStdItem item = (ImportStdItem)fieldList[i];
                string strValue = lineItems[item.seqNo];

                if ("n".Equals(item.fieldType))
                {
                    // A blank numeric value becomes the unquoted literal null.
                    if ("".Equals(strValue.Trim()))
                    {
                        strValue = "null";
                    }
                    else if (!Regex.IsMatch(strValue, @"^\s*[+-]?(\d+(\.\d*)?|\.\d+)([eE][+-]?\d+)?\s*$"))
                    {
                        throw new FormatException("数値項目の値が不正です: " + item.fieldName + " (" + procLineNo.ToString() + "行目)");
                    }
                }
                else
                {
                    // Every non-numeric value is quoted with embedded quotes doubled: O'Neil
                    // becomes 'O''Neil'.
                    strValue = "'" + strValue.Replace("'", "''") + "'";
                }
                logic.setSessionLocalString("import_value_" + i.ToString(), strValue);
            }
        }
    }
}
