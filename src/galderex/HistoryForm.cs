/*
 * Shows the recorded history of monitored sensors as one stacked line chart per tracked sensor
 * type, lets the user choose which sensors record history, and supports Ctrl-drag zooming. The
 * constructor builds a checkbox list from probeConfig.sensorsMonitored and calls SetupCharts,
 * which creates the charts, estimates memory use and subscribes to ohmdt.UpdateSensors. Each
 * update event runs AddDataToCharts, which appends only points not yet plotted, unless
 * suspendUpdates or zoomingNow is set or continuous update is unchecked. Each chart's Tag holds a
 * ChartScaleData that ties it to its index and to the base scales that zoom-out restores. Changing
 * the selection clears every history, restarts monitoring and rebuilds the charts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
    public partial class HistoryForm : Form
    {
        /// <summary>
        /// Supplies the update timer and UpdateSensors event, the unit names indexed by sensor
        /// type, and StartMonitoring/StopMonitoring used when the selection changes.
        /// </summary>
        ohmDataTree ohmdt;
        /// <summary>
        /// Holds sensorsMonitored; this form reads and rewrites each entry's isTrackingHistory flag
        /// and sets configIsDirty.
        /// </summary>
        ProbeConfig probeConfig = null;

        /// <summary>
        /// Arrays sized by this count are indexed with (int)SensorType, so every enum value must be
        /// below the count, as with values running from 0 without gaps.
        /// </summary>
        int typeCount = Enum.GetValues(typeof(SensorType)).Cast<SensorType>().Count();
        /// <summary>
        /// One entry per chart, in order of first appearance in sensorsMonitored; charts[i] plots
        /// trackedSensorTypes[i].
        /// </summary>
        List<SensorType> trackedSensorTypes = null;
        /// <summary>
        /// Set only when the sensor selection actually changed; btnOk_Click turns it into
        /// DialogResult.OK.
        /// </summary>
        bool trackedSensorsChanged = false;
        /// <summary>
        /// Null when no sensor tracks history; most handlers check for null or zero length first.
        /// </summary>
        Chart[] charts;
        /// <summary>
        /// Blocks chart updates while the selection panel is open and after the form is closing.
        /// </summary>
        bool suspendUpdates = false;

        // Nice round numbers.
        double[] roundMantissa = new double[] { 1, 1.2, 1.4, 1.6, 1.8, 2, 2.5, 3, 4, 5, 6, 8, 10 };
        /// <summary>
        /// Parallel to roundMantissa: for a range scaled to coef × 10^n, the first mantissa ≥ coef
        /// gives the tick step roundInterval[i] × 10^n; for example coef 4.4 picks mantissa 5 and
        /// step 1 × 10^n.
        /// </summary>
        double[] roundInterval = new double[] { 0.2, 0.2, 0.2, 0.2, 0.2, 0.5, 0.5, 0.5, 0.5, 1, 1, 2, 2 };

        /// <summary>
        /// Held in client coordinates of zoomChart; width and height go negative while dragging up
        /// or left until chart_MouseUp normalises them.
        /// </summary>
        Rectangle zoomRect;
        /// <summary>
        /// Number of history points already plotted in every series; 0 tells AddDataToCharts to
        /// clear and rebuild all series from the first point.
        /// </summary>
        int oldMinCount = 0;
        /// <summary>
        /// True from a Ctrl+left press on a chart until the left button is released; it pauses data
        /// updates and cancels both context menus.
        /// </summary>
        bool zoomingNow = false;
        /// <summary>
        /// Chart where the zoom drag started; zoomRect is in its coordinates.
        /// </summary>
        Chart zoomChart = null;
        //---------------------------------------------------------------------
        // Constructor.
        public HistoryForm(ProbeConfig pc, ohmDataTree ohmdt)
        {
            // Must run first, because everything below works on pnlSelection and the other
            // designer controls it creates.
            InitializeComponent();
            probeConfig = pc;
            this.ohmdt = ohmdt;

            // Setup sensor selection panel.
            bool[] sensorTypePresent = new bool[typeCount];
            // Marks each sensor type that has at least one monitored sensor, so only those types
            // get a heading in the selection panel.
            for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++) sensorTypePresent[(int)probeConfig.sensorsMonitored[i].sType] = true;
            // Clears the designer's placeholder controls before the checkboxes are built.
            pnlSelection.Controls.Clear();
            int yTop = 10;
            // Lays out in enum order: a type label, then one checkbox per sensor of that type,
            // with yTop advancing down the panel after each control.
            for (int i = 0; i < typeCount; i++) if (sensorTypePresent[i])
                {
                    // Setup label.
                    Label label = new Label();
                    // The index prefix keeps control names distinct even when two type names share
                    // text.
                    label.Name = "Lbl" + i.ToString() + " " + ((SensorType)i).ToString();
                    label.Text = ((SensorType)i).ToString() + ":";
                    pnlSelection.Controls.Add(label);
                    label.Left = 10;
                    label.Top = yTop;
                    // Steps by four fifths of the control height for a tighter list; with integer
                    // arithmetic a height of 20 advances yTop by 16.
                    yTop += 4 * label.Height / 5;

                    for (int j = 0; j < probeConfig.sensorsMonitored.Count; j++)
                    {
                        SensorWidget sw = probeConfig.sensorsMonitored[j];
                        if ((int)sw.sType == i)
                        {
                            // Checkboxes.
                            CheckBox check = new CheckBox();
                            check.Name = "Chk " + j.ToString() + sw.DisplayName;
                            check.Text = sw.DisplayName;
                            // The Tag is the sensor's index in sensorsMonitored;
                            // selectSensorsToolStripMenuItem_Click uses it to write the choice
                            // back to that sensor.
                            check.Tag = j;
                            check.Margin = new Padding(0);
                            pnlSelection.Controls.Add(check);
                            check.Left = label.Left + 10;
                            check.Top = yTop;
                            yTop += 4 * check.Height / 5;
                            // Starts each box in the sensor's current tracking state, so closing
                            // the panel without edits registers no change.
                            check.Checked = sw.isTrackingHistory;
                        }
                    }
                    // Adds half a label height of space before the next type's heading.
                    yTop += label.Height / 2;
                }

            // Setup charts.
            SetupCharts();
            // The selection panel opens at start only when there is no chart, so a user with
            // nothing tracked lands straight on the sensor chooser.
            pnlSelection.Visible = (charts == null || charts.Length == 0);

            // Setup width of selection panel.
            int maxWid = 0;
            Control.ControlCollection controls = pnlSelection.Controls;
            // Sizes the panel to its rightmost control's right edge plus a 10-pixel margin, so the
            // longest sensor name is not clipped.
            for (int i = 0; i < controls.Count; i++) if (controls[i].Right > maxWid) maxWid = controls[i].Right;
            pnlSelection.Width = maxWid + 10;
        }
        //---------------------------------------------------------------------
        // Setup charts.
        private void SetupCharts()
        {
            // Check for tracked sensors and set tracked sensor types.
            oldMinCount = 0;
            // Rebuilt on every call; oldMinCount was reset just above so the next AddDataToCharts
            // replots every series from the first sample.
            trackedSensorTypes = new List<SensorType>(typeCount);
            bool[] typeUsed = new bool[typeCount];
            // Counts the tracked sensors for the memory estimate below.
            int count = 0;
            for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++)
            {
                SensorWidget sw = probeConfig.sensorsMonitored[i];

                // Just a coincidence, but convenient, that the number of
                // history points is the same as the number of history sensors.
                count += sw.isTrackingHistory ? 1 : 0;
                // A type is added only once, at its first tracked sensor, so each type gets one
                // chart however many of its sensors are tracked.
                if (!typeUsed[(int)sw.sType] && sw.isTrackingHistory)
                {
                    // Add new sensor type to list.
                    trackedSensorTypes.Add(sw.sType);
                    typeUsed[(int)sw.sType] = true;
                }
            }

            // Calculate memory demand.
            double B_per_hr = 60.0 * 60 * 1000 * 20 / ohmdt.timer.Interval;
            B_per_hr *= count;
            lblMemDemandUnits.Text = "B/hr";
            // Picks the unit: up to 1024 stays in B/hr, below 1024² becomes KB/hr, and below 1024³
            // becomes MB/hr.
            if (B_per_hr > 1024)
            {
                if (B_per_hr < 1024 * 1024)
                {
                    lblMemDemandUnits.Text = "KB/hr";
                    B_per_hr /= 1024;
                }
                else if (B_per_hr < 1024 * 1024 * 1024)
                {
                    lblMemDemandUnits.Text = "MB/hr";
                    B_per_hr /= 1024 * 1024;
                }
            }

            // Whole numbers from 10 upwards, one decimal place below 10, for example 211 or 3.5.
            txtMemDemand.Text = B_per_hr.ToString(B_per_hr >= 10 ? "N0" : "N1");

            // Layout is suspended while the old charts are disposed and the new ones are added to
            // pnlCharts.
            this.SuspendLayout();

            // Setup control array.
            {
                // Disposes the previous charts before building replacements, since this runs again
                // whenever the tracked selection changes.
                if (charts != null)
                {
                    if (charts.Length != 0)
                    {
                        for (int i = 0; i < charts.Length; i++) charts[i].Dispose();
                    }
                    charts = null;
                }
                // With nothing tracked, charts stays null and the loop below never runs.
                if (trackedSensorTypes.Count > 0) charts = new Chart[trackedSensorTypes.Count];
                for (int i = 0; i < trackedSensorTypes.Count; i++)
                {
                    charts[i] = new Chart();
                    // The ChartScaleData in the chart's Tag carries its index and its base and
                    // zoom scales; the mouse and menu handlers recover it from the chart.
                    ChartScaleData scaleData = new ChartScaleData();
                    scaleData.chart = charts[i];
                    scaleData.chartIndex = i;
                    charts[i].Tag = scaleData;
                    ((System.ComponentModel.ISupportInitialize)(charts[i])).BeginInit();
                    charts[i].Name = "Chart" + trackedSensorTypes[i].ToString();

                    ChartArea chartArea = new ChartArea(trackedSensorTypes[i].ToString() + "Area");
                    Legend legend = new Legend("Legend1");
                    charts[i].ChartAreas.Add(chartArea);
                    charts[i].Legends.Add(legend);
                    pnlCharts.Controls.Add(charts[i]);

                    charts[i].Titles.Add(trackedSensorTypes[i].ToString());
                    Font fnt = charts[i].Titles[0].Font;
                    charts[i].Titles[0].Font = new Font(fnt.FontFamily, fnt.Size, FontStyle.Bold);
                    // AddDataToCharts compares this title with the current time unit to detect a
                    // change from seconds to minutes or hours.
                    charts[i].ChartAreas[0].AxisX.Title = getXTitle();
                    // The control's own zooming and selection are turned off because zooming is
                    // done by the Ctrl-drag handlers below.
                    charts[i].ChartAreas[0].AxisX.ScaleView.Zoomable = false;
                    fnt = charts[i].ChartAreas[0].AxisX.TitleFont;
                    charts[i].ChartAreas[0].AxisX.TitleFont = new Font(fnt.FontFamily, fnt.Size, FontStyle.Bold);

                    // Y-axis title is the unit string looked up by the sensor type's numeric
                    // value.
                    charts[i].ChartAreas[0].AxisY.Title = ohmdt.sensorUnits[(int)trackedSensorTypes[i]];
                    charts[i].ChartAreas[0].AxisY.ScaleView.Zoomable = false;
                    charts[i].ChartAreas[0].AxisY.TextOrientation = TextOrientation.Horizontal;
                    fnt = charts[i].ChartAreas[0].AxisY.TitleFont;
                    charts[i].ChartAreas[0].AxisY.TitleFont = new Font(fnt.FontFamily, fnt.Size, FontStyle.Bold);

                    charts[i].ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
                    charts[i].ChartAreas[0].CursorY.IsUserSelectionEnabled = false;

                    // Paint draws a border; the mouse handlers drive the zoom rectangle across all
                    // charts.
                    charts[i].Paint += Chart_Paint;
                    charts[i].ContextMenuStrip = contextMenuCharts;
                    charts[i].Palette = ChartColorPalette.Bright;

                    charts[i].MouseDown += chart_MouseDown;
                    charts[i].MouseMove += chart_MouseMove;
                    charts[i].MouseUp += chart_MouseUp;

                    // Fixed percentage positions for the chart area and inner plot give every
                    // chart the same plot layout whatever its height.
                    charts[i].ChartAreas[0].Position.Auto = false;
                    charts[i].ChartAreas[0].Position.X = 8;
                    charts[i].ChartAreas[0].Position.Y = 10;
                    charts[i].ChartAreas[0].Position.Width = 80f;
                    charts[i].ChartAreas[0].Position.Height = 80f;

                    charts[i].ChartAreas[0].InnerPlotPosition.Auto = false;
                    charts[i].ChartAreas[0].InnerPlotPosition.X = 10f;
                    charts[i].ChartAreas[0].InnerPlotPosition.Y = 10f;
                    charts[i].ChartAreas[0].InnerPlotPosition.Width = 80f;
                    charts[i].ChartAreas[0].InnerPlotPosition.Height = 80f;

                    ((System.ComponentModel.ISupportInitialize)(charts[i])).EndInit();
                }
            }
            this.ResumeLayout();
            // Unsubscribing before subscribing keeps a single handler attached however many times
            // SetupCharts runs.
            ohmdt.UpdateSensors -= Ohmdt_UpdateSensors;
            ohmdt.UpdateSensors += Ohmdt_UpdateSensors;
        }
        //---------------------------------------------------------------------
        // Round up, or down, to nice values, according to the range of values.
        private void GetNiceRoundNumbers(ref double minValue, ref double maxValue, ref double axisInterval)
        {
            // Can't have max < min.
            double min = Math.Min(minValue, maxValue);
            // Sorting the inputs means callers may pass the bounds in either order, as
            // SetZoomAxisScale does for the y axis.
            double max = Math.Max(minValue, maxValue);
            double range = max - min;

            // Don't try when range is 0.
            if (range == 0)
            {
                // Stuck again. Find an arbitrary scale permitting interval of 0.2
                if (min == 0)
                {
                    // An all-zero range gets a fixed 0 to 1 axis with step 0.2.
                    minValue = 0;
                    maxValue = 1;
                    axisInterval = 0.2;
                    return;
                }

                // Pick either 0 or nonzero value, whichever works.
                if (min < 0) max = 0; else min = 0;
                // A flat nonzero value is widened to reach 0; for a constant 5 the range becomes 0
                // to 5 and the steps below give step 1 and axis 0 to 5.
                range = max - min;
            }

            // Scale to integer coeff < 1.0 X 10^n.
            double d = Math.Log10(range);
            // Floor of log10 gives the power of ten, so coef lands between 1 and 10; for a range
            // of 44, unit is 10 and coef 4.4.
            int dInt = Convert.ToInt32(Math.Floor(d));
            double unit = Math.Pow(10, dInt);
            double coef = range / unit;

            // The table ends at 10, so any coef in that span finds an entry.
            for (int i = 0; i < roundMantissa.Length; i++) if (coef <= roundMantissa[i])
                {
                    axisInterval = roundInterval[i] * unit;
                    break;
                }

            // Widens outward to whole steps; with min 3, max 47 and step 10 this gives 0 to 50.
            minValue = axisInterval * Math.Floor(min / axisInterval);
            maxValue = axisInterval * Math.Ceiling(max / axisInterval);
        }
        //---------------------------------------------------------------------
        // Get best "x" axis units.
        private string getXTitle()
        {
            // The first tracked sensor with a history decides; elapsed times are in milliseconds,
            // and the last entry at or above an hour picks Hours, at or above a minute Minutes,
            // otherwise Seconds.
            for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++)
            {
                if (probeConfig.sensorsMonitored[i].isTrackingHistory && probeConfig.sensorsMonitored[i].ohms.ellapsedTimeHistory != null)
                {
                    // Check last entry is usually longest ellapsed time.
                    List<double> times = probeConfig.sensorsMonitored[i].ohms.ellapsedTimeHistory;
                    double lastTime = times[times.Count - 1];
                    if (lastTime >= 60 * 60 * 1000) return "Hours";
                    if (lastTime >= 60 * 1000) return "Minutes";
                }
            }
            return "Seconds";
        }
        //---------------------------------------------------------------------
        // Get divisor for best "x" axis units.
        private double getDivisor()
        {
            // Uses the same search and thresholds as getXTitle, so the title and divisor always
            // agree; for example 150,000 ms gives Minutes and divisor 60,000, plotting 2.5.
            for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++)
            {
                if (probeConfig.sensorsMonitored[i].isTrackingHistory && probeConfig.sensorsMonitored[i].ohms.ellapsedTimeHistory != null)
                {
                    // Check last entry is usually longest ellapsed time.
                    List<double> times = probeConfig.sensorsMonitored[i].ohms.ellapsedTimeHistory;
                    double lastTime = times[times.Count - 1];
                    if (lastTime >= 60 * 60 * 1000) return 60 * 60 * 1000;
                    if (lastTime >= 60 * 1000) return 60 * 1000;
                }
            }
            return 1000;
        }
        //---------------------------------------------------------------------
        // Fill charts with data.
        private void AddDataToCharts()
        {
            // Nothing to plot when no type is tracked.
            if (trackedSensorTypes.Count == 0) return;

            // Create buffers for the data.
            List<double>[] times = new List<double>[probeConfig.sensorsMonitored.Count];
            List<float>[] values = new List<float>[probeConfig.sensorsMonitored.Count];

            // Find the number of points available in all tracked histories.
            int minCount = int.MaxValue;
            for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++) if (probeConfig.sensorsMonitored[i].isTrackingHistory)
                {
                    times[i] = probeConfig.sensorsMonitored[i].ohms.ellapsedTimeHistory;
                    values[i] = probeConfig.sensorsMonitored[i].ohms.valueHistory;
                    minCount = Math.Min(minCount, Math.Min(times[i].Count, values[i].Count));
                }

            // Highest value used here.
            double maxXValue = 0;
            // Largest elapsed time at the last index common to all histories.
            for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++)
                if (probeConfig.sensorsMonitored[i].isTrackingHistory) maxXValue = Math.Max(maxXValue, times[i][minCount - 1]);
            // Stops when that time is still 0, for example with only a first sample taken at time
            // zero.
            if (maxXValue == 0) return;

            string xUnits = getXTitle();
            double divisor = getDivisor();
            maxXValue /= divisor;

            double axisInterval = 0;
            double minValue = 0;
            double maxValue = maxXValue;
            // Rounds the x range up from zero; 2.5 minutes gives coef 2.5, step 0.5 and an axis of
            // 0 to 2.5.
            GetNiceRoundNumbers(ref minValue, ref maxValue, ref axisInterval);

            // Setup the chart.
            for (int cSeries = 0; cSeries < charts.Length; cSeries++)
            {
                ChartScaleData scaleData = charts[cSeries].Tag as ChartScaleData;

                // Check for a change in the time scale.
                if (charts[cSeries].ChartAreas[0].AxisX.Title != xUnits)
                {
                    oldMinCount = 0;
                    double high = charts[cSeries].ChartAreas[0].AxisX.Maximum / 60;
                    double low = charts[cSeries].ChartAreas[0].AxisX.Minimum / 60;
                    double xInterval = 0;
                    GetNiceRoundNumbers(ref low, ref high, ref xInterval);
                    charts[cSeries].ChartAreas[0].AxisX.Maximum = high;
                    charts[cSeries].ChartAreas[0].AxisX.Minimum = low;
                    charts[cSeries].ChartAreas[0].AxisX.Interval = xInterval;
                }

                // Set no data flag to redraw for first time.
                if (oldMinCount == 0) charts[cSeries].Series.Clear();
                charts[cSeries].ChartAreas[0].AxisX.Title = xUnits;

                // Add new data checking to see if it has already been added.
                int si = 0;
                for (int i = 0; i < probeConfig.sensorsMonitored.Count; i++)
                {
                    SensorWidget sw = probeConfig.sensorsMonitored[i];
                    // Matches sensors by either type field; on an incremental pass series position
                    // si relies on the same filtered order of sensorsMonitored as when the series
                    // were built.
                    if (sw.isTrackingHistory && (sw.sType == trackedSensorTypes[cSeries] || sw.readSType == trackedSensorTypes[cSeries]))
                    {
                        Series chartSeries = (oldMinCount == 0 ? new Series(sw.DisplayName) : charts[cSeries].Series[si]);

                        // Setup the chart on first pass.
                        if (oldMinCount == 0)
                        {
                            chartSeries.IsVisibleInLegend = true;
                            chartSeries.IsXValueIndexed = false;
                            chartSeries.ChartType = SeriesChartType.Line;
                            chartSeries.BorderWidth = 2;

                            charts[cSeries].Series.Add(chartSeries);
                            // The y range starts from the first value of the chart's first series
                            // and is widened as points are added.
                            if (si == 0) scaleData.yBaseMin = scaleData.yBaseMax = values[i][0];
                        }

                        // Add the new data.
                        if (probeConfig.sensorsMonitored[i].isTrackingHistory)
                        {
                            // Appends only new samples; with 118 plotted before and 121 available
                            // now, indices 118 to 120 are added.
                            for (int k = oldMinCount; k < minCount; k++)
                            {
                                chartSeries.Points.AddXY(times[i][k] / divisor, values[i][k]);
                                scaleData.yBaseMin = Math.Min(scaleData.yBaseMin, values[i][k]);
                                scaleData.yBaseMax = Math.Max(scaleData.yBaseMax, values[i][k]);
                            }
                        }
                        si++;
                    }
                }
                // Choose reasonable sizes for charts.
                scaleData.xBaseInt = axisInterval;
                scaleData.xBaseMin = minValue;
                scaleData.xBaseMax = maxValue;

                // A zoomed chart keeps the user's axis limits while new points keep arriving.
                if (!scaleData.isZoomed)
                {
                    charts[cSeries].ChartAreas[0].AxisX.Minimum = 0;
                    charts[cSeries].ChartAreas[0].AxisX.Maximum = maxValue;
                    charts[cSeries].ChartAreas[0].AxisX.Interval = axisInterval;
                }
            }
            // Records how many points every series now holds, so the next pass starts after them.
            oldMinCount = minCount;
        }
        //---------------------------------------------------------------------
        // Draw zoom rect on charts.
        private void DrawZoomRect()
        {
            // The mouse handlers call this in pairs, before and after changing zoomRect, relying
            // on a second draw of the same rectangle to remove the first.
            Pen pen = new Pen(Color.Black, 1f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // Goes through screen coordinates so the one rectangle is drawn in each chart's own
            // client coordinates and can span the stacked charts.
            Rectangle tRect = zoomChart.RectangleToScreen(zoomRect);
            for (int i = 0; i < charts.Length; i++)
            {
                Rectangle r1 = charts[i].RectangleToClient(tRect);
                using (Graphics g = charts[i].CreateGraphics()) GDI32.DrawXORRectangle(g, pen, r1);
            }
            pen.Dispose();
        }
        //---------------------------------------------------------------------
        // Zoom selection rectangle.
        private void ZoomInToSelectionRect()
        {
            // A rectangle with zero width or height, or no start chart, has nothing to zoom to.
            if (zoomRect.Width == 0 || zoomRect.Height == 0 || zoomChart == null) return;

            // Map zoom rect to charts that intersect.
            Rectangle tRect = zoomChart.RectangleToScreen(zoomRect);
            for (int i = 0; i < charts.Length; i++)
            {
                // Map clipped screen rect to client coords.
                Rectangle r1 = charts[i].RectangleToClient(tRect);
                ChartScaleData scaleData = charts[i].Tag as ChartScaleData;
                Rectangle r2 = scaleData.innerPlotRectangle;
                // Charts the rectangle does not touch are skipped; others use only the part inside
                // their plot area.
                if (!r1.IntersectsWith(r2)) continue;
                r1.Intersect(r2);

                // Save the base scale on first zoom.
                if (!scaleData.isZoomed)
                {
                    scaleData.isZoomed = true;
                    scaleData.xBaseInt = charts[i].ChartAreas[0].AxisX.Interval;
                    scaleData.xBaseMax = charts[i].ChartAreas[0].AxisX.Maximum;
                    scaleData.xBaseMin = charts[i].ChartAreas[0].AxisX.Minimum;
                    scaleData.yBaseInt = charts[i].ChartAreas[0].AxisY.Interval;
                    scaleData.yBaseMax = charts[i].ChartAreas[0].AxisY.Maximum;
                    scaleData.yBaseMin = charts[i].ChartAreas[0].AxisY.Minimum;
                }
                // Y uses Bottom as the low pixel because screen y grows downward while axis values
                // grow upward.
                SetZoomAxisScale(charts[i].ChartAreas[0].AxisX, r1.Left, r1.Right);
                SetZoomAxisScale(charts[i].ChartAreas[0].AxisY, r1.Bottom, r1.Top);
            }
        }
        //---------------------------------------------------------------------
        // Set axis scale to zoom values or original scale if out of range.
        private void SetZoomAxisScale(Axis axis, int pxLow, int pxHi)
        {
            // Clamps the selection to the current axis limits, then rounds; a pick of 12.3 to 47.8
            // becomes 10 to 50 with step 5.
            double low = Math.Max(axis.Minimum, axis.PixelPositionToValue(pxLow));
            double hi = Math.Min(axis.Maximum, axis.PixelPositionToValue(pxHi));
            double interval = 0;
            GetNiceRoundNumbers(ref low, ref hi, ref interval);
            axis.Minimum = low;
            axis.Maximum = hi;
            axis.Interval = interval;
        }
        //---------------------------------------------------------------------
        // Respond to mouse down on chart periphery.
        private void chart_MouseDown(object sender, MouseEventArgs e)
        {
            // Returns in the designer so mouse handling does not run at design time.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;
            this.Focus();
            // Only a single Ctrl+left click on a chart starts a zoom, beginning with an empty
            // rectangle at the press point.
            if (e.Button == MouseButtons.Left && e.Clicks == 1 && (Control.ModifierKeys & Keys.Control) != 0 && sender is Chart)
            {
                zoomingNow = true;
                zoomRect.Location = e.Location;
                zoomChart = sender as Chart;
                zoomRect.Width = zoomRect.Height = 0;
                DrawZoomRect();
            }
            this.Focus();
        }
        //---------------------------------------------------------------------
        // Mouse move while setting up a zooming selection rectangle.
        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            if (zoomingNow)
            {
                // Removes the previous rectangle, resizes it to the pointer, then draws the new
                // one.
                DrawZoomRect();
                zoomRect.Width = e.X - zoomRect.Left;
                zoomRect.Height = e.Y - zoomRect.Top;
                DrawZoomRect();
            }
        }
        //---------------------------------------------------------------------
        // Mouse up after setting up a zooming selection rectangle.
        private void chart_MouseUp(object sender, MouseEventArgs e)
        {
            if (zoomingNow && e.Button == MouseButtons.Left)
            {
                // Removes the last drawn rectangle before the axes change under it.
                DrawZoomRect();
                if (zoomRect.Width != 0 && zoomRect.Height != 0)
                {
                    // Ensure non negative rectangle on screen.
                    zoomRect = new Rectangle(Math.Min(zoomRect.Left, zoomRect.Right),
                        Math.Min(zoomRect.Top, zoomRect.Bottom), Math.Abs(zoomRect.Width), Math.Abs(zoomRect.Height));
                    ZoomInToSelectionRect();
                }
                // Cleared even for an empty rectangle, so updates and context menus resume.
                zoomingNow = false;
            }
        }
        //---------------------------------------------------------------------
        // Pass sensor update signal to charts.
        private void Ohmdt_UpdateSensors(object sender, EventArgs e)
        {
            // Runs on each sensor update event, only when continuous update is checked, the
            // selection panel is closed and no zoom drag is in progress.
            if (chkContinuous.Checked && !suspendUpdates && !zoomingNow) AddDataToCharts();
        }
        //---------------------------------------------------------------------
        // Draw rectangle around each chart so that chart border shows up against similar colors left by the system's chart drawing operation.
        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            if (sender is Chart) e.Graphics.DrawRectangle(Pens.Black, (sender as Chart).ClientRectangle);
        }
        //---------------------------------------------------------------------
        // Arrange charts on pnlCharts resize.
        private void pnlCharts_Resize(object sender, EventArgs e)
        {
            // Skipped in the expanded view, where the first chart is hidden or docked to fill,
            // because the single chart sizes itself.
            if (charts == null || charts.Length == 0) return;
            if (!charts[0].Visible) return;
            if (charts[0].Dock == DockStyle.Fill) return;

            // All charts automatically get equal space.
            Rectangle clRect = pnlCharts.ClientRectangle;
            // Integer split with the remainder given to the last chart; 461 pixels over 3 charts
            // gives 153, 153 and 155.
            int height = clRect.Height / charts.Length;
            for (int i = 0; i < charts.Length; i++)
            {
                charts[i].Left = 0;
                charts[i].Top = i * height;
                charts[i].Width = clRect.Width;
                charts[i].Height = height;
            }
            charts[charts.Length - 1].Height = clRect.Height - charts[charts.Length - 1].Top;
        }
        //---------------------------------------------------------------------
        // On load.
        //---------------------------------------------------------------------
        private void HistoryForm_Load(object sender, EventArgs e)
        {
            // Plots existing history first, then calls the resize handler directly so the new
            // charts get their stacked layout.
            AddDataToCharts();
            pnlCharts_Resize(null, null);
            this.ActiveControl = btnCancel;
        }
        //---------------------------------------------------------------------
        // On opening context menu.
        private void contextMenuMain_Opening(object sender, CancelEventArgs e)
        {
            // The chart menu is suppressed during a zoom drag.
            if (zoomingNow)
            {
                e.Cancel = true;
                return;
            }
            // Default.
            expandToolStripMenuItem.Tag = zoomOutToolStripMenuItem.Tag = null;
            
            // Turn on appropriate menu items.
            ContextMenuStrip cms = sender as ContextMenuStrip;
            // With no charts every item starts hidden; the else branch below may show Select
            // Sensors again.
            for (int i = 0; i < cms.Items.Count; i++) cms.Items[i].Visible = (charts != null && charts.Length != 0);
            zoomOutToolStripMenuItem.Visible = false;

            // Get mouse point in screen coords.
            Point loc = pnlCharts.PointToClient(cms.Bounds.Location);

            // Get chart under mouse.
            if (charts != null && charts.Length != 0)
            {
                // Picks the visible chart whose vertical span holds the point; Zoom Out is offered
                // only if that chart is zoomed.
                for (int i = 0; i < charts.Length; i++)
                    if (charts[i].Visible && charts[i].Top < loc.Y && loc.Y < charts[i].Bottom)
                {
                    expandToolStripMenuItem.Tag = zoomOutToolStripMenuItem.Tag = charts[i];
                    zoomOutToolStripMenuItem.Visible = ((ChartScaleData)charts[i].Tag).isZoomed;
                    break;
                }

                // Alter Expand and View All depending on current state.
                if (!charts[0].Visible || charts[0].Dock == DockStyle.Fill)
                {
                    expandToolStripMenuItem.Visible = false;
                    viewAllToolStripMenuItem.Visible = charts.Length > 1;
                }
                else
                {
                    expandToolStripMenuItem.Visible = charts.Length > 1;
                    viewAllToolStripMenuItem.Visible = false;
                }
            }
            else
            {
                // Without charts the only choice left is opening the sensor selection, offered
                // when the panel is hidden.
                selectSensorsToolStripMenuItem.Visible = !pnlSelection.Visible;
            }
        }
        //---------------------------------------------------------------------
        // Expand one chart.
        private void expandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag is the chart set when the menu opened; its ChartScaleData gives the index
            // into charts.
            ToolStripMenuItem ctmi = sender as ToolStripMenuItem;
            if (!(ctmi.Tag is Chart)) return;
            int chartIndex = ((ChartScaleData)((ctmi.Tag as Chart).Tag)).chartIndex;
            // Fill docking also makes pnlCharts_Resize return early, so the expanded chart keeps
            // the whole panel.
            charts[chartIndex].Dock = DockStyle.Fill;
            for (int i = 0; i < charts.Length; i++) charts[i].Visible = (i == chartIndex);
        }
        //---------------------------------------------------------------------
        // View all charts.
        private void viewAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < charts.Length; i++)
            {
                // Docking must be cleared, or pnlCharts_Resize would skip the stacked layout.
                charts[i].Dock = DockStyle.None;
                charts[i].Visible = true;
            }
            pnlCharts_Resize(null, null);
        }
        //---------------------------------------------------------------------
        // Undo zooming.
        private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem ctmi = sender as ToolStripMenuItem;
            if (!(ctmi.Tag is Chart)) return;
            Chart chart = ctmi.Tag as Chart;

            // Return to base zoom level.
            ChartScaleData scaleData = chart.Tag as ChartScaleData;
            // A chart that was never zoomed keeps its axes.
            if (!scaleData.isZoomed) return;
            chart.ChartAreas[0].AxisX.Interval = scaleData.xBaseInt;
            chart.ChartAreas[0].AxisX.Maximum = scaleData.xBaseMax;
            chart.ChartAreas[0].AxisX.Minimum = scaleData.xBaseMin;
            // Pulls the y base to include zero: 35 to 72 becomes 0 to 72, which rounds to 0 to 80
            // with step 20.
            if (scaleData.yBaseMin > 0 && scaleData.yBaseMax > 0) scaleData.yBaseMin = 0;
            else if (scaleData.yBaseMin < 0 && scaleData.yBaseMax < 0) scaleData.yBaseMax = 0;

            // Rounds in place through ref, so the stored base scale keeps the rounded values.
            GetNiceRoundNumbers(ref scaleData.yBaseMin, ref scaleData.yBaseMax, ref scaleData.yBaseInt);
            chart.ChartAreas[0].AxisY.Interval = scaleData.yBaseInt;
            chart.ChartAreas[0].AxisY.Maximum = scaleData.yBaseMax;
            chart.ChartAreas[0].AxisY.Minimum = scaleData.yBaseMin;
            scaleData.isZoomed = false;
        }
        //---------------------------------------------------------------------
        // Form closed.
        //---------------------------------------------------------------------
        private void HistoryForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops further plotting and detaches from the data source so it no longer calls this
            // form.
            suspendUpdates = true;
            ohmdt.UpdateSensors -= Ohmdt_UpdateSensors;
        }
        //---------------------------------------------------------------------
        // OK.
        //---------------------------------------------------------------------
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Applies any open checkbox edits before the result is chosen.
            if (pnlSelection.Visible) selectSensorsToolStripMenuItem_Click(null, null);
            suspendUpdates = true;
            // OK tells the caller the tracked sensors changed; otherwise Cancel, even after a
            // click on Ok.
            DialogResult = trackedSensorsChanged ? DialogResult.OK : DialogResult.Cancel;
        }
        //---------------------------------------------------------------------
        // Cancel.
        //---------------------------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Stops updates before the form goes away.
            suspendUpdates = true;
            DialogResult = DialogResult.Cancel;
        }
        //---------------------------------------------------------------------
        // Turn on/off selection of tracked sensors.
        private void selectSensorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing the panel applies the checkboxes; opening it pauses updates. The Close
            // Selection item on the panel's own menu uses this handler too.
            if (pnlSelection.Visible)
            {
                // Check for changes.
                bool changed = false;
                // Indexed like sensorsMonitored; labels are skipped and each checkbox's Tag gives
                // its sensor index.
                bool[] itemChecked = new bool[probeConfig.sensorsMonitored.Count];
                for (int i = 0; i < pnlSelection.Controls.Count; i++) if (pnlSelection.Controls[i] is CheckBox)
                    {
                        CheckBox check = pnlSelection.Controls[i] as CheckBox;
                        if (check.Tag is int)
                        {
                            itemChecked[(int)check.Tag] = check.Checked;
                            if (check.Checked != probeConfig.sensorsMonitored[(int)check.Tag].isTrackingHistory) changed = true;
                            probeConfig.sensorsMonitored[(int)check.Tag].isTrackingHistory = check.Checked;
                        }
                    }
                // Histories and charts are rebuilt only when at least one checkbox differs from
                // the sensor's previous state.
                if (changed)
                {
                    // Need to track changes.
                    trackedSensorsChanged = true;
                    probeConfig.configIsDirty = true;

                    // Default to nothing tracked while selecting.
                    ohmdt.StopMonitoring();
                    for (int i = 0; i < itemChecked.Length; i++)
                    {
                        probeConfig.sensorsMonitored[i].isTrackingHistory = false;
                        if (probeConfig.sensorsMonitored[i].ohms == null) continue;
                        probeConfig.sensorsMonitored[i].ohms.ellapsedTimeHistory = null;
                        probeConfig.sensorsMonitored[i].ohms.valueHistory = null;
                    }

                    // Re-establish selected sensors.
                    for (int i = 0; i < itemChecked.Length; i++) probeConfig.sensorsMonitored[i].isTrackingHistory = itemChecked[i];
                    ohmdt.StartMonitoring();

                    // Set tracked sensor types, and add new charts.
                    SetupCharts();

                    // Restore charts.
                    chkContinuous.Checked = true;
                }

                selectSensorsToolStripMenuItem.Text = "Select Sensors";
                pnlSelection.Visible = false;
                suspendUpdates = false;
            }
            else
            {
                // The menu item now closes the panel, and updates pause while the user chooses.
                selectSensorsToolStripMenuItem.Text = "Close Selection";
                pnlSelection.Visible = true;
                suspendUpdates = true;
            }
        }
        //---------------------------------------------------------------------
        // On opening context menu for sensor select panel.
        private void contextMenuSelect_Opening(object sender, CancelEventArgs e)
        {
            // The selection panel's menu is also blocked during a zoom drag.
            e.Cancel = zoomingNow;
        }
    }
}
