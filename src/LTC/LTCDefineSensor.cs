/*
 * Edits a sensor's SENSOR_PHYSICAL instance. For a new sensor an extra parameter holds the name,
 * which must be non-empty, short enough, a RAPID-style identifier and not already used. Every save
 * also needs a Normal RAPID task and a sensor type that has SENSOR_TYPE Dimensions. Only after all
 * checks pass is the instance created and written. For a new sensor, CreateDataModule then
 * generates its RAPID data module and loads it into the task.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that defines a new sensor (SENSOR_PHYSICAL) or changes one.
	/// </summary>
	public class LTCDefineSensor : LTCParameterListView
	{
		/// <summary>
		/// A local file: WriteAllText throws if the /Temp folder does not exist.
		/// </summary>
		private static string TMP_DATA_MODULE_PATH = "/Temp/LTC__tmpdata.sys";

		private static readonly string[] ATTRIBUTES = { "Task", "SensorType", "DeviceName", "RobTool", "UsedForTracking", "LeftLapJoint", "RightLapJoint", "ButtJoint" };
		private static readonly string[] TEXT_KEYS = { "LTC_DETAILS_TASK", "LTC_DETAILS_SENSTYPE", "LTC_DETAILS_DEVNAME", "LTC_DETAILS_ROBTOOL", "LTC_DEFSENSOR_USEDFORTRACKING", "LTC_DETAILS_LEFTLAPJOINT", "LTC_DETAILS_RIGHTLAPJOINT", "LTC_DETAILS_BUTTJOINT" };

		private string _sensorName;
		private bool _createNew;

		public LTCDefineSensor() : this(null, true) { }

		public LTCDefineSensor(string sensorName, bool createNew)
		{
			_sensorName = sensorName;
			_createNew = createNew;
			if (createNew)
			{
				Text = _tpsRm.GetString("LTC_DEFSENSOR_NEWTITLE");
				// This parameter has no attribute, so it is never written to PROC; Save reads it
				// back with ValueOf(null).
				AddParameter(null, "LTC_DEFSENSOR_NAME", "", "");
			}
			else
			{
				Text = _tpsRm.GetString("LTC_DEFSENSOR_TITLE");
				_nameLabel.Title = _tpsRm.GetString("LTC_DETAILS_SENSORNAME") + sensorName;
			}
			AddParameters("SENSOR_PHYSICAL", sensorName, ATTRIBUTES, TEXT_KEYS, null);
		}

		protected override bool Save()
		{
			// An existing sensor keeps its name; it cannot be renamed here.
			string name = _createNew ? ValueOf(null) : _sensorName;
			string task = ValueOf("Task");
			string sensorType = ValueOf("SensorType");
			if (_createNew)
			{
				if (name.Length == 0)
				{
					return Refuse(_tpsRm.GetString("LTC_DEFSENSOR_ERRNONAME"));
				}
				if (name.Length > LTCStartView.MAX_LENGTH_OF_SENSOR_NAME)
				{
					return Refuse(string.Format(_tpsRm.GetString("LTC_DEFSENSOR_ERRNAMETOOLONG"), LTCStartView.MAX_LENGTH_OF_SENSOR_NAME));
				}
				// The name becomes part of RAPID identifiers such as LTC__[name]Data, so "Laser_1"
				// passes while "1Laser" or "Laser-1" are refused.
				if (!Regex.IsMatch(name, "^[A-Za-z][A-Za-z0-9_]*$"))
				{
					return Refuse(string.Format(_tpsRm.GetString("LTC_DEFSENSOR_ERRNAMECHARS"), name));
				}
				// A name counts as taken when ReadValue gives a Task for it.
				if (ReadValue("SENSOR_PHYSICAL", name, "Task") != null)
				{
					return Refuse(string.Format(_tpsRm.GetString("LTC_DEFSENSOR_ERRNAMEEXISTS"), name));
				}
			}
			// Checked for existing sensors too, since the task may have been changed.
			if (!IsNormalTask(task))
			{
				return Refuse(string.Format(_tpsRm.GetString("LTC_DEFSENSOR_ERRTASK"), task));
			}
			if (ReadValue("SENSOR_TYPE", sensorType, "Dimensions") == null)
			{
				return Refuse(string.Format(_tpsRm.GetString("LTC_DEFSENSOR_ERRSENSORTYPE"), sensorType));
			}

			if (_createNew)
			{
				// Creation waits until every check has passed, so a refused save leaves PROC
				// unchanged.
				CreateInstance("SENSOR_PHYSICAL", name);
			}
			WriteChangedValues("SENSOR_PHYSICAL", name);
			if (_createNew)
			{
				CreateDataModule(name, task);
			}
			return true;
		}

		private bool IsNormalTask(string taskName)
		{
			try
			{
				using (Rapid rapid = _ctrl.Rapid)
				using (Task task = rapid.GetTask(taskName))
				{
					// Static and semistatic tasks are refused; a task name that does not exist
					// throws and also yields false.
					return task.TaskType == TaskType.Normal;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the sensor's data module LTC__[sensor]Data, holding the data of each of its calibration IDs,
		/// to HOME/LTC/LTC__[sensor]Data.sys and loads it into the sensor's task.
		/// </summary>
		public static void CreateDataModule(string sensorName, string taskName)
		{
			string moduleName = "LTC__" + sensorName + "Data";
			StringBuilder text = new StringBuilder("MODULE " + moduleName + "(SYSMODULE)\n");
			// Each ID n from 1 gets the same set of data, named LTC__[sensor]_[n] plus a suffix;
			// these are the names LTCRoutineView.ReadRapidData and LTCDefineCalibID.Save read and
			// write.
			for (int n = 1; n <= LTCStartView.NUMBER_OF_CALIBS_PER_SENSOR; n++)
			{
				string id = "LTC__" + sensorName + "_" + n;
				text.Append("  PERS wobjdata " + id + "_Wobj := [FALSE,TRUE,\"\",[[0,0,0],[1,0,0,0]],[[0,0,0],[1,0,0,0]]];\n");
				text.Append("  PERS pos " + id + "_Precision := [0,0,0];\n");
				text.Append("  PERS pos " + id + "_CalPos := [0,0,0];\n");
				text.Append("  PERS pose " + id + "_CalPose := [[0,0,0],[1,0,0,0]];\n");
				foreach (string robTarget in new string[] { "_fast2plate", "_slow2plate", "_cal_Start" })
				{
					// Robtargets start at a zero position, which RobTargetHasValues reads as not
					// yet taught; 9E9 fills the external axes.
					text.Append("  PERS robtarget " + id + robTarget + " := [[0,0,0],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];\n");
				}
			}
			text.Append("ENDMODULE\n");
			// Written locally first, because it reaches the controller only by PutFile; the local
			// copy is deleted once sent.
			File.WriteAllText(TMP_DATA_MODULE_PATH, text.ToString());

			using (Controller ctrl = new Controller())
			using (FileSystem fs = ctrl.FileSystem)
			using (Rapid rapid = ctrl.Rapid)
			using (Task task = rapid.GetTask(taskName))
			{
				string filePath = fs.GetEnvironmentVariableValue("HOME") + "/LTC/" + moduleName + ".sys";
				fs.PutFile(TMP_DATA_MODULE_PATH, filePath);
				File.Delete(TMP_DATA_MODULE_PATH);
				// Replace mode lets a module of the same name, from an earlier sensor definition,
				// be replaced.
				task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
			}
		}
	}
}
