// Stand-in for the ListViewEx library (in-place editing of ListView cells; not served by any package registry): only the members Timetracker calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ListViewEx
{
	public class SubItemEventArgs : EventArgs
	{
		private ListViewItem item;
		private int subItem;

		public SubItemEventArgs(ListViewItem item, int subItem)
		{
			this.item = item;
			this.subItem = subItem;
		}

		public ListViewItem Item
		{
			get { return item; }
		}

		public int SubItem
		{
			get { return subItem; }
		}
	}

	public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);

	public class SubItemEndEditingEventArgs : SubItemEventArgs
	{
		private string displayText;
		private bool cancel;

		public SubItemEndEditingEventArgs(ListViewItem item, int subItem, string displayText, bool cancel)
			: base(item, subItem)
		{
			this.displayText = displayText;
			this.cancel = cancel;
		}

		public string DisplayText
		{
			get { return displayText; }
		}

		public bool Cancel
		{
			get { return cancel; }
		}
	}

	public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);

	public class ListViewEx : ListView
	{
		public event SubItemEventHandler SubItemClicked;
		public event SubItemEndEditingEventHandler SubItemEndEditing;

		private Control editor;
		private ListViewItem editItem;
		private int editSubItem;
		private ListViewItem[] reportedSelection = new ListViewItem[0];
		private bool selectionPending;

		// Columns in the order they are shown.
		private ColumnHeader[] ShownColumns()
		{
			ColumnHeader[] columns = new ColumnHeader[Columns.Count];
			foreach (ColumnHeader column in Columns)
				columns[column.DisplayIndex] = column;
			return columns;
		}

		// Under Mono, with MultiSelect, a click on a selected row clears and selects it again, raising
		// SelectedIndexChanged twice. The change is reported once, after the click, and only when the
		// selection really differs from the one reported before.
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (selectionPending)
				return;
			selectionPending = true;
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(ReportSelection));
			else
				ReportSelection();
		}

		private void ReportSelection()
		{
			if (!selectionPending)
				return;
			selectionPending = false;
			ListViewItem[] selection = new ListViewItem[SelectedItems.Count];
			SelectedItems.CopyTo(selection, 0);
			if (selection.Length == reportedSelection.Length)
			{
				int i = 0;
				while (i < selection.Length && selection[i] == reportedSelection[i])
					i++;
				if (i == selection.Length)
					return;
			}
			reportedSelection = selection;
			base.OnSelectedIndexChanged(EventArgs.Empty);
		}

		// Mono loses the column headers of a list whose items changed while it was hidden; a
		// redraw on showing brings them back.
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				BeginUpdate();
				EndUpdate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			ReportSelection();
			ListViewItem item = GetItemAt(e.X, e.Y);
			if (item == null)
				return;
			int x = item.Bounds.Left;
			foreach (ColumnHeader column in ShownColumns())
			{
				if (e.X < x + column.Width)
				{
					if (SubItemClicked != null)
						SubItemClicked(this, new SubItemEventArgs(item, column.Index));
					return;
				}
				x += column.Width;
			}
		}

		public void StartEditing(Control editor, ListViewItem item, int subItem)
		{
			int x = item.Bounds.Left;
			foreach (ColumnHeader column in ShownColumns())
			{
				if (column.Index == subItem)
					break;
				x += column.Width;
			}
			Point location = editor.Parent.PointToClient(PointToScreen(new Point(x, item.Bounds.Top)));
			editor.Bounds = new Rectangle(location, new Size(Columns[subItem].Width, item.Bounds.Height));
			try
			{
				editor.Text = item.SubItems[subItem].Text;
			}
			catch (Exception)
			{
				// A DateTimePicker refuses text that is not a date.
			}

			this.editor = editor;
			editItem = item;
			editSubItem = subItem;
			editor.KeyDown += new KeyEventHandler(editor_KeyDown);
			editor.Leave += new EventHandler(editor_Leave);

			editor.Visible = true;
			editor.BringToFront();
			editor.Focus();
		}

		private void editor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Return && e.KeyCode != Keys.Escape)
				return;
			EndEditing(e.KeyCode == Keys.Return);
			// Mono leaves the focus in the hidden editor; give it back to the list.
			Focus();
		}

		private void editor_Leave(object sender, EventArgs e)
		{
			EndEditing(true);
		}

		private void EndEditing(bool accept)
		{
			Control editor = this.editor;
			editor.KeyDown -= new KeyEventHandler(editor_KeyDown);
			editor.Leave -= new EventHandler(editor_Leave);
			this.editor = null;

			string text = accept ? editor.Text : editItem.SubItems[editSubItem].Text;
			if (accept)
				editItem.SubItems[editSubItem].Text = text;
			editor.Visible = false;
			if (SubItemEndEditing != null)
				SubItemEndEditing(this, new SubItemEndEditingEventArgs(editItem, editSubItem, text, !accept));
		}
	}
}
