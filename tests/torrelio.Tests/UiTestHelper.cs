using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

namespace torrelio.Tests
{
    /// <summary>
    /// Test helper for windows under Xvfb: runs steps from a timer inside whatever modal loop is
    /// open (ShowDialog of the test or of the library), answers message boxes, presses keys the
    /// way the keyboard would reach a form, and takes screenshots.
    /// A step returns false to be tried again on the next tick (e.g. waiting for a window).
    /// After timeoutMs every open window is closed, so a test cannot hang.
    /// </summary>
    public static class UiTestHelper
    {
        /// <summary>Shows form modally while the steps run; returns its DialogResult.</summary>
        public static DialogResult run(Form form, params Func<bool>[] steps)
        {
            using (Steps s = schedule(10000, steps))
            {
                DialogResult r = form.ShowDialog();
                s.check();
                return r;
            }
        }

        /// <summary>Starts the steps; the caller then enters a modal loop (a library ShowDialog).</summary>
        public static Steps schedule(int timeoutMs, params Func<bool>[] steps)
        {
            return new Steps(timeoutMs, steps);
        }

        public sealed class Steps : IDisposable
        {
            private readonly List<Timer> timers = new List<Timer>();
            private readonly Func<bool>[] steps;
            private readonly DateTime limit;
            private int next = 0;
            public bool TimedOut;
            public Exception Error;

            internal Steps(int timeoutMs, Func<bool>[] steps)
            {
                this.steps = steps;
                limit = DateTime.Now.AddMilliseconds(timeoutMs);
                startTimer();
            }

            /// <summary>
            /// Mono does not fire a timer again while its Tick runs, so a step that opens a nested
            /// modal window goes on with a new timer.
            /// </summary>
            private void startTimer()
            {
                Timer t = new Timer();
                t.Interval = 50;
                t.Tick += tick;
                timers.Add(t);
                t.Start();
            }

            private void tick(object sender, EventArgs e)
            {
                Timer timer = (Timer)sender;
                if (DateTime.Now > limit)
                {
                    timer.Stop();
                    TimedOut = true;
                    foreach (Form f in openForms()) f.Close();
                    return;
                }
                if (next >= steps.Length)
                {
                    return;
                }
                // a step may open a nested modal window: the next ticks go on inside it
                int i = next++;
                timer.Stop();
                startTimer();
                bool done;
                try { done = steps[i](); }
                catch (Exception ex) { Error = Error ?? ex; done = true; }
                if (!done) next = i;
            }

            /// <summary>Throws when a step failed, or timed out before all steps ran.</summary>
            public void check()
            {
                if (Error != null) throw new Exception("UI step failed: " + Error.Message, Error);
                if (TimedOut || next < steps.Length) throw new TimeoutException("UI steps did not finish (" + next + "/" + steps.Length + ")");
            }

            public void Dispose()
            {
                foreach (Timer t in timers)
                {
                    t.Stop();
                    t.Dispose();
                }
            }
        }

        /// <summary>A step that always completes.</summary>
        public static Func<bool> step(Action a)
        {
            return () => { a(); return true; };
        }

        /// <summary>A step that waits for an open, visible window of type T, then acts on it.</summary>
        public static Func<bool> on<T>(Action<T> a) where T : Form
        {
            return () =>
            {
                T f = find<T>();
                if (f == null || !f.Visible) return false;
                a(f);
                return true;
            };
        }

        /// <summary>A step that waits for a message box, records its text and answers it.</summary>
        public static Func<bool> answer(DialogResult result, List<string> texts)
        {
            return () =>
            {
                foreach (Form f in openForms())
                {
                    if (f.GetType().Name.IndexOf("MessageBox", StringComparison.Ordinal) < 0 || !f.Visible) continue;
                    if (texts != null) texts.Add(messageText(f));
                    f.DialogResult = result;
                    return true;
                }
                return false;
            };
        }

        /// <summary>
        /// Runs the code while a timer answers what it opens: a message box (its caption is the message id) gets
        /// <paramref name="press"/>, the printer dialog gets the printer "PDF" and F2. Gives the windows seen, in order.
        /// </summary>
        public static List<string> respond(DialogResult press, Action run)
        {
            List<string> seen = new List<string>();
            HashSet<Form> done = new HashSet<Form>();
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                List<Form> forms = new List<Form>();
                foreach (Form f in Application.OpenForms) forms.Add(f);
                foreach (Form f in forms)
                {
                    if (!f.Visible || !done.Add(f)) continue;
                    if (f is SelectPrinterForm)
                    {
                        seen.Add("printer");
                        ComboBox cb = (ComboBox)f.Controls["printerName"];
                        cb.SelectedIndex = cb.Items.IndexOf("PDF");
                        ((Button)f.Controls["btnF02"]).PerformClick();
                    }
                    else
                    {
                        seen.Add(f.Text);
                        f.DialogResult = press;
                    }
                }
            };
            t.Start();
            try { run(); } finally { t.Dispose(); }
            return seen;
        }

        /// <summary>The newest open window of type T (or null).</summary>
        public static T find<T>() where T : Form
        {
            List<Form> forms = openForms();
            for (int i = forms.Count - 1; i >= 0; i--)
            {
                if (forms[i] is T) return (T)forms[i];
            }
            return null;
        }

        public static List<Form> openForms()
        {
            List<Form> list = new List<Form>();
            foreach (Form f in Application.OpenForms) list.Add(f);
            return list;
        }

        /// <summary>Text of a Mono message box (its msgbox_text field, else its Text).</summary>
        public static string messageText(Form box)
        {
            FieldInfo fi = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return fi != null ? (string)fi.GetValue(box) : box.Text;
        }

        /// <summary>
        /// Presses a key on a control as the keyboard does: ProcessCmdKey up the parents, then
        /// ProcessDialogKey (Esc, Tab...) unless it is an input key, then the form's KeyDown when
        /// KeyPreview, then the control's own KeyDown.
        /// </summary>
        public static void key(Control ctl, Keys keyData)
        {
            Message msg = Message.Create(IntPtr.Zero, 0x100, (IntPtr)(int)(keyData & Keys.KeyCode), IntPtr.Zero);
            for (Control c = ctl; c != null; c = c.Parent)
            {
                if ((bool)invoke(c, "ProcessCmdKey", new object[] { msg, keyData }, typeof(Message).MakeByRefType(), typeof(Keys))) return;
            }
            if (!(bool)invoke(ctl, "IsInputKey", new object[] { keyData }, typeof(Keys))
                && (bool)invoke(ctl, "ProcessDialogKey", new object[] { keyData }, typeof(Keys))) return;
            KeyEventArgs e = new KeyEventArgs(keyData);
            Form form = ctl.FindForm();
            if (form != null && form.KeyPreview && form != ctl)
            {
                invoke(form, "OnKeyDown", new object[] { e }, typeof(KeyEventArgs));
                if (e.Handled) return;
            }
            invoke(ctl, "OnKeyDown", new object[] { e }, typeof(KeyEventArgs));
        }

        /// <summary>Calls a protected member of a control (e.g. OnDoubleClick).</summary>
        public static object invoke(object target, string method, object[] args, params Type[] types)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, types, null);
            return m.Invoke(target, args);
        }

        /// <summary>
        /// Saves a PNG of the window to $TORRELIO_SHOTS/name.png when that folder is set (for
        /// looking at the dialogs; the tests do not need it).
        /// </summary>
        public static void screenshot(Form form, string name)
        {
            string dir = Environment.GetEnvironmentVariable("TORRELIO_SHOTS");
            if (string.IsNullOrEmpty(dir)) return;
            form.Refresh();
            Application.DoEvents();
            Rectangle r = form.Bounds;
            using (Bitmap bmp = new Bitmap(r.Width, r.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                }
                bmp.Save(System.IO.Path.Combine(dir, name + ".png"), ImageFormat.Png);
            }
        }
    }
}
