using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that calibrates a calibration ID (its behaviour is written by its own issue).
	/// </summary>
	public class LTCCalibrationView : TpsForm
	{
		public LTCCalibrationView(string sensorName, string calibID, ITpsViewLaunchServices launchService) { }
	}
}
