using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that verifies a calibration ID (its behaviour is written by its own issue).
	/// </summary>
	public class LTCVerificationView : TpsForm
	{
		public LTCVerificationView(string sensorName, string calibID, ITpsViewLaunchServices launchService) { }
	}
}
