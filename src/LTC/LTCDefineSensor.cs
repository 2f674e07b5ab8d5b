using System.IO;
using System.Text;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that defines a new sensor or changes one (its behaviour is written by its own issue).
	/// </summary>
	public class LTCDefineSensor : TpsForm
	{
		private static string TMP_DATA_MODULE_PATH = "/Temp/LTC__tmpdata.sys";

		public LTCDefineSensor() { }

		public LTCDefineSensor(string sensorName, bool createNew) { }

		/// <summary>
		/// Writes the sensor's data module LTC__[sensor]Data, holding the data of each of its calibration IDs,
		/// to HOME/LTC/LTC__[sensor]Data.sys and loads it into the sensor's task.
		/// </summary>
		public static void CreateDataModule(string sensorName, string taskName)
		{
			string moduleName = "LTC__" + sensorName + "Data";
			StringBuilder text = new StringBuilder("MODULE " + moduleName + "(SYSMODULE)\n");
			for (int n = 1; n <= LTCStartView.NUMBER_OF_CALIBS_PER_SENSOR; n++)
			{
				string id = "LTC__" + sensorName + "_" + n;
				text.Append("  PERS wobjdata " + id + "_Wobj := [FALSE,TRUE,\"\",[[0,0,0],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];\n");
				text.Append("  PERS pos " + id + "_Precision := [0,0,0];\n");
				text.Append("  PERS pos " + id + "_CalPos := [0,0,0];\n");
				text.Append("  PERS pose " + id + "_CalPose := [[0,0,0],[1,0,0,0]];\n");
				foreach (string robTarget in new string[] { "_fast2plate", "_slow2plate", "_cal_Start" })
				{
					text.Append("  PERS robtarget " + id + robTarget + " := [[0,0,0],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];\n");
				}
			}
			text.Append("ENDMODULE\n");
			File.WriteAllText(TMP_DATA_MODULE_PATH, text.ToString());

			using (Controller ctrl = new Controller())
			using (FileSystem fs = ctrl.FileSystem)
			using (Rapid rapid = ctrl.Rapid)
			using (Task task = rapid.GetTask(taskName))
			{
				string filePath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/" + moduleName + ".sys";
				fs.PutFile(TMP_DATA_MODULE_PATH, filePath);
				File.Delete(TMP_DATA_MODULE_PATH);
				task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
			}
		}
	}
}
