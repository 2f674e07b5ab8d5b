using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that shows the sensor's axis picture (its behaviour is written by its own issue).
	/// </summary>
	public class LTCAxisPictureView : TpsForm
	{
		public LTCAxisPictureView() { }
	}
}
