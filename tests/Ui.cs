using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// WinForms under Mono/Xvfb: one test at a time (libgdiplus/pango crash when two threads lay out text at once).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AsistenSkripsi.Tests
{
    /// <summary>Drives a dialog as a user does: shows it modally, fills its controls, presses its buttons.</summary>
    static class Ui
    {
        /// <summary>The control held in the dialog's private field <paramref name="name"/>.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (var t = owner.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new ArgumentException("no field " + name + " in " + owner.GetType().Name);
        }

        /// <summary>Presses the button labelled <paramref name="text"/> anywhere inside <paramref name="root"/>.</summary>
        public static void Press(Control root, string text)
        {
            var button = All(root).OfType<Button>().SingleOrDefault(b => b.Text == text);
            Assert.True(button != null, "no button '" + text + "'");
            button.PerformClick();
        }

        /// <summary>The texts of every control inside <paramref name="root"/> (labels, buttons, group boxes…).</summary>
        public static string[] Texts(Control root) => All(root).Select(c => c.Text).ToArray();

        static System.Collections.Generic.IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (var d in All(c)) yield return d;
            }
        }

        /// <summary>
        /// Shows <paramref name="dialog"/> with ShowDialog as its caller does and runs <paramref name="user"/> once it is
        /// on screen. A dialog still open afterwards with no result is closed (Cancel); a window left open 20 s (an
        /// unanswered MessageBox) fails the test instead of hanging it.
        /// </summary>
        public static DialogResult Run(Form dialog, Action user)
        {
            Exception failure = null;
            var watchdog = new Timer { Interval = 20000 };
            watchdog.Tick += (s, e) =>
            {
                watchdog.Stop();
                failure = failure ?? new TimeoutException("a window was left open");
                foreach (var f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
            };
            dialog.Shown += (s, e) =>
            {
                try { user(); }
                catch (Exception ex) { failure = ex; }
                if (dialog.Visible && dialog.DialogResult == DialogResult.None) dialog.Close();
            };
            watchdog.Start();
            var result = dialog.ShowDialog();
            watchdog.Stop();
            watchdog.Dispose();
            if (failure != null) throw new Exception("while the dialog was open: " + failure.Message, failure);
            return result;
        }

        /// <summary>
        /// Runs <paramref name="call"/>, which opens windows modally as the add-in does (its dialogs, MessageBoxes). Each
        /// window, once on screen, goes to the next of <paramref name="users"/> (null: none); one its user leaves open,
        /// or with no user left, is closed (Cancel). Returns each window's title, a MessageBox's as "caption: text".
        /// A window left open 20 s fails the test instead of hanging it.
        /// </summary>
        public static System.Collections.Generic.List<string> Windows(Action call, params Action<Form>[] users)
        {
            var seen = new System.Collections.Generic.List<string>();
            var handled = new System.Collections.Generic.HashSet<Form>();
            Exception failure = null;
            var until = DateTime.Now.AddSeconds(20);
            // A timer's Tick doesn't come again while it runs, so a window opened by a user's press is watched by a new timer.
            Func<Timer> watch = null;
            watch = () =>
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (DateTime.Now > until)
                    {
                        failure = failure ?? new TimeoutException("a window was left open");
                        foreach (var f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                        return;
                    }
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !handled.Contains(f));
                    if (form == null) return;
                    handled.Add(form);
                    int index = seen.Count;
                    seen.Add(Title(form));
                    timer.Stop();
                    using (watch())
                    {
                        try { if (index < users.Length) users[index]?.Invoke(form); }
                        catch (Exception ex) { failure = failure ?? ex; }
                    }
                    if (!form.IsDisposed && form.Visible && form.DialogResult == DialogResult.None) form.Close();
                    timer.Start();
                };
                timer.Start();
                return timer;
            };
            using (watch()) call();
            if (failure != null) throw new Exception("while a window was open: " + failure.Message, failure);
            return seen;
        }

        /// <summary>A window's title; a MessageBox's as "caption: text".</summary>
        public static string Title(Form form)
        {
            var text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form);
            return text == null ? form.Text : form.Text + ": " + text;
        }

        /// <summary>
        /// Runs <paramref name="action"/>, answering with OK the MessageBox it opens; returns that box's caption and text
        /// (null when none opened). Under Mono a MessageBox is a Form (MessageBox+MessageBoxForm) in Application.OpenForms.
        /// </summary>
        public static string AnswerMessageBox(Action action)
        {
            string seen = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm");
                if (box == null) return;
                timer.Stop();
                var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box);
                seen = box.Text + ": " + text;
                box.Controls.OfType<Button>().First().PerformClick();
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }
    }

    /// <summary>Points GetFolderPath(ApplicationData) at a temporary folder for one test: under Mono that is
    /// $XDG_CONFIG_HOME, read at each call.</summary>
    public abstract class TempConfigHome : IDisposable
    {
        protected readonly string configHome = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
        readonly string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        protected TempConfigHome()
        {
            System.IO.Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
            System.IO.Directory.Delete(configHome, true);
        }
    }
}
