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
    }
}
