using System.Linq;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class StartViewTests
	{
		[Fact]
		public void ListsCalibIDsThenSensorsWithoutOne()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("Zeta");
				Sensor("alpha");
				CalibID("alpha", 2);
				LTCStartView view = pendant.Start();
				ListView list = Control<ListView>(view);
				Assert.Equal(new[] { "alpha", "2", "T_ROB1", Text("LTC_STARTVIEW_STATUS_NOWOBJ") }, Rows(list)[0]);
				Assert.Equal(new[] { "Zeta", "", "T_ROB1", Text("LTC_STARTVIEW_NOCALIBID") }, Rows(list)[1]);
			}
		}
	}
}
