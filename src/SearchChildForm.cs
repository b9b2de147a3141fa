/*
 * A code-picking popup that passes every grid, text, radio and item-search event to a
 * SearchChildLogic built around this form, and sends any exception from those calls to parseError.
 * The public fields are settings and results that sit on the form instance the logic receives.
 * Load runs the logic's init, any change to the keyword or limit text or any switch of key button
 * refreshes the list, and a click, double click or Enter on a row selects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Data.SqlClient;

namespace torrelio
{
    public partial class SearchChildForm : BaseForm
    {
        public Control target;
        public SortedList _codeList;
        public SortedList _limitCodeList;
        public string hanCd = string.Empty;
        public string hanNm = string.Empty;
        public bool hintMode = false;
        public bool btnMode = false;
        /// <summary>
        /// Starts at "10" to match rdo_10, the one button checked in the designer.
        /// </summary>
        public string selectBtn = "10";
        public string nowValue = string.Empty;
        public string curValue = string.Empty;
        public bool isKeySelect = false;

        public bool directPosFlg = false;
        public int directPosTop = -1;
        public int directPosLeft = -1;

        public bool multiSearch = false;
        public string pKey = string.Empty;
        public string ppKey = string.Empty;


        SearchChildLogic logic;
        public SearchChildForm()
        {
            InitializeComponent();

            // Built after InitializeComponent so that the controls exist before the logic is given
            // the form; Load, which calls init, fires later.
            logic = new SearchChildLogic(this);
        }

        private void SearchChildForm_Load(object sender, EventArgs e)
        {
            try
            {
                logic.init();
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        private void grdList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
             try
             {
                 // Both CellClick and CellDoubleClick reach this handler, and a RowIndex of -1
                 // means the header row rather than a data row, so that click is ignored.
                 if(e.RowIndex < 0) return;
                 logic.select(false);
             }
             catch (Exception ex)
             {
                 this.parseError(ex);
             }
        }

        private void grdList_KeyDown(object sender, KeyEventArgs e)
        {
            try 
            {
                if (e.KeyCode == Keys.Return)
                {
                    logic.select(true);
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    logic.end();
                }
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        private void keyword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The limit_cd text box is also wired to this handler, so editing either box
                // refreshes the list.
                logic.refreshList();
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        private void SearchChildForm_ItemSearch(object sender, ItemSearchEventArgs e)
        {
            try
            {
                logic.searchItem(e.ObjectId, e.SearchId);
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }

        private void rdo_CheckedChanged(object sender, EventArgs e) {
            try
            {
                // Cuts the "rdo_" prefix off the button name, so rdo_10 gives "10" and rdo_0 gives
                // "0". CheckedChanged fires both for the button being cleared and for the one
                // being set, so this runs twice on each switch.
                selectBtn = ((RadioButton)sender).Name.Substring(4);
                
                logic.refreshList();
            }
            catch (Exception ex)
            {
                this.parseError(ex);
            }
        }
    }
}
