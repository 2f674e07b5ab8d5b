/*
 * Shows a pendant form that lists the logged calibrations for one sensor and calibration ID, lets
 * the operator read the details of one entry, and writes that entry's values back into the
 * controller configuration and RAPID data so calibration restarts from it. The constructor stores
 * the names, builds the controls, fills the list and hooks the handlers, and Dispose unhooks them.
 * The list's selected index is used directly as an index into the calibration array, so rows must
 * stay in array order. The details box is drawn over the list, and while it is shown the Cancel
 * item acts as Close. Saving runs only after a confirmation box returns OK: SaveData writes the
 * configuration and then RAPID, logs the load, and reports the result.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
 
namespace DRAVEVIO.Robotics.Processes.LTC
{
    /// <summary>
    /// This window load old calibrations. 
    /// </summary>
    public class LTCLoadOldCalibration : TpsForm
    {
        #region Data
       
        /// <summary>
        /// Sensor name and calibration ID, joined as "&lt;sensor&gt;_&lt;id&gt;" to name the
        /// configuration instance and the RAPID variables, and shown in the title.
        /// </summary>
        private String _sensorName;
        private String _calibID;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _okMenuItem;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _cancelMenuItem;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _showDetailsMenuItem;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ListView _listView;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader _dateColumnHeader;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader _typeColumnHeader;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader _statusColumnHeader;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _infoTextBox;
        private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _detailsTextBox;
        /// <summary>
        /// Entries behind the list rows, indexed by _listView.SelectedIndex everywhere, so row i
        /// shows element i.
        /// </summary>
        private  CalibrationStruct[] _calibrations;

        /// <summary>
        /// Field initializer, so the manager exists before InitializeComponent reads menu, column
        /// and title texts from it.
        /// </summary>
        private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));
        /// <summary>
        /// Row recorded by the last single click, or -1 for none. A second click on the same row
        /// opens the details.
        /// </summary>
        private int _selectedIndex = -1;
        #endregion Data
       
        #region Constructors

        /// <summary>
        /// Loads every logged entry for this sensor and ID through LTCLog before the main
        /// constructor runs.
        /// </summary>
        public LTCLoadOldCalibration(string sensorName, string calibID)
            : this(sensorName, calibID, LTCLog.GetAllCalibrations(sensorName, calibID))
        {
        }

        public LTCLoadOldCalibration(string sensorName, string calibID, CalibrationStruct[] calibrations)
        {
            // If building or filling the form throws, a warning with the exception text is shown
            // and the form closes with DialogResult None.
            try
            {
                // These are set before InitializeComponent because the window title is formatted
                // from them.
                _sensorName = sensorName;
                _calibID = calibID;
                
              	InitializeComponent();
                // With null or empty input, UpdateList shows a message and leaves the list empty
                // instead of throwing.
                UpdateList(calibrations);
                _listView.Click += new EventHandler(_listView_Click);
                _listView.DoubleClick += new EventHandler(_listView_DoubleClick);
                _okMenuItem.Click += new EventHandler(_okMenuItem_Click);
                _cancelMenuItem.Click += new EventHandler(_cancelMenuItem_Click);
                _showDetailsMenuItem.Click += new EventHandler(_detailsMenuItem_Click);
            }
            catch (Exception ex)
            {
                GTPUMessageBox.Show(this,
                    null,
                    _tpsRm.GetString("LTC_LOADCAL_ERRGETCALS_TXT") + " " + ex.Message,
                    _tpsRm.GetString("LTC_LOADCAL_ERRGETCALS_TITLE"),
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK);
                this.DialogResult = DialogResult.None;
                this.CloseMe();
            }

        }
        #endregion Constructors

        #region Event handling

        private void _cancelMenuItem_Click(object sender, EventArgs e)
        {
            // While details are open, Cancel only returns to the list. Otherwise it closes the
            // form with Cancel.
            if (_detailsTextBox.Visible)
            {
                CloseDetails();
            }
            else
            {
                    DialogResult = DialogResult.Cancel;
                    CloseMe();
            }
        }

        private void _okMenuItem_Click(object sender, EventArgs e)
        {
            // Without a selection there is nothing to load, so only a hint is shown.
            if (_listView.SelectedIndex == -1)
            {
                GTPUMessageBox.Show(this,
                    null,
                    _tpsRm.GetString("LTC_LOADCAL_NOCALSELECTED"));
            }
            else
            {
                // SaveData runs as the box's callback for either button and checks for OK itself.
                GTPUMessageBox.Show(this,
                    new MessageBoxEventHandler(SaveData),
                    _tpsRm.GetString("LTC_LOADCAL_LOADQUESTION_TXT"),
                    _tpsRm.GetString("LTC_LOADCAL_LOADQUESTION_TITLE"),
                    MessageBoxIcon.Question,
                    MessageBoxButtons.OKCancel);
            }
        }

        private void _detailsMenuItem_Click(object sender, EventArgs e)
        {
            if (_detailsTextBox.Visible)
            {
                // Details opened from the list leave this item enabled, so pressing it here closes
                // them.
                _showDetailsMenuItem.Enabled = true;
                CloseDetails();
            }
            else
            {
                // ShowDetailsSelectedPost shows nothing when no row is selected, so the item is
                // disabled only if the box actually appeared.
                ShowDetailsSelectedPost();
                if (_detailsTextBox.Visible)
                {
                    _showDetailsMenuItem.Enabled = false;
                }
            }
        }

        private void _listView_Click(object sender, EventArgs e)
        {
            // Example: clicking row 2 stores 2, and clicking row 2 again opens its details.
            // Clicking row 3 instead only stores 3.
            if (_listView.SelectedIndex == _selectedIndex && _selectedIndex != -1)
            {
                ShowDetailsSelectedPost();
            }
            else
            {
                _selectedIndex = _listView.SelectedIndex;
            }
        }
        private void _listView_DoubleClick(object sender, EventArgs e)
        {
            // A double click opens details at once, without the two-click step.
            if (_listView.SelectedIndex != -1)
            {
                ShowDetailsSelectedPost();
            }
        }
        #endregion Event handling		

        #region Private Methods

        /// <summary>
        /// This method is used for Message Box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseMeHandler(object sender, EventArgs e)
        {
            this.CloseMe();
        }

        /// <summary>
        /// This method is used to save data of the old calibration so the robot sensor can continue
        /// from the beginning of the calibration. It means copying all calibration data from the log and write the data
        /// in the cfg and rapid, so the robot sensor calibrations can be continued with 'old' calibration data, calibration are started from the beginning.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveData(object sender, MessageBoxEventArgs e)
        {
            // Any result other than OK leaves the controller untouched.
            if (e.DialogResult == DialogResult.OK)
            {
                bool functionSuccess = true;
             
                // Controller, configuration and RAPID objects are disposed at the end of these
                // blocks, before logging and the result message.
                using (DRAVEVIO.Robotics.Controllers.Controller ctrl = new DRAVEVIO.Robotics.Controllers.Controller())
                {
                    using (DRAVEVIO.Robotics.Controllers.ConfigurationDomain.ConfigurationDatabase configDB = ctrl.Configuration)
                    {
                        using (DRAVEVIO.Robotics.Controllers.RapidDomain.Rapid rapid = ctrl.Rapid)
                        {
                            // Example: sensor "S1" with ID "A" gives "S1_A", which names the
                            // SENSOR_CALIB_ID instance and the middle of each RAPID variable name.
                            string completeName = _sensorName + "_" + _calibID;

                            // Write in configuration the stuff to calibrate from start
                            try
                            {
                                // The logged date becomes LastCalibrated, and MaxSpeed is reset to
                                // "0". If any write throws, the writes after it are skipped, but
                                // the RAPID step below still runs.
                                configDB.Write(_calibrations[_listView.SelectedIndex].DateAndTime, "PROC", "SENSOR_CALIB_ID", completeName, "LastCalibrated");
                                configDB.Write(_calibrations[_listView.SelectedIndex].LookAhead, "PROC", "SENSOR_CALIB_ID", completeName, "LookAhead");
                                configDB.Write("0", "PROC", "SENSOR_CALIB_ID", completeName, "MaxSpeed");

                                // set values of the old calibration not calibration status		
                                configDB.Write(_calibrations[_listView.SelectedIndex].NumberOfMeasurements, "PROC", "SENSOR_CALIB_ID", completeName, "NumberOfMeasurements");
                                configDB.Write(_calibrations[_listView.SelectedIndex].DesiredPrecision, "PROC", "SENSOR_CALIB_ID", completeName, "DesiredPrecision");
                            }
                            catch (Exception)
                            {
                                GTPUMessageBox.Show(this,
                                    null,
                                    _tpsRm.GetString("LTC_LOADCAL_SAVETOPROCFAILED"));
                                functionSuccess = false;
                            }

                            // Write in rapid the stuff to calibrate from start

                            // get name of the task
                            try
                            {
                                DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData rapidData = null;
                                // The task comes from the SENSOR_PHYSICAL instance named by the
                                // sensor alone. The module is "LTC__<sensor>Data", and the
                                // variables are "LTC__<sensor>_<id>_precision", "_CalPos" and
                                // "_CalPose".
                                string completeTaskname = configDB.Read("PROC", "SENSOR_PHYSICAL", _sensorName, "Task");


                                string completeModulename = "LTC__" + _sensorName + "Data";

                                using (rapidData = rapid.GetRapidData(completeTaskname, completeModulename, "LTC__" + completeName + "_precision"))
                                {
                                    // Read, change, write back: the current value is fetched,
                                    // overwritten from the logged text, and assigned again so the
                                    // controller receives it.
                                    DRAVEVIO.Robotics.Controllers.RapidDomain.Pos pos = (DRAVEVIO.Robotics.Controllers.RapidDomain.Pos)rapidData.Value;
                                    pos.FillFromString(_calibrations[_listView.SelectedIndex].PrecisionPos);
                                    rapidData.Value = pos;
                                }
                                using (rapidData = rapid.GetRapidData(completeTaskname, completeModulename, "LTC__" + completeName + "_CalPos"))
                                {
                                    DRAVEVIO.Robotics.Controllers.RapidDomain.Pos pos = (DRAVEVIO.Robotics.Controllers.RapidDomain.Pos)rapidData.Value;
                                    // Only Z carries the logged stand-off. X and Y are zeroed.
                                    // Invariant culture means the text must use '.' as decimal
                                    // separator, and a parse failure is caught below as a RAPID
                                    // failure.
                                    pos.X = 0;
                                    pos.Y = 0;
                                    pos.Z = float.Parse(_calibrations[_listView.SelectedIndex].StandOffPos, CultureInfo.InvariantCulture);
                                    rapidData.Value = pos;
                                }
                                using (rapidData = rapid.GetRapidData(completeTaskname, completeModulename, "LTC__" + completeName + "_CalPose"))
                                {
                                    // The calibration pose is restored whole from its logged
                                    // string form.
                                    DRAVEVIO.Robotics.Controllers.RapidDomain.Pose pose = (DRAVEVIO.Robotics.Controllers.RapidDomain.Pose)rapidData.Value;
                                    pose.FillFromString(_calibrations[_listView.SelectedIndex].CalibrationPose);
                                    rapidData.Value = pose;
                                }
                            }
                            catch (Exception)
                            {
                                GTPUMessageBox.Show(this,
                                    null,
                                    _tpsRm.GetString("LTC_LOADCAL_RAPIDVARSFAILED"));
                                functionSuccess = false;
                            }									
                        }
                    }
                }

                 //if old calibration is loaded
                if (functionSuccess)
                try
                {
                    // Runs only when both the configuration and RAPID steps succeeded. A logging
                    // exception is ignored, so it does not change the success message below.
                    LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.OldCalibrationLoaded,
                        "Old Calibration loaded", _calibrations[_listView.SelectedIndex].Status,
                   _calibrations[_listView.SelectedIndex].NumberOfMeasurements, _calibrations[_listView.SelectedIndex].DesiredPrecision, _calibrations[_listView.SelectedIndex].PrecisionPos,
                    _calibrations[_listView.SelectedIndex].StandOffPos, _calibrations[_listView.SelectedIndex].LookAhead, _calibrations[_listView.SelectedIndex].SensorTool, _calibrations[_listView.SelectedIndex].CalibrationPose);
                                    
                }
                catch (Exception)
                {
                }
                if (functionSuccess)
                {
                    // Dismissing the success box closes the form through CloseMeHandler. After a
                    // failure the form stays open for another choice.
                    GTPUMessageBox.Show(this,
                        new MessageBoxEventHandler(CloseMeHandler),
                        _tpsRm.GetString("LTC_LOADCAL_SUCCESS_TXT"),
                        _tpsRm.GetString("LTC_LOADCAL_SUCCESS_TITLE"),
                        MessageBoxIcon.Information,
                        MessageBoxButtons.OK);
                }
                else
                {
                    GTPUMessageBox.Show(this,
                        null,
                        _tpsRm.GetString("LTC_LOADCAL_FAILED_TXT"),
                        _tpsRm.GetString("LTC_LOADCAL_FAILED_TITLE"));
                }
            }
        }
        /// <summary>
        /// Builds one paragraph per field of the selected entry, each from a localized format
        /// string, and shows them over the list.
        /// </summary>
        private void ShowDetailsSelectedPost()
        {
            // Reached from the menu even with no selection, so this guard is what keeps the index
            // lookups below valid.
            if (_listView.SelectedIndex == -1)
            {
                GTPUMessageBox.Show(this,
                    null,
                    "No post selected");
                return;
            }

            // While details are shown, the Cancel item reads Close, and _cancelMenuItem_Click
            // closes only the details.
            _cancelMenuItem.Text = _tpsRm.GetString("VIEWRDA_TXT_CMDCLOSE");

            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_DATE"), _calibrations[_listView.SelectedIndex].DateAndTime) + "\n\n");
            stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_TYPE"), _calibrations[_listView.SelectedIndex].LogPostType) + "\n\n");
			stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_STATUS"), _calibrations[_listView.SelectedIndex].Status) + "\n\n");
			// Stand-off and look-ahead go through TruncateDecimals with 2 and desired precision
			// with 4, for display only. SaveData writes the unchanged strings.
			stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_STANDOFF"), LTCCommonService.TruncateDecimals(_calibrations[_listView.SelectedIndex].StandOffPos , 2)) + "\n\n");
            stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_LOOKAHEAD"), LTCCommonService.TruncateDecimals(_calibrations[_listView.SelectedIndex].LookAhead, 2)) + "\n\n");
			stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_PREC"), _calibrations[_listView.SelectedIndex].PrecisionPos) + "\n\n");
            stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_DESIREDPREC"), LTCCommonService.TruncateDecimals(_calibrations[_listView.SelectedIndex].DesiredPrecision, 4)) + "\n\n");
			stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_NOOFMEAS"), _calibrations[_listView.SelectedIndex].NumberOfMeasurements) + "\n\n");
			stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_CALPOSE"), _calibrations[_listView.SelectedIndex].CalibrationPose) + "\n\n");
			stringBuilder.Append(String.Format(_tpsRm.GetString("LTC_CALIB_DETAILS_SENSTOOL"), _calibrations[_listView.SelectedIndex].SensorTool) + "\n\n");
            
            _detailsTextBox.Text = stringBuilder.ToString();
            // The box is placed at y 75 with height 272, so it covers the list, which spans y 100
            // to 347.
            _detailsTextBox.Visible = true;
            
        }
        /// <summary>
        /// Returns the menu items to list mode: details enabled, Cancel text restored, details box
        /// hidden.
        /// </summary>
        private void CloseDetails()
        {
            _showDetailsMenuItem.Enabled = true;            
            _cancelMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CANCEL");
            _showDetailsMenuItem.Text = _tpsRm.GetString("LTC_LOADCAL_SHOWDETAILS");
            _detailsTextBox.Visible = false;
        }
        #endregion Private Methods

        #region Public Methods
        public void UpdateList(CalibrationStruct[] calibrations)
        {
            // Replaces the array so later index lookups match the rebuilt rows.
            _calibrations = calibrations;
            UpdateList();
        }

        public void UpdateList()
        {
            DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem item = null;

            // Cleared first so old rows disappear even when the new data is null or empty.
            _listView.Items.Clear();

            // Null and empty are reported with different messages, and both leave the list without
            // rows.
            if (_calibrations == null)
            {
                GTPUMessageBox.Show(this,
                    null,
                    _tpsRm.GetString("LTC_LOADCAL_ERRGETCALS_TXT"),
                    _tpsRm.GetString("LTC_LOADCAL_ERRGETCALS_TITLE"),
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK);

                return;
            }
            if (_calibrations.Length <= 0)
            {
                GTPUMessageBox.Show(this,
                    null,
                    _tpsRm.GetString("LTC_LOADCAL_NOCALS_TXT"),
                    _tpsRm.GetString("LTC_LOADCAL_NOCALS_TITLE"),
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK);
                return;
            }
            foreach (CalibrationStruct logPost in _calibrations)
            {
                // Takes the first 16 characters of the date text. A shorter string makes Substring
                // throw, and the rows added before it stay in the list.
                item = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem(logPost.DateAndTime.Substring(0, 16));
                item.SubItems.Add(logPost.LogPostType.ToString());
                item.SubItems.Add(logPost.Status);
                _listView.Items.Add(item);
            }
        }
        #endregion Public Methods

        /// <summary>
        /// Handlers are unhooked only on an explicit dispose. The IsDisposed check makes a repeated
        /// call do nothing, and base.Dispose runs even if unhooking throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        // A new delegate for the same instance method compares equal to the one
                        // added, so -= removes the original subscription.
                        _listView.Click -= new EventHandler(_listView_Click);
                        _listView.DoubleClick -= new EventHandler(_listView_DoubleClick);
                        _okMenuItem.Click -= new EventHandler(_okMenuItem_Click);
                        _cancelMenuItem.Click -= new EventHandler(_cancelMenuItem_Click);
                        _showDetailsMenuItem.Click -= new EventHandler(_detailsMenuItem_Click);
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        #region InitializeComponent
        /// <summary>
        /// Lays out the info text, the list and the hidden details box, and adds the menu items in
        /// the order details, OK, Cancel. The SetChildIndex calls leave the details box in front of
        /// the list.
        /// </summary>
        private void InitializeComponent()
        {
            this._okMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._cancelMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._listView = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
            this._dateColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this._typeColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this._statusColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
            this._infoTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
            this._showDetailsMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            this._detailsTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _okMenuItem
            // 
            this._okMenuItem.Checked = false;
            this._okMenuItem.DockToRight = true;
            this._okMenuItem.Enabled = true;
            this._okMenuItem.Image = null;
            this._okMenuItem.ImageSelected = null;
            this._okMenuItem.Index = 1;
            this._okMenuItem.Pressed = false;
            this._okMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_OK");
            this._okMenuItem.Toggle = false;
            this._okMenuItem.Width = 128;
            // 
            // _cancelMenuItem
            // 
            this._cancelMenuItem.Checked = false;
            this._cancelMenuItem.DockToRight = true;
            this._cancelMenuItem.Enabled = true;
            this._cancelMenuItem.Image = null;
            this._cancelMenuItem.ImageSelected = null;
            this._cancelMenuItem.Index = 2;
            this._cancelMenuItem.Pressed = false;
            this._cancelMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CANCEL");
            this._cancelMenuItem.Toggle = false;
            this._cancelMenuItem.Width = 128;
            // 
            // _listView
            // 
            this._listView.BackColor = System.Drawing.Color.White;
            this._listView.BorderSize = 1;
            this._listView.CheckBoxes = false;
            this._listView.Columns.Add(this._dateColumnHeader);
            this._listView.Columns.Add(this._typeColumnHeader);
            this._listView.Columns.Add(this._statusColumnHeader);
            this._listView.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._listView.ForeColor = System.Drawing.Color.Green;
            this._listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this._listView.ItemHeigth = -1;
            this._listView.LargeImageList = null;
            this._listView.ListViewItemSorter = null;
            this._listView.Location = new System.Drawing.Point(0, 100);
            this._listView.MultiSelect = false;
            this._listView.Scrollable = true;
            this._listView.SelectedIndex = -1;
            this._listView.SelectionEnabledOverScrollbuttons = false;
            this._listView.ShowNumberOfItems = true;
            this._listView.ShowSelection = true;
            this._listView.Size = new System.Drawing.Size(640, 247);
            this._listView.SmallImageList = null;
            this._listView.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
            this._listView.SubItemsImageList = null;
            this._listView.TabIndex = 2;
            this._listView.View = System.Windows.Forms.View.Details;
            this._listView.Zoomable = false;
            // 
            // _dateColumnHeader
            // 
            this._dateColumnHeader.HeaderSorter = null;
            this._dateColumnHeader.Text = _tpsRm.GetString("LTC_LOADCAL_DATE");
            this._dateColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._dateColumnHeader.Width = 170;
            // 
            // _typeColumnHeader
            // 
            this._typeColumnHeader.HeaderSorter = null;
            this._typeColumnHeader.Text = _tpsRm.GetString("LTC_LOADCAL_TYPE");
            this._typeColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._typeColumnHeader.Width = 200;
            // 
            // _statusColumnHeader
            // 
            this._statusColumnHeader.HeaderSorter = null;
            this._statusColumnHeader.Text = _tpsRm.GetString("LTC_LOADCAL_STATUS");
            this._statusColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._statusColumnHeader.Width = 300;
            // 
            // _infoTextBox
            // 
            this._infoTextBox.BackColor = System.Drawing.Color.White;
            this._infoTextBox.CaretVisible = false;
            this._infoTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._infoTextBox.Location = new System.Drawing.Point(0, 27);
            this._infoTextBox.Multiline = true;
            this._infoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._infoTextBox.SelectionLength = 0;
            this._infoTextBox.SelectionStart = 0;
            this._infoTextBox.SelectionVisible = false;
            this._infoTextBox.Size = new System.Drawing.Size(640, 50);
            this._infoTextBox.TabIndex = 3;
            this._infoTextBox.Text = _tpsRm.GetString("LTC_LOADCAL_INFOTEXT");
            this._infoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._infoTextBox.WordWrap = true;

            // 
            // _showDetailsMenuItem
            // 
            this._showDetailsMenuItem.Checked = false;
            this._showDetailsMenuItem.DockToRight = true;
            this._showDetailsMenuItem.Enabled = true;
            this._showDetailsMenuItem.Image = null;
            this._showDetailsMenuItem.ImageSelected = null;
            this._showDetailsMenuItem.Index = 0;
            this._showDetailsMenuItem.Pressed = false;
            this._showDetailsMenuItem.Text = _tpsRm.GetString("LTC_LOADCAL_SHOWDETAILS");
            this._showDetailsMenuItem.Toggle = false;
            this._showDetailsMenuItem.Width = 128;
            // 
            // _detailsTextBox
            // 
            this._detailsTextBox.BackColor = System.Drawing.Color.White;
            this._detailsTextBox.CaretVisible = false;
            this._detailsTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            this._detailsTextBox.Location = new System.Drawing.Point(0, 75);
            this._detailsTextBox.Multiline = true;
            this._detailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._detailsTextBox.SelectionLength = 0;
            this._detailsTextBox.SelectionStart = 0;
            this._detailsTextBox.SelectionVisible = false;
            this._detailsTextBox.Size = new System.Drawing.Size(640, 272);
            this._detailsTextBox.TabIndex = 4;
            this._detailsTextBox.Text = "-";
            this._detailsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._detailsTextBox.Visible = false;
            this._detailsTextBox.WordWrap = true;
            
            // 
            // LTCLoadOldCalibration
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._detailsTextBox);
            this.Controls.Add(this._listView);
            this.Controls.Add(this._infoTextBox);


            this.MainMenu.MenuItems.Add(this._showDetailsMenuItem);
            this.MainMenu.MenuItems.Add(this._okMenuItem);
            this.MainMenu.MenuItems.Add(this._cancelMenuItem);

            this.Size = new System.Drawing.Size(640, 390);
            this.Text = String.Format(_tpsRm.GetString("LTC_LOADCAL_TITLE"), _sensorName, _calibID);
            this.Controls.SetChildIndex(this._infoTextBox, 0);
            this.Controls.SetChildIndex(this._listView, 0);
            this.Controls.SetChildIndex(this._detailsTextBox, 0);
            this.ResumeLayout(false);   
        }
        #endregion

    }
}
