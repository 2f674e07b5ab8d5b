/*
 * Shows a modal numeric entry form and hands back the typed value and whether the user pressed OK
 * or Cancel. The parameterless constructor builds the controls and wires both menu items. The
 * properties read and write the text box, the labels and the window title directly. The on-screen
 * pad types into the text box because its Target is that box. Each menu handler sets DialogResult
 * before closing, so callers should read Value only after an OK result.
 */
using System;
using System.Drawing;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Controllers;

using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.LTC
{
    /// <summary>
    /// A form for inputting numbers to the unit with on-screen keyboard
    /// </summary>
    public class LTCNumberInputPad : TpsForm
    {
        private NumPad _numPad;
        private System.Windows.Forms.TextBox _varTextBox;
        private MenuItem _okMenuItem;
        private MenuItem _cancelMenuItem;
        private TpsLabel _unitTpsLabel;
        private TpsLabel _varNameTpsLabel;

        /// <summary>
        /// This field initializer runs before the constructor body, so InitializeComponent can use
        /// it for the label and menu texts.
        /// </summary>
        private TpsResourceManager _tpsRm = new TpsResourceManager("DRAVEVIO.Robotics.Processes.LTC.Resources.strings", TafAssembly.Load("FlexPendantLTCTexts.dll"));

        /// <summary>
        /// Chaining to the parameterless constructor creates the controls before these property
        /// setters write into them.
        /// </summary>
        public LTCNumberInputPad(string varName, string theValue, string units, string title) : this()
        {
            VarName = varName;
            Value = theValue;
            Units = units;
            Title = title;
        }

        public LTCNumberInputPad()
        {
            try
            {
                InitializeComponent();
                _okMenuItem.Click += new EventHandler(_okMenuItem_Click);
                _cancelMenuItem.Click += new EventHandler(_cancelMenuItem_Click);


            }
            catch(Exception)
            {
                // If building the controls fails, the form closes with DialogResult None, which is
                // neither OK nor Cancel.
                DialogResult = System.Windows.Forms.DialogResult.None;
                CloseMe();
            }
            
        }

        public string Value
        {
            set { _varTextBox.Text = value; }
            get { return _varTextBox.Text; }
        }

        public string Title
        {
            set { Text = value; }
            get { return Text; }
        }

        public string VarName
        {
            // The setter adds a colon and the getter removes the last character, so "Speed" is
            // stored as "Speed:" and read back as "Speed".
            set { _varNameTpsLabel.Title = value + ":"; }
            get { return _varNameTpsLabel.Title.Substring(0,_varNameTpsLabel.Title.Length - 1); }
        }

        public string Units
        {
            set { _unitTpsLabel.Title = value; }
            get { return _unitTpsLabel.Title; }
        }

       

        protected override void OnLoad(System.EventArgs e)
        {
            // Selecting the whole value when the form opens lets new typing replace it.
            _varTextBox.SelectAll();
            _varTextBox.Focus();
            base.OnLoad (e);
        }

        private void _cancelMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            CloseMe();
        }

        private void _okMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            CloseMe();
        }

        protected override void Dispose(bool disposing)
        {
            // The guard skips a second disposal, and the finally block makes base.Dispose run even
            // if unhooking throws.
            if (!IsDisposed)
            {
                try
                {
                    if (disposing)
                    {
                        _okMenuItem.Click -= new EventHandler(_okMenuItem_Click);
                        _cancelMenuItem.Click -= new EventHandler(_cancelMenuItem_Click);
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        private void InitializeComponent()
        {
            _varNameTpsLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            _okMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            _cancelMenuItem = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
            _varTextBox = new System.Windows.Forms.TextBox();
            _numPad = new DRAVEVIO.Robotics.Tps.Windows.Forms.NumPad();
            _unitTpsLabel = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
            SuspendLayout();
            // 
            // _varNameTpsLabel
            // 
            _varNameTpsLabel.BackColor = System.Drawing.Color.White;
            _varNameTpsLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            _varNameTpsLabel.Location = new System.Drawing.Point(10, 100);
            _varNameTpsLabel.Size = new System.Drawing.Size(300, 24);
            _varNameTpsLabel.TabIndex = 2;
            _varNameTpsLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            _varNameTpsLabel.Title = _tpsRm.GetString("LTC_INPUTPAD_NAME");
            // 
            // _okMenuItem
            // 
            _okMenuItem.Checked = false;
            _okMenuItem.DockToRight = true;
            _okMenuItem.Enabled = true;
            _okMenuItem.Image = null;
            _okMenuItem.ImageSelected = null;
            _okMenuItem.Index = 0;
            _okMenuItem.Pressed = false;
            _okMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_OK");
            _okMenuItem.Toggle = false;
            _okMenuItem.Width = 128;
            // 
            // _cancelMenuItem
            // 
            _cancelMenuItem.Checked = false;
            _cancelMenuItem.DockToRight = true;
            _cancelMenuItem.Enabled = true;
            _cancelMenuItem.Image = null;
            _cancelMenuItem.ImageSelected = null;
            _cancelMenuItem.Index = 1;
            _cancelMenuItem.Pressed = false;
            _cancelMenuItem.Text = _tpsRm.GetString("LTC_GENERAL_CANCEL");
            _cancelMenuItem.Toggle = false;
            _cancelMenuItem.Width = 128;
            // 
            // _varTextBox
            // 
            _varTextBox.BackColor = System.Drawing.Color.White;
            _varTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _varTextBox.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            _varTextBox.Location = new System.Drawing.Point(10, 200);
            _varTextBox.Multiline = true;
            _varTextBox.ScrollBars = System.Windows.Forms.ScrollBars.None;
            _varTextBox.SelectionLength = 0;
            _varTextBox.SelectionStart = 0;
            _varTextBox.Size = new System.Drawing.Size(300, 30);
            _varTextBox.TabIndex = 5;
            _varTextBox.Text = " -";
            _varTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            _varTextBox.WordWrap = true;
            // 
            // _numPad
            // 
            _numPad.BackColor = System.Drawing.Color.White;
            _numPad.EnablePoint = true;
            _numPad.EnableSign = true;
            _numPad.ExponentFormatButton = false;
            _numPad.Location = new System.Drawing.Point(407, 80);
            _numPad.PointText = ".";
            _numPad.Size = new System.Drawing.Size(191, 191);
            _numPad.TabIndex = 4;
            _numPad.Target = _varTextBox;
            // 
            // _unitTpsLabel
            // 
            _unitTpsLabel.BackColor = System.Drawing.Color.White;
            _unitTpsLabel.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
            _unitTpsLabel.Location = new System.Drawing.Point(316, 200);
            _unitTpsLabel.Size = new System.Drawing.Size(87, 27);
            _unitTpsLabel.TabIndex = 6;
            _unitTpsLabel.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            _unitTpsLabel.Title = "";
            // 
            // LTCNumberInputPad
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.Color.White;
            Controls.Add(_unitTpsLabel);
            Controls.Add(_varTextBox);
            Controls.Add(_numPad);
            Controls.Add(_varNameTpsLabel);
            // 
            // Menu
            // 
            MainMenu.MenuItems.Add(_okMenuItem);
            MainMenu.MenuItems.Add(_cancelMenuItem);
            Size = new System.Drawing.Size(640, 390);
            ResumeLayout(false);

        }

    }
}
