/*
 * Displays, read-only, one calibration ID's look-ahead and max speed from the PROC configuration
 * and its precision, stand-off and calibration pose from three RAPID data in the sensor's
 * LTC__<sensor>Data module. While the view is active it subscribes to ValueChanged on those data
 * and rebuilds the whole list on the form's thread after each change; Deactivate and Dispose
 * unsubscribe. When the data cannot be found, an error box is shown and the RAPID rows stay empty
 * while the configuration rows are still read.
 */
using System;
using System.Globalization;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that shows a calibration ID's values in use at run time and, while active, follows their RAPID data.
	/// </summary>
	public class LTCRunTimeView : TpsForm, ITacActivation
	{
		private ColumnHeader _parameterColumnHeader;
		private ColumnHeader _valueColumnHeader;
		private ColumnHeader _unitsColumnHeader;
		private TpsLabel _sensorNameLabel;
		private TpsLabel _calibIDLabel;
		private ListView _listView;
		private MenuItem _closeMenuItem;

		/// <summary>
		/// Sensor name and calibration ID joined with an underscore, e.g. sensor S1 and ID A give
		/// S1_A; it names the SENSOR_CALIB_ID instance and forms the middle of the RAPID data
		/// names.
		/// </summary>
		private string _sensAndCalibID;

		private Controller _ctrl;
		private ConfigurationDatabase _config;
		private Rapid _rapid;
		private RapidData _precision;
		private RapidData _calPos;
		private RapidData _calPose;
		/// <summary>
		/// Whether the ValueChanged handlers are attached, so Follow does not attach them twice or
		/// detach them when they are not attached.
		/// </summary>
		private bool _following;
		private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

		public LTCRunTimeView(string sensorName, string calibID)
		{
			_ctrl = new Controller();
			_config = _ctrl.Configuration;
			_rapid = _ctrl.Rapid;

			// This call is required by the Windows Form Designer.
			InitializeComponent();
			_sensorNameLabel.Title = _tpsRm.GetString("LTC_DETAILS_SENSORNAME") + sensorName;
			_calibIDLabel.Title = _tpsRm.GetString("LTC_DETAILS_CALIBID") + calibID;
			_sensAndCalibID = sensorName + "_" + calibID;
			string moduleName = "LTC__" + sensorName + "Data";
			try
			{
				// The three data are looked up in order, so an exception partway leaves the later
				// ones null; _calPose is set only when all three lookups succeeded.
				string ltcTask = _config.Read(new string[] { "PROC", "SENSOR_PHYSICAL", sensorName, "Task" });
				_precision = _rapid.GetRapidData(ltcTask, moduleName, "LTC__" + _sensAndCalibID + "_Precision");
				_calPos = _rapid.GetRapidData(ltcTask, moduleName, "LTC__" + _sensAndCalibID + "_CalPos");
				_calPose = _rapid.GetRapidData(ltcTask, moduleName, "LTC__" + _sensAndCalibID + "_CalPose");
			}
			catch (Exception e)
			{
				GTPUMessageBox.Show(this, null, string.Format(_tpsRm.GetString("LTC_RUNTIME_ERRREADDATA"), moduleName) + "\n" + e.Message, _tpsRm.GetString("LTC_GENERAL_ERROR"), System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxButtons.OK);
			}
			UpdateList();
			Follow(true);

			_closeMenuItem.Click += new EventHandler(_closeMenuItem_Click);
		}

		void ITacActivation.Activate()
		{
			// Refreshes first, because changes made while the view was deactivated were not
			// followed.
			UpdateList();
			Follow(true);
		}

		void ITacActivation.Deactivate()
		{
			Follow(false);
		}

		private void _closeMenuItem_Click(object sender, EventArgs e)
		{
			CloseMe();
		}

		/// <summary>
		/// Starts or stops following the RAPID data; only when all of them were found (_calPose is found last).
		/// </summary>
		private void Follow(bool follow)
		{
			// A null _calPose means the data were not all found, or have been disposed, so there
			// is nothing to attach to.
			if (follow == _following || _calPose == null)
				return;
			foreach (RapidData data in new RapidData[] { _precision, _calPos, _calPose })
			{
				if (follow)
					data.ValueChanged += new DataValueChangedEventHandler(RapidData_ValueChanged);
				else
					data.ValueChanged -= new DataValueChangedEventHandler(RapidData_ValueChanged);
			}
			_following = follow;
		}

		private void RapidData_ValueChanged(object sender, DataValueChangedEventArgs e)
		{
			// ValueChanged is raised for a controller event, so the list is rebuilt through
			// BeginInvoke on the form's thread rather than in the handler.
			BeginInvoke(new noArgDelegateType(UpdateList));
		}

		private void UpdateList()
		{
			string precision = "";
			string standOff = "";
			string calPose = "";
			if (_calPose != null)
			{
				// Precision keeps 4 decimals and stand-off 2, cut and not rounded: 0.123456 shows
				// as 0.1234 and a Z of 12.349 as 12.34; Z is formatted invariantly so its decimal
				// mark is the dot TruncateDecimals looks for.
				precision = LTCCommonService.TruncateDecimals(_precision.Value.ToString(), 4);
				standOff = LTCCommonService.TruncateDecimals(((Pos)_calPos.Value).Z.ToString(CultureInfo.InvariantCulture), 2);
				calPose = _calPose.Value.ToString();
			}
			_listView.Items.Clear();
			// Look-ahead is cut to 2 decimals; max speed is shown exactly as read.
			AddItem("LTC_DETAILS_LOOKAHEAD", LTCCommonService.TruncateDecimals(_config.Read(new string[] { "PROC", "SENSOR_CALIB_ID", _sensAndCalibID, "LookAhead" }), 2), _tpsRm.GetString("LTC_COMMON_TXT_MM"));
			AddItem("LTC_DETAILS_MAXSPEED", _config.Read(new string[] { "PROC", "SENSOR_CALIB_ID", _sensAndCalibID, "MaxSpeed" }), _tpsRm.GetString("LTC_COMMON_TXT_MMPERS"));
			AddItem("LTC_DETAILS_PREC", precision, _tpsRm.GetString("LTC_COMMON_TXT_MM"));
			AddItem("LTC_DETAILS_STANDOFF", standOff, _tpsRm.GetString("LTC_COMMON_TXT_MM"));
			AddItem("LTC_DETAILS_CALPOSE", calPose, "");
		}

		private void AddItem(string key, string value, string unit)
		{
			ListViewItem item = new ListViewItem(_tpsRm.GetString(key));
			item.SubItems.Add(value);
			item.SubItems.Add(unit);
			_listView.Items.Add(item);
		}

		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				try
				{
					if (disposing)
					{
						_closeMenuItem.Click -= new EventHandler(_closeMenuItem_Click);
					}
					// Unsubscribes while the data still exist, since Follow needs them; the data
					// are released before the Rapid and Controller they came from.
					Follow(false);
					if (_precision != null)
					{
						_precision.Dispose();
						_precision = null;
					}
					if (_calPos != null)
					{
						_calPos.Dispose();
						_calPos = null;
					}
					if (_calPose != null)
					{
						_calPose.Dispose();
						_calPose = null;
					}
					if (_config != null)
					{
						_config.Dispose();
						_config = null;
					}
					if (_rapid != null)
					{
						_rapid.Dispose();
						_rapid = null;
					}
					if (_ctrl != null)
					{
						_ctrl.Dispose();
						_ctrl = null;
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._closeMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._listView = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
			this._parameterColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._valueColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._unitsColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._sensorNameLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this._calibIDLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this.SuspendLayout();
			// 
			// _closeMenuItem
			// 
			this._closeMenuItem.DockToRight = true;
			this._closeMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CLOSE");
			this._closeMenuItem.Width = 128;
			// 
			// _listView
			// 
			this._listView.BackColor = System.Drawing.Color.White;
			this._listView.BorderSize = 1;
			this._listView.Columns.Add(this._parameterColumnHeader);
			this._listView.Columns.Add(this._valueColumnHeader);
			this._listView.Columns.Add(this._unitsColumnHeader);
			this._listView.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._listView.ForeColor = System.Drawing.Color.Black;
			this._listView.Location = new System.Drawing.Point(0, 61);
			this._listView.ShowSelection = false;
			this._listView.Size = new System.Drawing.Size(640, 286);
			this._listView.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
			this._listView.TabIndex = 2;
			this._listView.View = System.Windows.Forms.View.Details;
			// 
			// _parameterColumnHeader
			// 
			this._parameterColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_PARAMETER");
			this._parameterColumnHeader.Width = 200;
			// 
			// _valueColumnHeader
			// 
			this._valueColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_VALUE");
			this._valueColumnHeader.Width = 350;
			// 
			// _unitsColumnHeader
			// 
			this._unitsColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_UNITS");
			this._unitsColumnHeader.Width = 100;
			// 
			// _sensorNameLabel
			// 
			this._sensorNameLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font16b;
			this._sensorNameLabel.Location = new System.Drawing.Point(3, 31);
			this._sensorNameLabel.Size = new System.Drawing.Size(350, 24);
			this._sensorNameLabel.TabIndex = 0;
			// 
			// _calibIDLabel
			// 
			this._calibIDLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font16b;
			this._calibIDLabel.Location = new System.Drawing.Point(387, 31);
			this._calibIDLabel.Size = new System.Drawing.Size(250, 24);
			this._calibIDLabel.TabIndex = 1;
			// 
			// LTCRunTimeView
			// 
			this.Controls.Add(this._listView);
			this.Controls.Add(this._calibIDLabel);
			this.Controls.Add(this._sensorNameLabel);
			this.MainMenu.MenuItems.Add(this._closeMenuItem);
			this.Size = new System.Drawing.Size(640, 390);
			this.Text = _tpsRm.GetString("LTC_RUNTIME_TITLE");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
