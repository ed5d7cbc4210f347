/*
 * Dialog for choosing the program to run and its argument format. OK closes it with an OK result
 * only after the chosen file passes validation.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Actions
{
    public partial class RunProgramConfigForm : Form
    {
        public RunProgramConfigForm()
        {
            InitializeComponent();
        }

        public string  ExecutablePath
        {
  	        get
  	        {
                return fpProgram.Value;
  	        }
  	        set
  	        {
                fpProgram.Value = value;
  	        }
        }

        public string ArgumentFormat
        {
            get
            {
                return meArguments.Text;
            }
            set
            {
                meArguments.Text = value;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ValidateFields())
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
        }

        private bool ValidateFields()
        {
            // Checks stop at the first failure, so the user sees one message: for an empty path,
            // for a file that does not exist, or for an extension other than .exe, .bat, .cmd or
            // .com.
            bool valid = true;

            if (string.IsNullOrEmpty(fpProgram.Value))
            {
                valid = false;
                MessageBox.Show("No program chosen");
            }
            else if (!File.Exists(fpProgram.Value))
            {
                valid = false;
                MessageBox.Show("File not found");
            }
            else
            {
                // The extension is lowercased first, so "run.BAT" gives ".bat" and passes.
                string extention = Path.GetExtension(fpProgram.Value).ToLower();

                if (extention != ".exe" &&
                    extention != ".bat" &&
                    extention != ".cmd" &&
                    extention != ".com")
                {
                    valid = false;
                    MessageBox.Show("Not an executable program");
                }
            }

            return valid;
        }
    }
}
