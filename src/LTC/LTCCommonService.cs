using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Dcl.Cfg;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// Services shared by the LTC views.
	/// </summary>
	public static class LTCCommonService
	{
		/// <summary>
		/// Cuts, without rounding, the decimals of every number in a value such as "12.34567" or "[0.12345,1,2.5]".
		/// </summary>
		public static string TruncateDecimals(string text, int decimals)
		{
			return Regex.Replace(text, @"(?<=\d)\.(\d+)", delegate(Match m)
			{
				string digits = m.Groups[1].Value;
				return decimals <= 0 ? "" : "." + digits.Substring(0, Math.Min(decimals, digits.Length));
			});
		}

		/// <summary>
		/// Deletes an instance of a configuration type; throws when it does not exist.
		/// </summary>
		public static void DeleteCfgInstance(CfgType cfgType, string instanceName)
		{
			cfgType.DeleteInstance(instanceName);
		}

		/// <summary>
		/// False while the robtarget still holds the zero position of its declaration.
		/// </summary>
		public static bool RobTargetHasValues(string taskName, string moduleName, string robTargetName)
		{
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (RapidData data = rapid.GetRapidData(taskName, moduleName, robTargetName))
			{
				Pos trans = ((RobTarget)data.Value).Trans;
				return trans.X != 0 || trans.Y != 0 || trans.Z != 0;
			}
		}

		/// <summary>
		/// ModPos: stores the active mechanical unit's current position, taken with the tool and work object, in the robtarget.
		/// </summary>
		public static void ModifyPosition(string toolName, string wobjName, string taskName, string moduleName, string robTargetName)
		{
			using (Controller ctrl = new Controller())
			using (Rapid rapid = ctrl.Rapid)
			using (MotionSystem motSys = ctrl.MotionSystem)
			using (MechanicalUnit mecU = motSys.GetActiveMechanicalUnit())
			using (RapidData data = rapid.GetRapidData(taskName, moduleName, robTargetName))
			{
				mecU.Tool = toolName;
				mecU.WorkObjectName = wobjName;
				data.Value = mecU.GetPosition(CoordinateSystemType.WorkObject);
			}
		}

		/// <summary>
		/// Switches the sensor's laser on or off: the sensor's DeviceName names a digital output.
		/// </summary>
		public static void SetSensorOn(string sensorName, bool on)
		{
			TpsResourceManager tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));
			using (Controller ctrl = new Controller())
			using (ConfigurationDatabase config = ctrl.Configuration)
			using (IOSystem ioSystem = ctrl.IOSystem)
			{
				string deviceName;
				try
				{
					deviceName = config.Read("PROC", "SENSOR_PHYSICAL", sensorName, "DeviceName");
				}
				catch (Exception)
				{
					throw new Exception(string.Format(tpsRm.GetString("LTC_COMMON_ERRSENSORNOTFOUND"), sensorName));
				}
				DigitalSignal signal = ioSystem.GetSignal(deviceName) as DigitalSignal;
				if (signal == null)
				{
					throw new Exception(string.Format(tpsRm.GetString("LTC_COMMON_ERRSIGNALNOTFOUND"), deviceName, sensorName));
				}
				signal.Value = on ? 1 : 0;
			}
		}
	}
}
