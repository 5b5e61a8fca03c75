/*
 * Setting OwnerDraw makes the ListView raise draw events for headers, items and sub-items alike,
 * so all three are handled. Headers get a light blue fill, a dark border and black, left-aligned
 * text with an end ellipsis. Items and sub-items request default drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GaldeRex
{
	// Owner-draws a details ListView's column headers in colour; items are drawn as usual.
	public class ListViewColoredHeaders
	{
		private Brush backBrush = new SolidBrush(Color.FromArgb(185, 209, 234));

		public ListViewColoredHeaders(ListView listView)
		{
			listView.OwnerDraw = true;
			listView.DrawColumnHeader += listView_DrawColumnHeader;
			listView.DrawItem += (sender, e) => e.DrawDefault = true;
			listView.DrawSubItem += (sender, e) => e.DrawDefault = true;
		}

		private void listView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			e.Graphics.FillRectangle(backBrush, e.Bounds);
			// One less in width and height keeps the right and bottom border lines inside the
			// bounds.
			e.Graphics.DrawRectangle(SystemPens.ControlDark, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
			TextRenderer.DrawText(e.Graphics, e.Header.Text, e.Font, e.Bounds, Color.Black,
				TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}
	}
}
