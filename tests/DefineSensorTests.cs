/*
 * Creates and edits sensors through the define-sensor view, entering each value through the number
 * pad. A new sensor gets a PROC instance and a loaded data module. A refused entry leaves a
 * message box and writes nothing. Enter is shared with the calib ID tests.
 */
using System.Linq;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using static DRAVEVIO.Robotics.Processes.LTC.Tests.Pendant;
using TextBox = System.Windows.Forms.TextBox;

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	public class DefineSensorTests
	{
		[Fact]
		public void NewSensorIsListedWithItsDataModule()
		{
			using (Pendant pendant = new Pendant())
			{
				LTCStartView view = pendant.Start();
				Press(view, "Sensor", "New");
				Enter(pendant, "OK", "LTC_DEFSENSOR_NAME", "WeldingLaser14", "LTC_DETAILS_TASK", "T_ROB1", "LTC_DETAILS_SENSTYPE", "LaserScan3D", "LTC_DETAILS_ROBTOOL", "tLaser");
				Press(pendant.View<LTCDefineSensor>(), "OK");
				ListView list = Control<ListView>(view);
				// The calib ID column stays empty and the status says there is no calib ID yet.
				Assert.Equal(new[] { "WeldingLaser14", "", "T_ROB1", Text("LTC_STARTVIEW_NOCALIBID") }, Rows(list).Single());
				Assert.Equal("tLaser", Read("SENSOR_PHYSICAL", "WeldingLaser14", "RobTool"));
				// The loaded data module already holds LTC__WeldingLaser14_3_Precision, which
				// reads as zeros.
				Assert.Equal("[0,0,0]", Data("LTC__WeldingLaser14_3_Precision"));
				Select(list, "WeldingLaser14");
				Assert.True(IsEnabled(view, "Calib ID", Text("LTC_STARTVIEW_NEWCALIBID") + "1..."));
			}
		}

		[Fact]
		public void DefineSensorWritesTheChangedValueButNotOnCancel()
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				LTCStartView view = pendant.Start();
				Select(Control<ListView>(view), "S1");
				Press(view, "Sensor", "Define");
				// Cancel on the pad drops the entry, so the list still shows tLaser.
				Enter(pendant, "Cancel", "LTC_DETAILS_ROBTOOL", "tWeld");
				Assert.Contains(new[] { Text("LTC_DETAILS_ROBTOOL"), "tLaser", "" }, Rows(Control<ListView>(pendant.View<LTCDefineSensor>())));
				Enter(pendant, "OK", "LTC_DETAILS_ROBTOOL", "tWeld");
				// Cancelling the view after the pad accepted an entry writes nothing to PROC
				// either.
				Press(pendant.View<LTCDefineSensor>(), "Cancel");
				Assert.Equal("tLaser", Read("SENSOR_PHYSICAL", "S1", "RobTool"));

				Select(Control<ListView>(view), "S1");
				Press(view, "Sensor", "Define");
				Enter(pendant, "OK", "LTC_DETAILS_ROBTOOL", "tWeld");
				Press(pendant.View<LTCDefineSensor>(), "OK");
				Assert.Equal("tWeld", Read("SENSOR_PHYSICAL", "S1", "RobTool"));
			}
		}

		[Theory]
		[InlineData("", "T_ROB1", "LaserScan3D", "LTC_DEFSENSOR_ERRNONAME", "")]
		[InlineData("WeldingLaser15x", "T_ROB1", "LaserScan3D", "LTC_DEFSENSOR_ERRNAMETOOLONG", "14")]
		[InlineData("Laser 1", "T_ROB1", "LaserScan3D", "LTC_DEFSENSOR_ERRNAMECHARS", "Laser 1")]
		[InlineData("S1", "T_ROB1", "LaserScan3D", "LTC_DEFSENSOR_ERRNAMEEXISTS", "S1")]
		[InlineData("S2", "T_NONE", "LaserScan3D", "LTC_DEFSENSOR_ERRTASK", "T_NONE")]
		[InlineData("S2", "T_ROB1", "Laser9", "LTC_DEFSENSOR_ERRSENSORTYPE", "Laser9")]
		public void NewSensorRefusesAndWritesNothing(string name, string task, string sensorType, string key, string arg)
		{
			using (Pendant pendant = new Pendant())
			{
				Sensor("S1");
				LTCStartView view = pendant.Start();
				Press(view, "Sensor", "New");
				Enter(pendant, "OK", "LTC_DEFSENSOR_NAME", name, "LTC_DETAILS_TASK", task, "LTC_DETAILS_SENSTYPE", sensorType, "LTC_DETAILS_ROBTOOL", "tNew");
				Press(pendant.View<LTCDefineSensor>(), "OK");
				Assert.Equal(string.Format(Text(key), arg), Answer("OK"));
				// Only S1, which existed before, is found; no refused name gets an instance.
				Assert.Equal(name == "S1", Exists("SENSOR_PHYSICAL", name));
				// The existing S1 keeps its tool, so tNew was not written over it.
				Assert.Equal("tLaser", Read("SENSOR_PHYSICAL", "S1", "RobTool"));
				// The define view stays open after a refusal; View fails the test if it has gone.
				pendant.View<LTCDefineSensor>();
			}
		}

		/// <summary>Chooses each parameter (by its text key) of the open parameter view, types the value in the number pad and presses OK or Cancel.</summary>
		internal static void Enter(Pendant pendant, string button, params string[] keysAndValues)
		{
			// Values come in key and value pairs, so an odd count fails on the index i + 1.
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				// Keys are resource keys; each is turned into the visible parameter title before
				// its row is looked up.
				Select(Control<ListView>(pendant.View<LTCParameterListView>()), Text(keysAndValues[i]));
				LTCNumberInputPad pad = pendant.View<LTCNumberInputPad>();
				Control<TextBox>(pad).Text = keysAndValues[i + 1];
				// The button belongs to the pad, so Cancel only drops this one value and the loop
				// goes on with the next pair.
				Press(pad, button);
			}
		}
	}
}
