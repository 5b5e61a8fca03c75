/*
 * Drives the History window of a running probe and checks its charts, its Ok and Cancel handling,
 * its axis scaling, its Ctrl-drag zoom, its expand and view-all views, and its XOR rubber band.
 * Most tests first build a probe with chosen sensors through Probe. They then open the window
 * through History, which queues an answer for the modal dialog, runs the menu handler and rethrows
 * any assertion failure from inside it once the dialog has closed. Tick, Ui.Call and Ui.Field
 * reach private handlers and fields by reflection, so each sample and redraw happens synchronously
 * in the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GaldeRex;
using OpenHardwareMonitor.Hardware;
using Xunit;

namespace GaldeRex.Tests
{
	public class HistoryTests
	{
		// the History window, opened from the main window's menu; what the user does in it runs in act (its failures are rethrown here)
		static void History(ProbeForm pf, Action<HistoryForm> act)
		{
			// The answer runs inside the modal dialog's message loop, so a failing assertion is
			// captured with its stack trace and rethrown below, on the test's own path.
			ExceptionDispatchInfo failure = null;
			Ui.Answer(f =>
			{
				try { act((HistoryForm)f); }
				catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
				// If act did not close the window, for example because an assertion failed,
				// setting Cancel ends the modal loop so Ui.Menu can return.
				if (f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
			});
			// The handler shows the window modally, so by the time this returns the queued answer
			// has already run.
			Ui.Menu(pf, "historyToolStripMenuItem_Click");
			failure?.Throw();
		}

		// checks the sensors named in the selection panel and closes it
		static void Track(HistoryForm hf, params string[] names)
		{
			// Every check box is set, so any sensor that is not named is cleared rather than left
			// as it was.
			foreach (CheckBox c in Ui.All<CheckBox>(Ui.Field<Panel>(hf, "pnlSelection"))) c.Checked = names.Contains(c.Text);
			// The same handler that opens the selection applies the checks and hides the panel, as
			// the first test asserts.
			Ui.Menu(hf, "selectSensorsToolStripMenuItem_Click");
		}

		/// <summary>
		/// Starts a probe with no settings files, selects the named sensors and then clears the
		/// dirty flag, so that later checks of configIsDirty see only what the History window
		/// changed.
		/// </summary>
		static ProbeForm Probe(params string[] names)
		{
			ProbeForm pf = Ui.StartProbe();
			Ui.SelectSensors(pf, names);
			pf.galdeRexConfig.configIsDirty = false;
			return pf;
		}

		// one tick of the hardware tree's timer
		static void Tick(ProbeForm pf) { Ui.Call(pf.ohmdt, "timer_Tick", pf.ohmdt.timer, EventArgs.Empty); }

		static Chart[] Charts(HistoryForm hf) { return Ui.Field<Chart[]>(hf, "charts"); }
		/// <summary>
		/// The X and Y values are read as lists from a field of the series' point collection, so a
		/// whole series compares in one assertion.
		/// </summary>
		static List<double> Xs(Series s) { return Ui.Field<List<double>>(s.Points, "X"); }
		static List<double> Ys(Series s) { return Ui.Field<List<double>>(s.Points, "Y"); }

		[Fact]
		public void TrackedSensorsGetAChartPerTypeGrowingWithEachTickAndOkKeepsThem()
		{
			// Order matters below: index 2 is Memory, which is left untracked, and index 3 is Used
			// Memory.
			ProbeForm pf = Probe("CPU Total", "CPU Core #1", "Memory", "Used Memory");
			ohmSensor used = pf.galdeRexConfig.sensorsMonitored[3].ohms;
			History(pf, hf =>
			{
				Panel selection = Ui.Field<Panel>(hf, "pnlSelection");
				Assert.True(selection.Visible);
				// The sensors are grouped under one label per type, in monitored order: "Load:"
				// heads three sensors and "Data:" heads one.
				Assert.Equal(new[] { "Load:", "CPU Total", "CPU Core #1", "Memory", "Data:", "Used Memory" }, selection.Controls.Cast<Control>().Select(c => c.Text));
				Track(hf, "CPU Total", "CPU Core #1", "Used Memory");
				Assert.False(selection.Visible);
				Tick(pf);
				Tick(pf);
				Chart[] charts = Charts(hf);
				Assert.Equal(new[] { "Load", "Data" }, charts.Select(c => Ui.Field<string>(c.Titles[0], "Text")));
				Assert.Equal(new[] { "Seconds", "Seconds" }, charts.Select(c => c.ChartAreas[0].AxisX.Title));
				Assert.Equal(new[] { "%", "GB" }, charts.Select(c => c.ChartAreas[0].AxisY.Title));
				Assert.Equal(new[] { "CPU Total", "CPU Core #1" }, charts[0].Series.Select(s => Ui.Field<string>(s, "Name")));
				Series series = Assert.Single(charts[1].Series);
				Assert.Equal(used.valueHistory.Select(v => (double)v), Ys(series));
				// X values are elapsed milliseconds divided by 1000, because a history this short
				// uses the Seconds unit asserted above.
				Assert.Equal(used.ellapsedTimeHistory.Select(t => t / 1000), Xs(series));
				Assert.Equal(new[] { 0.0 }, Xs(series).Take(1));   // the history starts at 0 s, then one point a tick
				// Two ticks after tracking began give three points: the starting point plus one
				// for each tick.
				Assert.Equal(3, Ys(series).Count);
				Assert.Null(pf.galdeRexConfig.sensorsMonitored[2].ohms.valueHistory);

				// With continuous updating off, the sensor still records a fourth value, but the
				// chart keeps its three points.
				Ui.Field<CheckBox>(hf, "chkContinuous").Checked = false;
				Tick(pf);
				Assert.Equal(4, used.valueHistory.Count);
				Assert.Equal(3, Ys(series).Count);
				Ui.Click(hf, "Ok");
			});
			// Ok marks the settings dirty, so closing the probe writes them, and the restart below
			// reads them back.
			Assert.True(pf.galdeRexConfig.configIsDirty);
			Assert.DoesNotContain(Ui.Field<EventHandler>(pf.ohmdt, "UpdateSensors").GetInvocationList(), d => d.Target is HistoryForm);   // the closed window takes no more ticks
			pf.Close();

			pf = Ui.StartProbe(true);
			// The restarted probe's flags match the three sensors checked above, with Memory left
			// false.
			Assert.Equal(new[] { true, true, false, true }, pf.galdeRexConfig.sensorsMonitored.Select(w => w.isTrackingHistory));
			pf.Close();
			Assert.Empty(Ui.unanswered);
		}

		[Fact]
		public void CancelDropsTheTrackedSensorsAndOkWithTheSelectionOpenTakesThem()
		{
			ProbeForm pf = Probe("CPU Total", "Used Memory");
			History(pf, hf =>
			{
				Track(hf, "Used Memory");
				// Only Used Memory is tracked, so only its type, Data, gets a chart.
				Assert.Single(Charts(hf));
				Ui.Click(hf, "Cancel");
			});
			// Cancel drops the tracking and leaves the dirty flag false.
			Assert.False(pf.galdeRexConfig.sensorsMonitored[1].isTrackingHistory);
			Assert.False(pf.galdeRexConfig.configIsDirty);

			History(pf, hf =>
			{
				// The box is checked without closing the selection panel, and Ok still applies it.
				Ui.All<CheckBox>(Ui.Field<Panel>(hf, "pnlSelection")).First(c => c.Text == "Used Memory").Checked = true;
				Ui.Click(hf, "Ok");
			});
			Assert.True(pf.galdeRexConfig.sensorsMonitored[1].isTrackingHistory);
			Assert.True(pf.galdeRexConfig.configIsDirty);
			pf.Close();
		}

		[Fact]
		public void ChangingTheTrackedSensorsWithAMonitoredSensorThisMachineLacksKeepsMonitoring()
		{
			ProbeForm pf = Probe("CPU Total", "CPU Core #1", "Used Memory");
			SensorWidget lacking = pf.galdeRexConfig.sensorsMonitored[1];
			// The widget is given an id that names no sensor here, then marked dirty so that
			// closing the probe saves it.
			lacking.ohms = null;
			lacking.readID = "/cpu/0/load/9";
			lacking.readSType = SensorType.Load;
			pf.galdeRexConfig.configIsDirty = true;
			pf.Close();

			pf = Ui.StartProbe(true);
			// After reloading, no sensor matches that id, so the widget has no sensor.
			Assert.Null(pf.galdeRexConfig.sensorsMonitored[1].ohms);
			History(pf, hf =>
			{
				Track(hf, "CPU Total", "Used Memory");
				Tick(pf);
				Chart[] charts = Charts(hf);
				Assert.Equal(new[] { "Load", "Data" }, charts.Select(c => Ui.Field<string>(c.Titles[0], "Text")));
				Assert.Equal("CPU Total", Ui.Field<string>(charts[0].Series.Single(), "Name"));
				// Changing the tracked set with that widget present leaves the sampling timer
				// running.
				Assert.True(pf.ohmdt.timer.Enabled);
			});
			Assert.Null(pf.galdeRexConfig.sensorsMonitored[1].ohms);
			pf.Close();
		}

		[Fact]
		public void HistoryOpensBeforeTheFirstTickWhenTheSettingsTrackASensor()
		{
			ProbeForm pf = Probe("Used Memory");
			pf.galdeRexConfig.sensorsMonitored[0].isTrackingHistory = true;
			pf.galdeRexConfig.configIsDirty = true;
			// A 60-second interval keeps any tick from firing before the window is shown, so every
			// history is still empty.
			pf.ohmdt.timer.Interval = 60000;
			pf.Close();

			pf = Ui.StartProbe(true);
			Exception thrown = null;
			// Exceptions raised by the window's event handlers during Show are reported through
			// Application.ThreadException rather than thrown to the caller, so they are collected
			// here.
			ThreadExceptionEventHandler caught = (s, e) => thrown = e.Exception;
			Application.ThreadException += caught;
			// The window is constructed directly and shown without a modal loop, so the test keeps
			// control while it is open.
			using (HistoryForm hf = new HistoryForm(pf.galdeRexConfig, pf.ohmdt))
				try
				{
					hf.Show();
					Assert.Null(thrown);
					Assert.Empty(Charts(hf)[0].Series);
				}
				finally { Application.ThreadException -= caught; }
			pf.Close();
		}

		[Fact]
		public void TimeAxisTakesTheUnitOfTheLongestHistoryAndNiceRoundLimits()
		{
			ProbeForm pf = Probe("Used Memory");
			ohmSensor used = pf.galdeRexConfig.sensorsMonitored[0].ohms;
			History(pf, hf =>
			{
				Track(hf, "Used Memory");
				Axis x = Charts(hf)[0].ChartAreas[0].AxisX;
				// The longest time decides the unit. For example, 90000 ms is 1.5 min, which gives
				// Minutes and the values 1000/60000 and 1.5, on an axis from 0 to 1.6 in steps of
				// 0.2.
				var cases = new[] { new { ms = 3700.0, unit = "Seconds", div = 1000.0, max = 4.0, step = 0.5 },
					new { ms = 90000.0, unit = "Minutes", div = 60000.0, max = 1.6, step = 0.2 },
					new { ms = 9000000.0, unit = "Hours", div = 3600000.0, max = 2.5, step = 0.5 } };
				foreach (var c in cases)
				{
					used.ellapsedTimeHistory = new List<double> { 1000, c.ms };
					used.valueHistory = new List<float> { 5, 6 };
					// Calling the update handler directly redraws the chart from the replaced
					// histories without a timer tick.
					Ui.Call(hf, "Ohmdt_UpdateSensors", pf.ohmdt, EventArgs.Empty);
					Assert.Equal(c.unit, x.Title);
					Assert.Equal(0, x.Minimum);
					// The limits are computed in floating point, so they are compared to nine
					// decimal places.
					Assert.Equal(c.max, x.Maximum, 9);
					Assert.Equal(c.step, x.Interval, 9);
					Assert.Equal(new[] { 1000 / c.div, c.ms / c.div }, Xs(Charts(hf)[0].Series.Single()));
				}
			});
			pf.Close();
		}

		// presses or releases Ctrl as mono's X11 driver knows it: Control.ModifierKeys reads this key state table
		static void Ctrl(bool down)
		{
			// The static Keyboard object of mono's X11 driver is read by reflection.
			object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11")
				.GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
			// The high bit of a key's entry marks that key as pressed.
			Ui.Field<byte[]>(keyboard, "key_state_table")[(int)Keys.ControlKey] = (byte)(down ? 0x80 : 0);
		}

		static void Mouse(Chart chart, string what, Point p)
		{
			// Move events carry a click count of 0, while Down and Up carry 1.
			Ui.Call(chart, "OnMouse" + what, new MouseEventArgs(MouseButtons.Left, what == "Move" ? 0 : 1, p.X, p.Y, 0));
		}

		// the axis range, nice and round, encloses the values at the dragged pixels, within one interval
		static void AssertEncloses(Axis axis, double a, double b)
		{
			// A slack of 1% of the dragged span tolerates pixel rounding. For example, with low
			// 2.7, high 5.3 and an interval of 0.5, the minimum must lie between 2.226 and 2.726,
			// so 2.5 passes.
			double low = Math.Min(a, b), high = Math.Max(a, b), slack = 0.01 * (high - low);
			Assert.InRange(axis.Minimum, low - axis.Interval + slack, low + slack);
			Assert.InRange(axis.Maximum, high - slack, high + axis.Interval - slack);
			// The minimum must fall on a multiple of the interval.
			Assert.Equal(0, Math.IEEERemainder(axis.Minimum, axis.Interval), 9);
		}

		static double ValueAt(Axis axis, Rectangle plot, int px, bool isX)
		{
			// The mapping is linear within the plot, and Y is measured up from the bottom because
			// screen rows grow downward. For example, with left 50, width 400 and px 150, f is
			// 0.25, so an axis from 0 to 10 gives 2.5.
			double f = isX ? (px - plot.Left) / (double)plot.Width : (plot.Bottom - px) / (double)plot.Height;
			return axis.Minimum + f * (axis.Maximum - axis.Minimum);
		}

		static Color[] Screen(Control c, Point p)
		{
			using (Bitmap bmp = new Bitmap(9, 9))
			{
				// Copies a 9×9 block of screen pixels centred on p, which is offset by 4 each way.
				using (Graphics g = Graphics.FromImage(bmp)) g.CopyFromScreen(c.PointToScreen(p) - new Size(4, 4), Point.Empty, bmp.Size);
				return Pixels(bmp);
			}
		}

		[Fact]
		public void CtrlDragZoomsTheChartsItCrossesToTheDraggedRangeAndZoomOutRestores()
		{
			ProbeForm pf = Probe("CPU Total", "Used Memory");
			History(pf, hf =>
			{
				Track(hf, "CPU Total", "Used Memory");
				SensorWidget[] ws = pf.galdeRexConfig.sensorsMonitored.ToArray();
				// Both sensors get the same times, so both charts share an X range of 0 to 10
				// seconds.
				foreach (SensorWidget w in ws) w.ohms.ellapsedTimeHistory = new List<double> { 0, 5000, 10000 };
				ws[0].ohms.valueHistory = new List<float> { 20, 60, 40 };
				ws[1].ohms.valueHistory = new List<float> { 2, 3, 4 };
				Ui.Call(hf, "Ohmdt_UpdateSensors", pf.ohmdt, EventArgs.Empty);
				Chart[] charts = Charts(hf);
				Rectangle p0 = ((ChartScaleData)charts[0].Tag).innerPlotRectangle, p1 = ((ChartScaleData)charts[1].Tag).innerPlotRectangle;
				Axis x0 = charts[0].ChartAreas[0].AxisX, y0 = charts[0].ChartAreas[0].AxisY, y1 = charts[1].ChartAreas[0].AxisY;
				Assert.Equal(new[] { 0, 10, 2.0 }, new[] { x0.Minimum, x0.Maximum, x0.Interval });

				// from about a quarter into chart 0's plot down into chart 1's title, above its plot: chart 1 stays
				int dy = charts[1].Top - charts[0].Top;
				// Both points are in chart 0's coordinates: dy shifts the end point down into
				// chart 1, and p1.Top / 2 places it in chart 1's title.
				Point from = new Point(p0.Left + p0.Width * 27 / 100, p0.Top + p0.Height * 27 / 100), to = new Point(p0.Left + p0.Width * 53 / 100, dy + p1.Top / 2);
				// The values under the pixels are taken before the zoom changes the axes.
				double xa = ValueAt(x0, p0, from.X, true), xb = ValueAt(x0, p0, to.X, true), ya = ValueAt(y0, p0, from.Y, false);
				Color[] before = Screen(charts[0], from);
				double yb = 0;
				// The finally block releases Ctrl, so the key state does not stay pressed for
				// later code.
				Ctrl(true);
				try
				{
					Mouse(charts[0], "Down", from);
					Mouse(charts[0], "Move", to);
					// While the mouse drags, the rubber band changes the pixels under the start
					// point; after the button is released it is gone.
					Assert.NotEqual(before, Screen(charts[0], from));
					Mouse(charts[0], "Up", to);
					Assert.Equal(before, Screen(charts[0], from));
					AssertEncloses(x0, xa, xb);
					AssertEncloses(y0, ya, 20);
					// The drag ended outside chart 1's plot, so chart 1 keeps its range.
					Assert.False(((ChartScaleData)charts[1].Tag).isZoomed);

					// zoom out, then from the same point into chart 1's plot: both charts
					ToolStripMenuItem zoomOut = Ui.Field<ToolStripMenuItem>(hf, "zoomOutToolStripMenuItem");
					// Zoom out acts on the chart stored in the menu item's Tag.
					zoomOut.Tag = charts[0];
					zoomOut.PerformClick();
					// Zooming out restores the automatic ranges: 0 to 10 in steps of 2 on X, and 0
					// to 60 in steps of 10 on Y.
					Assert.Equal(new[] { 0, 10, 2.0, 0, 60, 10 }, new[] { x0.Minimum, x0.Maximum, x0.Interval, y0.Minimum, y0.Maximum, y0.Interval });
					to.Y = dy + p1.Top + p1.Height * 27 / 100;
					ya = ValueAt(y0, p0, from.Y, false);
					// The end point is inside chart 1, so its value is read in chart 1's
					// coordinates by removing dy.
					yb = ValueAt(y1, p1, to.Y - dy, false);
					// The drag runs the other way this time, from the lower point to the upper
					// one.
					Mouse(charts[0], "Down", to);
					Mouse(charts[0], "Move", from);
					Mouse(charts[0], "Up", from);
				}
				finally { Ctrl(false); }
				AssertEncloses(x0, xa, xb);
				// Both charts the drag crossed take the same X range.
				AssertEncloses(charts[1].ChartAreas[0].AxisX, xa, xb);
				AssertEncloses(y0, ya, 0);
				AssertEncloses(y1, yb, 4);
			});
			pf.Close();
		}

		[Fact]
		public void ExpandShowsOneChartAloneAndViewAllShowsThemAll()
		{
			ProbeForm pf = Probe("CPU Total", "Used Memory");
			History(pf, hf =>
			{
				Track(hf, "CPU Total", "Used Memory");
				Chart[] charts = Charts(hf);
				Panel panel = Ui.Field<Panel>(hf, "pnlCharts");
				ToolStripMenuItem expand = Ui.Field<ToolStripMenuItem>(hf, "expandToolStripMenuItem");
				// Expand acts on the chart stored in the menu item's Tag.
				expand.Tag = charts[1];
				expand.PerformClick();
				Assert.False(charts[0].Visible);
				Assert.Equal(panel.ClientRectangle, charts[1].Bounds);
				Ui.Field<ToolStripMenuItem>(hf, "viewAllToolStripMenuItem").PerformClick();
				Assert.True(charts[0].Visible);
				// View all stacks the charts with no gap: the first at the top, the second
				// directly beneath it, and the last ending at the panel's bottom.
				Assert.Equal(new[] { 0, charts[0].Bottom, panel.ClientSize.Height }, new[] { charts[0].Top, charts[1].Top, charts[1].Bottom });
			});
			pf.Close();
		}

		[Fact]
		public void XorRectangleDrawnTwiceLeavesNoTrace()
		{
			using (Bitmap bmp = new Bitmap(20, 20))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.FromArgb(40, 120, 200));
				g.FillRectangle(Brushes.Yellow, 0, 0, 6, 20);
				Color[] before = Pixels(bmp);
				GDI32.DrawXORRectangle(g, Pens.Black, new Rectangle(4, 4, 10, 10));
				g.Flush();
				// The top edge over the blue background comes out inverted: 40, 120 and 200 become
				// 215, 135 and 55.
				Assert.Equal(Color.FromArgb(215, 135, 55).ToArgb(), bmp.GetPixel(9, 4).ToArgb());
				// The left edge over yellow also comes out inverted: 255, 255 and 0 become 0, 0
				// and 255.
				Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), bmp.GetPixel(4, 9).ToArgb());
				// Pixels inside the rectangle are left untouched.
				Assert.Equal(before[9 * 20 + 9], bmp.GetPixel(9, 9));
				GDI32.DrawXORRectangle(g, Pens.Black, new Rectangle(4, 4, 10, 10));
				g.Flush();
				// The second identical draw inverts the same pixels again, restoring every one of
				// them.
				Assert.Equal(before, Pixels(bmp));
			}
		}

		static Color[] Pixels(Bitmap bmp)
		{
			// Pixels are listed row by row, so index y × width + x holds (x, y); 9 × 20 + 9 above
			// is pixel (9, 9).
			return Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width)).ToArray();
		}
	}
}
