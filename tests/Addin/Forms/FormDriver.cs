using System;
using System.Collections;
using System.Windows.Forms;

namespace Tests.Addin.Forms
{
    /// <summary>
    /// Plays the user in front of the add-in's windows: each step waits for a window the add-in
    /// opens (by its type name or title) and then works it (types, clicks); a modal window no
    /// step waits for is read out and closed with Cancel, as the host's DialogWatcher does.
    /// Runs on the add-in's thread through a Windows Forms timer, so it keeps working inside
    /// the dialogs' own message loops.
    /// </summary>
    public class FormDriver : IDisposable
    {
        private class Step
        {
            public string Window;
            public Action<Form> Act;
        }

        private readonly Timer timer = new Timer();
        private readonly Queue steps = new Queue();
        private readonly Hashtable seen = new Hashtable();
        /// <summary>Each modal window no step was waiting for: its title and texts.</summary>
        public readonly ArrayList Closed = new ArrayList();
        /// <summary>What a step threw; the step's window is closed then.</summary>
        public Exception Failure;

        public FormDriver()
        {
            timer.Interval = 150;
            timer.Tick += OnTick;
            timer.Start();
        }

        /// <summary>When a window of that type name or title shows, act on it (once).</summary>
        public FormDriver On(string window, Action<Form> act)
        {
            Step step = new Step();
            step.Window = window;
            step.Act = act;
            steps.Enqueue(step);
            return this;
        }

        /// <summary>Whether every step has run.</summary>
        public bool Done
        {
            get { return steps.Count == 0; }
        }

        private void OnTick(object sender, EventArgs e)
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (!form.Visible || seen.ContainsKey(form))
                    continue;
                if (steps.Count > 0)
                {
                    Step step = (Step)steps.Peek();
                    if (form.GetType().Name == step.Window || form.Text == step.Window)
                    {
                        seen[form] = true;
                        steps.Dequeue();
                        // run from the window's message queue, not inside the tick: a dialog the
                        // step opens runs its own loop, in which the timer must go on ticking
                        form.BeginInvoke(new MethodInvoker(delegate { Run(step, form); }));
                        return;
                    }
                }
                if (form.Modal)
                {
                    seen[form] = true;
                    Closed.Add("\"" + form.Text + "\": " + IdeHost.DialogWatcher.TextOf(form));
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        private void Run(Step step, Form form)
        {
            try
            {
                step.Act(form);
            }
            catch (Exception ex)
            {
                if (Failure == null)
                    Failure = ex;
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
        }

        /// <summary>The control of that name inside the window (at any depth), else an error.</summary>
        public static T Find<T>(Control root, string name) where T : Control
        {
            Control[] found = root.Controls.Find(name, true);
            if (found.Length == 0)
                throw new InvalidOperationException("no control " + name + " in " + root.GetType().Name);
            return (T)found[0];
        }

        /// <summary>The button showing that text inside the window.</summary>
        public static Button ButtonText(Control root, string text)
        {
            foreach (Control child in root.Controls)
            {
                Button button = child as Button;
                if (button != null && button.Text.Replace("&", "") == text)
                    return button;
                Button inner = ButtonText(child, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        /// <summary>The closed windows' texts, one a line.</summary>
        public string ClosedText
        {
            get { return String.Join("\n", (string[])Closed.ToArray(typeof(string))); }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
