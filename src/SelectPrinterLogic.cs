/*
 * Fills the printer combo of SelectPrinterForm. init calls loadPrinter_list, which collects the
 * installed printer names and hands them to createCombo. createCombo puts a default-printer entry
 * first, adds each non-empty name, and selects the one that matches PrinterUtil.getPrinterId for
 * the form's KinoId.
 */
namespace torrelio
{
    using System;
    using System.Collections;
    using System.Drawing.Printing;
    using System.Windows.Forms;

    /// <summary>
    /// プリンタ選択画面のビジネスロジック。
    /// </summary>
    public class SelectPrinterLogic : BaseSimpleLogic
    {
        /// <summary>コントローラークラス</summary>
        private SelectPrinterForm myForm;

        /// <summary>
        /// ロジッククラスの初期化
        /// </summary>
        /// <param name="_thisForm">コントローラークラス</param>
        public SelectPrinterLogic(SelectPrinterForm _thisForm)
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
            // プリンター一覧
            loadPrinter_list();
        }

        /// <summary>
        /// プリンターの一覧を読み込みます。
        /// </summary>
        private void loadPrinter_list()
        {
            ArrayList alPrintList = new ArrayList();

            // PrinterSettings.InstalledPrinters yields the name of each printer installed on this
            // machine.
            foreach (string prnName in PrinterSettings.InstalledPrinters)
            {
                alPrintList.Add(prnName);
            }

            createCombo("printerName", alPrintList);
        }

        /// <summary>
        /// コンボボックスを生成します
        /// </summary>
        /// <param name="fieldId">対象項目</param>
        /// <param name="array">生成する際のコード配列</param>
        private void createCombo(string fieldId, ArrayList array)
        {
            string selectedPrinter = PrinterUtil.getPrinterId(myForm.KinoId);

            int selected = 0;
            var combo = (ComboBox)myForm.getControl(fieldId);

            combo.Items.Clear();
            // The placeholder takes index 0, so printer names start at index 1, and a selection
            // index of 0 means the default printer.
            combo.Items.Add("(通常使うプリンタ)");

            foreach (string val in array)
            {
                // Empty names are skipped and do not take an index.
                if (!"".Equals(val))
                {
                    if (val.Equals(selectedPrinter))
                    {
                        // Count is read before Add, so it equals the index the name is about to
                        // get. With the placeholder and one printer already added, the match gets
                        // index 2.
                        selected = combo.Items.Count;
                    }

                    combo.Items.Add(val);
                }
            }

            ////最初の要素を選択状態とする
            if (combo.Items.Count > 0)
            {
                // The placeholder ensures this branch always runs, and with no match the
                // placeholder (index 0) stays selected.
                combo.SelectedIndex = selected;
            }

            setFieldVisible(fieldId, true);
        }

        #endregion
    }
}
