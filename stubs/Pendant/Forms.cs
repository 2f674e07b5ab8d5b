// Stand-in for the teach pendant's view and menu classes (DRAVEVIO.Robotics.Tps.Windows.Forms), built on
// System.Windows.Forms. A TpsForm is a 640x390 view with its command bar (MainMenu) along the bottom;
// ShowMe shows a view over its parent view, CloseMe closes it again. Written from its callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
	public class TpsForm : UserControl
	{
		private readonly MenuItem _mainMenu = new MenuItem();
		private readonly Panel _commandBar = new Panel();

		public TpsForm()
		{
			Size = new Size(640, 390);
			BackColor = Color.White;
			_commandBar.Dock = DockStyle.Bottom;
			_commandBar.Height = 40;
			_commandBar.BackColor = Color.LightGray;
			Controls.Add(_commandBar);
			_mainMenu.Changed += delegate { UpdateCommandBar(); };
		}

		public event CancelEventHandler Closing;
		public event EventHandler Closed;

		/// <summary>The view's command bar: its items are shown as buttons, their sub-items as a pop-up menu.</summary>
		public MenuItem MainMenu { get { return _mainMenu; } }

		public DialogResult DialogResult { get; set; }

		/// <summary>Shows this view over its parent view.</summary>
		public void ShowMe(Control parent)
		{
			parent.Controls.Add(this);
			Location = Point.Empty;
			BringToFront();
			Show();
		}

		/// <summary>Closes this view: raises Closing (which may cancel) and Closed.</summary>
		public void CloseMe()
		{
			CancelEventArgs e = new CancelEventArgs();
			if (Closing != null)
				Closing(this, e);
			if (e.Cancel)
				return;
			Hide();
			if (Parent != null)
				Parent.Controls.Remove(this);
			if (Closed != null)
				Closed(this, EventArgs.Empty);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			UpdateCommandBar();
		}

		private void UpdateCommandBar()
		{
			if (!IsHandleCreated || IsDisposed)
				return;
			while (_commandBar.Controls.Count > 0)
				_commandBar.Controls[0].Dispose();
			int left = 0, right = Width;
			foreach (MenuItem item in _mainMenu.MenuItems)
				if (item.DockToRight)
					right -= item.Width > 0 ? item.Width : 128;
			foreach (MenuItem item in _mainMenu.MenuItems)
			{
				Button button = new Button();
				button.Text = item.Text;
				button.Enabled = item.Enabled;
				button.Size = new Size(item.Width > 0 ? item.Width : 128, _commandBar.Height);
				if (item.DockToRight)
				{
					button.Left = right;
					right += button.Width;
				}
				else
				{
					button.Left = left;
					left += button.Width;
				}
				button.Click += delegate { Press(item, button); };
				_commandBar.Controls.Add(button);
			}
		}

		private static void Press(MenuItem item, Control button)
		{
			if (item.MenuItems.Count == 0)
			{
				item.PerformClick();
				return;
			}
			ContextMenu popup = new ContextMenu();
			foreach (MenuItem sub in item.MenuItems)
			{
				System.Windows.Forms.MenuItem shown = new System.Windows.Forms.MenuItem(sub.Text);
				shown.Enabled = sub.Enabled;
				shown.Click += delegate { sub.PerformClick(); };
				popup.MenuItems.Add(shown);
			}
			popup.Show(button, Point.Empty);
		}
	}

	public class MenuItem : Component
	{
		private string _text = "";
		private bool _enabled = true;
		private readonly MenuItemCollection _menuItems;

		public MenuItem()
		{
			_menuItems = new MenuItemCollection(this);
			Width = 128;
		}

		public event EventHandler Click;
		internal event EventHandler Changed;

		public MenuItem Parent { get; internal set; }
		public MenuItemCollection MenuItems { get { return _menuItems; } }
		public string Text { get { return _text; } set { _text = value; OnChanged(); } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; OnChanged(); } }
		public bool Checked { get; set; }
		public bool DockToRight { get; set; }
		public Image Image { get; set; }
		public Image ImageSelected { get; set; }
		public int Index { get; set; }
		public bool Pressed { get; set; }
		public bool Toggle { get; set; }
		public int Width { get; set; }

		/// <summary>Presses the item, as the operator does; a disabled item does nothing.</summary>
		public void PerformClick()
		{
			if (_enabled && Click != null)
				Click(this, EventArgs.Empty);
		}

		internal void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
			if (Parent != null)
				Parent.OnChanged();
		}
	}

	public class MenuItemCollection : Collection<MenuItem>
	{
		private readonly MenuItem _owner;

		internal MenuItemCollection(MenuItem owner) { _owner = owner; }

		protected override void InsertItem(int index, MenuItem item)
		{
			base.InsertItem(index, item);
			item.Parent = _owner;
			_owner.OnChanged();
		}
	}

	public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);

	public class MessageBoxEventArgs : EventArgs
	{
		public MessageBoxEventArgs(DialogResult dialogResult) { DialogResult = dialogResult; }
		public DialogResult DialogResult { get; private set; }
	}

	/// <summary>The pendant's message box: the call does not block, the view under it takes no input until it is answered; the pressed button goes to the callback.</summary>
	public class GTPUMessageBox : Form
	{
		private readonly MessageBoxEventHandler _callback;

		private GTPUMessageBox(MessageBoxEventHandler callback, string text, string caption, MessageBoxButtons buttons)
		{
			_callback = callback;
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ControlBox = false;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(80, 100);
			ClientSize = new Size(480, 200);
			ShowInTaskbar = false;
			TopMost = true;
			Label label = new Label();
			label.Text = text;
			label.Bounds = new Rectangle(10, 10, 460, 140);
			Controls.Add(label);
			DialogResult[] results = ButtonsOf(buttons);
			for (int i = 0; i < results.Length; i++)
			{
				Button button = new Button();
				button.Text = results[i].ToString();
				button.Bounds = new Rectangle(480 - (results.Length - i) * 110, 160, 100, 32);
				DialogResult result = results[i];
				button.Click += delegate { Answer(result); };
				Controls.Add(button);
			}
		}

		public static void Show(Control owner, MessageBoxEventHandler callback, string text)
		{
			Show(owner, callback, text, "", MessageBoxIcon.None, MessageBoxButtons.OK);
		}

		public static void Show(Control owner, MessageBoxEventHandler callback, string text, string caption)
		{
			Show(owner, callback, text, caption, MessageBoxIcon.None, MessageBoxButtons.OK);
		}

		public static void Show(Control owner, MessageBoxEventHandler callback, string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			GTPUMessageBox box = new GTPUMessageBox(callback, text, caption, buttons);
			Form window = owner == null ? null : owner.FindForm();
			if (window != null)
			{
				// as on the pendant, the views under an open box take no input
				box.Owner = window;
				window.Enabled = false;
			}
			box.Show();
		}

		private void Answer(DialogResult result)
		{
			Form owner = Owner;
			Close();
			if (owner != null)
				owner.Enabled = !Array.Exists(owner.OwnedForms, f => f != this && f is GTPUMessageBox && !f.IsDisposed);
			if (_callback != null)
				_callback(this, new MessageBoxEventArgs(result));
		}

		private static DialogResult[] ButtonsOf(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.YesNo: return new DialogResult[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.YesNoCancel: return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.RetryCancel: return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore: return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				default: return new DialogResult[] { DialogResult.OK };
			}
		}
	}
}
