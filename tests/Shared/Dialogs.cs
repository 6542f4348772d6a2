// Answers the modal dialogs and message boxes that a job shows, as a user would, so no test waits on one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OutlookDrop.Tests
{
    public static class Dialogs
    {
        /// <summary>Title and type of each modal form shown during the last Run.</summary>
        public static readonly List<string> Seen = new List<string>();

        /// <summary>Runs job; each modal form it shows is handled by the first answer that returns true for it,
        /// or closed with Cancel after a few seconds when none does.</summary>
        public static void Run(Action job, params Func<Form, bool>[] answers)
        {
            Seen.Clear();
            Dictionary<Form, DateTime> open = new Dictionary<Form, DateTime>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible || open.ContainsKey(form) && open[form] == DateTime.MaxValue)
                        continue;
                    if (!open.ContainsKey(form))
                    {
                        open[form] = DateTime.Now;
                        Seen.Add(form.Text + " [" + form.GetType().Name + "]");
                    }
                    if (answers.Any(answer => answer(form)))
                        open[form] = DateTime.MaxValue;
                    else if (DateTime.Now - open[form] > TimeSpan.FromSeconds(3))
                    {
                        open[form] = DateTime.MaxValue;
                        form.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>Clicks the button whose text or dialog result is name (e.g. "Yes", "OK").</summary>
        public static bool Click(Form form, string name)
        {
            Button button = Buttons(form).FirstOrDefault(b => b.Text.Replace("&", "") == name || b.DialogResult.ToString() == name);
            if (button == null)
                return false;
            button.PerformClick();
            return true;
        }

        /// <summary>Closes form with result.</summary>
        public static bool Close(Form form, DialogResult result)
        {
            form.DialogResult = result;
            return true;
        }

        private static IEnumerable<Button> Buttons(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button)
                    yield return (Button)child;
                foreach (Button inner in Buttons(child))
                    yield return inner;
            }
        }
    }
}
