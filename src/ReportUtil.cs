/*
 * Fills an .xlsx template, named by report ID, with numbered parameters and saves the result under
 * a timestamped name. It then either opens the file in the associated application or prints it.
 * For printing, printMain stores the open workbook and a sheet counter in fields, and pd_PrintPage
 * reads and advances them, one sheet per page. getCellText turns each cell into the text drawn on
 * the page and applies the cell's number format itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using ExcelNumberFormat;

namespace torrelio
{
    /// <summary>
    /// OpenXML 帳票: テンプレート &lt;configPath&gt;/&lt;帳票ID&gt;.xlsx のセルの %n% をパラメタ n に置き換えて保存し、
    /// プレビュー (表示) または印刷する
    /// </summary>
    public class ReportUtil {
        /// <summary>
        /// Set only for printing, and read by pd_PrintPage while the workbook is still open inside
        /// printMain's using block.
        /// </summary>
        private XLWorkbook printBook;
        /// <summary>
        /// 1-based position of the worksheet for the next page, matching ClosedXML's
        /// Worksheet(int).
        /// </summary>
        private int sheetNo;

        /// <summary>Excel の組み込み数値書式 (ECMA-376 Part 1 18.8.30、ID 1～49)</summary>
        private static readonly Dictionary<int, string> builtinFormats = new Dictionary<int, string>
        {
            { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" }, { 11, "0.00E+00" },
            { 12, "# ?/?" }, { 13, "# ??/??" }, { 14, "mm-dd-yy" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" }, { 17, "mmm-yy" },
            { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" }, { 20, "h:mm" }, { 21, "h:mm:ss" }, { 22, "m/d/yy h:mm" },
            { 37, "#,##0 ;(#,##0)" }, { 38, "#,##0 ;[Red](#,##0)" }, { 39, "#,##0.00;(#,##0.00)" }, { 40, "#,##0.00;[Red](#,##0.00)" },
            { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mmss.0" }, { 48, "##0.0E+0" }, { 49, "@" }
        };

        /// <summary>
        /// args[0] プレビュー ("1")、args[1] 帳票ID、args[2..] パラメタ (%1%, %2%, ...)
        /// printerId 印刷先のプリンタ名 (空のとき通常使うプリンタ)
        /// テンプレートがないとき false
        /// </summary>
        public bool printMain(string[] args, string printerId)
        {
            // Any first argument other than exactly "1" means printing. args needs at least two
            // entries, or indexing throws.
            bool isPreview = "1".Equals(args[0]);
            string pid = args[1];

            string template = ConfigUtil.getAppConfig("configPath") + "/" + pid + ".xlsx";
            if (!File.Exists(template))
            {
                // A missing template returns false before anything is written or printed.
                return false;
            }

            string outputPath = ConfigUtil.getAppConfig("outputPath");
            if (string.IsNullOrEmpty(outputPath))
            {
                // Path.GetTempPath ends with a separator. A configured outputPath is concatenated
                // the same way, so it needs its own trailing separator.
                outputPath = Path.GetTempPath();
            }
            string fileName = outputPath + pid + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";

            using (XLWorkbook wb = new XLWorkbook(template, XLEventTracking.Disabled))
            {
                foreach (IXLWorksheet ws in wb.Worksheets)
                {
                    foreach (IXLCell cell in ws.CellsUsed())
                    {
                        // Formula cells and non-text values are left untouched, so placeholders
                        // are replaced only in plain text cells.
                        if (cell.HasFormula || !(cell.Value is string))
                        {
                            continue;
                        }
                        string text = (string)cell.Value;
                        if (text.IndexOf('%') < 0)
                        {
                            continue;
                        }
                        // パラメタ番号の大きい方から置き換える (%1% が %10% の一部にならないよう)
                        for (int n = args.Length - 2; n >= 1; n--)
                        {
                            // args.Length - 2 is the highest parameter number, because %n% maps to
                            // args[n + 1]. With args { "1", "R01", "a", "b" }, %2% becomes b, then
                            // %1% becomes a. A placeholder beyond the supplied count stays in the
                            // cell.
                            text = text.Replace("%" + n.ToString() + "%", args[n + 1]);
                        }
                        cell.Value = text;
                    }
                }
                // Saved before the branch, so the filled copy is on disk whether it is previewed
                // or printed.
                wb.SaveAs(fileName);

                if (isPreview)
                {
                    FileUtil.execShowReportApp(fileName);
                    return true;
                }

                // 印刷: シートごとに 1 ページ、使用範囲のセルの表示値を列幅・行高の位置に描く
                printBook = wb;
                // Printing starts at the first sheet, and pd_PrintPage is called once per page
                // until it clears HasMorePages.
                sheetNo = 1;
                PrintDocument pd = new PrintDocument();
                pd.DocumentName = Path.GetFileName(fileName);
                if (!string.IsNullOrEmpty(printerId))
                {
                    // An empty printerId keeps the PrintDocument's default printer.
                    pd.PrinterSettings.PrinterName = printerId;
                }
                pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                // pd_PrintPage reads printBook, so the print run has to finish here, before the
                // using block disposes wb.
                pd.Print();
            }
            return true;
        }

        // ページイベント（シート印刷）
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Drawing in points lets row heights, which are in points, be added to y directly.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            // A sheet with no used range prints as a blank page but still advances the sheet
            // count.
            IXLRange range = printBook.Worksheet(sheetNo).RangeUsed();
            if (range != null)
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
                {
                    // MarginBounds is in hundredths of an inch, and times 72/100 gives points, so
                    // a margin of 100 starts at 72 pt.
                    float y = e.MarginBounds.Top * 72f / 100f;
                    foreach (IXLRangeRow row in range.Rows())
                    {
                        float x = e.MarginBounds.Left * 72f / 100f;
                        foreach (IXLCell cell in row.Cells())
                        {
                            e.Graphics.DrawString(getCellText(cell), font, Brushes.Black, x, y);
                            // 列幅は文字数単位 (1 文字 約 5.7pt)
                            x += (float)cell.WorksheetColumn().Width * 5.7f;
                        }
                        // A row 15 pt high moves the next row 15 pt down. A column 10 characters
                        // wide moved x by 57 pt.
                        y += (float)row.WorksheetRow().Height;
                    }
                }
            }
            sheetNo++;
            // With three sheets, pages end with sheetNo at 2, 3 and 4, so the third page finishes
            // the job.
            e.HasMorePages = sheetNo <= printBook.Worksheets.Count;
        }

        /// <summary>
        /// セルの表示値。数値、日付、時刻と数式 (計算値) はセルの数値書式 (コードのない組み込み書式は ID の書式) で整える
        /// (ClosedXML 0.95.4 の GetFormattedString は配布される ExcelNumberFormat 1.1 の Format を呼べず、
        /// 書式なしの値 (日付はシリアル値)、数式のセルは "" を返す)
        /// </summary>
        private static string getCellText(IXLCell cell)
        {
            // Plain cells holding text, booleans or other non-numeric values use ClosedXML's own
            // formatting. Only formulas, numbers, dates and time spans are formatted below.
            if (!cell.HasFormula && cell.DataType != XLDataType.Number && cell.DataType != XLDataType.DateTime && cell.DataType != XLDataType.TimeSpan)
            {
                return cell.GetFormattedString();
            }
            object value;
            try
            {
                value = cell.Value;
            }
            catch (Exception)
            {
                // 計算できない数式は保存されていた値
                value = cell.CachedValue;
            }
            string code = cell.Style.NumberFormat.Format;
            // An empty format code means a built-in ID. For example, ID 9 with value 0.25 takes
            // "0%" and prints 25%. IDs missing from builtinFormats, such as 5 to 8 or 23 to 36,
            // leave the code empty.
            if (code.Length == 0 && !builtinFormats.TryGetValue(cell.Style.NumberFormat.NumberFormatId, out code))
            {
                code = "";
            }
            NumberFormat format = new NumberFormat(code);
            // If the code is not a valid format, the raw value is converted with the invariant
            // culture instead.
            return format.IsValid ? format.Format(value, CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
