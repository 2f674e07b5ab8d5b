// Stand-in for the teach pendant's controls (DRAVEVIO.Robotics.Tps.Windows.Forms), built on
// System.Windows.Forms. Written from its callers: only the members the views use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
	public enum SortOrder { None, Ascending, Descending }

	public static class TpsFont
	{
		public static readonly Font Font8 = new Font(FontFamily.GenericSansSerif, 8f, GraphicsUnit.Pixel);
		public static readonly Font Font9 = new Font(FontFamily.GenericSansSerif, 9f, GraphicsUnit.Pixel);
		public static readonly Font Font10 = new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel);
		public static readonly Font Font10b = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold, GraphicsUnit.Pixel);
		public static readonly Font Font12 = new Font(FontFamily.GenericSansSerif, 12f, GraphicsUnit.Pixel);
		public static readonly Font Font12b = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold, GraphicsUnit.Pixel);
		public static readonly Font Font14b = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold, GraphicsUnit.Pixel);
		public static readonly Font Font16 = new Font(FontFamily.GenericSansSerif, 16f, GraphicsUnit.Pixel);
		public static readonly Font Font16b = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold, GraphicsUnit.Pixel);
	}

	public class TextBox : System.Windows.Forms.TextBox
	{
		public bool CaretVisible { get; set; }
		public bool SelectionVisible { get; set; }

		// Wraps the text again at the box's own width once it is shown
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			string text = Text;
			Text = "";
			Text = text;
		}
	}

	public class TpsLabel : Label
	{
		public string Title { get { return Text; } set { Text = value; } }
		public ContentAlignment TextAlignment { get { return TextAlign; } set { TextAlign = value; } }
	}

	public class PictureBox : System.Windows.Forms.PictureBox
	{
	}

	/// <summary>Number keys that type into their Target text box.</summary>
	public class NumPad : UserControl
	{
		private readonly Button _pointButton;
		private readonly Button _signButton;

		public NumPad()
		{
			string[] keys = { "7", "8", "9", "4", "5", "6", "1", "2", "3", "0", ".", "-", "<" };
			for (int i = 0; i < keys.Length; i++)
			{
				Button key = new Button();
				key.Text = keys[i];
				key.Bounds = new Rectangle((i % 3) * 62, (i / 3) * 38, 60, 36);
				string typed = keys[i];
				key.Click += delegate { Type(typed); };
				Controls.Add(key);
			}
			_pointButton = (Button)Controls[10];
			_signButton = (Button)Controls[11];
		}

		public System.Windows.Forms.TextBox Target { get; set; }
		public bool EnablePoint { get { return _pointButton.Enabled; } set { _pointButton.Enabled = value; } }
		public bool EnableSign { get { return _signButton.Enabled; } set { _signButton.Enabled = value; } }
		public bool ExponentFormatButton { get; set; }
		public string PointText { get { return _pointButton.Text; } set { _pointButton.Text = value; } }

		private void Type(string key)
		{
			if (Target == null)
				return;
			if (key == "<")
			{
				if (Target.SelectionLength == 0 && Target.SelectionStart > 0)
					Target.Select(Target.SelectionStart - 1, 1);
				Target.SelectedText = "";
			}
			else if (key == "-")
			{
				// the selection or caret stays on the same digits
				int start = Target.SelectionStart + (Target.Text.StartsWith("-") ? -1 : 1), length = Target.SelectionLength;
				Target.Text = Target.Text.StartsWith("-") ? Target.Text.Substring(1) : "-" + Target.Text;
				Target.Select(Math.Max(start, 0), length);
			}
			else
				Target.SelectedText = key == "." ? PointText : key;
		}
	}

	public class ColumnHeader
	{
		public IComparer HeaderSorter { get; set; }
		public string Text { get; set; }
		public HorizontalAlignment TextAlign { get; set; }
		public int Width { get; set; }
	}

	public class ListViewSubItem
	{
		public ListViewSubItem() { Text = ""; }
		public string Text { get; set; }
		public Color ForeColor { get; set; }
	}

	public class ListViewItem
	{
		private readonly ListViewSubItemCollection _subItems = new ListViewSubItemCollection();

		public ListViewItem(string text)
		{
			_subItems.Add(text);
		}

		public string Text { get { return _subItems[0].Text; } set { _subItems[0].Text = value; } }
		public ListViewSubItemCollection SubItems { get { return _subItems; } }
		public object Tag { get; set; }
	}

	public class ListViewSubItemCollection : Collection<ListViewSubItem>
	{
		public ListViewSubItem Add(string text)
		{
			ListViewSubItem subItem = new ListViewSubItem();
			subItem.Text = text;
			Add(subItem);
			return subItem;
		}

		public new ListViewSubItem Add(ListViewSubItem subItem)
		{
			base.Add(subItem);
			return subItem;
		}
	}

	/// <summary>A list of rows with one selected row, shown in a details list.</summary>
	public class ListView : UserControl
	{
		private readonly System.Windows.Forms.ListView _shown = new System.Windows.Forms.ListView();
		private readonly ListViewItemCollection _items;
		private readonly Collection<ColumnHeader> _columns = new Collection<ColumnHeader>();
		private int _selectedIndex = -1;
		private bool _showing;

		public ListView()
		{
			_items = new ListViewItemCollection(this);
			_shown.Dock = DockStyle.Fill;
			_shown.View = View.Details;
			_shown.FullRowSelect = true;
			_shown.MultiSelect = false;
			_shown.HideSelection = false;
			// a row picked in the shown list is already shown selected: the rows are not rebuilt under its click
			_shown.SelectedIndexChanged += delegate
			{
				if (!_showing)
					SetSelectedIndex(_shown.SelectedIndices.Count == 0 ? -1 : _shown.SelectedIndices[0], false);
			};
			_shown.Click += delegate(object sender, EventArgs e) { OnClick(e); };
			_shown.DoubleClick += delegate(object sender, EventArgs e) { OnDoubleClick(e); };
			Controls.Add(_shown);
		}

		public event EventHandler SelectedIndexChanged;

		public Collection<ColumnHeader> Columns { get { return _columns; } }
		public ListViewItemCollection Items { get { return _items; } }

		public int SelectedIndex
		{
			get { return _selectedIndex; }
			set { SetSelectedIndex(value, true); }
		}

		private void SetSelectedIndex(int value, bool show)
		{
			int index = value >= 0 && value < _items.Count ? value : -1;
			if (index == _selectedIndex)
				return;
			_selectedIndex = index;
			if (show)
				ShowItems();
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, EventArgs.Empty);
		}

		public ListViewItem SelectedItem { get { return _selectedIndex == -1 ? null : _items[_selectedIndex]; } }

		public int BorderSize { get; set; }
		/// <summary>
		/// Only stored in this stub: the shown list never draws check boxes, whereas a list view
		/// with CheckBoxes set shows one on each row.
		/// </summary>
		public bool CheckBoxes { get; set; }
		public ColumnHeaderStyle HeaderStyle { get; set; }
		public int ItemHeigth { get; set; }
		public ImageList LargeImageList { get; set; }
		public ImageList SmallImageList { get; set; }
		public ImageList SubItemsImageList { get; set; }
		public IComparer ListViewItemSorter { get; set; }
		/// <summary>
		/// Only stored in this stub: the shown list is fixed to single selection and SelectedIndex
		/// holds one row, whereas a list view with MultiSelect set lets several rows be selected at
		/// once.
		/// </summary>
		public bool MultiSelect { get; set; }
		public bool Scrollable { get; set; }
		public bool SelectionEnabledOverScrollbuttons { get; set; }
		public bool ShowNumberOfItems { get; set; }
		public bool ShowSelection { get; set; }
		public SortOrder Sorting { get; set; }
		/// <summary>
		/// Only stored in this stub: the shown list is always in Details view, whereas a list view
		/// lays out its rows in the style that View names.
		/// </summary>
		public View View { get; set; }
		public bool Zoomable { get; set; }

		/// <summary>Orders the rows by the first column, with that column's HeaderSorter; equal rows keep their order.</summary>
		public void Sort()
		{
			IComparer sorter = _columns.Count > 0 && _columns[0].HeaderSorter != null ? _columns[0].HeaderSorter : StringComparer.Ordinal;
			ListViewItem selected = SelectedItem;
			// OrderBy is a stable sort
			List<ListViewItem> rows = _items.OrderBy(row => row.Text, Comparer<string>.Create((a, b) => sorter.Compare(a, b))).ToList();
			_items.Replace(rows);
			_selectedIndex = selected == null ? -1 : rows.IndexOf(selected);
			ShowItems();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			ShowItems();
		}

		internal void ItemsChanged()
		{
			if (_selectedIndex >= _items.Count)
				SelectedIndex = -1;
			ShowItems();
		}

		private void ShowItems()
		{
			_showing = true;
			try
			{
				_shown.BeginUpdate();
				_shown.Columns.Clear();
				foreach (ColumnHeader column in _columns)
					_shown.Columns.Add(column.Text, column.Width > 0 ? column.Width : 160, column.TextAlign);
				_shown.Items.Clear();
				foreach (ListViewItem item in _items)
				{
					System.Windows.Forms.ListViewItem row = new System.Windows.Forms.ListViewItem(item.Text);
					row.UseItemStyleForSubItems = false;
					row.ForeColor = item.SubItems[0].ForeColor.IsEmpty ? ForeColor : item.SubItems[0].ForeColor;
					for (int i = 1; i < item.SubItems.Count; i++)
						row.SubItems.Add(item.SubItems[i].Text, item.SubItems[i].ForeColor.IsEmpty ? ForeColor : item.SubItems[i].ForeColor, BackColor, Font);
					_shown.Items.Add(row);
				}
				if (_selectedIndex != -1)
					_shown.Items[_selectedIndex].Selected = true;
				_shown.EndUpdate();
			}
			finally
			{
				_showing = false;
			}
		}
	}

	public class ListViewItemCollection : Collection<ListViewItem>
	{
		private readonly ListView _owner;
		private bool _replacing;

		internal ListViewItemCollection(ListView owner) { _owner = owner; }

		internal void Replace(IList<ListViewItem> rows)
		{
			_replacing = true;
			Clear();
			foreach (ListViewItem row in rows)
				Add(row);
			_replacing = false;
		}

		protected override void InsertItem(int index, ListViewItem item) { base.InsertItem(index, item); Changed(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
		protected override void ClearItems() { base.ClearItems(); Changed(); }

		private void Changed()
		{
			if (!_replacing)
				_owner.ItemsChanged();
		}
	}
}
