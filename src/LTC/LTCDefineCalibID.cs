using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that defines a new calibration ID or changes one (its behaviour is written by its own issue).
	/// </summary>
	public class LTCDefineCalibID : TpsForm
	{
		public LTCDefineCalibID(string sensorName, bool createNew, string calibID) { CreateNew = createNew; }

		public LTCDefineCalibID(string sensorName, bool createNew, int calibID) : this(sensorName, createNew, calibID.ToString()) { }

		public bool CreateNew { get; private set; }
	}
}
