// Stand-in for System.Windows.Forms.DataVisualization.Charting (mono's copy throws
// NotImplementedException): a plain control with only the members HistoryForm calls.
// Layout follows the real control: ChartArea.Position is in percent of the chart's client
// size, ChartArea.InnerPlotPosition in percent of the chart area. All series are drawn in
// the first chart area, as HistoryForm uses only one.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum ChartColorPalette { None, Bright }

	public enum SeriesChartType { Line }

	public enum TextOrientation { Auto, Horizontal }

	public class Chart : Control, ISupportInitialize
	{
		// Series colours, standing in for every palette.
		static readonly Color[] colors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple,
			Color.Teal, Color.Magenta, Color.SaddleBrown, Color.Olive, Color.Navy };

		public Chart()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw, true);
			BackColor = Color.White;
			ChartAreas = new ChartElementCollection<ChartArea>(this, (area, chart) => area.Chart = chart);
			Legends = new ChartElementCollection<Legend>(this, null);
			Series = new ChartElementCollection<Series>(this, (series, chart) => series.Chart = chart);
			Titles = new TitleCollection(this);
		}

		public ChartElementCollection<ChartArea> ChartAreas { get; }
		public ChartElementCollection<Legend> Legends { get; }
		public ChartElementCollection<Series> Series { get; }
		public TitleCollection Titles { get; }
		public ChartColorPalette Palette { get; set; } = ChartColorPalette.Bright;

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		internal static bool IsFinite(double value) => !double.IsNaN(value) && !double.IsInfinity(value);

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (Titles.Count > 0)
				DrawText(g, Titles[0].Text, Titles[0].Font, ClientSize.Width / 2f, 4, StringAlignment.Center, StringAlignment.Near);
			if (ChartAreas.Count > 0) DrawArea(g, ChartAreas[0]);
			base.OnPaint(e);
		}

		void DrawArea(Graphics g, ChartArea area)
		{
			RectangleF plot = area.PlotRectangle;
			if (plot.Width <= 0 || plot.Height <= 0) return;
			g.DrawRectangle(Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);
			DrawAxis(g, area.AxisX, true, plot);
			DrawAxis(g, area.AxisY, false, plot);

			// Series, clipped to the inner plot rectangle.
			AxisScale xScale = area.AxisX.GetScale(), yScale = area.AxisY.GetScale();
			GraphicsState state = g.Save();
			g.SetClip(plot);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			for (int i = 0; i < Series.Count; i++)
				DrawSeries(g, Series[i], colors[i % colors.Length], xScale, yScale, RectangleF.Inflate(plot, 4, 4));
			g.Restore(state);

			// Legend: a colour sample and the name of each series, right of the plot.
			if (Legends.Count == 0) return;
			float y = plot.Top, lineHeight = Font.Height + 2;
			for (int i = 0; i < Series.Count; i++)
				if (Series[i].IsVisibleInLegend)
				{
					using (Brush brush = new SolidBrush(colors[i % colors.Length]))
						g.FillRectangle(brush, plot.Right + 8, y + lineHeight / 2 - 2, 16, 4);
					DrawText(g, Series[i].Name, Font, plot.Right + 28, y + lineHeight / 2, StringAlignment.Near, StringAlignment.Center);
					y += lineHeight;
				}
		}

		// Tick marks and labels at each Interval from Minimum to Maximum, then the axis title.
		void DrawAxis(Graphics g, Axis axis, bool isX, RectangleF plot)
		{
			AxisScale scale = axis.GetScale();
			double span = scale.Max - scale.Min, step = axis.Interval;
			if (!(step > 0)) step = span / 10;
			// At most 20 labels, no closer than about a label's size: widen the step by 1, 2 or 5 times a power of 10.
			double maxLabels = Math.Max(1, Math.Min(20, Math.Floor(isX ? plot.Width / 40 : plot.Height / (Font.Height + 2))));
			double factor = span / step / maxLabels;
			if (factor > 1)
			{
				double decade = Math.Pow(10, Math.Floor(Math.Log10(factor)));
				step *= factor <= decade ? decade : factor <= 2 * decade ? 2 * decade : factor <= 5 * decade ? 5 * decade : 10 * decade;
			}
			float labelWidth = 0, labelRight = float.MinValue; // widest Y label, right end of the last X label
			for (int k = 0; span > 0 && k <= span / step + 1e-9; k++)
			{
				double value = scale.Min + k * step;
				if (Math.Abs(value) < step * 1e-9) value = 0;
				string text = value.ToString("G10");
				float p = (float)scale.ToPixel(value);
				if (isX)
				{
					g.DrawLine(Pens.Black, p, plot.Bottom, p, plot.Bottom + 4);
					float width = g.MeasureString(text, Font).Width;
					if (p - width / 2 < labelRight) continue; // would overlap the previous label
					DrawText(g, text, Font, p, plot.Bottom + 5, StringAlignment.Center, StringAlignment.Near);
					labelRight = p + width / 2 + 4;
				}
				else
				{
					g.DrawLine(Pens.Black, plot.Left - 4, p, plot.Left, p);
					DrawText(g, text, Font, plot.Left - 5, p, StringAlignment.Far, StringAlignment.Center);
					labelWidth = Math.Max(labelWidth, g.MeasureString(text, Font).Width);
				}
			}
			if (isX)
				DrawText(g, axis.Title, axis.TitleFont, plot.Left + plot.Width / 2, plot.Bottom + 6 + Font.Height,
					StringAlignment.Center, StringAlignment.Near);
			else
				DrawText(g, axis.Title, axis.TitleFont, plot.Left - 8 - labelWidth, plot.Top + plot.Height / 2,
					StringAlignment.Far, StringAlignment.Center);
		}

		// The series as polylines: each segment is clipped to bounds, and runs of joined segments are drawn together.
		static void DrawSeries(Graphics g, Series series, Color color, AxisScale xScale, AxisScale yScale, RectangleF bounds)
		{
			List<double> xs = series.Points.X, ys = series.Points.Y;
			List<PointF> run = new List<PointF>();
			using (Pen pen = new Pen(color, series.BorderWidth))
			{
				for (int i = 1; i < xs.Count; i++)
				{
					double x0 = xScale.ToPixel(xs[i - 1]), y0 = yScale.ToPixel(ys[i - 1]);
					double x1 = xScale.ToPixel(xs[i]), y1 = yScale.ToPixel(ys[i]);
					if (!ClipSegment(bounds, ref x0, ref y0, ref x1, ref y1))
					{
						DrawRun(g, pen, run);
						continue;
					}
					PointF start = new PointF((float)x0, (float)y0);
					if (run.Count == 0 || run[run.Count - 1] != start)
					{
						DrawRun(g, pen, run);
						run.Add(start);
					}
					run.Add(new PointF((float)x1, (float)y1));
				}
				DrawRun(g, pen, run);
			}
		}

		static void DrawRun(Graphics g, Pen pen, List<PointF> run)
		{
			if (run.Count > 1) g.DrawLines(pen, run.ToArray());
			run.Clear();
		}

		// Liang-Barsky clipping of the segment (x0, y0)-(x1, y1) to r; false when nothing of it is inside.
		static bool ClipSegment(RectangleF r, ref double x0, ref double y0, ref double x1, ref double y1)
		{
			if (!IsFinite(x0) || !IsFinite(y0) || !IsFinite(x1) || !IsFinite(y1)) return false;
			double dx = x1 - x0, dy = y1 - y0, t0 = 0, t1 = 1;
			double[] p = { -dx, dx, -dy, dy };
			double[] q = { x0 - r.Left, r.Right - x0, y0 - r.Top, r.Bottom - y0 };
			for (int i = 0; i < 4; i++)
			{
				if (p[i] == 0)
				{
					if (q[i] < 0) return false;
					continue;
				}
				double t = q[i] / p[i];
				if (p[i] < 0) t0 = Math.Max(t0, t);
				else t1 = Math.Min(t1, t);
				if (t0 > t1) return false;
			}
			x1 = x0 + t1 * dx;
			y1 = y0 + t1 * dy;
			x0 += t0 * dx;
			y0 += t0 * dy;
			return true;
		}

		static void DrawText(Graphics g, string text, Font font, float x, float y, StringAlignment horizontal, StringAlignment vertical)
		{
			if (string.IsNullOrEmpty(text)) return;
			using (StringFormat format = new StringFormat { Alignment = horizontal, LineAlignment = vertical })
				g.DrawString(text, font, Brushes.Black, x, y, format);
		}
	}

	// A list of chart elements: changes repaint the chart, and attach (if any) tells an element its chart.
	public class ChartElementCollection<T> : Collection<T>
	{
		readonly Chart chart;
		readonly Action<T, Chart> attach;

		internal ChartElementCollection(Chart chart, Action<T, Chart> attach)
		{
			this.chart = chart;
			this.attach = attach;
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			attach?.Invoke(item, chart);
			chart.Invalidate();
		}

		protected override void SetItem(int index, T item)
		{
			attach?.Invoke(this[index], null);
			base.SetItem(index, item);
			attach?.Invoke(item, chart);
			chart.Invalidate();
		}

		protected override void RemoveItem(int index)
		{
			attach?.Invoke(this[index], null);
			base.RemoveItem(index);
			chart.Invalidate();
		}

		protected override void ClearItems()
		{
			foreach (T item in this) attach?.Invoke(item, null);
			base.ClearItems();
			chart.Invalidate();
		}
	}

	public class TitleCollection : ChartElementCollection<Title>
	{
		internal TitleCollection(Chart chart) : base(chart, null) { }

		public Title Add(string text)
		{
			Title title = new Title(text);
			Add(title);
			return title;
		}
	}

	public class Title
	{
		internal readonly string Text;

		internal Title(string text) { Text = text; }

		public Font Font { get; set; } = Control.DefaultFont;
	}

	public class Legend
	{
		// The name only tells legends apart in the real control; here it is not needed.
		public Legend(string name) { }
	}

	public class ChartArea
	{
		// The name only tells areas apart in the real control; here it is not needed.
		public ChartArea(string name)
		{
			AxisX = new Axis(this, true);
			AxisY = new Axis(this, false);
		}

		internal Chart Chart;

		public Axis AxisX { get; }
		public Axis AxisY { get; }
		public Cursor CursorX { get; } = new Cursor();
		public Cursor CursorY { get; } = new Cursor();
		// The automatic positions leave room for the title above, the legend right, and axis labels left and below.
		public ElementPosition Position { get; } = new ElementPosition(new RectangleF(0, 8, 82, 92));
		public ElementPosition InnerPlotPosition { get; } = new ElementPosition(new RectangleF(15, 3, 82, 85));

		internal RectangleF AreaRectangle =>
			Position.ToPixels(new RectangleF(PointF.Empty, Chart == null ? SizeF.Empty : (SizeF)Chart.ClientSize));

		internal RectangleF PlotRectangle => InnerPlotPosition.ToPixels(AreaRectangle);
	}

	// A rectangle in percent of an outer rectangle.
	public class ElementPosition
	{
		readonly RectangleF automatic;

		internal ElementPosition(RectangleF automatic) { this.automatic = automatic; }

		public bool Auto { get; set; } = true;
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }

		internal RectangleF ToPixels(RectangleF outer)
		{
			RectangleF p = Auto ? automatic : new RectangleF(X, Y, Width, Height);
			return new RectangleF(outer.X + outer.Width * p.X / 100, outer.Y + outer.Height * p.Y / 100,
				outer.Width * p.Width / 100, outer.Height * p.Height / 100);
		}
	}

	public class Cursor
	{
		public bool IsUserSelectionEnabled { get; set; }
	}

	public class AxisScaleView
	{
		public bool Zoomable { get; set; } = true;
	}

	public class Axis
	{
		readonly ChartArea area;
		readonly bool isX;
		double minimum = double.NaN, maximum = double.NaN, interval;
		string title = "";

		internal Axis(ChartArea area, bool isX)
		{
			this.area = area;
			this.isX = isX;
		}

		public string Title { get { return title; } set { title = value; Repaint(); } }
		public Font TitleFont { get; set; } = Control.DefaultFont;
		public AxisScaleView ScaleView { get; } = new AxisScaleView();
		public TextOrientation TextOrientation { get; set; }

		// Minimum and Maximum are automatic while unset (or NaN).
		public double Minimum
		{
			get
			{
				if (!double.IsNaN(minimum)) return minimum;
				GetAutoRange(out double min, out double max);
				return min;
			}
			set { minimum = value; Repaint(); }
		}

		public double Maximum
		{
			get
			{
				if (!double.IsNaN(maximum)) return maximum;
				GetAutoRange(out double min, out double max);
				return max;
			}
			set { maximum = value; Repaint(); }
		}

		// 0 or NaN: a tenth of the range is drawn.
		public double Interval { get { return interval; } set { interval = value; Repaint(); } }

		public double PixelPositionToValue(double position) => GetScale().ToValue(position);

		// Left (X) or bottom (Y) edge of the inner plot rectangle is Minimum, right or top edge is Maximum.
		internal AxisScale GetScale()
		{
			RectangleF plot = area.PlotRectangle;
			double low = isX ? plot.Left : plot.Bottom, high = isX ? plot.Right : plot.Top;
			AxisScale scale = new AxisScale { Min = Minimum, Max = Maximum, PixelLow = low };
			scale.Factor = scale.Max == scale.Min ? 0 : (high - low) / (scale.Max - scale.Min);
			return scale;
		}

		// The extent of the chart's points on this axis; 0 to 1 without points, widened by 1 when flat.
		void GetAutoRange(out double min, out double max)
		{
			min = double.PositiveInfinity;
			max = double.NegativeInfinity;
			if (area.Chart != null)
				foreach (Series series in area.Chart.Series)
					foreach (double value in isX ? series.Points.X : series.Points.Y)
						if (Chart.IsFinite(value))
						{
							min = Math.Min(min, value);
							max = Math.Max(max, value);
						}
			if (min > max)
			{
				min = 0;
				max = 1;
			}
			else if (min == max)
			{
				min -= 1;
				max += 1;
			}
		}

		void Repaint() => area.Chart?.Invalidate();
	}

	// Linear map between axis values and client pixels: Min lies at PixelLow, and Factor is pixels per unit.
	struct AxisScale
	{
		public double Min, Max, PixelLow, Factor;

		public double ToPixel(double value) => PixelLow + (value - Min) * Factor;

		public double ToValue(double pixel) => Factor == 0 ? Min : Min + (pixel - PixelLow) / Factor;
	}

	public class Series
	{
		internal readonly string Name;
		internal Chart Chart;

		public Series(string name)
		{
			Name = name;
			Points = new DataPointCollection(this);
		}

		public bool IsVisibleInLegend { get; set; } = true;
		public bool IsXValueIndexed { get; set; }
		public SeriesChartType ChartType { get; set; }
		public int BorderWidth { get; set; } = 1;
		public DataPointCollection Points { get; }
	}

	public class DataPointCollection
	{
		readonly Series series;
		internal readonly List<double> X = new List<double>(), Y = new List<double>();

		internal DataPointCollection(Series series) { this.series = series; }

		public void AddXY(double x, double y)
		{
			X.Add(x);
			Y.Add(y);
			series.Chart?.Invalidate();
		}
	}
}
