using System.Globalization;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that calibrates a calibration ID that has been set up, with the routine Calibrate of LTC__Calibration.
	/// </summary>
	public class LTCCalibrationView : LTCRoutineView
	{
		public LTCCalibrationView(string sensorName, string calibID, ITpsViewLaunchServices launchService)
			: base(sensorName, calibID, "LTC__Calibration", "Calibrate", "LTC_CALIBRATE_TITLE", "LTC_CALIBRATE_INFO")
		{
		}

		/// <summary>LastCalibrated, and a CalibrationPerformed post as LTCLoadOldCalibration loads it back.</summary>
		protected override void WriteResult(string status, string precision)
		{
			_config.Write(LTCLog.GetDateAndTime(), "PROC", "SENSOR_CALIB_ID", _sensorName + "_" + _calibID, "LastCalibrated");
			LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.CalibrationPerformed, "Calibration performed", status,
				ReadCalibID("NumberOfMeasurements"), ReadCalibID("DesiredPrecision"), precision,
				((Pos)ReadRapidData("_CalPos")).Z.ToString(CultureInfo.InvariantCulture), ReadCalibID("LookAhead"),
				_config.Read("PROC", "SENSOR_PHYSICAL", _sensorName, "RobTool"), ReadRapidData("_CalPose").ToString());
		}

		protected override void WriteFailed()
		{
			LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.CalibrationFailed, "Calibration failed");
		}

		protected override void WriteAborted()
		{
			LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.CalibrationAborted, "Calibration aborted");
		}
	}
}
