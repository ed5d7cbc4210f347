/*
 * Edits one or more Sensor records, or creates a new one when the list is null or empty. OnLoad
 * prepares a node/input lookup command, fills the combo boxes from a data context, then
 * InitializeValues copies the first sensor's values into the controls. Saving runs every
 * validator, finds sensors whose temperature source is being edited, lets SanityChecks unlink
 * them, and then UpdateSensors applies each Update* method to every sensor. After that it submits,
 * reconverts data on a BackgroundWorker shown by a ProgressForm, and raises the update or created
 * notifications. Most steps are protected virtual so derived forms can replace them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.IO;
using System.Text.RegularExpressions;
using CALLEMEX.Common.UI.Forms;
using CALLEMEX.JalviRen.Data;
using System.Data.SqlServerCe;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.Common.Util;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class SensorConfig : Form
    {
        /// <summary>
        /// CheckForCustomWoodType compares the selected wood type's ID with this value to decide
        /// whether the A/B fields are shown.
        /// </summary>
        private const int WOOD_TYPE_CUSTOM_AB = 31; // wood type custom a and b id
        /// <summary>
        /// Built and prepared in OnLoad and added to components so the form's Dispose releases it;
        /// ValidateNodeInput reuses it, so validation must not run before the form has loaded.
        /// </summary>
        protected SqlCeCommand cmdGetID;

        private static readonly Regex regexPositiveInt = new Regex(@"^\d+$");

        /// <summary>
        /// Chains to the list constructor with null, which the rest of the form treats as creating
        /// a brand-new sensor.
        /// </summary>
        public SensorConfig()
            : this(null)
        {
        }

        /// <summary>
        /// Read only by btnCancel_Click; while false, Cancel closes without asking for
        /// confirmation.
        /// </summary>
        private bool mblnChangesMade;
        /// <summary>
        /// Written through InitialNode; PopulateComboBoxes preselects the node whose ID matches it,
        /// and leaves no node selected if none matches.
        /// </summary>
        private int initialID = -1;
        /// <summary>
        /// Null or empty means a new sensor; one entry is a single edit; more than one is a
        /// multi-edit where sensors[0] supplies the values shown.
        /// </summary>
        protected List<Sensor> sensors;
        /// <summary>
        /// Set by SanityChecks after dependent sensors have their TempSensorID cleared; exposed as
        /// RemovedRelations.
        /// </summary>
        private bool mblnRemovedRelations = false;
        /// <summary>
        /// Read by UpdateTempSensor to let a multi-edit change the temperature sensor of every
        /// edited sensor.
        /// </summary>
        protected bool mblnMultiEditTempSensor;
        /// <summary>
        /// Read by UpdateTempSensor to leave TempSensorID untouched in a multi-edit when the picker
        /// has no selection, and to stop it being cleared when the picker is disabled.
        /// </summary>
        protected bool mblnMultiEditTempNoChange;
        /// <summary>
        /// Held as a TimeSpan for display and editing; UpdatePollingFreq stores it on the sensor as
        /// whole milliseconds.
        /// </summary>
        protected TimeSpan pollingFreq;
        
	    /// <summary>
        /// Constructor
        /// </summary>
        public SensorConfig(List<Sensor> sensors)
        {
            // Must run before any control is touched, since it creates every control used below.
            InitializeComponent();
            this.sensors = sensors;
            mblnChangesMade = false;
            this.mblnRemovedRelations = false;

            // Existing sensors keep their node and input, so both pickers are locked;
            // ValidateNodeInput and UpdateNode/UpdateInput still read their current selections.
            if (sensors != null && sensors.Count > 0)
            {
                cboNode.Enabled = false;
                cboInput.Enabled = false;
            }
        }

        /// <summary>
        /// Form loading
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skips all database work when the form is hosted in the designer.
            if (!(this.DesignMode))
            {
                // prepare command to find ID of any node/input combination that already exists
                cmdGetID = Database.NewCommand(
                    @"SELECT Sensor.ID FROM Sensor WHERE NodeID = @nodeId AND Input = @input");

                // Input is sent as TinyInt because the stored input is a byte (displayed value
                // minus one).
                cmdGetID.Parameters.Add("@nodeId", SqlDbType.Int);
                cmdGetID.Parameters.Add("@input", SqlDbType.TinyInt);
                cmdGetID.Prepare();

                // Ownership passes to the container, so Dispose(true) disposes the command along
                // with the tooltip.
                components.Add(cmdGetID);

                // Order matters: InitializeValues selects items by searching the combo boxes, so
                // they must be filled first.
                PopulateComboBoxes();
                InitializeValues();
                mspTempSensor.TemperatureOnly = true;
                if (sensors != null)
                {
                    // Removes the sensors being edited from the temperature picker, so a sensor
                    // cannot be chosen as its own temperature source.
                    mspTempSensor.OmitSenors(sensors.ConvertAll<int>(delegate(Sensor s) { return s.ID; }));
                }
            }
        }

        /// <summary>
        /// Determines if we removed any temperature relations from the sensor we are editing
        /// </summary>
        public bool RemovedRelations
        {
            // Lets the caller learn that other sensors lost their temperature link during save,
            // even though they were not in the edited list.
            get { return mblnRemovedRelations; }
        }

        /// <summary>
        /// Prepopulate the node to be selected when the dialog shows
        /// </summary>
        public int InitialNode
        {
            // Has effect only if set before the form loads, because the preselection happens in
            // PopulateComboBoxes during OnLoad.
            set
            {
                this.initialID = value;
            }
        }

        /// <summary>
        /// Fills input, node, sensor type and wood type choices from scratch each time it runs,
        /// using one short-lived data context.
        /// </summary>
        private void PopulateComboBoxes()
        {
            cboInput.Items.Clear();
            cboNode.Items.Clear();
            cboSensorType.Items.Clear();
            cboWoodType.Items.Clear();

            // add all inputs
            for (byte i = 0; i < byte.MaxValue; i++)
            {
                // Shows inputs 1 to 255 as boxed ints; the loop stops before byte.MaxValue so the
                // byte counter cannot wrap to 0 and loop forever.
                this.cboInput.Items.Add(i + 1);
            }

            // add rpm mode input
            this.cboInput.Items.Add(256);

            // Every stored input is the shown number minus one as a byte, so 256 maps to 255, the
            // top of the byte range (for example item 1 is stored as 0).
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                // With tracking off the context cannot lazy-load relations, so the LoadWith
                // options fetch each type's category up front; the items keep their category after
                // the context is disposed.
                db.ObjectTrackingEnabled = false;
                DataLoadOptions dlo = new DataLoadOptions();
                dlo.LoadWith<SensorType>(st => st.SensorTypeCategory);
                dlo.LoadWith<WoodTypes>(wt => wt.WoodTypeCategory);
                db.LoadOptions = dlo;
                
                // find nodes not hidden
                int idx = -1;
                // iter counts position in the filtered, PhyID-ordered list so idx becomes the
                // combo index of initialID.
                int iter = 0;
                // Only nodes of the active job that are not hidden are offered.
                foreach(Node node in db.Node
                    .Where(n => n.JobID == AppSettings.ActiveJobID && !n.Hidden)
                    .OrderBy(n => n.PhyID))
                {
                    if (node.ID == this.initialID)
                    {
                        idx = iter;
                    }

                    cboNode.Items.Add(node);
                    iter++;
                }

                if (idx >= 0)
                {
                    cboNode.SelectedIndex = idx;
                }

                // Sensor types are grouped by category name, then by type name, to match the
                // categorized combo display.
                foreach (SensorType st in db.SensorType.OrderBy(st => st.SensorTypeCategory.Name).ThenBy(st => st.Name))
                {
                    this.cboSensorType.Items.Add(st);
                }

                // Math.Min(ID, 0) keeps negative IDs as distinct keys sorted first and gives every
                // non-negative ID the key 0; for IDs -2, -1, 5, 31 the order is -2, -1, then 5 and
                // 31 by category and name.
                foreach (WoodTypes wt in db.WoodTypes.OrderBy(wt => Math.Min(wt.ID, 0)).ThenBy(wt => wt.WoodTypeCategory.Name).ThenBy(wt => wt.Name))
                {
                    cboWoodType.Items.Add(wt);
                }
            }
        }

        /// <summary>
        /// This function is called when the form is loaded. Inherited types
        /// should use this method to load the initial values into the form.
        /// </summary>
        protected virtual void InitializeValues()
        {
            // A local lookup by type ID; InitializeValues uses it only to read AllowTempComp for
            // the edited sensor's type.
            Dictionary<byte, SensorType> types = new Dictionary<byte, SensorType>();
            using (JalvirenDataContext db = Database.CreateDataContext())
            { 
                db.ObjectTrackingEnabled = false;
                types = db.SensorType.ToDictionary(st => st.ID);
            }

            //new sensor
            if (this.sensors == null)
            {
                // Selecting index 0 fires cboSensorType_SelectedIndexChanged, which sets which of
                // the wood type and equation controls are shown.
                this.cboSensorType.SelectedIndex = 0;
                this.cboWoodType.SelectedIndex = 0;
                // New sensors start polling every 5 seconds, stored later as 5000 ms, with a raw
                // offset of 0.
                this.pollingFreq = TimeSpan.FromSeconds(5); // set default
                this.llPollingFreq.Text = this.pollingFreq.UserFriendlyString();
                this.txtOffset.Text = "0";
                return;
            }

            // In a multi-edit only the first sensor's values are shown; saving writes these values
            // to every sensor in the list.
            Sensor sensor = sensors[0];
            this.txtSensorName.Text = sensor.Name;
            this.pollingFreq = TimeSpan.FromMilliseconds(sensor.PollingFreq);
            this.llPollingFreq.Text = this.pollingFreq.UserFriendlyString();
            this.txtOffset.Text = sensor.Offset.ToString();
            if (!string.IsNullOrEmpty(sensor.Comments))
            {
                this.txtComments.Text = sensor.Comments;
            }
            else
            {
                this.txtComments.Text = string.Empty;
            }

            // Maps the stored byte back to the shown number (stored 0 finds "1"); if nothing
            // matches, FindStringExact returns -1 and no input is selected.
            this.cboInput.SelectedIndex = this.cboInput.FindStringExact((sensor.Input + 1).ToString());
            for (int i = 0; i < this.cboNode.Items.Count; i++)
            {
                if (((Node)this.cboNode.Items[i]).ID == sensor.NodeID)
                {
                    this.cboNode.SelectedIndex = i;
                    break;
                }
            }

            // Selecting the type fires the change handler before the wood type and custom fields
            // are filled, so lblWoodTypeA's visibility below reflects this sensor's type.
            for (int i = 0; i < this.cboSensorType.Items.Count; i++)
            {
                if (((SensorType)this.cboSensorType.Items[i]).ID == sensor.SensorType)
                {
                    this.cboSensorType.SelectedIndex = i;
                    break;
                }
            }

            // Only wood station sensors restore their own wood type; other types select the first
            // wood type so ValidateWoodType still finds a selection.
            if (sensor.Type == SensorTypeEnum.WoodStation)
            {
                for (int i = 0; i < this.cboWoodType.Items.Count; i++)
                {
                    if (((WoodTypes)this.cboWoodType.Items[i]).ID == sensor.WoodTypeID)
                    {
                        this.cboWoodType.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                this.cboWoodType.SelectedIndex = 0;
            }

            // The quadratic editor takes Custom1 to Custom3 as square, linear and offset terms;
            // the A/B wood fields reuse Custom1 and Custom2 only when CheckForCustomWoodType has
            // shown them.
            if (sensor.Type == SensorTypeEnum.QuadraticEquation)
            {
                this.quadraticEquationEditor.SquareMultiplier = sensor.Custom1;
                this.quadraticEquationEditor.LinearMultiplier = sensor.Custom2;
                this.quadraticEquationEditor.Offset = sensor.Custom3;
            }
            else if (this.lblWoodTypeA.Visible)
            {
                this.numWoodTypeA.Text = sensor.Custom1.ToString();
                this.numWoodTypeB.Text = sensor.Custom2.ToString();
            }

            // Setting Checked also fires chkPollingEnabled_CheckedChanged, and the chained
            // assignment sets the link's enabled state directly as well.
            this.llPollingFreq.Enabled = this.chkPollingEnabled.Checked = sensor.PollingState == PollingState.Polling;
            // The indexer requires the sensor's type ID to be present in the SensorType table.
            this.mspTempSensor.Enabled = types[sensor.SensorType].AllowTempComp;
            this.mspTempSensor.Sensor = sensor.TempSensorID;
            
        }

        /// <summary>
        /// The user has clicked the cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // No confirmation is asked while mblnChangesMade is false.
            if (!mblnChangesMade)
            {
                this.Close();
            }
            else
            {
                if (MessageBox.Show("You will lose all changes if you cancel. Are you sure you want to cancel?",
                    "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.Close();
                }
            }
        } // btnCancel_Click;        

        /// <summary>
        /// The user has clicked the save button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open and the yellow description label points to the red
            // labels whose tooltips hold the messages.
            if (ValidateFields())
            {
                this.lblDescription.Visible = false;

                // Must run after ValidateFields, because GetDependentIDsToUpdate parses the offset
                // text and reads the selected sensor type.
                List<int> dependentIDsToUpdate = this.GetDependentIDsToUpdate();
                // If the user declines to break dependencies, nothing is saved and the dialog
                // stays open without a message.
                if (SanityChecks(dependentIDsToUpdate))
                {
                    UpdateSensors(dependentIDsToUpdate);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                this.lblDescription.Text = "There were errors with the configuration. Hover over red text to view the errors";
                this.lblDescription.Visible = true;
            }
        } // btnSave_Click

        /// <summary>
        /// Called by the save process to retrieve a list of sensor IDs that are dependent on the sensor
        /// being edited and might need to be updated after the sensor is saved.
        /// </summary>
        protected virtual List<int> GetDependentIDsToUpdate()
        {
            // A new sensor returns an empty list, since nothing can yet point at it.
            List<int> dependentIDsToUpdate = new List<int>();
            if (this.sensors != null)
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    
                    SensorType st = (SensorType)this.cboSensorType.SelectedItem;
                    // Starts from every edited sensor and drops the ones whose temperature meaning
                    // stays the same.
                    List<int> curIDs = this.sensors.ConvertAll(s => s.ID);
                    // we only want to pull out sensors with the right temp offset
                    if (st.IsTemperature)
                    {
                        foreach (Sensor s in this.sensors)
                        {
                            // A sensor that already has the selected temperature type and the
                            // entered offset is left out; editing sensors 4 and 7 where only 4
                            // matches leaves [7], so only sensors reading temperature from 7 are
                            // returned.
                            if (s.SensorType == st.ID && s.Offset == long.Parse(this.txtOffset.Text))
                            {
                                curIDs.Remove(s.ID);
                            }
                        }
                    }

                    // The result lists the IDs of all sensors whose TempSensorID is one of the
                    // remaining edited IDs.
                    dependentIDsToUpdate = db.Sensor.Where(s => curIDs.Contains(s.TempSensorID.Value)).Select(s => s.ID).ToList();
                }
            }
            return dependentIDsToUpdate;
        }

        /// <summary>
        /// Returns false only when dependents exist, the new type is not temperature, and the user
        /// answers No; with no dependents, or when switching to a temperature type, it returns true
        /// without asking.
        /// </summary>
        private bool SanityChecks(List<int> dependentIDsToUpdate)
        {
            // This local list shadows the sensors field; it holds the dependent sensors loaded
            // here.
            bool updateDependentSensors = true;
            if (dependentIDsToUpdate.Count > 0)
            {
                bool tempChange = IsChangingToTempSensor();
                if (!tempChange && MessageBox.Show(string.Format(
                    @"There are {0} sensors that are currently set to use temperature readings from the selected sensors. " +
                    @"Do you wish to continue and remove these dependencies? ", dependentIDsToUpdate.Count),
                    "Confirm changes",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // remove orphaned temp sensors
                    List<Sensor> sensors;
                    using (JalvirenDataContext db = Database.CreateDataContext())
                    { 
                        // Loads the dependents in a fresh context so clearing TempSensorID is
                        // tracked and saved by SubmitChanges.
                        sensors = db.Sensor.Where(s => dependentIDsToUpdate.Contains(s.ID)).ToList();
                        foreach (Sensor s in sensors)
                        {
                            s.TempSensorID = null;
                        }

                        db.SubmitChanges();
                    }

                    //let everyone know these guys are updated
                    sensors.ForEach(delegate(Sensor sensor) { Sensor.InvokeSensorUpdate(sensor); });
                    // Notifications use the detached objects after the context is gone, and
                    // RemovedRelations then reports the unlink to the caller.
                    this.mblnRemovedRelations = true;

                    //launch thread to reconvert dependent sensors
                    BackgroundWorker w = new BackgroundWorker();
                    // Reconverts each dependent's data on the worker, since losing its temperature
                    // source changes its engineering units.
                    w.DoWork += delegate(object o, DoWorkEventArgs e)
                    {
                        int idx = 0;
                        foreach(int id in dependentIDsToUpdate)
                        {
                            SensorData.Reconvert(id);
                            idx++;
                        }
                    };
                    // show progress

                    using (ProgressForm pf = new ProgressForm(w))
                    {
                        pf.Text = "Re-converting...";
                        pf.Prompt = "Re-converting engineering units for dependent sensors...";
                        // ShowDialog is modal, so the save continues only after the progress form
                        // closes.
                        pf.ShowDialog();
                    }
                }
                else if (!tempChange)
                {
                    updateDependentSensors = false;
                }
            }

            return updateDependentSensors;
        }

        /// <summary>
        /// Decides in SanityChecks whether dependents stay linked; with a temperature type they are
        /// kept and later reconverted in UpdateSensors.
        /// </summary>
        protected virtual bool IsChangingToTempSensor()
        {
            SensorType type = (SensorType)this.cboSensorType.SelectedItem;
            return type.IsTemperature;
        }

        /// <summary>
        /// Validates all fields on the dialog
        /// </summary>
        /// <returns></returns>
        protected virtual bool ValidateFields()
        {
            bool validConfig = true;

            // Each validator is called before the && with the running result, so every one runs
            // and refreshes its own label even after an earlier failure.
            validConfig = ValidatePollingFrequency();
            
            // verify node input combo box
            validConfig = ValidateInput() && validConfig;

            // verify sensor type combo box
            validConfig = ValidateSensorType() && validConfig;

            // verify wood type combo box
            validConfig = ValidateWoodType() && validConfig;

            // verify custom parameters
            validConfig = ValidateCustomParameters() && validConfig;

            // verify comments
            validConfig = ValidateComments() && validConfig;

            // verify node/input selection
            validConfig = ValidateNodeInput() && validConfig;

            // verify offset
            validConfig = ValidateOffset() && validConfig;
            
            return validConfig;
        }

        /// <summary>
        /// Validate the custom parameters for the selected sensor type
        /// </summary>
        /// <returns>True if valid, False otherwise</returns>
        protected virtual bool ValidateCustomParameters()
        {
            bool validConfig = true;
            // Only the editor currently in use is checked; the quadratic editor takes precedence
            // over the A/B fields.
            if (quadraticEquationEditor.Visible && quadraticEquationEditor.Enabled)
            {
                try
                {
                    double d;
                    // The values are read only to see whether a getter throws; any exception marks
                    // the editor as invalid.
                    d = this.quadraticEquationEditor.SquareMultiplier;
                    d = this.quadraticEquationEditor.LinearMultiplier;
                    d = this.quadraticEquationEditor.Offset;
                    ClearFieldError(this.quadraticEquationEditor);
                }
                catch (Exception)
                {
                    SetFieldError(this.quadraticEquationEditor, "Please enter a valid number");
                    validConfig = false;
                }
            }
            else if (this.numWoodTypeA.Visible && this.numWoodTypeA.Enabled)
            {
                double d = 0;
                // Parsed with the current culture, matching the double.Parse calls in
                // UpdateCustomParameters.
                if (!double.TryParse(this.numWoodTypeA.Text, out d))
                {
                    SetFieldError(this.lblWoodTypeA, "Please enter a valid number");
                    validConfig = false;
                }
                else
                {
                    ClearFieldError(this.lblWoodTypeA);
                }

                if (!double.TryParse(this.numWoodTypeB.Text, out d))
                {
                    SetFieldError(this.lblWoodTypeB, "Please enter a valid number");
                    validConfig = false;
                }
                else
                {
                    ClearFieldError(this.lblWoodTypeB);
                }
            }

            // On success all three are cleared, so an error left on a control that has since been
            // hidden does not stay red.
            if (validConfig)
            {
                ClearFieldError(this.lblWoodTypeA);
                ClearFieldError(this.lblWoodTypeB);
                ClearFieldError(this.quadraticEquationEditor);
            }

            return validConfig;
        }

        /// <summary>
        /// Validate the wood type
        /// </summary>
        /// <returns>True if valid, False otherwise</returns>
        protected virtual bool ValidateWoodType()
        {
            bool validConfig = true;
            // Checked even when the wood type combo is hidden, which is why InitializeValues
            // selects index 0 for non-wood sensors.
            if (this.cboWoodType.SelectedIndex < 0)
            {
                this.SetFieldError(this.lblWoodType, "Please select a wood type");
                validConfig = false;
            }
            else
            {
                this.ClearFieldError(this.lblWoodType);
            }

            return validConfig;
        }

        /// <summary>
        /// Validate input
        /// </summary>
        /// <returns>True if valid, False otherwise</returns>
        protected virtual bool ValidateInput()
        {
            bool validConfig = true;
            if (this.cboInput.SelectedIndex < 0)
            {
                this.SetFieldError(this.lblInput, "Please select an input");
                validConfig = false;
            }
            else
            {
                this.ClearFieldError(this.lblInput);
            }

            return validConfig;
        }

        /// <summary>
        /// Validate Sensor Type
        /// </summary>
        /// <returns>True if valid, False if otherwise</returns>
        protected virtual bool ValidateSensorType()
        {
            bool validConfig = true;
            if (this.cboSensorType.SelectedIndex < 0)
            {
                this.SetFieldError(this.lblSensorType, "No sensor type selected");
                validConfig = false;
            }
            else
            {
                this.ClearFieldError(this.lblSensorType);
            }

            return validConfig;
        }

        /// <summary>
        /// Validate Offset (raw)
        /// </summary>
        /// <returns>True if valid, False otherwise</returns>
        protected virtual bool ValidateOffset()
        {
            bool validConfig = true;
            long l;
            // Only whole numbers pass: "-3" is accepted, while "1.5" and an empty box are
            // rejected, which keeps the later long.Parse calls from failing.
            if (!long.TryParse(this.txtOffset.Text, out l))
            {
                this.SetFieldError(this.lblOffset,
                    "Not a valid number. The value must be an integer (numeric characters only and not a decimal)");
                validConfig = false;
            }
            else
            {
                this.ClearFieldError(this.lblOffset);
            }

            return validConfig;
        }

        /// <summary>
        /// Make sure node/input combination does not already exist
        /// </summary>
        /// <returns></returns>
        protected virtual bool ValidateNodeInput()
        {
            // Clears or sets the node and input labels first, then checks the database only when
            // both have a selection.
            bool validConfig = true;

            //
            // validate node (phyId/id)
            //
            if (this.cboNode.SelectedIndex < 0)
            {
                SetFieldError(lblNode, "No Node selected");
                validConfig = false;
            }
            else
            {
                ClearFieldError(lblNode);
            }

            //
            // validate input
            //
            if (this.cboInput.SelectedIndex < 0)
            {
                this.SetFieldError(lblInput, "No input selected");
                validConfig = false;
            }
            else
            {
                this.ClearFieldError(this.lblInput);
            }

            //
            // validate sensors if both Node and Input have values.
            //
            if (validConfig)
            {
                Node node = (Node)this.cboNode.SelectedItem;
                // The uniqueness check runs only for a new sensor or a single edit; a multi-edit
                // keeps each sensor's own node and input.
                if (this.sensors == null || this.sensors.Count == 1)
                {
                    // Converts the shown input back to the stored byte, so shown 12 is looked up
                    // as 11.
                    byte input = (byte)(((int)this.cboInput.SelectedItem) - 1);

                    // check whether a sensor already exists for the selected node/input
                    this.cmdGetID.Parameters["@nodeId"].Value = node.ID;
                    this.cmdGetID.Parameters["@input"].Value = input;
                    // ExecuteScalar yields null when no row matches, and the nullable cast turns
                    // that into an empty id.
                    int? id = (int?)this.cmdGetID.ExecuteScalar();

                    // Finding the edited sensor's own ID is valid; the labels were already cleared
                    // above, so nothing more is needed.
                    if (id.HasValue)
                    {
                        // make sure that the id found is not the id of the sensor we are currently editing
                        if (this.sensors == null || id.Value != this.sensors[0].ID)
                        {
                            //id was found and it is not for the sensor we are currently editing
                            string msg =
                                string.Format("A sensor is already configured for Node {0} on input {1}", node.PhyID, input + 1);

                            this.SetFieldError(this.lblNode, msg);
                            this.SetFieldError(this.lblInput, msg);
                            validConfig = false;
                        }
                    }
                    else
                    {
                        this.ClearFieldError(lblNode);
                        this.ClearFieldError(lblInput);
                    }
                }
            }
            return validConfig;
        }

        /// <summary>
        /// Validate comments
        /// </summary>
        /// <returns>True if the comments are valid, False otherwise</returns>
        protected virtual bool ValidateComments()
        {
            bool validConfig = true;

            // Exactly 255 characters is accepted; 256 sets the error and reports the current
            // length.
            if (this.txtComments.Text.Length > 255)
            {
                this.SetFieldError(this.lblComments,
                    string.Format("Comments cannot exceed 255 characters. You currently have {0} characters", this.txtComments.Text.Length));
                validConfig = false;
            }
            else
            {
                this.ClearFieldError(this.lblComments);
            }
            return validConfig;
        }


        /// <summary>
        /// Validate polling frequency
        /// </summary>
        /// <returns></returns>
        protected virtual bool ValidatePollingFrequency()
        {
            //
            // the value validated here is controlled NOT by the user. 
            // this value is restricted by a user control.
            //
            return true;
        }
        
        /// <summary>
        /// Sets tooltip and red font to indicate that the field given to the method has an error.
        /// </summary>
        /// <param name="label">The control to apply the error to. This control must be a label</param>
        /// <param name="error">The error text that will be applied</param>
        protected void SetFieldError(Control label, string error)
        {
            // Passing a null or empty error removes the tooltip text and sets the label back to
            // the normal text color.
            this.toolTip.SetToolTip(label, error);
            if (string.IsNullOrEmpty(error))
            {
                label.ForeColor = SystemColors.ControlText;
            }
            else
            {
                label.ForeColor = System.Drawing.Color.Red;
            }

        } // SetFieldError

        /// <summary>
        /// Clears set error for the given field
        /// </summary>
        /// <param name="label">The control to remove the error from. Control must be a label</param>
        protected void ClearFieldError(Control label)
        {
            // Clearing is just setting a null error, so both paths share one color rule.
            this.SetFieldError(label, null);
        } // ClearFieldError
       
        /// <summary>
        /// Holds the record created by UpdateSensors when the dialog was opened for a new sensor;
        /// it stays null after editing existing ones.
        /// </summary>
        public Sensor NewSensor
        {
            get
            {
                return this.newSensor;
            }
        }
        private Sensor newSensor = null;

        /// <summary>
        /// Writes the form's values to every sensor in one data context and submits once; the
        /// caller has already validated fields and resolved dependents.
        /// </summary>
        protected virtual void UpdateSensors(List<int> dependentIDsToUpdate)
        {

            bool blnNew = false;
            
            if (this.sensors == null)
            {
                this.sensors = new List<Sensor>();
            }

            List<int> convertedSensors = new List<int>();

            // A null list was replaced with an empty one just above, so an empty list marks the
            // new case.
            blnNew = this.sensors.Count == 0;

            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                //
                // add new sensor if it doesnt exist
                //
                if (blnNew)
                {
                    //set default offset value so we can guarantee it will not be null when submitted to db
                    this.newSensor = new Sensor();
                    // The new sensor is inserted and added to the list before the loop, so the
                    // same Update* calls fill it in.
                    this.newSensor.Offset = 0;
                    db.Sensor.InsertOnSubmit(this.newSensor);
                    this.sensors.Add((this.newSensor));
                }

                // this will loop twice.
                // the first time is to reconcile all the updates to the sensors object. this
                // will mean detaching all the sensor objects from the parent and reattaching.
                // the second iteration will get a fresh new list of tied to the context.
                // this is needed because some things probably go away when the sensor is submitted.
                // so the 2nd trip through gets the real sensors "as they are now"
                DateTime now = DateTime.UtcNow;
                // A new sensor takes one pass: after the first pass reloaded and run are both
                // true. An existing sensor takes two: the first pass ends by reloading tracked
                // copies, and the second sets run.
                bool reloaded = false;
                bool run = false;
                do
                {
                    // On the first pass of an edit these are the objects passed in; on the second
                    // they are fresh ones tracked by db, so only the second pass's changes reach
                    // SubmitChanges.
                    foreach (Sensor sensor in this.sensors)
                    {
                        // this Boolean is used to determine if the sensor conversion has
                        // been invalidated and we therefore need to reconvert the data.
                        bool invalidateConversion = false;

                        // this Boolean is used to determine if the values are different
                        // - i.e. whether or not the sensor needs updating at all.
                        bool sensorChanged = false;
                        // Each Update* call sits before the || so it runs even after an earlier
                        // change was found.
                        sensorChanged = this.UpdateName(sensor);
                        sensorChanged = this.UpdatePollingFreq(sensor) || sensorChanged;

                        // Offset, sensor type, wood type, custom parameters and temperature sensor
                        // feed invalidateConversion; the other updates only mark the sensor as
                        // changed.
                        sensorChanged = (invalidateConversion = this.UpdateOffset(sensor)) || sensorChanged;

                        sensorChanged = this.UpdateInput(sensor) || sensorChanged;

                        // reloaded is passed as uiChanged, so only the first pass of an existing
                        // sensor assigns the Node object; later passes and new sensors set NodeID.
                        sensorChanged = this.UpdateNode(blnNew, reloaded, sensor) || sensorChanged;

                        sensorChanged = (invalidateConversion = this.UpdateSensorType(sensor) || invalidateConversion) || sensorChanged;

                        sensorChanged = (invalidateConversion = this.UpdateWoodType(sensor) || invalidateConversion) || sensorChanged;

                        sensorChanged = (invalidateConversion = this.UpdateCustomParameters(sensor) || invalidateConversion) || sensorChanged;

                        sensorChanged = this.UpdateComments(sensor) || sensorChanged;

                        sensorChanged = this.UpdatePollingState(sensor) || sensorChanged;

                        sensorChanged = (invalidateConversion = this.UpdateTempSensor(sensor) || invalidateConversion) || sensorChanged;
                    
                        if(sensorChanged) 
                        {
                            // this will force the sensor to be "modified" it this next loop executes
                            sensor.Modified = now;
                        }
                        
                        if (blnNew)
                        {
                            sensor.Created = now;
                        }
                        
                        // Sensors needing reconversion are collected only on the first pass, so a
                        // two-pass edit does not list them twice.
                        if (!reloaded && invalidateConversion)
                        {
                            convertedSensors.Add(sensor.ID);
                        }
                    }

                    // coming out of the first pass, reattach all sensors to the context
                    // to pick up the updated values from the database
                    if (!reloaded)
                    {
                        reloaded = true;
                        if (blnNew)
                        {
                            // dont refresh because there is nothing to refresh
                            run = true;
                        }
                        else
                        {
                            List<int> sensorIds = this.sensors.ConvertAll(delegate(Sensor sensor) { return sensor.ID; });
                            // Reloads the same IDs as tracked entities in db for the second pass.
                            this.sensors = db.Sensor.Where(s => sensorIds.Contains(s.ID)).ToList();
                        }
                    }
                    else
                    {
                        // save the updated second pass
                        run = true;
                    }
                } while (!reloaded || !run);
                // One submit covers the insert or all edits from the final pass.
                db.SubmitChanges();

                //
                // re-convert sensor data if required
                //
                if (convertedSensors.Count > 0 || this.CheckForReconvertOfDependentSensors())
                {
                    using (BackgroundWorker w = new BackgroundWorker())
                    {
                        // This delegate runs on the worker thread;
                        // CheckForReconvertOfDependentSensors marshals its control read back to
                        // the UI thread.
                        w.DoWork += delegate(object o, DoWorkEventArgs e)
                        {
                            for (int i = 0; i < convertedSensors.Count; i++)
                            {
                                SensorData.Reconvert(convertedSensors[i]);
                            }
                            //if this sensor is a temperature sensor we may need to reconvert sensor that rely on it to update their numbers
                            if(CheckForReconvertOfDependentSensors())
                            {
                                dependentIDsToUpdate.ForEach(delegate(int dependentID)
                                {
                                    SensorData.Reconvert(dependentID);
                                });
                            }
                        };

                        using (ProgressForm pf = new ProgressForm(w))
                        {
                            pf.Prompt = "Converting engineering units...";
                            pf.Text = "Converting...";
                            pf.ShowDialog();
                        }
                    }
                }

                    // Existing sensors raise an update for each reloaded object, and a new sensor
                    // raises created with its ID after the submit.
                    if (!blnNew)
                    {
                        this.sensors.ForEach(delegate(Sensor s) { Sensor.InvokeSensorUpdate(s); });

                    }
                    else
                    {
                        Sensor.InvokeSensorCreated(this.sensors[0].ID);

                    }   

                    }
        }

        /// <summary>
        /// Lets CheckForReconvertOfDependentSensors be passed to Control.Invoke.
        /// </summary>
        private delegate bool BoolChecker();
        
        protected virtual bool CheckForReconvertOfDependentSensors()
        {
            bool ret = false;
            // When called from the background worker, the call is re-run on the UI thread and its
            // boxed bool result is unboxed.
            if (this.InvokeRequired)
            {
                ret = (bool)this.Invoke(new BoolChecker(CheckForReconvertOfDependentSensors));
            }
            else
            {
                ret = ((SensorType)this.cboSensorType.SelectedItem).IsTemperature;
            }

            return ret;
        }

        protected virtual bool UpdateName(Sensor sensor)
        {
            // Returns whether the name differed and assigns it only then.
            var val = sensor.Name != this.txtSensorName.Text;
            if (val)
            {
                sensor.Name = this.txtSensorName.Text;
            }

            return val;
        }

        /// <summary>
        /// Returns true only when a new temperature source is assigned, which then invalidates the
        /// sensor's conversion.
        /// </summary>
        protected virtual bool UpdateTempSensor(Sensor sensor)
        {
            bool val = false;

            //IF MULTI EDITING START
            if (this.mspTempSensor.Enabled)
            {
                //if true multi edit a temp comp sensor; otherwise we are single editing
                if (this.sensors.Count == 1 || this.mblnMultiEditTempSensor)
                {
                    //only change temp sensor if User selected sensor in mini sensor picker or we are not in nochange mode
                    if (this.mspTempSensor.Sensor != null || this.sensors.Count == 1 || !this.mblnMultiEditTempNoChange)
                    {
                        // Nullable Equals compares value and null state, so changing null to 5 or
                        // 5 to null both count as a change.
                        if (!(sensor.TempSensorID.Equals(this.mspTempSensor.Sensor)))
                        {
                            sensor.TempSensorID = this.mspTempSensor.Sensor;
                            val = true;
                        }
                    }
                }
            //IF MULTI EDITING END
            }
            else if (!this.mblnMultiEditTempNoChange)
            {
                sensor.TempSensorID = null;
            }

            return val;
        }

        protected virtual bool UpdatePollingState(Sensor sensor)
        {
            bool val = false;
            // An indeterminate check box leaves each sensor's polling state as it was.
            if (this.chkPollingEnabled.CheckState != CheckState.Indeterminate)
            {
                PollingState pollState = this.chkPollingEnabled.Checked ?
                           PollingState.Polling : PollingState.NotPolling;

                if (pollState != sensor.PollingState)
                {
                    sensor.PollingState = pollState;
                    val = true;
                }
            }

            return val;
        }

        protected virtual bool UpdateComments(Sensor sensor)
        {
            // Always assigns the box text; a null Comments with an empty box reports a change and
            // stores an empty string.
            bool val = sensor.Comments != this.txtComments.Text;
            sensor.Comments = this.txtComments.Text;
            return val;
        }

        protected virtual bool UpdateWoodType(Sensor sensor)
        {
            bool val = false;
            // Applies the selected wood type whatever the sensor type, so non-wood sensors get the
            // first wood type that InitializeValues selected.
            if (this.cboWoodType.SelectedItem != null
                    && sensor.WoodTypeID != ((WoodTypes)this.cboWoodType.SelectedItem).ID)
            {
                sensor.WoodTypeID = ((WoodTypes)this.cboWoodType.SelectedItem).ID;
                val = true;
            }

            return val;
        }

        protected virtual bool UpdateSensorType(Sensor sensor)
        {
            bool val = false;
            if (this.cboSensorType.SelectedItem != null)
            {
                byte sType = ((SensorType)this.cboSensorType.SelectedItem).ID;
                if (sensor.SensorType != sType)
                {
                    sensor.SensorType = sType;
                    val = true;
                }
            }

            return val;
        }

        protected virtual bool UpdateNode(bool isNew, bool uiChanged, Sensor sensor)
        {
            bool val = false;
            // The node is compared by ID, so reselecting the same node changes nothing.
            if (this.cboNode.SelectedItem != null
                        && sensor.NodeID != ((Node)this.cboNode.SelectedItem).ID)
            {
                if (!uiChanged && !isNew)
                {
                    sensor.Node = (Node)this.cboNode.SelectedItem;
                }
                else
                {
                    sensor.NodeID = ((Node)this.cboNode.SelectedItem).ID;
                }
                val = true;
            }

            return val;
        }

        protected virtual bool UpdateInput(Sensor sensor)
        {
            bool val = false;
            // Requires an input selection, which validation guarantees; the shown value minus one
            // is stored.
            byte input = (byte)(((int)this.cboInput.SelectedItem) - 1);
            if (input != sensor.Input)
            {
                sensor.Input = input;
                val = true;
            }

            return val;
        }

        protected virtual bool UpdateOffset(Sensor sensor)
        {
            bool val = false;
            // An empty offset leaves the sensor's value alone; otherwise the parsed value is
            // stored, even when it is equal.
            if (!string.IsNullOrEmpty(this.txtOffset.Text))
            {
                val = long.Parse(this.txtOffset.Text) != sensor.Offset;
                sensor.Offset = long.Parse(this.txtOffset.Text);
            }

            return val;
        }

        protected virtual bool UpdatePollingFreq(Sensor sensor)
        {
            bool val = false;
            // The fraction is truncated, so 5 seconds becomes 5000 and 1.5 ms becomes 1.
            int freq = (int)(this.pollingFreq.TotalMilliseconds);
            if (freq != sensor.PollingFreq)
            {
                sensor.PollingFreq = freq;
                val = true;
            }

            return val;
        }

        /// <summary>
        /// Types with neither the quadratic editor nor the A/B fields store zeros, so switching to
        /// such a type clears old custom values and invalidates conversion.
        /// </summary>
        protected virtual bool UpdateCustomParameters(Sensor sensor)
        {
            double cust1 = 0;
            double cust2 = 0;
            double cust3 = 0;

            if (((SensorType)this.cboSensorType.SelectedItem).Type == SensorTypeEnum.QuadraticEquation)
            {
                cust1 = this.quadraticEquationEditor.SquareMultiplier;
                cust2 = this.quadraticEquationEditor.LinearMultiplier;
                cust3 = this.quadraticEquationEditor.Offset;
            }
            else if (this.lblWoodTypeA.Visible)
            {
                cust1 = double.Parse(this.numWoodTypeA.Text);
                cust2 = double.Parse(this.numWoodTypeB.Text);
                // The A/B wood type uses only two parameters, so Custom3 is kept as it is.
                cust3 = sensor.Custom3;
            }

            bool val = !CompareDoubles(cust1, sensor.Custom1) ||
                       !CompareDoubles(cust2, sensor.Custom2) ||
                       !CompareDoubles(cust3, sensor.Custom3);

            if (val)
            {
                sensor.Custom1 = cust1;
                sensor.Custom2 = cust2;
                sensor.Custom3 = cust3;
            }

            return val;
        }

        protected bool CompareDoubles(double a, double b)
        {
            // Uses an absolute tolerance of 1e-7, so 1.00000001 and 1 compare equal and do not
            // count as a change.
            return Math.Abs(a - b) < .0000001;
        }

        /// <summary>
        /// Updates temperature compensation, the wood type pair and the quadratic editor for the
        /// chosen type, then re-derives the A/B fields.
        /// </summary>
        protected virtual void cboSensorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SensorType type = this.cboSensorType.SelectedItem as SensorType;

            this.mspTempSensor.Enabled = type.AllowTempComp;
            // Must come before CheckForCustomWoodType, which reads cboWoodType.Visible.
            this.lblWoodType.Visible = this.cboWoodType.Visible = type.Type == SensorTypeEnum.WoodStation;
            this.quadraticEquationEditor.Visible = type.Type == SensorTypeEnum.QuadraticEquation;
            this.CheckForCustomWoodType();
        }

        protected virtual void CheckForCustomWoodType()
        {
            // With no wood type selected, the A/B fields keep their current visibility.
            if (this.cboWoodType.SelectedIndex >= 0)
            {
                // All four A/B controls share one flag: visible only when the wood type combo is
                // shown and the selected wood type's ID equals WOOD_TYPE_CUSTOM_AB.
                this.lblWoodTypeA.Visible = 
                    this.lblWoodTypeB.Visible =
                    this.numWoodTypeA.Visible =
                    this.numWoodTypeB.Visible =
                    this.cboWoodType.Visible && ((WoodTypes)this.cboWoodType.SelectedItem).ID == WOOD_TYPE_CUSTOM_AB;
            }
        }

        private void cboWoodType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CheckForCustomWoodType();
        }

        /// <summary>
        /// Opens the time span dialog on the current frequency, with zero allowed; only OK replaces
        /// pollingFreq and its link text.
        /// </summary>
        private void llPollingFreq_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (TimeSpanForm f = new TimeSpanForm())
            {
                f.AllowZero = true;
                f.Value = this.pollingFreq;
                f.Prompt = "Select a polling frequency:";
                f.Text = "Polling Frequency";
                if (f.ShowDialog() == DialogResult.OK)
                {
                    this.pollingFreq = f.Value;
                    this.llPollingFreq.Text = this.pollingFreq.UserFriendlyString();
                }
            }
        }

        protected virtual void chkPollingEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // The frequency can be changed only while polling is checked.
            this.llPollingFreq.Enabled = this.chkPollingEnabled.Checked;
        }
    } // SensorConfig
}
