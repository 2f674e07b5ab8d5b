/*
 * Verification variant of LTCRoutineView: runs Verify in LTC__Verification and supplies the log
 * writes for a result and for a failure, stamping LastVerified on a result.
 */
using DRAVEVIO.Robotics.Tps.Taf;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that verifies a calibrated calibration ID, with the routine Verify of LTC__Verification.
	/// </summary>
	public class LTCVerificationView : LTCRoutineView
	{
		public LTCVerificationView(string sensorName, string calibID, ITpsViewLaunchServices launchService)
			: base(sensorName, calibID, "LTC__Verification", "Verify", "LTC_VERIFY_TITLE", "LTC_VERIFY_INFO")
		{
		}

		protected override void WriteResult(string status, string precision)
		{
			_config.Write(LTCLog.GetDateAndTime(), "PROC", "SENSOR_CALIB_ID", _sensorName + "_" + _calibID, "LastVerified");
			// Only status and precision are logged; the calibration fields are left empty, unlike
			// a calibration post.
			LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.VerificationPerformed, "Verification performed", status, "", "", precision, "", "", "", "");
		}

		protected override void WriteFailed()
		{
			LTCLog.WriteLog(_sensorName, _calibID, LTCLog.LogType.VerificationFailed, "Verification failed");
		}
	}
}
