using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that shows a calibration ID's values in use at run time (its behaviour is written by its own issue).
	/// </summary>
	public class LTCRunTimeView : TpsForm, ITacActivation
	{
		public LTCRunTimeView(string sensorName, string calibID) { }

		void ITacActivation.Activate() { }

		void ITacActivation.Deactivate() { }
	}
}
