namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// Connection and calibration status of a calibration ID, with the colour to show it in.
	/// </summary>
	public struct CalibStatusStruct
	{
		public enum StatusColor
		{
			Green,
			Orange,
			Red
		}

		public StatusColor ConnectionStatusOK;
		public string ConnectionStatusText;
		public StatusColor CalibrationStatusOK;
		public string CalibrationStatusText;
	}
}
