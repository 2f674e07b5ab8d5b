/*
 * Shows a fixed help picture of the sensor's axes, taken from the pendant's image resources and
 * zoomed to fit, with one Close menu item that closes the view.
 */
using System;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// View that shows the sensor's axis picture.
	/// </summary>
	public class LTCAxisPictureView : TpsForm
	{
		private PictureBox _axisPictureBox;
		private MenuItem _closeMenuItem;

		private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

		public LTCAxisPictureView()
		{
			InitializeComponent();
			_closeMenuItem.Click += new EventHandler(_closeMenuItem_Click);
		}

		private void _closeMenuItem_Click(object sender, EventArgs e)
		{
			CloseMe();
		}

		/// <summary>
		/// Only an explicit dispose unhooks Close and releases the loaded image; the IsDisposed
		/// check makes a second call do nothing, and the finally block still runs the base disposal
		/// if a step throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				try
				{
					if (disposing)
					{
						_closeMenuItem.Click -= new EventHandler(_closeMenuItem_Click);
						if (_axisPictureBox.Image != null)
						{
							_axisPictureBox.Image.Dispose();
							_axisPictureBox.Image = null;
						}
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._axisPictureBox = new DRAVEVIO.Robotics.Tps.Windows.Forms.PictureBox();
			this._closeMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// _axisPictureBox
			// 
			this._axisPictureBox.Image = new TpsResourceManager().GetImage("LTCAxisPicture.gif");
			this._axisPictureBox.Location = new System.Drawing.Point(0, 27);
			this._axisPictureBox.Size = new System.Drawing.Size(640, 320);
			this._axisPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// _closeMenuItem
			// 
			this._closeMenuItem.Checked = false;
			this._closeMenuItem.DockToRight = true;
			this._closeMenuItem.Enabled = true;
			this._closeMenuItem.Image = null;
			this._closeMenuItem.ImageSelected = null;
			this._closeMenuItem.Index = 0;
			this._closeMenuItem.Pressed = false;
			this._closeMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CLOSE");
			this._closeMenuItem.Toggle = false;
			this._closeMenuItem.Width = 128;
			// 
			// LTCAxisPictureView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._axisPictureBox);
			this.MainMenu.MenuItems.Add(this._closeMenuItem);
			this.Size = new System.Drawing.Size(640, 390);
			this.Text = _tpsRm.GetString("LTC_AXISHELP_TITLE");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
