/*
 * Shared logic for search forms. init copies login_id into local session state, runs the base
 * initialization, may move the save action from F1 to F12, then calls the initCustom hook. procF12
 * either saves through registCustom or calls end(), depending on what init decided, so init must
 * run before procF12. The searchWithListParams overloads turn column ids into pairs and hand off
 * to SearchTools.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace torrelio
{
	public abstract class SearchStdLogic : BaseSearchLogic
	{
		/// <summary>
		/// Set by init when F12 takes over saving; read by procF12.
		/// </summary>
		protected bool saveF12 = false;

		/// <summary>
		/// Id of the button that saves: btnF01 by default, btnF12 once init moves saving to F12.
		/// </summary>
		protected string saveBtnId = "btnF01";

		//***********************************************************************
		// 業務機能共通部品初期化（カスタマイズ）
		//***********************************************************************
		protected virtual void initCustom()
		{
		}

		//***********************************************************************
		// 保存処理（カスタマイズ）
		//***********************************************************************
		protected virtual void registCustom()
		{
		}

		public SearchStdLogic(BaseSearchForm _thisForm) : base(_thisForm)
		{
		}

		//***********************************************************************
		// 業務機能共通部品初期化
		//***********************************************************************
		public void init()
		{
			// login_id is copied first, so it is already in local session state when base.init
			// runs.
			setSessionLocalString("login_id", getSessionString("login_id"));

			base.init();

			// 共通部分の初期化
			if ("1".Equals(CodeUtil.getName("99", "f12-nv")))
			{
				Button btnF01 = ((Button)thisForm.getControl("btnF01"));
				Button btnF12 = (Button)thisForm.getControl("btnF12");

				if ("1".Equals(CodeUtil.getName("99", "f12-save")) &&
					btnF01 != null)
				{
					setFieldVisible("btnF01", false);
					// Caption example: "F1 Save" becomes "F12 Save".
					btnF12.Text = btnF01.Text.Replace("F1", "F12");
					btnF12.ForeColor = btnF01.ForeColor;
					if (btnF12 is BaseButton)
					{
						((BaseButton)btnF12).NoCheckFlg = false;
					}
					saveF12 = true;
					saveBtnId = "btnF12";
				}
				else
				{
					setFieldVisible("btnF12", false);
				}
			}

			// 固有の初期化
			initCustom();
		}

		//***********************************************************************
		// 保存処理
		//***********************************************************************
		public void processRegist()
		{
			registCustom();
		}

		//***********************************************************************
		// F12の処理
		//***********************************************************************
		public void procF12()
		{
			// Without the F12 save setup this key calls end() instead of saving.
			if (saveF12)
			{
				processRegist();
			}
			else
			{
				end();
			}
		}

        public void searchWithListParams(
			BaseSearchForm oForm,
			string listFieldId,
			string[] colIds,
			string resColId,
			string raiseEventId,
			bool multiFlg)
		{
            ArrayList colIdList = new ArrayList();
            foreach (string colId in colIds)
            {
                // Each column id becomes a pair with the same id on both sides.
                colIdList.Add(new string[] { colId, colId });
            }
            searchWithListParams(oForm, listFieldId, colIdList, resColId, raiseEventId, multiFlg);
        }

		public void searchWithListParams(
			BaseSearchForm oForm,
			string listFieldId,
			ArrayList colIdList,
			string resColId,
			string raiseEventId,
			bool multiFlg)
		{
			// Passes a null field id list and drops the returned string.
			searchWithListParams(oForm, listFieldId, colIdList, null, resColId, raiseEventId, multiFlg);
		}

		public string searchWithListParams(
			BaseSearchForm oForm,
			string listFieldId,
			ArrayList colIdList,
			ArrayList fieldIdList,
			string resColId,
			string raiseEventId,
			bool multiFlg)
		{
			// Passes this logic and its own form along with the target form oForm.
			return SearchTools.searchWithListParams(this, thisForm, oForm, listFieldId, colIdList, fieldIdList, resColId, raiseEventId, multiFlg);
		}
	}
}
