/*
 * These tests drive the Configure Sensors dialog opened from the main window's menu and check that
 * each change reaches the live window at once, that OK keeps it across a restart, and that Cancel
 * restores it. Run builds a window with four sensors, or reloads the saved ones, and always closes
 * it. Configure queues an answer that runs the test's actions inside the modal dialog's message
 * loop, presses OK or Cancel and rethrows any failure on the test thread. The helpers read the
 * dialog's private controls by name and turn the main window's widgets into short strings: reading
 * order, grid cells or list rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using GaldeRex;
using OpenHardwareMonitor.Hardware;
using Xunit;

namespace GaldeRex.Tests
{
	// Configure Sensors (ProbeForm's "Configure Sensors..." menu): each test acts inside the open dialog, then presses OK or Cancel.
	public class ConfigureSensorsTests
	{
		// a main window monitoring four sensors (with restart: the sensors of the saved settings), closed (Quit) at the end
		static void Run(Action<ProbeForm> test, bool restart = false)
		{
			// Reset comes before the start so each test begins without answers or files left by an
			// earlier one.
			Ui.Reset();
			ProbeForm pf = Ui.StartProbe(restart);
			try
			{
				// With restart, no sensors are chosen here, so the widgets are those the start
				// loaded.
				if (!restart) Ui.SelectSensors(pf, "CPU Total", "CPU Core #1", "Memory", "Used Memory");
				test(pf);
			}
			finally
			{
				// Close runs in finally, so a failed assertion still quits the window before it is
				// disposed.
				pf.Close();
				pf.Dispose();
			}
		}

		// opens the dialog through the menu; the actions run in the dialog's own message loop (so the
		// message boxes they raise get their queued answers), then `button` is pressed
		static void Configure(ProbeForm pf, string button, Action<Form> act)
		{
			// An exception thrown inside the dialog's loop is kept here, and the button is still
			// clicked in finally so the modal dialog closes and the menu call returns.
			Exception error = null;
			// BeginInvoke holds the actions back until the dialog's message loop is running, so
			// message boxes they raise can get the answers queued for them.
			Ui.Answer(f => f.BeginInvoke(new Action(() =>
			{
				try { act(f); }
				catch (Exception e) { error = e; }
				finally { Ui.Click(f, button); }
			})));
			Ui.Menu(pf, "configureToolStripMenuItem_Click");
			// Rethrowing through ExceptionDispatchInfo keeps the stack trace from inside the
			// dialog.
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
			// Every queued message-box answer must have been used by the end.
			Assert.Empty(Ui.unanswered);
		}

		static T F<T>(object o, string name) { return Ui.Field<T>(o, name); }

		// types into a text box and leaves it: true when the entry is accepted
		static bool Enter(Form f, string box, string text)
		{
			TextBox tb = F<TextBox>(f, box);
			tb.Text = text;
			CancelEventArgs e = new CancelEventArgs();
			// The text box's validator refuses an entry by setting Cancel, so this is how the test
			// reads the result.
			Ui.Call(tb, "OnValidating", e);
			return !e.Cancel;
		}

		// a message box's answer, keeping its text
		static void Reply(List<string> texts, DialogResult result)
		{
			Ui.Answer(b => { texts.Add(Ui.MessageText(b)); b.DialogResult = result; });
		}

		/// <summary>
		/// Looks up by sName, which renaming does not change, so lookups still work after a Display
		/// Name edit.
		/// </summary>
		static SensorWidget W(ProbeForm pf, string name) { return pf.galdeRexConfig.sensorsMonitored.First(w => w.sName == name); }

		// the widgets as the main window shows them, row by row
		static string Shown(ProbeForm pf)
		{
			// Orders by Top and then by Left, so a 2x2 grid reads its top row left to right and
			// then its bottom row.
			return string.Join(",", pf.galdeRexConfig.sensorsMonitored.OrderBy(w => w.Top).ThenBy(w => w.Left).Select(w => w.DisplayName));
		}

		// the main window's grid: columns x rows, then each widget's cell
		static string Grid(ProbeForm pf)
		{
			SensorWidget w0 = pf.galdeRexConfig.sensorsMonitored[0];
			// Integer division by the first widget's size turns pixels into cells, so four widgets
			// side by side give "4x1:0,0 1,0 2,0 3,0".
			return pf.Width / w0.Width + "x" + pf.Height / w0.Height + ":" + string.Join(" ",
				pf.galdeRexConfig.sensorsMonitored.Select(w => w.Left / w0.Width + "," + w.Top / w0.Height));
		}

		static string Rows(Form f) { return string.Join(",", F<ListView>(f, "lvConfig").Items.Cast<ListViewItem>().Select(i => i.Text)); }

		static void Select(Form f, int row) { F<ListView>(f, "lvConfig").Items[row].Selected = true; }

		/// <summary>
		/// A new single left click at (5,5) on every read.
		/// </summary>
		static MouseEventArgs Left { get { return new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0); } }

		[Fact]
		public void LayoutChoicesRearrangeTheMainWindowAtOnce()
		{
			Run(pf =>
			{
				// The default layout is one horizontal row.
				Assert.Equal("4x1:0,0 1,0 2,0 3,0", Grid(pf));
				Configure(pf, "OK", f =>
				{
					F<RadioButton>(f, "radVert").Checked = true;
					Assert.Equal("1x4:0,0 0,1 0,2 0,3", Grid(pf));
					// In the vertical layout the entry is a column count: 2 columns hold the four
					// widgets as 2x2.
					Assert.True(Enter(f, "txtColsRows", "2"));
					Assert.Equal("2x2:0,0 1,0 0,1 1,1", Grid(pf));
					F<RadioButton>(f, "radHoriz").Checked = true;
					// In the horizontal layout the entry is a row count: 4 rows give one column of
					// four.
					Assert.True(Enter(f, "txtColsRows", "4"));
					Assert.Equal("1x4:0,0 0,1 0,2 0,3", Grid(pf));
					F<RadioButton>(f, "radBlock").Checked = true;
					// Block hides the count box and picks the grid itself, 2x2 for four widgets.
					Assert.False(F<TextBox>(f, "txtColsRows").Visible);
					Assert.Equal("2x2:0,0 1,0 0,1 1,1", Grid(pf));
					F<RadioButton>(f, "radManual").Checked = true;
					Assert.Equal("2x2:0,0 1,0 0,1 1,1", Grid(pf));
					// Manual keeps the current places and records each widget's column.
					Assert.Equal(new[] { 0, 1, 0, 1 }, pf.galdeRexConfig.sensorsMonitored.Select(w => w.positionedCol));
				});
				Assert.Equal(WidgetsLayoutType.Manual, pf.galdeRexConfig.wLayout);
			});
		}

		[Fact]
		public void RenamingARowShowsOnItsWidgetButRefusesBlankAndUnwantedDuplicates()
		{
			Run(pf =>
			{
				List<string> texts = new List<string>();
				Configure(pf, "OK", f =>
				{
					ListView lv = F<ListView>(f, "lvConfig");
					Select(f, 0);
					// A name of only spaces is refused with a message and the edit is cancelled.
					LabelEditEventArgs e = new LabelEditEventArgs(0, "  ");
					Reply(texts, DialogResult.OK);
					Ui.Call(lv, "OnAfterLabelEdit", e);
					Assert.True(e.CancelEdit);
					Reply(texts, DialogResult.Cancel);
					// "memory" differs from item 2 only in case and is still treated as a
					// duplicate; answering Cancel refuses it and leaves the widget's name as it
					// was.
					Ui.Call(lv, "OnAfterLabelEdit", e = new LabelEditEventArgs(0, "memory"));
					Assert.True(e.CancelEdit);
					Assert.Equal("CPU Total", W(pf, "CPU Total").DisplayName);
					Reply(texts, DialogResult.OK);
					// Answering OK accepts the duplicate, trimmed.
					Ui.Call(lv, "OnAfterLabelEdit", e = new LabelEditEventArgs(0, " Memory "));
					Assert.True(e.CancelEdit);   // the list keeps the trimmed name, not the label as typed
					Assert.Equal("Memory", lv.Items[0].Text);
				});
				Assert.Equal("A blank Display Name is not acceptable.", texts[0]);
				Assert.StartsWith("The entered Display Name is duplicated in item 2", texts[1]);
				// Three messages: the blank refusal and two duplicate prompts.
				Assert.Equal(3, texts.Count);
				Assert.Equal("Memory,CPU Core #1,Memory,Used Memory", Shown(pf));
			});
		}

		[Fact]
		public void DraggingARowSortingAndResetReorderTheWidgets()
		{
			Run(pf =>
			{
				Configure(pf, "OK", f =>
				{
					ListView lv = F<ListView>(f, "lvConfig");
					// Row 3 (Used Memory) is dropped on row 1's bounds and is inserted at that
					// position.
					Select(f, 3);
					Rectangle r = lv.Items[1].Bounds;
					Point p = lv.PointToScreen(new Point(r.X + 5, r.Y + r.Height / 2));
					Ui.Call(lv, "OnDragDrop", new DragEventArgs(new DataObject(lv), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
					Assert.Equal("CPU Total,Used Memory,CPU Core #1,Memory", Rows(f));
					Assert.Equal("CPU Total,Used Memory,CPU Core #1,Memory", Shown(pf));
					// The first click on a column sorts it ascending and a second click on it
					// sorts descending; the widgets follow each sort.
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
					Assert.Equal("CPU Core #1,CPU Total,Memory,Used Memory", Shown(pf));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
					Assert.Equal("Used Memory,Memory,CPU Total,CPU Core #1", Shown(pf));
					// Reset goes back to the order in which the sensors were chosen.
					Ui.Click(f, "Reset Sensor Order");
					Assert.Equal("CPU Total,CPU Core #1,Memory,Used Memory", Rows(f));
					Assert.Equal("CPU Total,CPU Core #1,Memory,Used Memory", Shown(pf));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(2));   // another column starts ascending again: Data < Load
					Assert.Equal("Used Memory", pf.galdeRexConfig.sensorsMonitored[0].DisplayName);
				});
				Assert.Equal("Used Memory", Shown(pf).Split(',')[0]);
			});
		}

		[Fact]
		public void MinMaxSetForTheSelectedSensorArmsItsAlarm()
		{
			Run(pf =>
			{
				Configure(pf, "OK", f =>
				{
					// Row 2 is Memory; a maximum of -1 arms its alarm.
					Select(f, 2);
					F<TextBox>(f, "txtMax").Text = "-1";
					Ui.Click(f, "Set Min / Max");
					// SubItems[7] is the row's max column.
					Assert.StartsWith("-1", F<ListView>(f, "lvConfig").Items[2].SubItems[7].Text);
					Select(f, 0);
					// Moving away and back reloads the boxes from the row's sensor, so the blank
					// min and the set max show again.
					Select(f, 2);
					Assert.Equal("", F<TextBox>(f, "txtMin").Text);
					Assert.StartsWith("-1", F<TextBox>(f, "txtMax").Text);
				});
				// After OK, one update raises Memory's alarm and not CPU Total's.
				pf.galdeRexConfig.UpdateSensors();
				Assert.Equal(-1f, W(pf, "Memory").alarmMax);
				Assert.NotNull(W(pf, "Memory").alarmEvent);
				Assert.Null(W(pf, "CPU Total").alarmEvent);
				// The limit is cleared and a further update is run before Run closes the window.
				W(pf, "Memory").alarmMax = null;
				pf.galdeRexConfig.UpdateSensors();
			});
		}

		[Fact]
		public void ReopenedOnSortedWidgetsItsRowsFollowTheWidgetsAndMinMaxReachesTheSelectedRowsSensor()
		{
			Run(pf =>
			{
				Configure(pf, "OK", f =>
				{
					ListView lv = F<ListView>(f, "lvConfig");
					// Two clicks sort by name descending; OK keeps that order for the widgets.
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(0));
				});
				Assert.Equal("Used Memory,Memory,CPU Total,CPU Core #1", Shown(pf));
				Configure(pf, "OK", f =>
				{
					// On reopening, the rows follow the widgets' sorted order.
					Assert.Equal("Used Memory,Memory,CPU Total,CPU Core #1", Rows(f));
					Select(f, 0);
					F<TextBox>(f, "txtMax").Text = "1000";
					Ui.Click(f, "Set Min / Max");
				});
				// Row 0 after the sort is Used Memory, so the max lands on it and not on Memory.
				Assert.Equal(1000f, W(pf, "Used Memory").alarmMax);
				Assert.Null(W(pf, "Memory").alarmMax);
			});
		}

		[Fact]
		public void AfterAColumnSortMinMaxReachesTheSelectedRowsOwnSensor()
		{
			Run(pf =>
			{
				Configure(pf, "OK", f =>
				{
					// A max set on the widget while the dialog is open must survive the later Set
					// Min / Max.
					W(pf, "Used Memory").alarmMax = 50;
					// Row 3 is selected before the sort, and the selection moves with its item to
					// row 0.
					Select(f, 3);
					Ui.Call(F<ListView>(f, "lvConfig"), "OnColumnClick", new ColumnClickEventArgs(2));   // Data < Load: Used Memory goes first
					Assert.Equal("Used Memory", Rows(f).Split(',')[0]);
					F<TextBox>(f, "txtMin").Text = "5";
					Ui.Click(f, "Set Min / Max");
				});
				Assert.Equal(5f, W(pf, "Used Memory").alarmMin);
				Assert.Equal(50f, W(pf, "Used Memory").alarmMax);
				// No other sensor gains a limit.
				Assert.All(pf.galdeRexConfig.sensorsMonitored.Where(w => w.sName != "Used Memory"), w => Assert.Null(w.alarmMin ?? w.alarmMax));
				W(pf, "Used Memory").alarmMin = W(pf, "Used Memory").alarmMax = null;
			});
		}

		[Fact]
		public void SoundListAndItsTestButton()
		{
			Run(pf =>
			{
				Configure(pf, "OK", f =>
				{
					ComboBox sounds = F<ComboBox>(f, "cmboSound");
					Button test = F<Button>(f, "btnTest");
					sounds.SelectedIndex = (int)SoundType.Klaxon;
					// While a test sound plays, the button reads "Stop Test", the list is locked
					// and a player exists; a second click undoes all three.
					test.PerformClick();
					Assert.Equal("Stop Test", test.Text);
					Assert.False(sounds.Enabled);
					Assert.NotNull(F<System.Media.SoundPlayer>(f, "Player"));
					test.PerformClick();
					Assert.Equal("Test", test.Text);
					Assert.True(sounds.Enabled);
					Assert.Null(F<System.Media.SoundPlayer>(f, "Player"));
					sounds.SelectedIndex = (int)SoundType.none;
					// With no sound chosen, there is nothing to test.
					Assert.False(test.Enabled);
					sounds.SelectedIndex = (int)SoundType.Aooga;
				});
				Assert.Equal(SoundType.Aooga, pf.galdeRexConfig.soundType);
			});
		}

		[Fact]
		public void PickingAColourRecoloursTheSampleAndTheRealWidgetsByTypeOrIndividually()
		{
			Run(pf =>
			{
				Color picked = Color.Empty, picked2 = Color.Empty;
				// The Load scheme is given a yellow value background before the dialog opens.
				pf.galdeRexConfig.sensorTypeColorSchemes[(int)SensorType.Load].ValueBackgroundColor = Color.Yellow;
				Configure(pf, "OK", f =>
				{
					// Tab 1 holds the colour samples; pressing on a sample makes it the one the
					// picker edits.
					F<TabControl>(f, "tabControl").SelectedIndex = 1;
					ColorPicker picker = F<ColorPicker>(f, "colorPicker");
					SensorWidget[] samples = F<SensorWidget[]>(f, "colorWidgets");
					SensorWidget load = samples[(int)SensorType.Load];
					((ConfigureSensorsForm)f).widgetMouseDragEventNotify(load, Left, load.Location, WidgetMouseDragEventType.Down);
					F<RadioButton>(f, "radColorNameBack").Checked = true;
					picker.ActiveColor = Color.Red;
					// The picker's own value is kept for comparison.
					picked = picker.ActiveColor;
					Assert.Equal(picked, load.colorScheme.NameBackgroundColor);

					F<RadioButton>(f, "radIndividual").Checked = true;
					// Switching to individual colours rebuilds the samples, one per monitored
					// sensor, so samples[1] is CPU Core #1.
					samples = F<SensorWidget[]>(f, "colorWidgets");
					((ConfigureSensorsForm)f).widgetMouseDragEventNotify(samples[1], Left, samples[1].Location, WidgetMouseDragEventType.Down);
					F<RadioButton>(f, "radColorValueFont").Checked = true;
					picker.ActiveColor = Color.Blue;
					picked2 = picker.ActiveColor;
					Assert.Equal(picked2, samples[1].colorScheme.ValueFontColor);
				});
				Assert.NotEqual(Color.LightGray.ToArgb(), picked.ToArgb());
				foreach (string name in new[] { "CPU Total", "CPU Core #1", "Memory" })
					Assert.Equal(picked, W(pf, name).colorScheme.NameBackgroundColor);
				Assert.Equal(Color.LightGray.ToArgb(), W(pf, "Used Memory").colorScheme.NameBackgroundColor.ToArgb());
				Assert.Equal(picked2, W(pf, "CPU Core #1").colorScheme.ValueFontColor);
				Assert.False(W(pf, "CPU Core #1").colorScheme.byType);
				// The individual change reaches only CPU Core #1 and takes it off its by-type
				// scheme.
				Assert.NotEqual(picked2, W(pf, "CPU Total").colorScheme.ValueFontColor);
			});
		}

		[Fact]
		public void DroppingASampleOnAnotherCopiesItsSchemeAndRevertGoesBackToByType()
		{
			Run(pf =>
			{
				int green = Color.Green.ToArgb(), gray = Color.LightGray.ToArgb();
				pf.galdeRexConfig.sensorTypeColorSchemes[(int)SensorType.Load].NameBackgroundColor = Color.Green;
				Func<string, int> back = name => W(pf, name).colorScheme.NameBackgroundColor.ToArgb();
				Configure(pf, "OK", f =>
				{
					ConfigureSensorsForm csf = (ConfigureSensorsForm)f;
					F<TabControl>(f, "tabControl").SelectedIndex = 1;
					F<RadioButton>(f, "radIndividual").Checked = true;
					SensorWidget[] samples = F<SensorWidget[]>(f, "colorWidgets");
					Drag(csf, samples[0], samples[3]);   // CPU Total's colours onto Used Memory
					Assert.Equal(green, back("Used Memory"));
					Assert.False(W(pf, "Used Memory").colorScheme.byType);
					Assert.Equal(green, back("CPU Total"));
					// Going back to by-type gives the widget the shared Data scheme object itself,
					// not a copy.
					Ui.Menu(samples[3], "colorSchemeByTypeToolStripMenuItem_Click");
					Assert.Same(pf.galdeRexConfig.sensorTypeColorSchemes[(int)SensorType.Data], W(pf, "Used Memory").colorScheme);
					Assert.Equal(gray, back("Used Memory"));

					// In by-type mode, dropping the Load sample on the Data sample copies the Load
					// colours into the Data scheme, so every Data widget turns green.
					F<RadioButton>(f, "radByType").Checked = true;
					samples = F<SensorWidget[]>(f, "colorWidgets");
					Drag(csf, samples[(int)SensorType.Load], samples[(int)SensorType.Data]);
					Assert.Equal(green, back("Used Memory"));
				});
				Assert.Equal(green, back("Used Memory"));
				Assert.Equal(green, back("Memory"));
			});
		}

		// the user drags `from` over `to` and lets go: it goes back to where it started
		static void Drag(ConfigureSensorsForm f, SensorWidget from, SensorWidget to)
		{
			// The drop target is found from where the sample is when Move is sent.
			Point start = from.Location;
			f.widgetMouseDragEventNotify(from, Left, start, WidgetMouseDragEventType.Down);
			from.Location = to.Location;
			f.widgetMouseDragEventNotify(from, Left, start, WidgetMouseDragEventType.Move);
			f.widgetMouseDragEventNotify(from, Left, start, WidgetMouseDragEventType.Up);
			// On Up the dragged sample goes back to its start.
			Assert.Equal(start, from.Location);
		}

		[Fact]
		public void FontPickedChangesTheWidgetsFont()
		{
			Run(pf =>
			{
				int width = pf.Width;
				Configure(pf, "OK", f =>
				{
					// Tab 2 holds the font picker and the dock and timing settings.
					F<TabControl>(f, "tabControl").SelectedIndex = 2;
					ListBox sizes = F<ListBox>(F<FontPicker>(f, "fontPicker"), "lstSize");
					sizes.SelectedIndex = sizes.Items.IndexOf("24");
				});
				Assert.All(pf.galdeRexConfig.sensorsMonitored, w => Assert.Equal(24f, w.Font.SizeInPoints));
				// The larger font widens the widgets and so the window.
				Assert.True(pf.Width > width);
			});
		}

		[Fact]
		public void MiscSettingsTakeEffectAndOkKeepsEverythingAfterRestart()
		{
			Run(pf =>
			{
				Configure(pf, "OK", f =>
				{
					F<RadioButton>(f, "radVert").Checked = true;
					Select(f, 0);
					// Renames row 0 to "Total", which must still show after the restart.
					Ui.Call(F<ListView>(f, "lvConfig"), "OnAfterLabelEdit", new LabelEditEventArgs(0, "Total"));
					Assert.True(Enter(f, "txtInterval", "2000"));
					Assert.Equal(2000, pf.ohmdt.timer.Interval);
					F<TabControl>(f, "tabControl").SelectedIndex = 2;
					Ui.Click(f, "LR");
					Rectangle screen = Screen.PrimaryScreen.WorkingArea;
					Assert.Equal(new Point(screen.Right - pf.Width, screen.Bottom - pf.Height), pf.Location);
					// The delay is entered in milliseconds and kept in seconds: 500 becomes 0.5.
					Assert.True(Enter(f, "txtFalseDelay", "500"));
					F<CheckBox>(f, "chkLogFalseAlarms").Checked = false;
					F<RadioButton>(f, "radTop").PerformClick();
					Assert.Equal(MiniControlPosition.Top, W(pf, "Memory").miniControlPosition);
				});
				// The dirty flag is set, so Quit writes the settings that the second Run reads
				// back.
				Assert.True(pf.galdeRexConfig.configIsDirty);
			});
			Run(pf =>
			{
				ProbeConfig c = pf.galdeRexConfig;
				Assert.Equal("Total,CPU Core #1,Memory,Used Memory", Shown(pf));
				Assert.Equal(WidgetsLayoutType.Vertical, c.wLayout);
				Assert.Equal(2000, pf.ohmdt.timer.Interval);
				Assert.Equal(ProbeDockType.LR, c.DockType);
				Assert.Equal(0.5, c.falseAlarmDelay);
				Assert.False(c.logFalseAlarms);
				Assert.Equal(MiniControlPosition.Top, c.miniControlPosition);
			}, true);
		}

		[Fact]
		public void CancelPutsEverySettingBack()
		{
			Run(pf =>
			{
				// The serialized settings are taken as a snapshot, so Cancel can be checked
				// against every saved field at once.
				byte[] before = Settings(pf);
				Size size = pf.Size;
				bool dirty = pf.galdeRexConfig.configIsDirty;
				Configure(pf, "Cancel", f =>
				{
					ConfigureSensorsForm csf = (ConfigureSensorsForm)f;
					F<RadioButton>(f, "radBlock").Checked = true;
					ListView lv = F<ListView>(f, "lvConfig");
					Select(f, 1);
					Ui.Call(lv, "OnAfterLabelEdit", new LabelEditEventArgs(1, "Core"));
					Ui.Call(lv, "OnColumnClick", new ColumnClickEventArgs(1));
					F<TextBox>(f, "txtMax").Text = "5";
					Ui.Click(f, "Set Min / Max");
					F<ComboBox>(f, "cmboSound").SelectedIndex = 1;
					F<TabControl>(f, "tabControl").SelectedIndex = 1;
					SensorWidget[] samples = F<SensorWidget[]>(f, "colorWidgets");
					csf.widgetMouseDragEventNotify(samples[3], Left, samples[3].Location, WidgetMouseDragEventType.Down);
					F<ColorPicker>(f, "colorPicker").ActiveColor = Color.Red;
					F<RadioButton>(f, "radIndividual").Checked = true;
					samples = F<SensorWidget[]>(f, "colorWidgets");
					Drag(csf, samples[0], samples[3]);
					F<TabControl>(f, "tabControl").SelectedIndex = 2;
					ListBox sizes = F<ListBox>(F<FontPicker>(f, "fontPicker"), "lstSize");
					sizes.SelectedIndex = sizes.Items.IndexOf("24");
					Assert.True(Enter(f, "txtInterval", "3000"));
					Ui.Click(f, "UC");
					Assert.True(Enter(f, "txtFalseDelay", "0"));
					F<CheckBox>(f, "chkLogFalseAlarms").Checked = false;
					F<RadioButton>(f, "radBottom").PerformClick();
					Assert.NotEqual(before, Settings(pf));
				});
				Assert.Equal(before, Settings(pf));
				Assert.Equal(size, pf.Size);
				Assert.Equal("CPU Total,CPU Core #1,Memory,Used Memory", Shown(pf));
				Assert.Equal(12f, W(pf, "Memory").Font.SizeInPoints);
				// Cancel also restores the dirty flag.
				Assert.Equal(dirty, pf.galdeRexConfig.configIsDirty);
			});
		}

		// everything the config file keeps
		static byte[] Settings(ProbeForm pf)
		{
			// Writes the whole config into memory, so two calls can be compared byte for byte.
			MemoryStream ms = new MemoryStream();
			pf.galdeRexConfig.WriteToBinaryWriter(new BinaryWriter(ms));
			return ms.ToArray();
		}

		[Fact]
		public void InputChecksRefuseBadNumbers()
		{
			Run(pf =>
			{
				List<string> texts = new List<string>();
				Configure(pf, "Cancel", f =>
				{
					// Nine OK answers, one for each refused entry below.
					for (int i = 0; i < 9; i++) Reply(texts, DialogResult.OK);
					Assert.False(Enter(f, "txtInterval", " "));
					Assert.False(Enter(f, "txtInterval", "1s"));
					Assert.False(Enter(f, "txtInterval", "0"));
					Assert.False(Enter(f, "txtFalseDelay", "-1"));
					// The delay must be a whole number of milliseconds, so "0.5" is refused.
					Assert.False(Enter(f, "txtFalseDelay", "0.5"));
					Select(f, 0);
					Assert.False(Enter(f, "txtMin", "low"));
					// In the default horizontal layout the box holds rows, and after the switch to
					// vertical it holds columns; both allow 1 to 4 for four sensors.
					Assert.False(Enter(f, "txtColsRows", "0"));
					F<RadioButton>(f, "radVert").Checked = true;
					Assert.False(Enter(f, "txtColsRows", "5"));
					Assert.False(Enter(f, "txtColsRows", "two"));
					// Refused entries leave the defaults: 1000 ms, 3 s and 1.
					Assert.Equal(1000, pf.ohmdt.timer.Interval);
					Assert.Equal(3.0, pf.galdeRexConfig.falseAlarmDelay);
					Assert.Equal(1, pf.galdeRexConfig.ColsRows);

					// An interval under 1000 ms asks for confirmation; No refuses it and Yes
					// applies it.
					Reply(texts, DialogResult.No);
					Assert.False(Enter(f, "txtInterval", "500"));
					Assert.Equal(1000, pf.ohmdt.timer.Interval);
					Reply(texts, DialogResult.Yes);
					Assert.True(Enter(f, "txtInterval", "500"));
					Assert.Equal(500, pf.ohmdt.timer.Interval);
					Assert.True(Enter(f, "txtFalseDelay", "0"));
					Assert.Equal(0.0, pf.galdeRexConfig.falseAlarmDelay);
					Assert.True(Enter(f, "txtMin", "5.5"));
					Assert.True(Enter(f, "txtColsRows", "4"));
					Assert.Equal(4, pf.galdeRexConfig.ColsRows);
				});
				Assert.Equal(new[] {
					"The timer interval must be a valid integer number > 0.",
					"The timer interval must be a valid integer number > 0.",
					"The timer interval must be a valid integer number > 0.",
					"The False Alarm Delay interval must be a valid integer number ≥ 0.",
					"The False Alarm Delay interval must be a valid integer number ≥ 0.",
					"Both alarm Min and Max values must be a blank string, or a valid floating point number.",
					"The row count must be between 1 and 4.",
					"The column count must be between 1 and 4.",
					"The column count must be between 1 and 4.",
					"Are you sure you want a timer interval less than 1 second?",
					"Are you sure you want a timer interval less than 1 second?" }, texts);
			});
		}
	}
}
