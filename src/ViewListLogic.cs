/*
 * Base for list screens that search into the grid grdList and open a detail form for the chosen
 * row. init sets up buttons and column sizes and can schedule a first search. search,
 * searchNoCheck and reloadList fill the grid; each raises searchingFlg while it runs and sets
 * searchedFlg on success. doUpdate and doInsert go through doEntry, which turns the selected row's
 * key columns into an initValues table, shows the form from getViewForm modally and may reload the
 * list. searchWithParams and searchWithListParams open a lookup form seeded from fields or grid
 * cells and write its result back, while doRowEnter and doRowLeave temporarily recolour a row.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
	/// <summary>
	/// 参照リストロジック基底クラス
	/// </summary>
	public abstract class ViewListLogic : BaseSearchLogic 
	{
		// ロジック制御 //
		protected abstract BaseForm getViewForm();
		protected abstract override string getKeyFieldId();
		protected virtual void setSearchCond()
		{
		}
		protected virtual bool autoInitSearch()
		{
			return false;
		}
		protected virtual bool isDirectSearch()
		{
			return true;
		}
		protected virtual bool isSetDefaultAfterClear()
		{
			return true;
		}
		protected virtual void initCustom()
		{
		}
		protected virtual void setDefaultCustom()
		{
		}
		protected virtual string getInsertKeyFieldId()
		{
			return null;
		}
		protected virtual bool isReloadAfterEntry()
		{
			return false;
		}
		protected virtual bool isKeepListPosition()
		{
			return false;
		}

		// 色制御用
		private int saveDrawRowNo = -1;
		private Color saveDrawListColor = Color.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_thisForm">対象画面</param>
		public ViewListLogic( BaseSearchForm _thisForm )
			:
			base( _thisForm )
		{
		}

		/// <summary>
		/// True only while formClear applies defaults, so any searchNoCheck call in that window
		/// returns at once.
		/// </summary>
		private bool eventLocked = false;

		/// <summary>
		/// 初期化
		/// </summary>
		public void init()
		{
			// ログインIDをセットする
			setSessionLocalString( "login_id" , getSessionString( "login_id" ) );

			BaseGrid oGrid = (BaseGrid)thisForm.getControl( "grdList" );
			// The setting is read once and used twice: before base.init to turn saving on, and
			// after initCustom to load stored widths.
			bool saveColSize = "1".Equals( CodeUtil.getName( "99" , "grd-sizesv" ) );
			if ( saveColSize )
			{
				oGrid.SaveColumnSize = true;
			}

			// 以下、初期化処理
			base.init();

			if ( "1".Equals( CodeUtil.getName( "99" , "f12-nv" ) ) )
			{
				setFieldVisible( "btnF12" , false );
			}
			// Select mode hides F09 and F10; otherwise F01 is hidden.
			if ( thisForm.SelectMode )
			{
				setFieldVisible( "btnF09" , false );
				setFieldVisible( "btnF10" , false );
			}
			else
			{
				setFieldVisible( "btnF01" , false );
			}

			initCustom();

			if ( saveColSize )
			{
				oGrid.loadColSize();
			}

			// The first search runs only when autoInitSearch is true and the form has initValues.
			// BeginInvoke queues it on the form's message loop, so it runs after init returns. In
			// select mode with AutoSelectMode, a single result row is selected automatically.
			if ( autoInitSearch() )
			{
				if ( thisForm.initValues != null )
				{
					thisForm.BeginInvoke(
						(MethodInvoker)delegate()
						{
							search( false );
							if ( thisForm.SelectMode && thisForm.AutoSelectMode
								&& oGrid.RowCount == 1 )
							{
								select();
							}
						}
					);
				}
			}
		}


		/// <summary>
		/// formClear resets searchedFlg, and doEntry and refreshList skip reloading while it is
		/// false.
		/// </summary>
		private bool searchedFlg = false;
		protected bool searchingFlg = false;

		protected override bool prepareSearch()
		{
			setSearchCond();
			return prepareSearchCustom();
		}

		/// <summary>
		/// 検索時の追加処理を行う為の入口
		/// </summary>
		/// <returns>true:正常終了/false:エラー</returns>
		protected virtual bool prepareSearchCustom()
		{
			return true;
		}

		/// <summary>
		/// 検索実行後の追加処理
		/// </summary>
		protected virtual void searchCustom()
		{
		}

		/// <summary>
		/// リスト検索実行。
		/// 引数でふるまいが変わります。
		/// </summary>
		/// <param name="isShowMessage">true:検索結果メッセージを出す、 false:出さない</param>
		public void search( bool isShowMessage )
		{
			try
			{
				// 検索中フラグ＝入力チェック時の値異常起動防止
				searchingFlg = true;

				cursorWait( thisForm );
				BaseGrid oGrid = (BaseGrid)thisForm.getControl( "grdList" );

				int firstRow = 0;
				// With isKeepListPosition, the top visible row is restored after the search. A
				// saved index of 0, or no keeping, instead focuses the first cell of row 0 when
				// rows exist. Restoring an index past the new row count throws, and the empty
				// catch ignores that.
				if ( isKeepListPosition() )
				{
					firstRow = oGrid.FirstDisplayedScrollingRowIndex;
				}
				// In multi-list mode the result message is always suppressed.
				base.search( isMultiListMode() ? false : isShowMessage );
				if ( isKeepListPosition() && firstRow > 0 )
				{
					try
					{
						oGrid.FirstDisplayedScrollingRowIndex = firstRow;
					}
					catch
					{
					}
				}
				else
				{
					if ( oGrid.RowCount > 0 )
					{
						focusField( "grdList" );
						setListFieldFocus( "grdList" , 0 , oGrid.Columns[0].Name );
					}
				}
				searchCustom();
				searchedFlg = true;
			}
			catch
			{
				throw;
			}
			finally
			{
				cursorNormal( thisForm );
				searchingFlg = false;
			}
		}

		protected override void beginSearch()
		{
		}

		protected override void beginSelect()
		{
			setGridAddMode( false );
		}

		protected virtual void clearCustom()
		{
		}

		/// <summary>
		/// クリア実行時の処理
		/// </summary>
		public void formClear()
		{
			// Defaults are applied with eventLocked raised, and the finally lowers it even if
			// setDefaultCustom throws. searchedFlg is reset, so entries opened afterwards skip the
			// reload.
			thisForm.clearAll();
			clearCustom();
			if ( isSetDefaultAfterClear() )
			{
				try
				{
					eventLocked = true;
					setDefaultCustom();
				}
				catch
				{
					throw;
				}
				finally
				{
					eventLocked = false;
				}
			}
			thisForm.focusFirstObject();
			searchedFlg = false;
		}

		protected virtual void setEntryParams( Hashtable initTbl )
		{
		}

		/// <summary>
		/// An empty key id lets insert open the form with no values, while update does nothing. A
		/// comma-separated id such as "a,b" expects the selected value joined with '/', so "1/2"
		/// gives a=1, b=2. No selected value cancels.
		/// </summary>
		private void doEntry( string keyFieldId , bool isUpdate )
		{
			Hashtable initTbl = new Hashtable();
			// 新規
			if ( String.IsNullOrEmpty( keyFieldId ) )
			{
				if ( isUpdate )
				{
					return;
				}
			}
			else
			{
				string[] keyAry = null;
				if ( keyFieldId.IndexOf( "," ) >= 0 )
				{
					keyAry = keyFieldId.Split( ',' );
				}
				else
				{
					keyAry = new string[]{ keyFieldId };
				}
				string strKey = getListFieldSelectedValue( "grdList" , keyAry );
				if ( String.IsNullOrEmpty( strKey ) )
				{
					return;
				}
				if ( keyAry.Length > 1 )
				{
					string[] valAry = strKey.Split( '/' );
					for ( int i = 0 ; i < keyAry.Length ; i++ )
					{
						initTbl.Add( keyAry[i] , valAry[i] );
					}
				}
				else
				{
					initTbl.Add( keyFieldId , strKey );
				}
			}
			// setEntryParams may change the table before handover. initValues is set only for a
			// non-empty table, and only on a BaseEntryForm or BaseSearchForm.
			setEntryParams( initTbl );

			BaseForm oForm = getViewForm();
			if ( oForm == null )
			{
				return;
			}
			if ( initTbl.Count > 0 )
			{
				if ( oForm is BaseEntryForm )
				{
					((BaseEntryForm)oForm).initValues = initTbl;
				}
				else if ( oForm is BaseSearchForm )
				{
					((BaseSearchForm)oForm).initValues = initTbl;
				}
			}

			showModal( oForm );

			// After the modal form closes, reload and focus happen only if a search has already
			// filled the list.
			if ( ! searchedFlg )
			{
				return;
			}
			if ( isReloadAfterEntry() )
			{
				reloadList();
			}
			focusField( "grdList" );
		}


		/// <summary>
		/// リスト再描画
		/// </summary>
		protected void refreshList()
		{
			if ( ! searchedFlg )
			{
				return;
			}
			reloadList();
			focusField( "grdList" );
		}

		/// <summary>
		/// リストの 修正ボタン クリック時の処理
		/// </summary>
		public void doUpdateListEvent()
		{
			selectListItem();
		}

		/// <summary>
		/// リスト行選択時の処理
		/// </summary>
		protected virtual void selectListItem()
		{
			doUpdate();
		}

		/// <summary>
		/// 修正ボタン クリック時の処理
		/// </summary>
		public void doUpdate()
		{
			updateListItem();
		}
		/// <summary>
		/// 修正時処理
		/// </summary>
		protected virtual void updateListItem()
		{
			doEntry( getKeyFieldId() , true );
		}

		public void doInsert()
		{
			insertListItem();
		}
		protected virtual void insertListItem()
		{
			doEntry( getInsertKeyFieldId() , false );
		}

		/// <summary>
		/// Re-reads the inputs and search conditions first, whereas reloadList reuses the current
		/// ones.
		/// </summary>
		protected void reloadListCond()
		{
			setInput();
			setSearchCond();
			reloadList();
		}

		/// <summary>
		/// 再検索(F11相当)。
		/// 入力チェックはしないので注意。
		/// </summary>
		protected void reloadList()
		{
			// Unlike search, this skips the result message and the wait cursor. It keeps the
			// scroll position and ignores the error when the old top row no longer exists.
			try
			{
				searchingFlg = true;
				if ( ! prepareSearchCustom() )
				{
					return;
				}
				BaseGrid oGrid = (BaseGrid)thisForm.getControl( "grdList" );
				int firstRow = oGrid.FirstDisplayedScrollingRowIndex;
				searchGrid( "grdList" , true , false );	//エラー表示する、

				try
				{
					oGrid.FirstDisplayedScrollingRowIndex = firstRow;
				}
				catch
				{
				}
				searchCustom();
				searchedFlg = true;
			}
			finally
			{
				// Reset in finally, so a failed reload cannot leave later input checks suppressed.
				searchingFlg = false;
			}
		}

		/// <summary>
		/// 特定処理の入口のメソッド。
		/// </summary>
		/// <param name="paramAry">[1]が "_search" なら検索を行う</param>
		public void dispatch( string[] paramAry )
		{
			// An array shorter than two elements throws IndexOutOfRangeException, and any other
			// value is ignored.
			if ( "_search".Equals( paramAry[1] ) )
			{
				searchNoCheck();
			}
		}

		protected virtual bool isMultiListMode()
		{
			return false;
		}

		/// <summary>
		/// 検索実行時処理。
		/// 入力チェック無なので注意。
		/// </summary>
		public void searchNoCheck()
		{
			try
			{
				// These early returns are inside the try, so the finally still restores the cursor
				// and clears searchingFlg.
				if ( eventLocked ) return;
				if ( ! isDirectSearch() )
				{
					return;
				}
				searchingFlg = true;

				cursorWait( thisForm );
				createSession();

				setInput();

				if ( ! prepareSearch() )
				{
					return;
				}
				// Multi-list mode searches each BaseGrid not in StaticMode, by its Name; otherwise
				// only grdList is searched.
				if ( isMultiListMode() )
				{
					foreach ( Control ctl in thisForm.AllControls )
					{
						if ( ! ( ctl is BaseGrid ) ) continue;
						BaseGrid oGrid = (BaseGrid)ctl;
						if ( oGrid.StaticMode ) continue;
						searchGrid( oGrid.Name , true , false );
					}
				}
				else
				{
					searchGrid( "grdList" , true , false );	//エラー表示する、
				}

				searchCustom();
				searchedFlg = true;
			}
			catch
			{
				throw;
			}
			finally
			{
				cursorNormal( thisForm );
				searchingFlg = false;
			}
		}

		/// <summary>
		/// 子画面検索ボタン実行時処理
		/// </summary>
		/// <param name="oForm">検索画面とのIF</param>
		/// <param name="fieldIds">呼出し画面のフィールド名配列</param>
		/// <param name="resFieldId">返値の置き場</param>
		public void searchWithParams( BaseSearchForm oForm , string[] fieldIds , string resFieldId )
		{
			// Only non-empty fields are passed, each under its own id, and initValues is left
			// untouched when all are empty. A non-empty result is written to resFieldId, and
			// checkEvent runs for that control.
			Hashtable initValues = new Hashtable();
			foreach ( string fieldId in fieldIds )
			{
				if ( ! String.IsNullOrEmpty( getFieldString( fieldId ) ) )
				{
					initValues.Add( fieldId , getFieldString( fieldId ) );
				}
			}
			if ( initValues.Count > 0 )
			{
				oForm.initValues = initValues;
			}
			String val = getSearchValue( oForm );
			if ( ! String.IsNullOrEmpty( val ) )
			{
				setFieldString( resFieldId , val );
				thisForm.checkEvent( thisForm.getControl( resFieldId ) );
			}
		}

		/// <summary>
		/// らいんないじに検索実行時処理
		/// </summary>
		/// <param name="oForm">検索画面とのIF</param>
		/// <param name="listFieldId">呼出し画面の一覧フィールドID</param>
		/// <param name="colIds">呼出し画面の情報フィールド id 配列</param>
		/// <param name="resColId">返値の置き場</param>
		/// <param name="raiseEventId">セットしたら発生させるえべんと</param>
		public void searchWithListParams( BaseSearchForm oForm , string listFieldId , string[] colIds , string resColId , string raiseEventId )
		{
			// Each column id is used both as the lookup key and as the source column.
			ArrayList colIdList = new ArrayList();
			foreach ( string colId in colIds )
			{
				colIdList.Add( new string[]{ colId , colId } );
			}
			searchWithListParams( oForm , listFieldId , colIdList , resColId , raiseEventId );
		}
		public void searchWithListParams( BaseSearchForm oForm , string listFieldId , ArrayList colIdList ,
			string resColId , string raiseEventId )
		{
			searchWithListParams( oForm , listFieldId , colIdList , null , resColId , raiseEventId );
		}

		/// <summary>
		/// らいんないじに検索実行時処理
		/// </summary>
		/// <param name="oForm">検索画面とのIF</param>
		/// <param name="listFieldId">呼出し画面の一覧フィールドID</param>
		/// <param name="colIdList">呼出し画面の情報フィールド id 配列</param>
		/// <param name="fieldIdList">呼出し画面のフィールド id 配列</param>
		/// <param name="resColId">返値の置き場</param>
		/// <param name="raiseEventId">セットしたら発生させるえべんと</param>
		public string searchWithListParams( BaseSearchForm oForm , string listFieldId , ArrayList colIdList , 
			ArrayList fieldIdList , string resColId , string raiseEventId )
		{
			// Field pairs are [lookup key, source field] and column pairs are [lookup key, source
			// grid column]. A key present in both lists makes Hashtable.Add throw. For a result
			// "A/B" only "A" is written to resColId, but the full string is returned.
			string val = "";
			Hashtable initValues = new Hashtable();
			if ( fieldIdList != null )
			{
				foreach ( string[] field in fieldIdList )
				{
					if ( ! String.IsNullOrEmpty( getFieldString( field[1] ) ) )
					{
						initValues.Add( field[0] , getFieldString( field[1] ) );
					}
				}
			}
			foreach ( string[] col in colIdList )
			{
				if ( ! String.IsNullOrEmpty( getListFieldString( listFieldId , col[1] ) ) )
				{
					initValues.Add( col[0] , getListFieldString( listFieldId , col[1] ) );
				}
			}
			if ( initValues.Count > 0 )
			{
				oForm.initValues = initValues;
			}
			val = getSearchValue( oForm );
			if ( ! String.IsNullOrEmpty( val ) )
			{
				string clVal = val;
				if ( val.IndexOf( '/' ) >= 0 )
				{
					string[] valAry = val.Split( '/' );
					clVal = valAry[0];
				}
				setListFieldString( listFieldId , resColId , clVal );
				if ( ! String.IsNullOrEmpty(raiseEventId ) )
				{
					thisForm.checkFormEvent( raiseEventId );
				}
			}
			return val;
		}

		protected virtual Color getListCurrentColor()
		{
			return Color.Empty;
		}

		/// <summary>
		/// ListCurrentRowColor用 リスト行選択時色設定を表示する
		/// </summary>
		public void doRowEnter( DataGridViewCellEventArgs e )
		{
			// Color.Empty, the default, turns highlighting off. Re-entering the row already saved
			// does nothing, so its original colour is not overwritten with the highlight.
			Color bgcolor = getListCurrentColor();
			if ( bgcolor == Color.Empty ) return;
			BaseGrid grdList = (BaseGrid)thisForm.getControl( "grdList" );
			if ( saveDrawRowNo != e.RowIndex )
			{
				saveDrawListColor = grdList.Rows[e.RowIndex].DefaultCellStyle.BackColor;
				saveDrawRowNo = e.RowIndex;
				grdList.Rows[e.RowIndex].DefaultCellStyle.BackColor = bgcolor;
			}
		}
		/// <summary>
		/// ListCurrentRowColor用 リスト行選択時色設定を消す
		/// </summary>
		public void doRowLeave( DataGridViewCellEventArgs e )
		{
			BaseGrid grdList = (BaseGrid)thisForm.getControl( "grdList" );
			// Only the row that was highlighted gets its color back. saveDrawRowNo is reset, so
			// re-entering that row highlights it again.
			if ( saveDrawRowNo == e.RowIndex )
			{
				grdList.Rows[e.RowIndex].DefaultCellStyle.BackColor = saveDrawListColor;
				saveDrawRowNo = -1;
			}
		}
	}
}
