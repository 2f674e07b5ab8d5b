/*
 * Lists every LTC sensor and calibration ID from the PROC configuration domain with a colored
 * status, and opens child forms that define, set up, calibrate, verify and inspect them. The
 * constructor connects to the controller, finds the SENSOR_PHYSICAL and SENSOR_CALIB_ID types,
 * builds the per-ID "new" menu items and fills the list. UpdateList rebuilds the rows by calling
 * GetStatus for each ID, then calls UpdateMenus, which enables menu entries from the selected
 * row's configuration and RAPID data. Each child form is built from the selected row's sensor and
 * ID texts, and its Closing and Closed handlers refresh the list and dispose the form. The
 * controller, Rapid and configuration handles live as long as the form and are released in
 * Dispose, while module unloading opens its own short-lived Controller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl.Cfg;
using RapidData=DRAVEVIO.Robotics.Controllers.RapidDomain.RapidData;
using ConfigurationDatabase=DRAVEVIO.Robotics.Controllers.ConfigurationDomain.ConfigurationDatabase;
using MenuItem=DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using ListView=DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using ListViewItem=DRAVEVIO.Robotics.Tps.Windows.Forms.ListViewItem;
using ColumnHeader=DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader;
using SortOrder=DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// LTCStartView
	/// </summary> 
	[TacAttribute(TacContainerType.WindowsForms, "LTC", "tpu-Operator16.png"), TacStartPanelInfoAttribute("LTC", "TpsViewLTC.dll", "DRAVEVIO.Robotics.Processes.LTC.LTCStartView", ImagePath = "tpu-Operator32.png", ItemTag = TacStartPanelItemTag.General)]
	public partial class LTCStartView : TpsForm, ITacActivation, ITacSetup					
	{
		private MenuItem _sensorMenuItem;
		private MenuItem _calibIDMenuItem;
		private MenuItem _actionMenuItem;
		private MenuItem _deleteSensorMenuItem;
		private MenuItem _defineSensorMenuItem;
		private MenuItem _newSensorMenuItem;
		private MenuItem _defineCalibIDMenuItem;
		private MenuItem _deleteCalibIDMenuItem;
		/// <summary>
		/// Holds the "new calibration ID n" items indexed by ID number, 1 to
		/// NUMBER_OF_CALIBS_PER_SENSOR. The length is N+1 so the ID number can be used directly as
		/// the index, and slot 0 is never filled.
		/// </summary>
		private MenuItem[] _newCalibIDMenuItems;
		private MenuItem _refreshMenuItem;
		private MenuItem _loadOldCalibrationMenuItem;
		private MenuItem _calibrationSetupMenuItem;
		private MenuItem _calibrateMenuItem;
		private MenuItem _verifyMenuItem;
		private MenuItem _runTimeMenuItem;
		private MenuItem _showDetailsMenuItem;
		private MenuItem _showLogMenuItem;
		private MenuItem _separatorMenuItem;
		private MenuItem _separatorMenuItem2;
		private ListView _calibrationListView;
		private ColumnHeader _sensorNameColumnHeader;
		private ColumnHeader _calibIDColumnHeader;
		private ColumnHeader _taskColumnHeader;
		private ColumnHeader _statusColumnHeader;
		private TpsLabel _textLabel;

		/// <summary>
		/// The most recently opened child form of each kind. Each is set when its menu item is
		/// clicked and is disposed and set to null in its Closed handler or in Dispose.
		/// </summary>
		private LTCDefineSensor _LTCDefineSensor;
		private LTCDefineCalibID _LTCDefineCalibID;
		private LTCShowDetails _LTCShowDetails;
		private LTCCalibrationView _LTCCalibrationView;
		private LTCVerificationView _LTCVerificationView;
		private LTCLog _LTCLog;
		private LTCCalibrationSetup _LTCCalibrationSetup;
		private LTCLoadOldCalibration _LTCLoadOldCalibration;
		private LTCRunTimeView _LTCRunTimeView;
		//controller
		private Controller _ctrl;	
		/// <summary>
		/// Taken from _ctrl in the constructor and disposed in Dispose before _ctrl itself.
		/// </summary>
		private Rapid _rapid;
		private ConfigurationDatabase _config;
		/// <summary>
		/// These stay null when the PROC domain or a sensor type is not found, and UpdateList then
		/// returns without touching the list.
		/// </summary>
		private CfgDomain _PROCCfgDomain;
		private CfgType _PROCSensorPhysicalCfgType;
		private CfgType _PROCSensorCalibIDCfgType;
		/// <summary>
		/// Set in ITacSetup.Install and passed on to the setup, calibration and verification forms.
		/// </summary>
		ITpsViewLaunchServices _launchService;

		public static int MAX_LENGTH_OF_SENSOR_NAME = 14;

		/// <summary>
		/// Calibration IDs per sensor. IDs are named sensor_1 to sensor_N, and the menu, probe and
		/// delete loops run i from 1 to N; with 3, sensor S1 can have S1_1, S1_2 and S1_3.
		/// </summary>
		public static int NUMBER_OF_CALIBS_PER_SENSOR = 3;

		/// <summary>
		/// Field initializers run before the constructor body, so this resource manager already
		/// exists when InitializeComponent reads menu and column texts from it.
		/// </summary>
		private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

		public LTCStartView()
		{
			// Constructor for the LTCStartView
			try
			{
				_ctrl = new Controller();
				_config = _ctrl.Configuration;
				_rapid = _ctrl.Rapid;

				// create the LTC-directory in PRODUCT_DATA
				try
				{
					// The directory is created under the controller's HOME environment variable.
					// Any failure, including a directory that already exists, is swallowed so
					// construction goes on.
					using(FileSystem fs = _ctrl.FileSystem)
					{
						fs.CreateDirectory(fs.GetEnvironmentVariableValue("HOME") + "/LTC");
					}
				}
				// If the directory cannot be created, do nothing, we may assume it
				// already exists
				catch(Exception) {}

				// Must run before the loop below, because that loop adds items to
				// _calibIDMenuItem, which is created here.
				InitializeComponent();

				_newCalibIDMenuItems = new MenuItem[NUMBER_OF_CALIBS_PER_SENSOR+1];

				// create menus that is not possible to create in the designer
				string domainName;

				// Appends the new-ID items after Define (index 0) and Delete (index 1), so item i
				// gets index 2 + i: 3, 4 and 5 for three IDs. Each label is the resource text
				// followed by the number and "...".
				for(int i=1; i<=NUMBER_OF_CALIBS_PER_SENSOR; i++)
				{
					_newCalibIDMenuItems[i] = new MenuItem();
					_calibIDMenuItem.MenuItems.Add(_newCalibIDMenuItems[i]);
					_newCalibIDMenuItems[i].Checked = false;
					_newCalibIDMenuItems[i].DockToRight = false;
					_newCalibIDMenuItems[i].Enabled = true;
					_newCalibIDMenuItems[i].Image = null;
					_newCalibIDMenuItems[i].ImageSelected = null;
					_newCalibIDMenuItems[i].Index = 2 + i;
					_newCalibIDMenuItems[i].Pressed = false;
					_newCalibIDMenuItems[i].Text = _tpsRm.GetString("LTC_STARTVIEW_NEWCALIBID") + i + "...";
					_newCalibIDMenuItems[i].Width = 128;
					// All new-ID items share one handler, which finds the ID number by comparing
					// the sender against the array.
					_newCalibIDMenuItems[i].Click +=new EventHandler(_newCalibIDMenuItem_Click);
				}

				// Sorting stays None, so rows keep insertion order until Sort is called in
				// UpdateList. The two header sorters set next make the sensor-name and calib-ID
				// columns sort case-insensitively in the current culture; the task and status
				// columns get no sorter.
				_calibrationListView.Sorting = SortOrder.None;

				// make columns sortable case-insensitive
				_calibrationListView.Columns[0].HeaderSorter = StringComparer.Create(CultureInfo.CurrentCulture, true);
				_calibrationListView.Columns[1].HeaderSorter = StringComparer.Create(CultureInfo.CurrentCulture, true);

				// The domain list is read into an array, and the Cfg object is disposed before the
				// array is searched. Only the text after the last "/" of each ConfigUrl is
				// compared, so a URL ending in "/PROC" selects the domain.
				Cfg myCfg = new Cfg();
				CfgDomainInfo[] cdi = myCfg.Domains;
				myCfg.Dispose();
				foreach(CfgDomainInfo i in cdi)
				{
					domainName = i.ConfigUrl;
					domainName = domainName.Substring(domainName.LastIndexOf("/") + 1);
					if(domainName.Equals("PROC"))
					{
						_PROCCfgDomain = new CfgDomain(i);
						break;
					}
				}

			    // 
				// Get the sensor CfgTypes
				//
				CfgTypeInfo[] cti = _PROCCfgDomain.Types;

				// Reaching this point requires a PROC domain: when none matched, _PROCCfgDomain
				// stays null and reading its Types throws into the outer catch. In that case no
				// menu handlers are attached and UpdateList is not called. Type names are matched
				// exactly, and a later match of the same name replaces an earlier one.
				foreach (CfgTypeInfo i in cti)
				{

					if (i.Name.Equals("SENSOR_PHYSICAL"))
					{
						_PROCSensorPhysicalCfgType = new CfgType(i);
					}
					if (i.Name.Equals("SENSOR_CALIB_ID"))
					{
						_PROCSensorCalibIDCfgType = new CfgType(i);
					}

				}
				// A missing type only shows a message. Construction continues, and UpdateList
				// later returns early because the field is null.
				if (_PROCSensorPhysicalCfgType == null)
				{
					GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_NOTFINDPROCTYPE") + "SENSOR_PHYSICAL");
				}
				if (_PROCSensorCalibIDCfgType == null)
				{
					GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_NOTFINDPROCTYPE") + "SENSOR_CALIB_ID");
				}

				// 
				// Enable the menu handlers
				//
				_deleteSensorMenuItem.Click += new EventHandler(_deleteSensorMenuItem_Click);
				_defineSensorMenuItem.Click += new EventHandler(_defineSensorMenuItem_Click);
				_newSensorMenuItem.Click += new EventHandler(_newSensorMenuItem_Click);
				_defineCalibIDMenuItem.Click += new EventHandler(_defineCalibIDMenuItem_Click);
				_deleteCalibIDMenuItem.Click += new EventHandler(_deleteCalibIDMenuItem_Click);
				_refreshMenuItem.Click += new EventHandler(_refreshMenuItem_Click);
				_loadOldCalibrationMenuItem.Click += new EventHandler(_loadOldCalibrationMenuItem_Click);
				_calibrationSetupMenuItem.Click += new EventHandler(_calibrationSetupMenuItem_Click);
				_calibrateMenuItem.Click += new EventHandler(_calibrateMenuItem_Click);
				_verifyMenuItem.Click += new EventHandler(_verifyMenuItem_Click);
				_runTimeMenuItem.Click += new System.EventHandler(this._runTimeMenuItem_Click);
				_showDetailsMenuItem.Click += new EventHandler(_showDetailsMenuItem_Click);
				_showLogMenuItem.Click += new EventHandler(_showLogMenuItem_Click);
				// Selection changes re-run UpdateMenus, so the enabled entries follow the selected
				// row.
				_calibrationListView.SelectedIndexChanged += new EventHandler(_calibrationListView_SelectedIndexChanged);
				
				// intialize list with current installed parameters
				UpdateList();

			}
			catch(Exception ex)
			{
				// Any failure in the block above ends here. The form still opens, possibly with an
				// empty list and without the menu handlers that were not yet attached.
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_ERRINCONTRUCTOR") + ex.Message);
			}
			// check if LTC-RAPID modules exists:

			if(LTCRapidModulesExists()==true)
			{
				// This leftover-module check runs even when the constructor body failed. Answering
				// Yes unloads the modules through AnswerOfDeleteModules; No leaves them loaded.
				GTPUMessageBox.Show(this, new MessageBoxEventHandler(AnswerOfDeleteModules), _tpsRm.GetString("LTC_STARTVIEW_DELETEMODULES_TXT"), _tpsRm.GetString("LTC_STARTVIEW_DELETEMODULES_TITLE"), MessageBoxIcon.Asterisk, MessageBoxButtons.YesNo);
			}

		}

		/// <summary>
		/// Returns a CalibStatusStruct with calibration information to the calling object
		/// </summary>
		/// <param name="sensorName">Name of the sensor</param>
		/// <param name="calibID">Name of the calibration id</param>
		/// <returns>CalibStatusStruct with calibration information</returns>
		public CalibStatusStruct GetStatus(string sensorName, string calibID)
		{
			// internal structure returned from function
			CalibStatusStruct CalibStatus;

			// temp variable to hold strings
			string ID = sensorName + "_" + calibID;
			// This will be the approved status that is returned as link status
			bool isCalibrated = true;
			// The connection fields get these fixed values on every return path, and only the
			// calibration fields vary. The checks below run in order and the first failing one
			// returns, so the status shows the earliest problem found.
			CalibStatus.ConnectionStatusOK = CalibStatusStruct.StatusColor.Orange;
			CalibStatus.ConnectionStatusText = "Not implemented";

			// check if data file exists -----------------------------
			try
			{
				// The data module is looked up as LTC__<sensor>Data in the task named by the
				// sensor's Task parameter; for sensor S1 that is LTC__S1Data. A missing module or
				// any read failure gives the red no-data-file status.
				string taskname = _config.Read("PROC", "SENSOR_PHYSICAL", sensorName, "Task");

				using(Task taskref = _rapid.GetTask(taskname))
				{
					using(Module module = taskref.GetModule("LTC__" + sensorName + "Data"))
					{
						if (module == null)
						{
							CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NODATAFILE");
							CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
							return CalibStatus;
						}
					}
				}

			}
			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NODATAFILE");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
				return CalibStatus;

			}


			// check if wobj is setup ---------------------------
			try
			{
				string taskname = _config.Read("PROC", "SENSOR_PHYSICAL", sensorName, "Task");

				// The work object is named LTC__<sensor>_<id>_Wobj, for example LTC__S1_2_Wobj. It
				// is looked up by task and name only, whereas the precision below is looked up
				// inside the data module.
				using(RapidData Wobj = _rapid.GetRapidData(taskname, "LTC__" + ID + "_Wobj"))
				{
					// The work object counts as not set up only when both the object frame and the
					// user frame are the identity, with translation [0,0,0] and rotation
					// [1,0,0,0]. The comparison is on ToString text, so any non-identity component
					// passes. Read or cast failures also give red.
					if(((WobjData)Wobj.Value).Oframe.Trans.ToString().Equals("[0,0,0]"))
					{
						if(((WobjData)Wobj.Value).Oframe.Rot.ToString().Equals("[1,0,0,0]"))
						{
							if(((WobjData)Wobj.Value).Uframe.Trans.ToString().Equals("[0,0,0]"))
							{
								if(((WobjData)Wobj.Value).Uframe.Rot.ToString().Equals("[1,0,0,0]"))
								{
									CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NOWOBJ");
									CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
									return CalibStatus;
								}
							}
						}
					}
				}
			}
			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NOWOBJ");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
				return CalibStatus;
			}

			// check if calibrationID indeed has been setup ---------------------------------
			try
			{
				// The comparison ignores case, so "true" and "True" both pass. Any other text, or
				// a missing instance or attribute, gives the orange not-set-up status.
				string hasBeenSetup = _config.Read("PROC", "SENSOR_CALIB_ID", ID, "HasBeenSetup");
				if(!hasBeenSetup.ToUpper().Equals("TRUE"))
				{
					CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NOSETUP");
					CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Orange;
					return CalibStatus;
				}
			}
			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NOSETUP");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Orange;
				return CalibStatus;
			}

			// check if calibrationID indeed has been calibrated ---------------------------------
			try
			{
				// Only an empty string or a single space counts as never calibrated, which gives
				// orange.
				string lastCalibrated = _config.Read("PROC", "SENSOR_CALIB_ID", ID, "LastCalibrated");
				if(lastCalibrated.Equals("") || lastCalibrated.Equals(" "))
				{
					CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NOTCALIBRATED");
					CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Orange;
					return CalibStatus;
				}
			}
			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_NOTCALIBRATED");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Orange;
				return CalibStatus;
			}

			// read desired precision from pc  -----------------------
			string DesPrecision = null;
			try
			{
				// The desired precision is kept as text and is parsed only after the actual values
				// pass the sign and zero checks below.
				DesPrecision = _config.Read("PROC", "SENSOR_CALIB_ID", ID, "DesiredPrecision");
			}
			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_POSNOTFOUND");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
				return CalibStatus;
			}

			// read actual precision -------------------------
			Pos ActualPrecision;
			try
			{
				string taskname = _config.Read("PROC", "SENSOR_PHYSICAL", sensorName, "Task");

				// The actual precision is the pos LTC__<sensor>_<id>_Precision inside module
				// LTC__<sensor>Data. A missing value, or a value that is not a pos, gives red.
				using(RapidData data = _rapid.GetRapidData(taskname, "LTC__" + sensorName + "Data", "LTC__" + ID + "_Precision"))
				{
					ActualPrecision = (Pos) data.Value;
				}
			}
			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_POSNOTFOUND");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
				return CalibStatus;
			}

			// check if actual precision is okay -------------------------------
			try
			{
				// A negative value on any axis gives red, and a zero on any axis gives orange as
				// unrealistic. Only when all axes are positive is the result compared with the
				// desired precision.
				if(ActualPrecision.X < 0 || ActualPrecision.Y < 0 || ActualPrecision.Z < 0)
				{
					CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_PRECNEGATIVE");
					CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
					return CalibStatus;
				}
				else if(ActualPrecision.X == 0 || ActualPrecision.Y == 0 || ActualPrecision.Z == 0)
				{
					CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_PRECUNREALISTIC");
					CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Orange;
					return CalibStatus;
				}
				else
				{
					// Parses "[x,y,z]" at its two commas using the invariant culture. For
					// "[1.5,2,3]": i=4 and j=6, so x comes from Substring(1,3)="1.5", y from
					// Substring(5,1)="2" and z from Substring(7,9-8=1)="3". Text without two
					// commas or with non-numeric parts throws into the catch below.
					int i = DesPrecision.IndexOf(",");
					int j = DesPrecision.IndexOf(",",i+1);
					double x = double.Parse(DesPrecision.Substring(1,i-1),CultureInfo.InvariantCulture);
					double y = double.Parse(DesPrecision.Substring(i+1,j-(i+1)),CultureInfo.InvariantCulture);
					double z = double.Parse(DesPrecision.Substring(j+1,DesPrecision.Length -(j+2)), CultureInfo.InvariantCulture);

					// Any actual axis larger than its desired bound gives red, while an equal
					// value passes. With desired [0.5,0.5,0.5], actual [0.4,0.6,0.2] fails on Y.
					if(ActualPrecision.X > x || ActualPrecision.Y > y || ActualPrecision.Z > z)
					{
						CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_PRECNOTOK");
						CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
						return CalibStatus;
					}
				}

			}

			catch(Exception)
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_ERRCALCIFPRECOK");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
				return CalibStatus;
			}

			// the caldata seems to be okay...
			if(isCalibrated)
			{
				// isCalibrated is never changed after it is initialized, so reaching this point
				// yields the green calibrated status.
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_CALIBRATED");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Green;
				return CalibStatus;
			}
			else
			{
				CalibStatus.CalibrationStatusText = _tpsRm.GetString("LTC_STARTVIEW_STATUS_UNKNOWN");
				CalibStatus.CalibrationStatusOK = CalibStatusStruct.StatusColor.Red;
				return CalibStatus;
			}
		}


		/// <summary>
		/// Updates the menus depending on the state of the list
		/// </summary>
		public void UpdateList()
		{
			// Nothing can be listed without both types, so the existing rows are left as they are.
			if(_PROCSensorPhysicalCfgType == null || _PROCSensorCalibIDCfgType == null)
			{
				return;
			}
			_calibrationListView.Items.Clear();

			// First pass: one row per calibration ID instance, with the instance name split into
			// sensor name and ID at the last underscore.
			CfgInstanceInfo[] cii = _PROCSensorCalibIDCfgType.Instances;

			// check if CalibIDs names are lawful according to convention
			foreach (CfgInstanceInfo i in cii)
			{
				// Names shorter than three characters, names without an underscore and names
				// starting with one are reported and skipped. For example, "A_1" passes, while
				// "AB" and "_1x" do not.
				if(i.Name.Length < 3 || i.Name.LastIndexOf('_') < 1)
				{
					GTPUMessageBox.Show(this, null, string.Format(_tpsRm.GetString("LTC_STARTVIEW_ILLEGALCALIBIDNAME"), i.Name));
					continue;
				}

				// For "Weld_Gun_2" the last underscore is at position 8, which gives sensor
				// "Weld_Gun" and ID "2". Sensor names may therefore contain underscores
				// themselves.
				ListViewItem item = new ListViewItem(i.Name.Substring(0,i.Name.LastIndexOf('_')));
				item.SubItems.Add(i.Name.Substring(i.Name.LastIndexOf('_') + 1, i.Name.Length - (i.Name.LastIndexOf('_') + 1)));
				try
				{
					// Column 2 holds the sensor's Task parameter. If it cannot be read, a
					// "*"-prefixed error text is shown in its place.
					item.SubItems.Add(_ctrl.Configuration.Read("PROC", "SENSOR_PHYSICAL", item.SubItems[0].Text, "Task"));
				}
				catch(Exception)
				{
					item.SubItems.Add("*" + _tpsRm.GetString("LTC_STARTVIEW_ERRREADPROC_PARAMNAME"));
				}

				// GetStatus reads RAPID and configuration data for every row, so a refresh costs
				// more as the number of IDs grows.
				CalibStatusStruct CalibStatus = GetStatus(item.SubItems[0].Text, item.SubItems[1].Text);

				item.SubItems.Add(CalibStatus.CalibrationStatusText);

				// select color depending on returned status
				if(CalibStatus.CalibrationStatusOK == CalibStatusStruct.StatusColor.Green)
				{
					item.SubItems[3].ForeColor = Color.Green;
				}
				else if(CalibStatus.CalibrationStatusOK == CalibStatusStruct.StatusColor.Orange)
				{
					item.SubItems[3].ForeColor = Color.Orange;
				}
				else
				{
					item.SubItems[3].ForeColor = Color.Red;
				}
				_calibrationListView.Items.Add(item);
			}

			// add all sensors that do not have a CalibID attached

			cii = _PROCSensorPhysicalCfgType.Instances;

			// Second pass: each sensor without any ID row gets a row with an empty ID and a red
			// no-ID status. Sensors are matched against column 0 by exact, case-sensitive name.
			foreach (CfgInstanceInfo i in cii)
			{
				bool sensorDoesExists = false;

				// check line by line
				foreach (ListViewItem item in _calibrationListView.Items)
				{
					if(item.SubItems[0].Text.Equals(i.Name))
					{
						sensorDoesExists = true;
						break;
					}
				}
				
				if(sensorDoesExists == false)
				{
					ListViewItem item = new ListViewItem(i.Name);
					// UpdateMenus tests for this empty ID to switch to the new-ID menu state.
					item.SubItems.Add("");
					try
					{
						item.SubItems.Add(_ctrl.Configuration.Read("PROC", "SENSOR_PHYSICAL", item.SubItems[0].Text, "Task"));
					}
					catch(Exception)
					{
						item.SubItems.Add("*" + _tpsRm.GetString("LTC_STARTVIEW_ERRREADPROC_PARAMNAME"));
					}

					item.SubItems.Add(_tpsRm.GetString("LTC_STARTVIEW_NOCALIBID"));
					item.SubItems[3].ForeColor = Color.Red;
					_calibrationListView.Items.Add(item);
				}
			}
			// sort the list in alphabethical order
			_calibrationListView.Sort();

			// The menus are recomputed from whichever row is selected after the rebuild.
			UpdateMenus();
		}

		/// <summary>
		/// Enables or disables menu buttons depending on what status they allow seeing
		/// </summary>
		public void UpdateMenus()
		{
			// With no selection, the define-sensor, delete-sensor, calib-ID and action menus are
			// disabled. New sensor and Refresh are never changed here.
			if(_calibrationListView.SelectedItem == null)
			{
				_defineSensorMenuItem.Enabled = false;
				_deleteSensorMenuItem.Enabled = false;
				_calibIDMenuItem.Enabled = false;
				_actionMenuItem.Enabled = false;
			}
			else
			{
				_defineSensorMenuItem.Enabled = true;
				_deleteSensorMenuItem.Enabled = true;
				_calibIDMenuItem.Enabled = true;

				// check if there is a calibID
				if(_calibrationListView.SelectedItem.SubItems[1].Text.Equals("") ||
					_calibrationListView.SelectedItem.SubItems[1].Text.Equals(" "))
				{
					// A sensor row without an ID disables ID editing and the actions, and offers
					// every new-ID slot. The calibrate and verify items keep their previous state
					// in this case.
					_defineCalibIDMenuItem.Enabled = false;
					_deleteCalibIDMenuItem.Enabled = false;
					_actionMenuItem.Enabled = false;

					// enable all new calibID options
					for(int i=1;i<=NUMBER_OF_CALIBS_PER_SENSOR;i++)
					{
						_newCalibIDMenuItems[i].Enabled = true;
					}
				}
				else
				{
					_defineCalibIDMenuItem.Enabled = true;
					_deleteCalibIDMenuItem.Enabled = true;
					// The actions need a work object that exists and is not the identity in both
					// frames, which is the same rule GetStatus uses for its red no-work-object
					// status.
					bool workobj_isDefined = false;
					try
					{
						string taskname = _config.Read("PROC", "SENSOR_PHYSICAL", _calibrationListView.SelectedItem.SubItems[0].Text, "Task");

						using(RapidData Wobj = _rapid.GetRapidData(taskname, "LTC__" + _calibrationListView.SelectedItem.SubItems[0].Text + "_" + _calibrationListView.SelectedItem.SubItems[1].Text + "_Wobj"))
						{
							workobj_isDefined = true;
							if(((WobjData)Wobj.Value).Oframe.Trans.ToString().Equals("[0,0,0]"))
							{
								if(((WobjData)Wobj.Value).Oframe.Rot.ToString().Equals("[1,0,0,0]"))
								{
									if(((WobjData)Wobj.Value).Uframe.Trans.ToString().Equals("[0,0,0]"))
									{
										if(((WobjData)Wobj.Value).Uframe.Rot.ToString().Equals("[1,0,0,0]"))
										{
											workobj_isDefined = false;
										}
									}
								}
							}
						}
					}
					catch(Exception)
					{
						workobj_isDefined = false;
					}

					if(workobj_isDefined == true)
					{
						_actionMenuItem.Enabled = true;
					}
					else
					{
						_actionMenuItem.Enabled = false;
					}


					// check if id has been setup
					try
					{
						// Calibrate needs HasBeenSetup equal to TRUE in any letter case; a missing
						// value disables it.
						if(_config.Read("PROC", "SENSOR_CALIB_ID", _calibrationListView.SelectedItem.SubItems[0].Text + "_" + _calibrationListView.SelectedItem.SubItems[1].Text, "HasBeenSetup").ToUpper().Equals("TRUE"))
						{
							_calibrateMenuItem.Enabled = true;
						}
						else
						{
							_calibrateMenuItem.Enabled = false;
						}
					}
					catch(Exception)
					{
						_calibrateMenuItem.Enabled = false;
					}

					// check if id has been calibrated
					try
					{
						string isCalibrated = _config.Read("PROC", "SENSOR_CALIB_ID", _calibrationListView.SelectedItem.SubItems[0].Text + "_" + _calibrationListView.SelectedItem.SubItems[1].Text, "LastCalibrated");

						// Verify needs a non-blank LastCalibrated and an enabled calibrate item,
						// so this check must follow the one above.
						if(!string.IsNullOrEmpty(isCalibrated.Trim()) && _calibrateMenuItem.Enabled==true)
						{
							_verifyMenuItem.Enabled = true;
						}
						else
						{
							_verifyMenuItem.Enabled = false;
						}
					}
					catch(Exception)
					{
						_verifyMenuItem.Enabled = false;
					}

					// enable the options to define other calibID:s
					for(int i=1;i<=NUMBER_OF_CALIBS_PER_SENSOR;i++)
					{
						// check if any other calibID is connected to this sensor.
						// if not enable possibility to add new ID.
						try
						{
							// get 1.sensorname
							_config.Read("PROC", "SENSOR_CALIB_ID", 
								_calibrationListView.SelectedItem.SubItems[0].Text + "_" + i, "SensorName");
							// A read that succeeds means ID i already exists for this sensor, so
							// its New item is disabled. The exception from a missing instance is
							// what enables the item.
							_newCalibIDMenuItems[i].Enabled = false;
						}
						catch(Exception)
						{
							_newCalibIDMenuItems[i].Enabled = true;
						}
					}// end for loop
				}
			}
		}

		/// Unloads all LTC modules in the controller.
		public static void UnloadAllLTCRapidModules()
		{
			try
			{
				// Opens its own Controller, so this static method works without the form's handles
				// and can also be called from Uninstall.
				using(Controller controller = new Controller())
				{
					using(Rapid rapid = controller.Rapid)
					{
						// These modules are removed from each normal task. A missing module or a
						// failed delete is ignored for that module only, so the remaining ones are
						// still tried.
						string[] module_to_be_deleted = {"LTC__Verification",
													 "LTC__Calibration",
													 "LTC__CalSetup",
													 "LTC__TmpData",
													 "LTC__Data",
													 "LTC__GUI___Tmp" };

						foreach(Task task in rapid.GetTasks())
						{
							// using(task) disposes each task handle from GetTasks once it has been
							// processed. Only normal tasks are searched.
							using(task)
							{
								if(task.TaskType == TaskType.Normal)
								{
									foreach(string LTC_module in module_to_be_deleted)
									{
										try
										{
											using(Module module = task.GetModule(LTC_module))
											{
												if(module != null)
												{
													module.Delete();
												}
											}
										}
											// If the module do not exist in this task, its okay.
											// just continue with deleting the others.
										catch(Exception) {}
									}
								}								
							}
						}
					}
				}
			}
				// Method cannot fail, we cannot throw exceptions from here or
				// something will break. Instead we pass exceptions, this means
				// a module may not be deleted, but the remaining modules will
				// still continue to be deleted
			catch(Exception) {}
		}


		/// Returns true if at least one module in at least one normal task not is deleted. This means the LTC-modules must be unloaded before
		/// doing calibration etc. in the LTC-program.
		public static bool LTCRapidModulesExists()
		{
			bool modulesExists = false;
			try
			{
				using(Controller controller = new Controller())
				{
					using(Rapid rapid = controller.Rapid)
					{
						// Same list as UnloadAllLTCRapidModules without "LTC__GUI___Tmp", so a
						// task holding only that module does not make this method return true.
						string[] module_to_be_deleted = {"LTC__Verification",
													 "LTC__Calibration",
													 "LTC__CalSetup",
													 "LTC__TmpData",
													 "LTC__Data" };

						foreach(Task task in rapid.GetTasks())
						{
							using(task)
							{
								if(task.TaskType == TaskType.Normal)
								{
									foreach(string LTC_module in module_to_be_deleted)
									{
										try
										{
											using(Module module = task.GetModule(LTC_module))
											{
												if(module != null)
												{
													// The loops do not stop at the first hit; the result
													// only records that at least one listed module is
													// loaded. A failure outside the per-module try
													// leaves the result as found so far.
													modulesExists = true;
												}
											}
										}
										// If the module do not exist in this task, its okay.
										// just continue with checking the others.
										catch(Exception) {}
									}
								}								
							}
						}
					}
				}
			}
			// If it fails somehow, we will assume modules do not exist.
			catch(Exception){}
			return modulesExists;
		}

		/// <summary>
		/// Activates the view.
		/// </summary>
		void  ITacActivation.Activate()
		{
			// Each activation rebuilds the list and refreshes any open details, log and run-time
			// views, so they show changes made while another view was active.
			UpdateList();

			if(_LTCShowDetails != null)
			{
				_LTCShowDetails.UpdateList();
			}

			if(_LTCLog != null)
			{
				_LTCLog.RefreshList();
			}

			if(_LTCRunTimeView != null)
			{
				((ITacActivation)_LTCRunTimeView).Activate();
			}
		}

		/// <summary>
		/// Deactivates the view.
		/// </summary>
		void  ITacActivation.Deactivate()
		{
			// Only the run-time view is passed the deactivation.
			if(_LTCRunTimeView != null)
			{
				((ITacActivation)_LTCRunTimeView).Deactivate();
			}
		}

		/// <summary>
		/// Install is called after the user control has been installed.
		/// This means that all TAF host objects have been added and can be used.
		/// No RAPID tasks communication is allow in this function.
		/// </summary>
		/// <param name="sender">sender of data</param>
		/// <param name="data">TAF specific data</param>
		/// <returns>true if operation succeeded, false otherwise</returns>
		bool ITacSetup.Install(object sender, object data)
		{

			// sender is cast to the launch service, so a sender of another type throws
			// InvalidCastException here.
			_launchService = (ITpsViewLaunchServices)sender;
			return true;
		}

		/// <summary>
		/// Called when the user control is going to be uninstalled.
		/// This gives the user control a chance to perform some clean up objects.
		/// No RAPID communication is allowed in this function.
		/// </summary>
		void ITacSetup.Uninstall()
		{
			// Removes the listed LTC modules from every normal task, using the method's own
			// Controller.
			UnloadAllLTCRapidModules();
		}

		/// <summary>
		/// Handles the click event for the delete-sensor menu item.
		/// </summary>
		/// <param name="sender">Source object.</param>
		/// <param name="e">Event args.</param>
		private void _deleteSensorMenuItem_Click(object sender, System.EventArgs e)
		{
			if(_calibrationListView.SelectedItem == null)
			{
				return;
			}
			// Probes sensor_1 to sensor_N; a read that does not throw means that ID exists. The
			// first hit is enough to choose the prompt that warns about attached calibrations.
			// Both prompts use the same Yes/No handler.
			bool haveCalibrations = false;
			for(int i=1;i<=NUMBER_OF_CALIBS_PER_SENSOR;i++)
			{
				// get 1.sensorname
				try
				{
					_config.Read("PROC", "SENSOR_CALIB_ID", 
						_calibrationListView.SelectedItem.SubItems[0].Text + "_" + i, "SensorName");
				}
				catch(Exception)
				{
					continue;
				}
				haveCalibrations = true;
				break;
			}
			if(haveCalibrations == true)
			{
				GTPUMessageBox.Show(this, new MessageBoxEventHandler(DeleteSensorMessageBoxEventHandler), _tpsRm.GetString("LTC_STARTVIEW_DELETESENSOR_WCALIBS_TXT"), _tpsRm.GetString("LTC_STARTVIEW_DELETESENSOR_WCALIBS_TITLE"), MessageBoxIcon.Question, MessageBoxButtons.YesNo);
			}
			else
			{
				GTPUMessageBox.Show(this, new MessageBoxEventHandler(DeleteSensorMessageBoxEventHandler), _tpsRm.GetString("LTC_STARTVIEW_DELETESENSOR_WOCALIBS_TXT"), _tpsRm.GetString("LTC_STARTVIEW_DELETESENSOR_WOCALIBS_TITLE"), MessageBoxIcon.Question, MessageBoxButtons.YesNo);
			}
		}

		private void _defineSensorMenuItem_Click(object sender, System.EventArgs e)
		{
			// Unlike New sensor, this passes the selected row's sensor name, so it needs a
			// selection, which UpdateMenus ensures by enabling the item only while a row is
			// selected.
			_LTCDefineSensor = new LTCDefineSensor(_calibrationListView.SelectedItem.SubItems[0].Text, false);
			_LTCDefineSensor.Closing += new CancelEventHandler(_LTCDefineSensor_Closing);
			_LTCDefineSensor.Closed += new EventHandler(_LTCDefineSensor_Closed);
			_LTCDefineSensor.ShowMe(this);
		}

		private void _newSensorMenuItem_Click(object sender, System.EventArgs e)
		{
			// New sensor does not depend on any selection.
			_LTCDefineSensor = new LTCDefineSensor();
			_LTCDefineSensor.Closing += new CancelEventHandler(_LTCDefineSensor_Closing);
			_LTCDefineSensor.Closed += new EventHandler(_LTCDefineSensor_Closed);
			_LTCDefineSensor.ShowMe(this);
		}

		private void _defineCalibIDMenuItem_Click(object sender, System.EventArgs e)
		{
			// Passes the sensor, false and the selected ID text, whereas the New items use an
			// overload that takes true and the ID number.
			_LTCDefineCalibID = new LTCDefineCalibID(_calibrationListView.SelectedItem.SubItems[0].Text, false, _calibrationListView.SelectedItem.SubItems[1].Text);
			_LTCDefineCalibID.Closing += new CancelEventHandler(_LTCDefineCalibID_Closing);
			_LTCDefineCalibID.Closed += new EventHandler(_LTCDefineCalibID_Closed);
			_LTCDefineCalibID.ShowMe(this);
		}

		private void _deleteCalibIDMenuItem_Click(object sender, EventArgs e)
		{
			if(_calibrationListView.SelectedItem == null)
			{
				return;
			}
			GTPUMessageBox.Show(this, new MessageBoxEventHandler(DeleteCalibIDMessageBoxEventHandler), string.Format(_tpsRm.GetString("LTC_STARTVIEW_DELETECALIBID_TXT"), _calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text), _tpsRm.GetString("LTC_STARTVIEW_DELETECALIBID_TITLE"), MessageBoxIcon.Question, MessageBoxButtons.YesNo);
		}

		private void _newCalibIDMenuItem_Click(object sender, System.EventArgs e)
		{
			if(_calibrationListView.SelectedItem == null)
			{
				return;
			}

			// Finds which New item was clicked; i equals the ID number, so item 2 creates ID 2.
			// Slot 0 is null and never matches a sender.
			for(int i=0; i <= NUMBER_OF_CALIBS_PER_SENSOR; i++)
			{
				if(sender == _newCalibIDMenuItems[i])
				{
					_LTCDefineCalibID = new LTCDefineCalibID(_calibrationListView.SelectedItem.SubItems[0].Text, true, i);
					_LTCDefineCalibID.Closing += new CancelEventHandler(_LTCDefineCalibID_Closing);
					_LTCDefineCalibID.Closed += new EventHandler(_LTCDefineCalibID_Closed);
					break;
				}
			}

			// The error box appears only when no item matched and the field holds no define-ID
			// form.
			if(_LTCDefineCalibID!=null)
			{
				_LTCDefineCalibID.ShowMe(this);
			}
			else
			{
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_ERRFOUNDNONEWCALIBBUTTON_TXT"), _tpsRm.GetString("LTC_GENERAL_ERROR"));
			}
		}

		private void _refreshMenuItem_Click(object sender, EventArgs e)
		{
			UpdateList();
		}

		private void _loadOldCalibrationMenuItem_Click(object sender, EventArgs e)
		{
			// The action items take the selected sensor and ID; UpdateMenus enables the action
			// menu only while a row with an ID and a set-up work object is selected.
			_LTCLoadOldCalibration = new LTCLoadOldCalibration(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text);
			_LTCLoadOldCalibration.Closing += new CancelEventHandler(_LTCLoadOldCalibration_Closing);
			_LTCLoadOldCalibration.Closed += new EventHandler(_LTCLoadOldCalibration_Closed);
			_LTCLoadOldCalibration.ShowMe(this);
		}
		
		private void _calibrationSetupMenuItem_Click(object sender, EventArgs e)
		{
			// The setup, calibration and verification forms also receive the launch service stored
			// by Install.
			_LTCCalibrationSetup = new LTCCalibrationSetup(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text,_launchService);
			_LTCCalibrationSetup.Closing += new CancelEventHandler(_LTCCalibrationSetup_Closing);
			_LTCCalibrationSetup.Closed += new EventHandler(_LTCCalibrationSetup_Closed);
			_LTCCalibrationSetup.ShowMe(this);
		}

		private void _calibrateMenuItem_Click(object sender, EventArgs e)
		{
			_LTCCalibrationView = new LTCCalibrationView(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text,_launchService);
			_LTCCalibrationView.Closing += new CancelEventHandler(_LTCCalibrationView_Closing);
			_LTCCalibrationView.Closed += new EventHandler(_LTCCalibrationView_Closed);
			_LTCCalibrationView.ShowMe(this);
		}

		private void _verifyMenuItem_Click(object sender, EventArgs e)
		{
			_LTCVerificationView = new LTCVerificationView(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text,_launchService);
			_LTCVerificationView.Closing += new CancelEventHandler(_LTCVerificationView_Closing);
			_LTCVerificationView.Closed += new EventHandler(_LTCVerificationView_Closed);
			_LTCVerificationView.ShowMe(this);
		}

		private void _runTimeMenuItem_Click(object sender, System.EventArgs e)
		{
			_LTCRunTimeView = new LTCRunTimeView(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text);
			_LTCRunTimeView.Closing += new CancelEventHandler(_LTCRunTimeView_Closing);
			_LTCRunTimeView.Closed += new EventHandler(_LTCRunTimeView_Closed);
			_LTCRunTimeView.ShowMe(this);
		}

		private void _showDetailsMenuItem_Click(object sender, EventArgs e)
		{
			// The details form receives this view, and Activate calls its UpdateList while it is
			// open.
			_LTCShowDetails = new LTCShowDetails(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text,this);
			_LTCShowDetails.Closed += new EventHandler(_LTCShowDetails_Closed);
			_LTCShowDetails.ShowMe(this);
		}

		private void _showLogMenuItem_Click(object sender, EventArgs e)
		{
			_LTCLog = new LTCLog(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text);
			_LTCLog.Closing += new CancelEventHandler(_LTCLog_Closing);
			_LTCLog.Closed += new EventHandler(_LTCLog_Closed);
			_LTCLog.ShowMe(this);
		}

		/// <summary>
		/// Event handler for the closing-defining sensor event - will update the list.
		/// </summary>
		/// <param name="sender">Source object.</param>
		/// <param name="e">Event argument.</param>
		private void _LTCDefineSensor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Refreshes as soon as the form starts closing. The handler unsubscribes itself, so
			// later Closing events on the same form no longer reach it.
			_LTCDefineSensor.Closing -= new CancelEventHandler(_LTCDefineSensor_Closing);
			UpdateList();
		}

		private void _LTCDefineSensor_Closed(object sender, EventArgs e)
		{
			// Unsubscribes, disposes the form and clears the field so the next click creates a
			// fresh form, then refreshes again once the form is gone.
			_LTCDefineSensor.Closed -= new EventHandler(_LTCDefineSensor_Closed);
			if(_LTCDefineSensor != null)
			{
				_LTCDefineSensor.Dispose();
				_LTCDefineSensor = null;
			}
			UpdateList();
		}

		private void _LTCDefineCalibID_Closing(object sender, CancelEventArgs e)
		{
			_LTCDefineCalibID.Closing -= new CancelEventHandler(_LTCDefineCalibID_Closing);
			// The refresh happens before the note, so a newly created ID is already listed when
			// the message appears. The note is shown only for a form opened through a New item
			// that closed with OK.
			UpdateList();
			// If this form was a create new form, we want to show a message box asking the user to lead additional information
			// from the calibration log to the Cfg file.
			if (_LTCDefineCalibID.CreateNew && (_LTCDefineCalibID.DialogResult==DialogResult.OK))
			{
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_NOTE_CONFIGUREARC_TXT"), _tpsRm.GetString("LTC_STARTVIEW_NOTE_CONFIGUREARC_TITLE"), MessageBoxIcon.Information, MessageBoxButtons.OK);
			}
		}

		private void _LTCDefineCalibID_Closed(object sender, EventArgs e)
		{
			_LTCDefineCalibID.Closed -= new EventHandler(_LTCDefineCalibID_Closed);
			if(_LTCDefineCalibID != null)
			{
				_LTCDefineCalibID.Dispose();
				_LTCDefineCalibID = null;
			}
			UpdateList();
		}
		
		private void _LTCShowDetails_Closed(object sender, EventArgs e)
		{
			_LTCShowDetails.Closed -= new EventHandler(_LTCShowDetails_Closed);
			if(_LTCShowDetails != null)
			{
				_LTCShowDetails.Dispose();
				_LTCShowDetails = null;
			}
			UpdateList();
		}

		private void _LTCCalibrationView_Closing(object sender, CancelEventArgs e)
		{
			_LTCCalibrationView.Closing -= new CancelEventHandler(_LTCCalibrationView_Closing);
			UpdateList();
		}

		private void _LTCCalibrationView_Closed(object sender, EventArgs e)
		{
			_LTCCalibrationView.Closed -= new EventHandler(_LTCCalibrationView_Closed);
			if(_LTCCalibrationView != null)
			{
				_LTCCalibrationView.Dispose();
				_LTCCalibrationView = null;
			}
			UpdateList();
		}

		private void _LTCVerificationView_Closing(object sender, CancelEventArgs e)
		{
			_LTCVerificationView.Closing -= new CancelEventHandler(_LTCVerificationView_Closing);
			UpdateList();
		}

		private void _LTCVerificationView_Closed(object sender, EventArgs e)
		{
			_LTCVerificationView.Closed -= new EventHandler(_LTCVerificationView_Closed);
			if(_LTCVerificationView != null)
			{
				_LTCVerificationView.Dispose();
				_LTCVerificationView = null;
			}
			UpdateList();
		}

		private void _LTCLog_Closing(object sender, CancelEventArgs e)
		{
			_LTCLog.Closing -= new CancelEventHandler(_LTCLog_Closing);
			UpdateList();
		}

		private void _LTCLog_Closed(object sender, EventArgs e)
		{
			// The log, setup, load-old and run-time Closed handlers do not refresh the list,
			// because their Closing handlers already did.
			if(_LTCLog != null)
			{
				_LTCLog.Closed -= new EventHandler(_LTCLog_Closed);
				_LTCLog.Dispose();
				_LTCLog = null;
			}
		}

		private void _LTCCalibrationSetup_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_LTCCalibrationSetup.Closing -= new CancelEventHandler(_LTCCalibrationSetup_Closing);
			UpdateList();
		}

		private void _LTCCalibrationSetup_Closed(object sender, EventArgs e)
		{
			if(_LTCCalibrationSetup != null)
			{
				_LTCCalibrationSetup.Closed -= new EventHandler(_LTCCalibrationSetup_Closed);
				_LTCCalibrationSetup.Dispose();
				_LTCCalibrationSetup = null;
			}
		}

		private void _LTCLoadOldCalibration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_LTCLoadOldCalibration.Closing -= new CancelEventHandler(_LTCLoadOldCalibration_Closing);
			UpdateList();
		}

		private void _LTCLoadOldCalibration_Closed(object sender, EventArgs e)
		{
			if(_LTCLoadOldCalibration != null)
			{
				_LTCLoadOldCalibration.Closed -= new EventHandler(_LTCLoadOldCalibration_Closed);
				_LTCLoadOldCalibration.Dispose();
				_LTCLoadOldCalibration = null;
			}
		}

		/// <summary>
		/// Declared with EventArgs yet attached as a CancelEventHandler, which delegate parameter
		/// contravariance allows.
		/// </summary>
		private void _LTCRunTimeView_Closing(object sender, EventArgs e)
		{
			_LTCRunTimeView.Closing -= new CancelEventHandler(_LTCRunTimeView_Closing);
			UpdateList();
		}

		private void _LTCRunTimeView_Closed(object sender, EventArgs e)
		{
			if(_LTCRunTimeView != null)
			{
				_LTCRunTimeView.Closed -= new EventHandler(_LTCRunTimeView_Closed);
				_LTCRunTimeView.Dispose();
				_LTCRunTimeView = null;
			}
		}

		private void _calibrationListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateMenus();
		}
		
		/// <summary>
		/// Handles the event that is fired when one pf the buttons in the 
		/// delete sensor message box has been pressed.
		/// </summary>
		/// <param name="sender">Source object.</param>
		/// <param name="e">Event argument.</param>
		private void DeleteSensorMessageBoxEventHandler(object sender, MessageBoxEventArgs e)
		{
			Task PROCtask = null;
			Module module = null;
			// No returns at once, Yes deletes, and any other result shows an error. Every step
			// uses the row that is selected when the answer arrives.
			if(e.DialogResult == System.Windows.Forms.DialogResult.No)
			{
				return;
			}
			else if(e.DialogResult == System.Windows.Forms.DialogResult.Yes)
			{
				// 1. remove data module from controller,
				try
				{
					// Step one removes LTC__<sensor>Data from the sensor's task, and the task
					// handle is disposed before the module is deleted. A missing module only
					// warns; a failure disposes the task if it is still held, warns, and the
					// deletion goes on.
					string taskname = _config.Read("PROC", "SENSOR_PHYSICAL", _calibrationListView.SelectedItem.SubItems[0].Text, "Task");
					PROCtask = _rapid.GetTask(taskname);
					module = PROCtask.GetModule("LTC__" + _calibrationListView.SelectedItem.SubItems[0].Text + "Data");
									
					PROCtask.Dispose();
					PROCtask = null;

					if(module==null)
					{
						GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_DELETE_DATAMODULENOTEXIST"));
					}
					else
					{
						module.Delete();
						module.Dispose();
						module = null;
					}

				}
				catch (Exception) 
				{
					if(PROCtask != null)
						PROCtask.Dispose();
					GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_DELETE_ERRUNLOADDATAMODULE"));
				}


				// Removes the configuration instances sensor_1 to sensor_N and their log files;
				// missing ones are expected and ignored.
				for(int i=1;i<=NUMBER_OF_CALIBS_PER_SENSOR;i++)
				{

					try
					{
						LTCCommonService.DeleteCfgInstance(_PROCSensorCalibIDCfgType, _calibrationListView.SelectedItem.SubItems[0].Text + "_" + i);
					}
					catch(Exception) // does not have to exist...
					{
					}

					try
					{
						LTCLog.DeleteLogFile(_calibrationListView.SelectedItem.SubItems[0].Text, i.ToString());
					}
					catch(Exception) // does not have to exist...
					{
					}
				}

				try
				{
					// The sensor instance is removed after its IDs. A failure is reported, but the
					// data file is still removed.
					LTCCommonService.DeleteCfgInstance(_PROCSensorPhysicalCfgType, _calibrationListView.SelectedItem.SubItems[0].Text);
				}
				catch(Exception)
				{
					GTPUMessageBox.Show(this, null, string.Format(_tpsRm.GetString("LTC_STARTVIEW_DELETE_ERRDELETESENSOR"), _calibrationListView.SelectedItem.SubItems[0].Text));
				}
				using(FileSystem fs = _ctrl.FileSystem)
				{
					// The file lies in the directory created by the constructor; sensor S1 gives
					// HOME/LTC/LTC__S1Data.sys.
					string filePath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/LTC__" + _calibrationListView.SelectedItem.SubItems[0].Text + "Data.sys";
					if(fs.Exists(filePath))
					{
						try
						{
							fs.RemoveFile(filePath);
						}
						catch(Exception ex)
						{
							GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_DELETE_ERRDELETEDATAFILE") + ex.Message);
						}
					}
				}
				// Refreshes once all steps have run, whether or not they succeeded.
				UpdateList();
			}
			else
			{
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_STARTVIEW_DELETE_UNKNOWNANSWEREOFMSGBOX"));
			}
		}

		/// <summary>
		/// Handles the event that is fired when one pf the buttons in the 
		/// delete calibid message box has been pressed.
		/// </summary>
		/// <param name="sender">Source object.</param>
		/// <param name="e">Event argument.</param>
		private void DeleteCalibIDMessageBoxEventHandler(object sender, MessageBoxEventArgs e)
		{
			// Yes removes the sensor_ID configuration instance and its log file, then refreshes;
			// any other answer does nothing.
			if(e.DialogResult == System.Windows.Forms.DialogResult.Yes)
			{
				LTCCommonService.DeleteCfgInstance(_PROCSensorCalibIDCfgType, _calibrationListView.SelectedItem.SubItems[0].Text + "_" + _calibrationListView.SelectedItem.SubItems[1].Text);

				LTCLog.DeleteLogFile(_calibrationListView.SelectedItem.SubItems[0].Text, _calibrationListView.SelectedItem.SubItems[1].Text);

				UpdateList();
			}
		}

		/// <summary>
		/// Handles the event that is fired when one of the buttons in the 
		/// AnswerOfDeleteModules message box has been pressed.
		/// </summary>
		/// <param name="sender">Source object.</param>
		/// <param name="e">Event argument.</param>
		private void AnswerOfDeleteModules(object sender, MessageBoxEventArgs e)
		{
			if(e.DialogResult == System.Windows.Forms.DialogResult.Yes)
			{
				// Yes removes the modules found at construction from all normal tasks.
				UnloadAllLTCRapidModules();
			}
		}

		/// <summary>
		/// Dispose all ressources held by this instance.
		/// </summary>
		/// <param name="disposing">true to dispose managed resources, false otherwise.</param>
		protected override void Dispose (bool disposing)
		{
			// IsDisposed guards against a second call running the cleanup again.
			if (IsDisposed == false)
			{
				try
				{
					if (disposing  == true)
					{
						// Removing event handlers:
						if(_deleteSensorMenuItem != null)
						{
							// Unhooking is skipped when _deleteSensorMenuItem is null, which means
							// InitializeComponent never ran.
							_deleteSensorMenuItem.Click -= new EventHandler(_deleteSensorMenuItem_Click);
							_defineSensorMenuItem.Click -= new EventHandler(_defineSensorMenuItem_Click);
							_newSensorMenuItem.Click -= new EventHandler(_newSensorMenuItem_Click);
							_defineCalibIDMenuItem.Click -= new EventHandler(_defineCalibIDMenuItem_Click);
							_deleteCalibIDMenuItem.Click -= new EventHandler(_deleteCalibIDMenuItem_Click);
							_refreshMenuItem.Click -= new EventHandler(_refreshMenuItem_Click);
							_loadOldCalibrationMenuItem.Click -= new EventHandler(_loadOldCalibrationMenuItem_Click);
							_calibrationSetupMenuItem.Click -= new EventHandler(_calibrationSetupMenuItem_Click);
							_calibrateMenuItem.Click -= new EventHandler(_calibrateMenuItem_Click);
							_verifyMenuItem.Click -= new EventHandler(_verifyMenuItem_Click);
							_showDetailsMenuItem.Click -= new EventHandler(_showDetailsMenuItem_Click);
							_showLogMenuItem.Click -= new EventHandler(_showLogMenuItem_Click);
							_calibrationListView.SelectedIndexChanged -= new EventHandler(_calibrationListView_SelectedIndexChanged);
						}

						// The new-ID items are created in the constructor rather than by the
						// designer, so they are unhooked and disposed here by hand.
						for(int i=1;i <= NUMBER_OF_CALIBS_PER_SENSOR;i++)
						{
							if(_newCalibIDMenuItems[i] != null)
							{
								_newCalibIDMenuItems[i].Click -= new EventHandler(_newCalibIDMenuItem_Click);
								_newCalibIDMenuItems[i].Dispose();
								_newCalibIDMenuItems[i] = null;
							}
						}


						if(_LTCDefineSensor != null)
						{
							_LTCDefineSensor.Dispose();
							_LTCDefineSensor = null;
						}
						if(_LTCDefineCalibID != null)
						{
							_LTCDefineCalibID.Dispose();
							_LTCDefineCalibID = null;
						}
						if(_LTCShowDetails != null)
						{
							_LTCShowDetails.Dispose();
							_LTCShowDetails = null;
						}
						if(_PROCCfgDomain != null)
						{
							_PROCCfgDomain.Dispose();
							_PROCCfgDomain = null;
						}
						if(_PROCSensorPhysicalCfgType != null)
						{
							_PROCSensorPhysicalCfgType.Dispose();
							_PROCSensorPhysicalCfgType = null;
						}
						if(_PROCSensorCalibIDCfgType != null)
						{							
							_PROCSensorCalibIDCfgType.Dispose();
							_PROCSensorCalibIDCfgType = null;
						}

						// The Rapid and configuration handles come from _ctrl and are released
						// before it.
						if(_rapid != null)
						{
							_rapid.Dispose();
							_rapid = null;
						}
						if(_config != null)
						{
							_config.Dispose();
							_config = null;
						}
						if(_ctrl != null)
						{
							_ctrl.Dispose();
							_ctrl = null;
						}
					}
				}
				finally
				{
					// Runs in finally, so the base form is disposed even if a step above throws.
					base.Dispose(disposing);
				}
			}
		}
	}// END CLASS: LTCStartView
}// END NAMESPACE: DRAVEVIO.Robotics.Processes.LTC
