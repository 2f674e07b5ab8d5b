/*
 * Checks the LTC start view's list of sensors and calibration IDs, its menus, deletes,
 * leftover-module cleanup and per-ID status. Each test declares configuration instances, RAPID
 * data and home files through the Pendant fixture's static helpers before Start. It then reads the
 * list through Rows and confirms message boxes through Answer. The private helpers open a fresh
 * controller connection to the T_ROB1 task to load a module or check that one is present.
 */
using System.IO;
using System.Linq;
using System.Drawing;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class StartViewTests
	{
		/// <summary>
		/// Connects to the controller only for this check and disposes the controller, Rapid and
		/// task handles on return.
		/// </summary>
		private static bool ModuleLoaded(string name)
		{
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (Task task = rapid.GetTask("T_ROB1"))
				return task.GetModule(name) != null;
		}

		private static bool HomeFileExists(string name)
		{
			return File.Exists(HomeFile(name));
		}

		/// <summary>
		/// Loads the named .sys from the LTC code folder under the controller's RELEASE path;
		/// Replace mode overwrites a module of the same name that is already loaded.
		/// </summary>
		private static void LoadLTCModule(string name)
		{
			using (Controller ctrl = new Controller())
			using (FileSystem fs = ctrl.FileSystem)
			using (Rapid rapid = ctrl.Rapid)
			using (Task task = rapid.GetTask("T_ROB1"))
				task.LoadModuleFromFile(fs.GetEnvironmentVariableValue("RELEASE") + "/options/si/LTC/code/" + name + ".sys", RapidLoadMode.Replace);
		}

		[Fact]
		public void ListsCalibIDsThenSensorsWithoutOne()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("Zeta");
				Sensor("alpha");
				CalibID("alpha", 2);
				ListView list = Control<ListView>(pendant.Start());
				// alpha, which has a calibration ID, is listed before Zeta even though uppercase Z
				// sorts before lowercase a ordinally.
				Assert.Equal(new[] { "alpha", "2", "T_ROB1", Text("LTC_STARTVIEW_STATUS_NOWOBJ") }, Rows(list)[0]);
				Assert.Equal(new[] { "Zeta", "", "T_ROB1", Text("LTC_STARTVIEW_NOCALIBID") }, Rows(list)[1]);
				// The fourth column holds the status, and a sensor without any calibration ID is
				// flagged in red.
				Assert.Equal(Color.Red, list.Items[1].SubItems[3].ForeColor);
			}
		}

		[Fact]
		public void ListsAOneLetterSensorAndPassesOverAnIllegalCalibIDName()
		{
			using (Pendant pendant = new Pendant())
			{
				// Other calibration ID instances are named sensor_number, as in S1_1. Laser1 lacks
				// that form, so the start view reports it once and leaves it out, and only the A
				// row remains.
				Instance("SENSOR_CALIB_ID", "Laser1", "SensorName", "Laser");
				Sensor("A");
				CalibID("A", 1);
				ListView list = Control<ListView>(pendant.Start());
				Assert.Equal(string.Format(Text("LTC_STARTVIEW_ILLEGALCALIBIDNAME"), "Laser1"), Answer("OK"));
				Assert.Equal(new[] { "A", "1" }, Rows(list).Single().Take(2));
			}
		}

		[Fact]
		public void ListsTheCalibIDsOfASensorInTheirOrder()
		{
			using (Pendant pendant = new Pendant())
			{
				// Seven sensors with three IDs each give 21 rows, expected in sensor order and
				// then number order, A1 through G3.
				string[] sensors = { "A", "B", "C", "D", "E", "F", "G" };
				foreach (string sensor in sensors)
				{
					Sensor(sensor);
					for (int n = 1; n <= 3; n++)
						CalibID(sensor, n);
				}
				ListView list = Control<ListView>(pendant.Start());
				Assert.Equal(sensors.SelectMany(s => new[] { s + "1", s + "2", s + "3" }), Rows(list).Select(r => r[0] + r[1]));
			}
		}

		[Fact]
		public void MenusFollowTheSelectionAndRefreshRereads()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				CalibID("S1", 2);
				LTCStartView view = pendant.Start();
				ListView list = Control<ListView>(view);
				// With nothing selected, both the calibration ID and Action menus are disabled.
				Assert.False(IsEnabled(view, Text("LTC_STARTVIEW_MENU_CALIBID")));
				Assert.False(IsEnabled(view, Text("LTC_STARTVIEW_MENU_ACTION")));

				Select(list, "S1", "2");
				Assert.True(IsEnabled(view, Text("LTC_STARTVIEW_MENU_CALIBID"), Text("LTC_STARTVIEW_MENU_DELETECALIBID")));
				// With S1_2 already present, the New entry offers number 1 and disables number 2.
				Assert.True(IsEnabled(view, Text("LTC_STARTVIEW_MENU_CALIBID"), Text("LTC_STARTVIEW_NEWCALIBID") + "1..."));
				Assert.False(IsEnabled(view, Text("LTC_STARTVIEW_MENU_CALIBID"), Text("LTC_STARTVIEW_NEWCALIBID") + "2..."));
				// Action stays disabled until the calibration ID has a work object.
				Assert.False(IsEnabled(view, Text("LTC_STARTVIEW_MENU_ACTION")));

				// These configuration changes come after Start, so they show up only after Refresh
				// rereads them, with S0 now listed first.
				DefineWobj("S1", 2);
				Sensor("S0");
				Press(view, Text("LTC_STARTVIEW_MENU_REFRESH"));
				Assert.Equal("S0", Rows(list)[0][0]);
				Select(list, "S1", "2");
				Assert.True(IsEnabled(view, Text("LTC_STARTVIEW_MENU_ACTION"), Text("LTC_STARTVIEW_MENU_SHOWDETAILS")));
				// Once the work object exists, Show details is enabled, but Calibrate is still
				// disabled in this state.
				Assert.False(IsEnabled(view, Text("LTC_STARTVIEW_MENU_ACTION"), Text("LTC_STARTVIEW_MENU_CALIBRATE")));
			}
		}

		[Fact]
		public void DeleteSensorWithCalibIDsRemovesAllOfIt()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				CalibID("S1", 1);
				CalibID("S1", 3);
				LTCLog.CreateLogFile("S1", "1");
				LTCStartView view = pendant.Start();
				ListView list = Control<ListView>(view);
				Select(list, "S1", "1");
				Press(view, Text("LTC_STARTVIEW_MENU_SENSOR"), Text("LTC_STARTVIEW_MENU_DELETESENSOR"));
				// Answering No must leave the configuration untouched.
				Assert.Equal(Text("LTC_STARTVIEW_DELETESENSOR_WCALIBS_TXT"), Answer("No"));
				Assert.True(Exists("SENSOR_CALIB_ID", "S1_1"));

				Press(view, Text("LTC_STARTVIEW_MENU_SENSOR"), Text("LTC_STARTVIEW_MENU_DELETESENSOR"));
				Answer("Yes");
				// After Yes, no further box such as an error may remain open.
				Assert.Empty(Boxes);
				// Deleting the sensor removes every calibration ID instance, the sensor's physical
				// instance, its loaded data module, and the data and log files in the home folder.
				Assert.False(Exists("SENSOR_CALIB_ID", "S1_1") || Exists("SENSOR_CALIB_ID", "S1_3") || Exists("SENSOR_PHYSICAL", "S1"));
				Assert.False(ModuleLoaded("LTC__S1Data"));
				Assert.False(HomeFileExists("LTC__S1Data.sys") || HomeFileExists("LTC__S1_1.log"));
				Assert.Empty(list.Items);
			}
		}

		[Fact]
		public void DeleteSensorWithoutCalibIDs()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S2");
				LTCStartView view = pendant.Start();
				// The sensor-only row is selected by name alone, because it has no number column
				// value.
				Select(Control<ListView>(view), "S2");
				Press(view, Text("LTC_STARTVIEW_MENU_SENSOR"), Text("LTC_STARTVIEW_MENU_DELETESENSOR"));
				// A sensor without calibration IDs gets the shorter confirmation text.
				Assert.Equal(Text("LTC_STARTVIEW_DELETESENSOR_WOCALIBS_TXT"), Answer("Yes"));
				Assert.False(Exists("SENSOR_PHYSICAL", "S2"));
				Assert.False(ModuleLoaded("LTC__S2Data"));
			}
		}

		[Fact]
		public void DeleteCalibIDRemovesItsInstanceAndLog()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				CalibID("S1", 2);
				LTCLog.CreateLogFile("S1", "2");
				LTCStartView view = pendant.Start();
				ListView list = Control<ListView>(view);
				Select(list, "S1", "2");
				Press(view, Text("LTC_STARTVIEW_MENU_CALIBID"), Text("LTC_STARTVIEW_MENU_DELETECALIBID"));
				Assert.Equal(string.Format(Text("LTC_STARTVIEW_DELETECALIBID_TXT"), "S1", "2"), Answer("Yes"));
				Assert.False(Exists("SENSOR_CALIB_ID", "S1_2"));
				Assert.False(HomeFileExists("LTC__S1_2.log"));
				// With its only calibration ID gone, S1 stays listed as a sensor-only row, flagged
				// with no calibration ID.
				Assert.Equal(new[] { "S1", "", "T_ROB1", Text("LTC_STARTVIEW_NOCALIBID") }, Rows(list)[0]);
			}
		}

		[Fact]
		public void LTCModulesLeftInATaskAreUnloadedOnStartAndOnUninstall()
		{
			using (Pendant pendant = new Pendant())
			{
				LoadLTCModule("LTC__TmpData");
				LTCStartView view = pendant.Start();
				// An LTC module left loaded in the task triggers a prompt on Start, and Yes
				// unloads it.
				Assert.Equal(Text("LTC_STARTVIEW_DELETEMODULES_TXT"), Answer("Yes"));
				Assert.False(ModuleLoaded("LTC__TmpData"));

				LoadLTCModule("LTC__Data");
				((ITacSetup)view).Uninstall();
				Assert.False(ModuleLoaded("LTC__Data"));
			}
		}

		[Theory]
		[InlineData("nodatamodule", "LTC_STARTVIEW_STATUS_NODATAFILE", "Red")]
		[InlineData("", "LTC_STARTVIEW_STATUS_NOWOBJ", "Red")]
		[InlineData("wobj", "LTC_STARTVIEW_STATUS_NOSETUP", "Orange")]
		[InlineData("wobj setup", "LTC_STARTVIEW_STATUS_NOTCALIBRATED", "Orange")]
		[InlineData("wobj setup calibrated noprecision", "LTC_STARTVIEW_STATUS_POSNOTFOUND", "Red")]
		[InlineData("wobj setup calibrated [-0.1,0.2,0.2]", "LTC_STARTVIEW_STATUS_PRECNEGATIVE", "Red")]
		[InlineData("wobj setup calibrated [0.1,0,0.2]", "LTC_STARTVIEW_STATUS_PRECUNREALISTIC", "Orange")]
		[InlineData("wobj setup calibrated [0.1,0.2,0.6]", "LTC_STARTVIEW_STATUS_PRECNOTOK", "Red")]
		[InlineData("wobj setup calibrated [0.1,0.2,0.3] 0.5", "LTC_STARTVIEW_STATUS_ERRCALCIFPRECOK", "Red")]
		[InlineData("wobj setup calibrated [0.1,0.2,0.5]", "LTC_STARTVIEW_STATUS_CALIBRATED", "Green")]
		public void StatusOfACalibID(string state, string statusKey, string color)
		{
			using (Pendant pendant = new Pendant())
			{
				// The state string is a list of flags: nodatamodule, wobj, setup, calibrated and
				// noprecision. A fourth word starting with [ is the measured precision, and a
				// trailing 0.5 makes the desired precision a single value.
				string[] words = state.Split(' ');
				// Only the physical sensor instance is declared, without the data module that
				// Sensor provides; the runtime test deletes LTC__S1Data after calling Sensor.
				if (words.Contains("nodatamodule"))
					Instance("SENSOR_PHYSICAL", "S1", "Task", "T_ROB1");
				else
					Sensor("S1");
				// The desired precision is normally [0.5,0.5,0.5]. Against it, [0.1,0.2,0.5] is
				// within bounds and counts as calibrated, [0.1,0.2,0.6] exceeds the third value, a
				// negative entry gives the negative status, and a 0 gives the unrealistic one.
				CalibID("S1", 1, "HasBeenSetup", words.Contains("setup") ? "TRUE" : "FALSE",
					"LastCalibrated", words.Contains("calibrated") ? "2026-12-01 10:00:00" : "",
					"DesiredPrecision", words.Contains("0.5") ? "0.5" : "[0.5,0.5,0.5]");
				if (words.Contains("wobj"))
					DefineWobj("S1", 1);
				// words[3] exists only in rows with at least four words, such as "wobj setup
				// calibrated [0.1,0.2,0.3]".
				if (words.Length > 3 && words[3].StartsWith("["))
					Data("LTC__S1_1_Precision", words[3]);
				// The sensor's data module is replaced by one that holds the work object but no
				// precision variable, which gives the position-not-found status.
				if (words.Contains("noprecision"))
					UnloadPrecision();
				ListView list = Control<ListView>(pendant.Start());
				Assert.Equal(Text(statusKey), list.Items[0].SubItems[3].Text);
				Assert.Equal(Color.FromName(color), list.Items[0].SubItems[3].ForeColor);
			}
		}

		// A data module of the sensor that holds the work object but no precision
		private static void UnloadPrecision()
		{
			// The module text is written to /Temp first, because LoadModuleFromFile takes a file
			// path. Loading it in Replace mode swaps out the module of the same name that Sensor
			// set up.
			File.WriteAllText("/Temp/LTC__S1Data.sys", "MODULE LTC__S1Data(SYSMODULE)\n  PERS wobjdata LTC__S1_1_Wobj := [FALSE,TRUE,\"\",[[500,100,200],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];\nENDMODULE\n");
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (Task task = rapid.GetTask("T_ROB1"))
				task.LoadModuleFromFile("/Temp/LTC__S1Data.sys", RapidLoadMode.Replace);
		}
	}
}
