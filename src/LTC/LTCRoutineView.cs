/*
 * A base form for views that run one LTC RAPID routine; subclasses only decide what to log for a
 * result, a failure or an abort. The constructor opens one controller connection and reads the
 * sensor's task from PROC, and every later module load and RAPID data access goes through that
 * task. Start refuses to run while the program runs or the task is disabled.
 * _listeningForLTCFinished, set by Start and cleared when a result arrives, decides how Close ends
 * the dialog and what Dispose must unhook. Dispose removes the loaded modules and releases the
 * controller objects.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// A view that runs one LTC RAPID routine for a calibration ID (calibrate, verify): it loads LTC__Data,
	/// LTC__TmpData and the routine's module into the sensor's task; Start sets the program pointer to the
	/// routine and waits for it to set LTC__GUI_Finish to 1 (done) or -1 (failed). The modules are unloaded on close.
	/// </summary>
	public abstract class LTCRoutineView : TpsForm
	{
		private const string _NameOfDataModule = "LTC__Data";
		private const string _NameOfTmpDataModule = "LTC__TmpData";

		private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

		private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _startMenuItem;
		private DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem _closeMenuItem;
		private TpsLabel _titleTpsLabel;
		private DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox _textBox;

		protected string _sensorName;
		protected string _calibID;
		protected ConfigurationDatabase _config;
		private string _moduleName;
		private string _routineName;
		private Controller _ctrl;
		private Rapid _rapid;
		private Task _task;
		private RapidData _ltc__GUI_Finish;
		/// <summary>
		/// True from a successful Start until the routine reports 1 or -1.
		/// </summary>
		private bool _listeningForLTCFinished;
		/// <summary>
		/// Created on the first Start and kept for retries.
		/// </summary>
		private LTCAutoStartStopTasks _autoStartStopTasks;

		protected LTCRoutineView(string sensorName, string calibID, string moduleName, string routineName, string titleKey, string infoKey)
		{
			try
			{
				_sensorName = sensorName;
				_calibID = calibID;
				_moduleName = moduleName;
				_routineName = routineName;

				_ctrl = new Controller();
				_rapid = _ctrl.Rapid;
				_config = _ctrl.Configuration;
				_task = _rapid.GetTask(_config.Read("PROC", "SENSOR_PHYSICAL", _sensorName, "Task"));
				string rapidFilePath;
				using (FileSystem fs = _ctrl.FileSystem)
					rapidFilePath = fs.GetEnvironmentVariableValue("RELEASE") + "/options/si/LTC/code/";

				InitializeComponent();
				_titleTpsLabel.Title = string.Format(_tpsRm.GetString(titleKey), _sensorName, _calibID);
				_textBox.Text = _tpsRm.GetString(infoKey);

				foreach (string module in new string[] { _NameOfDataModule, _NameOfTmpDataModule, _moduleName })
				{
					try
					{
						// A failed load is shown and the next module is still tried.
						_task.LoadModuleFromFile(rapidFilePath + module + ".sys", RapidLoadMode.Replace);
					}
					catch (Exception e)
					{
						GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_CALSETUP_ERRORLOADMOD") + " \"" + module + "\". " + e.Message);
					}
				}

				// Set sensor name and cal id in rapid module
				try
				{
					// Name/value pairs: each datum is read, filled from the text and written back.
					string[] tmpData = { "LTC__Tmp_SenName", _sensorName, "LTC__Tmp_CalibID", _calibID };
					for (int i = 0; i < tmpData.Length; i += 2)
					{
						using (RapidData rdata = _task.GetRapidData(_NameOfTmpDataModule, tmpData[i]))
						{
							IRapidData iRD = rdata.Value;
							iRD.FillFromString(tmpData[i + 1]);
							rdata.Value = iRD;
						}
					}
					// If this throws, _ltc__GUI_Finish stays null and Start later fails into its
					// own error box.
					_ltc__GUI_Finish = _task.GetRapidData(_NameOfTmpDataModule, "LTC__GUI_Finish");
				}
				catch (Exception e)
				{
					GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_CALSETUP_ERRSETSENSNAMEANDCALIBID") + " " + e.Message);
				}

				// Reached only when nothing above threw; otherwise the failure is traced and the
				// form closes with DialogResult None.
				_startMenuItem.Click += new EventHandler(_startMenuItem_Click);
				_closeMenuItem.Click += new EventHandler(_closeMenuItem_Click);
			}
			catch (Exception ex)
			{
				DRAVEVIO.Robotics.Dcl.ExceptionHelp.TraceHandledSystemExceptions(this, "LTCRoutineView ctor()", ex);
				DialogResult = DialogResult.None;
				CloseMe();
			}
		}

		/// <summary>The routine has finished: writes the date, the log post and so on, with the status and precision.</summary>
		protected abstract void WriteResult(string status, string precision);

		/// <summary>The routine has failed: writes the log post.</summary>
		protected abstract void WriteFailed();

		/// <summary>The operator cancelled while the routine ran.</summary>
		protected virtual void WriteAborted()
		{
		}

		/// <summary>An attribute of the calibration ID in PROC.</summary>
		protected string ReadCalibID(string attribute)
		{
			return _config.Read("PROC", "SENSOR_CALIB_ID", _sensorName + "_" + _calibID, attribute);
		}

		/// <summary>A datum of the calibration ID in the sensor's data module, by its suffix ("_CalPos").</summary>
		protected IRapidData ReadRapidData(string suffix)
		{
			// Sensor "Laser1", ID "2" and suffix "_CalPos" read module LTC__Laser1Data, datum
			// LTC__Laser1_2_CalPos.
			using (RapidData data = _rapid.GetRapidData(_task.Name, "LTC__" + _sensorName + "Data", "LTC__" + _sensorName + "_" + _calibID + suffix))
				return data.Value;
		}

		private void _startMenuItem_Click(object sender, EventArgs e)
		{
			// When a warning box is shown, Start stops here; a Retry answer re-enters this method
			// through the callback.
			if (CheckRunningTasks())
				return;
			try
			{
				LTCCommonService.SetSensorOn(_sensorName, true);
				// Reset to 0 before the pointer is set and before listening, so a 1 or -1 left by
				// an earlier run is not taken as this run's result.
				Num tmpD = (Num)_ltc__GUI_Finish.Value;
				tmpD.FillFromNum(0);
				_ltc__GUI_Finish.Value = tmpD;
				// Only the program pointer moves here; this method does not start execution.
				_task.SetProgramPointer(_moduleName, _routineName);
				_ltc__GUI_Finish.ValueChanged += new DataValueChangedEventHandler(LTC__GUI_Finish_ValueChanged);
				_listeningForLTCFinished = true;
			}
			catch (Exception ex)
			{
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_ROUTINEVIEW_ERRSTART") + "\n" + ex.Message);
				return;
			}
			// A disabled Start also tells Close that a run was begun.
			_startMenuItem.Enabled = false;
			_textBox.Text = string.Format(_tpsRm.GetString("LTC_ROUTINEVIEW_WAITING"), _routineName);
		}

		private void _closeMenuItem_Click(object sender, EventArgs e)
		{
			// The abort is logged only while waiting; errors are ignored so the form still closes.
			// Never started or still waiting gives Cancel; a result of 1 or -1 gives OK.
			if (_listeningForLTCFinished)
			{
				try
				{
					WriteAborted();
				}
				catch (Exception)
				{
				}
			}
			// OK once the routine has given its result
			DialogResult = (_startMenuItem.Enabled || _listeningForLTCFinished) ? DialogResult.Cancel : DialogResult.OK;
			CloseMe();
		}

		bool CheckRunningTasks()
		{
			if (_autoStartStopTasks == null)
				_autoStartStopTasks = new LTCAutoStartStopTasks(this, new MessageBoxEventHandler(LTCAutoStartStopTasks_RetryCallback));

			// Checks the sensor's own task.
			return _autoStartStopTasks.ShowMessageBoxWhenInvalidCondition(_task.Name);
		}

		void LTCAutoStartStopTasks_RetryCallback(object sender, MessageBoxEventArgs e)
		{
			// Cancel does nothing, leaving Start enabled.
			if (e.DialogResult == DialogResult.Retry)
				_startMenuItem_Click(sender, e);
		}

		private void LTC__GUI_Finish_ValueChanged(object sender, DataValueChangedEventArgs e)
		{
			// Controller events arrive off the form's thread; BeginInvoke runs the parameterless
			// overload on the form's thread, where controls may be changed.
			BeginInvoke(new noArgDelegateType(LTC__GUI_Finish_ValueChanged));
		}

		private void LTC__GUI_Finish_ValueChanged()
		{
			// Events after the result, or queued before unsubscribing, are ignored.
			if (!_listeningForLTCFinished)
				return;
			// Num to double to int: 1.0 gives 1, and 0 or any other value is ignored as not yet
			// finished.
			int value = (int)(double)(Num)_ltc__GUI_Finish.Value;
			if (value != 1 && value != -1)
				return;

			// Cleared before logging, so a second event does nothing and Close returns OK.
			_ltc__GUI_Finish.ValueChanged -= new DataValueChangedEventHandler(LTC__GUI_Finish_ValueChanged);
			_listeningForLTCFinished = false;
			_closeMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CLOSE");
			try
			{
				if (value == -1)
				{
					_textBox.Text = _tpsRm.GetString("LTC_ROUTINEVIEW_FAILED");
					WriteFailed();
					return;
				}
				Pos precision = (Pos)ReadRapidData("_Precision");
				string status = _tpsRm.GetString(PrecisionOK(precision) ? "LTC_ROUTINEVIEW_STATUS_OK" : "LTC_ROUTINEVIEW_STATUS_NOTOK");
				_textBox.Text = string.Format(_tpsRm.GetString("LTC_ROUTINEVIEW_DONE"), status, precision);
				WriteResult(status, precision.ToString());
			}
			catch (Exception ex)
			{
				GTPUMessageBox.Show(this, null, _tpsRm.GetString("LTC_ROUTINEVIEW_ERRRESULT") + "\n" + ex.Message);
			}
		}

		/// <summary>The start view's rule: every axis of the precision above zero and within the desired precision.</summary>
		private bool PrecisionOK(Pos precision)
		{
			// Desired "[0.5,0.5,1]" with precision [0.3,0.2,0.9] is OK; [0,0.2,0.9] is not, since
			// zero fails.
			string[] desired = ReadCalibID("DesiredPrecision").Trim('[', ']').Split(',');
			float[] actual = { precision.X, precision.Y, precision.Z };
			for (int i = 0; i < 3; i++)
			{
				if (actual[i] <= 0 || actual[i] > double.Parse(desired[i], CultureInfo.InvariantCulture))
					return false;
			}
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (IsDisposed)
				return;

			try
			{
				// The menu items are null when the constructor failed before InitializeComponent.
				if (disposing && _startMenuItem != null)
				{
					_startMenuItem.Click -= new EventHandler(_startMenuItem_Click);
					_closeMenuItem.Click -= new EventHandler(_closeMenuItem_Click);
				}

				if (_autoStartStopTasks != null)
				{
					_autoStartStopTasks.Dispose();
					_autoStartStopTasks = null;
				}

				if (_ltc__GUI_Finish != null)
				{
					// The handler is still attached only while waiting.
					if (_listeningForLTCFinished)
						_ltc__GUI_Finish.ValueChanged -= new DataValueChangedEventHandler(LTC__GUI_Finish_ValueChanged);
					_ltc__GUI_Finish.Dispose();
					_ltc__GUI_Finish = null;
				}

				// Delete rapid modules from controller
				foreach (string module in new string[] { _moduleName, _NameOfTmpDataModule, _NameOfDataModule })
				{
					// Deleted in reverse order of loading; a module that was never loaded throws
					// and is skipped.
					try
					{
						using (Module mod = _task.GetModule(module))
							mod.Delete();
					}
					catch (Exception)
					{
					}
				}

				// Released from the narrowest object to the controller connection.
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

		/// <summary>
		/// Close starts as Cancel and is relabelled Close once a result arrives.
		/// </summary>
		private void InitializeComponent()
		{
			this._startMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._closeMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._titleTpsLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this._textBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// _startMenuItem
			//
			this._startMenuItem.Enabled = true;
			this._startMenuItem.Image = null;
			this._startMenuItem.Index = 0;
			this._startMenuItem.Text = _tpsRm.GetString("LTC_ROUTINEVIEW_START");
			this._startMenuItem.Width = 128;
			//
			// _closeMenuItem
			//
			this._closeMenuItem.DockToRight = true;
			this._closeMenuItem.Enabled = true;
			this._closeMenuItem.Image = null;
			this._closeMenuItem.Index = 1;
			this._closeMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CANCEL");
			this._closeMenuItem.Width = 128;
			//
			// _titleTpsLabel
			//
			this._titleTpsLabel.BackColor = System.Drawing.Color.LemonChiffon;
			this._titleTpsLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font16;
			this._titleTpsLabel.Location = new System.Drawing.Point(0, 27);
			this._titleTpsLabel.Size = new System.Drawing.Size(640, 24);
			this._titleTpsLabel.TabIndex = 1;
			this._titleTpsLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
			this._titleTpsLabel.Title = "-";
			//
			// _textBox
			//
			this._textBox.BackColor = System.Drawing.Color.White;
			this._textBox.CaretVisible = false;
			this._textBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12;
			this._textBox.Location = new System.Drawing.Point(0, 62);
			this._textBox.Multiline = true;
			this._textBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this._textBox.SelectionVisible = false;
			this._textBox.Size = new System.Drawing.Size(640, 285);
			this._textBox.TabIndex = 2;
			this._textBox.Text = "-";
			this._textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._textBox.WordWrap = true;
			//
			// LTCRoutineView
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._textBox);
			this.Controls.Add(this._titleTpsLabel);
			this.MainMenu.MenuItems.Add(this._startMenuItem);
			this.MainMenu.MenuItems.Add(this._closeMenuItem);
			this.Size = new System.Drawing.Size(640, 390);
			this.Controls.SetChildIndex(this._textBox, 0);
			this.Controls.SetChildIndex(this._titleTpsLabel, 0);
			this.ResumeLayout(false);
		}
	}
}
