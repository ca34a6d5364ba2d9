using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Enhancement.Tests
{
    /// <summary>
    /// Works the forms as a cashier does: while the code under test waits in a dialog, a timer
    /// answers each window it opens, one step at a time.
    /// </summary>
    static class Ui
    {
        static readonly Type MessageBoxForm = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");

        public class Step
        {
            public Type Kind;
            public Action<Form> Act;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Raises a control's event as Windows Forms does, through its On method.</summary>
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
        }

        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        public static Step On<T>(Action<T> act) where T : Form
        {
            return new Step { Kind = typeof(T), Act = f => act((T)f) };
        }

        /// <summary>A message box, answered with its button.</summary>
        public static readonly Step Message = new Step { Kind = MessageBoxForm, Act = f => f.Close() };

        /// <summary>
        /// Runs start; each step acts when the newest open window is of its kind. Returns the texts
        /// of the message boxes answered; every step must have been taken.
        /// </summary>
        public static List<string> Run(Action start, params Step[] steps)
        {
            List<string> messages = new List<string>();
            Queue<Step> queue = new Queue<Step>(steps);
            Stopwatch watch = Stopwatch.StartNew();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (top == null)
                {
                    return;
                }
                if (queue.Count > 0 && queue.Peek().Kind.IsInstanceOfType(top))
                {
                    if (MessageBoxForm.IsInstanceOfType(top))
                    {
                        messages.Add((string)MessageBoxForm.GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(top));
                    }
                    top.BeginInvoke(queue.Dequeue().Act, top);
                    watch.Restart();
                }
                else if (watch.Elapsed > TimeSpan.FromSeconds(10) && top.Modal)
                {
                    top.Close(); // a window that no step answers
                }
            };
            timer.Start();
            try
            {
                start();
            }
            finally
            {
                timer.Dispose();
            }
            Xunit.Assert.Empty(queue);
            return messages;
        }
    }
}
