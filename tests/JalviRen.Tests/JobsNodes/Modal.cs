using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace JalviRen.Tests.JobsNodes
{
    /// <summary>
    /// Works the modal dialogs and message boxes that a handler opens, as a user would: the modal form on
    /// top is handed to the next answer whenever another comes on top; one without an answer, or
    /// still open some seconds after its answer, is closed.
    /// The text of every message box is recorded.
    /// </summary>
    internal static class Modal
    {
        public static List<string> Run(Action open, params Action<Form>[] answers)
        {
            List<string> texts = new List<string>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            Form last = null;
            int waited = 0;
            using (Timer timer = new Timer { Interval = 150 })
            {
                timer.Tick += (o, e) =>
                {
                    // A progress form closes itself once its work is done.
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.GetType().Name != "ProgressForm");
                    if (form == null || (form == last && ++waited < 30))
                        return;
                    bool again = form == last;
                    last = form;
                    waited = 0;
                    string text = MessageText(form);
                    if (text != null && !again)
                        texts.Add(text);
                    Action<Form> answer = queue.Count > 0 && !again ? queue.Dequeue() : f => f.Close();
                    // Mono fires no timer again until its tick returns, so a dialog that the answer
                    // opens is worked from the message loop.
                    form.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            answer(form);
                        }
                        catch (Exception ex)
                        {
                            texts.Add(ex.Message);
                            form.Close();
                        }
                    }));
                };
                timer.Start();
                open();
            }
            return texts;
        }

        /// <summary>
        /// Clicks the form's button whose text, without its mnemonic, is the one given.
        /// </summary>
        public static Action<Form> Click(string button)
        {
            return form => Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        /// <summary>
        /// Fills the form's controls, then clicks a button.
        /// </summary>
        public static Action<Form> Fill(Action<Form> fill, string button)
        {
            return form => { fill(form); Click(button)(form); };
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A private field of the program's classes, such as a form's control.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// The text of Mono's message box form, or null for another form.
        /// </summary>
        private static string MessageText(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field != null ? (string)field.GetValue(form) : null;
        }
    }
}
