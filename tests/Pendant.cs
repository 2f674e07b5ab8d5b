using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl.Cfg;
using DRAVEVIO.Robotics.Processes.LTC.Example;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using Xunit;
using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Processes.LTC.Tests
{
	/// <summary>
	/// The operator at the pendant, on a fresh stand-in controller: starts the example, presses menus,
	/// answers message boxes. Setting the controller up (PROC, data modules) goes through its API.
	/// </summary>
	public sealed class Pendant : IDisposable
	{
		/// <summary>
		/// Texts come from the same resource assembly the views use, so assertions compare against
		/// exactly what the pendant shows in the current culture.
		/// </summary>
		private static readonly ResourceManager Texts = new ResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings",
			System.Reflection.Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FlexPendantLTCTexts.dll")));

		public Form Window;
		public LTCStartView StartView;

		public Pendant()
		{
			// Every test starts from an empty controller, so PROC instances, modules and files
			// from an earlier test never show up. Tests run one at a time because they share this
			// controller.
			VirtualController.Reset();
			// Some tests write a module file to /Temp before loading it into the task.
			System.IO.Directory.CreateDirectory("/Temp");
			// HOME/LTC must exist because data module files and log files go there, as HomeFile
			// shows.
			using (Controller ctrl = new Controller())
			using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = ctrl.FileSystem)
				fs.CreateDirectory(fs.GetEnvironmentVariableValue("HOME") + "/LTC");
		}

		/// <summary>Starts the view as the example does.</summary>
		public LTCStartView Start()
		{
			Window = Program.Start();
			// Assumes the start view is the window's first control.
			StartView = (LTCStartView)Window.Controls[0];
			// Message boxes raised while starting, like the question about leftover modules, are
			// open by the time Start returns.
			Pump();
			return StartView;
		}

		public void Dispose()
		{
			// Boxes left open are disposed so they are not counted as open by the next test.
			foreach (GTPUMessageBox box in Boxes)
				box.Dispose();
			if (Window != null)
				Window.Dispose();
		}

		public static string Text(string key)
		{
			return Texts.GetString(key);
		}

		public static void Pump()
		{
			Application.DoEvents();
		}

		/// <summary>The topmost open view of that type.</summary>
		public T View<T>() where T : TpsForm
		{
			// Walks down the stack, taking the last visible child view at each level as the one on
			// top. The deepest visible match wins.
			T found = null;
			Control top = StartView;
			while (top != null)
			{
				if (top is T && top.Visible)
					found = (T)top;
				top = top.Controls.OfType<TpsForm>().Where(v => v.Visible).LastOrDefault();
			}
			Assert.True(found != null, typeof(T).Name + " is not open");
			return found;
		}

		/// <summary>Presses a menu item of the view, by its texts: "Sensor", "Delete sensor".</summary>
		public static void Press(TpsForm view, params string[] path)
		{
			// Every step must exist and be enabled, so a disabled item fails the test instead of
			// silently doing nothing. Only the last item is clicked.
			MenuItem item = view.MainMenu;
			foreach (string text in path)
			{
				item = item.MenuItems.FirstOrDefault(i => i.Text == text);
				Assert.True(item != null, "no menu item " + text);
				Assert.True(item.Enabled, text + " is disabled");
			}
			item.PerformClick();
			Pump();
		}

		public static bool IsEnabled(TpsForm view, params string[] path)
		{
			MenuItem item = view.MainMenu;
			foreach (string text in path)
			{
				// A missing item throws rather than returning false. A disabled parent returns
				// false without looking further down.
				item = item.MenuItems.First(i => i.Text == text);
				if (!item.Enabled)
					return false;
			}
			return true;
		}

		public static T Control<T>(Control view, Func<T, bool> which = null) where T : Control
		{
			// With no predicate, the first control of the type wins. If none exists, this throws.
			return All(view).OfType<T>().First(c => which == null || which(c));
		}

		private static IEnumerable<Control> All(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				// Nested views are skipped, so a lookup in the start view never finds controls of
				// a view opened over it.
				if (child is TpsForm)
					continue;
				yield return child;
				foreach (Control grandChild in All(child))
					yield return grandChild;
			}
		}

		/// <summary>Selects the row whose columns start with these texts.</summary>
		public static void Select(ListView list, params string[] columns)
		{
			for (int i = 0; i < list.Items.Count; i++)
			{
				// Only the given leading columns are compared, each for equality. Select(list,
				// "S2") takes the first row whose first column is "S2".
				if (columns.Select((c, n) => list.Items[i].SubItems[n].Text == c).All(b => b))
				{
					list.SelectedIndex = i;
					Pump();
					return;
				}
			}
			Assert.Fail("no row " + string.Join(" ", columns));
		}

		public static string[][] Rows(ListView list)
		{
			return list.Items.Select(i => i.SubItems.Select(s => s.Text).ToArray()).ToArray();
		}

		public static GTPUMessageBox[] Boxes
		{
			// OpenForms order makes the last box the newest.
			get { return Application.OpenForms.OfType<GTPUMessageBox>().Where(b => !b.IsDisposed).ToArray(); }
		}

		/// <summary>The newest open message box's text.</summary>
		public static string BoxText
		{
			// The message is the box's first Label.
			get { return Boxes.Last().Controls.OfType<Label>().First().Text; }
		}

		/// <summary>Presses a button (OK, Yes, No, Retry, Cancel) of the newest open message box; returns its text.</summary>
		public static string Answer(string button)
		{
			Assert.True(Boxes.Length > 0, "no message box is open");
			// The text is read before the click, since the click closes the box.
			string text = BoxText;
			Boxes.Last().Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
			Pump();
			return text;
		}

		// --- the controller's state

		public static string Read(string type, string instance, string attribute)
		{
			using (Controller ctrl = new Controller())
				return ctrl.Configuration.Read("PROC", type, instance, attribute);
		}

		/// <summary>Creates a PROC instance and writes its attributes (name, value, ...).</summary>
		public static void Instance(string type, string name, params string[] attributes)
		{
			// Attributes are name/value pairs, e.g. "MaxSpeed", "100". An odd count throws at the
			// last name.
			using (Cfg cfg = new Cfg())
			using (CfgDomain proc = new CfgDomain(cfg.Domains.First(d => d.ConfigUrl.EndsWith("/PROC"))))
			using (CfgType cfgType = new CfgType(proc.Types.First(t => t.Name == type)))
				cfgType.CreateInstance(name);
			// Pairs are written in order, so a name given again later overrides an earlier
			// default.
			using (Controller ctrl = new Controller())
				for (int i = 0; i < attributes.Length; i += 2)
					ctrl.Configuration.Write(attributes[i + 1], "PROC", type, name, attributes[i]);
		}

		public static bool Exists(string type, string name)
		{
			using (Cfg cfg = new Cfg())
			using (CfgDomain proc = new CfgDomain(cfg.Domains.First(d => d.ConfigUrl.EndsWith("/PROC"))))
			using (CfgType cfgType = new CfgType(proc.Types.First(t => t.Name == type)))
				return cfgType.Instances.Any(i => i.Name == name);
		}

		/// <summary>A sensor in T_ROB1 with its data module loaded.</summary>
		public static void Sensor(string name, params string[] attributes)
		{
			// These defaults come first, so attributes passed in replace them.
			Instance("SENSOR_PHYSICAL", name, new[] { "Task", "T_ROB1", "SensorType", "LaserScan3D", "DeviceName", "doLaserOn", "RobTool", "tLaser", "UsedForTracking", "1" }.Concat(attributes).ToArray());
			// The data module is made only after the PROC instance exists.
			LTCDefineSensor.CreateDataModule(name, "T_ROB1");
		}

		public static void CalibID(string sensor, int n, params string[] attributes)
		{
			// Calib IDs are named sensor, underscore, number: CalibID("S1", 2) creates "S1_2".
			Instance("SENSOR_CALIB_ID", sensor + "_" + n, new[] { "SensorName", sensor, "PlateGeometry", "1", "DesiredPrecision", "[0.5,0.5,0.5]", "NumberOfMeasurements", "10" }.Concat(attributes).ToArray());
		}

		/// <summary>The laser sensor's output.</summary>
		public static float Laser()
		{
			using (Controller ctrl = new Controller())
			using (DRAVEVIO.Robotics.Controllers.IOSystemDomain.IOSystem io = ctrl.IOSystem)
				return io.GetSignal("doLaserOn").Value;
		}

		/// <summary>The path of a file in the controller's HOME/LTC.</summary>
		public static string HomeFile(string name)
		{
			using (Controller ctrl = new Controller())
			using (DRAVEVIO.Robotics.Controllers.FileSystemDomain.FileSystem fs = ctrl.FileSystem)
				return fs.GetEnvironmentVariableValue("HOME") + "/LTC/" + name;
		}

		/// <summary>Reads a RAPID data of T_ROB1 as text.</summary>
		public static string Data(string name)
		{
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (RapidData data = rapid.GetRapidData("T_ROB1", name))
				return data.Value.ToString();
		}

		/// <summary>Writes a RAPID data of T_ROB1, as the robot program would.</summary>
		public static void Data(string name, string value)
		{
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (RapidData data = rapid.GetRapidData("T_ROB1", name))
			{
				// The current value is taken so FillFromString parses into the data's own type. It
				// is then assigned back.
				IRapidData v = data.Value;
				v.FillFromString(value);
				data.Value = v;
			}
		}

		/// <summary>A plate work object that is defined.</summary>
		public static void DefineWobj(string sensor, int n)
		{
			// The name follows LTC__<sensor>_<n>_Wobj, e.g. LTC__S1_1_Wobj, in the module that
			// Sensor loads.
			Data("LTC__" + sensor + "_" + n + "_Wobj", "[FALSE,TRUE,\"\",[[500,100,200],[1,0,0,0]],[[0,0,0],[1,0,0,0]]]");
		}
	}
}
