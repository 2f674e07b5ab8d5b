namespace DRAVEVIO.Robotics.Processes.LTC
{
	partial class LTCStartView
	{
		private void InitializeComponent() 
		{
			this._sensorMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._defineSensorMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._deleteSensorMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._newSensorMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._calibIDMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._defineCalibIDMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._deleteCalibIDMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._actionMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._loadOldCalibrationMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._calibrationSetupMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._calibrateMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._verifyMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._runTimeMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._separatorMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._separatorMenuItem2 = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._showDetailsMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._showLogMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._calibrationListView = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
			this._sensorNameColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._calibIDColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._taskColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._statusColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._textLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this._refreshMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// _sensorMenuItem
			// 
			this._sensorMenuItem.Checked = false;
			this._sensorMenuItem.DockToRight = false;
			this._sensorMenuItem.Enabled = true;
			this._sensorMenuItem.Image = null;
			this._sensorMenuItem.ImageSelected = null;
			this._sensorMenuItem.Index = 0;
			this._sensorMenuItem.MenuItems.Add(this._defineSensorMenuItem);
			this._sensorMenuItem.MenuItems.Add(this._deleteSensorMenuItem);
			this._sensorMenuItem.MenuItems.Add(this._newSensorMenuItem);
			this._sensorMenuItem.Pressed = false;
			this._sensorMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_SENSOR");
			this._sensorMenuItem.Width = 128;
			// 
			// _defineSensorMenuItem
			// 
			this._defineSensorMenuItem.Checked = false;
			this._defineSensorMenuItem.DockToRight = false;
			this._defineSensorMenuItem.Enabled = true;
			this._defineSensorMenuItem.Image = null;
			this._defineSensorMenuItem.ImageSelected = null;
			this._defineSensorMenuItem.Index = 0;
			this._defineSensorMenuItem.Pressed = false;
			this._defineSensorMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_DEFINESENSOR");
			this._defineSensorMenuItem.Toggle = false;
			this._defineSensorMenuItem.Width = 128;
			// 
			// _deleteSensorMenuItem
			// 
			this._deleteSensorMenuItem.Checked = false;
			this._deleteSensorMenuItem.DockToRight = false;
			this._deleteSensorMenuItem.Enabled = true;
			this._deleteSensorMenuItem.Image = null;
			this._deleteSensorMenuItem.ImageSelected = null;
			this._deleteSensorMenuItem.Index = 1;
			this._deleteSensorMenuItem.Pressed = false;
			this._deleteSensorMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_DELETESENSOR");
			this._deleteSensorMenuItem.Toggle = false;
			this._deleteSensorMenuItem.Width = 128;
			// 
			// _newSensorMenuItem
			// 
			this._newSensorMenuItem.Checked = false;
			this._newSensorMenuItem.DockToRight = false;
			this._newSensorMenuItem.Enabled = true;
			this._newSensorMenuItem.Image = null;
			this._newSensorMenuItem.ImageSelected = null;
			this._newSensorMenuItem.Index = 2;
			this._newSensorMenuItem.Pressed = false;
			this._newSensorMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_NEWSENSOR");
			this._newSensorMenuItem.Toggle = false;
			this._newSensorMenuItem.Width = 128;
			// 
			// _calibIDMenuItem
			// 
			this._calibIDMenuItem.Checked = false;
			this._calibIDMenuItem.DockToRight = false;
			this._calibIDMenuItem.Enabled = true;
			this._calibIDMenuItem.Image = null;
			this._calibIDMenuItem.ImageSelected = null;
			this._calibIDMenuItem.Index = 1;
			this._calibIDMenuItem.MenuItems.Add(this._defineCalibIDMenuItem);
			this._calibIDMenuItem.MenuItems.Add(this._deleteCalibIDMenuItem);
			this._calibIDMenuItem.Pressed = false;
			this._calibIDMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_CALIBID");
			this._calibIDMenuItem.Width = 128;
			// 
			// _defineCalibIDMenuItem
			// 
			this._defineCalibIDMenuItem.Checked = false;
			this._defineCalibIDMenuItem.DockToRight = false;
			this._defineCalibIDMenuItem.Enabled = true;
			this._defineCalibIDMenuItem.Image = null;
			this._defineCalibIDMenuItem.ImageSelected = null;
			this._defineCalibIDMenuItem.Index = 0;
			this._defineCalibIDMenuItem.Pressed = false;
			this._defineCalibIDMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_DEFINECALIBID");
			this._defineCalibIDMenuItem.Toggle = false;
			this._defineCalibIDMenuItem.Width = 128;
			// 
			// _deleteCalibIDMenuItem
			// 
			this._deleteCalibIDMenuItem.Checked = false;
			this._deleteCalibIDMenuItem.DockToRight = false;
			this._deleteCalibIDMenuItem.Enabled = true;
			this._deleteCalibIDMenuItem.Image = null;
			this._deleteCalibIDMenuItem.ImageSelected = null;
			this._deleteCalibIDMenuItem.Index = 1;
			this._deleteCalibIDMenuItem.Pressed = false;
			this._deleteCalibIDMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_DELETECALIBID");
			this._deleteCalibIDMenuItem.Toggle = false;
			this._deleteCalibIDMenuItem.Width = 128;
			// 
			// _actionMenuItem
			// 
			this._actionMenuItem.Checked = false;
			this._actionMenuItem.DockToRight = true;
			this._actionMenuItem.Enabled = true;
			this._actionMenuItem.Image = null;
			this._actionMenuItem.ImageSelected = null;
			this._actionMenuItem.Index = 3;
			this._actionMenuItem.MenuItems.Add(this._loadOldCalibrationMenuItem);
			this._actionMenuItem.MenuItems.Add(this._calibrationSetupMenuItem);
			this._actionMenuItem.MenuItems.Add(this._calibrateMenuItem);
			this._actionMenuItem.MenuItems.Add(this._verifyMenuItem);
			this._actionMenuItem.MenuItems.Add(this._separatorMenuItem);
			this._actionMenuItem.MenuItems.Add(this._runTimeMenuItem);
			this._actionMenuItem.MenuItems.Add(this._separatorMenuItem2);
			this._actionMenuItem.MenuItems.Add(this._showDetailsMenuItem);
			this._actionMenuItem.MenuItems.Add(this._showLogMenuItem);
			this._actionMenuItem.Pressed = false;
			this._actionMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_ACTION");
			this._actionMenuItem.Width = 128;
			// 
			// _loadOldCalibrationMenuItem
			// 
			this._loadOldCalibrationMenuItem.Checked = false;
			this._loadOldCalibrationMenuItem.DockToRight = false;
			this._loadOldCalibrationMenuItem.Enabled = true;
			this._loadOldCalibrationMenuItem.Image = null;
			this._loadOldCalibrationMenuItem.ImageSelected = null;
			this._loadOldCalibrationMenuItem.Index = 0;
			this._loadOldCalibrationMenuItem.Pressed = false;
			this._loadOldCalibrationMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_LOADOLDCALIBRATION");
			this._loadOldCalibrationMenuItem.Toggle = false;
			this._loadOldCalibrationMenuItem.Width = 128;
			// 
			// _calibrationSetupMenuItem
			// 
			this._calibrationSetupMenuItem.Checked = false;
			this._calibrationSetupMenuItem.DockToRight = false;
			this._calibrationSetupMenuItem.Enabled = true;
			this._calibrationSetupMenuItem.Image = null;
			this._calibrationSetupMenuItem.ImageSelected = null;
			this._calibrationSetupMenuItem.Index = 1;
			this._calibrationSetupMenuItem.Pressed = false;
			this._calibrationSetupMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_CALSETUP");
			this._calibrationSetupMenuItem.Toggle = false;
			this._calibrationSetupMenuItem.Width = 128;
			// 
			// _calibrateMenuItem
			// 
			this._calibrateMenuItem.Checked = false;
			this._calibrateMenuItem.DockToRight = false;
			this._calibrateMenuItem.Enabled = true;
			this._calibrateMenuItem.Image = null;
			this._calibrateMenuItem.ImageSelected = null;
			this._calibrateMenuItem.Index = 2;
			this._calibrateMenuItem.Pressed = false;
			this._calibrateMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_CALIBRATE");
			this._calibrateMenuItem.Toggle = false;
			this._calibrateMenuItem.Width = 128;
			// 
			// _verifyMenuItem
			// 
			this._verifyMenuItem.Checked = false;
			this._verifyMenuItem.DockToRight = false;
			this._verifyMenuItem.Enabled = true;
			this._verifyMenuItem.Image = null;
			this._verifyMenuItem.ImageSelected = null;
			this._verifyMenuItem.Index = 3;
			this._verifyMenuItem.Pressed = false;
			this._verifyMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_VERIFY");
			this._verifyMenuItem.Toggle = false;
			this._verifyMenuItem.Width = 128;
			// 
			// _separatorMenuItem
			// 
			this._separatorMenuItem.Checked = false;
			this._separatorMenuItem.DockToRight = false;
			this._separatorMenuItem.Enabled = true;
			this._separatorMenuItem.Image = null;
			this._separatorMenuItem.ImageSelected = null;
			this._separatorMenuItem.Index = 4;
			this._separatorMenuItem.Pressed = false;
			this._separatorMenuItem.Text = "-";
			this._separatorMenuItem.Width = 128;
			// 
			// _runTimeMenuItem
			// 
			this._runTimeMenuItem.Checked = false;
			this._runTimeMenuItem.DockToRight = false;
			this._runTimeMenuItem.Enabled = true;
			this._runTimeMenuItem.Image = null;
			this._runTimeMenuItem.ImageSelected = null;
			this._runTimeMenuItem.Index = 5;
			this._runTimeMenuItem.Pressed = false;
			this._runTimeMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_RUNTIME");
			this._runTimeMenuItem.Toggle = false;
			this._runTimeMenuItem.Width = 128;
			// 
			// _separatorMenuItem2
			// 
			this._separatorMenuItem2.Checked = false;
			this._separatorMenuItem2.DockToRight = false;
			this._separatorMenuItem2.Enabled = true;
			this._separatorMenuItem2.Image = null;
			this._separatorMenuItem2.ImageSelected = null;
			this._separatorMenuItem2.Index = 6;
			this._separatorMenuItem2.Pressed = false;
			this._separatorMenuItem2.Text = "-";
			this._separatorMenuItem2.Width = 128;
			// 
			// _showDetailsMenuItem
			// 
			this._showDetailsMenuItem.Checked = false;
			this._showDetailsMenuItem.DockToRight = false;
			this._showDetailsMenuItem.Enabled = true;
			this._showDetailsMenuItem.Image = null;
			this._showDetailsMenuItem.ImageSelected = null;
			this._showDetailsMenuItem.Index = 7;
			this._showDetailsMenuItem.Pressed = false;
			this._showDetailsMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_SHOWDETAILS");
			this._showDetailsMenuItem.Toggle = false;
			this._showDetailsMenuItem.Width = 128;
			// 
			// _showLogMenuItem
			// 
			this._showLogMenuItem.Checked = false;
			this._showLogMenuItem.DockToRight = false;
			this._showLogMenuItem.Enabled = true;
			this._showLogMenuItem.Image = null;
			this._showLogMenuItem.ImageSelected = null;
			this._showLogMenuItem.Index = 8;
			this._showLogMenuItem.Pressed = false;
			this._showLogMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_SHOWLOG");
			this._showLogMenuItem.Toggle = false;
			this._showLogMenuItem.Width = 128;
			// 
			// _calibrationListView
			// 
			this._calibrationListView.BackColor = System.Drawing.Color.White;
			this._calibrationListView.BorderSize = 1;
			this._calibrationListView.CheckBoxes = false;
			this._calibrationListView.Columns.Add(this._sensorNameColumnHeader);
			this._calibrationListView.Columns.Add(this._calibIDColumnHeader);
			this._calibrationListView.Columns.Add(this._taskColumnHeader);
			this._calibrationListView.Columns.Add(this._statusColumnHeader);

			this._calibrationListView.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._calibrationListView.ForeColor = System.Drawing.Color.Black;
			this._calibrationListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			this._calibrationListView.ItemHeigth = -1;
			this._calibrationListView.LargeImageList = null;
			this._calibrationListView.ListViewItemSorter = null;
			this._calibrationListView.Location = new System.Drawing.Point(0, 100);
			this._calibrationListView.MultiSelect = false;
			this._calibrationListView.Scrollable = true;
			this._calibrationListView.SelectedIndex = -1;
			this._calibrationListView.SelectionEnabledOverScrollbuttons = false;
			this._calibrationListView.ShowNumberOfItems = true;
			this._calibrationListView.ShowSelection = true;
			this._calibrationListView.Size = new System.Drawing.Size(640, 247);
			this._calibrationListView.SmallImageList = null;
			this._calibrationListView.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
			this._calibrationListView.SubItemsImageList = null;
			this._calibrationListView.TabIndex = 2;
			this._calibrationListView.View = System.Windows.Forms.View.Details;
			this._calibrationListView.Zoomable = false;
			// 
			// _sensorNameColumnHeader
			// 
			this._sensorNameColumnHeader.HeaderSorter = null;
			this._sensorNameColumnHeader.Text = _tpsRm.GetString("LTC_STARTVIEW_COLUMNS_SENSORNAME");
			this._sensorNameColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._sensorNameColumnHeader.Width = 200;
			// 
			// _calibIDColumnHeader
			// 
			this._calibIDColumnHeader.HeaderSorter = null;
			this._calibIDColumnHeader.Text = _tpsRm.GetString("LTC_STARTVIEW_COLUMNS_CALIBID");
			this._calibIDColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._calibIDColumnHeader.Width = 60;
			// 
			// _taskColumnHeader
			// 
			this._taskColumnHeader.HeaderSorter = null;
			this._taskColumnHeader.Text = _tpsRm.GetString("LTC_STARTVIEW_COLUMNS_TASK");
			this._taskColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._taskColumnHeader.Width = 120;
			// 
			// _statusColumnHeader
			// 
			this._statusColumnHeader.HeaderSorter = null;
			this._statusColumnHeader.Text = _tpsRm.GetString("LTC_STARTVIEW_COLUMNS_STATUS");
			this._statusColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._statusColumnHeader.Width = 240;
			// 
			// _textLabel
			// 
			this._textLabel.BackColor = System.Drawing.Color.White;
			this._textLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10;
			this._textLabel.Location = new System.Drawing.Point(3, 31);
			this._textLabel.Size = new System.Drawing.Size(634, 63);
			this._textLabel.TabIndex = 3;
			this._textLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
			this._textLabel.Title = _tpsRm.GetString("LTC_STARTVIEW_INFO");
			// 
			// _refreshMenuItem
			// 
			this._refreshMenuItem.Checked = false;
			this._refreshMenuItem.DockToRight = false;
			this._refreshMenuItem.Enabled = true;
			this._refreshMenuItem.Image = null;
			this._refreshMenuItem.ImageSelected = null;
			this._refreshMenuItem.Index = 2;
			this._refreshMenuItem.Pressed = false;
			this._refreshMenuItem.Text = _tpsRm.GetString("LTC_STARTVIEW_MENU_REFRESH");
			this._refreshMenuItem.Toggle = false;
			this._refreshMenuItem.Width = 128;
			// 
			// LTCStartView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._textLabel);
			this.Controls.Add(this._calibrationListView);
			this.MainMenu.MenuItems.Add(this._sensorMenuItem);
			this.MainMenu.MenuItems.Add(this._calibIDMenuItem);
			this.MainMenu.MenuItems.Add(this._refreshMenuItem);
			this.MainMenu.MenuItems.Add(this._actionMenuItem);
			this.Size = new System.Drawing.Size(640, 390);
			this.Text = _tpsRm.GetString("LTC_STARTVIEW_TITLE");
			this.Controls.SetChildIndex(this._calibrationListView, 0);
			this.Controls.SetChildIndex(this._textLabel, 0);
			this.ResumeLayout(false);
		}
	}
}
