/*
 * Checks the runtime view that is opened from the start view's Action menu for one calibration ID.
 * The Pendant fixture's static helpers set up the configuration and RAPID data before the view
 * starts. The first test shows the rows following RAPID writes only while the start view is
 * active. The second shows an error box when the sensor's data module is missing.
 */
using System.Linq;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class RunTimeTests
	{
		[Fact]
		public void FollowsTheRapidDataWhileActive()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				CalibID("S1", 1, "LookAhead", "12.3456", "MaxSpeed", "100");
				DefineWobj("S1", 1);
				Data("LTC__S1_1_CalPose", "[[1,2,3],[1,0,0,0]]");
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1", "1");
				Press(view, Text("LTC_STARTVIEW_MENU_ACTION"), Text("LTC_STARTVIEW_MENU_RUNTIME"));
				LTCRunTimeView runTime = pendant.View<LTCRunTimeView>();
				ListView list = Control<ListView>(runTime);
				// The look-ahead of 12.3456 shows as 12.34 and not the rounded 12.35, so digits
				// past the second decimal are cut off.
				Assert.Equal(new[] { Text("LTC_DETAILS_LOOKAHEAD"), "12.34", "mm" }, Rows(list)[0]);
				Assert.Equal(new[] { Text("LTC_DETAILS_MAXSPEED"), "100", "mm/s" }, Rows(list)[1]);
				Assert.Equal(new[] { Text("LTC_DETAILS_CALPOSE"), "[[1,2,3],[1,0,0,0]]", "" }, Rows(list)[4]);

				Data("LTC__S1_1_Precision", "[0.123456,0.2,0.3]");
				Pump();
				// Precision keeps four decimals: 0.123456 shows as 0.1234. The new value appears
				// only after Pump lets the pending data event through.
				Assert.Equal(new[] { Text("LTC_DETAILS_PREC"), "[0.1234,0.2,0.3]", "mm" }, Rows(list)[2]);

				((ITacActivation)view).Deactivate();
				Data("LTC__S1_1_CalPos", "[0,0,25.5]");
				Pump();
				// While the start view is deactivated, the write of 25.5 does not reach the row,
				// so it keeps the 0 it had.
				Assert.Equal(new[] { Text("LTC_DETAILS_STANDOFF"), "0", "mm" }, Rows(list)[3]);
				((ITacActivation)view).Activate();
				// Activate alone brings the row up to date, with no Pump in between.
				Assert.Equal("25.5", Rows(list)[3][1]);

				Press(runTime, Text("LTC_GENERAL_CLOSE"));
				Assert.True(runTime.IsDisposed);
				// the closed view no longer follows: this write would reach a view without a window
				Data("LTC__S1_1_CalPos", "[0,0,30]");
			}
		}

		[Fact]
		public void WithoutTheDataModuleShowsAnErrorAndTheConfiguration()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				CalibID("S1", 1, "MaxSpeed", "100");
				DefineWobj("S1", 1);
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1", "1");
				using (Controller ctrl = new Controller())
				using (Rapid rapid = ctrl.Rapid)
				using (Task task = rapid.GetTask("T_ROB1"))
					task.GetModule("LTC__S1Data").Delete();
				Press(view, Text("LTC_STARTVIEW_MENU_ACTION"), Text("LTC_STARTVIEW_MENU_RUNTIME"));
				// Answer closes the error box, and StartsWith allows extra text after the
				// formatted message.
				Assert.StartsWith(string.Format(Text("LTC_RUNTIME_ERRREADDATA"), "LTC__S1Data"), Answer("OK"));
				((ITacActivation)view).Deactivate();
				((ITacActivation)view).Activate();
				ListView list = Control<ListView>(pendant.View<LTCRunTimeView>());
				Assert.Equal("100", Rows(list)[1][1]);
				// Without the data module, every row after the configuration-backed MaxSpeed row
				// stays blank.
				Assert.Equal(new[] { "", "", "" }, Rows(list).Skip(2).Select(r => r[1]));
			}
		}
	}
}
