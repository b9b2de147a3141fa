using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using static torrelio.Tests.UiTestHelper;

namespace torrelio.Tests
{
    /// <summary>
    /// The dialogs (issue 6), each shown modally under Xvfb and driven by its keys.
    /// </summary>
    public class DialogTests
    {
        private static Control ctl(BaseForm f, string name) { return f.getControl(name); }

        [Fact]
        public void PrintSettingStartsAtOneAndF1ReturnsTheTypedPositionF12Nothing()
        {
            using (PrintSettingForm f = new PrintSettingForm())
            {
                string shown = null;
                run(f, on<PrintSettingForm>(x =>
                {
                    shown = ((BaseTextBox)ctl(x, "start_pos")).Value;
                    ((BaseTextBox)ctl(x, "start_pos")).Value = "12";
                    screenshot(x, "print-setting");
                    key(ctl(x, "start_pos"), Keys.F1);
                }));
                Assert.Equal("1", shown);
                Assert.True(f.PrintFlg);
                Assert.Equal("12", f.StartPos);
            }
            using (PrintSettingForm f = new PrintSettingForm())
            {
                run(f, on<PrintSettingForm>(x =>
                {
                    ((BaseTextBox)ctl(x, "start_pos")).Value = "5";
                    key(ctl(x, "start_pos"), Keys.F12);
                }));
                Assert.False(f.PrintFlg);
                Assert.Equal("", f.StartPos);
            }
        }

        [Fact]
        public void MultilineTextDoubleClickEditsTheValueInTheViewForm()
        {
            using (BaseForm host = new BaseForm())
            {
                MultilineText box = new MultilineText { Name = "note", FieldTitle = "備考", Multiline = true };
                host.Controls.Add(box);
                box.Value = "line1";
                string title = null, shown = null;
                using (Steps s = schedule(10000, on<MultilineViewForm>(x =>
                {
                    title = x.Text;
                    shown = ((BaseTextBox)ctl(x, "biko1")).Value;
                    ((BaseTextBox)ctl(x, "biko1")).Value = "line1\r\nline2";
                    screenshot(x, "multiline-view");
                    key(ctl(x, "biko1"), Keys.Escape);
                })))
                {
                    invoke(box, "OnDoubleClick", new object[] { EventArgs.Empty }, typeof(EventArgs));
                    s.check();
                }
                Assert.Equal("備考", title);
                Assert.Equal("line1", shown);
                Assert.Equal("line1\r\nline2", box.Value);
            }
        }

        [Fact]
        public void MailSendShowsTheTemplateOfTheKindAndF1HandsBackTitleAndBody()
        {
            TestDb.code("BR", "M6", "%name% 様 注文 %no% %other%", "ご注文の確認");
            Hashtable map = new Hashtable { { "name", "山田" }, { "no", "A-1" } };
            string target = null, title = null, body = null;
            using (MailSendForm f = new MailSendForm { MailTarget = "yamada@example.com", MailKind = "M6", ContentMap = map })
            {
                run(f, on<MailSendForm>(x =>
                {
                    target = ((BaseTextBox)ctl(x, "mail_target")).Value;
                    title = ((BaseTextBox)ctl(x, "mail_title")).Value;
                    body = ((BaseTextBox)ctl(x, "mail_content")).Value;
                    ((BaseTextBox)ctl(x, "mail_title")).Value = "件名2";
                    screenshot(x, "mail-send");
                    key(ctl(x, "mail_title"), Keys.F1);
                }));
                Assert.Equal("yamada@example.com", target);
                Assert.Equal("ご注文の確認", title);
                Assert.Equal("山田 様 注文 A-1 %other%", body);
                Assert.True(f.EntryFlg);
                Assert.Equal("件名2", f.MailTitle);
                Assert.Equal(body, f.MailContent);
            }
            using (MailSendForm f = new MailSendForm { MailTarget = "a@example.com", MailKind = "M6" })
            {
                run(f, on<MailSendForm>(x => key(ctl(x, "mail_title"), Keys.F12)));
                Assert.False(f.EntryFlg);
                Assert.Equal("", f.MailTitle + f.MailContent);
            }
        }

        [Fact]
        public void SelectPrinterListsThePrintersAndPreselectsTheSavedOne()
        {
            SessionUtil.setGlobal("login_term", "T6");
            TestDb.code("printer", "T6:P600", "PDF");
            string first = null; int count = 0; object sel = null;
            using (SelectPrinterForm f = new SelectPrinterForm { KinoId = "P600" })
            {
                run(f, on<SelectPrinterForm>(x =>
                {
                    ComboBox c = (ComboBox)ctl(x, "printerName");
                    first = (string)c.Items[0]; count = c.Items.Count; sel = c.SelectedItem;
                    screenshot(x, "select-printer");
                    key(c, Keys.F2);
                }));
                Assert.Equal("(通常使うプリンタ)", first);
                Assert.True(count > 1);
                Assert.Equal("PDF", sel);
                Assert.True(f.PrintFlg);
                Assert.Equal("PDF", f.SelectPrinterName);
            }
            // nothing saved for this function: the default entry, and F12 returns no printer
            using (SelectPrinterForm f = new SelectPrinterForm { KinoId = "P601" })
            {
                run(f, on<SelectPrinterForm>(x =>
                {
                    sel = ((ComboBox)ctl(x, "printerName")).SelectedIndex;
                    key(ctl(x, "printerName"), Keys.F12);
                }));
                Assert.Equal(0, sel);
                Assert.False(f.PrintFlg);
                Assert.Equal("", f.SelectPrinterName);
            }
        }
    }
}
