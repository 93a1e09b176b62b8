using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace M10.Tests
{
    /// <summary>
    /// Answers the modal dialogs that the forms open while a test drives them, from a timer that
    /// ticks inside their modal loops, and notes what each showed: a message box's message (Mono
    /// draws it as a Form that keeps it in msgbox_text), else the dialog's title.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        readonly List<Form> answered = new List<Form>();
        readonly Timer timer = new Timer { Interval = 50 };

        /// <param name="answer">called once a dialog, to fill it in and close it</param>
        public Dialogs(Action<Form> answer)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !answered.Contains(f)).ToArray())
                {
                    answered.Add(dialog);
                    FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Seen.Add(message != null ? (string)message.GetValue(dialog) : dialog.Text);
                    // Answered from the dialog's own loop, so that the timer is free to tick in the
                    // loop of any message that the answer brings up.
                    dialog.BeginInvoke(answer, dialog);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Closes every dialog with result.
        /// </summary>
        public Dialogs(DialogResult result)
            : this(dialog => dialog.DialogResult = result)
        {
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string name)
        {
            Find<Button>(parent, name).PerformClick();
        }
    }
}
