/*
 * Base for screen logic: reads and writes controls by Name, keeps a per-logic session of strings,
 * and runs SQL sections from a script file named after the form. A typical flow is createSession,
 * then setInput to copy inputs into the session, then selectScript or searchGrid, whose SQL takes
 * ${name} text and @name parameters from that session, falling back to the global session.
 * beginTran opens a connection and transaction that runScript and the BaseLogic methods use until
 * commitTran or rollbackTran closes them. Grid helpers work on BaseGrid controls, clear Mono's
 * leftover current cell through reflection, and open search forms in select mode to fill fields.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    /// <summary>
    /// 画面ロジック 親クラス
    /// </summary>
    public class BaseSimpleLogic : BaseLogic
    {
        /// <summary>
        /// Set from the constructor argument; the constructor accepts null, but most methods here
        /// dereference it.
        /// </summary>
        protected BaseForm thisForm;

        public BaseSimpleLogic(BaseForm f)
        {
            thisForm = f;
            if (f != null)
            {
                // 画面からロジックへ (setKeys がセッションに書く)
                f.formLogic = this;
            }
        }

        /// <summary>
        /// Subclasses return the search form for a search ID; the default null makes searchItem and
        /// searchGridItem do nothing.
        /// </summary>
        protected virtual ISearchForm getSearchForm(string procId) { return null; }

        // ---------------------------------------------------------------- 画面・項目

        /// <summary>
        /// 初期処理: 画面タイトルの上書き (区分 92)
        /// </summary>
        public void init()
        {
            SystemUtil.setFormTitle(thisForm);
        }

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        public void end()
        {
            thisForm.Close();
        }

        /// <summary>
        /// 項目の値 (Name で画面全体から探す。フレームワークの項目は Value、無ければ "")
        /// </summary>
        public string getFieldString(string fieldId)
        {
            return BaseForm.getValue(thisForm.getControl(fieldId));
        }

        /// <summary>
        /// 項目に値を設定 (無い項目は何もしない)
        /// </summary>
        public void setFieldString(string fieldId, string value)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                BaseForm.setValue(ctl, value);
            }
        }

        /// <summary>
        /// 項目自身の表示設定 (親が未表示でも設定した値)
        /// </summary>
        protected bool getFieldVisible(string fieldId)
        {
            Control ctl = thisForm.getControl(fieldId);
            // A missing control reads as hidden.
            if (ctl == null)
            {
                return false;
            }
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Control.Visible is false while a parent is hidden (during Load, too): read the control's own flag
            System.Reflection.FieldInfo monoFlag = typeof(Control).GetField("is_visible", flags);
            // Mono keeps the control's own setting in the private is_visible field, so reading it
            // ignores hidden parents.
            if (monoFlag != null)
            {
                return (bool)monoFlag.GetValue(ctl);
            }
            // Where that field is absent, the private GetState(int) method is looked up and called
            // with the flag value 2, and its result is returned.
            System.Reflection.MethodInfo getState = typeof(Control).GetMethod("GetState", flags, null, new Type[] { typeof(int) }, null);
            if (getState != null)
            {
                return (bool)getState.Invoke(ctl, new object[] { 2 });
            }
            // With neither member found, Visible is used, which is false while any parent is
            // hidden.
            return ctl.Visible;
        }

        protected void setFieldVisible(string fieldId, bool visible)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                ctl.Visible = visible;
            }
        }

        protected bool getFieldEnabled(string fieldId)
        {
            Control ctl = thisForm.getControl(fieldId);
            // A missing control reads as disabled.
            return ctl != null && ctl.Enabled;
        }

        protected void setFieldEnabled(string fieldId, bool enabled)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                ctl.Enabled = enabled;
            }
        }

        /// <summary>
        /// 項目の見出し (ラベル・ボタン等の表示文字列。入力欄の値は変えない)
        /// </summary>
        public void setFieldTitle(string fieldId, string title)
        {
            Control ctl = thisForm.getControl(fieldId);
            // Text boxes are skipped so a title never overwrites entered data; a missing control
            // is ignored too.
            if (ctl == null || ctl is TextBoxBase)
            {
                return;
            }
            // Labels go through Value, so a null title becomes an empty string.
            if (ctl is BaseLabel)
            {
                ((BaseLabel)ctl).Value = title;
            }
            else
            {
                ctl.Text = title;
            }
        }

        protected void focusField(string fieldId)
        {
            Control ctl = thisForm.getControl(fieldId);
            if (ctl != null)
            {
                ctl.Focus();
            }
        }

        /// <summary>
        /// 画面イベントを起こす (画面の Dispatch)
        /// </summary>
        public void checkFormEvent(string eventId)
        {
            thisForm.checkFormEvent(eventId);
        }

        /// <summary>
        /// 項目検索: getSearchForm(検索ID、無ければ項目ID) の検索画面で選んだ値を項目へ入れ、項目イベントを起こす
        /// </summary>
        public void searchItem(string objectId, string searchId)
        {
            // E.g. searchItem("txtCode", null) asks for the form of "txtCode"; with searchId
            // "SRCH1" it asks for that one instead but still fills txtCode.
            string procId = string.IsNullOrEmpty(searchId) ? objectId : searchId;
            ISearchForm oForm = getSearchForm(procId);
            // Only a BaseSearchForm can report a selection, so any other form, or null, ends here.
            if (!(oForm is BaseSearchForm))
            {
                return;
            }
            string val = getSearchValue((BaseSearchForm)oForm);
            if (!string.IsNullOrEmpty(val))
            {
                setFieldString(objectId, val);
                // checkEvent runs on the filled control only when a value was chosen, so a
                // cancelled search leaves both the field and its event untouched.
                thisForm.checkEvent(thisForm.getControl(objectId));
            }
        }

        protected void setTitle(string title)
        {
            thisForm.setFormTitle(title);
        }

        protected void setBackColor(Color color)
        {
            thisForm.BackColor = color;
        }

        protected void cursorWait(Form oForm)
        {
            oForm.Cursor = Cursors.WaitCursor;
        }

        protected void cursorNormal(Form oForm)
        {
            oForm.Cursor = Cursors.Default;
        }

        // ---------------------------------------------------------------- セッション・スクリプト・一覧

        /// <summary>
        /// このロジックだけのセッション文字列
        /// </summary>
        private Hashtable sessionLocal = new Hashtable();

        /// <summary>
        /// ロジック固有のセッション文字列を設定する
        /// </summary>
        public void setSessionLocalString(string key, string value)
        {
            // Null is stored as "", so a key set to null still hides a global value of the same
            // name in getSessionString.
            sessionLocal[key] = value ?? "";
        }

        /// <summary>
        /// セッション文字列: ロジック固有のものがあればそれ、なければ共通のもの
        /// </summary>
        protected string getSessionString(string key)
        {
            // The key is checked, not the value, so a local "" overrides a non-empty global; e.g.
            // after setInput an empty field named code yields "" even when the global session has
            // code set.
            if (sessionLocal.ContainsKey(key))
            {
                return (string)sessionLocal[key];
            }
            return SessionUtil.getGlobal(key);
        }

        /// <summary>
        /// ロジック固有のセッションを作り直す (前回の値を捨てる)
        /// </summary>
        protected void createSession()
        {
            // A fresh table drops every key, so lookups fall back to the global session until
            // setInput or selectScript fills it again.
            sessionLocal = new Hashtable();
        }

        /// <summary>
        /// 画面の入力項目の値を、その Name でロジック固有のセッションに写す
        /// </summary>
        protected void setInput()
        {
            foreach (Control ctl in thisForm.AllControls)
            {
                // Unnamed controls are skipped because the Name is the session key.
                if (String.IsNullOrEmpty(ctl.Name)) continue;
                // Only these value-holding kinds are copied, so grids and buttons are not; if two
                // controls share a Name, the later one's value wins.
                if (ctl is TextBoxBase || ctl is BaseLabel || ctl is ComboBox || ctl is CheckBox || ctl is RadioButton)
                {
                    setSessionLocalString(ctl.Name, BaseForm.getValue(ctl));
                }
            }
        }

        /// <summary>
        /// トランザクション開始 (selectDb / executeCommit / updateScript / selectScript が使う)
        /// </summary>
        public void beginTran()
        {
            // The connection and transaction stay open, and runScript, executeCommit and selectDb
            // all use them, until commitTran or rollbackTran closes both.
            tranConnection = DbUtil.openConnection();
            transaction = tranConnection.BeginTransaction();
        }

        public void commitTran()
        {
            try
            {
                // closeTran runs in finally, so the connection is closed and the fields cleared
                // even when Commit throws.
                transaction.Commit();
            }
            finally
            {
                closeTran();
            }
        }

        public void rollbackTran()
        {
            try
            {
                // The null check lets rollbackTran run without throwing when no transaction is
                // open.
                if (transaction != null)
                {
                    transaction.Rollback();
                }
            }
            finally
            {
                closeTran();
            }
        }

        private void closeTran()
        {
            if (tranConnection != null)
            {
                tranConnection.Close();
            }
            // Clearing both fields sends later calls back to separate single-statement
            // connections.
            transaction = null;
            tranConnection = null;
        }

        /// <summary>
        /// スクリプト &lt;configPath&gt;/&lt;画面 Name&gt;.sql の節 [sectionId] (無ければ null)
        /// </summary>
        private string getScript(string sectionId)
        {
            // E.g. a form named frmItem with configPath conf reads conf/frmItem.sql.
            string path = System.IO.Path.Combine(ConfigUtil.getAppConfig("configPath"), thisForm.Name + ".sql");
            // A missing file means no section rather than an error.
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            System.Text.StringBuilder sb = null;
            foreach (string line in System.IO.File.ReadAllLines(path, System.Text.Encoding.UTF8))
            {
                string t = line.Trim();
                // A trimmed line wrapped in brackets is a section header.
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    // The next header after the wanted section ends it, so only the first section
                    // with that name is read.
                    if (sb != null) break;
                    // Names are compared exactly after trimming, so "[ grdList ]" matches grdList,
                    // but the case must agree.
                    if (t.Substring(1, t.Length - 2).Trim() == sectionId)
                    {
                        sb = new System.Text.StringBuilder();
                    }
                    continue;
                }
                if (sb != null)
                {
                    // Body lines keep their own indentation; trimming is only used to detect
                    // headers.
                    sb.AppendLine(line);
                }
            }
            // A section holding only whitespace counts as missing, so hasScript and runScript
            // treat it like an absent one.
            if (sb == null || sb.ToString().Trim().Length == 0)
            {
                return null;
            }
            return sb.ToString();
        }

        /// <summary>
        /// 節があるか
        /// </summary>
        internal bool hasScript(string sectionId)
        {
            return getScript(sectionId) != null;
        }

        /// <summary>
        /// 節の SQL をコマンドにする: ${name} は文字列のまま置き換え、@name はパラメータ
        /// (空文字は null、型はサーバが文脈で決める)
        /// </summary>
        private Npgsql.NpgsqlCommand createScriptCommand(string sql, Npgsql.NpgsqlConnection conn, Npgsql.NpgsqlTransaction tran)
        {
            // Text substitution runs first, so a ${name} value is spliced into the SQL as is, and
            // any @name it contains then becomes a parameter; e.g. ${table} with session
            // table=items turns "select * from ${table}" into "select * from items".
            sql = System.Text.RegularExpressions.Regex.Replace(sql, @"\$\{(\w+)\}", m => getSessionString(m.Groups[1].Value));
            Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(sql, conn, tran);
            // The lookbehind skips an @ that follows @ or a word character, as in "a@b" or "@@x",
            // so only a standalone @name is a parameter.
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(sql, @"(?<![@\w])@(\w+)"))
            {
                string name = m.Groups[1].Value;
                // A name used several times gets one parameter, which Npgsql binds at each place
                // it appears.
                if (cmd.Parameters.Contains(name)) continue;
                string value = getSessionString(name);
                Npgsql.NpgsqlParameter prm = new Npgsql.NpgsqlParameter(name, NpgsqlTypes.NpgsqlDbType.Unknown);
                // An empty or null session value binds SQL NULL, so "where code = @code" matches
                // no rows when code is empty.
                prm.Value = String.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
                cmd.Parameters.Add(prm);
            }
            return cmd;
        }

        /// <summary>
        /// 節を実行する (トランザクション中はその中で、外では単独の接続で)
        /// </summary>
        private ArrayList runScript(string sectionId, bool isQuery)
        {
            string sql = getScript(sectionId);
            // With no section, null is returned for both queries and updates; callers turn it into
            // an empty list or a no-op.
            if (sql == null)
            {
                return null;
            }
            // Inside a transaction the open connection is reused and left open for commitTran or
            // rollbackTran.
            if (transaction != null)
            {
                using (Npgsql.NpgsqlCommand cmd = createScriptCommand(sql, tranConnection, transaction))
                {
                    // readRows returns the rows as a list before the command is disposed.
                    if (isQuery) return DbUtil.readRows(cmd);
                    cmd.ExecuteNonQuery();
                    return null;
                }
            }
            // Outside a transaction a connection is opened for this one statement and disposed
            // afterwards.
            using (Npgsql.NpgsqlConnection conn = DbUtil.openConnection())
            using (Npgsql.NpgsqlCommand cmd = createScriptCommand(sql, conn, null))
            {
                if (isQuery) return DbUtil.readRows(cmd);
                cmd.ExecuteNonQuery();
                return null;
            }
        }

        /// <summary>
        /// 節の検索結果の先頭行の列をロジック固有のセッションに写す
        /// </summary>
        protected void selectScript(string sectionId)
        {
            ArrayList rows = selectScriptList(sectionId);
            // With no rows the session is left as it was, so values from setInput or earlier calls
            // survive.
            if (rows.Count == 0)
            {
                return;
            }
            foreach (DictionaryEntry col in (Hashtable)rows[0])
            {
                // Column names become session keys, so later ${col} or @col in other sections see
                // these values; each value goes through DbUtil.getDbString to become a string.
                setSessionLocalString((string)col.Key, DbUtil.getDbString(col.Value));
            }
        }

        /// <summary>
        /// 節の検索結果 (列名をキーとする Hashtable の一覧、節が無ければ空)
        /// </summary>
        public ArrayList selectScriptList(string sectionId)
        {
            return runScript(sectionId, true) ?? new ArrayList();
        }

        /// <summary>
        /// 節の更新を実行する (開いているトランザクションの中で)。節が無ければ何もしない
        /// </summary>
        protected bool updateScript(string sectionId)
        {
            // The result is discarded and true is returned whether or not the section exists; SQL
            // errors surface as exceptions.
            runScript(sectionId, false);
            return true;
        }

        /// <summary>
        /// 節の更新を別の接続・別トランザクションで実行し確定する
        /// </summary>
        protected bool updateScriptCommit(string sectionId)
        {
            string sql = getScript(sectionId);
            if (sql == null)
            {
                // A missing section counts as success.
                return true;
            }
            // Its own connection and transaction commit at once, so the change persists even if an
            // open beginTran transaction is later rolled back.
            using (Npgsql.NpgsqlConnection conn = DbUtil.openConnection())
            using (Npgsql.NpgsqlTransaction tran = conn.BeginTransaction())
            using (Npgsql.NpgsqlCommand cmd = createScriptCommand(sql, conn, tran))
            {
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            return true;
        }

        /// <summary>
        /// 一覧のイベント行の列の値 (行が無ければ "")
        /// </summary>
        public string getListFieldString(string listFieldId, string colId)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            // getEventRowNo gives the row of the last grid event; values outside the rows, such as
            // -1, give "".
            int rowNo = oGrid.getEventRowNo();
            if (rowNo < 0 || rowNo >= oGrid.RowCount)
            {
                return "";
            }
            // Cells are addressed by column Name; an unknown colId throws from the cell
            // collection.
            return oGrid.getCellString(oGrid.Rows[rowNo].Cells[colId].Value);
        }

        /// <summary>
        /// 一覧のイベント行の列に値を設定する
        /// </summary>
        public void setListFieldString(string listFieldId, string colId, string value)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            // The event row must exist here, as it is not range-checked.
            DataGridViewCell cell = oGrid.Rows[oGrid.getEventRowNo()].Cells[colId];
            cell.Value = value;
            if (oGrid.IsCurrentCellInEditMode && oGrid.CurrentCellAddress == new Point(cell.ColumnIndex, cell.RowIndex))
            {
                // 編集中のセルは表示も合わせる (でないと編集の終わりに元の値に戻る)
                oGrid.RefreshEdit();
            }
        }

        /// <summary>
        /// 一覧の行・列にカーソルを置く (イベント行もその行にする)
        /// </summary>
        public void setListFieldFocus(string listFieldId, int rowNo, string colId)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            DataGridViewCell cell = oGrid.Rows[rowNo].Cells[colId];
            // Ending the edit first commits any open editor before the current cell moves.
            oGrid.EndEdit();
            oGrid.CurrentCell = cell;
            if (oGrid.CurrentCellAddress != new Point(cell.ColumnIndex, rowNo))
            {
                // Mono does not leave a cell in edit mode: start from no current cell
                resetCurrentCell(oGrid);
                oGrid.CurrentCell = cell;
            }
            // The event row is set last, so getListFieldString and setListFieldString then act on
            // this row.
            oGrid.setEventRowNo(rowNo);
        }

        /// <summary>
        /// 一覧の現在行の列の値を "/" でつないだもの (行が無ければ "")
        /// </summary>
        protected string getListFieldSelectedValue(string listFieldId, string[] colIds)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            // Uses the current cell's row, not the event row or the selected cells; e.g. colIds
            // {"code","name"} on a row holding A01 and Bolt gives "A01/Bolt".
            if (oGrid.CurrentCell == null)
            {
                return "";
            }
            return getRowKey(oGrid, oGrid.CurrentCell.RowIndex, colIds, "/");
        }

        /// <summary>
        /// 行の列の値を sep でつなぐ
        /// </summary>
        internal static string getRowKey(BaseGrid oGrid, int rowNo, string[] colIds, string sep)
        {
            DataGridViewRow row = oGrid.Rows[rowNo];
            // The new-row placeholder gives "", which callers treat as nothing selected.
            if (row.IsNewRow)
            {
                return "";
            }
            string[] vals = new string[colIds.Length];
            for (int i = 0; i < colIds.Length; i++)
            {
                // Column IDs are trimmed so "a, b" from a comma-split key list still matches;
                // getCellString turns each value into a string.
                vals[i] = oGrid.getCellString(row.Cells[colIds[i].Trim()].Value);
            }
            return String.Join(sep, vals);
        }

        /// <summary>
        /// 一覧と同じ名の節を実行して、列名の合う列に結果を入れる。件数は CountObject に出す
        /// </summary>
        /// <param name="listFieldId">一覧 (節の名)</param>
        /// <param name="showMessage">0件なら HMSVCOMN_05 を出す</param>
        /// <param name="option">(使わない)</param>
        protected virtual void searchGrid(string listFieldId, bool showMessage, bool option)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            // The section is named after the grid, e.g. grdList; a missing section yields no rows,
            // so the grid is just cleared.
            ArrayList rows = selectScriptList(listFieldId);
            // Mono keeps the current cell of cleared rows (and then fails on leaving it): forget it
            oGrid.EndEdit();
            resetCurrentCell(oGrid);
            // Adding rows is switched off during the refill so no placeholder new row sits among
            // the loaded rows; the setting is restored afterwards.
            bool addRows = oGrid.AllowUserToAddRows;
            oGrid.AllowUserToAddRows = false;
            oGrid.Rows.Clear();
            foreach (Hashtable row in rows)
            {
                // 行は値を入れてから加える。行ごとに自分のスタイル (Mono は雛形のスタイルを行で共有する)
                DataGridViewRow gridRow = (DataGridViewRow)oGrid.RowTemplate.Clone();
                // CreateCells gives the clone one cell per grid column, so its cells can be
                // indexed by column Index.
                gridRow.CreateCells(oGrid);
                gridRow.DefaultCellStyle = new DataGridViewCellStyle(oGrid.RowTemplate.DefaultCellStyle);
                foreach (DataGridViewColumn col in oGrid.Columns)
                {
                    // Only columns whose Name matches a result column are filled; other cells stay
                    // unset and extra result columns are ignored.
                    if (row.ContainsKey(col.Name))
                    {
                        gridRow.Cells[col.Index].Value = row[col.Name];
                    }
                }
                oGrid.Rows.Add(gridRow);
            }
            oGrid.AllowUserToAddRows = addRows;
            // Both Value and Text get the count, e.g. "12" for 12 rows.
            if (oGrid.CountObject != null)
            {
                oGrid.CountObject.Value = rows.Count.ToString();
                oGrid.CountObject.Text = rows.Count.ToString();
            }
            if (showMessage && rows.Count == 0)
            {
                MessageUtil.showMessage("HMSVCOMN_05");
            }
        }

        /// <summary>
        /// 現在セルを無しにする (Mono では CurrentCell = null が効かないので内部の値も)
        /// </summary>
        internal static void resetCurrentCell(BaseGrid oGrid)
        {
            // The normal null assignment comes first; the private fields are cleared only when
            // both exist, leaving the address at (-1,-1).
            oGrid.CurrentCell = null;
            System.Reflection.BindingFlags fl = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            System.Reflection.FieldInfo cell = typeof(DataGridView).GetField("currentCell", fl);
            System.Reflection.FieldInfo addr = typeof(DataGridView).GetField("currentCellAddress", fl);
            if (cell != null && addr != null)
            {
                cell.SetValue(oGrid, null);
                addr.SetValue(oGrid, new Point(-1, -1));
            }
        }

        /// <summary>
        /// 入力できる一覧 (StaticMode, ReadOnly でないもの) の行追加の可否
        /// </summary>
        protected void setGridAddMode(bool addMode)
        {
            foreach (Control ctl in thisForm.AllControls)
            {
                BaseGrid oGrid = ctl as BaseGrid;
                // StaticMode grids are left alone; a ReadOnly grid is always set to false, even
                // when addMode is true.
                if (oGrid == null || oGrid.StaticMode) continue;
                oGrid.AllowUserToAddRows = addMode && !oGrid.ReadOnly;
            }
        }

        /// <summary>
        /// 一覧の現在行に count 行挿入する
        /// </summary>
        protected void insertRow(string listFieldId, int count)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            // With no current cell the address Y is -1, so rows go in at the top.
            int rowNo = Math.Max(oGrid.CurrentCellAddress.Y, 0);
            oGrid.insertRow(rowNo, count);
        }

        /// <summary>
        /// 一覧の現在行を削除する (needConfirm なら HMSVCOMN_13 で確認)
        /// </summary>
        /// <returns>削除したら true</returns>
        protected bool deleteSelectedRow(string listFieldId, bool needConfirm)
        {
            BaseGrid oGrid = (BaseGrid)thisForm.getControl(listFieldId);
            int rowNo = oGrid.CurrentCellAddress.Y;
            // No current cell means there is nothing to delete.
            if (rowNo < 0)
            {
                return false;
            }
            // The placeholder new row cannot be removed, so it is refused before any confirmation
            // is asked.
            if (oGrid.Rows[rowNo].IsNewRow)
            {
                return false;
            }
            // Any answer other than OK cancels the delete.
            if (needConfirm && MessageUtil.showMessage("HMSVCOMN_13") != DialogResult.OK)
            {
                return false;
            }
            oGrid.Rows.RemoveAt(rowNo);
            return true;
        }

        /// <summary>
        /// 一覧のセルの検索: getSearchForm の画面で選んだキーの先頭をイベント行の列に入れ、eventId を起こす
        /// </summary>
        public void searchGridItem(string fieldId, string colId, string searchId, string eventId)
        {
            // Unlike searchItem, searchId is used as given, with no fallback to the field ID.
            BaseSearchForm oForm = getSearchForm(searchId) as BaseSearchForm;
            if (oForm == null)
            {
                return;
            }
            string val = getSearchValue(oForm);
            if (String.IsNullOrEmpty(val))
            {
                return;
            }
            // Only the first key part goes into the cell; e.g. key "A01/02" with separator "/"
            // sets "A01".
            string sep = String.IsNullOrEmpty(oForm.SelectedKeySeparator) ? "/" : oForm.SelectedKeySeparator;
            setListFieldString(fieldId, colId, val.Split(new string[] { sep }, StringSplitOptions.None)[0]);
            // eventId is raised as a form event, not the cell's own event, and only after a value
            // was set.
            if (!String.IsNullOrEmpty(eventId))
            {
                checkFormEvent(eventId);
            }
        }

        /// <summary>
        /// 検索画面を選択モードのダイアログで開き、選んだキーを返す (取消なら "")。
        /// 複数行を選んだときは SelectedAllValues に全部が入る
        /// </summary>
        public string getSearchValue(BaseSearchForm oForm)
        {
            // Select mode is forced so the search logic's select records keys and closes with OK;
            // clearing SelectedAllValues keeps a previous run's keys from being returned.
            oForm.SelectMode = true;
            oForm.SelectedAllValues = null;
            DialogResult res = oForm.ShowDialog();
            if (res != DialogResult.OK || oForm.SelectedAllValues == null || oForm.SelectedAllValues.Count == 0)
            {
                return "";
            }
            // The first entry belongs to the lowest selected row index, because SelectedAllValues
            // is a SortedList keyed by row.
            return (string)oForm.SelectedAllValues.GetByIndex(0);
        }

        /// <summary>
        /// 画面をモーダルで開く
        /// </summary>
        protected void showModal(BaseForm oForm)
        {
            // The dialog result is ignored; callers read whatever the opened form left behind.
            oForm.ShowDialog();
        }
    }
}
