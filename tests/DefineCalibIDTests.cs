/*
 * Drives the calib ID dialogs from the start view the way an operator does: creating a calib ID,
 * editing a value and taking the plate position by ModPos. ModPos compares the robot's active task
 * and tool with the sensor's, and the theory's values show where it refuses. After each press the
 * tests read back the PROC instance, the RAPID work object and the log file to see what was
 * written.
 */
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.DefineSensorTests;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class DefineCalibIDTests
	{
		/// <summary>
		/// Text of the plate work object while no ModPos has stored a position: the user frame is
		/// still zero with no rotation.
		/// </summary>
		private const string UndefinedWobj = "[FALSE,TRUE,\"\",[[0,0,0],[1,0,0,0]],[[0,0,0],[1,0,0,0]]]";

		[Fact]
		public void NewCalibIDWithModPosOfThePlate()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1");
				// The submenu offers a numbered item; choosing 2 creates S1_2, as the row checked
				// below shows.
				Press(view, "Calib ID", Text("LTC_STARTVIEW_NEWCALIBID") + "2...");
				Enter(pendant, "OK", "LTC_DETAILS_PLATEGEO", "1", "LTC_DETAILS_DESIREDPREC", "[0.5,0.5,0.5]", "LTC_DETAILS_NOOFMEAS", "10");
				// The active tool must match the sensor's RobTool, tLaser, or ModPos refuses (see
				// the theory below).
				UseTool("tLaser");
				Pose pose = new Pose();
				pose.FillFromString("[[500,100,200],[0,0,1,0]]");
				VirtualController.Jog(pose);
				LTCDefineCalibID define = pendant.View<LTCDefineCalibID>();
				Press(define, Text("LTC_DEFCALIBID_MODPOSMENUITEM"));
				Press(define, "OK");

				// Creating the calib ID leaves a note box, which must be answered before anything
				// else is checked.
				Assert.Equal(Text("LTC_STARTVIEW_NOTE_CONFIGUREARC_TXT"), Answer("OK"));
				Assert.Equal(new[] { "S1", "1", "[0.5,0.5,0.5]", "10", "FALSE" },
					new[] { "SensorName", "PlateGeometry", "DesiredPrecision", "NumberOfMeasurements", "HasBeenSetup" }.Select(a => Read("SENSOR_CALIB_ID", "S1_2", a)));
				// The user frame now holds the jogged pose, while the object frame stays zero.
				Assert.Equal("[FALSE,TRUE,\"\",[[500,100,200],[0,0,1,0]],[[0,0,0],[1,0,0,0]]]", Data("LTC__S1_2_Wobj"));
				Assert.Contains("WobjModified", File.ReadAllText(HomeFile("LTC__S1_2.log")));
				ListView list = Control<ListView>(view);
				// The new calib ID is not set up yet and its row says so, but the Action menu is
				// still enabled for it.
				Assert.Equal(new[] { "S1", "2", "T_ROB1", Text("LTC_STARTVIEW_STATUS_NOSETUP") }, Rows(list).Single());
				Select(list, "S1", "2");
				Assert.True(IsEnabled(view, "Action"));
			}
		}

		[Fact]
		public void DefineCalibIDWritesTheChangedValue()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				CalibID("S1", 1);
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1", "1");
				Press(view, "Calib ID", "Define");
				Assert.Contains(new[] { Text("LTC_DETAILS_DESIREDPREC"), "[0.5,0.5,0.5]", Text("LTC_COMMON_TXT_MM") }, Rows(Control<ListView>(pendant.View<LTCDefineCalibID>())));
				Enter(pendant, "OK", "LTC_DETAILS_NOOFMEAS", "20");
				Press(pendant.View<LTCDefineCalibID>(), "OK");
				Assert.Empty(Boxes);
				Assert.Equal("20", Read("SENSOR_CALIB_ID", "S1_1", "NumberOfMeasurements"));
				Assert.Equal("[0.5,0.5,0.5]", Read("SENSOR_CALIB_ID", "S1_1", "DesiredPrecision"));
			}
		}

		[Fact]
		public void ModPosTakesTheSensorsTaskAndToolWhateverTheirCase()
		{
			using (Pendant pendant = new Pendant())
			{
				// These pairs are written after Sensor's defaults, so the sensor's task and tool
				// are stored in a different case from T_ROB1 and tLaser.
				Sensor("S1", "Task", "t_rob1", "RobTool", "TLASER");
				CalibID("S1", 1);
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1", "1");
				Press(view, "Calib ID", "Define");
				UseTool("tLaser");
				LTCDefineCalibID define = pendant.View<LTCDefineCalibID>();
				Press(define, Text("LTC_DEFCALIBID_MODPOSMENUITEM"));
				// No box appears, so the task and tool names were matched without regard to case.
				Assert.Empty(Boxes);
				Press(define, "OK");
				Assert.NotEqual(UndefinedWobj, Data("LTC__S1_1_Wobj"));
			}
		}

		/// <summary>A refused ModPos takes no position (OK still creates the calib ID); a refused value writes nothing.</summary>
		[Theory]
		[InlineData("T_ROB2", "tLaser", "10", "[0.5,0.5,0.5]", "LTC_DEFCALIBID_MODPOS_WRONGTASKMSG", "T_ROB1")]
		[InlineData("T_ROB1", "tool0", "10", "[0.5,0.5,0.5]", "LTC_DEFCALIBID_MODPOS_WRONGTOOLMSG", "tLaser")]
		[InlineData("T_ROB1", "tLaser", "ten", "[0.5,0.5,0.5]", "LTC_DEFCALIBID_ERRNOTANUMBER", "LTC_DETAILS_NOOFMEAS")]
		[InlineData("T_ROB1", "tLaser", "10", "[0.5,0.5,x]", "LTC_DEFCALIBID_ERRPRECISION", "LTC_DETAILS_DESIREDPREC")]
		public void RefusesModPosWithTheWrongUnitAndValuesThatAreNotNumbers(string unitTask, string tool, string measurements, string precision, string key, string arg)
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1");
				Press(view, "Calib ID", Text("LTC_STARTVIEW_NEWCALIBID") + "1...");
				Enter(pendant, "OK", "LTC_DETAILS_DESIREDPREC", precision, "LTC_DETAILS_NOOFMEAS", measurements);
				VirtualController.SetActiveUnitTask(unitTask);
				UseTool(tool);
				LTCDefineCalibID define = pendant.View<LTCDefineCalibID>();
				Press(define, Text("LTC_DEFCALIBID_MODPOSMENUITEM"));
				// A box right after ModPos is its refusal; the value errors only appear once OK is
				// pressed.
				string refusal = Boxes.Length > 0 ? Answer("OK") : null;
				Press(define, "OK");
				// OK must leave a box to answer. After a ModPos refusal it is the note about
				// creating the calib ID; otherwise it is the value error.
				string answer = Answer("OK");

				// Text(arg) is null when arg is not a resource key, so a task or tool name such as
				// T_ROB1 is used as it stands.
				Assert.Equal(string.Format(Text(key), Text(arg) ?? arg), refusal ?? answer);
				// A refused ModPos still lets OK create the calib ID, while a refused value writes
				// no instance.
				Assert.Equal(refusal != null, Exists("SENSOR_CALIB_ID", "S1_1"));
				Assert.Equal(UndefinedWobj, Data("LTC__S1_1_Wobj"));
			}
		}

		/// <summary>
		/// Sets the tool of the active mechanical unit, which ModPos compares with the sensor's
		/// RobTool.
		/// </summary>
		private static void UseTool(string tool)
		{
			using (Controller ctrl = new Controller())
			using (MotionSystem motSys = ctrl.MotionSystem)
			using (MechanicalUnit mecU = motSys.GetActiveMechanicalUnit())
				mecU.Tool = tool;
		}
	}
}
