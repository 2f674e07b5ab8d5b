/*
 * Walks the calibration setup wizard, whose TpsLabel title starts with the step as n/7, after Open
 * reaches it through Action > Calibration setup. The tests jog the virtual controller and press
 * Modify position, skip steps, and stand in for the RAPID routine by writing data and pumping.
 * They check the title, the upper text box (TabIndex 4) and the status box (TabIndex 5). They also
 * check the SENSOR_CALIB_ID attributes, the S1_1 log and, after Finish or Cancel, that
 * LTC__GUI_Finish no longer exists.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl.Cfg;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class CalibrationSetupTests
	{
		[Fact]
		public void SetsUpACalibIDUsedForTracking()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCCalibrationSetup setup = Open(pendant, "1");
				Assert.Equal("S1", Data("LTC__Tmp_SenName"));
				// With no positions stored, Skip starts disabled; the tests that skip steps pass
				// positionsStored.
				Assert.False(IsEnabled(setup, Text("LTC_CALSETUP_SKIPMENUITEM")));
				// The plate frame sits at [500,100,200], so jogging to [600,100,300] must store
				// [100,0,100] in plate coordinates. The later heights 260 and 220 are 60 and 20
				// above the plate.
				ModPos(setup, 300);
				Assert.StartsWith("[[100,0,100],", Data("LTC__S1_1_fast2plate"));
				// The slow step's picture is kept so the next step can be shown to load a
				// different Bitmap.
				System.Drawing.Image slow = Control<PictureBox>(setup).Image;
				ModPos(setup, 260);
				Assert.Equal(Text("LTC_CALSETUP_MODECALSTART_3DIM_UPPER"), Upper(setup));
				Assert.Equal(1, Laser());
				Assert.NotNull(slow);
				Assert.NotSame(slow, Assert.IsType<System.Drawing.Bitmap>(Control<PictureBox>(setup).Image));
				ModPos(setup, 220);
				Assert.StartsWith("4/7", Title(setup));
				// Running plus a pump must show the running note in the status box. Finish 99 then
				// 1 advances the wizard to 5/7.
				VirtualController.SetExecutionStatus(ExecutionStatus.Running);
				Pump();
				Assert.StartsWith(Text("LTC_CALSETUP_RAPIDRUNNING"), Control<TextBox>(setup, t => t.TabIndex == 5).Text);
				Robot("LTC__GUI_Finish", "99");
				Robot("LTC__GUI_Finish", "1");
				Assert.StartsWith("5/7", Title(setup));
				// Yes starts the joint search. Result 3 with finish 1 is the OK case, and the
				// look-ahead 12.5 must already be saved before Finish.
				Press(setup, Text("LTC_GENERAL_YES"));
				VirtualController.SetExecutionStatus(ExecutionStatus.Running);
				Pump();
				Assert.StartsWith(Text("LTC_CALSETUP_RAPIDRUNNING"), Control<TextBox>(setup, t => t.TabIndex == 5).Text);
				Robot("LTC__Tmp_SearchJointsResult", "3");
				Robot("LTC__Tmp_LookAhead", "12.5");
				Robot("LTC__GUI_Finish", "1");
				Assert.Equal(Text("LTC_CALSETUP_MODEJOINTSRES_OK_UPPER"), Upper(setup));
				Assert.Equal("12.5", Read("SENSOR_CALIB_ID", "S1_1", "LookAhead"));
				Assert.Empty(Boxes);
				Press(setup, Text("LTC_GENERAL_FINISH"));

				Assert.Equal(System.Windows.Forms.DialogResult.OK, setup.DialogResult);
				Assert.Equal("TRUE", Read("SENSOR_CALIB_ID", "S1_1", "HasBeenSetup"));
				Assert.Contains("CalibrationSetupPerformed", File.ReadAllText(HomeFile("LTC__S1_1.log")));
				// Reading LTC__GUI_Finish throws once Finish has removed the temporary RAPID data.
				Assert.ThrowsAny<Exception>(() => Data("LTC__GUI_Finish"));
				ListView list = Control<ListView>(pendant.StartView);
				// Setup alone leaves S1_1 not calibrated, but Calibrate becomes available in the
				// Action menu.
				Assert.Equal(Text("LTC_STARTVIEW_STATUS_NOTCALIBRATED"), Rows(list)[0][3]);
				Select(list, "S1", "1");
				Assert.True(IsEnabled(pendant.StartView, Text("LTC_STARTVIEW_MENU_ACTION"), Text("LTC_STARTVIEW_MENU_CALIBRATE")));
			}
		}

		/// <summary>
		/// Finish -1 picks the error text by joint: 0, 1, 2, or other (as for 5). Any other finish,
		/// here 2, gives the unknown text. Every case formats the joint number into the text, keeps
		/// Finish disabled and leaves LookAhead at 0.
		/// </summary>
		[Theory]
		[InlineData("-1", "0", "LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT0_UPPER")]
		[InlineData("-1", "1", "LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT1_UPPER")]
		[InlineData("-1", "2", "LTC_CALSETUP_MODEJOINTSRES_ERR_JOINT2_UPPER")]
		[InlineData("-1", "5", "LTC_CALSETUP_MODEJOINTSRES_ERR_JOINTOTHER_UPPER")]
		[InlineData("2", "3", "LTC_CALSETUP_MODEJOINTSRES_UNKNOWN_UPPER")]
		public void ShowsTheJointSearchResult(string finish, string joint, string upper)
		{
			using (Pendant pendant = new Pendant())
			{
				LTCCalibrationSetup setup = Open(pendant, "1", true);
				Skip(setup, 3);
				Robot("LTC__GUI_Finish", "1");
				Press(setup, Text("LTC_GENERAL_YES"));
				Robot("LTC__Tmp_SearchJointsResult", joint);
				Robot("LTC__GUI_Finish", finish);
				Assert.StartsWith("7/7", Title(setup));
				Assert.Equal(string.Format(Text(upper), joint), Upper(setup));
				Assert.False(IsEnabled(setup, Text("LTC_GENERAL_FINISH")));
				Assert.Equal("0", Read("SENSOR_CALIB_ID", "S1_1", "LookAhead"));
			}
		}

		[Fact]
		public void FinishThatCannotSaveSaysSoInRedAndLogsAFailure()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCCalibrationSetup setup = Open(pendant, "1", true);
				Skip(setup, 3);
				Robot("LTC__GUI_Finish", "1");
				Press(setup, Text("LTC_GENERAL_YES"));
				Robot("LTC__Tmp_SearchJointsResult", "3");
				Robot("LTC__GUI_Finish", "1");
				// Deleting the S1_1 instance makes saving fail at Finish. The using blocks dispose
				// the configuration objects before that press.
				using (Cfg cfg = new Cfg())
				using (CfgDomain proc = new CfgDomain(cfg.Domains.First(d => d.ConfigUrl.EndsWith("/PROC"))))
				using (CfgType calibIDs = new CfgType(proc.Types.First(t => t.Name == "SENSOR_CALIB_ID")))
					LTCCommonService.DeleteCfgInstance(calibIDs, "S1_1");
				Press(setup, Text("LTC_GENERAL_FINISH"));

				Assert.Equal(Text("LTC_CALSETUP_MODEFINISHED_SAVEDATAFAILED_UPPER"), Upper(setup));
				Assert.Equal(System.Drawing.Color.Red, Control<TextBox>(setup, t => t.TabIndex == 4).ForeColor);
				string log = File.ReadAllText(HomeFile("LTC__S1_1.log"));
				Assert.Contains("CalibrationSetupFailed", log);
				Assert.DoesNotContain("CalibrationSetupPerformed", log);
			}
		}

		[Fact]
		public void GoesFromCalStartToTheJointSearchWhenNotUsedForTracking()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCCalibrationSetup setup = Open(pendant, "0", true);
				// When the sensor is not used for tracking, three skips land on 6/7 rather than
				// 4/7, and Back returns to 3/7. Steps 4 and 5 are therefore bypassed in both
				// directions.
				Skip(setup, 3);
				Assert.StartsWith("6/7", Title(setup));
				Press(setup, Text("LTC_GENERAL_BACK"));
				Assert.StartsWith("3/7", Title(setup));
			}
		}

		[Theory]
		[InlineData("task", "LTC_DEFCALIBID_MODPOS_WRONGTASKMSG", "T_ROB1")]
		[InlineData("tool", "LTC_DEFCALIBID_MODPOS_WRONGTOOLMSG", "tLaser")]
		[InlineData("wobj", "LTC_CALSETUP_MODPOS_WRONGWOBJMSG", "LTC__S1_1_Wobj")]
		public void RefusesModPosWithAnotherUnit(string changed, string message, string wanted)
		{
			using (Pendant pendant = new Pendant())
			{
				LTCCalibrationSetup setup = Open(pendant, "1");
				using (Controller ctrl = new Controller())
				using (MotionSystem motion = ctrl.MotionSystem)
				using (MechanicalUnit unit = motion.GetActiveMechanicalUnit())
				{
					// Only one of task, tool or work object differs from what S1_1 needs. The
					// controller objects are disposed before Modify position is pressed.
					if (changed == "task")
						VirtualController.SetActiveUnitTask("T_ROB2");
					else if (changed == "tool")
						unit.Tool = "tool0";
					else
						unit.WorkObjectName = "wobj0";
				}
				ModPos(setup, 300);
				// The refusal names the wanted value. The step stays at 1/7 and fast2plate keeps
				// its zero position.
				Assert.Equal(string.Format(Text(message), wanted), Answer("OK"));
				Assert.StartsWith("1/7", Title(setup));
				Assert.StartsWith("[[0,0,0],", Data("LTC__S1_1_fast2plate"));
			}
		}

		[Fact]
		public void GoesBackAfterAFailedMoveAndCancels()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCCalibrationSetup setup = Open(pendant, "1", true);
				Press(setup, Text("LTC_CALSETUP_SKIPMENUITEM"));
				Press(setup, Text("LTC_GENERAL_BACK"));
				Assert.StartsWith("1/7", Title(setup));
				Skip(setup, 3);
				// Finish -1 during the move raises the RAPID error box. Back then returns to 3/7,
				// and Cancel leaves HasBeenSetup FALSE with the temporary data removed.
				Robot("LTC__GUI_Finish", "-1");
				Assert.Equal(Text("LTC_CALSETUP_RAPIDEXE_ERROR"), Answer("OK"));
				Press(setup, Text("LTC_GENERAL_BACK"));
				Assert.StartsWith("3/7", Title(setup));
				Press(setup, Text("LTC_GENERAL_CANCEL"));
				Assert.Equal("FALSE", Read("SENSOR_CALIB_ID", "S1_1", "HasBeenSetup"));
				Assert.ThrowsAny<Exception>(() => Data("LTC__GUI_Finish"));
			}
		}

		/// <summary>A calibration ID with its plate work object; Action > Calibration setup.</summary>
		private static LTCCalibrationSetup Open(Pendant pendant, string usedForTracking, bool positionsStored = false)
		{
			Sensor("S1", "UsedForTracking", usedForTracking);
			CalibID("S1", 1);
			DefineWobj("S1", 1);
			// The same target is stored in all three positions the wizard teaches.
			if (positionsStored)
				foreach (string target in new[] { "_fast2plate", "_slow2plate", "_cal_Start" })
					Data("LTC__S1_1" + target, "[[1,2,3],[0,0,1,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]]");
			LTCStartView view = pendant.Start();
			Select(Control<ListView>(view), "S1", "1");
			Press(view, Text("LTC_STARTVIEW_MENU_ACTION"), Text("LTC_STARTVIEW_MENU_CALSETUP"));
			return pendant.View<LTCCalibrationSetup>();
		}

		/// <summary>Jogs the sensor over the plate (its frame at [500,100,200] in world) to a height, then Modify position.</summary>
		private static void ModPos(LTCCalibrationSetup setup, double z)
		{
			Pose pose = new Pose();
			pose.FillFromString("[[600,100," + z + "],[0,0,1,0]]");
			VirtualController.Jog(pose);
			Press(setup, Text("LTC_CALSETUP_MODPOSMENUITEM"));
		}

		private static void Skip(LTCCalibrationSetup setup, int steps)
		{
			for (int i = 0; i < steps; i++)
				Press(setup, Text("LTC_CALSETUP_SKIPMENUITEM"));
		}

		/// <summary>Writes what the RAPID routine would, and lets the view react.</summary>
		private static void Robot(string name, string value)
		{
			Data(name, value);
			Pump();
		}

		private static string Title(LTCCalibrationSetup setup)
		{
			return Control<TpsLabel>(setup).Title;
		}

		private static string Upper(LTCCalibrationSetup setup)
		{
			return Control<TextBox>(setup, t => t.TabIndex == 4).Text;
		}

	}
}
