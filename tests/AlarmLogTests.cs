/*
 * Tests for the main window's alarm log window and about box, driven through menu handlers,
 * control events and fields reached by name. Modal windows block the thread that opens them, so
 * Dialog and Reply register their answer with Ui.Answer before the call that opens the window.
 * Dialog's action runs inside the window's own message loop and rethrows any failure once the
 * window has closed. WithEvents and Event build alarm events directly instead of waiting for real
 * readings. Two tests end by checking Ui.unanswered, so an answer that was registered but never
 * used makes them fail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using GaldeRex;
using OpenHardwareMonitor.Hardware;
using Xunit;

namespace GaldeRex.Tests
{
	public class AlarmLogTests
	{
		// a dialog that open() shows modally; act runs in it from its message loop (so that the dialogs it opens are answered), its failures rethrown here
		static void Dialog<T>(Action open, Action<T> act) where T : Form
		{
			// An assertion that fails inside the dialog's message loop would not reach the test,
			// so it is captured here with its stack trace and rethrown after open() returns.
			ExceptionDispatchInfo failure = null;
			// BeginInvoke defers act until the form's message loop is running, so any dialog that
			// act opens is shown from inside that loop.
			Ui.Answer(f => f.BeginInvoke((Action)(() =>
			{
				try { act((T)f); }
				catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
				// When act leaves the result unset, for example after a failed assertion, Cancel
				// closes the modal form so that open() returns instead of hanging.
				if (f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
			})));
			open();
			// failure is null when act succeeded.
			failure?.Throw();
		}

		static void Log(ProbeForm pf, Action<AlarmLogForm> act) { Dialog(() => Ui.Menu(pf, "logToolStripMenuItem_Click"), act); }

		// answers the next message box with the button given, and keeps its text
		static List<string> Reply(DialogResult button, List<string> texts = null)
		{
			// Passing the same list to several calls collects the texts of several boxes, which
			// lets the delete tests count the questions asked.
			texts = texts ?? new List<string>();
			Ui.Answer(b => { texts.Add(Ui.MessageText(b)); b.DialogResult = button; });
			return texts;
		}

		// an event of w's sensor as the log keeps it: triggered at, cleared after lasted (or not), with one detail per value
		static AlarmEvent Event(SensorWidget w, string name, DateTime at, TimeSpan? lasted, float? max, params float[] values)
		{
			// clearedDT is null when lasted is null, through the lifted + operator. details is
			// cleared so it holds only the values given here, one per second.
			AlarmEvent e = new AlarmEvent(w, null, at, AlarmStatus.Sounding) { DisplayName = name, alarmMax = max, clearedDT = at + lasted };
			e.details.Clear();
			for (int i = 0; i < values.Length; i++)
				e.details.Add(new AlarmEventDetail(at.AddSeconds(i), values[i], i == values.Length - 1 && lasted.HasValue ? AlarmStatus.Silent : AlarmStatus.Sounding));
			return e;
		}

		static ListView List(AlarmLogForm f) { return Ui.Field<ListView>(f, "lvEvents"); }
		static string[] Names(AlarmLogForm f) { return List(f).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }
		static string Label(AlarmLogForm f, string name) { return Ui.Field<Label>(f, name).Text; }
		/// <summary>
		/// A fixed instant lets the expected date and time texts be computed.
		/// </summary>
		static readonly DateTime t = new DateTime(2019, 1, 15, 10, 0, 0);

		// a main window monitoring CPU Total, Memory and Used Memory, with two past events (CPU Total's, and one of a sensor no longer
		// monitored) and two current ones raised through the alarm limits: Used Memory's cleared, CPU Total's aborted in its false-alarm delay
		static ProbeForm WithEvents()
		{
			ProbeForm pf = Ui.StartProbe();
			Ui.SelectSensors(pf, "CPU Total", "Memory", "Used Memory");
			ProbeConfig pc = pf.galdeRexConfig;
			SensorWidget cpu = pc.sensorsMonitored[0], mem = pc.sensorsMonitored[2];
			AlarmEvent gone = Event(cpu, "Old Sensor", t.AddDays(1), TimeSpan.FromSeconds(5), 50, 60);
			gone.id = "/gone/0";
			pf.alarmEventsPast.Add(Event(cpu, "CPU Total", t, TimeSpan.FromSeconds(90), 90, 95, 97));
			pf.alarmEventsPast.Add(gone);
			// The zero delay lets Memory's alarm sound and then clear. Setting 5 after the first
			// pass makes CPU Total's alarm clear inside its false-alarm delay, so it is aborted.
			pc.falseAlarmDelay = 0;
			// Memory goes first, so alarmEventsCurrent[0] is Memory's event and [1] is CPU
			// Total's.
			foreach (SensorWidget w in new[] { mem, cpu })
			{
				// A limit of -1 is exceeded by any reading, which raises the alarm. Removing the
				// limit on the next update clears it.
				w.alarmMax = -1;
				pc.UpdateSensors();
				w.alarmMax = null;
				pc.UpdateSensors();
				pc.falseAlarmDelay = 5;
			}
			return pf;
		}

		[Fact]
		public void AlarmLogShowsPastEventsInBlackAndCurrentInBlueWithTheirDetails()
		{
			ProbeForm pf = Ui.StartProbe();
			// With no events the menu shows a message box instead of the log, so the answer must
			// be registered first.
			List<string> none = Reply(DialogResult.OK);
			Ui.Menu(pf, "logToolStripMenuItem_Click");
			Assert.Equal(new[] { "There are no recorded alarm events." }, none);
			pf.Close();

			pf = WithEvents();
			AlarmEvent past = pf.alarmEventsPast[0], gone = pf.alarmEventsPast[1], memNow = pf.alarmEventsCurrent[0], cpuNow = pf.alarmEventsCurrent[1];
			Assert.Equal(AlarmStatus.Aborted, cpuNow.details.Last().alarmStatus);
			Log(pf, f =>
			{
				Func<AlarmEvent, ListViewItem> row = e => List(f).Items.Cast<ListViewItem>().Single(i => i.Tag == e);
				Func<float, string> load = v => pf.ohmdt.getValueString(SensorType.Load, v);
				// Columns 2 and 3 hold a date as well as a time and are checked separately below.
				// The 90 s duration shows as 01:30.000.
				Assert.Equal(new[] { "CPU Total", "Load", "", "", "01:30.000", "", load(90), load(95), load(97) },
					row(past).SubItems.Cast<ListViewItem.ListViewSubItem>().Select((s, i) => i == 2 || i == 3 ? "" : s.Text));
				Assert.Equal(t.ToString("d") + " 10:00:00.00", row(past).SubItems[2].Text);
				Assert.Equal(t.ToString("d") + " 10:01:30.00", row(past).SubItems[3].Text);
				ListViewItem mem = row(memNow);
				float[] values = memNow.details.Select(d => d.value).ToArray();
				// Current events show times without a date. Column 4, the duration, is skipped.
				// Column 6 shows the -1 limit stored with the event, and columns 7 and 8 show the
				// lowest and highest detail values.
				Assert.Equal(new[] { "Used Memory", "Data", memNow.triggeredDT.Value.ToString("HH:mm:ss.ff"), memNow.clearedDT.Value.ToString("HH:mm:ss.ff"),
					"", pf.ohmdt.getValueString(SensorType.Data, -1), pf.ohmdt.getValueString(SensorType.Data, values.Min()), pf.ohmdt.getValueString(SensorType.Data, values.Max()) },
					mem.SubItems.Cast<ListViewItem.ListViewSubItem>().Where((s, i) => i != 4).Select(s => s.Text));
				Assert.Equal(new[] { Color.Black, Color.Black, Color.Blue, Color.Blue }, new[] { past, gone, memNow, cpuNow }.Select(e => row(e).ForeColor));
				// gone names a sensor that is no longer monitored, so its name is struck out.
				Assert.Equal(new[] { false, true, false, false }, new[] { past, gone, memNow, cpuNow }.Select(e => row(e).SubItems[0].Font.Strikeout));
				// Only the aborted event has its status column in red.
				Assert.Equal(new[] { false, false, false, true }, new[] { past, gone, memNow, cpuNow }.Select(e => row(e).SubItems[4].ForeColor == Color.Red));
				Assert.Equal("2 past 2 current", Label(f, "lblPast") + " " + Label(f, "lblCurrent"));
				Ui.Click(f, "Ok");
			});
			pf.Close();
			Assert.Empty(Ui.unanswered);
		}

		[Fact]
		public void FilteredToOneSensorTheLabelsCountOnlyItsPastAndCurrentEvents()
		{
			ProbeForm pf = WithEvents();
			// The label inside the first monitored sensor's MiniAlarmControl. Double-clicking it
			// opens the log filtered to that sensor.
			Func<int, Label> badge = i => Ui.Field<Label>(Ui.Field<MiniAlarmControl>(pf.galdeRexConfig.sensorsMonitored[i], "miniAlarmsCurrent"), "label");
			MouseEventArgs doubleClick = new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0);
			Dialog<AlarmLogForm>(() => pf.MiniControl_MouseDoubleClick(badge(0), doubleClick), f =>
			{
				Assert.Equal(new[] { "CPU Total", "CPU Total" }, Names(f));
				Assert.Equal("1 past 1 current Sensor: \"CPU Total\"", Label(f, "lblPast") + " " + Label(f, "lblCurrent") + " " + Label(f, "lblFilter"));
			});
			pf.Close();
		}

		[Fact]
		public void ClickingAColumnSortsByItsValuesAndAgainDescending()
		{
			ProbeForm pf = Ui.StartProbe();
			Ui.SelectSensors(pf, "CPU Total");
			SensorWidget cpu = pf.galdeRexConfig.sensorsMonitored[0];
			pf.alarmEventsPast.Add(Event(cpu, "Beta", t, TimeSpan.FromMinutes(2), 9, 9.5f));
			pf.alarmEventsPast.Add(Event(cpu, "Gamma", new DateTime(2018, 3, 20, 10, 0, 0), TimeSpan.FromHours(1), 10, 10.25f));
			pf.alarmEventsPast.Add(Event(cpu, "Alpha", DateTime.Now, null, null, 50));
			Log(pf, f =>
			{
				// Pairs of a clicked column and the order expected after the click. Clicking
				// column 7 twice reverses the order. In column 7 (lowest value) the ascending
				// order is 9.5, 10.25, 50, a numeric order, where text order would put "10.25"
				// before "9.5". In column 6, Alpha has no limit and sorts ahead of 9 and 10.
				var sorts = new[] { Tuple.Create(0, "Alpha Beta Gamma"), Tuple.Create(2, "Gamma Beta Alpha"), Tuple.Create(3, "Alpha Gamma Beta"),
					Tuple.Create(4, "Alpha Beta Gamma"), Tuple.Create(6, "Alpha Beta Gamma"), Tuple.Create(7, "Beta Gamma Alpha"), Tuple.Create(7, "Alpha Gamma Beta") };
				Assert.Equal("Gamma Beta Alpha", string.Join(" ", Names(f)));   // by Triggered at first
				foreach (var s in sorts)
				{
					Ui.Call(List(f), "OnColumnClick", new ColumnClickEventArgs(s.Item1));
					Assert.Equal(s.Item1 + ": " + s.Item2, s.Item1 + ": " + string.Join(" ", Names(f)));
				}
			});
			pf.Close();
		}

		[Fact]
		public void TheTextComparerKeepsAListsOrderUntilAColumnIsClickedThenSortsByIt()
		{
			using (Form form = new Form())
			{
				ListView empty = new ListView { Parent = form }, filled = new ListView { Parent = form };
				form.Show();
				Action<ListView> fill = lv => { foreach (string s in new[] { "b", "c", "a" }) lv.Items.Add(s); };
				fill(filled);
				// This list is filled before its comparer exists, and the other after, yet both
				// must keep b c a until a column is clicked.
				new ListViewItemTextComparer(filled);
				new ListViewItemTextComparer(empty);
				fill(empty);
				foreach (ListView lv in new[] { empty, filled })
				{
					Assert.Equal("b c a", string.Join(" ", lv.Items.Cast<ListViewItem>().Select(i => i.Text)));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
					Assert.Equal("a b c", string.Join(" ", lv.Items.Cast<ListViewItem>().Select(i => i.Text)));
				}
			}
		}

		[Fact]
		public void ExportSelectedWritesOneTabSeparatedColumnGroupPerEvent()
		{
			ProbeForm pf = Ui.StartProbe();
			Ui.SelectSensors(pf, "CPU Total");
			SensorWidget cpu = pf.galdeRexConfig.sensorsMonitored[0];
			DateTime t2 = t.AddDays(1);
			pf.alarmEventsPast.Add(Event(cpu, "First", t, TimeSpan.FromSeconds(2), 80, 81, 85, 70));
			pf.alarmEventsPast.Add(Event(cpu, "Second", t2, null, null, 90));
			// The file is deleted first so that a file left from an earlier run cannot pass the
			// test.
			string path = Path.Combine(Path.GetTempPath(), "GaldeRexExportTest.csv");
			File.Delete(path);
			Log(pf, f =>
			{
				foreach (ListViewItem i in List(f).Items) i.Selected = true;
				// The save dialog opens from the log form's loop, so a nested Dialog answers it.
				// Its file-name box is found by the default name it shows.
				Dialog<Form>(() => Ui.Menu(f, "exportSelectedToCsvToolStripMenuItem_Click"), d =>
				{
					Ui.All<ComboBox>(d).Single(c => c.Text == "GaldeRex_AlarmLog.csv").Text = path;
					Ui.Click(d, "Save");
				});
			});
			// The export is UTF-16 text. Each event has a group of four tab-separated columns, and
			// the shorter event's group is padded with tabs on the rows it lacks.
			string[] lines = File.ReadAllLines(path, System.Text.Encoding.Unicode);
			File.Delete(path);
			Func<DateTime, string> at = d => d.ToString("d") + " " + d.ToString("HH:mm:ss.ff");
			Func<float, string> load = v => pf.ohmdt.getValueString(SensorType.Load, v);
			Assert.StartsWith("GaldeRex alarm events exported ", lines[0]);
			Assert.Equal(new[] { "", "Name:\tFirst\t\t\tName:\tSecond\t\t\t", "Type:\tLoad\t\t\tType:\tLoad\t\t\t", "",
				"Date:\t" + t.ToString("d") + "\t\t\tDate:\t" + t2.ToString("d") + "\t\t\t", "",
				"Triggered:\t" + at(t) + "\t\t\tTriggered:\t" + at(t2) + "\t\t\t", "Cleared:\t" + at(t.AddSeconds(2)) + "\t\t\tCleared:\t\t\t\t", "",
				"Threshold Min:\t\t\t\tThreshold Min:\t\t\t\t", "Threshold Max:\t" + load(80) + "\t\t\tThreshold Max:\t\t\t\t", "",
				"DateTime\tValue\t\t\tDateTime\tValue\t\t\t",
				at(t) + "\t81\tSounding\t\t" + at(t2) + "\t90\tSounding\t\t",
				at(t.AddSeconds(1)) + "\t85\tSounding\t\t\t\t\t\t",
				at(t.AddSeconds(2)) + "\t70\tSilent\t\t\t\t\t\t" }, lines.Skip(1));
			pf.Close();
			Assert.Empty(Ui.unanswered);
		}

		[Fact]
		public void DeleteSelectedAsksFirstAndOnlyOkKeepsItUntilQuit()
		{
			ProbeForm pf = Ui.StartProbe();
			Ui.SelectSensors(pf, "CPU Total");
			foreach (string name in new[] { "A", "B", "C" }) pf.alarmEventsPast.Add(Event(pf.galdeRexConfig.sensorsMonitored[0], name, t, null, null, 1));
			List<string> asked = new List<string>();
			// The first round ends with Cancel and the second with OK. Three items still present
			// in the second round show that Cancel discarded the first deletion.
			foreach (DialogResult ok in new[] { DialogResult.Cancel, DialogResult.OK })
				Log(pf, f =>
				{
					ListView list = List(f);
					list.Items.Cast<ListViewItem>().First(i => i.Text == "B").Selected = true;
					Reply(DialogResult.No, asked);
					Ui.Menu(f, "deleteSelectedToolStripMenuItem_Click");
					Assert.Equal(3, list.Items.Count);
					Reply(DialogResult.Yes, asked);
					Ui.Menu(f, "deleteSelectedToolStripMenuItem_Click");
					Assert.Equal(new[] { "A", "C" }, Names(f));
					Assert.Equal("2 past", Label(f, "lblPast"));
					Ui.Click(f, ok == DialogResult.OK ? "Ok" : "Cancel");
					Assert.Equal(ok, f.DialogResult);
				});
			Assert.All(asked, a => Assert.StartsWith("1 selected alarm events will be deleted.", a));
			// Each of the two rounds asks twice, once answered No and once Yes.
			Assert.Equal(4, asked.Count);
			Assert.Equal(new[] { "A", "C" }, pf.alarmEventsPast.Select(e => e.DisplayName));
			Assert.Equal(2, pf.galdeRexConfig.sensorsMonitored[0].numAlarmEventsPast);
			pf.Close();

			// Starting again with true shows that the deletion was saved when the window closed.
			pf = Ui.StartProbe(true);
			Assert.Equal(new[] { "A", "C" }, pf.alarmEventsPast.Select(e => e.DisplayName));
			pf.Close();
		}

		[Fact]
		public void DeleteAllAsksFirstAndAnEmptyLogIsRemovedAtQuit()
		{
			ProbeForm pf = Ui.StartProbe();
			Ui.SelectSensors(pf, "CPU Total");
			pf.alarmEventsPast.Add(Event(pf.galdeRexConfig.sensorsMonitored[0], "A", t, null, null, 1));
			pf.Close();
			Assert.True(File.Exists(Ui.LogPath));

			pf = Ui.StartProbe(true);
			List<string> asked = new List<string>();
			Log(pf, f =>
			{
				Reply(DialogResult.No, asked);
				Ui.Menu(f, "deleteAllToolStripMenuItem_Click");
				Assert.Single(List(f).Items);
				Reply(DialogResult.Yes, asked);
				Ui.Menu(f, "deleteAllToolStripMenuItem_Click");
				Assert.Empty(List(f).Items);
				Assert.Equal("0 past 0 current", Label(f, "lblPast") + " " + Label(f, "lblCurrent"));
				Ui.Click(f, "Ok");
			});
			Assert.Equal(2, asked.Count);
			Assert.All(asked, a => Assert.StartsWith("All 1 alarm events will be deleted.", a));
			Assert.Empty(pf.alarmEventsPast);
			pf.Close();
			// An emptied log leaves no log file behind after closing.
			Assert.False(File.Exists(Ui.LogPath));
		}

		[Fact]
		public void HelpAndAboutShowsTheVersionsAndClosesWithOk()
		{
			ProbeForm pf = Ui.StartProbe();
			string text = null;
			Dialog<Form>(() => Ui.Menu(pf, "aboutToolStripMenuItem_Click"), f =>
			{
				text = string.Join("\n", Ui.All<Label>(f).Select(l => l.Text));
				Ui.Click(f, "OK");
				Assert.Equal(DialogResult.OK, f.DialogResult);
			});
			foreach (string part in new[] { ProbeConfig.noticeStr, ProbeConfig.copyRtStr, "File version: " + ProbeConfig.ioVersion, pf.ohmdt.Version, "Right-click" })
				Assert.Contains(part, text);
			pf.Close();
		}
	}
}
