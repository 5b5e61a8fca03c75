using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace GaldeRex
{
	// What HistoryForm keeps with each chart (its Tag) for zooming in and back out.
	public class ChartScaleData
	{
		public Chart chart;
		public int chartIndex;
		public bool isZoomed = false;
		public double xBaseInt, xBaseMin, xBaseMax;
		public double yBaseInt, yBaseMin, yBaseMax;

		// The inner plot area in the chart's client pixels: the chart area's Position is in percent
		// of the chart, and its InnerPlotPosition in percent of that area.
		public Rectangle innerPlotRectangle
		{
			get
			{
				ChartArea area = chart.ChartAreas[0];
				Size size = chart.ClientSize;
				float ax = area.Position.X * size.Width / 100f, ay = area.Position.Y * size.Height / 100f;
				float aw = area.Position.Width * size.Width / 100f, ah = area.Position.Height * size.Height / 100f;
				return Rectangle.Round(new RectangleF(ax + area.InnerPlotPosition.X * aw / 100f, ay + area.InnerPlotPosition.Y * ah / 100f,
					area.InnerPlotPosition.Width * aw / 100f, area.InnerPlotPosition.Height * ah / 100f));
			}
		}
	}
}
