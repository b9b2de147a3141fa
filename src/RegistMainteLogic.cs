/*
 * Base for screens that register and maintain one record, built on EntryLogic. init lays out the
 * buttons from code settings and read rights. The beginEntry* hooks enable or disable the save
 * button (btnF01, or btnF12 when saving moves there) and the delete button btnSF10. procF01,
 * procF12 and procSF10 run register or delete and may close the form. doRegist can first compare
 * the exclusive time captured in beginEntryUpd with the current one. When useStoredProc returns
 * true, search preparation, update and delete also run the named scripts loadOriginal,
 * updateOriginal, deleteOriginal and doDelete.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace torrelio
{
	/// <summary>
	/// 登録・保守ロジック基底クラス
	/// </summary>
	public abstract class RegistMainteLogic : EntryLogic 
	{
		protected virtual void loadNewKey()
		{
		}

		/// <summary>
		/// 登録・保守ロジック基底クラス
		/// </summary>
		public RegistMainteLogic( BaseEntryForm _thisForm )
			:
			base( _thisForm )
		{
		}

		/// <summary>
		/// 更新時ロック処理モード
		/// EntryLogic のものを上書きしているよ。
		/// </summary>
		/// <returns>true:ロックする、 false:ロックしない</returns>
		protected override bool needKeyLock()
		{
			// An UPDATE-mode form returns false and every other entryMode returns true.
			if ( thisForm.entryMode == EntryInf.MODE.UPDATE )
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// キー重複エラーした時に表示するメッセージ
		/// </summary>
		protected virtual void showKeyUniqueError()
		{
			MessageUtil.showMessage( "HMSVCOMN_18" );
		}

		protected virtual bool useStoredProc()
		{
			return false;
		}

		protected virtual bool needKeyInput()
		{
			return true;
		}

		protected virtual bool prepareSearchBeforeCustom()
		{
			return true;
		}
		protected virtual bool prepareSearchAfterCustom()
		{
			return true;
		}

		protected override bool prepareSearch()
		{
			if ( ! prepareSearchBeforeCustom() )
			{
				return false;
			}

			if ( useStoredProc() )
			{
				// loadOriginal runs and is committed between the two custom hooks. A failing
				// script stops the search before prepareSearchAfterCustom.
				if ( ! updateScriptCommit( "loadOriginal" ) )
				{
					return false;
				}
			}

			if ( ! prepareSearchAfterCustom() )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 登録用
		/// </summary>
		protected override bool updateCustom()
		{

			// Without stored procedures nothing happens here and the save counts as successful.
			// With them, updateOriginal runs, then updateAfterCustom, and either failure stops the
			// save. During continued new entry, deleteOriginal is skipped as well as loadNewKey.
			if ( useStoredProc() )
			{
				// UPDATE
				if ( ! updateScript( "updateOriginal" ) )
				{
					return false;
				}
				if ( ! updateAfterCustom() )
				{
					return false;
				}

				// 連続入力なら キーを更新しない。
				if ( ! isNewContinue() )
				{
					loadNewKey();
					updateScript( "deleteOriginal" );
				}
			}
			return true;
		}

		protected virtual bool updateAfterCustom()
		{
			return true;
		}

		/// <summary>
		/// saveF12 and saveBtnId record which button saves. init may move saving to btnF12, and
		/// every later enable or disable call goes through saveBtnId.
		/// </summary>
		private bool saveF12 = false;
		private string saveBtnId = "btnF01";

		/// <summary>
		/// 初期化
		/// </summary>
		public void init()
		{
			// readonlyAuth is set first, so preInitCustom and every later step already see the
			// read rights.
			readonlyAuth = AuthUtil.checkAuth( thisForm.Name + ".R" );

			preInitCustom();

			// ログインIDをセットする
			setSessionLocalString( "login_id" , getSessionString( "login_id" ) );

			// 以下、初期化処理
			base.init();
			// Both settings must be "1" for the move. With f12-nv alone, btnF12 is hidden. With
			// f12-save as well, btnF01 is hidden and btnF12 takes its caption (F1 replaced by F12)
			// and its colour.
			if ( "1".Equals( CodeUtil.getName( "99" , "f12-nv" ) ) )
			{
				if ( "1".Equals( CodeUtil.getName( "99" , "f12-save" ) ) )
				{
					// F1ﾎﾞﾀﾝを非表示にする
					setFieldVisible( "btnF01" , false );
					// F12ﾎﾞﾀﾝ領域にF1の内容をコピーする。
					// Text,ForeColor
					Button oldBtn = (Button)thisForm.getControl( "btnF01" );
					Button newBtn = (Button)thisForm.getControl( "btnF12" );
					newBtn.Text = oldBtn.Text.Replace( "F1" , "F12" );
					newBtn.ForeColor = oldBtn.ForeColor;
					if ( newBtn is BaseButton )
					{
						((BaseButton)newBtn).NoCheckFlg = false;
					}
					saveF12 = true;
					saveBtnId = "btnF12";
				}
				else
				{
					setFieldVisible( "btnF12" , false );
				}
			}

			// Read-only users lose create, copy and F09 here. The save and delete buttons are set
			// per mode in the beginEntry* hooks.
			if ( readonlyAuth )
			{
				setFieldEnabled( "btnCreate" , false );
				setFieldEnabled( "btnCopy" , false );
				setFieldEnabled( "btnF09" , false );
			}

			// 個別対応
			initCustom();

			// With grd-sizesv set to "1", every BaseGrid on the form, at any depth in AllControls,
			// gets SaveColumnSize.
			if ( "1".Equals( CodeUtil.getName( "99" , "grd-sizesv" ) ) )
			{
				foreach ( Control childCtl in thisForm.AllControls )
				{
					if ( ! ( childCtl is BaseGrid ) ) continue;
					BaseGrid oListGrid = (BaseGrid)childCtl;
					oListGrid.SaveColumnSize = true;
				}
			}
			// 一覧がある場合、固定設定に合わせて 幅を変える
			loadAllListColSize();
		}

		protected virtual void preInitCustom()
		{
		}
		protected virtual void initCustom()
		{
		}

		protected virtual void settingForm( bool isUpdated )
		{
		}

		/// <summary>
		/// New entry: saving is enabled unless read-only, delete is always off, and settingForm
		/// gets false.
		/// </summary>
		protected override void beginEntryNew()
		{
			base.beginEntryNew();
			setFieldEnabled( saveBtnId , ! readonlyAuth );
			setFieldEnabled( "btnSF10" , false );
			settingForm( false );
		}
	
		/// <summary>
		/// Nothing loaded: both save and delete stay off.
		/// </summary>
		protected override void beginEntryNone()
		{
			base.beginEntryNone();
			setFieldEnabled( saveBtnId , false );
			setFieldEnabled( "btnSF10" , false );
			settingPreUpdate();
		}

		protected bool readonlyAuth = false;
		protected string exclusiveTime = "";

		/// <summary>
		/// A loaded record enables save and delete unless read-only. With exclusive control on,
		/// w_exclusive_time is cleared first, so a script that sets nothing leaves exclusiveTime
		/// empty rather than stale.
		/// </summary>
		protected override void beginEntryUpd()
		{
			switch ( thisForm.refMode )
			{
				case EntryInf.REFMODE.UPDATE:
					setUpdModeView();
					break;

				case EntryInf.REFMODE.DELETE:
					setDelModeView();
					break;

				default:
					break;
			}
			setFieldEnabled( saveBtnId , ! readonlyAuth );
			setFieldEnabled( "btnSF10" , ! readonlyAuth );

			settingForm( true );

			if ( isNeedExclusive() )
			{
				setSessionLocalString( "w_exclusive_time" , "" );
				selectScript( "loadExclusiveTime" );
				exclusiveTime = getSessionString( "w_exclusive_time" );
			}
		}

		protected virtual void settingPreUpdate()
		{
		}
		protected virtual bool checkPrepareSaveCustom()
		{
			return true;
		}
		protected override bool checkPrepareSave()
		{
			// Only INSERT checks for a duplicate key; an update keeps its existing key.
			if ( thisForm.entryMode == EntryInf.MODE.INSERT )
			{
				if ( ! checkUniqueKey() )
				{
					showKeyUniqueError();
					return false;
				}
			}
			if ( ! checkPrepareSaveCustom() ) return false;
			return true;
		}
		protected virtual bool checkPrepareDeleteCustom()
		{
			return true;
		}
		protected override bool checkPrepareDelete()
		{
			if ( ! checkPrepareDeleteCustom() ) return false;
			return true;
		}

		/// <summary>
		/// キー項目の重複チェック
		/// </summary>
		/// <returns>true:キー重複なし, false:キー重複有り</returns>
		public bool checkUniqueKey()
		{
			// setKeys is called even when needKeyInput returns false and the check is skipped.
			// Otherwise, true means existKey returned no rows.
			thisForm.setKeys();
			if ( ! needKeyInput() )
			{
				return true;
			}
			ArrayList rstList = selectScriptList( "existKey" );
			return ( rstList.Count == 0 );
		}


		/// <summary>
		/// 削除処理後のモード
		/// </summary>
		/// <returns>true:新規モード, false:参照モード</returns>
		protected virtual bool isModeNewAfterDeleted()
		{
			return false;
		}

		/// <summary>
		/// 削除処理後に画面を落とす
		/// </summary>
		/// <returns>true:落とす, false:落とさない</returns>
		protected virtual bool isCloseAfterDeleted()
		{
			return false;
		}
		/// <summary>
		/// 削除実行時処理
		/// </summary>
		public bool doDelete()
		{
			// Stored-procedure path: custom check, then confirmation (anything but OK cancels),
			// setKeys, then the committed doDelete script. Afterwards the form switches to new
			// mode or UPDATE reference mode and may close. Otherwise the inherited delete is
			// called with fixed flags.
			if ( useStoredProc() )
			{
				if ( ! checkPrepareDeleteCustom() ) return false;
				if ( MessageUtil.showMessage( "HMSVCOMN_13" ) != DialogResult.OK )
				{
					return false;
				}
				thisForm.setKeys();
				// The mode change and closing follow only a delete script that succeeded.
				if ( ! updateScriptCommit( "doDelete" ) )
				{
					return false;
				}
				if ( isModeNewAfterDeleted() )
				{
					modeNew();
				}
				else
				{
					modeRef( EntryInf.REFMODE.UPDATE );
				}
				if ( isCloseAfterDeleted() )
				{
					setChangeFlg( false );
					end();
				}
				return true;
			}
			else
			{
				return delete( true , false , true );
			}
		}

		/// <summary>
		/// 「F12戻る」ボタン or 「F1保存」ボタンが押されたときの処理
		/// </summary>
		public void procF12()
		{
			// saveF12 true means btnF12 is the save button, so it registers and closes on success
			// only if configured. Otherwise it just closes.
			if ( saveF12 )
			{
				if ( doRegist() )
				{
					if ( isCloseAfterRegisted() )
					{
						setChangeFlg( false );
						end();
					}
				}
			}
			else
			{
				end();
			}
		}
		public void procF01()
		{
			if ( doRegist() )
			{
				if ( isCloseAfterRegisted() )
				{
					setChangeFlg( false );
					end();
				}
			}
		}
	
		/// <summary>
		/// SF10 ボタン クリック時の処理
		/// </summary>
		public void procSF10()
		{
			// Closing after a successful delete is decided by isCloseAfterRegisted.
			if ( doDelete() )
			{
				if ( isCloseAfterRegisted() )
				{
					setChangeFlg( false );
					end();
				}
			}
		}

		/// 以下、ロックアウト処理


		/// <summary>
		/// 更新ボタン使用禁止
		/// </summary>
		public void lockUpdateProc()
		{
			setFieldEnabled( saveBtnId , false );
			setFieldEnabled( "btnSF10" , false );
		}

		/// <summary>
		/// 更新ボタン使用禁止中か？
		/// </summary>
		/// <returns>true:使用中</returns>
		public bool isUpdateOk()
		{
			// Reads the save button's enabled state, so true means updates are currently allowed.
			return getFieldEnabled( saveBtnId );
		}

		/// <summary>
		/// 更新ボタン使用禁止解除
		/// </summary>
		public void unlockUpdateProc()
		{
			setFieldEnabled( saveBtnId , true );
			setFieldEnabled( "btnSF10" , true );
		}

		/// <summary>
		/// 削除ボタン使用禁止
		/// </summary>
		public void lockDeleteProc()
		{
			setFieldEnabled( "btnSF10" , false );
		}

		/// 以下、チェック処理

		/// <summary>
		/// コード・名称のコードが入り名称がからをチェックする
		/// </summary>
		protected bool checkCodeNameField( string codeFldId , string nameFldId , string fieldTitle )
		{
			// Fails only when the code is filled and the name is empty; both empty passes. Focus
			// goes back to the code field.
			if ( ! String.IsNullOrEmpty( getFieldString( codeFldId ) ) && 
				String.IsNullOrEmpty( getFieldString( nameFldId ) ) )
			{
				MessageUtil.showMessage( "HMSVCOMN_25" , new string[]{ fieldTitle } );
				focusField( codeFldId );
				return false;
			}
			return true;
		}

		/// <summary>
		/// 登録ボタン クリック時の処理
		/// </summary>
		public bool doRegist()
		{
			// The exclusive check runs only in UPDATE mode, and a changed record refuses the save.
			// regist's third argument is the negation of isCloseAfterRegisted.
			if ( isNeedExclusive() )
			{
				if ( thisForm.entryMode == EntryInf.MODE.UPDATE )
				{
					if ( ! checkExclusive() )
					{
						return false;
					}
				}
			}
			return regist( needRegistConfirm() , needRegistedMessage() , ! isCloseAfterRegisted() );
		}

		/// <summary>
		/// 排他制御テーブル存在画面有り
		/// </summary>
		protected virtual bool isNeedExclusive()
		{
			return false;
		}

		/// <summary>
		/// 登録更新時の排他チェック
		/// </summary>
		/// <returns>true:登録/更新可/false:不可</returns>
		private bool checkExclusive()
		{
			// Reads the current exclusive time into the cleared session value and compares it with
			// the one captured at load. On a mismatch a message is shown. OK discards changes and
			// reruns the search, but the save is refused either way.
			setSessionLocalString( "w_exclusive_time" , "" );
			selectScript( "getExclusiveNowTime" );
			if ( ! exclusiveTime.Equals( getSessionString( "w_exclusive_time" ) ) )
			{
				if ( MessageUtil.showMessage( "HMSVCOMN_19" ) != DialogResult.OK )
				{
					return false;
				}
				setChangeFlg( false );
				searchEx();
				return false;
			}
			return true;
		}
		/// <summary>
		/// 保存前に確認するかどうか
		/// </summary>
		/// <returns>true:確認 false:確認しない</returns>
		protected virtual bool needRegistConfirm()
		{
			return true;
		}

		/// <summary>
		/// 保存成功時のメッセージを一々出すかどうか
		/// </summary>
		/// <returns>true:出す false:出さない</returns>
		protected virtual bool needRegistedMessage()
		{
			return true;
		}

		/// <summary>
		/// 登録・更新が正常終了した後に この画面を閉じるかどうか
		/// </summary>
		/// <returns>true:閉じる false:閉じない</returns>
		protected virtual bool isCloseAfterRegisted()
		{
			return false;
		}
	}
}
