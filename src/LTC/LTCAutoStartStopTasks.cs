using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// Checks that the RAPID program may be started from a view: the program is stopped and the task is enabled.
	/// </summary>
	public class LTCAutoStartStopTasks : IDisposable
	{
		private TpsForm _owner;
		private MessageBoxEventHandler _retryCallback;
		private Controller _ctrl;
		private Rapid _rapid;
		private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

		public LTCAutoStartStopTasks(TpsForm owner, MessageBoxEventHandler retryCallback)
		{
			_owner = owner;
			_retryCallback = retryCallback;
			_ctrl = new Controller();
			_rapid = _ctrl.Rapid;
		}

		/// <summary>
		/// When the RAPID program is running, or the task is not enabled, says so in a Retry/Cancel box
		/// whose answer goes to the retry callback, and returns true; otherwise returns false.
		/// </summary>
		public bool ShowMessageBoxWhenInvalidCondition(string taskName)
		{
			string text = null;
			if (_rapid.ExecutionStatus == ExecutionStatus.Running)
			{
				text = _tpsRm.GetString("LTC_AUTOSTARTSTOP_PROGRAMRUNNING_TXT");
			}
			else
			{
				using (Task task = _rapid.GetTask(taskName))
				{
					if (!task.Enabled)
					{
						text = string.Format(_tpsRm.GetString("LTC_AUTOSTARTSTOP_TASKNOTENABLED_TXT"), taskName);
					}
				}
			}
			if (text == null)
			{
				return false;
			}
			GTPUMessageBox.Show(_owner, _retryCallback, text, _tpsRm.GetString("LTC_AUTOSTARTSTOP_TITLE"), MessageBoxIcon.Warning, MessageBoxButtons.RetryCancel);
			return true;
		}

		public void Dispose()
		{
			if (_rapid != null)
			{
				_rapid.Dispose();
				_rapid = null;
			}
			if (_ctrl != null)
			{
				_ctrl.Dispose();
				_ctrl = null;
			}
		}
	}
}
