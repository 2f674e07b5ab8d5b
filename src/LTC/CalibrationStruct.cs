namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// One calibration post of the log (see LTCLog.GetAllCalibrations).
	/// </summary>
	public struct CalibrationStruct
	{
		public LTCLog.LogType LogPostType;
		public string Title;
		public string DateAndTime;
		public string Status;
		public string NumberOfMeasurements;
		public string DesiredPrecision;
		public string PrecisionPos;
		public string StandOffPos;
		public string LookAhead;
		public string CalibrationPose;
		public string SensorTool;
	}
}
