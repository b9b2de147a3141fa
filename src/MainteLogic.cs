/*
 * Shows the form's current entry mode in the mode_disp text box as a coloured label and sets the
 * window background to match. New entry always uses a blue label; with no entry loaded, refMode
 * picks green, red or purple, and only the delete case turns the background red as well.
 */
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
	/// <summary>
	/// 保守ロジック専用EntryLogic基底クラス
	/// </summary>
	public abstract class MainteLogic : BaseEntryLogic 
	{
		/// <summary>
		/// 処理対象の画面
		/// </summary>
		protected BaseEntryForm mainteForm = null;
		/// <summary>
		/// 保守ロジック専用EntryLogic基底クラス
		/// </summary>
		/// <param name="_thisForm">対象ビューフォーム</param>
		public MainteLogic( BaseEntryForm _thisForm ) 
			:
			base( _thisForm )
		{
			mainteForm = _thisForm;
		}

		/// <summary>
		/// fCol and bCol colour the mode_disp box and wCol goes to setBackColor. The cast throws if
		/// that control is not a BaseTextBox.
		/// </summary>
		private void setModeView( string sMode , Color fCol , Color bCol , Color wCol  )
		{
			BaseTextBox oText = (BaseTextBox) mainteForm.getControl( "mode_disp" );
			oText.ForeColor = fCol;
			oText.BackColor = bCol;
			oText.Value = sMode;
			setBackColor( wCol );
		}

		protected override void beginEntryNew()
		{
			setModeView( "新規" , Color.White , Color.Blue , System.Drawing.SystemColors.Window );
		}
	
		protected override void beginEntryNone()
		{
			switch ( mainteForm.refMode )
			{
				case EntryInf.REFMODE.UPDATE:
					setModeView( "修正" , Color.White , Color.Green , System.Drawing.SystemColors.Window );
					break;

				case EntryInf.REFMODE.DELETE:
					setModeView( "削除" , Color.White , Color.Red , Color.Red );
					break;

				case EntryInf.REFMODE.VIEW:
					setModeView( "参照" , Color.White , Color.Purple , System.Drawing.SystemColors.Window );
					break;

				// Any other refMode leaves the label and colours as they were.
				default:
					break;
			}
		}
	}
}
