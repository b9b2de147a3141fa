/*
 * A text box that opens a modal MultilineViewForm on double-click. The dialog shows FieldTitle and
 * the current Value, and when it closes its text is written back to Value.
 */
using System;
using System.Windows.Forms;

namespace torrelio
{
	public class MultilineText : BaseTextBox
	{
		public String FieldTitle
		{
			get
			{
				return _fieldTitle;
			}
			set
			{
				_fieldTitle = value;
			}
		}

        private string _fieldTitle = string.Empty;

        private System.ComponentModel.IContainer components = null;

        public MultilineText()
		{
			InitializeComponent();
		}

		private void MultilineText_DoubleClick(System.Object sender, System.EventArgs e)
		{
			try
			{
				MultilineViewForm oForm = new MultilineViewForm();
				oForm.FieldTitle = FieldTitle;
				oForm.MultilineTextValue = Value;
				oForm.ShowDialog();
				// The dialog text is copied back whichever way the dialog was closed. An exception
				// anywhere in the sequence is caught and ignored.
				Value = oForm.MultilineTextValue;
				oForm.Dispose();
				oForm = null;
			}
			catch (System.Exception)
			{

			}
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the DoubleClick handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // MultilineText
            this.DoubleClick += new System.EventHandler(this.MultilineText_DoubleClick);
            this.ResumeLayout(false);

        }
	}
}
