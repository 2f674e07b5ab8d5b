/*
 * Base form for editing PROC configuration parameters: a subclass fills rows with AddParameter or
 * AddParameters, and each row's attribute and first-shown value are kept in two lists parallel to
 * the rows. Choosing a row opens an LTCNumberInputPad, whose accepted value replaces the row's
 * value. OK calls the subclass's Save, which can use ValueOf, WriteChangedValues, CreateInstance
 * and Refuse; the form closes with DialogResult OK only when Save returns true without throwing.
 * The form has its own Controller and ConfigurationDatabase and disposes them.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Dcl.Cfg;

namespace DRAVEVIO.Robotics.Processes.LTC
{
	/// <summary>
	/// A list of PROC parameters, each edited with LTCNumberInputPad; OK saves them (Save), Cancel closes without change.
	/// Base of LTCDefineSensor and LTCDefineCalibID.
	/// </summary>
	public abstract class LTCParameterListView : TpsForm
	{
		private ListView _listView;
		private ColumnHeader _parameterColumnHeader;
		private ColumnHeader _valueColumnHeader;
		private ColumnHeader _unitsColumnHeader;
		private MenuItem _okMenuItem;
		private MenuItem _cancelMenuItem;
		/// <summary>
		/// Non-null only while a pad is open; the selection handler checks it so a second pad is
		/// not opened over the first.
		/// </summary>
		private LTCNumberInputPad _inputPad;

		// the PROC attribute of each row (null: the instance name) and the value it was shown with
		private List<string> _attributes = new List<string>();
		private List<string> _originalValues = new List<string>();

		protected TpsLabel _nameLabel;
		protected Controller _ctrl;
		protected ConfigurationDatabase _config;
		protected TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

		protected LTCParameterListView()
		{
			_ctrl = new Controller();
			_config = _ctrl.Configuration;
			InitializeComponent();
			_listView.SelectedIndexChanged += new EventHandler(_listView_SelectedIndexChanged);
			_okMenuItem.Click += new EventHandler(_okMenuItem_Click);
			_cancelMenuItem.Click += new EventHandler(_cancelMenuItem_Click);
		}

		/// <summary>
		/// Checks and writes the values; false, after telling why in a message box, when nothing was written.
		/// </summary>
		protected abstract bool Save();

		/// <summary>
		/// Each call appends to the rows, _attributes and _originalValues together, so one index
		/// addresses the same parameter in all three; ValueOf and WriteChangedValues rely on that.
		/// </summary>
		protected void AddParameter(string attribute, string textKey, string value, string units)
		{
			ListViewItem item = new ListViewItem(_tpsRm.GetString(textKey));
			item.SubItems.Add(value);
			item.SubItems.Add(units);
			_listView.Items.Add(item);
			_attributes.Add(attribute);
			_originalValues.Add(value);
		}

		/// <summary>
		/// Adds a row for each attribute with the instance's value, or with none when instance is null (a new instance).
		/// </summary>
		protected void AddParameters(string type, string instance, string[] attributes, string[] textKeys, string[] units)
		{
			for (int i = 0; i < attributes.Length; i++)
			{
				// textKeys, and units when given, must be at least as long as attributes; an
				// attribute that ReadValue cannot read shows as an empty value.
				AddParameter(attributes[i], textKeys[i], instance == null ? "" : ReadValue(type, instance, attributes[i]) ?? "", units == null ? "" : units[i]);
			}
		}

		protected string ValueOf(string attribute)
		{
			return _listView.Items[_attributes.IndexOf(attribute)].SubItems[1].Text;
		}

		/// <summary>
		/// Writes the values that were changed to the PROC instance.
		/// </summary>
		protected void WriteChangedValues(string type, string instance)
		{
			for (int i = 0; i < _attributes.Count; i++)
			{
				string value = _listView.Items[i].SubItems[1].Text;
				// Rows with a null attribute, such as the instance name, are never written; a
				// value equal as text to the one first shown is skipped, so re-entering "5" over
				// "5" writes nothing.
				if (_attributes[i] != null && value != _originalValues[i])
				{
					_config.Write(value, "PROC", type, instance, _attributes[i]);
				}
			}
		}

		/// <summary>
		/// The value of a PROC attribute; null when the instance or the attribute does not exist.
		/// </summary>
		protected string ReadValue(string type, string instance, string attribute)
		{
			try
			{
				// Any exception from the read counts as absent, so AddParameters shows an empty
				// value for it.
				return _config.Read("PROC", type, instance, attribute);
			}
			catch (Exception)
			{
				return null;
			}
		}

		protected static void CreateInstance(string type, string instance)
		{
			// The domain list is read and the Cfg disposed before the list is walked; only domains
			// whose URL ends with /PROC are searched, and each type in them named exactly type
			// gets the new instance.
			Cfg cfg = new Cfg();
			CfgDomainInfo[] cdi = cfg.Domains;
			cfg.Dispose();
			foreach (CfgDomainInfo i in cdi)
			{
				if (i.ConfigUrl.EndsWith("/PROC"))
				{
					using (CfgDomain domain = new CfgDomain(i))
					{
						foreach (CfgTypeInfo t in domain.Types)
						{
							if (t.Name.Equals(type))
							{
								using (CfgType cfgType = new CfgType(t))
								{
									cfgType.CreateInstance(instance);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows why the values are refused; returns false.
		/// </summary>
		protected bool Refuse(string text)
		{
			GTPUMessageBox.Show(this, null, text, _tpsRm.GetString("LTC_GENERAL_ERROR"), System.Windows.Forms.MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxButtons.OK);
			return false;
		}

		private void _listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores the clearing of the selection to -1, which _inputPad_Closed itself causes,
			// and any selection while a pad is open.
			if (_listView.SelectedIndex == -1 || _inputPad != null)
			{
				return;
			}
			ListViewItem item = _listView.SelectedItem;
			_inputPad = new LTCNumberInputPad(item.Text, item.SubItems[1].Text, item.SubItems[2].Text, Text);
			_inputPad.Closed += new EventHandler(_inputPad_Closed);
			_inputPad.ShowMe(this);
		}

		private void _inputPad_Closed(object sender, EventArgs e)
		{
			// Only OK replaces the row's value; _originalValues still holds the first value, so
			// WriteChangedValues can tell that the row was edited.
			if (_inputPad.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				_listView.SelectedItem.SubItems[1].Text = _inputPad.Value;
			}
			_inputPad.Closed -= new EventHandler(_inputPad_Closed);
			_inputPad.Dispose();
			_inputPad = null;
			// shows the new value, and lets the same row be chosen again
			_listView.SelectedIndex = -1;
		}

		private void _okMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// A false Save has already shown its reason and leaves the form open; an exception
				// is shown after the LTC_PARAMLIST_ERRSAVE text and also leaves it open.
				if (!Save())
				{
					return;
				}
			}
			catch (Exception ex)
			{
				Refuse(_tpsRm.GetString("LTC_PARAMLIST_ERRSAVE") + ex.Message);
				return;
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
			CloseMe();
		}

		private void _cancelMenuItem_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			CloseMe();
		}

		protected override void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				try
				{
					if (disposing)
					{
						_listView.SelectedIndexChanged -= new EventHandler(_listView_SelectedIndexChanged);
						_okMenuItem.Click -= new EventHandler(_okMenuItem_Click);
						_cancelMenuItem.Click -= new EventHandler(_cancelMenuItem_Click);
						if (_inputPad != null)
						{
							_inputPad.Dispose();
							_inputPad = null;
						}
					}
					// The configuration database and controller are released even when disposing
					// is false, the database before the controller it came from.
					if (_config != null)
					{
						_config.Dispose();
						_config = null;
					}
					if (_ctrl != null)
					{
						_ctrl.Dispose();
						_ctrl = null;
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
			this._listView = new DRAVEVIO.Robotics.Tps.Windows.Forms.ListView();
			this._parameterColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._valueColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._unitsColumnHeader = new DRAVEVIO.Robotics.Tps.Windows.Forms.ColumnHeader();
			this._nameLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this._okMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._cancelMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// _listView
			// 
			this._listView.BackColor = System.Drawing.Color.White;
			this._listView.BorderSize = 1;
			this._listView.Columns.Add(this._parameterColumnHeader);
			this._listView.Columns.Add(this._valueColumnHeader);
			this._listView.Columns.Add(this._unitsColumnHeader);
			this._listView.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._listView.Location = new System.Drawing.Point(0, 60);
			this._listView.MultiSelect = false;
			this._listView.SelectedIndex = -1;
			this._listView.ShowSelection = true;
			this._listView.Size = new System.Drawing.Size(640, 287);
			this._listView.Sorting = DRAVEVIO.Robotics.Tps.Windows.Forms.SortOrder.None;
			this._listView.TabIndex = 2;
			this._listView.View = System.Windows.Forms.View.Details;
			// 
			// _parameterColumnHeader
			// 
			this._parameterColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_PARAMETER");
			this._parameterColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._parameterColumnHeader.Width = 250;
			// 
			// _valueColumnHeader
			// 
			this._valueColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_VALUE");
			this._valueColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._valueColumnHeader.Width = 270;
			// 
			// _unitsColumnHeader
			// 
			this._unitsColumnHeader.Text = _tpsRm.GetString("LTC_DETAILS_UNITS");
			this._unitsColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this._unitsColumnHeader.Width = 100;
			// 
			// _nameLabel
			// 
			this._nameLabel.BackColor = System.Drawing.Color.White;
			this._nameLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._nameLabel.Location = new System.Drawing.Point(3, 25);
			this._nameLabel.Size = new System.Drawing.Size(634, 30);
			this._nameLabel.TabIndex = 3;
			this._nameLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
			this._nameLabel.Title = "";
			// 
			// _okMenuItem
			// 
			this._okMenuItem.DockToRight = true;
			this._okMenuItem.Enabled = true;
			this._okMenuItem.Index = 1;
			this._okMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_OK");
			this._okMenuItem.Width = 128;
			// 
			// _cancelMenuItem
			// 
			this._cancelMenuItem.DockToRight = true;
			this._cancelMenuItem.Enabled = true;
			this._cancelMenuItem.Index = 2;
			this._cancelMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CANCEL");
			this._cancelMenuItem.Width = 128;
			// 
			// LTCParameterListView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._nameLabel);
			this.Controls.Add(this._listView);
			this.MainMenu.MenuItems.Add(this._okMenuItem);
			this.MainMenu.MenuItems.Add(this._cancelMenuItem);
			this.Size = new System.Drawing.Size(640, 390);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
