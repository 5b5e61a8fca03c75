/*
 * These tests drive the alarm life cycle of monitored sensors in a ProbeForm. Each test sets a
 * widget's alarmMin or alarmMax so the reading falls outside its limits, then calls Tick by hand
 * and checks the AlarmEvent's status steps, the current and past event lists and the "Player"
 * sound field. Thread.Sleep lets real time run past falseAlarmDelay. Later tests close the form
 * and start a new one with keepFiles to check what Quit wrote, or write files in another format to
 * get the load errors. Dialogs are answered by handlers passed to Ui.Answer, and several tests end
 * by asserting that Ui.unanswered is empty.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using GaldeRex;
using Xunit;

namespace GaldeRex.Tests
{
	public class AlarmsTests
	{
		// a probe monitoring the named sensors, its timer stopped: the tests run each tick themselves
		static ProbeForm Probe(params string[] names)
		{
			ProbeForm pf = Ui.StartProbe();
			// The timer is stopped before the sensors are chosen, so no timer tick can run between
			// the test's own Tick calls.
			pf.ohmdt.StopMonitoring();
			Ui.SelectSensors(pf, names);
			return pf;
		}

		/// <summary>
		/// The index follows the order of the names given to Probe, e.g. Probe("CPU Total",
		/// "Memory") puts Memory at 1.
		/// </summary>
		static SensorWidget Widget(ProbeForm pf, int i) { return pf.galdeRexConfig.sensorsMonitored[i]; }

		/// <summary>
		/// One synchronous sensor update on the test thread; in these tests each call is one step
		/// of the alarm state machine.
		/// </summary>
		static void Tick(ProbeForm pf) { pf.galdeRexConfig.UpdateSensors(); }

		/// <summary>
		/// The statuses an event has passed through, in order, e.g. Sounding then Silent for an
		/// alarm raised and cleared with no delay.
		/// </summary>
		static AlarmStatus[] Steps(AlarmEvent ae) { return ae.details.Select(d => d.alarmStatus).ToArray(); }

		[Fact]
		public void CrossingALimitSoundsAfterTheDelayFlashesAndClearsAfterTheDelay()
		{
			using (ProbeForm pf = Probe("Memory"))
			{
				ProbeConfig cfg = pf.galdeRexConfig;
				SensorWidget sw = Widget(pf, 0);
				// A 0.3 s delay, so the 350 ms sleeps below are enough to pass it.
				cfg.falseAlarmDelay = 0.3;
				// A maximum of -1 is below any load reading, so the next tick sees the sensor over
				// its limit.
				sw.alarmMax = -1;
				Tick(pf);
				AlarmEvent ae = sw.alarmEvent;
				// Still inside the delay, the event is already listed and counted, but no player
				// exists yet.
				Assert.Equal(AlarmStatus.StartDelay, ae.alarmStatus);
				Assert.Equal(new[] { ae }, pf.alarmEventsCurrent);
				Assert.Equal(1, sw.numAlarmEventsCurrent);
				Assert.Null(Ui.Field<SoundPlayer>(cfg, "Player"));

				Thread.Sleep(350);
				// 350 ms is more than the 300 ms delay, so this tick moves the event to Sounding
				// and creates the player.
				Tick(pf);
				Assert.Equal(AlarmStatus.Sounding, ae.alarmStatus);
				Assert.NotNull(Ui.Field<SoundPlayer>(cfg, "Player"));
				bool[] flash = new bool[3];
				// FlashRed is read before each tick and toggles once per tick while sounding,
				// giving false, true, false over three ticks.
				for (int i = 0; i < 3; i++) { flash[i] = sw.FlashRed; Tick(pf); }
				Assert.Equal(new[] { false, true, false }, flash);

				sw.alarmMax = null;
				// Going back inside the limits also waits out the delay, so the status is
				// StopDelay and not Silent.
				Tick(pf);
				Assert.Equal(AlarmStatus.StopDelay, ae.alarmStatus);
				sw.alarmMax = -1;   // back outside during the stop delay: sounding again
				Tick(pf);
				Assert.Equal(AlarmStatus.Sounding, ae.alarmStatus);
				sw.alarmMax = null;
				Tick(pf);
				// Two ticks, both within the 0.3 s delay, leave the event in StopDelay.
				Tick(pf);
				Assert.Equal(AlarmStatus.StopDelay, ae.alarmStatus);
				Thread.Sleep(350);
				Tick(pf);
				// Once cleared, the event keeps its clearedDT and stays in alarmEventsCurrent,
				// while the widget drops its link to it and stops flashing.
				Assert.Equal(AlarmStatus.Silent, ae.alarmStatus);
				Assert.NotNull(ae.clearedDT);
				Assert.Null(sw.alarmEvent);
				Assert.False(sw.FlashRed);
				Assert.Null(Ui.Field<SoundPlayer>(cfg, "Player"));
				Assert.Single(pf.alarmEventsCurrent);
				pf.Close();
			}
		}

		[Fact]
		public void WithoutDelayAlarmsSoundAndClearAtOnceAndShortCrossingsAreLoggedAsSet()
		{
			using (ProbeForm pf = Probe("Memory"))
			{
				ProbeConfig cfg = pf.galdeRexConfig;
				SensorWidget sw = Widget(pf, 0);
				cfg.falseAlarmDelay = 0;
				sw.alarmMax = -1;
				// With a zero delay, one tick goes straight to Sounding with no StartDelay step.
				Tick(pf);
				Assert.Equal(AlarmStatus.Sounding, sw.alarmEvent.alarmStatus);
				sw.alarmMax = null;
				Tick(pf);
				// The cleared event shows only the two steps Sounding and Silent.
				Assert.Equal(new[] { AlarmStatus.Sounding, AlarmStatus.Silent }, Steps(pf.alarmEventsCurrent[0]));
				Assert.Null(sw.alarmEvent);

				// With a 60 s delay, a crossing undone on the next tick never reaches Sounding.
				cfg.falseAlarmDelay = 60;
				sw.alarmMin = 1000;   // below the low limit, shorter than the delay: aborted, logged
				Tick(pf);
				sw.alarmMin = null;
				Tick(pf);
				Assert.Equal(new[] { AlarmStatus.StartDelay, AlarmStatus.Aborted }, Steps(pf.alarmEventsCurrent[1]));
				Assert.Null(sw.alarmEvent);
				Assert.Equal(2, sw.numAlarmEventsCurrent);

				cfg.logFalseAlarms = false;   // dropped
				sw.alarmMax = -1;
				Tick(pf);
				sw.alarmMax = null;
				Tick(pf);
				// With false alarms not logged, the aborted crossing adds nothing to either count.
				Assert.Equal(2, pf.alarmEventsCurrent.Count);
				Assert.Equal(2, sw.numAlarmEventsCurrent);

				sw.alarmMax = -1;   // still in the delay at Quit: dropped too
				Tick(pf);
				// An event still in its start delay is listed until Close removes it.
				Assert.Equal(3, pf.alarmEventsCurrent.Count);
				pf.Close();
				Assert.Equal(2, pf.alarmEventsCurrent.Count);
			}
		}

		[Fact]
		public void ASoundingAlarmGoesOnThroughACancelledConfigureAndIsClearedAtQuit()
		{
			using (ProbeForm pf = Probe("Memory"))
			{
				pf.galdeRexConfig.falseAlarmDelay = 0;
				Widget(pf, 0).alarmMax = -1;
				// Marking the config dirty makes Quit write the config file, which the File.Exists
				// check after Close relies on.
				pf.galdeRexConfig.configIsDirty = true;
				Tick(pf);
				AlarmEvent ae = Widget(pf, 0).alarmEvent;

				Ui.Answer(f => Ui.Click(f, "Cancel"));
				Ui.Menu(pf, "configureToolStripMenuItem_Click");
				// Cancelling Configure leaves the live event object on the widget, and the next
				// tick keeps it as the only current event.
				Assert.Same(ae, Widget(pf, 0).alarmEvent);
				Tick(pf);
				Assert.Equal(new[] { ae }, pf.alarmEventsCurrent);

				pf.Close();
				// Quit silences the sounding event before the files are written.
				Assert.Equal(AlarmStatus.Silent, ae.alarmStatus);
				Assert.True(File.Exists(Ui.CfgPath) && File.Exists(Ui.LogPath));
			}
			Assert.Empty(Ui.unanswered);
		}

		[Fact]
		public void DoubleClickingAMiniControlOpensTheSensorsAlarmLog()
		{
			using (ProbeForm pf = Probe("CPU Total", "Memory"))
			{
				// The mini control's label is then looked up by its Tag among the widget's visible
				// labels.
				pf.galdeRexConfig.miniControlPosition = MiniControlPosition.Bottom;
				SensorWidget cpu = Widget(pf, 0), mem = Widget(pf, 1);
				Label label = Ui.All<Label>(mem).First(l => l.Tag is MiniAlarmControl && l.Visible);
				// A left-button event with a click count of 2, passed straight to the label's
				// double-click handler.
				var dblClick = new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0);
				string said = null;
				Ui.Answer(f => { said = Ui.MessageText(f); Ui.Click(f, "OK"); });
				Ui.Call(label, "OnMouseDoubleClick", dblClick);
				// With no events yet, the double-click shows a message box instead of the log.
				Assert.Equal("Memory has not triggered any alarm events.", said);

				pf.galdeRexConfig.falseAlarmDelay = 0;
				// Both sensors alarm, but the list opened from Memory's label shows only Memory's
				// event, with a filter label naming that sensor.
				cpu.alarmMax = mem.alarmMax = -1;
				Tick(pf);
				Assert.Equal(1, mem.numAlarmEventsCurrent);
				Assert.Equal(0, mem.numAlarmEventsPast);
				string[] listed = null;
				string filter = null;
				Ui.Answer(f =>
				{
					listed = Ui.Field<ListView>(f, "lvEvents").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
					filter = Ui.Field<Label>(f, "lblFilter").Text;
					Ui.Click(f, "Cancel");
				});
				Ui.Call(label, "OnMouseDoubleClick", dblClick);
				Assert.Equal(new[] { "Memory" }, listed);
				Assert.Equal("Sensor: \"Memory\"", filter);
				Assert.Empty(Ui.unanswered);
				pf.Close();
			}
		}

		[Fact]
		public void QuitSavesSettingsAndEventsAndTheNextStartReadsThemBack()
		{
			using (ProbeForm pf = Probe("CPU Total", "Memory"))
			{
				ProbeConfig cfg = pf.galdeRexConfig;
				SensorWidget cpu = Widget(pf, 0), mem = Widget(pf, 1);
				// Each setting below is changed from its default, so the restarted probe can show
				// that it was saved and read back.
				cpu.alarmMin = -5;
				cpu.alarmMax = 1000;
				mem.DisplayName = "RAM load";
				mem.colorScheme = new SensorWidgetColorScheme { byType = false, ValueBackgroundColor = Color.Gold };
				cfg.sensorTypeColorSchemes[(int)OpenHardwareMonitor.Hardware.SensorType.Load].NameBackgroundColor = Color.Pink;
				cfg.wLayout = WidgetsLayoutType.Vertical;
				cfg.Font = new Font(cfg.Font.FontFamily, 14, FontStyle.Bold);
				cfg.soundType = SoundType.none;
				cfg.miniControlPosition = MiniControlPosition.Top;
				pf.ohmdt.timer.Interval = 1500;
				cfg.falseAlarmDelay = 0;
				cfg.logFalseAlarms = false;
				mem.alarmMax = -1;
				cfg.DockType = ProbeDockType.LL;
				Tick(pf);   // sounding at Quit: cleared
				// Marks the settings as changed, so Quit writes the config file.
				cfg.configIsDirty = true;
				Ui.Menu(pf, "quitToolStripMenuItem_Click");
				Assert.False(Ui.Field<NotifyIcon>(pf, "notifyIcon").Visible);   // gone from the tray before the message loop ends
			}
			Assert.True(File.Exists(Ui.CfgPath) && File.Exists(Ui.LogPath));

			// keepFiles starts the new probe from the files the first one wrote.
			using (ProbeForm pf = Ui.StartProbe(keepFiles: true))
			{
				ProbeConfig cfg = pf.galdeRexConfig;
				SensorWidget cpu = Widget(pf, 0), mem = Widget(pf, 1);
				Assert.Equal(new[] { "CPU Total", "RAM load" }, cfg.sensorsMonitored.Select(w => w.DisplayName));
				// Limits come back as set; null stays null for the limit that was never set.
				Assert.Equal(new float?[] { -5, 1000, null, -1 }, new[] { cpu.alarmMin, cpu.alarmMax, mem.alarmMin, mem.alarmMax });
				Assert.False(mem.colorScheme.byType);
				Assert.Equal(Color.Gold.ToArgb(), mem.colorScheme.ValueBackgroundColor.ToArgb());
				// CPU Total is a Load sensor using the by-type scheme, so it takes the pink set on
				// the Load scheme.
				Assert.Equal(Color.Pink.ToArgb(), cpu.colorScheme.NameBackgroundColor.ToArgb());
				Assert.Equal(WidgetsLayoutType.Vertical, cfg.wLayout);
				Rectangle scrn = Screen.PrimaryScreen.WorkingArea;
				Assert.Equal(new Point(scrn.Left, scrn.Bottom - pf.Height), pf.Location);   // opens at its dock
				// With the vertical layout, Memory sits directly below CPU Total.
				Assert.Equal(new Point(0, cpu.Height), mem.Location);
				Assert.Equal(14f, cfg.Font.Size);
				Assert.Equal(14f, mem.Font.Size);
				Assert.Equal(new object[] { SoundType.none, MiniControlPosition.Top, 1500, 0.0, false },
					new object[] { cfg.soundType, cfg.miniControlPosition, pf.ohmdt.timer.Interval, cfg.falseAlarmDelay, cfg.logFalseAlarms });

				// The event that was sounding at Quit was saved as a cleared past event with
				// Sounding then Silent steps, even with logFalseAlarms off, because it had
				// sounded.
				AlarmEvent past = pf.alarmEventsPast.Single();
				Assert.Equal(new object[] { mem.id, "RAM load", AlarmStatus.Silent, true },
					new object[] { past.id, past.DisplayName, past.alarmStatus, past.clearedDT.HasValue });
				Assert.Equal(new[] { AlarmStatus.Sounding, AlarmStatus.Silent }, Steps(past));
				Assert.Equal(new[] { 1, 0, 0 }, new[] { mem.numAlarmEventsPast, mem.numAlarmEventsCurrent, cpu.numAlarmEventsPast });
				Assert.Empty(pf.alarmEventsCurrent);

				// nothing changed and no new events: Quit writes neither file
				Ui.DeleteFiles();
				pf.Close();
				Assert.False(File.Exists(Ui.CfgPath) || File.Exists(Ui.LogPath));
			}
			Assert.Empty(Ui.unanswered);
		}

		[Fact]
		public void AConfiguredSensorThisMachineLacksGetsACrossedOutWidgetWithErrorDetails()
		{
			using (ProbeForm pf = Probe("CPU Total", "Memory"))
			{
				SensorWidget sw = Widget(pf, 1);
				// With no ohms and an ID that this machine does not have, the saved widget stands
				// for a sensor that cannot be found.
				sw.ohms = null;
				sw.readID = "/ram/load/9";
				sw.readSType = OpenHardwareMonitor.Hardware.SensorType.Load;
				pf.galdeRexConfig.configIsDirty = true;
				pf.Close();
			}
			using (ProbeForm pf = Ui.StartProbe(keepFiles: true))
			{
				SensorWidget sw = Widget(pf, 1);
				// After restart the widget keeps its saved ID but has no ohms.
				Assert.Null(sw.ohms);
				Assert.Equal("/ram/load/9", sw.id);

				// right-click on the widget opens the menu with Error Details for it
				Ui.RightClick(sw, sw.Width / 2, sw.Height / 2);
				Assert.Equal(sw.PointToScreen(new Point(sw.Width / 2, sw.Height / 2)), pf.ContextMenuStrip.Location);   // at the pointer
				ToolStripMenuItem details = Ui.Field<ToolStripMenuItem>(pf, "errorDetailsToolStripMenuItem");
				Assert.True(details.Visible);
				// The menu item's Tag holds the widget that was right-clicked, which the Error
				// Details handler acts on.
				Assert.Same(sw, details.Tag);
				pf.ContextMenuStrip.Close();

				string said = null;
				// Answering No only shows the details and keeps the widget.
				Ui.Answer(f => { said = Ui.MessageText(f); Ui.Click(f, "No"); });
				Ui.Menu(pf, "errorDetailsToolStripMenuItem_Click");
				Assert.Equal("Display Name: Memory\r\nType: Load\r\nID: /ram/load/9", said);
				Assert.Equal(2, pf.galdeRexConfig.sensorsMonitored.Count);

				// Answering Yes removes the widget from the list and disposes it.
				Ui.Answer(f => Ui.Click(f, "Yes"));
				Ui.Menu(pf, "errorDetailsToolStripMenuItem_Click");
				Assert.Single(pf.galdeRexConfig.sensorsMonitored);
				Assert.True(sw.IsDisposed);
				Assert.Empty(Ui.unanswered);
				pf.Close();
			}
		}

		static void WriteForeignFile(string path)
		{
			// BinaryWriter writes a length-prefixed string and then a 4-byte int, so the file is
			// readable binary but not in the program's own layout.
			using (var bw = new BinaryWriter(File.Create(path))) { bw.Write("Some other program's file"); bw.Write(123456); }
		}

		[Fact]
		public void AForeignConfigFileGetsTheProgramsErrorMessage()
		{
			Ui.DeleteFiles();
			WriteForeignFile(Ui.CfgPath);
			string said = null;
			Ui.Answer(f => { said = Ui.MessageText(f); Ui.Click(f, "OK"); });
			Ui.Answer(f => f.DialogResult = DialogResult.Cancel);   // no sensors: Select Sensors opens
			using (ProbeForm pf = Ui.StartProbe(keepFiles: true))
			{
				// Only the start of the message is fixed; the rest is left unchecked.
				Assert.StartsWith("GaldeRex.cfg is not a valid ", said);
				Assert.Empty(pf.galdeRexConfig.sensorsMonitored);
				pf.Close();
			}
			Assert.Empty(Ui.unanswered);
		}

		[Fact]
		public void AForeignAlarmLogGetsAnErrorMessageAndTheProgramStartsWithoutPastEvents()
		{
			Ui.DeleteFiles();
			WriteForeignFile(Ui.LogPath);
			string said = null;
			Ui.Answer(f => { said = Ui.MessageText(f); Ui.Click(f, "OK"); });
			using (ProbeForm pf = Ui.StartProbe(keepFiles: true))   // no config: it answers Select Sensors itself
			{
				// The log error is checked only for the log's file name, and start-up goes on with
				// no past events.
				Assert.Contains("GaldeRex_Alarm.log", said);
				Assert.Empty(pf.alarmEventsPast);
				pf.Close();
			}
			Assert.Empty(Ui.unanswered);
		}
	}
}
