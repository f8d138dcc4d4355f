using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tutorial.Tests
{
    /// <summary>
    /// Runs the forms on one thread with a message loop, as the program does. It answers every
    /// message box and records its text, and closes every dialog of a type in Dialogs once shown,
    /// recording its type name.
    /// </summary>
    public sealed class Gui : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        public readonly List<Type> Dialogs = new List<Type>();
        private readonly Thread thread;
        private Control marshal;

        public Gui()
        {
            var ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                marshal = new Control();
                marshal.CreateControl();
                Application.Idle += answer;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public T Run<T>(Func<T> f)
        {
            return (T)marshal.Invoke(f);
        }

        /// <summary>
        /// Runs a on the forms' thread and returns what the message boxes and dialogs showed.
        /// </summary>
        public string[] Run(Action a)
        {
            lock (Shown) Shown.Clear();
            marshal.Invoke(a);
            lock (Shown) return Shown.ToArray();
        }

        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        public static T Field<T>(object form, string name)
        {
            Type type = form.GetType();
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) == null)
                type = type.BaseType;
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        private void answer(object sender, EventArgs e)
        {
            // Mono raises Idle on every thread that has a message loop.
            if (Thread.CurrentThread != thread)
                return;
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text == null && !(form.Modal && Dialogs.Contains(form.GetType())))
                    continue;
                lock (Shown) Shown.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
                form.Close();
            }
        }

        public void Dispose()
        {
            Application.Idle -= answer;
            marshal.BeginInvoke((Action)(() => Application.ExitThread()));
            thread.Join(5000);
        }
    }
}
