using System;
using System.Collections;
using System.Windows.Forms;

namespace GaldeRex
{
	// Sorts a ListView by the text of the clicked column, ascending, then descending on the next click.
	// Subclasses compare other kinds of column in AscendingCompare. While Suspend is set the order stays as it is.
	public class ListViewItemTextComparer : IComparer
	{
		protected ListView listView;
		public int sortCol = -1;
		public SortOrder sortOrder = SortOrder.Ascending;
		public bool Suspend = false;
		public event SortEventHandler AfterSort;

		public ListViewItemTextComparer(ListView aLV)
		{
			listView = aLV;
			listView.ListViewItemSorter = this;
			listView.ColumnClick += listView_ColumnClick;
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (Suspend) return;
			if (e.Column == sortCol)
				sortOrder = sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			else
			{
				sortCol = e.Column;
				sortOrder = SortOrder.Ascending;
			}
			Sort(e);
		}

		public void DoSort(int col)
		{
			sortCol = col;
			sortOrder = SortOrder.Ascending;
			Sort(new ColumnClickEventArgs(col));
		}

		private void Sort(ColumnClickEventArgs e)
		{
			listView.Sort();
			AfterSort?.Invoke(this, e);
		}

		public int Compare(object x, object y)
		{
			ListViewItem xItem = (ListViewItem)x, yItem = (ListViewItem)y;
			if (Suspend) return xItem.Index - yItem.Index;
			int result = AscendingCompare(xItem, yItem);
			return sortOrder == SortOrder.Descending ? -result : result;
		}

		protected virtual int AscendingCompare(ListViewItem xItem, ListViewItem yItem)
		{
			return string.Compare(xItem.SubItems[sortCol].Text, yItem.SubItems[sortCol].Text, StringComparison.CurrentCulture);
		}
	}
}
