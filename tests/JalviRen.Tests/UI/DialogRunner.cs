using System;
using System.Linq;
using System.Windows.Forms;

namespace JalviRen.Tests.UI
{
    /// <summary>
    /// Shows a dialog as the program does and works it from its Shown event. A message box that
    /// the dialog opens is closed and counted, and a dialog that stays open afterwards is ended
    /// with Cancel.
    /// </summary>
    internal static class DialogRunner
    {
        public static DialogResult Run(Form dialog, Action work, out int messages)
        {
            int shown = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (o, e) =>
                {
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dialog && f.Modal);
                    if (message != null)
                    {
                        shown++;
                        message.Close();
                    }
                    else
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                dialog.Shown += (o, e) =>
                {
                    timer.Start();
                    work();
                };

                DialogResult result = dialog.ShowDialog();
                messages = shown;
                return result;
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
