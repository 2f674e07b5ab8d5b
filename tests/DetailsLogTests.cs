/*
 * Tests the details view, the axis help, the log viewer and loading an old calibration, together
 * with the log file LTCLog keeps under the controller's HOME/LTC. Posts are written directly
 * through LTCLog.WriteLog, and then the views are opened from the start view's Action menu for
 * sensor S1, calib ID 1. The checks cover how numbers are cut for display, the order and layout of
 * posts in the file, the cap on their count, filtering by type, and the messages shown when the
 * log is missing or damaged.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;
using TextBox = DRAVEVIO.Robotics.Tps.Windows.Forms.TextBox;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class DetailsLogTests
	{
		/// <summary>
		/// Menu text for closing, read once from the resources and shared by several views.
		/// </summary>
		private static readonly string Close = Text("LTC_GENERAL_CLOSE");

		/// <summary>Sensor S1 with calib ID 1 whose work object is defined; starts and marks its row.</summary>
		private static LTCStartView Open(Pendant pendant, params string[] calibID)
		{
			Sensor("S1");
			// Extra attribute pairs override CalibID's defaults because they are written after
			// them.
			CalibID("S1", 1, calibID);
			DefineWobj("S1", 1);
			LTCStartView view = pendant.Start();
			Select(Control<ListView>(view), "S1", "1");
			return view;
		}

		private static void Action(LTCStartView view, string item)
		{
			Press(view, Text("LTC_STARTVIEW_MENU_ACTION"), Text(item));
		}

		private static void Log(LTCLog.LogType type, string title, string standOff = "25.6789")
		{
			// Every post gets the same status, count, precisions, look-ahead, tool and pose; only
			// the type, title and stand-off vary.
			LTCLog.WriteLog("S1", "1", type, title, "OK", "8", "[0.4,0.4,0.4]", "[0.1,0.2,0.3]", standOff, "12.3456", "tLaser", "[[1,2,3],[1,0,0,0]]");
		}

		private static string[] Titles(ListView list)
		{
			// Titles can carry trailing spaces, which are trimmed before comparing.
			return Rows(list).Select(r => r[0].TrimEnd()).ToArray();
		}

		/// <summary>A tap on a row.</summary>
		private static void Tap(ListView list, int row)
		{
			list.SelectedIndex = row;
			// OnClick is protected, so the tap is raised by reflection on the base Control;
			// setting the index alone fires no click.
			typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
			Pump();
		}

		private static string LogFile()
		{
			// Each sensor and calib ID pair has its own log file, named after both.
			return HomeFile("LTC__S1_1.log");
		}

		[Fact]
		public void ShowsDetailsAndRefreshesTheStartViewOnClose()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCStartView view = Open(pendant, "HasBeenSetup", "TRUE", "LastCalibrated", "2024-05-06", "LookAhead", "12.3456");
				// Precision and stand-off are read from the RAPID data; the stand-off is the third
				// value of CalPos.
				Data("LTC__S1_1_Precision", "[0.12345,0.2,0.3]");
				Data("LTC__S1_1_CalPos", "[0,0,25.6789]");
				Action(view, "LTC_STARTVIEW_MENU_SHOWDETAILS");
				LTCShowDetails details = pendant.View<LTCShowDetails>();
				string[][] rows = Rows(Control<ListView>(details));
				// Values are cut, not rounded: 0.12345 shows as 0.1234 with four decimals.
				Assert.Contains(new[] { Text("LTC_DETAILS_PREC"), "[0.1234,0.2,0.3]", "mm" }, rows);
				// Stand-off and look-ahead keep two decimals: 25.6789 shows as 25.67 and 12.3456
				// as 12.34.
				Assert.Contains(new[] { Text("LTC_DETAILS_STANDOFF"), "25.67", "mm" }, rows);
				Assert.Contains(new[] { Text("LTC_DETAILS_LOOKAHEAD"), "12.34", "mm" }, rows);
				Assert.Contains(new[] { Text("LTC_DETAILS_PLATEWOBJ"), Data("LTC__S1_1_Wobj") }, rows);
				Assert.Contains(new[] { Text("LTC_DETAILS_DIM"), "3" }, rows);
				TpsLabel calibrated = Control<TpsLabel>(details, l => l.Title == Text("LTC_STARTVIEW_STATUS_CALIBRATED"));
				Assert.Equal(Color.Green, calibrated.ForeColor);
				Assert.Same(TpsFont.Font12b, calibrated.Font);
				TpsLabel connection = Control<TpsLabel>(details, l => l.Title == "Not implemented");
				Assert.Equal(Color.Orange, connection.ForeColor);
				Assert.Same(TpsFont.Font10b, connection.Font);

				// A negative precision written while the details are open only shows after Close,
				// which refreshes the start view's status column.
				Data("LTC__S1_1_Precision", "[-1,0.2,0.3]");
				Press(details, Close);
				Assert.True(details.IsDisposed);
				Assert.Equal(Text("LTC_STARTVIEW_STATUS_PRECNEGATIVE"), Rows(Control<ListView>(view))[0][3]);
			}
		}

		[Fact]
		public void AxisHelpShowsThePictureAndCloses()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_SHOWDETAILS");
				LTCShowDetails details = pendant.View<LTCShowDetails>();
				Press(details, Text("LTC_AXISHELP_MENUITEM"));
				LTCAxisPictureView axis = pendant.View<LTCAxisPictureView>();
				Assert.NotNull(Control<PictureBox>(axis).Image);
				Press(axis, Close);
				Assert.True(axis.IsDisposed);
				// Closing the help brings the details view back to the top.
				Assert.Same(details, pendant.View<TpsForm>());
			}
		}

		[Fact]
		public void ShowsTheLogNewestFirstFilteredAndAPostInFull()
		{
			using (Pendant pendant = new Pendant())
			{
				while (DateTime.Now.Millisecond > 400) // the posts in one second
					Thread.Sleep(10);
				LTCLog.WriteLog("S1", "1", LTCLog.LogType.WobjModified);
				LTCLog.WriteLog("S1", "1", LTCLog.LogType.VerificationPerformed, "Verification");
				Log(LTCLog.LogType.CalibrationPerformed, "Calibration");
				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_SHOWLOG");
				LTCLog log = pendant.View<LTCLog>();
				ListView list = Control<ListView>(log);
				TextBox post = Control<TextBox>(log);
				// Newest first; the WobjModified post has no title, so its row's title is empty.
				Assert.Equal(new[] { "Calibration", "Verification", "" }, Titles(list));
				// The date column has 19 characters, down to the second and without milliseconds.
				Assert.Equal(19, Rows(list)[0][1].Length);
				Tap(list, 0);
				// The first tap only marks the row; a second tap on the marked row shows the post.
				Assert.False(post.Visible);
				Tap(list, 0);
				Assert.True(post.Visible);
				Assert.Contains("Opt TCP Stand Off: 25.6789 mm\n", post.Text);
				// The first Close hides the post and brings the list back without closing the log
				// view.
				Press(log, Close);
				Assert.True(list.Visible);
				Tap(list, 1);
				Tap(list, 1);
				Assert.Contains("Title: Verification \n", post.Text);
				Press(log, Close);

				// The filter label is the one at X 250, and it shows the name of the chosen
				// filter.
				TpsLabel filter = Control<TpsLabel>(log, l => l.Location.X == 250);
				Press(log, Text("LTC_LOG_FILTER"), Text("LTC_LOG_FILTER_VERIFICATIONS"));
				Assert.Equal(Text("LTC_LOG_FILTER_VERIFICATIONS"), filter.Title);
				Assert.Equal(new[] { "Verification" }, Titles(list));
				Press(log, Text("LTC_LOG_FILTER"), Text("LTC_LOG_FILTER_CALIBRATIONS"));
				Assert.Equal(new[] { "Calibration" }, Titles(list));
				list.SelectedIndex = 0;
				Press(log, Text("LTC_LOG_SHOW"));
				Assert.Contains("TypeName: CalibrationPerformed \n", post.Text);
				Press(log, Close);
				// The second Close, with no post open, disposes the view.
				Press(log, Close);
				Assert.True(log.IsDisposed);
			}
		}

		[Fact]
		public void DatesAPostToTheMillisecondWhateverTheCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// The list date is parsed in a fixed format, so the culture is pinned to en-US and
			// restored in finally for the tests that follow.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				using (Pendant pendant = new Pendant())
				{
					// One second of slack is needed because the shown time drops the milliseconds.
					// A post written 700 ms into a second shows that whole second, which is
					// earlier than the write.
					DateTime before = DateTime.Now.AddSeconds(-1);
					Log(LTCLog.LogType.CalibrationPerformed, "Calibration");
					LTCStartView view = Open(pendant);
					Action(view, "LTC_STARTVIEW_MENU_SHOWLOG");
					LTCLog log = pendant.View<LTCLog>();
					ListView list = Control<ListView>(log);
					Assert.InRange(DateTime.ParseExact(Rows(list)[0][1], "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture), before, DateTime.Now);
					Tap(list, 0);
					Tap(list, 0);
					// The full post adds the milliseconds after the list's date, as three digits
					// after a colon.
					Assert.Matches("Date: " + Regex.Escape(Rows(list)[0][1]) + @":\d{3} ", Control<TextBox>(log).Text);
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void WritesTheLogOnTheControllerThroughTemp()
		{
			using (new Pendant())
			{
				// With no file yet, CreateLogFile must report success and make the file exist.
				Assert.False(LTCLog.LogFileExists("S1", "1"));
				Assert.True(LTCLog.CreateLogFile("S1", "1") && LTCLog.LogFileExists("S1", "1"));
				Log(LTCLog.LogType.CalibrationPerformed, "Calibration");
				LTCLog.WriteLog("S1", "1", LTCLog.LogType.CalibrationFailed, "Failed");
				LTCLog.WriteLog("S1", "1", LTCLog.LogType.Other);
				string[] lines = File.ReadAllLines(LogFile());
				// Index 0 is the creation line, indexes 1 to 6 name the sensor and calib ID, and
				// index 7 heads the columns. Posts start at index 8.
				Assert.StartsWith("Created:", lines[0]);
				Assert.Equal(new[] { "Sensor name:S1", "Calib ID:1", "", "", "", "log messages" }, lines.Skip(1).Take(6));
				Assert.StartsWith("SeqNo\tTypeCode\tTypeName                 \tTitle", lines[7]);
				// Newest first: the third post, of type Other with code 99, comes first. Its
				// columns are padded to 5, 8, 25 and 40 characters.
				Assert.Equal(new[] { "3    ", "99      ", "Other".PadRight(25), "".PadRight(40) }, lines[8].Split('\t').Take(4));
				// The oldest post, sequence 1 with code 1, comes last, which makes 8 header lines
				// plus 3 posts, 11 lines in all.
				Assert.Equal(new[] { "1    ", "1       ", "CalibrationPerformed".PadRight(25) }, lines[10].Split('\t').Take(3));
				Assert.Equal(11, lines.Length);
				// No LTC__tmplog file may be left in /Temp after writing.
				Assert.Empty(Directory.GetFiles("/Temp", "LTC__tmplog*"));

				// Only the calibration post is returned, and its fields read back as they were
				// written.
				CalibrationStruct calibration = LTCLog.GetAllCalibrations("S1", "1").Single();
				Assert.Equal(new[] { "Calibration", "OK", "8", "[0.4,0.4,0.4]", "[0.1,0.2,0.3]", "25.6789", "12.3456", "[[1,2,3],[1,0,0,0]]", "tLaser" },
					new[] { calibration.Title, calibration.Status, calibration.NumberOfMeasurements, calibration.DesiredPrecision, calibration.PrecisionPos, calibration.StandOffPos, calibration.LookAhead, calibration.CalibrationPose, calibration.SensorTool });

				// Deleting a file that is already gone still returns true.
				Assert.True(LTCLog.DeleteLogFile("S1", "1") && !LTCLog.LogFileExists("S1", "1") && LTCLog.DeleteLogFile("S1", "1"));
				// With no file, the calibrations come back as null rather than an empty list.
				Assert.Null(LTCLog.GetAllCalibrations("S1", "1"));
				Assert.Throws<Exception>(() => LTCLog.WriteLog("S1", null, LTCLog.LogType.Other));
			}
		}

		[Fact]
		public void LoadsAnOldCalibration()
		{
			using (Pendant pendant = new Pendant())
			{
				Log(LTCLog.LogType.CalibrationPerformed, "Old");
				LTCLog.WriteLog("S1", "1", LTCLog.LogType.VerificationPerformed, "Verification");
				Log(LTCLog.LogType.CalibrationPerformed, "Newer", "30");
				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_LOADOLDCALIBRATION");
				LTCLoadOldCalibration load = pendant.View<LTCLoadOldCalibration>();
				ListView list = Control<ListView>(load);
				// The verification post is not a calibration, so only two rows are listed.
				Assert.Equal(2, list.Items.Count);
				// After the title column come the type name and then the status.
				Assert.Equal(new[] { "CalibrationPerformed", "OK" }, Rows(list)[1].Skip(1));
				Press(load, Text("LTC_GENERAL_OK"));
				Assert.Equal(Text("LTC_LOADCAL_NOCALSELECTED"), Answer("OK"));

				TextBox details = Control<TextBox>(load, t => t.Location.Y == 75);
				// Row 1 is the older post, Old, whose stand-off 25.6789 shows cut to 25.67. The
				// list and GetAllCalibrations are both newest first, so index 1 is the same post
				// in each.
				list.SelectedIndex = 1;
				Press(load, Text("LTC_LOADCAL_SHOWDETAILS"));
				Assert.True(details.Visible);
				Assert.Contains(string.Format(Text("LTC_CALIB_DETAILS_STANDOFF"), "25.67"), details.Text);
				Press(load, Text("VIEWRDA_TXT_CMDCLOSE"));
				Assert.False(details.Visible);
				string date = LTCLog.GetAllCalibrations("S1", "1")[1].DateAndTime;
				Press(load, Text("LTC_GENERAL_OK"));
				// Loading first asks a question and then reports success; both boxes are answered
				// with OK.
				Assert.Equal(Text("LTC_LOADCAL_LOADQUESTION_TXT"), Answer("OK"));
				Assert.Equal(Text("LTC_LOADCAL_SUCCESS_TXT"), Answer("OK"));
				Assert.True(load.IsDisposed);

				// Loading writes the post's date as LastCalibrated, together with its look-ahead,
				// count and precision; MaxSpeed reads 0.
				Assert.Equal(new[] { date, "12.3456", "0", "8", "[0.4,0.4,0.4]" },
					new[] { "LastCalibrated", "LookAhead", "MaxSpeed", "NumberOfMeasurements", "DesiredPrecision" }.Select(a => Read("SENSOR_CALIB_ID", "S1_1", a)));
				Assert.Equal("[0.1,0.2,0.3]", Data("LTC__S1_1_Precision"));
				// The stand-off goes back as the third value of CalPos.
				Assert.Equal("[0,0,25.6789]", Data("LTC__S1_1_CalPos"));
				Assert.Equal("[[1,2,3],[1,0,0,0]]", Data("LTC__S1_1_CalPose"));
				// The load is logged as post 4 with code 22, placed at the top of the posts.
				Assert.StartsWith("4    \t22      \tOldCalibrationLoaded", File.ReadAllLines(LogFile())[8]);
			}
		}

		[Fact]
		public void LoadingThatFailsLogsNoLoad()
		{
			using (Pendant pendant = new Pendant())
			{
				Log(LTCLog.LogType.CalibrationPerformed, "Old");
				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_LOADOLDCALIBRATION");
				LTCLoadOldCalibration load = pendant.View<LTCLoadOldCalibration>();
				Control<ListView>(load).SelectedIndex = 0;
				Press(load, Text("LTC_GENERAL_OK"));
				// The sensor's data module is deleted while the load question is open, so the load
				// that follows cannot write the RAPID data.
				using (DRAVEVIO.Robotics.Controllers.Controller ctrl = new DRAVEVIO.Robotics.Controllers.Controller())
				using (DRAVEVIO.Robotics.Controllers.RapidDomain.Rapid rapid = ctrl.Rapid)
				using (DRAVEVIO.Robotics.Controllers.RapidDomain.Task task = rapid.GetTask("T_ROB1"))
					task.GetModule("LTC__S1Data").Delete();
				// This answers the load question; the failure and its cause then follow as two
				// boxes.
				Answer("OK");
				Assert.Equal(Text("LTC_LOADCAL_FAILED_TXT"), Answer("OK"));
				Assert.Equal(Text("LTC_LOADCAL_RAPIDVARSFAILED"), Answer("OK"));
				Assert.DoesNotContain("OldCalibrationLoaded", File.ReadAllText(LogFile()));
			}
		}

		[Fact]
		public void TruncateDecimalsCutsEveryNumberWithoutRounding()
		{
			// Digits past the given count are dropped, never rounded: 12.34567 cut to 2 decimals
			// gives 12.34.
			Assert.Equal("12.34", LTCCommonService.TruncateDecimals("12.34567", 2));
			Assert.Equal("[0.1234,1,2.5]", LTCCommonService.TruncateDecimals("[0.12345,1,2.5]", 4));
			// With 0 decimals the point goes too, and -1.999 becomes -1, not -2.
			Assert.Equal("-1", LTCCommonService.TruncateDecimals("-1.999", 0));
			// Nested brackets are handled, and -0.05 cut to one decimal keeps its sign as -0.0.
			Assert.Equal("[[1.9,-0.0],[1,0,0,0]]", LTCCommonService.TruncateDecimals("[[1.99,-0.05],[1,0,0,0]]", 1));
		}

		[Fact]
		public void KeepsTheNewestPostsUpToTheMaximum()
		{
			using (new Pendant())
			{
				// Writes one post more than the maximum, numbered 1 to MAX + 1.
				for (int i = 0; i <= LTCLog.MAX_NUMBER_OF_POSTS_IN_LOG; i++)
					LTCLog.WriteLog("S1", "1", LTCLog.LogType.Other);
				string[] posts = File.ReadAllLines(LogFile()).Skip(8).ToArray();
				Assert.Equal(LTCLog.MAX_NUMBER_OF_POSTS_IN_LOG, posts.Length);
				Assert.StartsWith((LTCLog.MAX_NUMBER_OF_POSTS_IN_LOG + 1) + " ", posts.First());
				// The oldest post, number 1, is dropped, and the newest, MAX + 1, comes first.
				Assert.StartsWith("2 ", posts.Last());
			}
		}

		[Fact]
		public void FiltersAndLoadOnlyTakeTheirTypeCodes()
		{
			using (Pendant pendant = new Pendant())
			{
				foreach (LTCLog.LogType type in Enum.GetValues(typeof(LTCLog.LogType)))
					LTCLog.WriteLog("S1", "1", type, type.ToString());
				// Only CalibrationPerformed counts as a calibration to load; aborted and failed
				// calibrations do not.
				Assert.Equal(new[] { LTCLog.LogType.CalibrationPerformed }, LTCLog.GetAllCalibrations("S1", "1").Select(c => c.LogPostType).ToArray());
				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_SHOWLOG");
				LTCLog log = pendant.View<LTCLog>();
				ListView list = Control<ListView>(log);
				// Unfiltered, the list shows every post written, ten rows.
				Assert.Equal(10, list.Items.Count);
				Press(log, Text("LTC_LOG_FILTER"), Text("LTC_LOG_FILTER_CALIBRATIONS"));
				Assert.Equal(new[] { "CalibrationAborted", "CalibrationFailed", "CalibrationPerformed" }, Titles(list));
				Press(log, Text("LTC_LOG_FILTER"), Text("LTC_LOG_FILTER_VERIFICATIONS"));
				Assert.Equal(new[] { "VerificationFailed", "VerificationPerformed" }, Titles(list));
			}
		}

		[Fact]
		public void SaysSoWhenThereIsNoLogOrNoCalibrationInIt()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_SHOWLOG");
				// With no log file, the view reports it and opens with an empty list.
				Assert.Equal(Text("LTC_LOG_ERRLOADLOGFILE"), Answer("OK"));
				Assert.Empty(Control<ListView>(pendant.View<LTCLog>()).Items);
				Press(pendant.View<LTCLog>(), Close);

				// The row is marked again before each action on the start view.
				Select(Control<ListView>(view), "S1", "1");
				Action(view, "LTC_STARTVIEW_MENU_LOADOLDCALIBRATION");
				Assert.Equal(Text("LTC_LOADCAL_ERRGETCALS_TXT"), Answer("OK"));
				Press(pendant.View<LTCLoadOldCalibration>(), Text("LTC_GENERAL_CANCEL"));

				LTCLog.WriteLog("S1", "1", LTCLog.LogType.CalibrationFailed, "Failed");
				Select(Control<ListView>(view), "S1", "1");
				Action(view, "LTC_STARTVIEW_MENU_LOADOLDCALIBRATION");
				// A log holding only a failed calibration can be read but offers nothing to load.
				Assert.Equal(Text("LTC_LOADCAL_NOCALS_TXT"), Answer("OK"));
				Assert.Empty(Control<ListView>(pendant.View<LTCLoadOldCalibration>()).Items);
			}
		}

		[Fact]
		public void SaysSoWhenAPostInTheLogIsDamaged()
		{
			using (Pendant pendant = new Pendant())
			{
				Log(LTCLog.LogType.CalibrationPerformed, "Calibration");
				Log(LTCLog.LogType.VerificationPerformed, "Verification");
				string[] lines = File.ReadAllLines(LogFile());
				// The newest post, Verification, loses every column after its sixth.
				lines[8] = string.Join("\t", lines[8].Split('\t').Take(6)); // cut after its status
				string[] columns = lines[9].Split('\t');
				// The older Calibration post gets a date written in a different format from the
				// log's own.
				columns[4] = "1/2/2026 3:04";
				lines[9] = string.Join("\t", columns);
				File.WriteAllLines(LogFile(), lines);

				LTCStartView view = Open(pendant);
				Action(view, "LTC_STARTVIEW_MENU_SHOWLOG");
				Assert.StartsWith(Text("LTC_LOG_ERRREADLOGFILE"), Answer("OK"));
				LTCLog log = pendant.View<LTCLog>();
				ListView list = Control<ListView>(log);
				// The post with the foreign date is dropped with a read error, while the cut post
				// is still listed.
				Assert.Equal(new[] { "Verification" }, Titles(list));
				Tap(list, 0);
				Tap(list, 0);
				// Showing the cut post gives the read error both as a box and as the post's text.
				Assert.StartsWith(Text("LTC_LOG_ERRREADLOGFILE"), Answer("OK"));
				Assert.StartsWith(Text("LTC_LOG_ERRREADLOGFILE"), Control<TextBox>(log).Text);
				Press(log, Close);
				// One more box is open at this point, and it is answered before the view closes.
				Answer("OK");
				Press(log, Close);

				Select(Control<ListView>(view), "S1", "1");
				Action(view, "LTC_STARTVIEW_MENU_LOADOLDCALIBRATION");
				// The damaged calibration post makes reading the calibrations fail.
				Assert.StartsWith(Text("LTC_LOADCAL_ERRGETCALS_TXT"), Answer("OK"));
			}
		}
	}
}
