/*
 * Hosts a borderless, taskbar-less window that lays out the sensor widgets held in
 * galdeRexConfig.sensorsMonitored as a grid of equal cells. It also keeps two alarm-event lists:
 * past events loaded from the alarm log and current events. The constructor builds paths beside
 * the executable, creates the config, reads the settings file and then the alarm log, and links
 * events to widgets by id. Configure, History and Position Widgets first write the settings to a
 * memory stream, so a cancel can read the old state back and lay the widgets out again. On
 * closing, pending alarms are aborted or cleared, the settings are written if dirty, and the alarm
 * log is rewritten. AssignAlarmEventsToWidgets is rerun after every dialog that can change the
 * widget set.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Windows.Forms;

using OpenHardwareMonitor;
using OpenHardwareMonitor.Hardware;

#endregion

namespace GaldeRex {
	/// <summary>
	/// Once widgets are shown, PositionAndDisplayWidgets sets TransparencyKey to BackColor, so only
	/// the widgets stay visible and the form's own background disappears.
	/// </summary>
	public class ProbeForm : System.Windows.Forms.Form {
		
		#region Protected members

		/// <summary>
		/// The path fields start empty and are filled by the constructor from the executing
		/// assembly's location. The file names are joined onto that folder, so the config and the
		/// logs sit beside the executable.
		/// </summary>
		public string    exeFolder  = "";
		public string    exeFileName = "";
		public string    cfgFilePathName = "";
		public string    cfgFileName = "GaldeRex.cfg";
		public string    alarmLogFilePathName = "";
		public string    alarmLogFileName = "GaldeRex_Alarm.log";
		public string    csvFilePathName = "";
		public string    csvFileName = "GaldeRex_AlarmLog.csv";

		/// <summary>
		/// Created in the constructor before the settings are read into it. It holds the widget
		/// list, layout, dock type, font and the configIsDirty flag that decides whether settings
		/// are saved on close.
		/// </summary>
		public ProbeConfig galdeRexConfig = null;

		/// <summary>
		/// Shared with the config and with the select, configure, history and about dialogs.
		/// Monitoring is started in OnLoad.
		/// </summary>
		public ohmDataTree ohmdt = new ohmDataTree();

		/// <summary>
		/// The dark pen draws the top and left edges and the light pen the bottom and right edges
		/// in DrawRecessedBorder, which gives the frame a sunken look.
		/// </summary>
		private Pen      darkBordPen = new Pen (Color.FromArgb (0xff, 0x80, 0x80, 0x80));
		private Pen      lightBordPen = new Pen (Color.FromArgb (0xff, 0xC0, 0xC0, 0xC0));
		/// <summary>
		/// The designer size, captured in the constructor and restored whenever no sensors are
		/// monitored.
		/// </summary>
		private Size     originalFormSize;
		/// <summary>
		/// The designer's TransparencyKey, captured before any layout. PositionAndDisplayWidgets
		/// replaces the key with BackColor, and restores this value when the widget list is empty
		/// so the warning text stays visible.
		/// </summary>
		private Color    TransDisabledKey;
		/// <summary>
		/// Centres the no-sensors warning both horizontally and vertically inside its rectangle in
		/// OnPaint.
		/// </summary>
		private StringFormat warnFormat = new StringFormat ();

		/// <summary>
		/// Loaded from the alarm log file in the constructor. It is written back together with the
		/// current events, past events first.
		/// </summary>
		public List<AlarmEvent>
		                 alarmEventsPast;
		public List<AlarmEvent>
		                 alarmEventsCurrent = new List<AlarmEvent> ();
		/// <summary>
		/// The past-event count just after loading. WriteAlarmEventsToFile skips rewriting the log
		/// when no current events exist and this count is unchanged.
		/// </summary>
		private int      initialPastCount = 0;
		
		/// <summary>
		/// The form location at a single left press. OnMouseUp compares against it to snap a docked
		/// form back or to offer a dock reset.
		/// </summary>
		private Point    formStartLoc;
		/// <summary>
		/// The client-area point of the left press. OnMouseMove keeps this point under the cursor
		/// while dragging.
		/// </summary>
		private Point    lMouseDownLoc;
		/// <summary>
		/// The client-area point of the last right press. contextMenuStrip_Opening uses it to find
		/// the widget under the cursor for Error Details.
		/// </summary>
		private Point    rMouseLastLoc;
		/// <summary>
		/// When docked, a drag of this many pixels or fewer on both axes is treated as accidental
		/// and silently undone.
		/// </summary>
		private const
		  int            pixelMoveLimit = 5;
		/// <summary>
		/// Shrink multiplies the font size by 0.8 and Grow divides by it, which is a factor of
		/// 1.25. For example, 10 pt becomes 12.5 pt on Grow and returns to 10 pt on the next
		/// Shrink.
		/// </summary>
		private const
		  float          growShrinkFactor = 0.8f;
		/// <summary>
		/// True from a single left press until the left button is released; while true, mouse moves
		/// drag the form.
		/// </summary>
		private bool     lMouseIsDown = false;
		/// <summary>
		/// True between Position Widgets and Accept or Cancel Positioning. It switches the context
		/// menu to its positioning mode.
		/// </summary>
		private bool     positioningWidgets = false;
		/// <summary>
		/// A settings snapshot taken when positioning starts. Cancel reads it back, and both Accept
		/// and Cancel dispose it.
		/// </summary>
		private MemoryStream
		                 PositionMs;
		#endregion

		#region Designer members

		/// <summary>
		/// Owns both context menus and the tray icon, and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ContextMenuStrip contextMenuMain;
		private ToolStripMenuItem quitToolStripMenuItem;
		private ToolStripMenuItem configureToolStripMenuItem;
		private ToolStripMenuItem positionWidgetsToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem selectSensorsToolStripMenuItem;
		private ToolStripMenuItem viewToolStripMenuItem;
		private ToolStripMenuItem hideToolStripMenuItem;
		private NotifyIcon notifyIcon;
		private ContextMenuStrip contextMenuNotify;
		private ToolStripMenuItem restoreToolStripMenuItem;
		private ToolStripMenuItem quitToolStripMenuItem1;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem growToolStripMenuItem;
		private ToolStripMenuItem shrinkToolStripMenuItem;
		private ToolStripMenuItem acceptPositioningToolStripMenuItem;
		private ToolStripMenuItem cancelPositioningToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem errorDetailsToolStripMenuItem;
		private ToolStripMenuItem historyToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem alarmLogToolStripMenuItem;

		#endregion

		#region Public methods

		/// <summary>
		/// The order of steps matters. The designer values are captured before layout alters them,
		/// the paths are built before any file is read, and the config exists before settings are
		/// read into it. Alarm events are loaded last, so that each loaded widget can be matched to
		/// its events by id.
		/// </summary>
		public ProbeForm () {
			InitializeComponent ();
			
			originalFormSize = this.Size;
			TransDisabledKey = this.TransparencyKey;
			
			warnFormat.Alignment = StringAlignment.Center;
			warnFormat.LineAlignment = StringAlignment.Center;
			
			exeFolder = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
			exeFileName = Path.GetFileName (Assembly.GetExecutingAssembly ().Location);
			cfgFilePathName = Path.Combine (exeFolder, cfgFileName);
			alarmLogFilePathName = Path.Combine (exeFolder, alarmLogFileName);
			csvFilePathName = Path.Combine (exeFolder, csvFileName);

			galdeRexConfig = new ProbeConfig (this, ohmdt);
			ReadSettingsFromFile ();
			
			// Comes back empty when the file is missing or its first string does not match, so the
			// count below is always defined.
			alarmEventsPast = ReadAlarmEventsFromFile ();
			initialPastCount = alarmEventsPast.Count;
			AssignAlarmEventsToWidgets ();
		}

		/// <summary>
		/// Draws three nested one-pixel frames, shrinking the rectangle by one pixel on every side
		/// each pass. Right and Bottom are exclusive, hence the minus one. For a 284×261 rectangle
		/// at 0,0, the outer frame spans x 0..283 and y 0..260, and the innermost frame spans
		/// 2..281 and 2..258.
		/// </summary>
		private void DrawRecessedBorder (Graphics gr, Rectangle aRect) {
			int left = aRect.Left;
			int top = aRect.Top;
			int right = aRect.Right - 1;
			int bottom = aRect.Bottom - 1;
			
			for (int i=0; i<3; i++) {
				gr.DrawLine (darkBordPen, left, top, right, top);
				gr.DrawLine (darkBordPen, left, top, left, bottom);
				gr.DrawLine (lightBordPen, left, bottom, right, bottom);
				gr.DrawLine (lightBordPen, right, top, right, bottom);
				left++;
				top++;
				right--;
				bottom--;
			}
		}
		
		protected override void OnPaint (System.Windows.Forms.PaintEventArgs e) {
			base.OnPaint (e);
			
			// Custom painting happens only with no sensors. It draws two bevelled frames 20 px
			// apart, then the red message in the space 4 px inside the inner frame. When sensors
			// exist, the widget controls are the only content.
			if (galdeRexConfig.sensorsMonitored.Count == 0) {
				Rectangle rect = this.ClientRectangle;
				
				DrawRecessedBorder (e.Graphics, rect);
				rect.Inflate (-20, -20);
				DrawRecessedBorder (e.Graphics, rect);
				rect.Inflate (-4, -4);
				e.Graphics.DrawString ("GaldeRex" +
				                      "\r\n\r\nThere are no sensors selected for monitoring." +
				                      "\r\n\r\nRight-click and choose" +
				                      "\r\n\"Select Sensors...\"",
				                      galdeRexConfig.Font,
				                      Brushes.Red, rect, warnFormat);
			}
		}

		protected override void OnLoad (System.EventArgs e) {
			base.OnLoad (e);
			
			// With no sensors, the selection dialog opens at once. The null sender and arguments
			// are harmless, because that handler reads neither.
			if (galdeRexConfig.sensorsMonitored.Count == 0)
				selectSensorsToolStripMenuItem_Click (null, null);
			else
				PositionAndDisplayWidgets ();
			if (galdeRexConfig.DockType != ProbeDockType.None)
				StartPosition = FormStartPosition.Manual;	// mono centres a CenterScreen form after OnLoad

			// Monitoring starts only after the widgets exist and are placed.
			ohmdt.StartMonitoring ();
		}
		
		protected override void OnFormClosing (System.Windows.Forms.FormClosingEventArgs e) {
			base.OnFormClosing (e);
			
			// If any handler cancelled the close, nothing is aborted or saved and the form stays
			// open.
			if (e.Cancel)
				return;
			
			// abort or clear any current alarms
			var endTime = DateTime.Now;
			
			// The loop walks backwards because the StartDelay branch may remove an entry, and
			// removing behind the cursor leaves the remaining indices valid.
			for (int wh = alarmEventsCurrent.Count-1; wh >= 0; wh--) {
				switch (alarmEventsCurrent [wh].alarmStatus) {
					// An alarm still in its start delay is aborted. Unless false alarms are
					// logged, the widget's event is dropped from the current list and its count is
					// decremented, so it never reaches the log file.
					case AlarmStatus.StartDelay:
						var w = galdeRexConfig.getSensorWidgetFromID (alarmEventsCurrent [wh].id);
						// An event whose widget no longer exists is left as it is.
						if (w == null)
							break;
						alarmEventsCurrent [wh].Abort (w, endTime);
						if (galdeRexConfig.logFalseAlarms == false) {
							alarmEventsCurrent.Remove (w.alarmEvent);
							w.numAlarmEventsCurrent--;
						}
						w.alarmEvent = null;
						break;
					// A sounding alarm, or one in its stop delay, is cleared with the closing
					// time. Events in any other status are left untouched.
					case AlarmStatus.Sounding:
					case AlarmStatus.StopDelay:
						w = galdeRexConfig.getSensorWidgetFromID (alarmEventsCurrent [wh].id);
						if (w == null)
							break;
						w.alarmEvent.Clear (w, endTime);
						w.alarmEvent = null;
						break;
				}
			}

			// The config is told about the close before the settings and the alarm log are
			// written.
			galdeRexConfig.AppIsClosing ();
			WriteSettingsAndAlarmEventsToFiles ();
			notifyIcon.Visible = false;	// mono: remove the tray icon while the message loop still runs
		}

		protected override void OnMouseDown (MouseEventArgs e) {
			base.OnMouseDown (e);
			
			switch (e.Button) {
				case MouseButtons.Left:
					// Only a single click starts a drag, so the second press of a double-click
					// does not re-anchor the drag.
					if (e.Clicks == 1) {
						lMouseIsDown = true;
						formStartLoc = Location;
						lMouseDownLoc = e.Location;
					}
					break;
				case MouseButtons.Right:
					rMouseLastLoc = e.Location;
					break;
			}
		}
		
		protected override void OnMouseMove (MouseEventArgs e) {
			base.OnMouseMove (e);
			
			if (lMouseIsDown) {
				// The form moves by the cursor's offset from the press point. For example,
				// pressing at client point (10,10) and moving to (15,12) shifts the form by
				// (+5,+2), which keeps the press point under the cursor. Update repaints
				// immediately so the drag does not trail.
				Location = new Point (Location.X - lMouseDownLoc.X + e.X, Location.Y - lMouseDownLoc.Y + e.Y);
				this.Update ();
			}
		}

		protected override void OnMouseUp (MouseEventArgs e) {
			base.OnMouseUp (e);
			
			if (e.Button == MouseButtons.Left) {
				lMouseIsDown = false;
				// Only docked forms react. An undocked form simply stays where it was dropped.
				if (galdeRexConfig.DockType != ProbeDockType.None && !Location.Equals (formStartLoc)) {
					int horDisplace = Math.Abs (Location.X - formStartLoc.X);
					int verDisplace = Math.Abs (Location.Y - formStartLoc.Y);
					// For example, a drag of (6,0) asks whether to drop docking, and a drag of
					// (3,4) snaps back silently. Answering No also snaps back, while Yes sets the
					// dock to None and marks the config dirty.
					if (horDisplace > pixelMoveLimit || verDisplace > pixelMoveLimit) {
						if (DialogResult.Yes == MessageBox.Show ("Probe II dock position is set to " +
						    galdeRexConfig.DockType.ToString () + ".\r\nReset it to \"None\"?",
						    "Reset Docking", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
							galdeRexConfig.DockType = ProbeDockType.None;
							galdeRexConfig.configIsDirty = true;
						} else {
							Location = formStartLoc;
						}
					}
					else if (horDisplace > 0 || verDisplace > 0) {
						Location = formStartLoc;
					}
				}
			}
		}

		/// <summary>
		/// A public handler for labels whose Tag is a MiniAlarmControl, and it reacts only to a
		/// left double-click. The owning widget is passed as the sender to
		/// logToolStripMenuItem_Click, which hands it on to the alarm log form.
		/// </summary>
		public void MiniControl_MouseDoubleClick (System.Object sender, System.Windows.Forms.MouseEventArgs e) {
			if (e.Button != MouseButtons.Left)
				return;
			if (sender is Label) {
				SensorWidget sw = ((sender as Label).Tag as MiniAlarmControl).sensorWidget;

				// Warns instead of opening the log when this widget has neither past nor current
				// events.
				if (sw.numAlarmEventsCurrent == 0 && sw.numAlarmEventsPast == 0) {
					MessageBox.Show (sw.DisplayName + " has not triggered any alarm events.",
					                "Alarm Log", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				logToolStripMenuItem_Click (sw, null);
			}
		}

		#endregion

		#region Event handlers

		private void quitToolStripMenuItem_Click (object sender, System.EventArgs e) {
			// Closing runs OnFormClosing, which settles alarms and saves files.
			this.Close ();
		}

		private void selectSensorsToolStripMenuItem_Click (object sender, System.EventArgs e) {
			// The dialog receives the current widgets and the sensor tree, so it can pre-check the
			// monitored sensors.
			var ssf = new SelectSensorsForm (galdeRexConfig.sensorsMonitored, ohmdt);
			ssf.ShowDialog (this);
			// Only OK changes the widget set. The event counts are reassigned either way, because
			// new widgets start without them.
			if (ssf.DialogResult == DialogResult.OK) {
				ReconcileWidgets (ssf.ohmSensorsChecked);
				PositionAndDisplayWidgets ();
				galdeRexConfig.configIsDirty = true;
			}
			ssf.Dispose ();
			AssignAlarmEventsToWidgets ();
		}

		private void contextMenuStrip_Opening (System.Object sender, System.ComponentModel.CancelEventArgs e) {
			// In positioning mode every item is shown but disabled, and only Accept and Cancel can
			// be clicked. Error Details is hidden and its Tag is cleared.
			if (positioningWidgets) {
				for (int wh = 0; wh < contextMenuMain.Items.Count; wh++) {
					contextMenuMain.Items [wh].Enabled = false;
					contextMenuMain.Items [wh].Visible = true;
				}
				acceptPositioningToolStripMenuItem.Enabled = true;
				cancelPositioningToolStripMenuItem.Enabled = true;
				
				errorDetailsToolStripMenuItem.Visible = false;
				errorDetailsToolStripMenuItem.Tag = null;
				
			} else {
				// In normal mode every item is enabled only when sensors exist, while Select
				// Sensors and Quit stay enabled. The positioning items and their separator are
				// hidden.
				for (int wh = 0; wh < contextMenuMain.Items.Count; wh++)
					contextMenuMain.Items [wh].Enabled = galdeRexConfig.sensorsMonitored.Count > 0;
				
				selectSensorsToolStripMenuItem.Enabled = true;
				selectSensorsToolStripMenuItem.ToolTipText =
				  "Select sensors to monitor: " + ohmdt.SensorCount + " available.";
				quitToolStripMenuItem.Enabled = true;
				
				toolStripSeparator3.Visible = false;
				acceptPositioningToolStripMenuItem.Visible = false;
				cancelPositioningToolStripMenuItem.Visible = false;
				
				// The first widget with no resolved sensor (ohms is null) under the last
				// right-click point gets the Error Details item, with itself in Tag. The return
				// skips the hiding below.
				for (int wh = 0; wh < galdeRexConfig.sensorsMonitored.Count; wh++) {
					SensorWidget w = galdeRexConfig.sensorsMonitored [wh];
					if (w.ohms == null && w.Bounds.Contains (rMouseLastLoc)) {
						errorDetailsToolStripMenuItem.Visible = true;
						errorDetailsToolStripMenuItem.Enabled = true;
						errorDetailsToolStripMenuItem.Tag = w;
						return;
					}
				}
				
				errorDetailsToolStripMenuItem.Visible = false;
				errorDetailsToolStripMenuItem.Tag = null;
			}
		}
		
		private void hideToolStripMenuItem_Click (object sender, System.EventArgs e) {
			// The tray icon stays visible, so the form can be brought back with a double-click on
			// the icon or its Restore item.
			this.Visible = false;
			this.Hide ();
		}

		private void notifyIcon_MouseDoubleClick (object sender, System.Windows.Forms.MouseEventArgs e) {
			this.Show ();
			this.BringToFront ();
		}

		private void restoreToolStripMenuItem_Click (object sender, System.EventArgs e) {
			this.Show ();
			this.BringToFront ();
		}

		private void growToolStripMenuItem_Click (object sender, System.EventArgs e) {
			// Dividing by 0.8 grows the size by a factor of 1.25.
			ScaleSize (1.0f/growShrinkFactor);
		}
		
		private void shrinkToolStripMenuItem_Click (object sender, System.EventArgs e) {
			ScaleSize (growShrinkFactor);
		}

		private void aboutToolStripMenuItem_Click (object sender, System.EventArgs e) {
			// The using block disposes the dialog after it closes.
			using (AboutForm abt = new AboutForm (galdeRexConfig, ohmdt.Version))
				abt.ShowDialog (this);
		}
		
		private void positionWidgetsToolStripMenuItem_Click (object sender, System.EventArgs e) {
			if (galdeRexConfig.sensorsMonitored.Count == 0)
				return;
			
			positioningWidgets = true;
			// The snapshot is taken before anything changes, so Cancel can restore the exact
			// layout.
			PositionMs = new MemoryStream ();
			WriteSettingsToStream (PositionMs);
			
			int cols, rows;
			getProbeFormColsAndRows (out cols, out rows);
			// Adds two spare columns and rows of empty cells to drop widgets into. This uses the
			// first widget's size, since PositionAndDisplayWidgets gives every widget the same
			// size. For example, a 3×2 grid of 100×40 widgets becomes a 500×160 form.
			cols += 2; rows += 2;

			// The new BackColor no longer matches TransparencyKey, so the background becomes
			// visible as the drop area.
			this.BackColor = Color.LimeGreen;
			this.Width = cols * galdeRexConfig.sensorsMonitored [0].Width;
			this.Height = rows * galdeRexConfig.sensorsMonitored [0].Height;
			
			for (int wh = 0; wh < galdeRexConfig.sensorsMonitored.Count; wh++) {
				galdeRexConfig.sensorsMonitored [wh].mousePassThrough = false;
				galdeRexConfig.sensorsMonitored [wh].Invalidate ();
			}
			
			if (galdeRexConfig.DockType == ProbeDockType.None) {
				// An undocked form is kept inside the working area of the screen that holds its
				// top-left corner. It is shifted left or up as needed, but never past that area's
				// left or top edge.
				foreach (Screen scr in Screen.AllScreens) {
					Rectangle rect = scr.WorkingArea;
					if (rect.Contains (this.Left, this.Top)) {
						if (this.Right > rect.Right)
							this.Left = Math.Max (rect.Left, rect.Right-this.Width);
						if (this.Bottom > rect.Bottom)
							this.Top = Math.Max (rect.Top, rect.Bottom-this.Height);
						break;
					}
				}
			}
			else
				galdeRexConfig.DockProbeForm ();
			
			this.Invalidate ();
		}
		
		private void finishPositioningToolStripMenuItem_Click (object sender, System.EventArgs e) {
			positioningWidgets = false;
			// Setting BackColor back to the key makes the background transparent again.
			this.BackColor = TransparencyKey;
			int cols = 0, rows = 0;
			
			for (int wh = 0; wh < galdeRexConfig.sensorsMonitored.Count; wh++) {
				galdeRexConfig.sensorsMonitored [wh].mousePassThrough = true;
				galdeRexConfig.sensorsMonitored [wh].Invalidate ();
				
				// Each widget's cell comes from integer division of its pixel position by its
				// size. For example, Left 250 with Width 100 gives column 2. Widgets keep their
				// dropped pixel positions until the next PositionAndDisplayWidgets places them at
				// their cells.
				galdeRexConfig.sensorsMonitored [wh].positionedCol =
				  galdeRexConfig.sensorsMonitored [wh].Left/galdeRexConfig.sensorsMonitored [wh].Width;
				galdeRexConfig.sensorsMonitored [wh].positionedRow =
				  galdeRexConfig.sensorsMonitored [wh].Top/galdeRexConfig.sensorsMonitored [wh].Height;
				cols = Math.Max (cols, galdeRexConfig.sensorsMonitored [wh].positionedCol);
				rows = Math.Max (rows, galdeRexConfig.sensorsMonitored [wh].positionedRow);
			}
			
			// The form is sized to the highest occupied column and row plus one, which removes the
			// spare cells added when positioning began.
			this.Width = (cols+1) * galdeRexConfig.sensorsMonitored [0].Width;
			this.Height = (rows+1) * galdeRexConfig.sensorsMonitored [0].Height;
			
			galdeRexConfig.positionedColMax = cols;
			galdeRexConfig.positionedRowMax = rows;
			
			// Manual layout makes PositionAndDisplayWidgets use the stored cells from now on.
			galdeRexConfig.wLayout = WidgetsLayoutType.Manual;
			galdeRexConfig.DockProbeForm ();
			
			this.Invalidate ();
			// The snapshot is no longer needed once the new positions are accepted.
			PositionMs.Dispose ();
			
			galdeRexConfig.configIsDirty = true;
			AssignAlarmEventsToWidgets ();
		}
		
		private void errorDetailsToolStripMenuItem_Click (object sender, System.EventArgs e) {
			if (errorDetailsToolStripMenuItem.Tag == null)
				return;
			
			var sw = errorDetailsToolStripMenuItem.Tag as SensorWidget;
			// Shows the identity of a sensor that could not be found. Yes removes that widget,
			// located in the list by reference.
			if (DialogResult.Yes == MessageBox.Show (
			      "Display Name: " + sw.DisplayName + "\r\n" +
			      "Type: " + sw.readSType + "\r\n" +
			      "ID: " + sw.readID, "ID Find Error",
			      MessageBoxButtons.YesNo, MessageBoxIcon.Information))
				for (int wh = 0; wh < galdeRexConfig.sensorsMonitored.Count; wh++)
					if (sw == galdeRexConfig.sensorsMonitored [wh]) {
						galdeRexConfig.RemoveSensorAt (wh);
						break;
					}
		}
		
		private void configureToolStripMenuItem_Click (object sender, System.EventArgs e) {
			// The settings are snapshotted before the dialog. The dialog receives
			// PositionAndDisplayWidgets as a callback, so its edits can relayout the form while it
			// is open.
			using (MemoryStream ms = new MemoryStream ()) {
				WriteSettingsToStream (ms);
				var csf = new ConfigureSensorsForm (galdeRexConfig, PositionAndDisplayWidgets, ohmdt);
				bool dirty = galdeRexConfig.configIsDirty;
				if (csf.ShowDialog (this) == DialogResult.OK)
					galdeRexConfig.configIsDirty = true;
				else {
					galdeRexConfig.configIsDirty = dirty;
					ms.Position = 0;
					ReadSettingsFromStream (ms);
					PositionAndDisplayWidgets ();
				}
				csf.Dispose ();
				AssignAlarmEventsToWidgets ();
			}
		}
		
		private void cancelPositioningToolStripMenuItem_Click (object sender, System.EventArgs e) {
			positioningWidgets = false;
			this.BackColor = TransparencyKey;
			// Writing the snapshot left the stream at its end, so it is rewound before reading.
			PositionMs.Position = 0;
			ReadSettingsFromStream (PositionMs);
			PositionAndDisplayWidgets ();
			PositionMs.Dispose ();
			AssignAlarmEventsToWidgets ();
		}

		/// <summary>
		/// Uses WMI queries. If several processors or boards are returned, the last one's value
		/// wins, and with none both values stay empty. A null ProcessorID becomes an empty string
		/// through Convert.ToString, and a null SerialNumber becomes an empty string through the ??
		/// operator.
		/// </summary>
		public void GetHardwareIds (out string CPUid, out string MOBOid) {
			ManagementObjectSearcher mosCPU = new ManagementObjectSearcher ("Select * From Win32_processor");
			ManagementObjectCollection moscCPU = mosCPU.Get ();
			string strCPUId = "";
			foreach (ManagementObject moCPU in moscCPU) {
				strCPUId = Convert.ToString (moCPU ["ProcessorID"]);
			}
			 
			ManagementObjectSearcher MOBOs = new ManagementObjectSearcher ("SELECT * FROM Win32_BaseBoard");
			ManagementObjectCollection MOBOcoll = MOBOs.Get ();
			string strMOBOid = "";
			foreach(ManagementObject moMOBO in MOBOcoll) {
				strMOBOid = (string) moMOBO ["SerialNumber"] ?? "";
			}
			
			CPUid = strCPUId;
			MOBOid = strMOBOid;
		}

		public void CheckHardwareIds (string readCpuId, string readMoboId, string fileType) {
			string CPUid, MOBOid;
			GetHardwareIds (out CPUid, out MOBOid);
			// A mismatch only shows a warning; loading carries on.
			if (CPUid != readCpuId || MOBOid != readMoboId)
				MessageBox.Show (string.Format ("The hardward IDs of the {0} file do not match this system:\r\n"
				                 + "System CPU: {1}; File CPU: {2}\r\n" + "System MOBO: {3}; File MOBO: {4}",
				                 fileType, CPUid, readCpuId, MOBOid, readMoboId),
				                 "File Hardware Missmatch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// For each widget, counts the past and current events whose id matches its id. For
		/// example, two past and one current event for a widget give 2 and 1. If several uncleared
		/// current events share an id, the last one in the list becomes the widget's event.
		/// </summary>
		private void AssignAlarmEventsToWidgets () {
			for (int ws = 0; ws < galdeRexConfig.sensorsMonitored.Count; ws++) {
				var w = galdeRexConfig.sensorsMonitored [ws];

				int ncp = 0;
				for (int wa = 0; wa < alarmEventsPast.Count; wa++)
					if (alarmEventsPast [wa].id == w.id)
						ncp++;
				int ncc = 0;
				for (int wa = 0; wa < alarmEventsCurrent.Count; wa++)
					if (alarmEventsCurrent [wa].id == w.id) {
						ncc++;
						// a widget read back from the settings (Cancel) carries on its sensor's running event
						if (alarmEventsCurrent [wa].clearedDT == null)
							w.alarmEvent = alarmEventsCurrent [wa];
					}

				w.numAlarmEventsPast = ncp;
				w.numAlarmEventsCurrent = ncc;
			}
		}

		private void ReconcileWidgets (ohmSensor[] sChecked) {
			this.SuspendLayout ();
			
			// First pass: every checked sensor with no widget of the same id gets a new widget,
			// coloured by the scheme indexed by its sensor type.
			for (int cind = 0; cind < sChecked.Length; cind++) {
				bool found = false;
				for (int aind = 0; aind < galdeRexConfig.sensorsMonitored.Count; aind++)
					if (galdeRexConfig.sensorsMonitored [aind].id == sChecked [cind].Identifier) {
						found = true;
						break;
					}
				
				if (!found) {
					var w = new SensorWidget (galdeRexConfig,
					                          galdeRexConfig.widgetMouseDragEventNotify,
					                          sChecked [cind]);
					w.colorScheme = galdeRexConfig.sensorTypeColorSchemes [(int) w.sType];
					galdeRexConfig.AddSensorWidget (w);
				}
			}

			// Second pass, walking backwards because RemoveSensorAt shifts later entries.
			// Unchecked widgets are removed, but widgets without a resolved sensor (ohms is null)
			// are kept.
			for (int aind = galdeRexConfig.sensorsMonitored.Count-1; aind >= 0; aind--) {
				bool found = false;
				for (int cind = 0; cind < sChecked.Length; cind++)
					if (galdeRexConfig.sensorsMonitored [aind].id == sChecked [cind].Identifier) {
						found = true;
						break;
					}
				
				if (!found && galdeRexConfig.sensorsMonitored [aind].ohms != null)
					galdeRexConfig.RemoveSensorAt (aind);
			}
			this.ResumeLayout ();
			
			// The counts differ when a kept unresolved widget remains, for example, and then an
			// error is shown.
			if (galdeRexConfig.sensorsMonitored.Count != sChecked.Length)
				MessageBox.Show ("Sensor Reconsiliation Error\n\r" + "Active Sensors: " +
				                 galdeRexConfig.sensorsMonitored.Count + "\n\r" +
				                 "CheckedSensors: " + sChecked.Length, "Configuration Error",
				                  MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Builds a near-square grid: cols = ceil(sqrt(n)), rows = ceil(n / cols). For example, 5
		/// widgets give 3×2 and 10 widgets give 4×3. Both callers return early on an empty list, so
		/// n is at least one here.
		/// </summary>
		private void getBlockFormColsAndRows (out int cols, out int rows) {
			cols = Convert.ToInt32 (Math.Ceiling (Math.Sqrt (
			                   Convert.ToDouble (galdeRexConfig.sensorsMonitored.Count))));
			rows = Convert.ToInt32 (Math.Ceiling (
			                   Convert.ToDouble (galdeRexConfig.sensorsMonitored.Count)/cols));
		}
		
		private void getProbeFormColsAndRows (out int cols, out int rows) {
			cols = rows = 0;
			switch (galdeRexConfig.wLayout) {
				// In Horizontal layout ColsRows is the row count. For example, 7 widgets in 2 rows
				// give 4 columns. Vertical swaps the two roles.
				case WidgetsLayoutType.Horizontal:
					rows = galdeRexConfig.ColsRows;
					cols = Convert.ToInt32 (Math.Ceiling (
							Convert.ToDouble (galdeRexConfig.sensorsMonitored.Count)/rows));
				break;
				case WidgetsLayoutType.Vertical:
					cols = galdeRexConfig.ColsRows;
					rows = Convert.ToInt32 (Math.Ceiling (
							Convert.ToDouble (galdeRexConfig.sensorsMonitored.Count)/cols));
				break;
				case WidgetsLayoutType.Block:
					getBlockFormColsAndRows (out cols, out rows);
				break;
				case WidgetsLayoutType.Manual:
					// Manual layout uses the stored maxima plus one, and falls back to the block
					// grid when either maximum gives no positive size.
					cols = galdeRexConfig.positionedColMax+1;
					rows = galdeRexConfig.positionedRowMax+1;
					if (cols <= 0 || rows <= 0)
						getBlockFormColsAndRows (out cols, out rows);
				break;
			}
		}
		
		public void PositionAndDisplayWidgets () {
			// With no sensors, the designer size and transparency key are restored, and the
			// repaint draws the warning.
			if (galdeRexConfig.sensorsMonitored.Count == 0) {
				this.Size = originalFormSize;
				this.TransparencyKey = TransDisabledKey;
				this.Invalidate ();
				return;
			}
			
			int maxWidth = 0, maxHeight = 0;
			int wh;
			// First pass: each widget auto-sizes and the largest width and height are taken, so
			// all widgets share one cell size. Positions are reset to the origin before placement.
			for (wh = 0; wh < galdeRexConfig.sensorsMonitored.Count; wh++) {
				galdeRexConfig.sensorsMonitored [wh].miniControlPosition =
				  galdeRexConfig.miniControlPosition;
				galdeRexConfig.sensorsMonitored [wh].AutoSizeWandH = true;
				maxWidth = Math.Max (maxWidth, galdeRexConfig.sensorsMonitored [wh].Width);
				maxHeight = Math.Max (maxHeight, galdeRexConfig.sensorsMonitored [wh].Height);
				galdeRexConfig.sensorsMonitored [wh].Left = 0;
				galdeRexConfig.sensorsMonitored [wh].Top = 0;
			}
			
			int cols, rows;
			getProbeFormColsAndRows (out cols, out rows);
			
			// In Manual layout, widgets without a stored cell are appended starting on the row
			// below the highest stored row.
			int iCol = 0, iRow = galdeRexConfig.wLayout == WidgetsLayoutType.Manual
			                     ? galdeRexConfig.positionedRowMax+1 : 0;
			
			for (wh = 0; wh < galdeRexConfig.sensorsMonitored.Count; wh++) {
				var sw = galdeRexConfig.sensorsMonitored [wh];
				sw.Width = maxWidth;
				sw.Height = maxHeight;
				sw.AutoSizeWandH = false;

				// A widget with a stored cell (positionedCol at 0 or more) goes straight to that
				// cell.
				if (galdeRexConfig.wLayout == WidgetsLayoutType.Manual
				    && galdeRexConfig.sensorsMonitored [wh].positionedCol >= 0) {
					sw.Left = galdeRexConfig.sensorsMonitored [wh].positionedCol * maxWidth;
					sw.Top = galdeRexConfig.sensorsMonitored [wh].positionedRow * maxHeight;
				}
				else {
					// Other widgets are placed row by row, wrapping after cols. In Manual layout
					// their new cell is stored and the row count grows. For example, with
					// positionedRowMax 1 and 3 columns, two new widgets land at row 2, columns 0
					// and 1, and rows becomes 3.
					sw.Left = iCol*maxWidth;
					sw.Top = iRow*maxHeight;
					if (galdeRexConfig.wLayout == WidgetsLayoutType.Manual) {
						galdeRexConfig.sensorsMonitored [wh].positionedCol = iCol;
						galdeRexConfig.sensorsMonitored [wh].positionedRow = iRow;
						galdeRexConfig.positionedRowMax = iRow;
						rows = iRow+1;
					}
					iCol++;
					if (iCol == cols) {
						iRow++;
						iCol = 0;
					}
				}
				sw.Invalidate ();
			}
			
			// For example, 3 columns of 80 px cells give a form 240 px wide.
			this.Width = cols*maxWidth;
			this.Height = rows*maxHeight;
			// Making the background colour the transparency key leaves only the widgets visible.
			TransparencyKey = BackColor;
			
			// Docking is applied after the size is final.
			galdeRexConfig.DockProbeForm ();
			
			// Passing true also repaints all child widgets.
			this.Invalidate (true);
		}
		
		private void ScaleSize (float scaleFactor) {
			// A new font is built at the scaled size with the same family and style, then the
			// widgets are laid out again and the config is marked dirty.
			galdeRexConfig.Font = new Font (galdeRexConfig.Font.FontFamily,
			                                  galdeRexConfig.Font.Size*scaleFactor,
			                                  galdeRexConfig.Font.Style);
			PositionAndDisplayWidgets ();
			
			galdeRexConfig.configIsDirty = true;
		}
		
		private void ReadSettingsFromFile () {
			// With no file, the config keeps its initial values. An invalid file shows a message,
			// while any other exception propagates after the stream is closed.
			if (File.Exists (cfgFilePathName)) {
				FileStream fs = new FileStream (cfgFilePathName, FileMode.Open, FileAccess.Read);
				try {
					ReadSettingsFromStream (fs);
				}
				catch (NotProbeIIConfigFileException) {
					MessageBox.Show (Path.GetFileName (cfgFilePathName) +
					                " is not a valid Probe II configuration file.", "Config File Error",
					                MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally {
					fs.Close ();
				}
			}
		}
		
		private void ReadSettingsFromStream (Stream s) {
			// The reader is not disposed, so the stream stays open for the caller to rewind,
			// dispose or close.
			galdeRexConfig.ReadFromBinaryReader (new BinaryReader (s));
		}

		private void WriteSettingsToStream (Stream s) {
			galdeRexConfig.WriteToBinaryWriter (new BinaryWriter (s));
		}
		
		private void WriteSettingsAndAlarmEventsToFiles () {
			// Settings are written only when something marked them dirty, and FileMode.Create
			// truncates any existing file. The alarm log is handled whatever the flag.
			if (galdeRexConfig.configIsDirty) {
				FileStream fs = new FileStream (cfgFilePathName, FileMode.Create, FileAccess.ReadWrite);
				try {
					WriteSettingsToStream (fs);
				}
				finally {
					fs.Close ();
				}
			}
			WriteAlarmEventsToFile ();
		}

		private List<AlarmEvent> ReadAlarmEventsFromFile () {
			var aes = new List<AlarmEvent> ();
			if (File.Exists (alarmLogFilePathName)) {
				FileStream fs = new FileStream (alarmLogFilePathName, FileMode.Open, FileAccess.Read);
				try {
					var br = new BinaryReader (fs);
					
					// The layout is a notice string, a second string that is skipped, an int
					// version, then the two hardware ID strings when the version is above 200,
					// then an event count and the events.
					string signal = br.ReadString ();
					if (signal != ProbeConfig.noticeStr)
						throw new NotProbeIILogFileException ();
					br.ReadString ();
					int ver = br.ReadInt32 ();
					if (ver > 200) {
						string readCpuId = br.ReadString ();
						string readMoboId = br.ReadString ();
						CheckHardwareIds (readCpuId, readMoboId, "Alarm Log");
					}
					
					int aesCount = br.ReadInt32 ();
					for (int wh = 0; wh < aesCount; wh++)
						aes.Add (new AlarmEvent (br));
				}
				catch (NotProbeIILogFileException) {
					MessageBox.Show (Path.GetFileName (alarmLogFilePathName) +
					                " is not a valid Probe II alarm log file.", "Alarm Log File Error",
					                MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally {
					fs.Close ();
				}
			}
			return aes;
		}
		
		/// <summary>
		/// Past events come first, then current events, which is the order they are written in.
		/// </summary>
		private List<AlarmEvent> GetAllAlarmEvents () {
			var all = new List<AlarmEvent> (alarmEventsPast.Count + alarmEventsCurrent.Count);
			for (int wh = 0; wh < alarmEventsPast.Count; wh++)
				all.Add (alarmEventsPast [wh]);
			for (int wh = 0; wh < alarmEventsCurrent.Count; wh++)
				all.Add (alarmEventsCurrent [wh]);
			return all;
		}

		public void WriteAlarmEventsToFile () {
			var all = GetAllAlarmEvents ();
			// With no events at all, an existing log is deleted.
			if (all.Count == 0 && File.Exists (alarmLogFilePathName)) {
				File.Delete (alarmLogFilePathName);
				return;
			}
			
			// For example, 5 events loaded, still 5, and no current events means nothing new, so
			// the existing file is left as it is.
			if (alarmEventsCurrent.Count == 0 && alarmEventsPast.Count == initialPastCount)
				return;

			FileStream fs = new FileStream (alarmLogFilePathName, FileMode.Create, FileAccess.ReadWrite);
			try {
				var bw = new BinaryWriter (fs);
				// Writes the same layout that ReadAlarmEventsFromFile expects, stamped with this
				// machine's hardware IDs.
				bw.Write (ProbeConfig.noticeStr);
				bw.Write (ProbeConfig.copyRtStr);
				bw.Write (ProbeConfig.ioVersion);
				string strCPUId, strMOBOid;
				GetHardwareIds (out strCPUId, out strMOBOid);
				bw.Write (strCPUId);
				bw.Write (strMOBOid);
				bw.Write (all.Count);

				for (int wh = 0; wh < all.Count; wh++) {
					all [wh].WriteToBinaryWriter (bw);
				}
			}
			finally {
				fs.Close ();
			}
		}

		#endregion

		#region Other event handlers

		private void historyToolStripMenuItem_Click (object sender, EventArgs e) {
			// Uses the same snapshot, restore and dirty-flag handling as Configure Sensors.
			using (MemoryStream ms = new MemoryStream ()) {
				WriteSettingsToStream (ms);
				bool dirty = galdeRexConfig.configIsDirty;
				var hf = new HistoryForm (galdeRexConfig, ohmdt);
				if (hf.ShowDialog (this) == DialogResult.OK)
					galdeRexConfig.configIsDirty = true;
				else {
					galdeRexConfig.configIsDirty = dirty;
					ms.Position = 0;
					ReadSettingsFromStream (ms);
					PositionAndDisplayWidgets ();
				}
				hf.Dispose ();
				AssignAlarmEventsToWidgets ();
			}
		}

		private void logToolStripMenuItem_Click (object sender, EventArgs e) {
			if (alarmEventsPast.Count + alarmEventsCurrent.Count == 0) {
				MessageBox.Show ("There are no recorded alarm events.",
				                 "Alarm Log", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The sender is a SensorWidget when this comes from a mini-control double-click. From
			// the menu, `as` yields null. Counts are refreshed afterwards, because the log form is
			// given this form.
			var alf = new AlarmLogForm (this, sender as SensorWidget);
			alf.ShowDialog (this);
			alf.Dispose ();
			AssignAlarmEventsToWidgets ();
		}
		
		#endregion

		#region Designer methods

		protected override void Dispose (bool disposing) {
			// The container owns the menus and the tray icon, so disposing it releases them.
			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
		}

		private void InitializeComponent () {
			this.components = new System.ComponentModel.Container ();
			var resources = new System.ComponentModel.ComponentResourceManager (typeof (ProbeForm));
			this.contextMenuMain = new ContextMenuStrip (this.components);
			this.selectSensorsToolStripMenuItem = new ToolStripMenuItem ();
			this.toolStripMenuItem1 = new ToolStripSeparator ();
			this.configureToolStripMenuItem = new ToolStripMenuItem ();
			this.positionWidgetsToolStripMenuItem = new ToolStripMenuItem ();
			this.viewToolStripMenuItem = new ToolStripMenuItem ();
			this.historyToolStripMenuItem = new ToolStripMenuItem ();
			this.alarmLogToolStripMenuItem = new ToolStripMenuItem ();
			this.toolStripSeparator4 = new ToolStripSeparator ();
			this.growToolStripMenuItem = new ToolStripMenuItem ();
			this.shrinkToolStripMenuItem = new ToolStripMenuItem ();
			this.toolStripSeparator1 = new ToolStripSeparator ();
			this.hideToolStripMenuItem = new ToolStripMenuItem ();
			this.toolStripMenuItem2 = new ToolStripSeparator ();
			this.quitToolStripMenuItem = new ToolStripMenuItem ();
			this.toolStripSeparator2 = new ToolStripSeparator ();
			this.aboutToolStripMenuItem = new ToolStripMenuItem ();
			this.toolStripSeparator3 = new ToolStripSeparator ();
			this.acceptPositioningToolStripMenuItem = new ToolStripMenuItem ();
			this.cancelPositioningToolStripMenuItem = new ToolStripMenuItem ();
			this.errorDetailsToolStripMenuItem = new ToolStripMenuItem ();
			this.notifyIcon = new NotifyIcon (this.components);
			this.contextMenuNotify = new ContextMenuStrip (this.components);
			this.restoreToolStripMenuItem = new ToolStripMenuItem ();
			this.quitToolStripMenuItem1 = new ToolStripMenuItem ();
			this.contextMenuMain.SuspendLayout ();
			this.contextMenuNotify.SuspendLayout ();
			this.SuspendLayout ();

			// contextMenuMain
			this.contextMenuMain.Items.AddRange (new ToolStripItem [] {
				this.selectSensorsToolStripMenuItem,
				this.toolStripMenuItem1,
				this.configureToolStripMenuItem,
				this.positionWidgetsToolStripMenuItem,
				this.viewToolStripMenuItem,
				this.toolStripMenuItem2,
				this.quitToolStripMenuItem,
				this.toolStripSeparator2,
				this.aboutToolStripMenuItem,
				this.toolStripSeparator3,
				this.acceptPositioningToolStripMenuItem,
				this.cancelPositioningToolStripMenuItem,
				this.errorDetailsToolStripMenuItem});
			// The context menu shows only when no higher-priority handler cancels it.
			// contextMenuStrip_Opening rewrites item visibility and enablement on every opening.
			this.contextMenuMain.Name = "contextMenuStrip";
			this.contextMenuMain.Size = new Size (180, 226);
			this.contextMenuMain.Opening += new CancelEventHandler (this.contextMenuStrip_Opening);

			// selectSensorsToolStripMenuItem
			this.selectSensorsToolStripMenuItem.Name = "selectSensorsToolStripMenuItem";
			this.selectSensorsToolStripMenuItem.Size = new Size (179, 22);
			this.selectSensorsToolStripMenuItem.Text = "Select Sensors...";
			this.selectSensorsToolStripMenuItem.ToolTipText = "Select sensors to monitor";
			this.selectSensorsToolStripMenuItem.Click += new EventHandler (this.selectSensorsToolStripMenuItem_Click);

			// toolStripMenuItem1
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size (176, 6);

			// configureToolStripMenuItem
			this.configureToolStripMenuItem.Name = "configureToolStripMenuItem";
			this.configureToolStripMenuItem.Size = new Size (179, 22);
			this.configureToolStripMenuItem.Text = "Configure Sensors...";
			this.configureToolStripMenuItem.Click += new EventHandler (this.configureToolStripMenuItem_Click);

			// positionWidgetsToolStripMenuItem
			this.positionWidgetsToolStripMenuItem.Name = "positionWidgetsToolStripMenuItem";
			this.positionWidgetsToolStripMenuItem.Size = new Size (179, 22);
			this.positionWidgetsToolStripMenuItem.Text = "Position Widgets";
			this.positionWidgetsToolStripMenuItem.ToolTipText = "Manually position the sensor widgets";
			this.positionWidgetsToolStripMenuItem.Click += new EventHandler (this.positionWidgetsToolStripMenuItem_Click);

			// viewToolStripMenuItem
			this.viewToolStripMenuItem.DropDownItems.AddRange (new ToolStripItem [] {
				this.historyToolStripMenuItem,
				this.alarmLogToolStripMenuItem,
				this.toolStripSeparator4,
				this.growToolStripMenuItem,
				this.shrinkToolStripMenuItem,
				this.toolStripSeparator1,
				this.hideToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new Size (179, 22);
			this.viewToolStripMenuItem.Text = "View";

			// historyToolStripMenuItem
			this.historyToolStripMenuItem.Name = "historyToolStripMenuItem";
			this.historyToolStripMenuItem.Size = new Size (138, 22);
			this.historyToolStripMenuItem.Text = "History...";
			this.historyToolStripMenuItem.Click += new EventHandler (this.historyToolStripMenuItem_Click);

			// alarmLogToolStripMenuItem
			this.alarmLogToolStripMenuItem.Name = "alarmLogToolStripMenuItem";
			this.alarmLogToolStripMenuItem.Size = new Size (138, 22);
			this.alarmLogToolStripMenuItem.Text = "Alarm Log...";
			// This menu item's own sender is not a SensorWidget, so the log opens without a
			// widget.
			this.alarmLogToolStripMenuItem.Click += new EventHandler (this.logToolStripMenuItem_Click);

			// toolStripSeparator4
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size (135, 6);

			// growToolStripMenuItem
			this.growToolStripMenuItem.Name = "growToolStripMenuItem";
			this.growToolStripMenuItem.Size = new Size (138, 22);
			this.growToolStripMenuItem.Text = "Grow";
			this.growToolStripMenuItem.ToolTipText = "Grow size by 25%";
			this.growToolStripMenuItem.Click += new EventHandler (this.growToolStripMenuItem_Click);

			// shrinkToolStripMenuItem
			this.shrinkToolStripMenuItem.Name = "shrinkToolStripMenuItem";
			this.shrinkToolStripMenuItem.Size = new Size (138, 22);
			this.shrinkToolStripMenuItem.Text = "Shrink";
			this.shrinkToolStripMenuItem.ToolTipText = "Shrink size by 20%";
			this.shrinkToolStripMenuItem.Click += new EventHandler (this.shrinkToolStripMenuItem_Click);

			// toolStripSeparator1
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size (135, 6);

			// hideToolStripMenuItem
			this.hideToolStripMenuItem.Name = "hideToolStripMenuItem";
			this.hideToolStripMenuItem.Size = new Size (138, 22);
			this.hideToolStripMenuItem.Text = "Hide";
			this.hideToolStripMenuItem.ToolTipText = "Hide in the System Tray";
			this.hideToolStripMenuItem.Click += new EventHandler (this.hideToolStripMenuItem_Click);

			// toolStripMenuItem2
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new Size (176, 6);

			// quitToolStripMenuItem
			this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
			this.quitToolStripMenuItem.Size = new Size (179, 22);
			this.quitToolStripMenuItem.Text = "Quit";
			this.quitToolStripMenuItem.ToolTipText = "Exit and quit GaldeRex";
			this.quitToolStripMenuItem.Click += new EventHandler (this.quitToolStripMenuItem_Click);

			// toolStripSeparator2
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size (176, 6);

			// aboutToolStripMenuItem
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new Size (179, 22);
			this.aboutToolStripMenuItem.Text = "Help && About...";
			this.aboutToolStripMenuItem.Click += new EventHandler (this.aboutToolStripMenuItem_Click);

			// toolStripSeparator3
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size (176, 6);

			// acceptPositioningToolStripMenuItem
			this.acceptPositioningToolStripMenuItem.Name = "acceptPositioningToolStripMenuItem";
			this.acceptPositioningToolStripMenuItem.Size = new Size (179, 22);
			this.acceptPositioningToolStripMenuItem.Text = "Accept Positioning";
			this.acceptPositioningToolStripMenuItem.ToolTipText = "Finish and accept positioning changes";
			this.acceptPositioningToolStripMenuItem.Visible = false;
			this.acceptPositioningToolStripMenuItem.Click += new EventHandler (this.finishPositioningToolStripMenuItem_Click);

			// cancelPositioningToolStripMenuItem
			this.cancelPositioningToolStripMenuItem.Name = "cancelPositioningToolStripMenuItem";
			this.cancelPositioningToolStripMenuItem.Size = new Size (179, 22);
			this.cancelPositioningToolStripMenuItem.Text = "Cancel Positioning";
			this.cancelPositioningToolStripMenuItem.ToolTipText = "Cancel positioning changes";
			this.cancelPositioningToolStripMenuItem.Visible = false;
			this.cancelPositioningToolStripMenuItem.Click += new EventHandler (this.cancelPositioningToolStripMenuItem_Click);

			// errorDetailsToolStripMenuItem
			this.errorDetailsToolStripMenuItem.Name = "errorDetailsToolStripMenuItem";
			this.errorDetailsToolStripMenuItem.Size = new Size (179, 22);
			this.errorDetailsToolStripMenuItem.Text = "Error Details...";
			this.errorDetailsToolStripMenuItem.Click += new EventHandler (this.errorDetailsToolStripMenuItem_Click);

			// notifyIcon
			this.notifyIcon.BalloonTipText = "Double-click to restore";
			this.notifyIcon.ContextMenuStrip = this.contextMenuNotify;
			this.notifyIcon.Icon = (Icon) resources.GetObject ("notifyIcon.Icon");
			this.notifyIcon.Text = "GaldeRex";
			// The tray icon is visible from the start, which gives Hide a way back.
			this.notifyIcon.Visible = true;
			this.notifyIcon.MouseDoubleClick += new MouseEventHandler (this.notifyIcon_MouseDoubleClick);

			// contextMenuNotify
			this.contextMenuNotify.Items.AddRange (new ToolStripItem [] {
				this.restoreToolStripMenuItem,
				this.quitToolStripMenuItem1});
			this.contextMenuNotify.Name = "contextMenuNotify";
			this.contextMenuNotify.Size = new Size (153, 70);

			// restoreToolStripMenuItem
			this.restoreToolStripMenuItem.Name = "restoreToolStripMenuItem";
			this.restoreToolStripMenuItem.Size = new Size (152, 22);
			this.restoreToolStripMenuItem.Text = "Restore";
			this.restoreToolStripMenuItem.Click += new EventHandler (this.restoreToolStripMenuItem_Click);

			// quitToolStripMenuItem1
			this.quitToolStripMenuItem1.Name = "quitToolStripMenuItem1";
			this.quitToolStripMenuItem1.Size = new Size (152, 22);
			this.quitToolStripMenuItem1.Text = "Quit";
			// The tray Quit shares the main Quit handler, so both paths save through
			// OnFormClosing.
			this.quitToolStripMenuItem1.Click += new EventHandler (this.quitToolStripMenuItem_Click);

			// ProbeForm
			this.AutoScaleDimensions = new SizeF (6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size (284, 261);
			this.ContextMenuStrip = this.contextMenuMain;
			this.ControlBox = false;
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.None;
			this.Icon = (Icon) resources.GetObject ("$this.Icon");
			this.KeyPreview = true;
			this.Name = "ProbeForm";
			this.ShowInTaskbar = false;
			// OnLoad switches to manual placement when docking is set.
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Form1";
			// The constructor captures this value as the transparency key used while no sensors
			// are shown.
			this.TransparencyKey = Color.FromArgb (255, 192, 255);
			this.contextMenuMain.ResumeLayout (false);
			this.contextMenuNotify.ResumeLayout (false);
			this.ResumeLayout (false);
		}

		#endregion
	}
}
