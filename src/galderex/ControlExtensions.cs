using System;
using System.Reflection;
using System.Windows.Forms;

namespace GaldeRex
{
	public static class ControlExtensions
	{
		// DoubleBuffered is protected; this sets it on any control to stop flicker.
		public static void DoDoubleBuffered(this Control control, bool enable)
		{
			typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, enable, null);
		}

		// Each column as wide as the widest of its header and its items' texts.
		public static void SizeListViewColumnsToFitAll(this ListView listView)
		{
			for (int c = 0; c < listView.Columns.Count; c++)
			{
				int width = TextRenderer.MeasureText(listView.Columns[c].Text, listView.Font).Width;
				foreach (ListViewItem item in listView.Items)
					if (c < item.SubItems.Count)
						width = Math.Max(width, TextRenderer.MeasureText(item.SubItems[c].Text, item.SubItems[c].Font).Width);
				listView.Columns[c].Width = width + 16;
			}
		}
	}
}
