/*
 * A form for editing several sensors at once, built on the single-sensor configuration form.
 * InitializeValues walks every selected sensor, keeps each field's value only while all sensors
 * agree, pre-fills the controls with the shared values, and unticks the apply checkbox of any
 * field whose values differ. Each apply checkbox enables or disables its own field control. The
 * Check helpers turn the equation, wood type, wood parameter and temperature sensor rows on or off
 * to match the sensor type and wood type being applied or already shared. The validation and
 * Update overrides act on a field only while its apply box is ticked, and they never write name,
 * input or node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.Common.Util;
using CALLEMEX.IO;
using System.Data.Linq;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// This is the Sensor Configuration form used to edit several sensors at once.
    /// Only the fields whose apply checkbox is checked are written to the sensors.
    /// </summary>
    public class MultiSensorConfig : SensorConfig
    {
        #region Member Variables

        /// <summary>
        /// Apply checkboxes, one for each editable field. The designer starts every one of them
        /// ticked, and InitializeValues unticks the ones whose values differ across the sensors.
        /// </summary>
        private CheckBox chkApplyType;
        private CheckBox chkApplyWoodType;
        private CheckBox chkApplyPolled;
        private CheckBox chkApplyOffset;
        private CheckBox chkApplyPollingFreq;
        private CheckBox chkApplyTempSensor;
        private CheckBox chkApplyComments;
        private Label lblEquation;
        private Label lblWoodParameters;
        private Label lblPollingFrequency;
        private CheckBox chkApplyEquation;
        private CheckBox chkApplyWoodParams;
        
        /// <summary>
        /// Set by InitializeValues once a node ID turns up a second time among the sensors. After
        /// that the scan stops adding node IDs to its set.
        /// </summary>
        private bool m_sameNode = false;
        /// <summary>
        /// Set by InitializeValues once an input number turns up a second time among the sensors.
        /// The scan then stops adding inputs.
        /// </summary>
        private bool m_sameInput = false;
        /// <summary>
        /// True only when every sensor shares one sensor type and that type is QuadraticPtRh.
        /// CheckCustomSensorType reads it when the type is not being applied.
        /// </summary>
        private bool m_allQuadraticSensorType = false;
        /// <summary>
        /// True only when every sensor shares the Moisture sensor type. CheckForWoodType and
        /// CheckForCustomWoodType read it while the type is not being applied.
        /// </summary>
        private bool m_allMoisture = false;
        /// <summary>
        /// True only when every sensor is Moisture and every one has WOOD_TYPE_CUSTOM_A_B as its
        /// wood type.
        /// </summary>
        private bool m_allCustomWood = false;

        /// <summary>
        /// Wood type ID that makes the A/B wood parameter fields apply. It is compared against both
        /// the sensors' WoodTypeID and the wood type chosen in cboWoodType.
        /// </summary>
        private const int WOOD_TYPE_CUSTOM_A_B = 31;

        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new MultiSensorConfig object.
        /// </summary>
        public MultiSensorConfig()
        {
            // Builds the controls only; no sensor list is handed to the base form.
            InitializeComponent();
        }
        /// <summary>
        /// Creates a new MultiSensorConfig for the specified sensors.
        /// </summary>
        /// <param name="sensors"></param>
        public MultiSensorConfig(List<Sensor> sensors)
            : base(sensors)
        {
            // Hands the sensor list to the base form first, then creates this form's extra apply
            // checkboxes and labels.
            InitializeComponent();
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Reduces every field to one value that all sensors share, or to a marker meaning
        /// "differs". It then fills the controls and apply boxes from the result. With an empty
        /// list the loop never runs, so most fields keep their "differs" markers.
        /// </summary>
        protected override void InitializeValues()
        {
            Dictionary<byte, SensorType> sensorTypes;

            // Init dictionary
            using (JalvirenDataContext dc = JalviRen.Data.Database.CreateDataContext())
            {
                // The type lookup is read-only, so change tracking is switched off. A sensor whose
                // SensorType is missing from this dictionary makes the indexer below throw
                // KeyNotFoundException.
                dc.ObjectTrackingEnabled = false;
                sensorTypes = dc.SensorType.ToDictionary(st => st.ID);
            }

            // Markers for a value that differs: null for name and comments, any negative pollFreq
            // (int.MinValue after a mismatch), -1 for node, type and polled state, -2 for wood
            // type (-1 passes the wood type check below as a shared value), null for offset, input
            // and the custom values. allowTemp is 1 when every type allows temperature
            // compensation, 0 when none do, and -1 when mixed. curTemp is -2 when no sensor has a
            // temperature sensor, -1 when mixed, and otherwise the shared ID.
            string name = null;
            bool first = true;
            int pollFreq = -1;
            string comments = null;
            int nodeID = -1, sensorType = -1, wtID = -2;
            int curPolled = -1;
            long? offset = 0;
            int allowTemp = -1;
            int? curTemp = -2;
            byte? curInput = 0;
            double? curCustom1 = null, curCustom2 = null, curCustom3 = null;

            HashSet<int> nodeIDs = new HashSet<int>();
            HashSet<byte> inputs = new HashSet<byte>();

            // Find out what is same among all sensors
            foreach (Sensor sensor in sensors)
            {
                // The first sensor seeds every tracked value. Each later sensor can only knock a
                // value down to its marker, never restore it.
                if (first)
                {
                    name = sensor.Name;
                    pollFreq = sensor.PollingFreq;
                    offset = sensor.Offset;
                    comments = sensor.Comments;
                    nodeID = sensor.NodeID;
                    sensorType = sensor.SensorType;
                    wtID = sensor.WoodTypeID;
                    curPolled = sensor.State;
                    allowTemp = sensorTypes[sensor.SensorType].AllowTempComp ? 1 : 0;
                    if (allowTemp == 1)
                    {
                        // curTemp stays -2 when the first sensor has no temperature sensor, or
                        // when its type does not allow compensation.
                        if (sensor.TempSensorID.HasValue)
                        {
                            curTemp = sensor.TempSensorID.Value;
                        }
                    }
                    curInput = (byte)sensor.Input;
                    first = false;
                    curCustom1 = sensor.Custom1;
                    curCustom2 = sensor.Custom2;
                    curCustom3 = sensor.Custom3;

                    // Seed the sets that detect a repeated input or node.
                    inputs.Add(sensor.Input);
                    nodeIDs.Add(nodeID);
                }
                else
                {
                    // String != compares the text by value. Two equal names keep the name, and any
                    // mismatch nulls it for good.
                    if (name != sensor.Name)
                    {
                        name = null;
                    }
                    if (pollFreq != sensor.PollingFreq)
                    {
                        pollFreq = int.MinValue;
                    }
                    if (comments != sensor.Comments)
                    {
                        comments = null;
                    }
                    if (nodeID != sensor.NodeID)
                    {
                        nodeID = -1;
                    }

                    // The >= 0 guard keeps -1 from being compared again once the types have
                    // differed.
                    if (sensorType >= 0 && sensorType != sensor.SensorType)
                    {
                        sensorType = -1;
                    }

                    if (wtID != sensor.WoodTypeID)
                    {
                        wtID = -2;
                    }

                    if (curPolled != sensor.State)
                    {
                        curPolled = -1;
                    }

                    if (offset.HasValue && offset.Value != sensor.Offset)
                    {
                        offset = null;
                    }

                    // A sensor whose type disagrees on AllowTempComp turns the flag to mixed (-1).
                    if (allowTemp >= 0)
                    {
                        if (allowTemp != (sensorTypes[sensor.SensorType].AllowTempComp ? 1 : 0))
                        {
                            allowTemp = -1;
                        }
                    }

                    if (curInput.HasValue && curInput.Value != sensor.Input)
                    {
                        curInput = null;
                    }
                    // Example: temperature sensors 5,5 keep 5; null,null keep -2; 5,null and
                    // null,5 both end at -1. A nullable comparison treats a null against 5 as
                    // unequal.
                    if (curTemp >= 0 && curTemp != sensor.TempSensorID)
                    {
                        curTemp = -1;
                    }
                    else if (curTemp == -2 && sensor.TempSensorID != null)
                    {
                        curTemp = -1;
                    }

                    // Once a coefficient differs it becomes null, and later sensors no longer
                    // compare it.
                    if (curCustom1.HasValue && !CompareDoubles(sensor.Custom1, curCustom1.Value))
                    {
                        curCustom1 = null;
                    }
                    if (curCustom2.HasValue && !CompareDoubles(sensor.Custom2, curCustom2.Value))
                    {
                        curCustom2 = null;
                    }
                    if (curCustom3.HasValue && !CompareDoubles(sensor.Custom3, curCustom3.Value))
                    {
                        curCustom3 = null;
                    }

                    // A repeated input sets m_sameInput, and the HashSet then stops growing.
                    if (!m_sameInput)
                    {
                        if (!inputs.Contains(sensor.Input))
                        {
                            inputs.Add(sensor.Input);
                        }
                        else
                        {
                            m_sameInput = true;
                        }
                    }

                    if (!m_sameNode)
                    {
                        if (!nodeIDs.Contains(sensor.NodeID))
                        {
                            nodeIDs.Add(sensor.NodeID);
                        }
                        else
                        {
                            m_sameNode = true;
                        }
                    }
                }
            }

            

            // The type-based flags are set only when every sensor shares one type. m_allCustomWood
            // also needs one shared custom wood type.
            if (sensorType >= 0)
            {
                SensorTypeEnum type = (SensorTypeEnum)sensorType;
                if (type == SensorTypeEnum.QuadraticPtRh)
                {
                    m_allQuadraticSensorType = true;
                }
                else if (type == SensorTypeEnum.Moisture)
                {
                    m_allMoisture = true;
                    if (wtID == WOOD_TYPE_CUSTOM_A_B)
                    {
                        m_allCustomWood = true;
                    }
                }
            }

            // Quadratic sensors: the equation is pre-filled only when all three coefficients
            // agree. Otherwise its apply box is unticked so the differing coefficients are left
            // alone. Wood parameters never apply to this type.
            if (m_allQuadraticSensorType)
            {
                // Config for equation
                chkApplyEquation.Enabled = true;
                if (curCustom1.HasValue && curCustom2.HasValue && curCustom3.HasValue)
                {
                    quadraticEquationEditor.SquareMultiplier = curCustom1.Value;
                    quadraticEquationEditor.LinearMultiplier = curCustom2.Value;
                    quadraticEquationEditor.Offset = curCustom3.Value;
                }
                else
                {
                    chkApplyEquation.Checked = false;
                }
                chkApplyWoodParams.Checked = false;
                chkApplyWoodParams.Enabled = false;
            }
            else
            {
                chkApplyEquation.Enabled = false;
                chkApplyEquation.Checked = false;

                // Moisture sensors that share the custom wood type show the shared A and B values
                // (Custom1 and Custom2), and their box is ticked. If A or B differ, the box is
                // unticked.
                if (m_allMoisture && m_allCustomWood)
                {
                    // Config for wood param
                    if (curCustom1.HasValue && curCustom2.HasValue)
                    {
                        numWoodTypeA.Text = curCustom1.Value.ToString();
                        numWoodTypeB.Text = curCustom2.Value.ToString();
                        chkApplyWoodParams.Checked = true;
                    }
                    else
                    {
                        chkApplyWoodParams.Checked = false;
                    }
                }
                else
                {
                    chkApplyWoodParams.Enabled = false;
                    chkApplyWoodParams.Checked = false;
                }
            }

            // Config for polling freq.
            this.pollingFreq = pollFreq >= 0 ? TimeSpan.FromMilliseconds(pollFreq) : TimeSpan.FromSeconds(5);
            llPollingFreq.Text = pollingFreq.UserFriendlyString();
            if (pollFreq < 0)
            {
                chkApplyPollingFreq.Checked = false;
            }
            else
            {
                llPollingFreq.Enabled = true;
            }

            // Config for Offset
            txtOffset.Text = (offset != null) ? offset.Value.ToString() : string.Empty;
            if (offset == null)
            {
                chkApplyOffset.Checked = false;
            }

            // comments is null both when the sensors differ and when the shared value itself is
            // null. Either way apply is unticked.
            txtComments.Text = string.IsNullOrEmpty(comments) ? string.Empty : comments;
            if (comments == null)
            {
                chkApplyComments.Checked = false;
            }

            // Select the combo item whose ID matches the shared type. If no item matches, the
            // selection is left as it was.
            if (sensorType >= 0)
            {
                for (int i = 0; i < cboSensorType.Items.Count; i++)
                {
                    if (((SensorType)cboSensorType.Items[i]).ID == sensorType)
                    {
                        cboSensorType.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                chkApplyType.Checked = false;
            }

            // Any wood type ID of -1 or above is a shared value. Only -2 means the sensors differ.
            if (wtID >= -1)
            {
                for (int i = 0; i < cboWoodType.Items.Count; i++)
                {
                    if (((JalviRen.DB.WoodTypes)cboWoodType.Items[i]).ID == wtID)
                    {
                        cboWoodType.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                chkApplyWoodType.Checked = false;
            }

            // A shared polling state is shown in chkPollingEnabled, and its apply box is ticked. A
            // mixed state unticks it.
            if (curPolled == -1)
            {
                chkApplyPolled.Checked = false;
            }
            else
            {
                chkPollingEnabled.CheckState = (PollingState)curPolled == PollingState.Polling ?
                    CheckState.Checked : CheckState.Unchecked;
                chkApplyPolled.Checked = true;
            }

            // Every type allows compensation. A shared temperature sensor is pre-selected. When
            // none has one, the picker is cleared. When they differ, apply is unticked.
            if (allowTemp == 1)
            {
                if (curTemp >= 0)
                {
                    chkApplyTempSensor.Checked = true;
                    mspTempSensor.Sensor = curTemp;
                }
                else if (curTemp == -2)
                {
                    mspTempSensor.Sensor = null;
                }
                else if (curTemp == -1)
                {
                    chkApplyTempSensor.Checked = false;
                }

                // Tells CheckAllowTempComp that the temperature row may be enabled while the type
                // is not being applied.
                mblnMultiEditTempSensor = true;
            }
            else
            {
                chkApplyTempSensor.Checked = false;
                chkApplyTempSensor.Enabled = false;
                mspTempSensor.Sensor = null;

                // Mixed types: UpdateTempSensor reads this flag so that an empty picker leaves
                // each sensor's temperature sensor unchanged.
                if (allowTemp == -1)
                {
                    mblnMultiEditTempNoChange = true;
                }
            }

            // These run last because they read the apply boxes and the m_all flags set above.
            CheckCustomSensorType();
            CheckForCustomWoodType();
        }

        /// <summary>
        /// A new type choice refreshes the dependent rows. CheckForCustomWoodType runs after
        /// CheckForWoodType because it reads chkApplyWoodType, which CheckForWoodType may untick.
        /// </summary>
        protected override void cboSensorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckAllowTempComp();
            CheckCustomSensorType();
            CheckForWoodType();
            CheckForCustomWoodType();
        }

        /// <summary>
        /// When the sensor type is being applied, returns the IDs of sensors whose temperature
        /// sensor is one of the edited sensors. Otherwise it returns an empty list.
        /// </summary>
        protected override List<int> GetDependentIDsToUpdate()
        {
            List<int> dependentIDs = new List<int>();
            if (sensors != null
                && chkApplyType.Checked)
            {
                using(JalvirenDataContext dc = JalviRen.Data.Database.CreateDataContext())
                {
                    var selectedSensorType = (SensorType)cboSensorType.SelectedItem;
                    // Example: editing sensors 3 and 4, which already have the chosen temperature
                    // type and keep their offsets. Both are removed here, so nothing depending on
                    // them is returned.
                    var curIDs = sensors.ConvertAll<int>(s => s.ID);

                    // A temperature sensor that keeps its type and offset does not change its
                    // readings, so its dependents are left out. An offset that is not applied
                    // is kept; an applied one must parse as a long, otherwise long.Parse throws.
                    if (selectedSensorType.IsTemperature)
                    {
                        foreach (var s in sensors)
                        {
                            if (s.SensorType == selectedSensorType.ID
                                && (!chkApplyOffset.Checked || s.Offset == long.Parse(txtOffset.Text)))
                            {
                                curIDs.Remove(s.ID);
                            }
                        }
                    }
                    dependentIDs = dc.Sensor.Where(s => curIDs.Contains(s.TempSensorID.Value))
                        .Select(s => s.ID).ToList();
                }
            }
            return dependentIDs;
        }

        /// <summary>
        /// Dependents are reconverted only when the type box is ticked and the base form also asks
        /// for it.
        /// </summary>
        protected override bool CheckForReconvertOfDependentSensors()
        {
            return chkApplyType.Checked && base.CheckForReconvertOfDependentSensors();
        }

        /// <summary>
        /// If the type is not being applied, the temperature box follows mblnMultiEditTempSensor.
        /// If it is being applied, the box follows the chosen type's AllowTempComp. A disabled box
        /// is also unticked, so UpdateTempSensor takes its "not applied" path.
        /// </summary>
        private void CheckAllowTempComp()
        {
            SensorType selectedSensorType = cboSensorType.SelectedItem as SensorType;
            chkApplyTempSensor.Enabled = (!chkApplyType.Checked && mblnMultiEditTempSensor)
                                         || (chkApplyType.Checked && selectedSensorType != null &&
                                             selectedSensorType.AllowTempComp);
            if (!chkApplyTempSensor.Enabled)
            {
                chkApplyTempSensor.Checked = false;
            }
        }

        /// <summary>
        /// &amp;= always calls the validator on its right, so every ticked field is checked and all
        /// of their errors are shown together.
        /// </summary>
        protected override bool ValidateFields()
        {
            bool valid = true;
            if (chkApplyPollingFreq.Checked)
            {
                valid &= ValidatePollingFrequency();
            }
            if (chkApplyType.Checked)
            {
                valid &= ValidateSensorType();
            }
            if (chkApplyWoodType.Checked)
            {
                valid &= ValidateWoodType();
            }
            if (chkApplyComments.Checked)
            {
                valid &= ValidateComments();
            }
            if (chkApplyWoodParams.Checked
                || chkApplyEquation.Checked)
            {
                valid &= ValidateCustomParameters();
            }
            if (chkApplyOffset.Checked)
            {
                valid &= ValidateOffset();
            }

            return valid;
        }

        /// <summary>
        /// The equation takes precedence over the wood parameters. Reading the editor's three
        /// properties makes it parse its input, and any exception marks it invalid.
        /// </summary>
        protected override bool ValidateCustomParameters()
        {
            bool valid = true;
            if (chkApplyEquation.Checked)
            {
                try
                {
                    double squareMultiplier = quadraticEquationEditor.SquareMultiplier;
                    double linearMultiplier = quadraticEquationEditor.LinearMultiplier;
                    double offset = quadraticEquationEditor.Offset;
                    ClearFieldError(quadraticEquationEditor);
                }
                catch (Exception)
                {
                    SetFieldError(quadraticEquationEditor, "Please enter a valid number");
                    valid = false;
                }
            }
            else if (chkApplyWoodParams.Checked)
            {
                double d = 0;
                if (!double.TryParse(numWoodTypeA.Text, out d))
                {
                    SetFieldError(lblWoodTypeA, "Please enter a valid number");
                    valid = false;
                }
                else
                {
                    ClearFieldError(lblWoodTypeA);
                }

                if (!double.TryParse(numWoodTypeB.Text, out d))
                {
                    SetFieldError(lblWoodTypeB, "Please enter a valid number");
                    valid = false;
                }
                else
                {
                    ClearFieldError(lblWoodTypeB);
                }
            }

            // On success, all three error markers are cleared, including the one for the mode that
            // is not ticked, so stale errors disappear.
            if (valid)
            {
                ClearFieldError(lblWoodTypeA);
                ClearFieldError(lblWoodTypeB);
                ClearFieldError(quadraticEquationEditor);
            }

            return valid;
        }
        /// <summary>
        /// The name is never multi-edited.
        /// </summary>
        protected override bool UpdateName(Sensor sensor)
        {
            return false;
        }
        /// <summary>
        /// The &amp;&amp; short-circuits, so the base update runs, and can touch the sensor, only
        /// while the apply box is ticked. The same holds for the other gated Update overrides
        /// below.
        /// </summary>
        protected override bool UpdateComments(Sensor sensor)
        {
            return chkApplyComments.Checked && base.UpdateComments(sensor);
        }
        protected override bool UpdateInput(Sensor sensor)
        {
            return false; // nothing to do, inputs can never be multi-edited
        }
        /// <summary>
        /// The node is never changed from this form.
        /// </summary>
        protected override bool UpdateNode(bool isNew, bool uiChanged, Sensor sensor)
        {
            return false;
        }
        protected override bool UpdateOffset(Sensor sensor)
        {
            return chkApplyOffset.Checked && base.UpdateOffset(sensor);
        }
        protected override bool UpdatePollingFreq(Sensor sensor)
        {
            return chkApplyPollingFreq.Checked && base.UpdatePollingFreq(sensor);
        }

        protected override bool UpdatePollingState(Sensor sensor)
        {
            return chkApplyPolled.Checked && base.UpdatePollingState(sensor);
        }

        /// <summary>
        /// With the box ticked, the picker's value is written unless it is empty while
        /// mblnMultiEditTempNoChange is set. Equals on the nullable IDs treats null against null as
        /// unchanged. With the box unticked, a temperature sensor is cleared only when the type
        /// being applied does not allow compensation.
        /// </summary>
        protected override bool UpdateTempSensor(Sensor sensor)
        {
            bool changed = false;
            if (chkApplyTempSensor.Checked)
            {
                if (mspTempSensor.Sensor.HasValue || !mblnMultiEditTempNoChange)
                {
                    if (!sensor.TempSensorID.Equals(mspTempSensor.Sensor))
                    {
                        sensor.TempSensorID = mspTempSensor.Sensor;
                        changed = true;
                    }
                }
            }
            else if(sensor.TempSensorID != null 
                && chkApplyType.Checked 
                && ((SensorType)cboSensorType.SelectedItem).AllowTempComp == false)
            {
                // We are changing the sensor type of this sensor, and the temperature
                // sensor is not compatible with the new sensor type, so we clear it
                sensor.TempSensorID = null;
                changed = true;
            }
            return changed;
        }

        protected override bool UpdateSensorType(Sensor sensor)
        {
            return chkApplyType.Checked && base.UpdateSensorType(sensor);
        }

        protected override bool UpdateWoodType(Sensor sensor)
        {
            return chkApplyWoodType.Checked && base.UpdateWoodType(sensor);
        }

        /// <summary>
        /// The equation writes all three coefficients. The wood parameters write A and B and keep
        /// the sensor's own Custom3. double.Parse counts on ValidateCustomParameters having
        /// accepted both texts. The sensor is written, and true is returned, only when at least one
        /// coefficient differs under CompareDoubles.
        /// </summary>
        protected override bool UpdateCustomParameters(Sensor sensor)
        {
            double custom1 = 0, custom2 = 0, custom3 = 0;
            if (chkApplyEquation.Checked)
            {
                custom1 = quadraticEquationEditor.SquareMultiplier;
                custom2 = quadraticEquationEditor.LinearMultiplier;
                custom3 = quadraticEquationEditor.Offset;
            }
            else if (chkApplyWoodParams.Checked)
            {
                custom1 = double.Parse(numWoodTypeA.Text);
                custom2 = double.Parse(numWoodTypeB.Text);
                custom3 = sensor.Custom3; // this wasn't changed
            }
            else
            {
                // Neither box is ticked: the sensors keep their own coefficients.
                return false;
            }

            bool changed = !CompareDoubles(custom1, sensor.Custom1)
                || !CompareDoubles(custom2, sensor.Custom2)
                || !CompareDoubles(custom3, sensor.Custom3);

            if (changed)
            {
                sensor.Custom1 = custom1;
                sensor.Custom2 = custom2;
                sensor.Custom3 = custom3;
            }

            return changed;
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Maps an apply checkbox, or the label beside it, to that field's checkbox, label and edit
        /// control. The wood parameter row maps to numWoodTypeA only; chkApply_CheckedChanged keeps
        /// numWoodTypeB in step with it. Any sender that is not listed throws
        /// NotImplementedException.
        /// </summary>
        private void GetFieldControls(object sender, out CheckBox checkbox, out Label label, out Control control)
        {
            if (sender.Equals(chkApplyType) || sender.Equals(lblSensorType))
            {
                checkbox = chkApplyType;
                label = lblSensorType;
                control = cboSensorType;
            }
            else if (sender.Equals(chkApplyWoodType) || sender.Equals(lblWoodType))
            {
                checkbox = chkApplyWoodType;
                label = lblWoodType;
                control = cboWoodType;
            }
            else if (sender.Equals(chkApplyPolled) || sender.Equals(lblPolling))
            {
                checkbox = chkApplyPolled;
                label = lblPolling;
                control = chkPollingEnabled;
            }
            else if (sender.Equals(chkApplyOffset) || sender.Equals(lblOffset))
            {
                checkbox = chkApplyOffset;
                label = lblOffset;
                control = txtOffset;
            }
            else if (sender.Equals(chkApplyPollingFreq) || sender.Equals(lblPollingFrequency))
            {
                checkbox = chkApplyPollingFreq;
                label = lblPollingFrequency;
                control = llPollingFreq;
            }
            else if (sender.Equals(chkApplyTempSensor) || sender.Equals(lblTempSensor))
            {
                checkbox = chkApplyTempSensor;
                label = lblTempSensor;
                control = mspTempSensor;
            }
            else if (sender.Equals(chkApplyComments) || sender.Equals(lblComments))
            {
                checkbox = chkApplyComments;
                label = lblComments;
                control = txtComments;
            }
            else if (sender.Equals(chkApplyWoodParams) || sender.Equals(lblWoodParameters))
            {
                checkbox = chkApplyWoodParams;
                label = lblWoodParameters;
                control = numWoodTypeA;
            }
            else if (sender.Equals(chkApplyEquation) || sender.Equals(lblEquation))
            {
                checkbox = chkApplyEquation;
                label = lblEquation;
                control = quadraticEquationEditor;
            }
            else
                throw new NotImplementedException("Could not map event to a sensor field");
        }

        /// <summary>
        /// Clicking a label toggles its checkbox only while that checkbox is enabled. The resulting
        /// CheckedChanged event does the rest.
        /// </summary>
        private void lblApply_Click(object sender, EventArgs e)
        {
            CheckBox originatingCheckbox; Label originatingLabel; Control originatingControl;
            GetFieldControls(sender, out originatingCheckbox, out originatingLabel, out originatingControl);
            if (originatingCheckbox.Enabled)
                originatingCheckbox.Checked = !originatingCheckbox.Checked;
        }

        /// <summary>
        /// Ticking or unticking an apply box enables or disables its control. Changing the type box
        /// reruns the row checks in the same order as cboSensorType_SelectedIndexChanged. Changing
        /// the wood type box refreshes only the custom wood row.
        /// </summary>
        private void chkApply_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox originatingCheckbox; Label originatingLabel; Control originatingControl;
            GetFieldControls(sender, out originatingCheckbox, out originatingLabel, out originatingControl);
            originatingControl.Enabled = originatingCheckbox.Checked;

            if (originatingControl.Equals(this.numWoodTypeA))
            {
                // Make wood type B automatically binded..
                this.numWoodTypeB.Enabled = this.numWoodTypeA.Enabled;
            }


            if (originatingCheckbox.Equals(chkApplyType))
            {
                CheckAllowTempComp();
                CheckCustomSensorType();
                CheckForWoodType();
                CheckForCustomWoodType();
            }
            else if (originatingCheckbox.Equals(chkApplyWoodType))
            {
                CheckForCustomWoodType();
            }
        }

        /// <summary>
        /// The wood type row is usable only for moisture sensors. While the type is not being
        /// applied, that means every sensor already being Moisture. While it is being applied, it
        /// means the chosen type is Moisture. A disabled row is also unticked.
        /// </summary>
        private void CheckForWoodType()
        {
            if (!chkApplyType.Checked)
            {
                // Not applying type, if all the sensors are the same type, the check if all are moisture
                if (m_allMoisture)
                {
                    lblWoodType.Enabled = chkApplyWoodType.Enabled = true;
                }
                else
                {
                    // Not all the selected sensors are the same type, so we have to disable 
                    chkApplyWoodType.Checked = chkApplyWoodType.Enabled = lblWoodType.Enabled = false;
                }
            }
            else
            {
                // Type is changing
                SensorType selectedSensorType = (SensorType)cboSensorType.SelectedItem;
                if (selectedSensorType != null)
                {
                    lblWoodType.Enabled = chkApplyWoodType.Enabled = (selectedSensorType.Type == SensorTypeEnum.Moisture);
                    if (!chkApplyWoodType.Enabled)
                    {
                        chkApplyWoodType.Checked = false;
                    }
                }
                else
                {
                    chkApplyWoodType.Checked = chkApplyWoodType.Enabled = lblWoodType.Enabled = false;
                }
            }
        }

        /// <summary>
        /// check means the custom wood type is being applied, and unCheck means some other wood
        /// type is. The row is enabled in three cases: a moisture type is applied and the sensors
        /// are already custom (unless another wood type is applied), or the custom wood type is
        /// chosen; the type is unchanged, all sensors are moisture, and custom wood is applied; or
        /// nothing about type or wood type is applied and all sensors are already custom.
        /// </summary>
        protected override void CheckForCustomWoodType()
        {
            bool enable = false;
            SensorType selectedSensorType = (SensorType)cboSensorType.SelectedItem;
            JalviRen.DB.WoodTypes selectedWoodType = (JalviRen.DB.WoodTypes)cboWoodType.SelectedItem;
            bool check = chkApplyWoodType.Checked && (selectedWoodType != null && selectedWoodType.ID == WOOD_TYPE_CUSTOM_A_B);
            bool unCheck = chkApplyWoodType.Checked && !check;
            if (chkApplyType.Checked
                && selectedSensorType != null
                && selectedSensorType.Type == SensorTypeEnum.Moisture)
            {
                // applying it as a moisture sensor type
                // if it is already custom, we don't want to uncheck
                if ((m_allCustomWood && !unCheck) || check)
                {
                    enable = true;
                }
            }
            else if (!chkApplyType.Checked
                && m_allMoisture 
                && check)
            {
                enable = true;

                // We're applying the custom wood type to the sensors we _did_ choose
            }
            else if (!chkApplyType.Checked                
                && !chkApplyWoodType.Checked
                && m_allCustomWood)
            {
                // we're not applying wood type or sensor type, but they're all custom, but since 
                // we aren't changing the wood type, chkApplyWoodParams it is
                enable = true;
            }

            // The checkbox itself is enabled only when the sensors are already custom. Example:
            // all-moisture sensors without custom wood that are switched to the custom wood type
            // get the box disabled but ticked. Its CheckedChanged event then enables the A and B
            // fields, so values must be entered.
            if (enable)
            {
                // Applying to the machines we selected..
                chkApplyWoodParams.Enabled = m_allCustomWood;
                lblWoodParameters.Enabled = true;
                if (check)
                {
                    chkApplyWoodParams.Checked = lblWoodTypeA.Enabled = lblWoodTypeB.Enabled = true;
                }
            }
            else 
            {
                // The chained assignment runs right to left, so every control here ends disabled
                // and the box ends unticked.
                numWoodTypeA.Enabled = numWoodTypeB.Enabled
                    = lblWoodTypeA.Enabled = lblWoodTypeB.Enabled
                    = lblWoodParameters.Enabled 
                    = chkApplyWoodParams.Enabled 
                    = chkApplyWoodParams.Checked = false;
            }
            
        }

        /// <summary>
        /// The equation row is usable only for QuadraticPtRh: the chosen type when the type is
        /// being applied, otherwise the type all sensors already share. A disabled row is unticked.
        /// </summary>
        private void CheckCustomSensorType()
        {
            bool enable = false;
            if (chkApplyType.Checked)
            {
                enable = cboSensorType.SelectedIndex >= 0
                         && ((SensorType) cboSensorType.SelectedItem).Type == SensorTypeEnum.QuadraticPtRh;
            }
            else
            {
                enable = m_allQuadraticSensorType;
            }

            chkApplyEquation.Enabled = lblEquation.Enabled = enable;
            if (!enable)
            {
                chkApplyEquation.Checked = false;
            }
        }

        /// <summary>
        /// The polling frequency can be applied only while polling is ticked. Unticking polling
        /// also unticks the frequency's apply box.
        /// </summary>
        protected override void chkPollingEnabled_CheckedChanged(object sender, EventArgs e)
        {
            chkApplyPollingFreq.Enabled = chkPollingEnabled.Checked;
            if (!chkPollingEnabled.Checked)
            {
                chkApplyPollingFreq.Checked = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code
        /// <summary>
        /// Moves the base form's controls into a single column and hides the name, node and input
        /// controls. It adds the apply checkboxes, all ticked and wired to chkApply_CheckedChanged,
        /// and their labels, which are wired to lblApply_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiSensorConfig));
            this.chkApplyType = new System.Windows.Forms.CheckBox();
            this.chkApplyWoodType = new System.Windows.Forms.CheckBox();
            this.chkApplyPolled = new System.Windows.Forms.CheckBox();
            this.chkApplyOffset = new System.Windows.Forms.CheckBox();
            this.chkApplyPollingFreq = new System.Windows.Forms.CheckBox();
            this.chkApplyTempSensor = new System.Windows.Forms.CheckBox();
            this.chkApplyComments = new System.Windows.Forms.CheckBox();
            this.chkApplyEquation = new System.Windows.Forms.CheckBox();
            this.chkApplyWoodParams = new System.Windows.Forms.CheckBox();
            this.lblEquation = new System.Windows.Forms.Label();
            this.lblWoodParameters = new System.Windows.Forms.Label();
            this.lblPollingFrequency = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSensorName
            // 
            this.lblSensorName.Location = new System.Drawing.Point(66, 244);
            this.lblSensorName.TabIndex = 1;
            this.lblSensorName.Visible = false;
            // 
            // lblSensorType
            // 
            this.lblSensorType.Location = new System.Drawing.Point(42, 18);
            this.lblSensorType.TabIndex = 4;
            this.lblSensorType.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // lblPolling
            // 
            this.lblPolling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPolling.Location = new System.Drawing.Point(42, 146);
            this.lblPolling.TabIndex = 22;
            this.lblPolling.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // txtSensorName
            // 
            this.txtSensorName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtSensorName.Location = new System.Drawing.Point(16, 314);
            this.txtSensorName.Size = new System.Drawing.Size(85, 20);
            this.txtSensorName.TabIndex = 2;
            this.txtSensorName.Visible = false;
            // 
            // chkPollingEnabled
            // 
            this.chkPollingEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkPollingEnabled.Location = new System.Drawing.Point(136, 141);
            this.chkPollingEnabled.TabIndex = 23;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(366, 375);
            this.btnCancel.TabIndex = 35;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(271, 375);
            this.btnSave.TabIndex = 34;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(22, 335);
            this.lblDescription.Size = new System.Drawing.Size(433, 37);
            this.lblDescription.TabIndex = 33;
            // 
            // lblWoodType
            // 
            this.lblWoodType.Location = new System.Drawing.Point(42, 68);
            this.lblWoodType.TabIndex = 10;
            this.lblWoodType.Visible = true;
            this.lblWoodType.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // lblComments
            // 
            this.lblComments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblComments.Location = new System.Drawing.Point(42, 223);
            this.lblComments.TabIndex = 31;
            this.lblComments.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // cboWoodType
            // 
            this.cboWoodType.Location = new System.Drawing.Point(136, 62);
            this.cboWoodType.Size = new System.Drawing.Size(319, 21);
            this.cboWoodType.TabIndex = 11;
            this.cboWoodType.Visible = true;
            // 
            // lblNode
            // 
            this.lblNode.Location = new System.Drawing.Point(47, 236);
            this.lblNode.Visible = false;
            this.lblNode.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // cboNode
            // 
            this.cboNode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cboNode.Location = new System.Drawing.Point(16, 287);
            this.cboNode.Size = new System.Drawing.Size(85, 21);
            this.cboNode.Visible = false;
            // 
            // lblInput
            // 
            this.lblInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblInput.Location = new System.Drawing.Point(16, 244);
            this.lblInput.Visible = false;
            this.lblInput.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // cboInput
            // 
            this.cboInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cboInput.Location = new System.Drawing.Point(16, 260);
            this.cboInput.Size = new System.Drawing.Size(85, 21);
            this.cboInput.Visible = false;
            // 
            // lblOffset
            // 
            this.lblOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOffset.Location = new System.Drawing.Point(42, 121);
            this.lblOffset.TabIndex = 19;
            this.lblOffset.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // txtOffset
            // 
            this.txtOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtOffset.Location = new System.Drawing.Point(136, 115);
            this.txtOffset.TabIndex = 20;
            // 
            // lblTempSensor
            // 
            this.lblTempSensor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTempSensor.Location = new System.Drawing.Point(42, 197);
            this.lblTempSensor.TabIndex = 28;
            this.lblTempSensor.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // txtComments
            // 
            this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComments.Location = new System.Drawing.Point(136, 216);
            this.txtComments.Size = new System.Drawing.Size(319, 104);
            this.txtComments.TabIndex = 32;
            // 
            // cboSensorType
            // 
            this.cboSensorType.Location = new System.Drawing.Point(136, 12);
            this.cboSensorType.Size = new System.Drawing.Size(319, 21);
            this.cboSensorType.TabIndex = 5;
            // 
            // mspTempSensor
            // 
            this.mspTempSensor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mspTempSensor.Location = new System.Drawing.Point(136, 190);
            this.mspTempSensor.Size = new System.Drawing.Size(319, 20);
            this.mspTempSensor.TabIndex = 29;
            // 
            // llPollingFreq
            // 
            this.llPollingFreq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.llPollingFreq.Location = new System.Drawing.Point(137, 169);
            this.llPollingFreq.TabIndex = 26;
            // 
            // quadraticEquationEditor
            // 
            this.quadraticEquationEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.quadraticEquationEditor.Location = new System.Drawing.Point(135, 37);
            this.quadraticEquationEditor.TabIndex = 8;
            // 
            // lblWoodTypeA
            // 
            this.lblWoodTypeA.Location = new System.Drawing.Point(137, 92);
            this.lblWoodTypeA.TabIndex = 14;
            // 
            // numWoodTypeA
            // 
            this.numWoodTypeA.Location = new System.Drawing.Point(160, 89);
            this.numWoodTypeA.TabIndex = 15;
            // 
            // lblWoodTypeB
            // 
            this.lblWoodTypeB.Location = new System.Drawing.Point(320, 92);
            this.lblWoodTypeB.TabIndex = 16;
            // 
            // numWoodTypeB
            // 
            this.numWoodTypeB.Location = new System.Drawing.Point(343, 89);
            this.numWoodTypeB.Size = new System.Drawing.Size(112, 20);
            this.numWoodTypeB.TabIndex = 17;
            // 
            // chkApplyType
            // 
            this.chkApplyType.AutoSize = true;
            this.chkApplyType.Checked = true;
            this.chkApplyType.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyType.Location = new System.Drawing.Point(16, 18);
            this.chkApplyType.Name = "chkApplyType";
            this.chkApplyType.Size = new System.Drawing.Size(15, 14);
            this.chkApplyType.TabIndex = 3;
            this.chkApplyType.UseVisualStyleBackColor = true;
            this.chkApplyType.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyWoodType
            // 
            this.chkApplyWoodType.AutoSize = true;
            this.chkApplyWoodType.Checked = true;
            this.chkApplyWoodType.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyWoodType.Location = new System.Drawing.Point(16, 68);
            this.chkApplyWoodType.Name = "chkApplyWoodType";
            this.chkApplyWoodType.Size = new System.Drawing.Size(15, 14);
            this.chkApplyWoodType.TabIndex = 9;
            this.chkApplyWoodType.UseVisualStyleBackColor = true;
            this.chkApplyWoodType.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyPolled
            // 
            this.chkApplyPolled.AutoSize = true;
            this.chkApplyPolled.Checked = true;
            this.chkApplyPolled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyPolled.Location = new System.Drawing.Point(16, 146);
            this.chkApplyPolled.Name = "chkApplyPolled";
            this.chkApplyPolled.Size = new System.Drawing.Size(15, 14);
            this.chkApplyPolled.TabIndex = 21;
            this.chkApplyPolled.UseVisualStyleBackColor = true;
            this.chkApplyPolled.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyOffset
            // 
            this.chkApplyOffset.AutoSize = true;
            this.chkApplyOffset.Checked = true;
            this.chkApplyOffset.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyOffset.Location = new System.Drawing.Point(16, 121);
            this.chkApplyOffset.Name = "chkApplyOffset";
            this.chkApplyOffset.Size = new System.Drawing.Size(15, 14);
            this.chkApplyOffset.TabIndex = 18;
            this.chkApplyOffset.UseVisualStyleBackColor = true;
            this.chkApplyOffset.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyPollingFreq
            // 
            this.chkApplyPollingFreq.AutoSize = true;
            this.chkApplyPollingFreq.Checked = true;
            this.chkApplyPollingFreq.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyPollingFreq.Location = new System.Drawing.Point(16, 171);
            this.chkApplyPollingFreq.Name = "chkApplyPollingFreq";
            this.chkApplyPollingFreq.Size = new System.Drawing.Size(15, 14);
            this.chkApplyPollingFreq.TabIndex = 24;
            this.chkApplyPollingFreq.UseVisualStyleBackColor = true;
            this.chkApplyPollingFreq.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyTempSensor
            // 
            this.chkApplyTempSensor.AutoSize = true;
            this.chkApplyTempSensor.Checked = true;
            this.chkApplyTempSensor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyTempSensor.Location = new System.Drawing.Point(16, 197);
            this.chkApplyTempSensor.Name = "chkApplyTempSensor";
            this.chkApplyTempSensor.Size = new System.Drawing.Size(15, 14);
            this.chkApplyTempSensor.TabIndex = 27;
            this.chkApplyTempSensor.UseVisualStyleBackColor = true;
            this.chkApplyTempSensor.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyComments
            // 
            this.chkApplyComments.AutoSize = true;
            this.chkApplyComments.Checked = true;
            this.chkApplyComments.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyComments.Location = new System.Drawing.Point(16, 222);
            this.chkApplyComments.Name = "chkApplyComments";
            this.chkApplyComments.Size = new System.Drawing.Size(15, 14);
            this.chkApplyComments.TabIndex = 30;
            this.chkApplyComments.UseVisualStyleBackColor = true;
            this.chkApplyComments.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyEquation
            // 
            this.chkApplyEquation.AutoSize = true;
            this.chkApplyEquation.Checked = true;
            this.chkApplyEquation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyEquation.Location = new System.Drawing.Point(16, 44);
            this.chkApplyEquation.Name = "chkApplyEquation";
            this.chkApplyEquation.Size = new System.Drawing.Size(15, 14);
            this.chkApplyEquation.TabIndex = 6;
            this.chkApplyEquation.UseVisualStyleBackColor = true;
            this.chkApplyEquation.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // chkApplyWoodParams
            // 
            this.chkApplyWoodParams.AutoSize = true;
            this.chkApplyWoodParams.Checked = true;
            this.chkApplyWoodParams.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkApplyWoodParams.Location = new System.Drawing.Point(16, 95);
            this.chkApplyWoodParams.Name = "chkApplyWoodParams";
            this.chkApplyWoodParams.Size = new System.Drawing.Size(15, 14);
            this.chkApplyWoodParams.TabIndex = 12;
            this.chkApplyWoodParams.UseVisualStyleBackColor = true;
            this.chkApplyWoodParams.CheckedChanged += new System.EventHandler(this.chkApply_CheckedChanged);
            // 
            // lblEquation
            // 
            this.lblEquation.AutoSize = true;
            this.lblEquation.Location = new System.Drawing.Point(42, 44);
            this.lblEquation.Name = "lblEquation";
            this.lblEquation.Size = new System.Drawing.Size(52, 13);
            this.lblEquation.TabIndex = 7;
            this.lblEquation.Text = "Equation:";
            this.lblEquation.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // lblWoodParameters
            // 
            this.lblWoodParameters.AutoSize = true;
            this.lblWoodParameters.Location = new System.Drawing.Point(42, 95);
            this.lblWoodParameters.Name = "lblWoodParameters";
            this.lblWoodParameters.Size = new System.Drawing.Size(77, 13);
            this.lblWoodParameters.TabIndex = 13;
            this.lblWoodParameters.Text = "Wood Params:";
            this.lblWoodParameters.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // lblPollingFrequency
            // 
            this.lblPollingFrequency.AutoSize = true;
            this.lblPollingFrequency.Location = new System.Drawing.Point(42, 172);
            this.lblPollingFrequency.Name = "lblPollingFrequency";
            this.lblPollingFrequency.Size = new System.Drawing.Size(80, 13);
            this.lblPollingFrequency.TabIndex = 25;
            this.lblPollingFrequency.Text = "Poll Frequency:";
            this.lblPollingFrequency.Click += new System.EventHandler(this.lblApply_Click);
            // 
            // MultiSensorConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(466, 413);
            this.Controls.Add(this.lblPollingFrequency);
            this.Controls.Add(this.lblEquation);
            this.Controls.Add(this.chkApplyComments);
            this.Controls.Add(this.chkApplyTempSensor);
            this.Controls.Add(this.chkApplyPollingFreq);
            this.Controls.Add(this.chkApplyOffset);
            this.Controls.Add(this.chkApplyPolled);
            this.Controls.Add(this.chkApplyWoodType);
            this.Controls.Add(this.chkApplyWoodParams);
            this.Controls.Add(this.chkApplyEquation);
            this.Controls.Add(this.chkApplyType);
            this.Controls.Add(this.lblWoodParameters);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MultiSensorConfig";
            this.Text = "Multi-Sensor Configuration";
            this.Controls.SetChildIndex(this.quadraticEquationEditor, 0);
            this.Controls.SetChildIndex(this.mspTempSensor, 0);
            this.Controls.SetChildIndex(this.lblWoodParameters, 0);
            this.Controls.SetChildIndex(this.chkApplyType, 0);
            this.Controls.SetChildIndex(this.chkApplyEquation, 0);
            this.Controls.SetChildIndex(this.chkApplyWoodParams, 0);
            this.Controls.SetChildIndex(this.chkApplyWoodType, 0);
            this.Controls.SetChildIndex(this.chkApplyPolled, 0);
            this.Controls.SetChildIndex(this.lblNode, 0);
            this.Controls.SetChildIndex(this.chkApplyOffset, 0);
            this.Controls.SetChildIndex(this.chkApplyPollingFreq, 0);
            this.Controls.SetChildIndex(this.chkApplyTempSensor, 0);
            this.Controls.SetChildIndex(this.chkApplyComments, 0);
            this.Controls.SetChildIndex(this.lblSensorName, 0);
            this.Controls.SetChildIndex(this.lblEquation, 0);
            this.Controls.SetChildIndex(this.lblSensorType, 0);
            this.Controls.SetChildIndex(this.cboInput, 0);
            this.Controls.SetChildIndex(this.lblOffset, 0);
            this.Controls.SetChildIndex(this.lblInput, 0);
            this.Controls.SetChildIndex(this.cboNode, 0);
            this.Controls.SetChildIndex(this.lblTempSensor, 0);
            this.Controls.SetChildIndex(this.lblComments, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnSave, 0);
            this.Controls.SetChildIndex(this.lblWoodType, 0);
            this.Controls.SetChildIndex(this.lblPolling, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.lblWoodTypeA, 0);
            this.Controls.SetChildIndex(this.numWoodTypeA, 0);
            this.Controls.SetChildIndex(this.lblWoodTypeB, 0);
            this.Controls.SetChildIndex(this.txtSensorName, 0);
            this.Controls.SetChildIndex(this.chkPollingEnabled, 0);
            this.Controls.SetChildIndex(this.numWoodTypeB, 0);
            this.Controls.SetChildIndex(this.txtComments, 0);
            this.Controls.SetChildIndex(this.llPollingFreq, 0);
            this.Controls.SetChildIndex(this.cboWoodType, 0);
            this.Controls.SetChildIndex(this.txtOffset, 0);
            this.Controls.SetChildIndex(this.lblPollingFrequency, 0);
            this.Controls.SetChildIndex(this.cboSensorType, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
