/*
 * Shows a read-only details view for one sensor and calibration ID pair. The constructor opens a
 * Controller, reads the sensor type once, and then calls UpdateList. UpdateList clears the list
 * view and rebuilds it from PROC configuration values and RAPID data, so it can be called again to
 * refresh. Each row holds a parameter name, a value, and sometimes a unit. It also sets the text,
 * font size and colour of the calibration and connection status labels from a status struct
 * supplied by the start view. The axis help menu opens a picture view, the close menu closes the
 * form, and Dispose releases the controller objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using System.Globalization;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;


namespace DRAVEVIO.Robotics.Processes.LTC
{
   public class LTCShowDetails : TpsForm
   {
      private ColumnHeader _parameterColumnHeader;
      private ColumnHeader _valueColumnHeader;
      private TpsLabel _sensorNameLabel;
      private TpsLabel _calibIDLabel;
      private TpsLabel _conStatusTitleLabel;
      private TpsLabel _conStatusLabel;
      private TpsLabel _calStatusLabel;
      private TpsLabel _calStatusTitleLabel;
      private ListView _listView;
      private MenuItem _closeMenuItem;
      private ColumnHeader _unitsColumnHeader;

      /// <summary>
      /// Sensor name as passed in. It names the SENSOR_PHYSICAL instance in configuration reads and
      /// is part of the RAPID module name.
      /// </summary>
      private string _sensName;
      /// <summary>
      /// Calibration ID as passed in. It is used only in combination with the sensor name, through
      /// _sensAndCalibID, and as a key for GetStatus.
      /// </summary>
      private string _calibID;
      /// <summary>
      /// Key shared by SENSOR_CALIB_ID configuration instances and RAPID data names. For example,
      /// sensor "S1" with calibration "C2" gives "S1_C2".
      /// </summary>
      private string _sensAndCalibID;
      /// <summary>
      /// Read once in the constructor and never re-read by UpdateList. It becomes " -" if the read
      /// fails. All SENSOR_TYPE configuration reads use this value as the instance name.
      /// </summary>
      private string _sensorType;

      /// <summary>
      /// Created in the constructor together with _config and _rapid, which are taken from it. All
      /// three are released in Dispose, with _config and _rapid disposed before _ctrl.
      /// </summary>
      private Controller              _ctrl;
      private ConfigurationDatabase   _config;
      private Rapid                   _rapid;
      /// <summary>
      /// A field initializer runs before the constructor body. This lets InitializeComponent use
      /// this manager for column, menu and title texts.
      /// </summary>
      private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));
      private MenuItem _axisHelpMenuItem;

      /// <summary>
      /// Source of the calibration and connection status. UpdateList calls GetStatus on it without
      /// a null check, so it must be supplied.
      /// </summary>
      private LTCStartView _ltcStartView;

      /// <summary>
      /// Holds the axis picture view only while it is open. It is set back to null when the view
      /// closes or when this form is disposed.
      /// </summary>
      private LTCAxisPictureView _LTCAxisPictureView;

      /// <summary>
      /// Any exception in the setup below is caught by the outer handler. The handler reports it
      /// and closes the form instead of letting construction fail.
      /// </summary>
      public LTCShowDetails(string sensorName, string calibID, LTCStartView ltcStartView)
      {
         try
         {
            // _config and _rapid must exist before UpdateList runs, because every row is read
            // through them.
            _ctrl = new Controller();
            _config = _ctrl.Configuration;
            _rapid = _ctrl.Rapid;
            _ltcStartView = ltcStartView;

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // The labels exist only after InitializeComponent, so these assignments must follow
            // it. The localized prefix is joined to the raw name without a separator.
            _sensorNameLabel.Title = _tpsRm.GetString("LTC_DETAILS_SENSORNAME") + sensorName;
            _sensName = sensorName;
            _calibIDLabel.Title = _tpsRm.GetString("LTC_DETAILS_CALIBID") + calibID;
            _calibID = calibID;
            try
            {
               // Reads the SensorType attribute of this sensor's SENSOR_PHYSICAL instance.
               _sensorType =_config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"SensorType"});
            }
            catch (Exception)
            {
               // A failed sensor-type read is reported but is not fatal. The form still opens, and
               // the type row and the SENSOR_TYPE rows are then filled from the " -" fallback.
               GTPUMessageBox.Show(this,null,_tpsRm.GetString("LTC_DETAILS_ERRREADSENSTYPE"), _tpsRm.GetString( "LTC_GENERAL_ERROR"),System.Windows.Forms.MessageBoxIcon.Asterisk,System.Windows.Forms.MessageBoxButtons.OK);
               // This is the same placeholder text the designer gives the name labels.
               _sensorType = " -";
            }
            _sensAndCalibID = sensorName + "_" + calibID;
            // UpdateList depends on _sensName, _calibID, _sensAndCalibID and _sensorType, so all
            // of them must be assigned before this call.
            UpdateList();
         
            // Handlers are attached only after the list has been built. If UpdateList throws, the
            // form closes without them, and the -= calls in Dispose then have nothing to remove.
            _axisHelpMenuItem.Click += new EventHandler(_axisHelpMenuItem_Click);
            _closeMenuItem.Click += new EventHandler(_closeMenuItem_Click);
         }
         catch (Exception ex)
         {
            GTPUMessageBox.Show(this,null,ex.Message, _tpsRm.GetString( "LTC_GENERAL_ERROR"),System.Windows.Forms.MessageBoxIcon.Asterisk,System.Windows.Forms.MessageBoxButtons.OK);
            // Clears any dialog result before closing from the error path.
            DialogResult = System.Windows.Forms.DialogResult.None;
            CloseMe();
          }
      }
      private void _closeMenuItem_Click(object sender, EventArgs e)
      {
         CloseMe();
      }

      private void _axisHelpMenuItem_Click(object sender, EventArgs e)
      {
         // A new view is created on every click. The Closed handler below disposes it and clears
         // the field.
         _LTCAxisPictureView = new LTCAxisPictureView();
         _LTCAxisPictureView.Closed += new EventHandler(_LTCAxisPictureView_Closed);
         _LTCAxisPictureView.ShowMe(this);
      }
      private void _LTCAxisPictureView_Closed(object sender, EventArgs e)
      {
         _LTCAxisPictureView.Dispose();
         _LTCAxisPictureView = null;
      }
      /// <summary>
      /// Rebuilds the list from scratch in a fixed row order. Most reads are wrapped so that a
      /// missing value leaves an empty cell while the row is still added. The Task and DeviceName
      /// reads are not wrapped, so a failure there propagates to the caller. When called from the
      /// constructor, that caller is the outer catch, which closes the form.
      /// </summary>
      public void UpdateList()
      {
         _listView.Items.Clear();
         // Reused by every row that has a units column. Each such row resets it to empty on
         // failure, so no earlier row's value can leak into it.
         string lStr = "";
         CalibStatusStruct status = _ltcStartView.GetStatus(_sensName,_calibID);
         _calStatusLabel.Title = status.CalibrationStatusText;
         // Font size shrinks as the text grows so that it fits the label. For example, a
         // 10-character text falls in the "≤ 11" band and gets Font12b, 17 characters gets Font9,
         // and 19 or more gets Font8.
         if ( _calStatusLabel.Title.Length <= 8)
         {
            _calStatusLabel.Font = TpsFont.Font16b;
         }
         else if (_calStatusLabel.Title.Length <= 11)
         {
            _calStatusLabel.Font = TpsFont.Font12b;
         }
         else if (_calStatusLabel.Title.Length <= 16)
         {
            _calStatusLabel.Font = TpsFont.Font10b;
         }
         else if (_calStatusLabel.Title.Length <= 18)
         {
            _calStatusLabel.Font = TpsFont.Font9;
         }
         else
         {
            _calStatusLabel.Font = TpsFont.Font8;
         }
         // Only Green and Orange have their own colours. Any other status value is shown in red.
         if (status.CalibrationStatusOK == CalibStatusStruct.StatusColor.Green)
         {
            _calStatusLabel.ForeColor = Color.Green;
         }
         else if (status.CalibrationStatusOK == CalibStatusStruct.StatusColor.Orange)
         {
            _calStatusLabel.ForeColor = Color.Orange;
         }
         else
         {
            _calStatusLabel.ForeColor = Color.Red;
         }

         // The connection label uses the same length bands and the same colour mapping as the
         // calibration label.
         _conStatusLabel.Title = status.ConnectionStatusText;
         if ( _conStatusLabel.Title.Length <= 8)
         {
            _conStatusLabel.Font = TpsFont.Font16b;
         }
         else if (_conStatusLabel.Title.Length <= 11)
         {
            _conStatusLabel.Font = TpsFont.Font12b;
         }
         else if (_conStatusLabel.Title.Length <= 16)
         {
            _conStatusLabel.Font = TpsFont.Font10b;
         }
         else if (_conStatusLabel.Title.Length <= 18)
         {
            _conStatusLabel.Font = TpsFont.Font9;
         }
         else
         {
            _conStatusLabel.Font = TpsFont.Font8;
         }
         if (status.ConnectionStatusOK == CalibStatusStruct.StatusColor.Green)
         {
            _conStatusLabel.ForeColor = Color.Green;
         }
         else if (status.ConnectionStatusOK == CalibStatusStruct.StatusColor.Orange)
         {
            _conStatusLabel.ForeColor = Color.Orange;
         }
         else
         {
            _conStatusLabel.ForeColor = Color.Red;
         }

         // Rows without units get one sub item, so they have only parameter and value cells. Rows
         // with units get two.
         ListViewItem item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_TASK"));
         item.SubItems.Add(new ListViewSubItem());
         // This read is not guarded. See the note on UpdateList.
         item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"Task"});
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_SENSTYPE"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems[1].Text = _sensorType;
         _listView.Items.Add(item);



         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_DEVNAME"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"DeviceName"});
         _listView.Items.Add(item);
      
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_PLATEGEO"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            // Calibration-specific values come from the SENSOR_CALIB_ID instance named by
            // _sensAndCalibID, not from the sensor instance.
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"PlateGeometry"});
         }
         catch (Exception)
         {
            // ignore, since Task does not support it
         }
         _listView.Items.Add(item);
      
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_PLATEWOBJ"));
         item.SubItems.Add(new ListViewSubItem());
         // Both start empty. If the Task read below fails, they stay empty and are passed as they
         // are to the RAPID lookups further down.
         string      ltcTask      = string.Empty;
         string        moduleName = string.Empty;
         try
         {
             ltcTask      = _config.Read(new string[] { "PROC", "SENSOR_PHYSICAL", _sensName, "Task" });
             // For sensor "S1" this gives module "LTC__S1Data". The RAPID variable names below add
             // the combined key and a suffix, for example "LTC__S1_C2_Wobj".
             moduleName = "LTC__" + _sensName + "Data";
         }
         catch
         {
         }
         try
         {
            // The using block disposes the RapidData handle once its value has been copied into
            // the cell.
            using ( RapidData rd = _rapid.GetRapidData(ltcTask,moduleName,"LTC__" + _sensAndCalibID + "_Wobj") )
            {
               // The work object value is shown exactly as its string form, without truncation.
               item.SubItems[1].Text = rd.Value.ToString();
            }
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_ROBTOOL"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"RobTool"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);
         
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_DESIREDPREC"));
         item.SubItems.Add(new ListViewSubItem());
         // This row has a units column, so a second sub item is needed before index 2 is written.
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"DesiredPrecision"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MM");
         _listView.Items.Add(item);
         
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_PREC"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            using (RapidData rd = _rapid.GetRapidData(ltcTask, moduleName, "LTC__" + _sensAndCalibID + "_Precision"))
            {
               // The RAPID value is passed through TruncateDecimals with 4 as the argument before
               // display.
               lStr = LTCCommonService.TruncateDecimals(rd.Value.ToString(), 4);
            }
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MM");
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_NOOFMEAS"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"NumberOfMeasurements"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_HASBEENSETUP"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"HasBeenSetup"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);
         
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_LASTCALIB"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"LastCalibrated"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_LASTVER"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"LastVerified"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_LOOKAHEAD"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            // The configured LookAhead string is passed through TruncateDecimals with 2 as the
            // argument.
            lStr = LTCCommonService.TruncateDecimals(_config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"LookAhead"}),2);
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         // This unit is a literal, while the neighbouring millimetre rows use the
         // LTC_COMMON_TXT_MM resource.
         item.SubItems[2].Text = "mm";
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_STANDOFF"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            using (RapidData rd = _rapid.GetRapidData(ltcTask, moduleName, "LTC__" + _sensAndCalibID + "_CalPos"))
            {
               // The calibration position is parsed into a Pos, and only its Z component is shown
               // as the standoff.
               Pos pos = new Pos();
               pos.FillFromString(rd.Value.ToString());
               // Invariant culture formats Z with a period as the decimal separator, whatever the
               // pendant's language, before truncation to 2 places.
               lStr = LTCCommonService.TruncateDecimals(pos.Z.ToString(CultureInfo.InvariantCulture),2);
            }
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MM");
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_MAXSPEED"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_CALIB_ID",_sensAndCalibID,"MaxSpeed"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MMPERS");
         _listView.Items.Add(item);
         
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_CALPOSE"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            // The calibration pose is shown in its raw string form.
            using (RapidData rd = _rapid.GetRapidData(ltcTask, moduleName, "LTC__" + _sensAndCalibID + "_CalPose"))
            {
               item.SubItems[1].Text = rd.Value.ToString();
            }
         }
         catch (Exception)
         {
            // ignore, since either parameter does not exist or does not support it
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_LEFTLAPJOINT"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            // The lap and butt joint rows read attributes of this sensor's SENSOR_PHYSICAL
            // instance.
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"LeftLapJoint"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_RIGHTLAPJOINT"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"RightLapJoint"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_BUTTJOINT"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_PHYSICAL",_sensName,"ButtJoint"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_DIM"));
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            // Sensor-type rows are keyed by _sensorType. When the constructor fell back to " -",
            // that value is used as the instance name here.
            item.SubItems[1].Text = _config.Read(new string[]{"PROC","SENSOR_TYPE",_sensorType,"Dimensions"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
         }
         _listView.Items.Add(item);
         
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_ANGLE"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_TYPE",_sensorType,"AngleCameraToLaser"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         // The units column holds the literal range text "0-360" instead of a unit.
         item.SubItems[2].Text = "0-360";
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_FREQ"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_TYPE",_sensorType,"Frequency"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         // Frequency is shown with the hertz unit text from resources.
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_HERTZ");
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_FIELDCLOSEWIDTH"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_TYPE",_sensorType,"WidthOfFieldClose"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MM");
         _listView.Items.Add(item);

         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_FIELDFARWIDTH"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_TYPE",_sensorType,"WidthOfFieldFar"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MM");
         _listView.Items.Add(item);
         
         item = new ListViewItem(_tpsRm.GetString("LTC_DETAILS_FIELDDEPTH"));
         item.SubItems.Add(new ListViewSubItem());
         item.SubItems.Add(new ListViewSubItem());
         try
         {
            lStr = _config.Read(new string[]{"PROC","SENSOR_TYPE",_sensorType,"DepthOfField"});
         }
         catch (Exception)
         {
            // ignore, since parameter does not exist
            lStr = "";
         }
         item.SubItems[1].Text = lStr;
         item.SubItems[2].Text = _tpsRm.GetString("LTC_COMMON_TXT_MM");
         // The depth-of-field row is the last row. Rows appear in the list in the order they are
         // added above.
         _listView.Items.Add(item);

      }

      /// <summary>
      /// The IsDisposed guard makes repeated calls do nothing. Handler removal and the picture view
      /// run only when disposing is true. The configuration, RAPID and controller objects are
      /// released on both paths.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if (!IsDisposed)
         { 
            try
            {
               if( disposing )
               {
                  _axisHelpMenuItem.Click -= new EventHandler(_axisHelpMenuItem_Click);
                  _closeMenuItem.Click -= new EventHandler(_closeMenuItem_Click);
                  if (_LTCAxisPictureView != null)
                  {
                     _LTCAxisPictureView.Dispose();
                     _LTCAxisPictureView = null;
                  }
               }
               // _config and _rapid are released before _ctrl, the object they were taken from.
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
               // Placed in finally so that the base form is disposed even if releasing a
               // controller object throws.
               base.Dispose( disposing );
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
         this._conStatusTitleLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
         this._conStatusLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
         this._calStatusLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
         this._calStatusTitleLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
         this._axisHelpMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
         this.SuspendLayout();
         // 
         // _closeMenuItem
         // 
         this._closeMenuItem.Checked = false;
         this._closeMenuItem.DockToRight = true;
         this._closeMenuItem.Enabled = true;
         this._closeMenuItem.Image = null;
         this._closeMenuItem.ImageSelected = null;
         this._closeMenuItem.Index = 1;
         this._closeMenuItem.Pressed = false;
         this._closeMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CLOSE");
         this._closeMenuItem.Toggle = false;
         this._closeMenuItem.Width = 128;
         // 
         // _listView
         // 
         this._listView.BackColor = System.Drawing.Color.White;
         this._listView.BorderSize = 1;
         this._listView.CheckBoxes = false;
         this._listView.Columns.Add(this._parameterColumnHeader);
         this._listView.Columns.Add(this._valueColumnHeader);
         this._listView.Columns.Add(this._unitsColumnHeader);
         this._listView.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
         this._listView.ForeColor = System.Drawing.Color.Black;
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
         this._listView.ShowSelection = false;
         this._listView.Size = new System.Drawing.Size(640, 247);
         this._listView.SmallImageList = null;
         this._listView.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
         this._listView.SubItemsImageList = null;
         this._listView.TabIndex = 2;
         this._listView.View = System.Windows.Forms.View.Details;
         this._listView.Zoomable = false;
         // 
         // _parameterColumnHeader
         // 
         this._parameterColumnHeader.HeaderSorter = null;
         this._parameterColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_PARAMETER");
         this._parameterColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this._parameterColumnHeader.Width = 200;
         // 
         // _valueColumnHeader
         // 
         this._valueColumnHeader.HeaderSorter = null;
         this._valueColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_VALUE");
         this._valueColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this._valueColumnHeader.Width = 350;
         // 
         // _unitsColumnHeader
         // 
         this._unitsColumnHeader.HeaderSorter = null;
         this._unitsColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_UNITS");
         this._unitsColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
         this._unitsColumnHeader.Width = 100;
         // 
         // _sensorNameLabel
         // 
         this._sensorNameLabel.BackColor = System.Drawing.Color.White;
         this._sensorNameLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font16b;
         this._sensorNameLabel.Location = new System.Drawing.Point(3, 31);
         this._sensorNameLabel.Size = new System.Drawing.Size(350, 24);
         this._sensorNameLabel.TabIndex = 3;
         this._sensorNameLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
         this._sensorNameLabel.Title = " -";
         // 
         // _calibIDLabel
         // 
         this._calibIDLabel.BackColor = System.Drawing.Color.White;
         this._calibIDLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font16b;
         this._calibIDLabel.Location = new System.Drawing.Point(387, 31);
         this._calibIDLabel.Size = new System.Drawing.Size(250, 24);
         this._calibIDLabel.TabIndex = 4;
         this._calibIDLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
         this._calibIDLabel.Title = " -";
         // 
         // _conStatusTitleLabel
         // 
         this._conStatusTitleLabel.BackColor = System.Drawing.Color.White;
         this._conStatusTitleLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
         this._conStatusTitleLabel.Location = new System.Drawing.Point(331, 70);
         this._conStatusTitleLabel.Size = new System.Drawing.Size(150, 24);
         this._conStatusTitleLabel.TabIndex = 5;
         this._conStatusTitleLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
         this._conStatusTitleLabel.Title = _tpsRm.GetString("LTC_DETAILS_CONNECTIONSTATUS");
         // 
         // _conStatusLabel
         // 
         this._conStatusLabel.BackColor = System.Drawing.Color.White;
         this._conStatusLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
         this._conStatusLabel.Location = new System.Drawing.Point(487, 61);
         this._conStatusLabel.Size = new System.Drawing.Size(150, 33);
         this._conStatusLabel.TabIndex = 6;
         this._conStatusLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
         this._conStatusLabel.Title = "**status**";
         // 
         // _calStatusLabel
         // 
         this._calStatusLabel.BackColor = System.Drawing.Color.White;
         this._calStatusLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font14b;
         this._calStatusLabel.Location = new System.Drawing.Point(159, 61);
         this._calStatusLabel.Size = new System.Drawing.Size(170, 33);
         this._calStatusLabel.TabIndex = 8;
         this._calStatusLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
         this._calStatusLabel.Title = "**status**";
         // 
         // _calStatusTitleLabel
         // 
         this._calStatusTitleLabel.BackColor = System.Drawing.Color.White;
         this._calStatusTitleLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
         this._calStatusTitleLabel.Location = new System.Drawing.Point(3, 70);
         this._calStatusTitleLabel.Size = new System.Drawing.Size(150, 24);
         this._calStatusTitleLabel.TabIndex = 7;
         this._calStatusTitleLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
         this._calStatusTitleLabel.Title = _tpsRm.GetString("LTC_DETAILS_CALIBRATIONSTATUS");
         // 
         // _axisHelpMenuItem
         // 
         this._axisHelpMenuItem.Checked = false;
         this._axisHelpMenuItem.DockToRight = false;
         this._axisHelpMenuItem.Enabled = true;
         this._axisHelpMenuItem.Image = null;
         this._axisHelpMenuItem.ImageSelected = null;
         this._axisHelpMenuItem.Index = 0;
         this._axisHelpMenuItem.Pressed = false;
         this._axisHelpMenuItem.Text = _tpsRm.GetString("LTC_AXISHELP_MENUITEM");
         this._axisHelpMenuItem.Toggle = false;
         this._axisHelpMenuItem.Width = 128;
         // 
         // LTCShowDetails
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.BackColor = System.Drawing.Color.White;
         this.Controls.Add(this._calStatusLabel);
         this.Controls.Add(this._calStatusTitleLabel);
         this.Controls.Add(this._conStatusLabel);
         this.Controls.Add(this._conStatusTitleLabel);
         this.Controls.Add(this._calibIDLabel);
         this.Controls.Add(this._listView);
         this.Controls.Add(this._sensorNameLabel);
         this.MainMenu.MenuItems.Add(this._axisHelpMenuItem);
         this.MainMenu.MenuItems.Add(this._closeMenuItem);
         this.Size = new System.Drawing.Size(640, 390);
         this.Text = _tpsRm.GetString("LTC_DETAILS_TITLE");
         this.Controls.SetChildIndex(this._sensorNameLabel, 0);
         this.Controls.SetChildIndex(this._listView, 0);
         this.Controls.SetChildIndex(this._calibIDLabel, 0);
         this.Controls.SetChildIndex(this._conStatusTitleLabel, 0);
         this.Controls.SetChildIndex(this._conStatusLabel, 0);
         this.Controls.SetChildIndex(this._calStatusTitleLabel, 0);
         this.Controls.SetChildIndex(this._calStatusLabel, 0);
         this.ResumeLayout(false);

      }
		#endregion
   }
}
