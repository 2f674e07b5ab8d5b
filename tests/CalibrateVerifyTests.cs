/*
 * Drives the routine view for Calibrate and Verify on the simulated pendant. Started sets up calib
 * ID S1_1, opens the view through the start view's Action menu and presses Start. Robot then plays
 * the robot program's part by writing RAPID data and pumping events. Each test checks the view's
 * status text, the dialog result, the SENSOR_CALIB_ID dates, the start view's status column and
 * the posts in LTC__S1_1.log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using TextBox = DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class CalibrateVerifyTests
	{
		[Fact]
		public void CalibratesAndLogsACalibrationThatCanBeLoaded()
		{
			using (Pendant pendant = new Pendant())
			{
				TpsForm view = Started(pendant, "LTC_STARTVIEW_MENU_CALIBRATE");
				// Start is expected to hand the selected sensor and calib ID to the robot program
				// through these temporary data before any result arrives.
				Assert.Equal(new[] { "S1", "1" }, new[] { Data("LTC__Tmp_SenName"), Data("LTC__Tmp_CalibID") });
				Assert.Equal(1, Laser());
				// Finish 1 with precision [0.2,0.3,0.4], each axis inside the desired
				// [0.5,0.5,0.5] checked below, is the case that ends as status OK. The 85.5 in
				// CalPos and CalPose matches the stand-off the post must log.
				Robot("1", "Precision", "[0.2,0.3,0.4]", "CalPos", "[0,0,85.5]", "CalPose", "[[1,2,85.5],[1,0,0,0]]");
				Assert.Contains(Text("LTC_ROUTINEVIEW_STATUS_OK"), Control<TextBox>(view).Text);
				Press(view, Text("LTC_GENERAL_CLOSE"));
				Assert.Equal(DialogResult.OK, view.DialogResult);
				Assert.NotEqual("", Read("SENSOR_CALIB_ID", "S1_1", "LastCalibrated"));
				// Row 0 is S1_1, the only calib ID set up, and column 3 holds its status.
				Assert.Equal(Text("LTC_STARTVIEW_STATUS_CALIBRATED"), Rows(Control<ListView>(pendant.StartView))[0][3]);
				Assert.False(LTCStartView.LTCRapidModulesExists());
				CalibrationStruct post = LTCLog.GetAllCalibrations("S1", "1").Single();
				// NumberOfMeasurements and DesiredPrecision are never written by the test.
				// LookAhead 12.5 comes from the CalibID seeded in Started.
				Assert.Equal(new[] { Text("LTC_ROUTINEVIEW_STATUS_OK"), "10", "[0.5,0.5,0.5]", "[0.2,0.3,0.4]", "85.5", "12.5", "[[1,2,85.5],[1,0,0,0]]", "tLaser" },
					new[] { post.Status, post.NumberOfMeasurements, post.DesiredPrecision, post.PrecisionPos, post.StandOffPos, post.LookAhead, post.CalibrationPose, post.SensorTool });
			}
		}

		[Fact]
		public void VerifiesAndLogsThePrecision()
		{
			using (Pendant pendant = new Pendant())
			{
				TpsForm view = Started(pendant, "LTC_STARTVIEW_MENU_VERIFY");
				Robot("1", "Precision", "[0.1,0.1,0.1]");
				Press(view, Text("LTC_GENERAL_CLOSE"));
				Assert.Equal(DialogResult.OK, view.DialogResult);
				Assert.NotEqual("", Read("SENSOR_CALIB_ID", "S1_1", "LastVerified"));
				string[] post = NewestPost();
				// Columns 2, 5 and 8 of a post hold its type, status and measured precision.
				Assert.Equal(new[] { "VerificationPerformed", Text("LTC_ROUTINEVIEW_STATUS_OK"), "[0.1,0.1,0.1]" }, new[] { post[2], post[5], post[8] });
			}
		}

		[Theory]
		[InlineData("LTC_STARTVIEW_MENU_CALIBRATE", "CalibrationFailed", "LastCalibrated")]
		[InlineData("LTC_STARTVIEW_MENU_VERIFY", "VerificationFailed", "LastVerified")]
		public void AFailedRoutineIsLoggedAndDatesNothing(string menu, string postType, string dateAttribute)
		{
			using (Pendant pendant = new Pendant())
			{
				TpsForm view = Started(pendant, menu);
				// Finish -1 is the failure case. The date read before it must come through
				// unchanged.
				string date = Read("SENSOR_CALIB_ID", "S1_1", dateAttribute);
				Robot("-1");
				Assert.Equal(Text("LTC_ROUTINEVIEW_FAILED"), Control<TextBox>(view).Text);
				Assert.Equal(postType, NewestPost()[2]);
				Assert.Equal(date, Read("SENSOR_CALIB_ID", "S1_1", dateAttribute));
			}
		}

		[Fact]
		public void StartWaitsForTheProgramToStopAndCancelWhileRunningIsLoggedAsAborted()
		{
			using (Pendant pendant = new Pendant())
			{
				// With the program running, Start must open the program-running box. The status
				// goes to Stopped before Retry is answered, so the retry can go ahead.
				VirtualController.SetExecutionStatus(ExecutionStatus.Running);
				TpsForm view = Started(pendant, "LTC_STARTVIEW_MENU_CALIBRATE");
				Assert.Equal(Text("LTC_AUTOSTARTSTOP_PROGRAMRUNNING_TXT"), BoxText);
				VirtualController.SetExecutionStatus(ExecutionStatus.Stopped);
				Answer("Retry");
				// Writing 99 and pumping puts the routine into its running state. Cancel then
				// meets a running routine and is logged as CalibrationAborted rather than as a
				// failure.
				Data("LTC__GUI_Finish", "99");
				Pump();
				Press(view, Text("LTC_GENERAL_CANCEL"));
				Assert.Equal(DialogResult.Cancel, view.DialogResult);
				Assert.Equal("CalibrationAborted", NewestPost()[2]);
				Assert.Equal("", Read("SENSOR_CALIB_ID", "S1_1", "LastCalibrated"));
				Assert.False(LTCStartView.LTCRapidModulesExists());
			}
		}

		[Fact]
		public void APrecisionOutsideTheDesiredOneIsNotOK()
		{
			using (Pendant pendant = new Pendant())
			{
				TpsForm view = Started(pendant, "LTC_STARTVIEW_MENU_CALIBRATE");
				// The 0.6 on the second axis exceeds the desired 0.5. That one axis is enough to
				// make the status NOTOK in both the log and the start view.
				Robot("1", "Precision", "[0.2,0.6,0.2]");
				Press(view, Text("LTC_GENERAL_CLOSE"));
				Assert.Equal(Text("LTC_ROUTINEVIEW_STATUS_NOTOK"), LTCLog.GetAllCalibrations("S1", "1").Single().Status);
				Assert.Equal(Text("LTC_STARTVIEW_STATUS_PRECNOTOK"), Rows(Control<ListView>(pendant.StartView))[0][3]);
			}
		}

		/// <summary>Calib ID S1_1, set up on a defined plate (calibrated too, for Verify), selected in the start view;
		/// Action > menu pressed, then the view's Start.</summary>
		private static TpsForm Started(Pendant pendant, string menu)
		{
			Sensor("S1");
			// Only the Verify case seeds a LastCalibrated value. It is appended as a name/value
			// pair after HasBeenSetup and LookAhead.
			string[] calibrated = menu == "LTC_STARTVIEW_MENU_VERIFY" ? new[] { "LastCalibrated", "01/02/2024 10:00:00:1001" } : new string[0];
			CalibID("S1", 1, new[] { "HasBeenSetup", "TRUE", "LookAhead", "12.5" }.Concat(calibrated).ToArray());
			DefineWobj("S1", 1);
			LTCStartView start = pendant.Start();
			Select(Control<ListView>(start), "S1", "1");
			Press(start, Text("LTC_STARTVIEW_MENU_ACTION"), Text(menu));
			TpsForm view = pendant.View<LTCRoutineView>();
			Press(view, Text("LTC_ROUTINEVIEW_START"));
			return view;
		}

		/// <summary>What the robot program writes: running, its results (data of S1_1), then LTC__GUI_Finish.</summary>
		private static void Robot(string finish, params string[] results)
		{
			// results holds name/value pairs, each stored as LTC__S1_1_ plus the name; an odd
			// count makes results[i + 1] throw. Example: ("1", "Precision", "[0.1,0.1,0.1]")
			// writes 99 and pumps, then writes LTC__S1_1_Precision. Finally it sets finish to 1
			// and pumps, so the results are in place before the finish value.
			Data("LTC__GUI_Finish", "99");
			Pump();
			for (int i = 0; i < results.Length; i += 2)
				Data("LTC__S1_1_" + results[i], results[i + 1]);
			Data("LTC__GUI_Finish", finish);
			Pump();
		}

		/// <summary>The columns of the newest post in S1_1's log.</summary>
		private static string[] NewestPost()
		{
			string[] lines = File.ReadAllLines(HomeFile("LTC__S1_1.log"));
			return lines[Array.IndexOf(lines, "log messages") + 2].Split('\t').Select(c => c.Trim()).ToArray();
		}
	}
}
