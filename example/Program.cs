using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Taf;

namespace DRAVEVIO.Robotics.Processes.LTC.Example
{
	/// <summary>
	/// Does the teach pendant framework's part, and no more: loads TpsViewLTC.dll, creates the view named by its
	/// TacStartPanelInfo attribute, installs and activates it, and shows it in a 640x480 window.
	/// </summary>
	public class Program : ITpsViewLaunchServices
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(Start());
		}

		public static Form Start()
		{
			// The pendant's local folder for temporary files
			Directory.CreateDirectory("/Temp");

			string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
			TacStartPanelInfoAttribute info = null;
			foreach (Type type in Assembly.LoadFrom(Path.Combine(folder, "TpsViewLTC.dll")).GetTypes())
			{
				if (info == null)
					info = (TacStartPanelInfoAttribute)Attribute.GetCustomAttribute(type, typeof(TacStartPanelInfoAttribute));
			}
			Control view = (Control)Assembly.LoadFrom(Path.Combine(folder, info.AssemblyName)).CreateInstance(info.TypeName);

			Form window = new Form();
			window.Text = info.Text;
			window.ClientSize = new Size(640, 480);
			view.Location = new Point(0, 45);
			window.Controls.Add(view);
			((ITacSetup)view).Install(new Program(), null);
			((ITacActivation)view).Activate();
			window.Show();
			return window;
		}

		/// <summary>The pendant's standard views are not part of this example.</summary>
		public bool LaunchView(FpStandardView view, object initData, bool forceNew, out object viewObject)
		{
			viewObject = null;
			return false;
		}
	}
}
