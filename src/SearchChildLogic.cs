/*
 * Drives a pop-up picker that lists the code rows of the form's _codeList in a grid and hands the
 * chosen row back to the form. init() sets the layout, fills the grid and places the window beside
 * its target control. refreshList() rebuilds the grid from the keyword, through createList for the
 * keyword filter alone or createListR for the keyword plus a kana-group filter picked by the
 * form's selectBtn. Both builders share limitFlg and the form's hintMode and nowValue, and
 * select() reads the current grid row back into the form and closes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torrelio
{
	/// <summary>
	/// 画面ロジッククラス
	/// </summary>
	public class SearchChildLogic : BaseSimpleLogic
	{
		/// <summary>画面フォーム</summary>
		private SearchChildForm myForm = null;

		#region グループ用ボタンキー定数
		/// <summary>ボタンキー</summary>
		protected string[] KEY_0 = new string[] { "ｱ", "ｲ", "ｳ", "ｴ", "ｵ", "ｧ", "ｨ", "ｩ", "ｪ", "ｫ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_1 = new string[] { "ｶ", "ｷ", "ｸ", "ｹ", "ｺ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_2 = new string[] { "ｻ", "ｼ", "ｽ", "ｾ", "ｿ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_3 = new string[] { "ﾀ", "ﾁ", "ﾂ", "ﾃ", "ﾄ", "ｯ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_4 = new string[] { "ﾅ", "ﾆ", "ﾇ", "ﾈ", "ﾉ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_5 = new string[] { "ﾊ", "ﾋ", "ﾌ", "ﾍ", "ﾎ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_6 = new string[] { "ﾏ", "ﾐ", "ﾑ", "ﾒ", "ﾓ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_7 = new string[] { "ﾔ", "ﾕ", "ﾖ", "ｬ", "ｭ", "ｮ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_8 = new string[] { "ﾗ", "ﾘ", "ﾙ", "ﾚ", "ﾛ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_9 = new string[] { "ﾜ", "ｦ", "ﾝ" };
		/// <summary>ボタンキー</summary>
		protected string[] KEY_10 = new string[] { "" };
		#endregion

		/// <summary>有限列利用フラグ</summary>
		private Boolean limitFlg = false;

		/// <summary>グループ表示フラグ</summary>
		private Boolean btnFlg = false;
		
		//==========================================
		//Constractor
		//==========================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_thisForm">DBフォーム</param>
		public SearchChildLogic(SearchChildForm _thisForm)
			: base(_thisForm)
		{
			myForm = _thisForm;
		}

		/// <summary>
		/// 選択行の確定処理
		/// </summary>
		public void select(Boolean isKeyMode)
		{
			// Copies han_cd, han_name, p_key and pp_key from the current grid row into the form,
			// records whether the choice came from the keyboard, and closes the picker through
			// end().
			DataGridView grid = myForm.grdList;

			// With no current cell, as when a build matched no rows and left the grid empty,
			// nothing is copied and the picker stays open.
			if (grid.CurrentCell == null)
			{
				return;
			}

			DataGridViewRow dr = grid.Rows[grid.CurrentCell.RowIndex];
			
			myForm.hanCd = dr.Cells["han_cd"].Value.ToString();
			myForm.hanNm = dr.Cells["han_name"].Value.ToString();
			// The list builders set p_key and pp_key on every row, as empty strings when the
			// parent columns are hidden, so these reads always find a value on a built row.
			myForm.pKey = dr.Cells["p_key"].Value.ToString();
			myForm.ppKey = dr.Cells["pp_key"].Value.ToString();
			myForm.isKeySelect = isKeyMode;
			end();
		}
		
		/// <summary>
		/// リストリフレッシュ
		/// </summary>
		public void refreshList()
		{
			// Turns keyword filtering on and takes the keyword from the field; the builders then
			// prefix-match han_name against it.
			myForm.hintMode = true;
			myForm.nowValue = getFieldString("keyword");

			// The group panel's visibility, set in init() from btnMode, picks the builder, and the
			// empty curValue puts the cursor on the first row.
			if (getFieldVisible("grpKeys"))
			{
				createListR("");
			}
			else
			{
				createList("");
			}
		}

		/// <summary>
		/// 検索リストの作成(絞込みTXT)
		/// </summary>
		/// <param name="curValue">初期値</param>
		private void createList(string curValue)
		{
			// Filters and sorts _codeList into rslt, then fills the grid. A row passes when it
			// matches the limit code (if limitFlg is set) and, in hint mode, when its name starts
			// with the keyword.
			SortedList codeList = myForm._codeList;
			DataGridView grid = myForm.grdList;

			bool firstFlg = false;
			string limitValue = getFieldString("limit_cd");

			SortedList rslt = new SortedList();
			
			foreach (Hashtable row in codeList.Values)
			{
				// The column layout comes from the first row of _codeList alone. c_han_cd is
				// hidden and han_cd shown when that row has no c_han_cd, and the parent columns
				// are shown when it carries p_han_cd or pp_han_cd. Nothing here hides them again,
				// so the fill loop expects every row to carry the keys the first row did.
				if (!firstFlg)
				{
					if (!row.ContainsKey("c_han_cd"))
					{
						grid.Columns["c_han_cd"].Visible = false;
						grid.Columns["han_cd"].Visible = true;
					}

					if (row.ContainsKey("pp_han_cd"))
					{
						grid.Columns["pp_han_cd"].Visible = true;
						grid.Columns["pp_han_name"].Visible = true;
					}

					if (row.ContainsKey("p_han_cd"))
					{
						grid.Columns["p_han_cd"].Visible = true;
						grid.Columns["p_han_name"].Visible = true;
					}

					firstFlg = true;
				}

				string id = row[CodeUtil.id_han_cd].ToString();
				if (limitFlg == true)
				{
					// With a limit list present, a row is kept only when its limit_cd equals the
					// text in the limit_cd field.
					if (limitValue.Equals(DbUtil.getDbString(row["limit_cd"])) == false)
					{
						continue;
					}
				}

				string hanName = DbUtil.getDbString(row["han_name"]).ToUpper();
				if (myForm.hintMode)
				{
					// An empty keyword keeps every row. Example: keyword "ab" becomes "AB"; name
					// "Abc" gives index 0 and is kept, while "xAb" gives index 1 and is dropped.
					if (string.IsNullOrEmpty(myForm.nowValue) == false)
					{
						// This is a prefix match against the upper-cased name, so the keyword is
						// upper-cased too.
						if (hanName.IndexOf(myForm.nowValue.ToUpper()) != 0)
						{
							continue;
						}
					}
				}

				// With a sort key column configured, the SortedList key becomes the sort key, "/"
				// and the code, so rows order by the sort key first: "020/A1" comes before
				// "100/B2". Without one, rows order by code alone.
				if ("".Equals(CodeUtil.id_sort_key) == false)
				{
					id = row[CodeUtil.id_sort_key].ToString() + "/" + id;
				}
	
				// SortedList.Add throws ArgumentException on a repeated key, so the code, or the
				// sort key plus the code, must be unique within _codeList.
				rslt.Add(id, row);
			}

			//リスト作成
			grid.Rows.Clear();
			int curIndex;
			int cursorRow;

			if (rslt.Count > 0)
			{
				// Rows.Add(count) creates blank rows that the loop fills in rslt's sorted order;
				// with no match the grid stays empty.
				grid.Rows.Add(rslt.Count);
				curIndex = 0;
				cursorRow = -1;

				foreach (Hashtable row in rslt.Values)
				{
					DataGridViewRow dr = grid.Rows[curIndex];
		
					if (string.IsNullOrEmpty(curValue) == false)
					{
						// If several rows are named curValue, the last one wins, because cursorRow
						// is overwritten on each match.
						if (curValue.Equals(row[CodeUtil.id_han_nm].ToString()) == true)
						{
							cursorRow = curIndex;
						}
					}

					dr.Cells["han_cd"].Value = row[CodeUtil.id_han_cd].ToString();
					dr.Cells["han_name"].Value = row[CodeUtil.id_han_nm].ToString();
					if (grid.Columns["c_han_cd"].Visible)
					{
						dr.Cells["c_han_cd"].Value = row["c_han_cd"].ToString();
					}

					// The keys are reset to empty first so that select() can read them even while
					// the parent columns stay hidden.
					dr.Cells["p_key"].Value = "";
					dr.Cells["pp_key"].Value = "";
					if (grid.Columns["p_han_cd"].Visible)
					{
						dr.Cells["p_han_cd"].Value = row["p_han_cd"].ToString();
						dr.Cells["p_han_name"].Value = row["p_han_name"].ToString();
						dr.Cells["p_key"].Value = row["p_key"].ToString();
					}

					if (grid.Columns["pp_han_cd"].Visible)
					{
						dr.Cells["pp_han_cd"].Value = row["pp_han_cd"].ToString();
						dr.Cells["pp_han_name"].Value = row["pp_han_name"].ToString();
						dr.Cells["pp_key"].Value = row["pp_key"].ToString();
					}

					curIndex++;
				}
	
				//対象行のカーソル
				if (string.IsNullOrEmpty(curValue) == false && cursorRow >= 0)
				{
					grid.CurrentCell = grid.Rows[cursorRow].Cells["han_name"];
				}
				else
				{
					grid.CurrentCell = grid.Rows[0].Cells["han_name"];
				}
			}
		}

		/// <summary>
		/// 検索リストの作成(絞込みグループ)
		/// </summary>
		/// <param name="curValue">初期値</param>
		private void createListR(string curValue)
		{
			// Does the same filter, sort and fill as createList, with one more test: the row's
			// upper-cased koumoku3 must be non-empty and must start with one of the kana in the
			// group that selectBtn picks.
			SortedList codeList = myForm._codeList;
			DataGridView grid = myForm.grdList;

			bool firstFlg = false;
			bool checkFlg = false;
			string limitValue = getFieldString("limit_cd");
			string[] selKeys = getSelectKey();

			SortedList rslt = new SortedList();

			foreach (Hashtable row in codeList.Values)
			{
				if (!firstFlg)
				{
					if (!row.ContainsKey("c_han_cd"))
					{
						grid.Columns["c_han_cd"].Visible = false;
						grid.Columns["han_cd"].Visible = true;
					}

					if (row.ContainsKey("pp_han_cd"))
					{
						grid.Columns["pp_han_cd"].Visible = true;
						grid.Columns["pp_han_name"].Visible = true;
					}

					if (row.ContainsKey("p_han_cd"))
					{
						grid.Columns["p_han_cd"].Visible = true;
						grid.Columns["p_han_name"].Visible = true;
					}

					firstFlg = true;
				}

				string id = row[CodeUtil.id_han_cd].ToString();
				// checkFlg is cleared for each row so that a match on one row does not carry over
				// to the next.
				checkFlg = false;
				if (limitFlg == true)
				{
					if (limitValue.Equals(DbUtil.getDbString(row["limit_cd"])) == false)
					{
						continue;
					}
				}

				string key = DbUtil.getDbString(row["koumoku3"]).ToUpper();
				if (myForm.hintMode)
				{
					if (string.IsNullOrEmpty(myForm.nowValue) == false)
					{
						if (DbUtil.getDbString(row["han_name"]).ToUpper().IndexOf(myForm.nowValue.ToUpper()) != 0)
						{
							continue;
						}
					}
				}

				// A row with an empty koumoku3 is dropped under every group, KEY_10 included.
				if (string.IsNullOrEmpty(key) == false)
				{
					foreach (string code in selKeys)
					{
						// An empty entry, such as KEY_10's single "", accepts the row at once, so
						// group "10" keeps every row whose koumoku3 is non-empty.
						if (string.IsNullOrEmpty(code))
						{
							checkFlg = true;
							break;
						}

						// Ordinal prefix test against the group's kana. Example: selectBtn "1"
						// gives KEY_1, and koumoku3 "ｷﾀ" matches its second entry at index 0.
						if (key.ToUpper().IndexOf(code, StringComparison.Ordinal) == 0)
						{
							checkFlg = true;
							break;
						}
					}

					if (checkFlg == true)
					{
						if ("".Equals(CodeUtil.id_sort_key) == false)
						{
							id = row[CodeUtil.id_sort_key].ToString() + "/" + id;
						}

						rslt.Add(id, row);
					}
				}
			}

			//リスト作成
			grid.Rows.Clear();
			int curIndex;
			int cursorRow;

			if (rslt.Count > 0)
			{
				grid.Rows.Add(rslt.Count);
				curIndex = 0;
				cursorRow = -1;

				foreach (Hashtable row in rslt.Values)
				{
					DataGridViewRow dr = grid.Rows[curIndex];

					if (string.IsNullOrEmpty(curValue) == false)
					{
						if (curValue.Equals(row[CodeUtil.id_han_nm].ToString()) == true)
						{
							cursorRow = curIndex;
						}
					}

					dr.Cells["han_cd"].Value = row[CodeUtil.id_han_cd].ToString();
					dr.Cells["han_name"].Value = row[CodeUtil.id_han_nm].ToString();
					if (grid.Columns["c_han_cd"].Visible)
					{
						dr.Cells["c_han_cd"].Value = row["c_han_cd"].ToString();
					}

					dr.Cells["p_key"].Value = "";
					dr.Cells["pp_key"].Value = "";
					if (grid.Columns["p_han_cd"].Visible)
					{
						dr.Cells["p_han_cd"].Value = row["p_han_cd"].ToString();
						dr.Cells["p_han_name"].Value = row["p_han_name"].ToString();
						dr.Cells["p_key"].Value = row["p_key"].ToString();
					}

					if (grid.Columns["pp_han_cd"].Visible)
					{
						dr.Cells["pp_han_cd"].Value = row["pp_han_cd"].ToString();
						dr.Cells["pp_han_name"].Value = row["pp_han_name"].ToString();
						dr.Cells["pp_key"].Value = row["pp_key"].ToString();
					}

					curIndex++;
				}
	
				//対象行のカーソル
				if (string.IsNullOrEmpty(curValue) == false && cursorRow >= 0)
				{
					grid.CurrentCell = grid.Rows[cursorRow].Cells["han_name"];
				}
				else
				{
					grid.CurrentCell = grid.Rows[0].Cells["han_name"];
				}
			}
		}

		/// <summary>
		/// 指定行のキー用ボタンのコードを抽出する
		/// </summary>
		/// <returns></returns>
		private string[] getSelectKey()
		{
			string[] rslt = null;

			// Maps selectBtn "0" to "10" onto KEY_0 to KEY_10. Any other value returns null, so
			// createListR needs one of these values whenever a row has a koumoku3.
			switch (myForm.selectBtn)
			{
				case "0":
					rslt = KEY_0;
					break;
				case "1":
					rslt = KEY_1;
					break;
				case "2":
					rslt = KEY_2;
					break;
				case "3":
					rslt = KEY_3;
					break;
				case "4":
					rslt = KEY_4;
					break;
				case "5":
					rslt = KEY_5;
					break;
				case "6":
					rslt = KEY_6;
					break;
				case "7":
					rslt = KEY_7;
					break;
				case "8":
					rslt = KEY_8;
					break;
				case "9":
					rslt = KEY_9;
					break;
				case "10":
					rslt = KEY_10;
					break;
				default:
					break;
			}

			return rslt;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void init()
		{
			// limitFlg follows whether a limit code list was supplied, and it controls both the
			// limit panel and the limit filter in the builders.
			limitFlg = false;
			if (myForm._limitCodeList != null)
			{
				limitFlg = true;
			}

			setFieldVisible("pnl_limit", limitFlg);

			BaseTextBox keywordField = (BaseTextBox)myForm.getControl("keyword");
			Panel limitPanel = (Panel)myForm.getControl("pnl_limit");
			GroupBox keyPanel = (GroupBox)myForm.getControl("grpKeys");

			// btnFlg still holds its previous value here, false on the first call, so on first
			// setup the group box widens leftward into the hidden limit panel's space before
			// btnMode is read.
			if (!limitFlg && !btnFlg)
			{
				keyPanel.Left -= limitPanel.Width;
				keyPanel.Width += limitPanel.Width;
			}

			btnFlg = myForm.btnMode;

			// Without group buttons, the keyword box takes over the group box's space, including
			// any width the box gained above.
			if (!btnFlg)
			{
				keywordField.Left -= keyPanel.Width;
				keywordField.Width += keyPanel.Width;
			}

			setFieldVisible("grpKeys", btnFlg);
			
			// A preset keyword is only written into the keyword field. Otherwise the keyword-only
			// builder runs at once and puts the cursor on the row named curValue.
			if (string.IsNullOrEmpty(myForm.nowValue) == false)
			{
				setFieldString("keyword", myForm.nowValue);
			}
			else
			{
				createList(myForm.curValue);
			}

			Form ownForm = myForm.target.FindForm();

			//表示位置の計算
			if (myForm.directPosFlg)
			{
				myForm.Top = myForm.directPosTop;
				myForm.Left = myForm.directPosLeft;
			}
			else
			{
				//左と上の座標を求める
				int top = myForm.target.Top;
				int left = myForm.target.Left;

				// Adds up the offsets of every parent, including the top-level form, to get a
				// screen-ish position for the target. The top-level form's border and title bar
				// are added after the loop.
				Control pObj = myForm.target.Parent;
				while (pObj != null)
				{
					top += pObj.Top;
					left += pObj.Left;

					pObj = pObj.Parent;
				}
				// The gap between the top-level form's on-screen client origin and its Top/Left is
				// its border and title bar, which the summed offsets do not include.
				Control topCtl = myForm.target.TopLevelControl;
				if (topCtl != null)
				{
					System.Drawing.Rectangle client = topCtl.RectangleToScreen(topCtl.ClientRectangle);
					top += client.Top - topCtl.Top;
					left += client.Left - topCtl.Left;
				}

				myForm.Top = top;
				// Adding the target's width puts the picker's left edge at the target's right
				// edge.
				myForm.Left = left + myForm.target.Width;
			}

			//表示位置がForm外の場合は補正
			try
			{
				// Any exception while reading the screen is swallowed, and the position computed
				// above is kept.
				Screen scr = Screen.FromControl(ownForm);

				// Bottom and right are measured from the working area's origin. Example: working
				// area Y 0 and height 1040, Top 900 and Height 300 give bottom 1200, so Top moves
				// up by 160 to 740. The right edge is corrected the same way.
				int bottom = myForm.Top - scr.WorkingArea.Y + myForm.Height;

				if (bottom > scr.WorkingArea.Height)
				{
					myForm.Top = myForm.Top - (bottom - scr.WorkingArea.Height);
				}

				int right = myForm.Left - scr.WorkingArea.X + myForm.Width;

				if (right > scr.WorkingArea.Width)
				{
					myForm.Left = myForm.Left - (right - scr.WorkingArea.Width);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 標準サーチフォーム取得
		/// </summary>
		/// <param name="procId">項目ID</param>
		/// <returns>標準サーチフォーム</returns>
		protected override ISearchForm getSearchForm(string procId)
		{
			// Only limit_cd is handled: it opens a nested picker over _limitCodeList that is bound
			// to the limit_cd field. Every id, limit_cd included, returns null.
			if ("limit_cd".Equals(procId))
			{
				SearchChildUtil.view(this, thisForm, thisForm.getControl("limit_cd"),
									myForm._limitCodeList,
									"limit_cd", "", "", "", true);
			}

			return null;
		}
	}
}
