/*
 * Drives PrintSettingForm. init presets the start position to "1", and doRun copies the field into
 * the form's StartPos and sets PrintFlg before ending the screen.
 */
namespace torrelio
{
    /// <summary>
    /// 印字設定画面のビジネスロジック。
    /// </summary>
    public class PrintSettingLogic : BaseSimpleLogic
    {
        /// <summary>コントローラークラス</summary>
        private PrintSettingForm myForm;

        /// <summary>
        /// ロジッククラスの初期化
        /// </summary>
        /// <param name="_thisForm">コントローラークラス</param>
        public PrintSettingLogic(PrintSettingForm _thisForm)
            : base(_thisForm)
        {
            myForm = _thisForm;
        }

        #region メソッド

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public void init()
        {
            // 印字設定項目初期値
            setFieldString("start_pos", "1");
        }

        /// <summary>
        /// 実行処理を行います
        /// </summary>
        public void doRun()
        {
            // Both values are set before end() so they are already in place when the caller reads
            // them after the dialog closes.
            myForm.StartPos = getFieldString("start_pos");
            myForm.PrintFlg = true;
            end();
        }
        #endregion
    }
}
