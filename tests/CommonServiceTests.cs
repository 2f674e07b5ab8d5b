/*
 * Checks three services of the common layer, each on a freshly reset controller. One stores the
 * jogged robot position as a target relative to a sensor's plate work object. One switches a
 * sensor's output signal by its configured device name. One refuses to start a task's program
 * unless it is stopped and enabled.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class CommonServiceTests
	{
		[Fact]
		public void ModifyPositionStoresTheRobotPositionInTheWorkObject()
		{
			using (new Pendant())
			{
				Sensor("S1");
				// The work object's user frame sits at [500,100,200] with no rotation. The jog to
				// [600,150,260] must therefore be stored as [100,50,60], with the orientation
				// unchanged.
				DefineWobj("S1", 1);
				Assert.False(LTCCommonService.RobTargetHasValues("T_ROB1", "LTC__S1Data", "LTC__S1_1_fast2plate"));
				Pose world = new Pose();
				world.FillFromString("[[600,150,260],[0,0,1,0]]");
				VirtualController.Jog(world);
				LTCCommonService.ModifyPosition("tLaser", "LTC__S1_1_Wobj", "T_ROB1", "LTC__S1Data", "LTC__S1_1_fast2plate");
				Assert.True(LTCCommonService.RobTargetHasValues("T_ROB1", "LTC__S1Data", "LTC__S1_1_fast2plate"));
				// Only the first 23 characters are compared, which cover the translation and the
				// rotation.
				Assert.Equal("[[100,50,60],[0,0,1,0],", Data("LTC__S1_1_fast2plate").Substring(0, 23));
			}
		}

		[Fact]
		public void SetSensorOnSwitchesTheSensorsOutputOrSaysWhatIsMissing()
		{
			using (new Pendant())
			{
				Sensor("S1");
				// S2 names a device signal the controller does not have, which gives the second
				// error; S9 has no instance at all.
				Instance("SENSOR_PHYSICAL", "S2", "DeviceName", "doNothing");
				LTCCommonService.SetSensorOn("S1", true);
				Assert.Equal(1f, Laser());
				LTCCommonService.SetSensorOn("S1", false);
				Assert.Equal(0f, Laser());
				Assert.Equal(string.Format(Text("LTC_COMMON_ERRSENSORNOTFOUND"), "S9"), Assert.Throws<Exception>(() => LTCCommonService.SetSensorOn("S9", true)).Message);
				// The signal-not-found text takes the signal first and the sensor second.
				Assert.Equal(string.Format(Text("LTC_COMMON_ERRSIGNALNOTFOUND"), "doNothing", "S2"), Assert.Throws<Exception>(() => LTCCommonService.SetSensorOn("S2", true)).Message);
			}
		}

		[Theory]
		[InlineData("stopped", null)]
		[InlineData("running", "LTC_AUTOSTARTSTOP_PROGRAMRUNNING_TXT")]
		[InlineData("disabled", "LTC_AUTOSTARTSTOP_TASKNOTENABLED_TXT")]
		public void StartingTheProgramNeedsItStoppedAndTheTaskEnabled(string state, string refusal)
		{
			using (new Pendant())
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (Task task = rapid.GetTask("T_ROB1"))
			{
				VirtualController.SetExecutionStatus(state == "running" ? ExecutionStatus.Running : ExecutionStatus.Stopped);
				task.Enabled = state != "disabled";
				DialogResult answer = DialogResult.None;
				using (LTCAutoStartStopTasks tasks = new LTCAutoStartStopTasks(new TpsForm(), delegate(object sender, MessageBoxEventArgs e) { answer = e.DialogResult; }))
				{
					// The call returns true only when it refused. A message box is then left open,
					// and pressing its Retry button reaches the delegate.
					Assert.Equal(refusal != null, tasks.ShowMessageBoxWhenInvalidCondition("T_ROB1"));
					if (refusal == null)
						return;
					Assert.Equal(string.Format(Text(refusal), "T_ROB1"), Answer("Retry"));
					Assert.Equal(DialogResult.Retry, answer);
				}
			}
		}
	}
}
