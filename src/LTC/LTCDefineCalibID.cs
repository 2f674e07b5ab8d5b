/*
 * Edits one calibration ID in the SENSOR_CALIB_ID configuration type and can also move the plate's
 * work object. Save first checks the number of measurements and the desired precision. For a new
 * ID it creates the instance with fixed initial values and a log file, and it writes the edited
 * values in both cases. The ModPos menu item only stores a robot position in memory. That position
 * reaches the RAPID work object, and is logged as WobjModified, only when Save runs afterwards.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that defines a new calibration ID (SENSOR_CALIB_ID [sensor]_[n]) or changes one, and modifies the plate's work object.
	/// </summary>
	public class LTCDefineCalibID : LTCParameterListView
	{
		/// <summary>
		/// ATTRIBUTES and TEXT_KEYS are parallel: each attribute's label key sits at the same
		/// index, and the unit array passed to AddParameters gives "mm" only to DesiredPrecision.
		/// </summary>
		private static readonly string[] ATTRIBUTES = { "PlateGeometry", "DesiredPrecision", "NumberOfMeasurements" };
		private static readonly string[] TEXT_KEYS = { "LTC_DETAILS_PLATEGEO", "LTC_DETAILS_DESIREDPREC", "LTC_DETAILS_NOOFMEAS" };

		private MenuItem _modPosMenuItem;

		private string _sensorName;
		private string _calibID;
		private string _instanceName;
		private bool _createNew;
		// the robot's position taken by ModPos, written to the work object's user frame by OK
		private bool _wobjModified;
		private RobTarget _robotPosition;

		public LTCDefineCalibID(string sensorName, bool createNew, string calibID)
		{
			_sensorName = sensorName;
			_calibID = calibID;
			// For sensor "Laser1" and ID "2" this gives "Laser1_2", the PROC instance name and the
			// middle of RAPID names such as LTC__Laser1_2_Wobj.
			_instanceName = sensorName + "_" + calibID;
			_createNew = createNew;
			InitializeComponent();
			Text = _tpsRm.GetString(createNew ? "LTC_DEFCALIBID_NEWTITLE" : "LTC_DEFCALIBID_TITLE");
			_nameLabel.Title = _tpsRm.GetString("LTC_DETAILS_SENSORNAME") + sensorName + "   " + _tpsRm.GetString("LTC_DETAILS_CALIBID") + calibID;
			// A new ID passes no instance name, since the instance does not exist until Save
			// creates it.
			AddParameters("SENSOR_CALIB_ID", createNew ? null : _instanceName, ATTRIBUTES, TEXT_KEYS, new string[] { "", _tpsRm.GetString("LTC_COMMON_TXT_MM"), "" });
			_modPosMenuItem.Click += new EventHandler(_modPosMenuItem_Click);
		}

		public LTCDefineCalibID(string sensorName, bool createNew, int calibID) : this(sensorName, createNew, calibID.ToString()) { }

		public bool CreateNew
		{
			get { return _createNew; }
		}

		protected override bool Save()
		{
			string precision = ValueOf("DesiredPrecision");
			// "[0.5,0.5,1]" trims to "0.5,0.5,1" and splits into three parts; "[0.5,0.5]" gives
			// two and is refused below.
			string[] xyz = precision.Trim('[', ']').Split(',');
			if (!IsNumber(ValueOf("NumberOfMeasurements")))
			{
				return Refuse(string.Format(_tpsRm.GetString("LTC_DEFCALIBID_ERRNOTANUMBER"), _tpsRm.GetString("LTC_DETAILS_NOOFMEAS")));
			}
			if (!precision.StartsWith("[") || !precision.EndsWith("]") || xyz.Length != 3 || !IsNumber(xyz[0]) || !IsNumber(xyz[1]) || !IsNumber(xyz[2]))
			{
				return Refuse(string.Format(_tpsRm.GetString("LTC_DEFCALIBID_ERRPRECISION"), _tpsRm.GetString("LTC_DETAILS_DESIREDPREC")));
			}

			if (CreateNew)
			{
				// initialValues holds attribute/value pairs, so i steps by 2; Write takes the
				// value first, then domain, type, instance and attribute.
				CreateInstance("SENSOR_CALIB_ID", _instanceName);
				string[] initialValues = { "SensorName", _sensorName, "HasBeenSetup", "FALSE", "LastCalibrated", "", "LastVerified", "", "LookAhead", "0", "MaxSpeed", "0" };
				for (int i = 0; i < initialValues.Length; i += 2)
				{
					_config.Write(initialValues[i + 1], "PROC", "SENSOR_CALIB_ID", _instanceName, initialValues[i]);
				}
			}
			// Runs after the instance exists, so the operator's values overwrite the initial ones
			// just written.
			WriteChangedValues("SENSOR_CALIB_ID", _instanceName);
			// A log file that cannot be created is only reported; Save still goes on and returns
			// true.
			if (CreateNew && !LTCLog.CreateLogFile(_sensorName, _calibID))
			{
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_DEFCALIBID_ERRCREATELOG"));
			}

			if (_wobjModified)
			{
				// The work object lives in the sensor's data module LTC__[sensor]Data in the
				// sensor's task, named as CreateDataModule declares it.
				string task = _config.Read("PROC", "SENSOR_PHYSICAL", _sensorName, "Task");
				using (Rapid rapid = _ctrl.Rapid)
				using (RapidData data = rapid.GetRapidData(task, "LTC__" + _sensorName + "Data", "LTC__" + _instanceName + "_Wobj"))
				{
					// The value is read, its user frame changed, and the whole value written back
					// through data.Value.
					WobjData wobj = (WobjData)data.Value;
					wobj.Uframe.Trans = _robotPosition.Trans;
					wobj.Uframe.Rot = _robotPosition.Rot;
					data.Value = wobj;
				}
				LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.WobjModified);
			}
			return true;
		}

		private static bool IsNumber(string text)
		{
			double number;
			// Invariant culture means "0.5" needs a dot in any pendant language;
			// NumberStyles.Float also accepts a sign, an exponent and surrounding white space.
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		/// <summary>
		/// Takes the robot's position for the plate's work object, when the active mechanical unit is the sensor's robot with the sensor's tool.
		/// </summary>
		private void _modPosMenuItem_Click(object sender, EventArgs e)
		{
			string task = ReadValue("SENSOR_PHYSICAL", _sensorName, "Task");
			string tool = ReadValue("SENSOR_PHYSICAL", _sensorName, "RobTool");
			using (MotionSystem motSys = _ctrl.MotionSystem)
			using (MechanicalUnit mecU = motSys.GetActiveMechanicalUnit())
			{
				// Names compare case-insensitively; on a wrong task or tool a Stop box is shown
				// and any earlier position and flag stay as they were.
				if (!string.Equals(mecU.Task, task, StringComparison.OrdinalIgnoreCase))
				{
					GTPUMessageBox.Show(this, null, string.Format(_tpsRm.GetString("LTC_DEFCALIBID_MODPOS_WRONGTASKMSG"), task), _tpsRm.GetString("LTC_DEFCALIBID_MODPOS_ERROR"), MessageBoxIcon.Stop, MessageBoxButtons.OK);
					return;
				}
				if (!string.Equals(mecU.Tool, tool, StringComparison.OrdinalIgnoreCase))
				{
					GTPUMessageBox.Show(this, null, string.Format(_tpsRm.GetString("LTC_DEFCALIBID_MODPOS_WRONGTOOLMSG"), tool), _tpsRm.GetString("LTC_DEFCALIBID_MODPOS_ERROR"), MessageBoxIcon.Stop, MessageBoxButtons.OK);
					return;
				}
				// Taken in World coordinates; a later ModPos overwrites it, so only the last one
				// reaches Save.
				_robotPosition = mecU.GetPosition(CoordinateSystemType.World);
				_wobjModified = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				try
				{
					if (disposing)
					{
						// Unhooked only when disposing managed resources; base.Dispose runs in
						// finally even if this throws.
						_modPosMenuItem.Click -= new EventHandler(_modPosMenuItem_Click);
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._modPosMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			// 
			// _modPosMenuItem
			// 
			this._modPosMenuItem.DockToRight = false;
			this._modPosMenuItem.Enabled = true;
			this._modPosMenuItem.Index = 0;
			this._modPosMenuItem.Text = _tpsRm.GetString("LTC_DEFCALIBID_MODPOSMENUITEM");
			this._modPosMenuItem.Width = 128;
			// 
			// LTCDefineCalibID
			// 
			this.MainMenu.MenuItems.Add(this._modPosMenuItem);
		}
		#endregion
	}
}
