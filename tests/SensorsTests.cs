/*
 * Exercises the main probe window: the first start with no settings, choosing sensors and
 * reconciling widgets, per-tick value strings and history, the context menu, font scaling, hiding
 * to the tray, manual positioning and docking. Most tests start a fresh probe through
 * Ui.StartProbe and answer its modal dialogs with callbacks queued by Ui.Answer. Several finish by
 * checking that Ui.unanswered is empty, so no dialog was left for the timeout to close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using GaldeRex;
using OpenHardwareMonitor.Hardware;
using Xunit;

namespace GaldeRex.Tests
{
	public class SensorsTests
	{
		/// <summary>
		/// Returns the widgets in monitored order.
		/// </summary>
		static SensorWidget[] Widgets(ProbeForm pf) { return pf.galdeRexConfig.sensorsMonitored.ToArray(); }

		[Fact]
		public void FirstStartOpensSelectSensorsAndShowsTheNotice()
		{
			Form opened = null;
			// With the settings deleted the probe starts as on a first run, and the queued answer
			// records whichever dialog opens and cancels it.
			Ui.DeleteFiles();
			Ui.Answer(f => { opened = f; f.DialogResult = DialogResult.Cancel; });
			using (ProbeForm pf = new ProbeForm())
			{
				pf.Show();
				// Pumping lets the dialog that opens on Show appear and be answered.
				Ui.Pump(100);
				Assert.IsType<SelectSensorsForm>(opened);
				Assert.Empty(pf.galdeRexConfig.sensorsMonitored);
				pf.Close();
			}
		}

		[Fact]
		public void SelectSensorsGivesOneWidgetPerCheckedSensorSideBySide()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.SelectSensors(pf, "CPU Total", "Memory");
				SensorWidget[] w = Widgets(pf);
				Assert.Equal(new[] { "CPU Total", "Memory" }, w.Select(x => x.DisplayName));
				Assert.All(w, x => Assert.Same(pf, x.Parent));
				// The second widget starts one widget width to the right, and the window is
				// exactly two widgets wide.
				Assert.Equal(new Point(w[0].Width, 0), w[1].Location);
				Assert.Equal(new Size(2 * w[0].Width, w[0].Height), pf.Size);
				Assert.Empty(Ui.unanswered);
				pf.Close();
			}
		}

		[Fact]
		public void SelectSensorsAgainShowsTheMonitoredCheckedAndReconciles()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.SelectSensors(pf, "CPU Total", "Memory");
				SensorWidget memory = Widgets(pf)[1];
				string[] preChecked = null;
				Ui.Answer(f =>
				{
					// Hardware nodes sit at the top level, with their sensors one level down, each
					// tagged with its ohmSensor.
					TreeNode[] nodes = Ui.All<TreeView>(f).First().Nodes.Cast<TreeNode>().SelectMany(h => h.Nodes.Cast<TreeNode>()).ToArray();
					preChecked = nodes.Where(n => n.Checked).Select(n => ((ohmSensor)n.Tag).Name).ToArray();
					foreach (TreeNode n in nodes) n.Checked = new[] { "CPU Total", "Used Memory" }.Contains(((ohmSensor)n.Tag).Name);
					Ui.Click(f, "OK");
				});
				Ui.Menu(pf, "selectSensorsToolStripMenuItem_Click");
				// The dialog opens with the monitored sensors already checked.
				Assert.Equal(new[] { "CPU Total", "Memory" }, preChecked);
				Assert.Equal(new[] { "CPU Total", "Used Memory" }, Widgets(pf).Select(x => x.DisplayName));
				// Memory was unchecked, so its widget is disposed, while CPU Total keeps its
				// widget and Used Memory gets a new one.
				Assert.True(memory.IsDisposed);

				// Cancel keeps the widgets whatever was checked
				Ui.Answer(f =>
				{
					foreach (TreeNode h in Ui.All<TreeView>(f).First().Nodes) h.Nodes.Cast<TreeNode>().ToList().ForEach(n => n.Checked = false);
					Ui.Click(f, "Cancel");
				});
				Ui.Menu(pf, "selectSensorsToolStripMenuItem_Click");
				Assert.Equal(new[] { "CPU Total", "Used Memory" }, Widgets(pf).Select(x => x.DisplayName));
				Assert.Empty(Ui.unanswered);
				pf.Close();
			}
		}

		[Fact]
		public void WidgetsShowFormattedValuesUpdatedEachTickAndTrackedSensorsRecordHistory()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.SelectSensors(pf, "CPU Total", "Used Memory");
				SensorWidget cpu = Widgets(pf)[0], mem = Widgets(pf)[1];
				cpu.isTrackingHistory = true;
				int ticks = 0;
				pf.ohmdt.UpdateSensors += (s, e) => ticks++;
				pf.ohmdt.timer.Interval = 100;
				// A 100 ms interval over 450 ms allows from 2 to 5 ticks, which leaves room for
				// timer jitter.
				Ui.Pump(450);
				// Monitoring stops so that no later tick changes the counts between assertions.
				pf.ohmdt.StopMonitoring();

				Assert.InRange(ticks, 2, 5);
				Assert.Equal(cpu.Value.Value.ToString("N1") + " %", cpu.stValue);
				Assert.Equal(mem.Value.Value.ToString("N1") + " GB", mem.stValue);
				Assert.Equal(cpu.stValue, Ui.Field<string>(cpu, "oldSensValue"));   // the string the widget paints
				Assert.Equal(mem.stValue, Ui.Field<string>(mem, "oldSensValue"));

				// Tracking was on from the start, so each tick adds one time and one value.
				Assert.Equal(ticks, cpu.ohms.ellapsedTimeHistory.Count);
				Assert.Equal(ticks, cpu.ohms.valueHistory.Count);
				Assert.Equal(cpu.ohms.ellapsedTimeHistory.OrderBy(t => t), cpu.ohms.ellapsedTimeHistory);
				Assert.Equal(cpu.Value.Value, cpu.ohms.valueHistory.Last());
				// The memory sensor is not tracked, so it keeps no history.
				Assert.Null(mem.ohms.valueHistory);
				pf.Close();
			}
		}

		[Fact]
		public void ValueStringsFollowTheSampleOfEachTypeAndUnknownIdsAreNull()
		{
			// The form is created without running its constructor so that SampleValueString can be
			// called, and its finalizer is suppressed because no constructor ran.
			var sampler = (Form)FormatterServices.GetUninitializedObject(typeof(ConfigureSensorsForm));
			GC.SuppressFinalize(sampler);
			MethodInfo sample = typeof(ConfigureSensorsForm).GetMethod("SampleValueString", BindingFlags.Instance | BindingFlags.NonPublic);
			var ohmdt = new ohmDataTree();
			foreach (SensorType st in Enum.GetValues(typeof(SensorType)))
			{
				string s = (string)sample.Invoke(sampler, new object[] { st });
				// The number before the space is parsed and formatted again, so each type's sample
				// string must come out the same from getValueString.
				float v = float.Parse(s.Split(' ')[0], NumberStyles.Number, CultureInfo.InvariantCulture);
				Assert.Equal(s, ohmdt.getValueString(st, v));
			}
			// A missing value gives an empty string, and an id that matches no sensor gives null.
			Assert.Equal("", ohmdt.getValueString(SensorType.Load, null));
			Assert.Null(ohmdt.SensorFromID("/ram/load/9"));
			Assert.Equal("Memory", ohmdt.SensorFromID("/ram/load/0").Name);
		}

		[Fact]
		public void MenuTooltipCountsTheAvailableSensors()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				// The opening handler is called directly, which fills in the tooltip.
				Ui.Call(pf, "contextMenuStrip_Opening", pf, new CancelEventArgs());
				// The sensor count is the cpu lines in /proc/stat, which are one aggregate line
				// plus one per core, plus three.
				int available = File.ReadLines("/proc/stat").Count(l => l.StartsWith("cpu")) + 3;
				var select = Ui.Field<ToolStripMenuItem>(pf, "selectSensorsToolStripMenuItem");
				Assert.Equal("Select sensors to monitor: " + available + " available.", select.ToolTipText);
				Assert.True(select.Enabled);
				Assert.False(Ui.Field<ToolStripMenuItem>(pf, "configureToolStripMenuItem").Enabled);   // nothing to configure yet
				pf.Close();
			}
		}

		[Fact]
		public void GrowAndShrinkScaleTheFontAndTheWindow()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.SelectSensors(pf, "CPU Total", "Memory");
				Size before = pf.Size;
				Ui.Menu(pf, "growToolStripMenuItem_Click");
				// Grow raises the font from 12 to 15 points, and the window stays two widgets
				// wide.
				Assert.Equal(15f, pf.galdeRexConfig.Font.Size, 2);
				Assert.Equal(15f, Widgets(pf)[0].Font.Size, 2);
				Assert.True(pf.Width > before.Width && pf.Height > before.Height);
				Assert.Equal(2 * Widgets(pf)[0].Width, pf.Width);
				Ui.Menu(pf, "shrinkToolStripMenuItem_Click");
				Assert.Equal(12f, pf.galdeRexConfig.Font.Size, 2);
				// Shrink returns both the font and the window to their exact earlier size.
				Assert.Equal(before, pf.Size);
				Assert.True(pf.galdeRexConfig.configIsDirty);
				pf.Close();
			}
		}

		[Fact]
		public void HideGoesToTheTrayAndRestoreBringsTheWindowBack()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.Menu(pf, "hideToolStripMenuItem_Click");
				Assert.False(pf.Visible);
				Assert.True(Ui.Field<NotifyIcon>(pf, "notifyIcon").Visible);
				Ui.Menu(pf, "restoreToolStripMenuItem_Click");
				Assert.True(pf.Visible);
				pf.Close();
			}
		}

		[Fact]
		public void PositionWidgetsAcceptStoresTheDraggedLayoutAndCancelRestoresIt()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.SelectSensors(pf, "CPU Total", "Memory");
				SensorWidget w1 = Widgets(pf)[1];
				int w = w1.Width, h = w1.Height;
				Ui.Menu(pf, "positionWidgetsToolStripMenuItem_Click");
				// Positioning mode shows a lime green background and enlarges the window to a grid
				// of 4 × 3 widget cells.
				Assert.Equal(Color.LimeGreen, pf.BackColor);
				Assert.Equal(new Size(4 * w, 3 * h), pf.Size);

				// drag the second widget below the first; it snaps to the grid
				Ui.Drag(w1, 5, 5, 5 - w + 7, 5 + h + 4);
				// The widget moves by (7 − w, h + 4) from (w, 0) to (7, h + 4), which snaps to (0,
				// h).
				Assert.Equal(new Point(0, h), w1.Location);
				Ui.Menu(pf, "finishPositioningToolStripMenuItem_Click");
				Assert.Equal(WidgetsLayoutType.Manual, pf.galdeRexConfig.wLayout);
				// Positions are stored as grid columns and rows, not pixels.
				Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { Widgets(pf)[0].positionedCol, Widgets(pf)[0].positionedRow, w1.positionedCol, w1.positionedRow });
				// Finishing shrinks the window to fit the layout: one column by two rows.
				Assert.Equal(new Size(w, 2 * h), pf.Size);

				Ui.Menu(pf, "positionWidgetsToolStripMenuItem_Click");
				Widgets(pf)[1].Location = new Point(2 * w, 0);
				// Cancel puts the widget back at its saved cell and restores the window size and
				// colour.
				Ui.Menu(pf, "cancelPositioningToolStripMenuItem_Click");
				Assert.Equal(new Point(0, h), Widgets(pf)[1].Location);
				Assert.Equal(new Size(w, 2 * h), pf.Size);
				Assert.NotEqual(Color.LimeGreen, pf.BackColor);
				pf.Close();
			}
		}

		[Fact]
		public void MovingTheDockedWindowAsksToResetTheDock()
		{
			using (ProbeForm pf = Ui.StartProbe())
			{
				Ui.SelectSensors(pf, "CPU Total", "Memory");
				pf.galdeRexConfig.DockType = ProbeDockType.UL;
				// The docked position is read after the dock type is set.
				Point docked = pf.Location;
				// the window is dragged by a widget: the widget hands the mouse on to the window
				Action<int, int> drag = (dx, dy) => Ui.Drag(Widgets(pf)[1], 10, 10, 10 + dx, 10 + dy);

				drag(3, 2);   // a small slip snaps back without asking
				Assert.Equal(docked, pf.Location);

				string asked = null;
				Ui.Answer(f => { asked = Ui.MessageText(f); Ui.Click(f, "No"); });
				// A drag of (40, 20) goes past the snap-back range, so the probe asks before
				// moving; answering No keeps the dock and returns the window to its place.
				drag(40, 20);
				Assert.Contains("Reset it to \"None\"", asked);
				Assert.Equal(docked, pf.Location);
				Assert.Equal(ProbeDockType.UL, pf.galdeRexConfig.DockType);

				Ui.Answer(f => Ui.Click(f, "Yes"));
				drag(40, 20);
				// Yes resets the dock and leaves the window where it was dragged.
				Assert.Equal(ProbeDockType.None, pf.galdeRexConfig.DockType);
				Assert.Equal(new Point(docked.X + 40, docked.Y + 20), pf.Location);
				Assert.Empty(Ui.unanswered);
				pf.Close();
			}
		}
	}
}
