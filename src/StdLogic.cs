/*
 * Base logic for simple forms: stores login_id locally, runs base init, hides F12 when 99/f12-nv
 * is "1", then calls initCustom.
 */
using System;
using System.Windows.Forms;

namespace torrelio
{
	public abstract class StdLogic : BaseSimpleLogic
	{
		protected virtual void initCustom()
		{
		}

		public StdLogic(BaseForm _thisForm) : base(_thisForm)
		{
		}

		public void init()
		{
			setSessionLocalString("login_id", getSessionString("login_id"));

			base.init();

			// 共通部分の初期化
			if ("1".Equals(CodeUtil.getName("99", "f12-nv")))
			{
				setFieldVisible("btnF12", false);
			}

			// 固有の初期化
			initCustom();
		}
	}
}
