using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Linq;

using System.Collections.Generic;
using CALLEMEX.JalviRen.DB;
using Data = CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Forms
{
	public class AlarmConfig : System.Windows.Forms.Form
	{

		private bool mblnChangesMade;
		private Alarm mobjAlarm;
		private bool mblnNewAlarm;
		private const int intPanelWidth = 390;
		private const int intPanelHeight = 280;
		private const int intPanelX = 9;
		private const int intPanelY = 35;

		private const int SECONDS_PER_MINUTE = 60;
		private const int SECONDS_PER_HOUR = 3600;
		private const int SECONDS_PER_DAY = 86400;
		private const int SECONDS_PER_WEEK = 604800;
		private const int SECONDS_PER_READING = -1;


		#region " User Interface "

		#region " Public Interface "
		public string AlarmName
		{
			get
			{
				return txtName.Text;
			}
			set
			{
				this.txtName.Text = value;
			}
		}
		public double OnValue
		{
			get
			{
				double val = double.MinValue;
				Double.TryParse(this.txtOnValue.Text, out val);
				return val;
			}
			set
			{
				this.txtOnValue.Text = value.ToString();
			}
		}
		public double OffValue
		{
			get
			{
				double val = double.MinValue;
				double.TryParse(this.txtOffValue.Text, out val);
				return val;
			}
			set
			{
				this.txtOffValue.Text = value.ToString();
			}
		}	
		public int OnSeconds
		{
			get
			{ 
				int secs = (int)Math.Round(
					Double.Parse(txtOnDuration.Text) * 
					((KeyValuePair<string, int>)cboOnDuration.SelectedItem).Value);
				if (secs == 0)
				{
					secs = SECONDS_PER_READING;
				}
				return secs;
			}
			set
			{
				SetDuration(value, txtOnDuration, cboOnDuration);
			}
		}
		public int OffSeconds
		{
			get
			{ 
				int secs = (int)Math.Round(
					Double.Parse(txtOffDuration.Text) * 
					((KeyValuePair<string, int>)cboOffDuration.SelectedItem).Value);
				if (secs == 0)
				{
					secs = SECONDS_PER_READING;
				}
				return secs;
			}
			set
			{
				SetDuration(value, txtOffDuration, cboOffDuration);
			}
		}
		public Data.AlarmOperatorEnum OffOperator
		{
			get
			{
				return ((KeyValuePair<string, Data.AlarmOperatorEnum>)cboOffOperator.SelectedItem).Value;
			}
			set
			{
				foreach (KeyValuePair<string, Data.AlarmOperatorEnum> pair in cboOffOperator.Items)
				{
					if (pair.Value == value)
					{
						cboOffOperator.SelectedItem = pair;
						return;
					}
				}
			}
		}
		public Data.AlarmOperatorEnum OnOperator
		{
			get
			{
				return ((KeyValuePair<string, Data.AlarmOperatorEnum>)cboOnOperator.SelectedItem).Value;
			}
			set
			{
				foreach (KeyValuePair<string, Data.AlarmOperatorEnum> pair in cboOnOperator.Items)
				{
					if (pair.Value == value)
					{
						cboOnOperator.SelectedItem = pair;
						return;
					}
				}
			}
		}
		public int WarningLevel
		{
			get
			{
				return ((KeyValuePair<string, int>)cboWarning.SelectedItem).Value;
			}
			set
			{
				foreach (KeyValuePair<string, int> pair in cboWarning.Items)
				{
					if (pair.Value == value)
					{
						cboWarning.SelectedItem = pair;
						return;
					}
				}
			}
		}
		public byte UseRawData
		{
			get
			{
				if (!chkRawData.Checked)
				{
					return 0;
				}
				return 1;
			}
			set
			{
				this.chkRawData.Checked = (value == 1);
			}
		}
	#endregion

		public AlarmConfig(Alarm row)
		{
			mobjAlarm = row;
			mblnChangesMade = false;

			if (mobjAlarm == null)
			{
				mblnNewAlarm = true;
			}
			else
			{
				mblnNewAlarm = false;
			}

			//This call is required by the Windows Form Designer.
			InitializeComponent();
			// btnCancel_Click decides whether the form closes; as the CancelButton the button was given
			// the Cancel result, which would close it even when the user declines.
			btnCancel.DialogResult = DialogResult.None;
			InitializeComboBoxes();
			InitializeForm();

		}

        public AlarmConfig()
            : this(null)
        {
        }

		/// <summary>
		/// Clears and Initializes combo boxes with data
		/// </summary>
		private void InitializeComboBoxes()
		{
			this.cboOnOperator.Items.Clear();
			this.cboOnDuration.Items.Clear();
			this.cboOffOperator.Items.Clear();
			this.cboOffDuration.Items.Clear();
			this.cboWarning.Items.Clear();

			//Operator Combo
			FillOperator(cboOnOperator);
			FillOperator(cboOffOperator);
			FillDuration(cboOnDuration);
			FillDuration(cboOffDuration);
			FillWarnings(cboWarning);
		}
		private void FillOperator(ComboBox cboBox)
		{
			cboBox.Items.Add(new KeyValuePair<string, Data.AlarmOperatorEnum>("Greater Than", (Data.AlarmOperatorEnum)Data.AlarmOperatorEnum.GreaterThan));
			cboBox.Items.Add(new KeyValuePair<string, Data.AlarmOperatorEnum>("Greater Than and Equal To", (Data.AlarmOperatorEnum)Data.AlarmOperatorEnum.GreaterThanEqualTo));
			cboBox.Items.Add(new KeyValuePair<string, Data.AlarmOperatorEnum>("Equal To", (Data.AlarmOperatorEnum)Data.AlarmOperatorEnum.Equal));
			cboBox.Items.Add(new KeyValuePair<string, Data.AlarmOperatorEnum>("Not Equal To", (Data.AlarmOperatorEnum)Data.AlarmOperatorEnum.NotEqual));
			cboBox.Items.Add(new KeyValuePair<string, Data.AlarmOperatorEnum>("Less Than and Equal To", (Data.AlarmOperatorEnum)Data.AlarmOperatorEnum.LessThanEqualTo));
			cboBox.Items.Add(new KeyValuePair<string, Data.AlarmOperatorEnum>("Less Than", (Data.AlarmOperatorEnum)Data.AlarmOperatorEnum.LessThan));

			cboBox.DisplayMember = "Key";
			cboBox.ValueMember = "Value";
		}
		private void FillDuration(ComboBox cboBox)
		{
			cboBox.Items.Add(new KeyValuePair<string, int>("Second(s)", 1));
			cboBox.Items.Add(new KeyValuePair<string, int>("Minute(s)", SECONDS_PER_MINUTE));
			cboBox.Items.Add(new KeyValuePair<string, int>("Hour(s)", SECONDS_PER_HOUR));
			cboBox.Items.Add(new KeyValuePair<string, int>("Day(s)", SECONDS_PER_DAY));
			cboBox.Items.Add(new KeyValuePair<string, int>("Week(s)", SECONDS_PER_WEEK));
			cboBox.Items.Add(new KeyValuePair<string, int>("Reading(s)", SECONDS_PER_READING));

			cboBox.DisplayMember = "Key";
			cboBox.ValueMember = "Value";
		}
		private void FillWarnings(ComboBox cboBox)
		{
			cboBox.Items.Add(new KeyValuePair<string, int>("Critical (1)", 1));
			cboBox.Items.Add(new KeyValuePair<string, int>("Priority (2)", 2));
			cboBox.Items.Add(new KeyValuePair<string, int>("Average (3)", 3));
			cboBox.Items.Add(new KeyValuePair<string, int>("Notice (4)", 4));
			cboBox.Items.Add(new KeyValuePair<string, int>("Warning (5)", 5));

			cboBox.DisplayMember = "Key";
			cboBox.ValueMember = "Value";

			cboBox.SelectedIndex = 2;
		}

		/// <summary>
		/// Loads data into the form
		/// </summary>
		private void InitializeForm()
		{
			//Load Values
			if (!mblnNewAlarm)
			{
				this.AlarmName = mobjAlarm.AlarmName;
				this.WarningLevel = mobjAlarm.WarningLevel;
				this.UseRawData = mobjAlarm.UseRawData;
				this.OnValue = mobjAlarm.OnValue;
				this.OffValue = mobjAlarm.OffValue;
				this.OnSeconds = mobjAlarm.OnSeconds;
				this.OffSeconds = mobjAlarm.OffSeconds;
				this.OnOperator = (Data.AlarmOperatorEnum)mobjAlarm.OnOperator;
				this.OffOperator = (Data.AlarmOperatorEnum)mobjAlarm.OffOperator;
			}
			else
			{
				//Load defaults at New
				this.AlarmName = "New Alarm";
				this.WarningLevel = 3;
				this.UseRawData = 0;
				this.OnOperator = Data.AlarmOperatorEnum.GreaterThan;
				this.OnValue = 0;
				this.OnSeconds = SECONDS_PER_MINUTE;
				this.OffOperator = Data.AlarmOperatorEnum.LessThan;
				this.OffValue = 0;
				this.OffSeconds = SECONDS_PER_MINUTE;
			}

			//Nullify the changes made flag
			this.mblnChangesMade = false;
		}

		private static void SetCboVal(ComboBox cbo, int val)
		{
			foreach (KeyValuePair<string, int> pair in cbo.Items)
			{
				if (pair.Value == val)
				{
					cbo.SelectedItem = pair;
					return;
				}
			}
		}
		private void SetDuration(int seconds, TextBox txtVal, ComboBox cboPeriod)
		{
			if (seconds >= SECONDS_PER_WEEK)
			{
				SetCboVal(cboPeriod, SECONDS_PER_WEEK);
				txtVal.Text = ((double)seconds / SECONDS_PER_WEEK).ToString();
			}
			else if (seconds >= SECONDS_PER_DAY)
			{
				SetCboVal(cboPeriod, SECONDS_PER_DAY);
				txtVal.Text = ((double)seconds / SECONDS_PER_DAY).ToString();
			}
			else if (seconds >= SECONDS_PER_HOUR)
			{
				SetCboVal(cboPeriod, SECONDS_PER_HOUR);
				txtVal.Text = ((double)seconds / SECONDS_PER_HOUR).ToString();
			}
			else if (seconds >= SECONDS_PER_MINUTE)
			{
				SetCboVal(cboPeriod, SECONDS_PER_MINUTE);
				txtVal.Text = ((double)seconds / SECONDS_PER_MINUTE).ToString();
			}
			else if (seconds >= 0)
			{
				SetCboVal(cboPeriod, SECONDS_PER_READING + 2);
				txtVal.Text = seconds.ToString();
			}
			else
			{
				SetCboVal(cboPeriod, SECONDS_PER_READING);
				txtVal.Text = (-seconds).ToString();
			}
		}

		/// <summary>
		/// Fills a text field with a value unless there is currently a different value there.  If there is a different value, nulls the text field out.
		/// </summary>
		private void FillTextField(TextBox txtBox, string strValue)
		{
			//Check for multiple values in the same field
			if (txtBox.Text != "" && txtBox.Text != strValue)
			{
				txtBox.Text = "";
			}
			else
			{
				txtBox.Text = strValue;
			}
		}
		#region " Form Events "

		private void btnCancel_Click(System.Object sender, System.EventArgs e)
		{
			if (!mblnChangesMade || System.Windows.Forms.MessageBox.Show("You will lose all changes if you cancel. Are you sure you want to cancel?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		private void btnSave_Click(System.Object sender, System.EventArgs e)
		{
			if (mblnChangesMade || mblnNewAlarm)
			{
				if (this.ValidateForm())
				{
					try
					{
						using (JalvirenDataContext dc = Data.Database.CreateDataContext())
						{
							if (mblnNewAlarm)
							{
								//Save new alarm
								mobjAlarm = new Alarm();
								dc.Alarm.InsertOnSubmit(mobjAlarm);
							}
							else
							{
								//Update alarm
								mobjAlarm = dc.Alarm.First<Alarm>(a => a.AlarmID == mobjAlarm.AlarmID);
							}

							UpdateAlarmObject();

							if (mblnNewAlarm)
							{
								mobjAlarm.Created = mobjAlarm.Modified;
							}

							dc.SubmitChanges();
						}

						//Fire alarm Updated Event
						DB.Alarm.InvokeAlarmUpdated(mobjAlarm);

						this.DialogResult = DialogResult.OK;
						this.Close();
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show("There was an error trying to save Alarm Configuration:\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("One or more fields entered is either missing or invalid. Please make sure all fields have been filled out and try again.", "Missing Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		private void UpdateAlarmObject()
		{
			mobjAlarm.AlarmName = this.AlarmName;
			mobjAlarm.OnOperator = (byte)this.OnOperator;
			mobjAlarm.OffOperator = (byte)this.OffOperator;
			mobjAlarm.OnSeconds = this.OnSeconds;
			mobjAlarm.OffSeconds = this.OffSeconds;
			mobjAlarm.WarningLevel = this.WarningLevel;
			mobjAlarm.OnValue = this.OnValue;
			mobjAlarm.OffValue = this.OffValue;
			mobjAlarm.UseRawData = this.UseRawData;
			mobjAlarm.Modified = DateTime.UtcNow;

		}

		private bool ValidateForm()
		{
			bool blnRetVal = true;
			double dblTemp = 0;
			int i = 0;

			blnRetVal = (AlarmName.ToString().Length > 0) && blnRetVal;
			blnRetVal = (WarningLevel > 0) && blnRetVal;
			blnRetVal = (OnOperator.ToString().Length > 0) && blnRetVal;
			blnRetVal = (OffOperator.ToString().Length > 0) && blnRetVal;
			blnRetVal = (Double.TryParse(this.txtOnDuration.Text, out dblTemp) && dblTemp >= 0 && (this.cboOnDuration.SelectedIndex != 5 || (Int32.TryParse(this.txtOnDuration.Text, out i) && i > 0))) && blnRetVal;
			blnRetVal = (Double.TryParse(this.txtOffDuration.Text, out dblTemp) && dblTemp >= 0 && (this.cboOffDuration.SelectedIndex != 5 || (Int32.TryParse(this.txtOffDuration.Text, out i) && i > 0))) && blnRetVal;
			blnRetVal = (this.cboOnDuration.SelectedIndex >= 0 && this.cboOffDuration.SelectedIndex >= 0) && blnRetVal;
			blnRetVal = Double.TryParse(this.txtOnValue.Text, out dblTemp) && blnRetVal;
			blnRetVal = Double.TryParse(this.txtOffValue.Text, out dblTemp) && blnRetVal;

			return blnRetVal;
		}
		#endregion

		#region " Form Control Events "
		private void txtOnValue_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void txtOnDuration_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void txtOffValue_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void txtOffDuration_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void txtFrequency_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void txtFreqDuration_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void txtEventName_KeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			mblnChangesMade = true;
		}

		private void chkRawData_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboWarning_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboOnOperator_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboOnDuration_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboOffOperator_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboOffDuration_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboFreqEvent_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		private void cboFreqDuration_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			mblnChangesMade = true;
		}

		#endregion

		#endregion

		#region " Old Event Code "
		private void AlarmConfig_Load(object sender, EventArgs e)
		{
			this.txtName.Focus();
		}
		#endregion

		#region " Windows Form Designer generated code "

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.ComboBox cboWarning;
        private System.Windows.Forms.TextBox txtOffDuration;
        private System.Windows.Forms.TextBox txtOffValue;
		private System.Windows.Forms.TextBox txtOnDuration;
		private System.Windows.Forms.TextBox txtOnValue;
		private System.Windows.Forms.ComboBox cboOnOperator;
		private System.Windows.Forms.ComboBox cboOnDuration;
		private System.Windows.Forms.ComboBox cboOffOperator;
		private System.Windows.Forms.ComboBox cboOffDuration;

		private System.Windows.Forms.CheckBox chkRawData;
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmConfig));
            System.Windows.Forms.GroupBox grpOffTrigger;
            System.Windows.Forms.Label lblOffValue;
            this.cboOffOperator = new System.Windows.Forms.ComboBox();
            this.txtOffValue = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Label lblOffDuration;
            this.txtOffDuration = new System.Windows.Forms.TextBox();
            this.cboOffDuration = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.GroupBox grpOnTrigger;
            System.Windows.Forms.Label lblOnValue;
            this.txtOnValue = new System.Windows.Forms.TextBox();
            this.cboOnOperator = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label lblOnDuration;
            this.txtOnDuration = new System.Windows.Forms.TextBox();
            this.cboOnDuration = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label lblEventName;
            System.Windows.Forms.Label lblLevel;
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.cboWarning = new System.Windows.Forms.ComboBox();
            this.chkRawData = new System.Windows.Forms.CheckBox();
            grpOffTrigger = new System.Windows.Forms.GroupBox();
            lblOffValue = new System.Windows.Forms.Label();
            lblOffDuration = new System.Windows.Forms.Label();
            grpOnTrigger = new System.Windows.Forms.GroupBox();
            lblOnValue = new System.Windows.Forms.Label();
            lblOnDuration = new System.Windows.Forms.Label();
            lblEventName = new System.Windows.Forms.Label();
            lblLevel = new System.Windows.Forms.Label();
            grpOffTrigger.SuspendLayout();
            grpOnTrigger.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOffTrigger
            // 
            grpOffTrigger.Controls.Add(lblOffValue);
            grpOffTrigger.Controls.Add(this.cboOffOperator);
            grpOffTrigger.Controls.Add(this.txtOffValue);
            grpOffTrigger.Controls.Add(lblOffDuration);
            grpOffTrigger.Controls.Add(this.txtOffDuration);
            grpOffTrigger.Controls.Add(this.cboOffDuration);
            grpOffTrigger.Location = new System.Drawing.Point(12, 156);
            grpOffTrigger.Name = "grpOffTrigger";
            grpOffTrigger.Size = new System.Drawing.Size(369, 89);
            grpOffTrigger.TabIndex = 6;
            grpOffTrigger.TabStop = false;
            grpOffTrigger.Text = "Off Trigger:";
            // 
            // lblOffValue
            // 
            lblOffValue.AutoSize = true;
            lblOffValue.Location = new System.Drawing.Point(6, 27);
            lblOffValue.Name = "lblOffValue";
            lblOffValue.Size = new System.Drawing.Size(47, 13);
            lblOffValue.TabIndex = 0;
            lblOffValue.Text = "Value is:";
            // 
            // cboOffOperator
            // 
            this.cboOffOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOffOperator.FormattingEnabled = true;
            this.cboOffOperator.Location = new System.Drawing.Point(59, 24);
            this.cboOffOperator.Name = "cboOffOperator";
            this.cboOffOperator.Size = new System.Drawing.Size(171, 21);
            this.cboOffOperator.TabIndex = 1;
            this.cboOffOperator.SelectedIndexChanged += new System.EventHandler(this.cboOffOperator_SelectedIndexChanged);
            // 
            // txtOffValue
            // 
            this.txtOffValue.Location = new System.Drawing.Point(236, 24);
            this.txtOffValue.Name = "txtOffValue";
            this.txtOffValue.Size = new System.Drawing.Size(121, 20);
            this.txtOffValue.TabIndex = 2;
            this.txtOffValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOffValue_KeyPress);
            // 
            // lblOffDuration
            // 
            lblOffDuration.AutoSize = true;
            lblOffDuration.Location = new System.Drawing.Point(28, 55);
            lblOffDuration.Name = "lblOffDuration";
            lblOffDuration.Size = new System.Drawing.Size(25, 13);
            lblOffDuration.TabIndex = 3;
            lblOffDuration.Text = "For:";
            // 
            // txtOffDuration
            // 
            this.txtOffDuration.Location = new System.Drawing.Point(59, 51);
            this.txtOffDuration.Name = "txtOffDuration";
            this.txtOffDuration.Size = new System.Drawing.Size(171, 20);
            this.txtOffDuration.TabIndex = 4;
            this.txtOffDuration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOffDuration_KeyPress);
            // 
            // cboOffDuration
            // 
            this.cboOffDuration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOffDuration.FormattingEnabled = true;
            this.cboOffDuration.Location = new System.Drawing.Point(236, 50);
            this.cboOffDuration.Name = "cboOffDuration";
            this.cboOffDuration.Size = new System.Drawing.Size(121, 21);
            this.cboOffDuration.TabIndex = 5;
            this.cboOffDuration.SelectedIndexChanged += new System.EventHandler(this.cboOffDuration_SelectedIndexChanged);
            // 
            // grpOnTrigger
            // 
            grpOnTrigger.Controls.Add(lblOnValue);
            grpOnTrigger.Controls.Add(this.txtOnValue);
            grpOnTrigger.Controls.Add(this.cboOnOperator);
            grpOnTrigger.Controls.Add(lblOnDuration);
            grpOnTrigger.Controls.Add(this.txtOnDuration);
            grpOnTrigger.Controls.Add(this.cboOnDuration);
            grpOnTrigger.Location = new System.Drawing.Point(12, 65);
            grpOnTrigger.Name = "grpOnTrigger";
            grpOnTrigger.Size = new System.Drawing.Size(369, 85);
            grpOnTrigger.TabIndex = 5;
            grpOnTrigger.TabStop = false;
            grpOnTrigger.Text = "On Trigger:";
            // 
            // lblOnValue
            // 
            lblOnValue.AutoSize = true;
            lblOnValue.Location = new System.Drawing.Point(6, 23);
            lblOnValue.Name = "lblOnValue";
            lblOnValue.Size = new System.Drawing.Size(47, 13);
            lblOnValue.TabIndex = 0;
            lblOnValue.Text = "Value is:";
            // 
            // txtOnValue
            // 
            this.txtOnValue.Location = new System.Drawing.Point(236, 20);
            this.txtOnValue.Name = "txtOnValue";
            this.txtOnValue.Size = new System.Drawing.Size(121, 20);
            this.txtOnValue.TabIndex = 2;
            this.txtOnValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOnValue_KeyPress);
            // 
            // cboOnOperator
            // 
            this.cboOnOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOnOperator.FormattingEnabled = true;
            this.cboOnOperator.Location = new System.Drawing.Point(59, 19);
            this.cboOnOperator.Name = "cboOnOperator";
            this.cboOnOperator.Size = new System.Drawing.Size(171, 21);
            this.cboOnOperator.TabIndex = 1;
            this.cboOnOperator.SelectedIndexChanged += new System.EventHandler(this.cboOnOperator_SelectedIndexChanged);
            // 
            // lblOnDuration
            // 
            lblOnDuration.AutoSize = true;
            lblOnDuration.Location = new System.Drawing.Point(28, 49);
            lblOnDuration.Name = "lblOnDuration";
            lblOnDuration.Size = new System.Drawing.Size(25, 13);
            lblOnDuration.TabIndex = 3;
            lblOnDuration.Text = "For:";
            // 
            // txtOnDuration
            // 
            this.txtOnDuration.Location = new System.Drawing.Point(59, 47);
            this.txtOnDuration.Name = "txtOnDuration";
            this.txtOnDuration.Size = new System.Drawing.Size(171, 20);
            this.txtOnDuration.TabIndex = 4;
            this.txtOnDuration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOnDuration_KeyPress);
            // 
            // cboOnDuration
            // 
            this.cboOnDuration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOnDuration.FormattingEnabled = true;
            this.cboOnDuration.Location = new System.Drawing.Point(236, 46);
            this.cboOnDuration.Name = "cboOnDuration";
            this.cboOnDuration.Size = new System.Drawing.Size(121, 21);
            this.cboOnDuration.TabIndex = 5;
            this.cboOnDuration.SelectedIndexChanged += new System.EventHandler(this.cboOnDuration_SelectedIndexChanged);
            // 
            // lblEventName
            // 
            lblEventName.AutoSize = true;
            lblEventName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblEventName.Location = new System.Drawing.Point(12, 12);
            lblEventName.Name = "lblEventName";
            lblEventName.Size = new System.Drawing.Size(44, 15);
            lblEventName.TabIndex = 0;
            lblEventName.Text = "Name:";
            // 
            // lblLevel
            // 
            lblLevel.AutoSize = true;
            lblLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLevel.Location = new System.Drawing.Point(17, 38);
            lblLevel.Name = "lblLevel";
            lblLevel.Size = new System.Drawing.Size(39, 15);
            lblLevel.TabIndex = 2;
            lblLevel.Text = "Level:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(293, 266);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(199, 266);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 29);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(71, 11);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(310, 20);
            this.txtName.TabIndex = 1;
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEventName_KeyPress);
            // 
            // cboWarning
            // 
            this.cboWarning.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWarning.FormattingEnabled = true;
            this.cboWarning.Location = new System.Drawing.Point(71, 37);
            this.cboWarning.Name = "cboWarning";
            this.cboWarning.Size = new System.Drawing.Size(171, 21);
            this.cboWarning.TabIndex = 3;
            this.cboWarning.SelectedIndexChanged += new System.EventHandler(this.cboWarning_SelectedIndexChanged);
            // 
            // chkRawData
            // 
            this.chkRawData.AutoSize = true;
            this.chkRawData.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkRawData.Location = new System.Drawing.Point(285, 39);
            this.chkRawData.Name = "chkRawData";
            this.chkRawData.Size = new System.Drawing.Size(96, 17);
            this.chkRawData.TabIndex = 4;
            this.chkRawData.Text = "Use Raw Data";
            this.chkRawData.UseVisualStyleBackColor = true;
            this.chkRawData.CheckedChanged += new System.EventHandler(this.chkRawData_CheckedChanged);
            // 
            // AlarmConfig
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(394, 307);
            this.Controls.Add(grpOffTrigger);
            this.Controls.Add(grpOnTrigger);
            this.Controls.Add(this.chkRawData);
            this.Controls.Add(this.txtName);
            this.Controls.Add(lblEventName);
            this.Controls.Add(this.cboWarning);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(lblLevel);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Alarm Configuration";
            this.Load += new System.EventHandler(this.AlarmConfig_Load);
            grpOffTrigger.ResumeLayout(false);
            grpOffTrigger.PerformLayout();
            grpOnTrigger.ResumeLayout(false);
            grpOnTrigger.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
