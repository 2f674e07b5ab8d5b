/*
 * Runs a step-by-step calibration setup view for one sensor and one calibration ID. The
 * constructor connects to the robot controller, loads three RAPID modules into the sensor's task
 * and writes the sensor name and calibration ID into them; the CurrentSetupStep setter then
 * rebuilds the screen for whichever step it is given. The Next, Back and ModPos menu handlers move
 * between steps, store robot positions into robtargets, and check that a robtarget has values
 * before advancing. In steps 4 and 7 the view sets the program pointer to a routine and waits for
 * the RAPID variable LTC__GUI_Finish to change; controller events are moved onto the UI thread
 * with BeginInvoke before they touch CurrentSetupStep. Step 9 writes HasBeenSetup to the
 * configuration and closes with DialogResult.OK, and Dispose deletes the three loaded modules
 * before releasing the controller objects.
 */
namespace DRAVEVIO.Robotics.Processes.LTC
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Reflection;
  using System.Resources;
  using System.Globalization;

  using DRAVEVIO.Robotics;
  using DRAVEVIO.Robotics.Controllers;
  using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
  using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
  using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
  using DRAVEVIO.Robotics.Controllers.MotionDomain;
  using DRAVEVIO.Robotics.Controllers.RapidDomain;
  using DRAVEVIO.Robotics.Controllers.Diagnostics;
  using DRAVEVIO.Robotics.Taf.Base;
  using DRAVEVIO.Robotics.Tps.Taf;
  using DRAVEVIO.Robotics.Tps.Resources;
  using DRAVEVIO.Robotics.Tps.Windows.Forms;
  using DRAVEVIO.Robotics.Dcl;

  /// <summary>
  /// TPS view for setup of the LTC process
  /// </summary>
  public class LTCCalibrationSetup : TpsForm
  {
    /// <summary>
    /// These names build the file paths (name plus ".sys" under _rapidFilePath) and are also the
    /// names Dispose passes to GetModule, so each file must define a module of the same name for
    /// the deletion to find it.
    /// </summary>
    private const string _NameOfDataModule      = "LTC__Data";
    private const string _NameOfTmpDataModule   = "LTC__TmpData";
    private const string _NameOfCalSetupModule  = "LTC__CalSetup";
    /// <summary>
    /// Routines in the LTC__CalSetup module: steps 4 and 7 point the program pointer at them, then
    /// wait for LTC__GUI_Finish to change.
    /// </summary>
    private const string _NameOfGoToOriginRoutine   = "Move2Origin";
    private const string _NameOfSearchJointsRoutine = "SearchJoints";

    // Generate localized strings
    private TpsResourceManager tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

    // component record creation
    private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _nextMenuItem;
    /// <summary>
    /// The four menu items sit in MainMenu in Index order ModPos 0, Back 1, Next 2, Cancel 3; most
    /// steps in CurrentSetupStep rewrite their Enabled state and the Next text.
    /// </summary>
    private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _cancelMenuItem;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _upperTextBox;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _lowerTextBox;
    /// <summary>
    /// The numeric pad and the three look-ahead text boxes start hidden and are shown together in
    /// step _6_EstimateLookAhead, where the pad writes into _lookAheadTextBox and the Next handler
    /// parses that text.
    /// </summary>
    private DRAVEVIO.Robotics.Tps.Windows.Forms.NumPad _lookAheadnumPad;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _lookAheadTextBox;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _lookAheadTitleTextBox;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _lookAheadUnitsTextBox;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _backMenuItem;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _modPosMenuItem;

    // other member variables
    private string _sensorName;
    /// <summary>
    /// Joined with the sensor name to form RAPID names such as "LTC__S1_C2_fast2plate" and the
    /// configuration instance "S1_C2" for sensor "S1" and ID "C2".
    /// </summary>
    private string _calibID;
    private Controller _ctrl;
    private Rapid _rapid;
    /// <summary>
    /// Resolved from the Task attribute of the sensor's PROC SENSOR_PHYSICAL instance. Module
    /// loads, data reads, program pointer moves and module deletion all go through this task.
    /// </summary>
    private DRAVEVIO.Robotics.Controllers.RapidDomain.Task _task;
    /// <summary>
    /// Read from the RobTool attribute. The constructor sets it as the jogging tool, and ModPos
    /// refuses to store a position unless the active unit still uses it.
    /// </summary>
    private string _toolName;
    /// <summary>
    /// Built in the constructor as "LTC__" + sensor + "_" + calibID + "_Wobj". It is set as the
    /// jogging work object and rechecked by ModPos in the same way as the tool.
    /// </summary>
    private string _wobjName;
    private CoordinateSystemType _coordinateSystem;
    private IOSystem _ioSystem;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel _pageTitleTpsLabel;
    /// <summary>
    /// The RELEASE environment variable followed by "/options/si/LTC/code/". The three .sys module
    /// files are loaded from here.
    /// </summary>
    private string _rapidFilePath;
    private ConfigurationDatabase _config;
    private DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox _lowerRightPictureBox;
    /// <summary>
    /// Backing field of CurrentSetupStep. Its initial value does not draw anything; the constructor
    /// assigns through the property so that step 1 is actually built.
    /// </summary>
    private SetupSteps _currentStep = SetupSteps._1_Fast2Plate;
    /// <summary>
    /// Keeps its default of true if the UsedForTracking attribute cannot be read. It decides
    /// whether Next at step 3 goes to step 4 or straight to step 7, and where Back from step 7
    /// lands.
    /// </summary>
    private bool _isUsedForTracking = true;
    private ITpsViewLaunchServices _launchService;
    /// <summary>
    /// RAPID num used as a handshake. The view writes 0 before a routine runs, and
    /// LTC__GUI_Finish_ValueChanged reacts when RAPID writes a nonzero value.
    /// </summary>
    private RapidData _ltc__GUI_Finish;
    /// <summary>
    /// The two flags record whether the matching event handler is attached. Subscribe and
    /// unsubscribe calls check them, so a handler is never added twice or removed when absent.
    /// </summary>
    private bool _listeningForLTCFinished;
    private bool _listeningForRapidExecutionStatuschanged;
    /// <summary>
    /// Used by PaintLine and disposed in Dispose; PaintLine returns early once it is null.
    /// </summary>
    private Pen _linePen;

    /// <summary>
    /// Created on the first call to CheckRunningTasks and reused after that; Dispose releases it.
    /// </summary>
    private LTCAutoStartStopTasks _autoStartStopTasks;

    /// <summary>
    /// Start contruction
    /// </summary>
    /// <param name="calibID"></param>
    /// <param name="launchService"></param>
    public LTCCalibrationSetup(string sensorName, string calibID, ITpsViewLaunchServices launchService)
    {
      // Any exception not handled by the inner blocks (creating the Controller, reading the Task
      // attribute, building the controls) is traced, and the view closes with DialogResult.None.
      try
      {
        _launchService = launchService;
        _sensorName = sensorName;
        _calibID = calibID;

        // Connect to the robot
        _ctrl = new Controller();
        _rapid = _ctrl.Rapid;
        _config = _ctrl.Configuration;
        _ioSystem = _ctrl.IOSystem;
        // The string array addresses the Task attribute of this sensor's instance of type
        // SENSOR_PHYSICAL in the PROC domain. The returned task name selects the RAPID task.
        _task = _rapid.GetTask(_config.Read(new String[]{"PROC", "SENSOR_PHYSICAL", _sensorName, "Task"}));
        // The FileSystem object only supplies the RELEASE path and is disposed as soon as the path
        // is built.
        using (FileSystem fs = _ctrl.FileSystem)
          _rapidFilePath  = fs.GetEnvironmentVariableValue("RELEASE") + "/options/si/LTC/code/";

        //
        // Required by the Forms Designer
        //
        InitializeComponent();

        // Load Rapid files
        string strErr;

        // Load LTC__Data file 
        try
        {
          // A failed load is only reported, and construction continues. Later steps that need the
          // module then fail with messages of their own.
          _task.LoadModuleFromFile(_rapidFilePath + _NameOfDataModule + ".sys", DRAVEVIO.Robotics.Controllers.RapidDomain.RapidLoadMode.Replace);
        }
        catch (System.Exception e)
        {
          // The message is the localized prefix, the module name in quotes and the exception
          // message, for example: prefix "LTC__Data". followed by the exception text.
          strErr = tpsRm.GetString("LTC_CALSETUP_ERRORLOADMOD") + " \"" + _NameOfDataModule + "\". " + e.Message;
          // The extra localized file-not-found text is appended only when the exception message is
          // exactly this code string. Any other message is shown as it is.
          if (e.Message.Equals("0xc004a00c"))
            strErr += " " + tpsRm.GetString("LTC_GENERAL_FILENOTFOUND");

          GTPUMessageBox.Show(this, null, strErr);
        }

        // Load LTC__TmpData file or
        try
        {
          // TmpData has to be loaded before the next block writes LTC__Tmp_SenName and
          // LTC__Tmp_CalibID, and before LTC__GUI_Finish is read from it.
          _task.LoadModuleFromFile(_rapidFilePath + _NameOfTmpDataModule + ".sys", DRAVEVIO.Robotics.Controllers.RapidDomain.RapidLoadMode.Replace);
        }
        catch (System.Exception e)
        {
          strErr = tpsRm.GetString("LTC_CALSETUP_ERRORLOADMOD") + " \"" + _NameOfTmpDataModule + "\". " + e.Message;
          if (e.Message.Equals("0xc004a00c"))
            strErr += " " + tpsRm.GetString("LTC_GENERAL_FILENOTFOUND");

          GTPUMessageBox.Show(this, null, strErr);
        }

        // Set sensor name and cal id in rapid module 
        try
        {
          RapidData rdata = null;

          // Each variable is read into a local value, filled from the string, and assigned back to
          // Value. The using block disposes the RapidData object afterwards.
          using (rdata = _task.GetRapidData(new String[]{_NameOfTmpDataModule, "LTC__Tmp_SenName"}))
          {
            DRAVEVIO.Robotics.Controllers.RapidDomain.IRapidData iRD = rdata.Value;
            iRD.FillFromString(sensorName);
            rdata.Value = iRD;
          }


          // Both writes share one try block. If the sensor name write throws, the calibration ID
          // is not written, and a single message covers both.
          using (rdata = _task.GetRapidData(new String[]{_NameOfTmpDataModule, "LTC__Tmp_CalibID"}))
          {
            DRAVEVIO.Robotics.Controllers.RapidDomain.IRapidData iRD = rdata.Value;
            iRD.FillFromString(calibID);
            rdata.Value = iRD;
          }
        }
        catch (System.Exception e)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_ERRSETSENSNAMEANDCALIBID") + " " + e.Message);
        }

        // Load LTC__CalSetup file
        try
        {
          // The calibration setup module is loaded only after the temporary variables hold the
          // sensor name and calibration ID.
          _task.LoadModuleFromFile(_rapidFilePath + _NameOfCalSetupModule + ".sys", DRAVEVIO.Robotics.Controllers.RapidDomain.RapidLoadMode.Replace);
        }
        catch (System.Exception e)
        {
          strErr = tpsRm.GetString("LTC_CALSETUP_ERRORLOADMOD") + " \"" + _NameOfCalSetupModule + "\". " + e.Message;
          if (e.Message.Equals("0xc004a00c"))
            strErr += " " + tpsRm.GetString("LTC_GENERAL_FILENOTFOUND");

          GTPUMessageBox.Show(this, null, strErr);
        }

        // Get the GUI_Finish data, this needs to be done when the setups are loaded
        try
        {
          // This RapidData object is kept for the view's lifetime because its ValueChanged event
          // drives steps 4 and 7.
          _ltc__GUI_Finish = _rapid.GetRapidData(_task.Name, _NameOfTmpDataModule, "LTC__GUI_Finish");
          Num tmpD = (Num)_ltc__GUI_Finish.Value;
          // Writing 0 puts the handshake into the value the change handler ignores. Only a later
          // nonzero write from RAPID can then advance the view.
          tmpD.FillFromNum(0);
          _ltc__GUI_Finish.Value = tmpD;
        }
        catch (System.Exception e)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRSETGUIFINISHMSG") + " " + e.Message);
        }

        // Get what the setup is to be used for, this needs to be done when the setups are loaded
        try
        {
          // The attribute text must parse as an integer: "1" gives tracking, "0" or "2" gives no
          // tracking. Text that does not parse keeps the default true and shows a message.
          _isUsedForTracking = (int.Parse(_config.Read(new String[]{"PROC", "SENSOR_PHYSICAL", _sensorName, "UsedForTracking"})) == 1);
        }
        catch (System.Exception e)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_NEXT_ERRGETUSEDFORTRACKING_VARNOTFOUND") + "\n" + e.Message);
        }

        // Set mode to the first ready step
        CurrentSetupStep = SetupSteps._1_Fast2Plate;

        // Register event handlers
        _modPosMenuItem.Click += new System.EventHandler(this._modPosMenuItem_Click);
        // The handlers are attached only after step 1 has been built. Dispose removes these same
        // three handlers and the Cancel handler.
        _nextMenuItem.Click   += new System.EventHandler(this._nextMenuItem_Click);
        _backMenuItem.Click   += new System.EventHandler(this._backMenuItem_Click);

        _linePen = new Pen(Color.Black, 1f);
        // PaintLine draws the separator under the title on every repaint of the form.
        Paint += new PaintEventHandler(PaintLine);

        // Close view when finished, (Cancel)
        _cancelMenuItem.Click += new System.EventHandler(this._cancelMenuItem_Click);

        // Ser WObj and tool in joystick
        try
        {
          // Sets the work object, the work-object coordinate system and the sensor tool on the
          // active mechanical unit. Both objects are disposed when the block ends.
          using (MotionSystem motSys = _ctrl.MotionSystem)
          using (MechanicalUnit mecU = motSys.GetActiveMechanicalUnit())
          {
            // Example: sensor "S1" and calibration ID "C2" give "LTC__S1_C2_Wobj". The field is
            // set even if applying it to the unit fails afterwards.
            this._wobjName        = "LTC__" + _sensorName + "_" + _calibID + "_Wobj";
            this._coordinateSystem = CoordinateSystemType.WorkObject;
            // The tool name is read here and stored, so ModPos can compare against it later even
            // though failures in this block are ignored.
            this._toolName        = _config.Read(new String[]{"PROC", "SENSOR_PHYSICAL", _sensorName, "RobTool"});

            mecU.WorkObjectName   = this._wobjName;
            mecU.CoordinateSystem = this._coordinateSystem;
            mecU.Tool             = this._toolName;
          }
        }
        catch (System.Exception){}

        // Set the execution mode to once to be able to stop the rapid execution
        try
        {
          _rapid.Cycle = ExecutionCycle.Once;
        }
        catch (System.Exception ex)
        {
          // A failure here is only traced; the view stays open.
          DRAVEVIO.Robotics.Dcl.ExceptionHelp.TraceHandledSystemExceptions(this, "LTCCalibrationSetup ctor()", ex);
        }
      }
      catch (System.Exception ex)
      {
        DRAVEVIO.Robotics.Dcl.ExceptionHelp.TraceHandledSystemExceptions(this, "LTCCalibrationSetup ctor()", ex);

        // DialogResult is set to None before CloseMe, so the caller can tell this close apart from
        // OK and Cancel.
        DialogResult = DialogResult.None;
        CloseMe();
      }
    }

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // A second Dispose call returns here, before the finally block, so base.Dispose also runs
      // only once.
      if (IsDisposed)
        return;

      try 
      {
        // Handlers and child controls are released only when disposing is true. The controller
        // cleanup below runs in both cases.
        if (disposing)
        {
          // Remove event handlers
          Paint -= new PaintEventHandler(PaintLine);

          try 
          {
            // Removing with new delegate instances works because C# delegates compare equal when
            // they have the same target and method.
            _modPosMenuItem.Click -= new System.EventHandler(this._modPosMenuItem_Click);
            _nextMenuItem.Click   -= new System.EventHandler(this._nextMenuItem_Click);
            _backMenuItem.Click   -= new System.EventHandler(this._backMenuItem_Click);
            _cancelMenuItem.Click -= new System.EventHandler(this._cancelMenuItem_Click);


            Paint -= new PaintEventHandler(PaintLine);
          }
          catch (System.Exception){}

          // The field is set to null after disposal, so any later check of it skips the pad.
          if (_lookAheadnumPad != null)
          {
            _lookAheadnumPad.Dispose();
            _lookAheadnumPad = null;
          }

          if (_lookAheadnumPad != null)
          {
            _lookAheadnumPad.Dispose();
            _lookAheadnumPad = null;
          }
        }

        // Release any allocated resources etc.
        if (_linePen != null)
        {
          _linePen.Dispose();
          _linePen = null;
        }

        // The helper is released whether or not disposing is true, and is set to null so it is
        // never disposed twice.
        if (_autoStartStopTasks != null)
        {
          _autoStartStopTasks.Dispose();
          _autoStartStopTasks = null;
        }

        if (_ltc__GUI_Finish != null)
        {
          try
          {
            // The handler is removed only if the flag shows it was added. An error during removal
            // is ignored so that the data object is still disposed.
            if (_listeningForLTCFinished)
              _ltc__GUI_Finish.ValueChanged -= new DRAVEVIO.Robotics.Controllers.RapidDomain.DataValueChangedEventHandler(LTC__GUI_Finish_ValueChanged);
          }
          catch (System.Exception){}

          _ltc__GUI_Finish.Dispose();
          _ltc__GUI_Finish = null;
        }

        // The flag is cleared once the first Running status has been handled, so the handler is
        // removed here only while that has not yet happened.
        if (_listeningForRapidExecutionStatuschanged)
          _rapid.ExecutionStatusChanged -= new DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatusChangedEventHandler(RapidExecutionStatusChanged); 

        // Delete rapid modules from controller
        try
        {
          // The modules are deleted in the reverse of their load order: CalSetup, then TmpData,
          // then Data. Each deletion has its own try block, so one failure does not stop the
          // others.
          DRAVEVIO.Robotics.Controllers.RapidDomain.Module mod = _task.GetModule(_NameOfCalSetupModule);
          mod.Delete();
          mod.Dispose();
        }
        catch (System.Exception){}

        try
        {
          DRAVEVIO.Robotics.Controllers.RapidDomain.Module mod = _task.GetModule(_NameOfTmpDataModule);
          mod.Delete();
          mod.Dispose();
        }
        catch (System.Exception){}

        try
        {
          DRAVEVIO.Robotics.Controllers.RapidDomain.Module mod = _task.GetModule(_NameOfDataModule);
          mod.Delete();
          mod.Dispose();
        }
        catch (System.Exception){}

        // Release rapid, task and ioSys
        if (_ioSystem != null)
        {
          // The domain objects are released only after the module deletions, which still need
          // _task.
          _ioSystem.Dispose();
          _ioSystem = null;
        }

        if (_task != null)
        {
          _task.Dispose();
          _task = null;
        }

        if (_rapid != null)
        {
          _rapid.Dispose();
          _rapid = null;
        }

        if (_config != null)
        {
          _config.Dispose();
          _config = null;
        }

        // Disconnect from controller
        if (_ctrl != null)
        {
          // The controller is disposed last because every other controller object in this class
          // was obtained from it.
          _ctrl.Dispose();
          _ctrl = null;
        }
      }
      finally 
      {
        // base.Dispose sits in finally, so the form's own cleanup runs even if controller cleanup
        // throws.
        base.Dispose(disposing);
      }
    }

    #endregion

    #region Windows Forms Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._nextMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this._cancelMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this._lowerRightPictureBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
      this._upperTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
      this._lowerTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
      this._lookAheadnumPad = new DRAVEVIO.Robotics.Tps.Windows.Forms.NumPad();
      this._lookAheadTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
      this._lookAheadTitleTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
      this._lookAheadUnitsTextBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
      this._backMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this._modPosMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
      this._pageTitleTpsLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();

      this.SuspendLayout();

      // _nextMenuItem
      this._nextMenuItem.Checked = false;
      this._nextMenuItem.DockToRight = true;
      this._nextMenuItem.Enabled = true;
      this._nextMenuItem.Image = null;
      this._nextMenuItem.ImageSelected = null;
      this._nextMenuItem.Index = 2;
      this._nextMenuItem.Pressed = false;
      this._nextMenuItem.Text = tpsRm.GetString("LTC_GENERAL_NEXT");
      this._nextMenuItem.Toggle = false;
      this._nextMenuItem.Width = 128;

      // _cancelMenuItem
      this._cancelMenuItem.Checked = false;
      this._cancelMenuItem.DockToRight = true;
      this._cancelMenuItem.Enabled = true;
      this._cancelMenuItem.Image = null;
      this._cancelMenuItem.ImageSelected = null;
      this._cancelMenuItem.Index = 3;
      this._cancelMenuItem.Pressed = false;
      this._cancelMenuItem.Text = tpsRm.GetString("LTC_GENERAL_CANCEL");
      this._cancelMenuItem.Toggle = false;
      this._cancelMenuItem.Width = 128;
      
      // _lowerRightPictureBox
      this._lowerRightPictureBox.Location = new System.Drawing.Point(340, 127);
      this._lowerRightPictureBox.Name = "_lowerRightPictureBox";
      this._lowerRightPictureBox.Size = new System.Drawing.Size(300, 220);
      this._lowerRightPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;

      // _upperTextBox
      this._upperTextBox.BackColor = System.Drawing.Color.White;
      this._upperTextBox.CaretVisible = false;
      this._upperTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
      this._upperTextBox.Location = new System.Drawing.Point(0, 62);
      this._upperTextBox.Multiline = true;
      this._upperTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
      this._upperTextBox.SelectionLength = 0;
      this._upperTextBox.SelectionStart = 0;
      this._upperTextBox.SelectionVisible = false;
      this._upperTextBox.Size = new System.Drawing.Size(640, 65);
      this._upperTextBox.TabIndex = 4;
      this._upperTextBox.Text = "-";
      this._upperTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this._upperTextBox.WordWrap = true;

      // _lowerTextBox
      this._lowerTextBox.BackColor = System.Drawing.Color.White;
      this._lowerTextBox.CaretVisible = false;
      this._lowerTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12;
      this._lowerTextBox.Location = new System.Drawing.Point(0, 145);
      this._lowerTextBox.Multiline = true;
      this._lowerTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this._lowerTextBox.SelectionLength = 0;
      this._lowerTextBox.SelectionStart = 0;
      this._lowerTextBox.SelectionVisible = false;
      this._lowerTextBox.Size = new System.Drawing.Size(334, 200);
      this._lowerTextBox.TabIndex = 5;
      this._lowerTextBox.Text = "-";
      this._lowerTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this._lowerTextBox.WordWrap = true;

      // _lookAheadNumPad
      this._lookAheadnumPad.BackColor = System.Drawing.Color.White;
      this._lookAheadnumPad.EnablePoint = true;
      this._lookAheadnumPad.EnableSign = true;
      this._lookAheadnumPad.ExponentFormatButton = false;
      this._lookAheadnumPad.Location = new System.Drawing.Point(0, 156);
      this._lookAheadnumPad.PointText = ".";
      this._lookAheadnumPad.Size = new System.Drawing.Size(191, 191);
      this._lookAheadnumPad.TabIndex = 6;
      this._lookAheadnumPad.Visible = false;

      // _lookAheadTextBox
      this._lookAheadTextBox.BackColor = System.Drawing.Color.White;
      this._lookAheadTextBox.CaretVisible = false;
      this._lookAheadTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12;
      this._lookAheadTextBox.Location = new System.Drawing.Point(200, 130);
      this._lookAheadTextBox.Multiline = true;
      this._lookAheadTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this._lookAheadTextBox.SelectionLength = 0;
      this._lookAheadTextBox.SelectionStart = 0;
      this._lookAheadTextBox.SelectionVisible = false;
      this._lookAheadTextBox.Size = new System.Drawing.Size(80, 24);
      this._lookAheadTextBox.TabIndex = 7;
      this._lookAheadTextBox.Text = "";
      this._lookAheadTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this._lookAheadTextBox.Visible = false;
      this._lookAheadTextBox.WordWrap = true;

      // _lookAheadTitleTextBox
      this._lookAheadTitleTextBox.BackColor = System.Drawing.Color.White;
      this._lookAheadTitleTextBox.CaretVisible = false;
      this._lookAheadTitleTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12;
      this._lookAheadTitleTextBox.Location = new System.Drawing.Point(0, 130);
      this._lookAheadTitleTextBox.Multiline = true;
      this._lookAheadTitleTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this._lookAheadTitleTextBox.SelectionLength = 0;
      this._lookAheadTitleTextBox.SelectionStart = 0;
      this._lookAheadTitleTextBox.SelectionVisible = false;
      this._lookAheadTitleTextBox.Size = new System.Drawing.Size(180, 24);
      this._lookAheadTitleTextBox.TabIndex = 8;
      this._lookAheadTitleTextBox.Text = tpsRm.GetString("LTC_CALSETUP_LOOKAHEAD");
      this._lookAheadTitleTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this._lookAheadTitleTextBox.Visible = false;
      this._lookAheadTitleTextBox.WordWrap = true;

      // _lookAheadUnitsTextBox
      this._lookAheadUnitsTextBox.BackColor = System.Drawing.Color.White;
      this._lookAheadUnitsTextBox.CaretVisible = false;
      this._lookAheadUnitsTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12;
      this._lookAheadUnitsTextBox.Location = new System.Drawing.Point(286, 130);
      this._lookAheadUnitsTextBox.Multiline = true;
      this._lookAheadUnitsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this._lookAheadUnitsTextBox.SelectionLength = 0;
      this._lookAheadUnitsTextBox.SelectionStart = 0;
      this._lookAheadUnitsTextBox.SelectionVisible = false;
      this._lookAheadUnitsTextBox.Size = new System.Drawing.Size(50, 24);
      this._lookAheadUnitsTextBox.TabIndex = 10;
      this._lookAheadUnitsTextBox.Text = tpsRm.GetString("LTC_COMMON_TXT_MM");
      this._lookAheadUnitsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      this._lookAheadUnitsTextBox.Visible = false;
      this._lookAheadUnitsTextBox.WordWrap = true;

      // _backMenuItem
      this._backMenuItem.Checked = false;
      this._backMenuItem.DockToRight = true;
      this._backMenuItem.Enabled = true;
      this._backMenuItem.Image = null;
      this._backMenuItem.ImageSelected = null;
      this._backMenuItem.Index = 1;
      this._backMenuItem.Pressed = false;
      this._backMenuItem.Text = tpsRm.GetString("LTC_GENERAL_BACK");
      this._backMenuItem.Toggle = false;
      this._backMenuItem.Width = 128;

      // _modPosMenuItem
      this._modPosMenuItem.Checked = false;
      this._modPosMenuItem.DockToRight = false;
      this._modPosMenuItem.Enabled = false;
      this._modPosMenuItem.Image = null;
      this._modPosMenuItem.ImageSelected = null;
      this._modPosMenuItem.Index = 0;
      this._modPosMenuItem.Pressed = false;
      this._modPosMenuItem.Text = tpsRm.GetString("LTC_CALSETUP_MODPOSMENUITEM");
      this._modPosMenuItem.Toggle = false;
      this._modPosMenuItem.Width = 128;

      // _pageTitleTpsLabel
      this._pageTitleTpsLabel.BackColor = System.Drawing.Color.LemonChiffon;
      this._pageTitleTpsLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font16;
      this._pageTitleTpsLabel.Location = new System.Drawing.Point(0, 27);
      this._pageTitleTpsLabel.Size = new System.Drawing.Size(640, 24);
      this._pageTitleTpsLabel.TabIndex = 12;
      this._pageTitleTpsLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      this._pageTitleTpsLabel.Title = "-";

      // LTCCalibrationSetup
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this._pageTitleTpsLabel);
      this.Controls.Add(this._lookAheadUnitsTextBox);
      this.Controls.Add(this._lookAheadTitleTextBox);
      this.Controls.Add(this._lookAheadTextBox);
      this.Controls.Add(this._lookAheadnumPad);
      this.Controls.Add(this._lowerTextBox);
      this.Controls.Add(this._upperTextBox);
      this.Controls.Add(this._lowerRightPictureBox);
      this.MainMenu.MenuItems.Add(this._modPosMenuItem);
      this.MainMenu.MenuItems.Add(this._backMenuItem);
      this.MainMenu.MenuItems.Add(this._nextMenuItem);
      this.MainMenu.MenuItems.Add(this._cancelMenuItem);
      this.Size = new System.Drawing.Size(640, 390);
      this.Text = tpsRm.GetString("LTC_CALSETUP_TITLE");

      this.Controls.SetChildIndex(this._lowerRightPictureBox, 0);
      this.Controls.SetChildIndex(this._upperTextBox, 0);
      this.Controls.SetChildIndex(this._lowerTextBox, 0);
      this.Controls.SetChildIndex(this._lookAheadnumPad, 0);
      this.Controls.SetChildIndex(this._lookAheadTextBox, 0);
      this.Controls.SetChildIndex(this._lookAheadTitleTextBox, 0);
      this.Controls.SetChildIndex(this._lookAheadUnitsTextBox, 0);
      this.Controls.SetChildIndex(this._pageTitleTpsLabel, 0);

      this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Returns the result of ShowMessageBoxWhenInvalidCondition for the sensor's task. The helper
    /// is created once with LTCAutoStartStopTasks_RetryCallback as its message box callback, so a
    /// Retry answer runs this check again.
    /// </summary>
    bool CheckRunningTasks()
    {
      if (_autoStartStopTasks == null)
        _autoStartStopTasks = new LTCAutoStartStopTasks(this, new MessageBoxEventHandler(LTCAutoStartStopTasks_RetryCallback));

      if (_autoStartStopTasks.ShowMessageBoxWhenInvalidCondition(_task.Name))
        return true;

      return false;
    }

    void LTCAutoStartStopTasks_RetryCallback(object sender,  MessageBoxEventArgs e)
    {
      // Retry runs the same check again, which can show the message box again. Any other answer
      // cancels the setup and closes the view with DialogResult.Cancel.
      if (e.DialogResult == DialogResult.Retry)
      {
        CheckRunningTasks();
        return;
      }

      DialogResult = DialogResult.Cancel;
      CloseMe();
    }

    /// <summary>
    /// The setter is the screen builder: each assignment, even of the current value, stores the
    /// step and rebuilds the texts, image, control visibility and menu state for that step.
    /// </summary>
    public SetupSteps CurrentSetupStep
    {
      get 
      { 
        return _currentStep; 
      }
      set 
      { 
        _currentStep = value; 

        // The module holding the robtargets has no underscore before "Data". For example, sensor
        // "S1" gives "LTC__S1Data", while the targets inside are named "LTC__S1_C2_...".
        string moduleName = "LTC__" + _sensorName + "Data";

        switch (value)
        {
          // The unknown step shows a message and placeholder texts, then returns without changing
          // any menu item.
          case SetupSteps._0_Unknown:

            GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODEUNKNOWN_MSG"));

            this._pageTitleTpsLabel.Title = tpsRm.GetString("LTC_CALSETUP_MODEUNKNOWN_TXT");
            this._lowerRightPictureBox.Image   = null;
            this._lowerTextBox.Text            = tpsRm.GetString("LTC_CALSETUP_MODEUNKNOWN_TXT");
            this._upperTextBox.Text            = tpsRm.GetString("LTC_CALSETUP_MODEUNKNOWN_TXT");
            this._lowerTextBox.Visible         = true;
            this._upperTextBox.Visible         = true;
            this._lookAheadnumPad.Visible      = false;
            this._lookAheadTextBox.Visible     = false;           
            this._lookAheadTitleTextBox.Visible= true;
            this._lookAheadUnitsTextBox.Visible= true;
      
            return;
          // The first step disables Back. The Next button reads Skip and is enabled only when the
          // fast2plate robtarget already has values, so skipping keeps a stored position.
          case SetupSteps._1_Fast2Plate:
            // Set button texts and visibility
            this._modPosMenuItem.Enabled      = true;
            this._nextMenuItem.Text           = tpsRm.GetString("LTC_CALSETUP_SKIPMENUITEM");
            this._lowerRightPictureBox.Visible = true;
            this._backMenuItem.Enabled        = false;

            // Set texts
            this._pageTitleTpsLabel.Title       = "1/7 " + tpsRm.GetString("LTC_CALSETUP_MODES_TITLES_MODPOSWORD") + " fast2plate";
            this._upperTextBox.Text             = tpsRm.GetString("LTC_CALSETUP_MODEFAST2PLATE_UPPER");
            this._lowerTextBox.Text             = tpsRm.GetString("LTC_CALSETUP_MODEFAST2PLATE_LOWER");

            // Set mod position image
            try
            {
              TpsResourceManager tmpTpsRm = new TpsResourceManager();
              this._lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCModPosFast2plate.gif");
            }
            catch (System.Exception){}

            //
            // Enable nextMenuItem if the robtarget has got some values
            //

            if (LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_fast2plate")) 
              _nextMenuItem.Enabled = true;
            else
              _nextMenuItem.Enabled = false;

            this._cancelMenuItem.Enabled = true;
            return;
          // Step 3 switches the lower text to Font10, so this step resets it to Font12 for when
          // the user goes Back from step 3.
          case SetupSteps._2_Slow2Plate:
            _lowerTextBox.Font = TpsFont.Font12;

            // Set button texts and visibility
            this._modPosMenuItem.Enabled    = true;
            this._nextMenuItem.Text         = tpsRm.GetString("LTC_CALSETUP_SKIPMENUITEM");
            this._backMenuItem.Enabled      = true;

            // Set texts
            this._pageTitleTpsLabel.Title   = "2/7 " + tpsRm.GetString("LTC_CALSETUP_MODES_TITLES_MODPOSWORD") + " slow2plate";
            this._upperTextBox.Text         = tpsRm.GetString("LTC_CALSETUP_MODESLOW2PLATE_UPPER");
            this._lowerTextBox.Text         = tpsRm.GetString("LTC_CALSETUP_MODESLOW2PLATE_LOWER");

            // Set mod position image
            try
            {
              TpsResourceManager tmpTpsRm = new TpsResourceManager();
              this._lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCModPosSlow2plate.gif");
            }
            catch (System.Exception){}

            //
            // Enable nextMenuItem if the robtarget has got some values
            //

            if (LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_slow2plate")) 
              _nextMenuItem.Enabled = true;
            else
              _nextMenuItem.Enabled = false;
            return;

          // Step 3 shows the text boxes and hides the look-ahead controls because it is also
          // reached by Back from step 7 when the sensor is not used for tracking.
          case SetupSteps._3_CalStart:
            _upperTextBox.Visible = true;
            _lowerTextBox.Visible = true;

            _lookAheadnumPad.Visible        = false;
            _lookAheadTitleTextBox.Visible  = false;
            _lookAheadTextBox.Visible       = false;
            _lookAheadUnitsTextBox.Visible  = false;

            _upperTextBox.ForeColor = Color.Black;

            // Set texts
            this._pageTitleTpsLabel.Title   = "3/7 " + tpsRm.GetString("LTC_CALSETUP_MODES_TITLES_MODPOSWORD") + " CalStart";

            // dim stays 0 if either configuration read or the parse fails. Then the OTHER texts
            // are shown with no image, after the error message.
            int dim = 0;

            try
            {
              String sensorType = _config.Read(new String[] { "PROC", "SENSOR_PHYSICAL", _sensorName, "SensorType" });
              // The sensor's SensorType attribute names a SENSOR_TYPE instance, and that
              // instance's Dimensions attribute is parsed with invariant culture. "2" and "3"
              // choose their own texts and images.
              dim = Int32.Parse(_config.Read(new String[] { "PROC", "SENSOR_TYPE", sensorType, "Dimensions" }),CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
              GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODECALSTART_ERRDIMENSIONSMSG"));
            }

            if (dim == 2)
            {
              _upperTextBox.Text = tpsRm.GetString("LTC_CALSETUP_MODECALSTART_2DIM_UPPER");
              _lowerTextBox.Text = tpsRm.GetString("LTC_CALSETUP_MODECALSTART_2DIM_LOWER");

              try
              {
                TpsResourceManager tmpTpsRm = new TpsResourceManager();
                _lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCModPosCalStart2D.gif");
              }
              catch (System.Exception){}
            }
            else if (dim == 3)
            {
              _upperTextBox.Text = tpsRm.GetString("LTC_CALSETUP_MODECALSTART_3DIM_UPPER");
              _lowerTextBox.Text = tpsRm.GetString("LTC_CALSETUP_MODECALSTART_3DIM_LOWER");

              try
              {
                TpsResourceManager tmpTpsRm = new TpsResourceManager();
                _lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCModPosCalStart3D.gif");
              }
              catch (System.Exception){}
            }
            else
            {
              _upperTextBox.Text = tpsRm.GetString("LTC_CALSETUP_MODECALSTART_OTHER_UPPER");
              _lowerTextBox.Text = tpsRm.GetString("LTC_CALSETUP_MODECALSTART_OTHER_LOWER");

              _lowerRightPictureBox.Image = null;
            }

            // Font10 is set after the texts; steps 2 and 8 set Font12 again.
            _lowerTextBox.Font = TpsFont.Font10;

            // Set Sensor On
            SetSensorOn(true);

            // Set button texts and visibility
            _modPosMenuItem.Enabled   = true;
            // Next ends up enabled only if the cal_Start robtarget has values, because the check
            // below overrides this assignment.
            _nextMenuItem.Enabled     = true;
            _nextMenuItem.Text        = tpsRm.GetString("LTC_CALSETUP_SKIPMENUITEM");

            //
            // Enable nextMenuItem if the robtarget has got some values
            //

            if (LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_cal_Start")) 
              _nextMenuItem.Enabled = true;
            else
              _nextMenuItem.Enabled = false;

            return;
          // Step 4 checks the running tasks, resets LTC__GUI_Finish to 0, points the program
          // pointer at Move2Origin, and attaches the execution-status and value-change handlers.
          // It then disables Next and ModPos and waits.
          case SetupSteps._4_GoToCornerOfPlate:

            CheckRunningTasks();

            // Set texts
            this._pageTitleTpsLabel.Title =  "4/7 " + tpsRm.GetString("LTC_CALSETUP_MODEGO2CORNER_TITLE");

            // Set LTC__GUI_Finish to false
            try
            {
              // The data object is fetched again if it is null, for example after the constructor
              // failed to get it.
              if (_ltc__GUI_Finish == null)
                _ltc__GUI_Finish = _rapid.GetRapidData(_task.Name, _NameOfTmpDataModule, "LTC__GUI_Finish");

              Num tmpD = (Num)_ltc__GUI_Finish.Value;
              tmpD.FillFromNum(0.0);
              _ltc__GUI_Finish.Value = tmpD;
            }
            catch (System.Exception ex)
            {
              GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRSETGUIFINISHMSG") + ex.Message);
            }

            // Set routine pointer
            try
            {
              // If setting the program pointer fails, a message is shown, but the handlers below
              // are still attached.
              _task.SetProgramPointer(_NameOfCalSetupModule, _NameOfGoToOriginRoutine);
            }
            catch (System.Exception ex)
            {
              GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRPROGRAMPOINTERMSG") + "\n" + ex.Message);
            }

            // The status handler removes itself after the first Running status, so entering step 4
            // again attaches it again.
            if (!_listeningForRapidExecutionStatuschanged)
            {
              _rapid.ExecutionStatusChanged += new DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatusChangedEventHandler(RapidExecutionStatusChanged);
              _listeningForRapidExecutionStatuschanged = true;
            }

            // Subscribe to LTC__GUI_Finish changes
            try
            {
              ListenOnLTCFinish(true);
            }
            catch (System.Exception ex)
            {
              GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRLISTENFORGUIFINISHMSG") + "\n" + ex.Message);
            }

            // Set button texts and visibility
            this._nextMenuItem.Text         = tpsRm.GetString("LTC_GENERAL_NEXT");
            // Next stays disabled until LTC__GUI_Finish becomes 1, at which point the change
            // handler moves the view to step 5.
            this._nextMenuItem.Enabled      = false;
            this._modPosMenuItem.Enabled    = false;

            // Set texts
            this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEGO2CORNER_UPPER");
            this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEGO2CORNER_LOWER");

            try
            {
              TpsResourceManager tmpTpsRm = new TpsResourceManager();
              _lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCGoToOrigin.gif");
            }
            catch (System.Exception){}

            return;
          // Step 5 asks the user to confirm the position: Next reads Yes and leads to step 7. The
          // sensor is switched on again here.
          case SetupSteps._5_IsAtCornerOfPlate:

            // Set texts
            this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEISATCORNER_UPPER");

            // Set button texts and visibility
            this._nextMenuItem.Text     = tpsRm.GetString("LTC_GENERAL_YES");
            this._nextMenuItem.Enabled  = true;
            this._pageTitleTpsLabel.Title = "5/7 " + tpsRm.GetString("LTC_CALSETUP_MODEISATCORNER_TITLE");

            // Set texts
            this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEISATCORNER_LOWER");

            _upperTextBox.Visible = true;
            _lowerTextBox.Visible = true;

            _lookAheadnumPad.Visible        = false;
            _lookAheadTitleTextBox.Visible  = false;
            _lookAheadTextBox.Visible       = false;
            _lookAheadUnitsTextBox.Visible  = false;

            try
            {
              TpsResourceManager tmpTpsRm = new TpsResourceManager();
              _lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCGoToOrigin.gif");
            }
            catch (System.Exception){}

            // Set Sensor On
            SetSensorOn(true);

            return;
          // Step 6 hides the lower text and shows the look-ahead entry. Next then parses the typed
          // value and writes it to LTC__Tmp_LookAhead.
          case SetupSteps._6_EstimateLookAhead:

            CheckRunningTasks();
            
            try
            {
              TpsResourceManager tmpTpsRm = new TpsResourceManager();
              _lowerRightPictureBox.Image = tmpTpsRm.GetImage("LTCMeasureLookAhead.gif");
            }
            catch (System.Exception){}

            // Set texts
            this._pageTitleTpsLabel.Title =  "5X/7 " + tpsRm.GetString("LTC_CALSETUP_MODELOOKAHEAD_TITLE");

            // Set texts
            this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODELOOKAHEAD_UPPER");
            this._lowerTextBox.Text   = "";

            this._lowerTextBox.Visible = false;

            this._lookAheadnumPad.Visible        = true;
            this._lookAheadTitleTextBox.Visible  = true;
            this._lookAheadTextBox.Visible       = true;
            this._lookAheadUnitsTextBox.Visible  = true;

            // The pad's typed input goes into _lookAheadTextBox, which is the text the Next
            // handler parses.
            this._lookAheadnumPad.Target         = this._lookAheadTextBox;    
            
            // Set button texts and visibility
            this._nextMenuItem.Enabled  = true;
            this._nextMenuItem.Text     = tpsRm.GetString("LTC_GENERAL_NEXT");

            // Set Sensor On
            SetSensorOn(true);

            return;
          // Step 7 repeats the step 4 handshake with the SearchJoints routine. Next stays
          // disabled, and the change handler moves the view to step 8 once RAPID writes a value it
          // does not ignore.
          case SetupSteps._7_AutoSearchJoints:

            this._nextMenuItem.Enabled  = false;

            this._upperTextBox.Visible  = true;
            this._lowerTextBox.Visible  = true;

            this._lookAheadnumPad.Visible        = false;
            this._lookAheadTitleTextBox.Visible  = false;
            this._lookAheadTextBox.Visible       = false;
            this._lookAheadUnitsTextBox.Visible  = false;

            // The image is cleared, and the look-ahead controls hidden, because Back from step 8
            // lands on this step.
            this._lowerRightPictureBox.Image = null;

            // Set texts
            this._pageTitleTpsLabel.Title = "6/7 " + tpsRm.GetString("LTC_CALSETUP_MODESEARCHJOINTS_TITLE");

            this._upperTextBox.ForeColor = Color.Black;
            this._upperTextBox.Text     = tpsRm.GetString("LTC_CALSETUP_MODESEARCHJOINTS_UPPER");
            this._lowerTextBox.Text     = tpsRm.GetString("LTC_CALSETUP_MODESEARCHJOINTS_LOWER");

            // Set LTC__GUI_Finish to false
            try
            {
              if (_ltc__GUI_Finish == null)
                _ltc__GUI_Finish = _rapid.GetRapidData(_task.Name, _NameOfTmpDataModule, "LTC__GUI_Finish");

              Num tmpD = (Num)_ltc__GUI_Finish.Value;
              tmpD.FillFromNum(0.0);
              _ltc__GUI_Finish.Value = tmpD;
            }
            catch (System.Exception ex)
            {
              GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRSETGUIFINISHMSG") + "\n" + ex.Message);
            }

            // Set routine pointer
            try
            {
              _task.SetProgramPointer(_NameOfCalSetupModule, _NameOfSearchJointsRoutine);
            }
            catch (System.Exception ex)
            {
              GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRPROGRAMPOINTERMSG") + "\n" + ex.Message);
            }

            // The status handler and the LTC__GUI_Finish subscription below are both guarded by
            // their flags, so entering step 7 again does not attach them twice.
            if (!_listeningForRapidExecutionStatuschanged)
            {
              _rapid.ExecutionStatusChanged += new DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatusChangedEventHandler(RapidExecutionStatusChanged);
              _listeningForRapidExecutionStatuschanged = true;
            }

            // Subscribe to LTC__GUI_Finish changes
            ListenOnLTCFinish(true);

            return;
          // Step 8 reads LTC__Tmp_SearchJointsResult and LTC__GUI_Finish to decide between the
          // failure, success and unknown texts. Only success enables the Finish button.
          case SetupSteps._8_ResultFindingJoints:

            this._lowerRightPictureBox.Image      = null;

            // Set button texts
            this._nextMenuItem.Text = tpsRm.GetString("LTC_GENERAL_FINISH");

            this._lowerTextBox.Font = TpsFont.Font12;

            // Set texts
            this._pageTitleTpsLabel.Title =  "7/7 " + tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_TITLE");
            try
            {
              // read the variable LTC__Tmp_SearchJointsResult and GUI_Finish to check the result
              int joint = 0;
              // The joint result is cast from Num through double to int; a value of 2.0 becomes 2.
              using (RapidData rdata = _task.GetRapidData(_NameOfTmpDataModule, "LTC__Tmp_SearchJointsResult"))
                joint = (int)(double)(Num)rdata.Value;

              // If _ltc__GUI_Finish is null, this line throws, and the catch below shows the
              // read-status error with Next disabled.
              int fin = (int)(double)(Num)_ltc__GUI_Finish.Value;

              // A value of -1 means RAPID reported a failure. Joint results 0, 1 and 2 each have
              // their own texts, and any other value is put into a formatted message.
              if (fin == -1)
              {
                switch (joint)
                {
                  case 0:
                    this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT0_UPPER");
                    this._upperTextBox.ForeColor = Color.Red;
                    this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT0_LOWER");
                    _nextMenuItem.Enabled     = false;
                    break;
                  case 1:
                    this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT1_UPPER");
                    this._upperTextBox.ForeColor = Color.Red;
                    this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT1_LOWER");
                    _nextMenuItem.Enabled     = false;
                    break;
                  case 2:
                    this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT2_UPPER");
                    this._upperTextBox.ForeColor = Color.Red;
                    this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT2_LOWER");
                    _nextMenuItem.Enabled     = false;
                    break;
                  default:
                    // Example: joint 4 puts "4" into the format placeholder of the localized text.
                    this._upperTextBox.Text   = String.Format(tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINTOTHER_UPPER"), joint.ToString());
                    this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERR_JOINTOTHER_LOWER");
                    _nextMenuItem.Enabled     = false;
                    break;
                }              
              }
              else if (fin == 1)
              {
                // A value of 1 is success. The upper text turns green, Finish is enabled, and the
                // look-ahead value is copied into the configuration.
                this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_OK_UPPER");
                this._upperTextBox.ForeColor = Color.Green;
                this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_OK_LOWER");
                _nextMenuItem.Enabled     = true;

                //
                // Save the Look ahead value to proc table.
                //
                try
                {
                  using (RapidData rdata = _task.GetRapidData(_NameOfTmpDataModule, "LTC__Tmp_LookAhead"))
                  {
                    Num tmpD = (Num)rdata.Value;
                    // The Num's text is written to the LookAhead attribute of the "sensor_calibID"
                    // instance in PROC SENSOR_CALIB_ID. A failure here only shows a message and
                    // leaves Finish enabled.
                    _config.Write(tmpD.ToString(), new string[] { "PROC", "SENSOR_CALIB_ID", _sensorName + "_" + _calibID, "LookAhead" });
                  }
                }
                catch (System.Exception ex)
                {
                  GTPUMessageBox.Show(this, null, "Error saving Look ahead to proc. " + ex.Message);
                }
              }
              else
              {
                // Any other value, for example 0 or 2, shows the unknown-result text with the raw
                // value appended, such as " LTC__GUI_Finished=2".
                this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_UNKNOWN_UPPER");
                this._upperTextBox.ForeColor = Color.Red;
                this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_UNKNOWN_LOWER") + 
                  " LTC__GUI_Finished=" + fin.ToString();
                _nextMenuItem.Enabled     = false;
              }

            }
            catch (System.Exception ex)
            {
              this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEJOINTSRES_ERRREADSTATUS_UPPER");
              this._lowerTextBox.Text   = ex.Message;
              _nextMenuItem.Enabled     = false;
            }

            // Set button texts and visibility
            this._modPosMenuItem.Enabled   = false;
            _lowerRightPictureBox.Image    = null;
          
            return;
          // Step 9 writes HasBeenSetup, shows whether that worked, logs the outcome, and closes
          // the view on success.
          case SetupSteps._9_Finished:

            bool saveDataOK = false;

            _lowerRightPictureBox.Image = null;

            // Write HasBeenSetup to _sensorName Data SENSOR table
            try
            {
              // The attribute is written as the text "TRUE"; any exception counts as a failed
              // save.
              _config.Write("TRUE", new String[] { "PROC", "SENSOR_CALIB_ID", _sensorName + "_" + _calibID, "HasBeenSetup" });
              saveDataOK = true;
            }
            catch (System.Exception)
            {
              saveDataOK = false;
            }

            _lowerRightPictureBox.Image = null;

            if (saveDataOK)
            {
              this._upperTextBox.ForeColor = Color.Black;
              this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEFINISHED_SAVEDATAOK_UPPER");
              this._lowerTextBox.Text   = "";
            }
            else
            {
              this._upperTextBox.ForeColor = Color.Red;
              this._upperTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEFINISHED_SAVEDATAFAILED_UPPER");
              this._lowerTextBox.Text   = tpsRm.GetString("LTC_CALSETUP_MODEFINISHED_SAVEDATAFAILED_LOWER");
            }
            // Set texts
            this._pageTitleTpsLabel.Title =  tpsRm.GetString("LTC_CALSETUP_MODEFINISHED_TITLE");

            // Set texts
            _lowerRightPictureBox.Image     = null;
            this._modPosMenuItem.Enabled    = false;
            this._nextMenuItem.Enabled      = true;
            this._nextMenuItem.Text         = tpsRm.GetString("LTC_GENERAL_CLOSE");
            this._cancelMenuItem.Enabled    = false;

            // Log step
            LTCLog.WriteLog(_sensorName, _calibID, saveDataOK ? LTCLog.LogType.CalibrationSetupPerformed : LTCLog.LogType.CalibrationSetupFailed, saveDataOK ? "Setup performed" : "Setup failed");

            // On success the view closes at once with DialogResult.OK. On failure it stays open
            // with Cancel disabled, and the Close button (Next) still closes it with
            // DialogResult.OK.
            if (saveDataOK)
            {
              // Return OK so the parent form knows it shall update
              DialogResult = DialogResult.OK;

              // Close this view
              CloseMe();
            }

            return;
          default:
            // Reached only for a step value that has no case above; the value's name is shown in
            // quotes.
            GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODEERROR_MSG") + " \"" + value.ToString() + "\"");
            return;
        }
      }
    }

    /// <summary>
    /// Adds or removes the LTC__GUI_Finish change handler. The flag makes repeated calls in the
    /// same direction do nothing, and a failure, such as the data object being null, shows a
    /// message and leaves the flag unchanged.
    /// </summary>
    void ListenOnLTCFinish(bool subscribe)
    {
      if (subscribe)
      {
        // Subscribe to LTC__GUI_Finished
        if (!_listeningForLTCFinished)
        {
          try
          {
            _ltc__GUI_Finish.ValueChanged += new DRAVEVIO.Robotics.Controllers.RapidDomain.DataValueChangedEventHandler(LTC__GUI_Finish_ValueChanged);
            _listeningForLTCFinished = true;
          }
          catch (System.Exception e)
          {
            GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRLISTENFORGUIFINISHMSG") + "\n" + e.Message);
          }
        }
        return;
      }

      // Unsubscribe to LTC__GUI_Finished
      if (_listeningForLTCFinished)
      {
        try
        {
          _ltc__GUI_Finish.ValueChanged -= new DRAVEVIO.Robotics.Controllers.RapidDomain.DataValueChangedEventHandler(LTC__GUI_Finish_ValueChanged);
          _listeningForLTCFinished = false;
        }
        catch (System.Exception e)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRSTOPLISTENFORGUIFINISHMSG") + "\n" + e.Message);
        }
      }
    }



    /// <summary>
    /// Switches the sensor on or off through LTCCommonService. An exception only shows its message,
    /// so the current step continues either way.
    /// </summary>
    void SetSensorOn(bool on)
    {
      try 
      {
        LTCCommonService.SetSensorOn(_sensorName, on);
      }
      catch (System.Exception e)
      {

        GTPUMessageBox.Show(this, null, e.Message);
      }
    }

    /// <summary>
    /// This signature matches stringDelegateType, so the change handler can run it through Invoke.
    /// </summary>
    void ShowErrorMessageBox(string text)
    {
      GTPUMessageBox.Show(this, null, text);
    }

    /// <summary>
    /// Runs on the UI thread after the controller event has been marshalled. It parses the Num's
    /// text with invariant culture, so "1" gives 1, while text such as "1.5" fails and shows the
    /// read error.
    /// </summary>
    private void LTC__GUI_Finish_ValueChanged()
    {
      int value = -99;
      try
      {
        value = int.Parse(((DRAVEVIO.Robotics.Controllers.RapidDomain.Num)_ltc__GUI_Finish.Value).ToString(), CultureInfo.InvariantCulture);
      }
      catch (System.Exception e)
      {
        GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERRREADGUIFINISHMSG") + "\n" + e.Message);
        return;
      }

      // Disabled User has modified position or position is changed
      if (value == 0)
        return;

      // If LTC is reseting to idle state
      if (value == -99)
        return;

      // If LTC is running 
      if (value == 99)
        return;

      // Only steps 4 and 7 wait on this handshake; a change in any other step is ignored.
      if (CurrentSetupStep == SetupSteps._0_Unknown        ||
          CurrentSetupStep == SetupSteps._1_Fast2Plate     ||
          CurrentSetupStep == SetupSteps._2_Slow2Plate     ||
          CurrentSetupStep == SetupSteps._3_CalStart       ||
          CurrentSetupStep == SetupSteps._5_IsAtCornerOfPlate ||
          CurrentSetupStep == SetupSteps._6_EstimateLookAhead     ||
          CurrentSetupStep == SetupSteps._8_ResultFindingJoints   ||
          CurrentSetupStep == SetupSteps._9_Finished)
          return;

      // In step 4: 1 moves to step 5 and stops listening; -1 shows the execution error and enables
      // Back; any other value, such as 3, shows the unknown-result text with that value and
      // enables Back.
      if (CurrentSetupStep == SetupSteps._4_GoToCornerOfPlate)
      {
        // Rapid execution finished

        if (value == 1)
        {
          // Go to next step in setup
          CurrentSetupStep = SetupSteps._5_IsAtCornerOfPlate;

          // Stop listen on LTC__GUI_Finished.
          ListenOnLTCFinish(false);

          // Rapid execution finished ok
          return;
        }

        // Error while moving... nexmove was probabaly not finished at CornerOfPlate

        if (value == -1)
        {
          // Invoke runs ShowErrorMessageBox synchronously, and the error text is then also left in
          // the lower text box.
          stringDelegateType ltCRapidExecutionErrorDelegate = new stringDelegateType(this.ShowErrorMessageBox);
          String strErr = tpsRm.GetString("LTC_CALSETUP_RAPIDEXE_ERROR");
          this.Invoke(ltCRapidExecutionErrorDelegate, new object[]{strErr});

          this._lowerTextBox.Text = strErr;
          this._backMenuItem.Enabled = true;
          return;
        }   
        
        // Unknown result from the rapid program
        stringDelegateType ltCRapidExecutionResultUnknownDelegate = new stringDelegateType(this.ShowErrorMessageBox);
        this.Invoke(ltCRapidExecutionResultUnknownDelegate, 
          new object[]{ string.Format(tpsRm.GetString("LTC_CALSETUP_RAPIDEXE_UNKNOWNRESULT"), value.ToString()) });
        
        this._lowerTextBox.Text = string.Format(tpsRm.GetString("LTC_CALSETUP_RAPIDEXE_UNKNOWNRESULT"), value.ToString());

        this._backMenuItem.Enabled = true;
        return;
      }

      // In step 7, any value not already filtered out moves the view to step 8, which reads the
      // value itself and chooses the result texts.
      if (CurrentSetupStep == SetupSteps._7_AutoSearchJoints)
      {
        // The search joints program is finished

        CurrentSetupStep = SetupSteps._8_ResultFindingJoints;

        ListenOnLTCFinish(false);
      }
    }

    /// <summary>
    /// Runs on the UI thread. Statuses other than Running are ignored, so the handler stays
    /// attached until the routine actually starts.
    /// </summary>
    private void RapidExecutionStatusChanged(ExecutionStatusChangedEventArgs e)
    {
      if (e.NewStatus != ExecutionStatus.Running)
        return;

      // In steps 4 and 7, the localized running notice and a blank line are placed in front of the
      // current lower text.
      if (CurrentSetupStep == SetupSteps._4_GoToCornerOfPlate || CurrentSetupStep == SetupSteps._7_AutoSearchJoints)
        this._lowerTextBox.Text = tpsRm.GetString("LTC_CALSETUP_RAPIDRUNNING") + "\n\n" + this._lowerTextBox.Text;

      // Stop listing on events
      try
      {
        // The handler detaches after the first Running status; steps 4 and 7 attach it again when
        // they are entered.
        if (_listeningForRapidExecutionStatuschanged)
        {
          _rapid.ExecutionStatusChanged -= new DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatusChangedEventHandler(RapidExecutionStatusChanged);
          _listeningForRapidExecutionStatuschanged = false;
        }
      }
      catch (System.Exception){}
    }

    /// <summary>
    /// Stores the current robot position into the robtarget for steps 1 to 3; clicks in any other
    /// step are ignored.
    /// </summary>
    private void _modPosMenuItem_Click(object sender, System.EventArgs e)
    {
      if (CurrentSetupStep == SetupSteps._0_Unknown       ||
          CurrentSetupStep == SetupSteps._4_GoToCornerOfPlate      ||
          CurrentSetupStep == SetupSteps._5_IsAtCornerOfPlate      ||
          CurrentSetupStep == SetupSteps._6_EstimateLookAhead      ||
          CurrentSetupStep == SetupSteps._7_AutoSearchJoints       ||
          CurrentSetupStep == SetupSteps._8_ResultFindingJoints    ||
          CurrentSetupStep == SetupSteps._9_Finished)
          return;

      // Verify that active mechanical unit and the tool are the LTC sensor before the robot is moved

      String moduleName = "LTC__" + _sensorName + "Data";

      try
      {
        using (MotionSystem motSys = _ctrl.MotionSystem)
        using (MechanicalUnit mecU = motSys.GetActiveMechanicalUnit())
        {
          // The active unit must belong to the sensor's task and use the tool and work object the
          // constructor set. The first mismatch shows a stop message and nothing is stored.
          if (mecU.Task != _task.Name)
          {
            GTPUMessageBox.Show(this, null,
              string.Format(tpsRm.GetString("LTC_DEFCALIBID_MODPOS_WRONGTASKMSG"), _task.Name),
              tpsRm.GetString("LTC_DEFCALIBID_MODPOS_ERROR"), MessageBoxIcon.Stop, MessageBoxButtons.OK);

            return;
          }

          if (!mecU.Tool.Equals(_toolName))
          {
            GTPUMessageBox.Show(this, null,
              string.Format(tpsRm.GetString("LTC_DEFCALIBID_MODPOS_WRONGTOOLMSG"), _toolName),
              tpsRm.GetString("LTC_DEFCALIBID_MODPOS_ERROR"), MessageBoxIcon.Stop, MessageBoxButtons.OK);

            return;
          }

          if (mecU.WorkObjectName != _wobjName)
          {
            GTPUMessageBox.Show(this, null,
              string.Format(tpsRm.GetString("LTC_CALSETUP_MODPOS_WRONGWOBJMSG"), _wobjName),
              tpsRm.GetString("LTC_DEFCALIBID_MODPOS_ERROR"), MessageBoxIcon.Stop, MessageBoxButtons.OK);

            return;
          }

        }
      }
      catch (System.Exception ex)
      {
        GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERROR") + "\n" + ex.Message);
        return;
      }

      // After storing fast2plate, a robtarget with values makes Next read Next, and PerformClick
      // runs the Next handler. That handler checks the target again and moves to step 2.
      if (CurrentSetupStep == SetupSteps._1_Fast2Plate)
      {
        // Modify position
        try
        {
          // The module name is spelled out here but equals moduleName, for example "LTC__S1Data".
          LTCCommonService.ModifyPosition(_toolName, _wobjName, _task.Name, "LTC__" + _sensorName + "Data", "LTC__" + _sensorName + "_" + _calibID + "_fast2plate");
        }
        catch (System.Exception ex)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERROR") + "\n" + ex.Message);
          return;
        }
        
        // Update nextMenuItem if the robtarget has got some values
        if (LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_fast2plate"))
        {
          this._nextMenuItem.Text = tpsRm.GetString("LTC_GENERAL_NEXT");
          this._nextMenuItem.Enabled = true;
          _nextMenuItem.PerformClick();
        }
        else
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERRUNDEFROBTARGET"));
        }
        return;
      }

      if (CurrentSetupStep == SetupSteps._2_Slow2Plate)
      {
        // Modify position
        try
        {
          // Same flow as step 1, for the slow2plate target; a successful store moves the view on
          // to step 3.
          LTCCommonService.ModifyPosition(_toolName, _wobjName, _task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_slow2plate");
        }
        catch (System.Exception ex)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERROR") + "\n" + ex.Message);
          return;
        }

        // Update nextMenuItem if the robtarget has got some values
        if (LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_slow2plate")) 
        {
          this._nextMenuItem.Text = tpsRm.GetString("LTC_GENERAL_NEXT");
          this._nextMenuItem.Enabled = true;
          _nextMenuItem.PerformClick();
        }
        else
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERRUNDEFROBTARGET"));
        }

        return;
      }

      if (CurrentSetupStep == SetupSteps._3_CalStart)
      {
        // Modify position
        try
        {
          // Same flow for the cal_Start target; a successful store leads through Next to step 4 or
          // step 7.
          LTCCommonService.ModifyPosition(_toolName, _wobjName, _task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_cal_Start");
        }
        catch (System.Exception ex)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERROR") + "\n" + ex.Message);
          return;
        }

        // Update nextMenuItem if the robtarget has got some values
        if (LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID + "_cal_Start")) 
        {
          this._nextMenuItem.Text = tpsRm.GetString("LTC_GENERAL_NEXT");
          this._nextMenuItem.Enabled = true;
          _nextMenuItem.PerformClick();
        }
        else
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_MODPOS_ERRUNDEFROBTARGET"));
        }

        return;
      }
    }

    /// <summary>
    /// Checks the current step and moves forward: steps 1 to 3 need their robtarget to have values,
    /// step 6 needs a number that parses, and steps 4 and 7 wait for RAPID. Any uncaught exception
    /// shows a general error.
    /// </summary>
    private void _nextMenuItem_Click(object sender, System.EventArgs e)
    {
      // Execute current step/check and go to the next
      try 
      {
        // Verify that we are at a correct state
        if (CurrentSetupStep == SetupSteps._0_Unknown)
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_NEXT_ERRUNKNOWNSTATE"));
          return;
        }

        String moduleName = "LTC__" + _sensorName + "Data";

        if (CurrentSetupStep == SetupSteps._1_Fast2Plate)
        {
          // Verify that the robtarget has got values 
          try
          { 
            // A missing robtarget and a failed read give different messages; the step name is put
            // into either format placeholder.
            if (!LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID  + "_fast2plate")) 
            {
              GTPUMessageBox.Show(this, null, string.Format(tpsRm.GetString("LTC_CALSETUP_NEXT_ERRUNDEFROBTARGET"), "fast2plate"));
              return;
            }
          }
          catch (System.Exception)
          {
            GTPUMessageBox.Show(this, null, string.Format(tpsRm.GetString("LTC_CALSETUP_NEXT_ERRREADROBTARGET"), "fast2plate"));
            return;
          }

          CurrentSetupStep = SetupSteps._2_Slow2Plate;
          return;
        }

        if (CurrentSetupStep == SetupSteps._2_Slow2Plate)
        {
          // Verify that the robtarget has got values
          try
          { 
            if (!LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID  + "_slow2plate")) 
            {
              GTPUMessageBox.Show(this, null, string.Format(tpsRm.GetString("LTC_CALSETUP_NEXT_ERRUNDEFROBTARGET"), "slow2plate"));
              return;
            }
          }
          catch (System.Exception)
          {
            GTPUMessageBox.Show(this, null, string.Format(tpsRm.GetString("LTC_CALSETUP_NEXT_ERRREADROBTARGET"), "slow2plate"));
            return;
          }

          CurrentSetupStep = SetupSteps._3_CalStart;
          return;
        }

        if (CurrentSetupStep == SetupSteps._3_CalStart)
        {
          // Verify that the robtarget has got values
          try
          { 
            if (!LTCCommonService.RobTargetHasValues(_task.Name, moduleName, "LTC__" + _sensorName + "_" + _calibID  + "_cal_Start")) 
            {
              GTPUMessageBox.Show(this, null, string.Format(tpsRm.GetString("LTC_CALSETUP_NEXT_ERRUNDEFROBTARGET"), "CalStart"));
              return;
            }
          }
          catch (System.Exception)
          {
            GTPUMessageBox.Show(this, null, string.Format(tpsRm.GetString("LTC_CALSETUP_NEXT_ERRREADROBTARGET"), "CalStart"));
            return;
          }

          // With tracking, the view goes to step 4 to move to the plate corner; without tracking,
          // it skips to step 7.
          if (_isUsedForTracking)
          {
            CurrentSetupStep = SetupSteps._4_GoToCornerOfPlate;
          }
          else
          {
            // The menu state set after step 7 is built leaves ModPos and Next disabled, with Next
            // reading Yes.
            CurrentSetupStep = SetupSteps._7_AutoSearchJoints;
            _modPosMenuItem.Enabled = false;
            _nextMenuItem.Enabled = false;
            _nextMenuItem.Text = (tpsRm.GetString("LTC_GENERAL_YES"));
          }

          return;
        }

        // Next has no effect in step 4; only the LTC__GUI_Finish handshake leaves this step.
        if (CurrentSetupStep == SetupSteps._4_GoToCornerOfPlate)
        {
          // Not much to be done. Wait for the rapid program to finish
          return;
        }

        if (CurrentSetupStep == SetupSteps._5_IsAtCornerOfPlate)
        {
          CurrentSetupStep = SetupSteps._7_AutoSearchJoints;
          return;
        }

        if (CurrentSetupStep == SetupSteps._6_EstimateLookAhead)
        {
          //Get data from the view
          double lookAheadValue = 0;       

          try
          {
              // Parsing uses invariant culture: "12.5" gives 12.5, while empty text throws, shows
              // the error, and keeps step 6.
              lookAheadValue = Double.Parse(_lookAheadTextBox.Text, CultureInfo.InvariantCulture);
          }
          catch (Exception ex)
          {
            GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_GENERAL_ERROR") + "\n" + ex.Message);
            return;
          }

          // Write data to the rapid module
          RapidData rd = null;

          try
          {
            using (rd = _task.GetRapidData(_NameOfTmpDataModule, "LTC__Tmp_LookAhead"))
            {
              // A null RapidData shows the variable-not-found message and keeps the view on step
              // 6.
              if (rd == null)
              {
                  GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_NEXT_ERRSAVELOOKAHEAD_VARNOTFOUND"));
                  return;
              }

              // The parsed value is written through the Num and assigned back to the variable
              // before the view moves to step 7.
              Num tmpD = (Num)rd.Value;
              tmpD.FillFromNum(lookAheadValue);
              rd.Value = tmpD;
            }
          }
          catch (System.Exception ex)
          {
            GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_NEXT_ERRSAVELOOKAHEAD") + "\n" + ex.Message);
            return;
          }

          CurrentSetupStep = SetupSteps._7_AutoSearchJoints;
          return;
        }

        // In step 7 only the RAPID handshake can advance the view, so Next does nothing here.
        if (CurrentSetupStep == SetupSteps._7_AutoSearchJoints)
        {
          return;
        }

        if (CurrentSetupStep == SetupSteps._8_ResultFindingJoints)
        {
          CurrentSetupStep = SetupSteps._9_Finished;
          return;
        }

        // Reached when step 9 stayed open after a failed save. The view still closes with
        // DialogResult.OK.
        if (CurrentSetupStep == SetupSteps._9_Finished)
        {
          // Return OK so the parent form knows it shall update
          DialogResult = DialogResult.OK;

          // Close this view
          CloseMe();

          return;
        }
      }
      catch (Exception ex)
      {
        GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_NEXT_ERR") + "\n" + ex.Message);
      }
    }

    /// <summary>
    /// Moves one step back. The exceptions are step 7, which returns to step 5 or step 3 depending
    /// on tracking, and the unknown and first steps, which only show messages.
    /// </summary>
    private void _backMenuItem_Click(object sender, System.EventArgs e)
    {
      // Execute current step/check and go to the previous
      
      // Verify that we are at a correct state
      if (CurrentSetupStep == SetupSteps._0_Unknown)
      {
        GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_BACK_ERRUNKNOWNSTATE"));
        return;
      }

      // An explicit target is needed here, because stepping back one from 7 would land on the
      // look-ahead step 6.
      if (CurrentSetupStep == SetupSteps._7_AutoSearchJoints)
      {
        if (_isUsedForTracking)
        {
          CurrentSetupStep = SetupSteps._5_IsAtCornerOfPlate;
        }
        else
        {
          CurrentSetupStep = SetupSteps._3_CalStart;
        }
        return;
      }

      if (CurrentSetupStep == SetupSteps._1_Fast2Plate)
      {
        GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_BACK_ERRERALIERTHENFIRST"));
        return;
      }

      // Guards against values above 9. Otherwise the step is decremented, so step 5 goes to 4 and
      // rebuilds the go-to-corner setup, and step 9 goes to 8 and reads the result again.
      if (CurrentSetupStep > SetupSteps._9_Finished)
      {
        GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_BACK_ERRAFTERTHELAST"));
        return;
      }

      // Go to previous step
      CurrentSetupStep = (SetupSteps)((int)CurrentSetupStep - 1);
    }

    /// <summary>
    /// Cancel works in every step where it is enabled; step 9 disables it.
    /// </summary>
    private void _cancelMenuItem_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      CloseMe();
    }

    /// <summary>
    /// Controller event handler. BeginInvoke queues the no-argument overload on the UI thread and
    /// returns without waiting; if queuing fails, a message is shown, with ExceptionHandler as the
    /// fallback.
    /// </summary>
    private void LTC__GUI_Finish_ValueChanged(object sender, System.EventArgs e)
    {
      try
      {
        noArgDelegateType dlgLTC__GUI_Finish_ValueChanged = new noArgDelegateType(LTC__GUI_Finish_ValueChanged);
        BeginInvoke(dlgLTC__GUI_Finish_ValueChanged);
      }
      catch (System.Exception ex)
      {
        try
        {
          GTPUMessageBox.Show(this, null, tpsRm.GetString("LTC_CALSETUP_ERRREACTONGUIIFINISH") + ex.Message);
        }
        catch (System.Exception){ExceptionHandler.HandleException(this, "LTC__GUI_Finish_ValueChanged", ex);}
      }
    }

    /// <summary>
    /// Draws a one-pixel black line across the full 640-pixel width at y 51, which is the bottom of
    /// the title label (top 27 plus height 24).
    /// </summary>
    private void PaintLine(object sender, PaintEventArgs e)
    {
        if (_linePen == null)
            return;

        e.Graphics.DrawLine(_linePen, 0, 51, 640, 51);
    }

    /// <summary>
    /// Controller event handler. It queues the one-argument overload on the UI thread with the same
    /// event args; if queuing fails, the error is ignored.
    /// </summary>
    private void RapidExecutionStatusChanged(object sender, ExecutionStatusChangedEventArgs e)
    {
      try
      {
        executionStatusChangedEventArgsDelegateType executionStatusChangedEventArgsDelegate = new executionStatusChangedEventArgsDelegateType(RapidExecutionStatusChanged);
        BeginInvoke(executionStatusChangedEventArgsDelegate, new object[]{ e });
      }
      catch (System.Exception){}
    }

    /// <summary>
    /// Opens the standard program editor view through the launch service, but only when the message
    /// box answer was OK.
    /// </summary>
    void LaunchProgramEditor(object sender, MessageBoxEventArgs e)
    {
      if (e.DialogResult != DialogResult.OK)
        return;

      object view;
      _launchService.LaunchView(FpStandardView.ProgramEditor, null, false, out view);
    }

    /// <summary>
    /// The values are consecutive from 0 to 9. Back relies on this when it subtracts one, and the
    /// page titles number the steps separately.
    /// </summary>
    public enum SetupSteps
    {
      _0_Unknown              = 0,
      _1_Fast2Plate           = 1,
      _2_Slow2Plate           = 2,
      _3_CalStart             = 3,
      _4_GoToCornerOfPlate    = 4,
      _5_IsAtCornerOfPlate    = 5,
      _6_EstimateLookAhead    = 6,
      _7_AutoSearchJoints     = 7,
      _8_ResultFindingJoints  = 8,
      _9_Finished             = 9
    }
  }
}
