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
		private bool suspend = false;
		public event SortEventHandler AfterSort;

		// mono re-sorts on every insert, so while suspended the sorter is taken off the ListView
		public bool Suspend
		{
			get { return suspend; }
			set
			{
				if (suspend == value) return;
				suspend = value;
				listView.ListViewItemSorter = value ? null : this;
			}
		}

		public ListViewItemTextComparer(ListView aLV)
		{
			listView = aLV;
			// a list filled before its comparer keeps its order: its sorter waits, suspended, until a sort is asked for
			if (listView.Items.Count == 0) listView.ListViewItemSorter = this; else suspend = true;
			listView.ColumnClick += listView_ColumnClick;
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == sortCol)
				sortOrder = sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
			else
			{
				sortCol = e.Column;
				sortOrder = SortOrder.Ascending;
			}
			Sort(e);
		}

		/// <summary>
		/// Always starts ascending, even on the column already sorted.
		/// </summary>
		public void DoSort(int col)
		{
			sortCol = col;
			sortOrder = SortOrder.Ascending;
			Sort(new ColumnClickEventArgs(col));
		}

		private void Sort(ColumnClickEventArgs e)
		{
			// Lifting the suspension first puts the sorter back on the ListView, so a list filled
			// before its comparer sorts too.
			Suspend = false;
			listView.Sort();
			// Handlers get the column clicked, or the column DoSort was given.
			AfterSort?.Invoke(this, e);
		}

		public int Compare(object x, object y)
		{
			int result = AscendingCompare((ListViewItem)x, (ListViewItem)y);
			// Descending only negates the ascending result, so items comparing equal stay equal
			// either way.
			return sortOrder == SortOrder.Descending ? -result : result;
		}

		protected virtual int AscendingCompare(ListViewItem xItem, ListViewItem yItem)
		{
			if (sortCol < 0) return 0;	// no column asked for yet: the order stays
			return string.Compare(xItem.SubItems[sortCol].Text, yItem.SubItems[sortCol].Text, StringComparison.CurrentCulture);
		}
	}
}
