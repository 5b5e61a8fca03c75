/*
 * Holds the monitor's configuration and drives each update cycle. The constructor subscribes to
 * the data tree's UpdateSensors event, so every tick runs UpdateSensors. That method refreshes
 * each widget, moves its alarm event through start delay, sounding, stop delay and clearing,
 * flashes out-of-range widgets, and starts or stops a looping sound. The class also docks the
 * ProbeForm and snaps dragged widgets to a grid. It saves and loads the whole setup in one binary
 * layout whose field order and version checks must match between the writer and the reader.
 * AppIsClosing unhooks the tick handler, and Dispose stops any sound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Timers;
using OpenHardwareMonitor.Hardware;
using System.Management;
using GaldeRex.Properties;
using System.Linq;
using System.Media;

namespace GaldeRex
{
	public enum ProbeDockType
	{
		None, UL, UC, UR, ML, MC, MR, LL, LC, LR
	}

	public enum WidgetsLayoutType
	{
		Horizontal,
		Vertical,
		Block,
		Manual
	}

	public class ProbeConfig : IDisposable
	{
		public static string noticeStr = "GaldeRex: PC sensor monitor";
		public static string copyRtStr = "Copyright © 2018-2019 by R. M. Sample";
		/// <summary>
		/// Written into each saved file; ReadFromBinaryReader compares the stored number against
		/// thresholds to decide which optional fields follow.
		/// </summary>
		public static int ioVersion = 220;

		public SensorWidgetColorScheme[] sensorTypeColorSchemes;

		public bool configIsDirty = false;

		private ohmDataTree ohmdt = null;
		public ProbeForm probeForm = null;

        public List<SensorWidget> sensorsMonitored = new List<SensorWidget>();

		public WidgetsLayoutType wLayout = WidgetsLayoutType.Horizontal;
		public int ColsRows = 1;
		public int positionedColMax = -1;
		public int positionedRowMax = -1;

		public SoundType soundType = SoundType.General_Quarters;

        private SoundPlayer Player = null;

        private Font font = null;
		/// <summary>
		/// The setter passes the same Font object to every monitored widget; AddSensorWidget gives
		/// new widgets the current font.
		/// </summary>
		public Font Font { get { return font; } set { font = value; for (int i = 0; i < sensorsMonitored.Count; i++) { sensorsMonitored[i].Font = font; } } }

		private ProbeDockType dockType = ProbeDockType.None;

		private bool disposed = false;

		// alarm event associated members
		public double falseAlarmDelay = 3;
		/// <summary>
		/// When false, an event aborted during its start delay is also removed from the form's
		/// current events list; when true it stays there with status Aborted.
		/// </summary>
		public bool logFalseAlarms = true;

		// mini control variables
		private MiniControlPosition miniPos = MiniControlPosition.None;
		/// <summary>
		/// Assigning a different value calls probeForm.PositionAndDisplayWidgets at once, including
		/// when ReadFromBinaryReader restores it before the widgets are recreated.
		/// </summary>
		public MiniControlPosition miniControlPosition
		{
			get { return miniPos; }
			set
			{
				if (miniPos == value) return;
				miniPos = value;
				probeForm.PositionAndDisplayWidgets();
			}
		}
        /// <summary>
        /// Counts consecutive passes in which an alarm sounds; UpdateSensors uses its parity to
        /// alternate FlashRed and resets it to zero once no alarm sounds.
        /// </summary>
        public int flashCount = 0;

        public ProbeConfig(ProbeForm probeForm, ohmDataTree ohmdt)
		{
			this.probeForm = probeForm;
			this.ohmdt = ohmdt;

			font = new Font(SystemFonts.MessageBoxFont.FontFamily, 12, FontStyle.Bold);

			// The array is indexed by (int)SensorType; the largest enum value plus 2 gives a slot
			// for every value up to it plus one extra, e.g. a largest value of 9 yields 11
			// schemes. Saving and loading skip the final slot.
			SensorType stypeMax = Enum.GetValues(typeof(SensorType)).Cast<SensorType>().Last();
			sensorTypeColorSchemes = new SensorWidgetColorScheme[(int)stypeMax + 2];
			for (int i = 0; i < sensorTypeColorSchemes.Length; i++) sensorTypeColorSchemes[i] = new SensorWidgetColorScheme();

            // From here on every data-tree tick runs UpdateSensors until AppIsClosing removes the
            // handler.
            ohmdt.UpdateSensors += Ohmdt_UpdateSensors;
        }

		/// <summary>
		/// Setting this re-docks immediately; ReadFromBinaryReader writes the dockType field
		/// directly and so does not re-dock by itself.
		/// </summary>
		public ProbeDockType DockType
		{
			get { return dockType; }
			set
			{
				dockType = value;
				DockProbeForm();
			}
		}

		public SensorWidget getSensorWidgetFromID(string id)
		{
			// A linear search that returns the first widget with a matching id, or null.
			for (int i = 0; i < sensorsMonitored.Count; i++) if (sensorsMonitored[i].id == id) return sensorsMonitored[i];
			return null;
		}

		public void AppIsClosing()
		{
			ohmdt.UpdateSensors -= Ohmdt_UpdateSensors;
		}

		/// <summary>
		/// The widget joins the form's controls, is refreshed and gets the shared font before
		/// entering sensorsMonitored, the list that UpdateSensors and saving walk.
		/// </summary>
		public void AddSensorWidget(SensorWidget sw)
		{
			probeForm.Controls.Add(sw);
			sw.AutoSizeWandH = false;
			sw.UpdateWidget();
			sw.Font = font;
			sensorsMonitored.Add(sw);
		}

		public void RemoveSensorAt(int i)
		{
			// The widget is disposed before removal; an out-of-range index throws at the indexer
			// before anything changes.
			sensorsMonitored[i].Dispose();
			sensorsMonitored.RemoveAt(i);
		}

		public void widgetMouseDragEventNotify(SensorWidget sw, MouseEventArgs e, Point startLoc, WidgetMouseDragEventType wmet)
		{
			// Only left-button drags are handled; Down and RevertToByType fall through the switch
			// with no effect.
			if (e.Button != MouseButtons.Left) return;

			// Overlap is tested at the dragged widget's centre, with a negative Left or Top
			// clamped to 0; e.g. Left -10 and Width 100 give mx 50.
			int mx = Math.Max(0, sw.Left) + sw.Width / 2;
			int my = Math.Max(0, sw.Top) + sw.Height / 2;
			bool overlaps = false;
			for (int i = 0; i < sensorsMonitored.Count; i++)
			{
				if (sw != sensorsMonitored[i] && sensorsMonitored[i].Bounds.Contains(mx, my))
				{
					overlaps = true;
					break;
				}
			}

			switch (wmet)
			{
				case WidgetMouseDragEventType.Up:
					Cursor.Current = Cursors.Default;
					if (overlaps)
					{
						// A drop onto another widget sends the widget back to where the drag
						// started.
						sw.Location = startLoc;
						return;
					}

					// Snaps to a grid of the dragged widget's own size by integer division: centre
					// x 250 with width 100 gives column 2 and Left 200.
					int ccol = mx / sw.Width;
					int crow = my / sw.Height;
					sw.Left = ccol * sw.Width;
					sw.Top = crow * sw.Height;

					// The form only grows, never shrinks, so the drop cell fits, measured with the
					// first monitored widget's size: column 2 with width 100 needs a form at least
					// 300 wide.
					int widgetWidth = sensorsMonitored[0].Width;
					if ((ccol + 1) * widgetWidth > probeForm.Width) probeForm.Width = (ccol + 1) * widgetWidth;

					int widgetHeight = sensorsMonitored[0].Height;
					if ((crow + 1) * widgetHeight > probeForm.Height) probeForm.Height = (crow + 1) * widgetHeight;
					break;
				case WidgetMouseDragEventType.Move:
					Cursor.Current = overlaps ? Cursors.No : Cursors.Default;
					break;
			}
		}

		/// <summary>
		/// Positions the form in the primary screen's working area. The first switch sets Left from
		/// the enum's second letter and the second switch sets Top from its first; centring uses
		/// (area size − form size) / 2, e.g. width 1920 and a 400 wide form give the area's left
		/// plus 760.
		/// </summary>
		public void DockProbeForm()
		{
			if (dockType == ProbeDockType.None) return;

			Rectangle scrn = Screen.PrimaryScreen.WorkingArea;

			switch (dockType)
			{
				case ProbeDockType.UL:
				case ProbeDockType.ML:
				case ProbeDockType.LL:
					probeForm.Left = scrn.Left;
					break;
				case ProbeDockType.UC:
				case ProbeDockType.MC:
				case ProbeDockType.LC:
					probeForm.Left = scrn.Left + (scrn.Width - probeForm.Width) / 2;
					break;
				case ProbeDockType.UR:
				case ProbeDockType.MR:
				case ProbeDockType.LR:
					probeForm.Left = scrn.Right - probeForm.Width;
					break;
			}

			switch (dockType)
			{
				case ProbeDockType.UL:
				case ProbeDockType.UC:
				case ProbeDockType.UR:
					probeForm.Top = scrn.Top;
					break;
				case ProbeDockType.ML:
				case ProbeDockType.MC:
				case ProbeDockType.MR:
					probeForm.Top = scrn.Top + (scrn.Height - probeForm.Height) / 2;
					break;
				case ProbeDockType.LL:
				case ProbeDockType.LC:
				case ProbeDockType.LR:
					probeForm.Top = scrn.Bottom - probeForm.Height;
					break;
			}
		}

		/// <summary>
		/// One pass per data-tree tick; a single timestamp dt is shared by all widgets. Each
		/// widget's alarm event changes state according to whether its value is outside the limits
		/// and how long it has been so.
		/// </summary>
		public void UpdateSensors()
		{
			bool alarm = false;
			DateTime dt = DateTime.Now;

			for (int i = 0; i < sensorsMonitored.Count; i++)
			{
				SensorWidget sw = sensorsMonitored[i];
                sw.UpdateWidget();
                bool measuredValueIsOutsideAlarmBounds = sw.ValueIsOutsideAlarmLimits;

                // Out of range with no event: a new event starts in StartDelay when a delay is
                // set, otherwise in Sounding, and is added to the form's current events.
                if (measuredValueIsOutsideAlarmBounds && sw.alarmEvent == null)
				{
					sw.alarmEvent = new AlarmEvent(sw, ohmdt, dt, falseAlarmDelay > 0 ? AlarmStatus.StartDelay : AlarmStatus.Sounding);
					probeForm.alarmEventsCurrent.Add(sw.alarmEvent);
					sw.numAlarmEventsCurrent++;
				}
				else if (!measuredValueIsOutsideAlarmBounds && sw.alarmEvent != null)
				{
					switch (sw.alarmEvent.alarmStatus)
					{
						// Back in range before it ever sounded, so the event is aborted and
						// detached from the widget.
						case AlarmStatus.StartDelay:
							sw.alarmEvent.Abort(sw, dt);
							if (!logFalseAlarms)
							{
								probeForm.alarmEventsCurrent.Remove(sw.alarmEvent);
								sw.numAlarmEventsCurrent--;
							}
							sw.alarmEvent = null;
							break;

						case AlarmStatus.Sounding:
							// With a delay, a sounding alarm first enters StopDelay and still
							// counts as sounding; with no delay it clears at once.
							if (falseAlarmDelay > 0) { sw.alarmEvent.BeginStopDelay(sw, dt); }
							else { sw.alarmEvent.Clear(sw, dt); sw.alarmEvent = null; }
							break;

						case AlarmStatus.StopDelay:
							// startOfStopDelayDT was set by BeginStopDelay. With a delay of 3 and
							// a stop delay begun at 10.0 s, the event clears on the first tick at
							// or after 13.0 s; earlier in-range ticks only add details.
							if (dt.Subtract(sw.alarmEvent.startOfStopDelayDT.Value).TotalSeconds >= falseAlarmDelay)
							{ sw.alarmEvent.Clear(sw, dt); sw.alarmEvent = null; }
							else
							{
								sw.alarmEvent.AddDetail(sw, dt);
							}
							break;
					}
				}
				else if (measuredValueIsOutsideAlarmBounds && sw.alarmEvent != null)
				{
					// Still out of range: a StopDelay event goes back to Sounding; otherwise the
					// event stays in StartDelay until falseAlarmDelay seconds after triggeredDT,
					// e.g. triggered at 10.0 s with delay 3, it sounds from 13.0 s.
					AlarmStatus aStat = sw.alarmEvent.alarmStatus;
					if (aStat == AlarmStatus.StopDelay) aStat = AlarmStatus.Sounding;
					else aStat = (dt.Subtract(sw.alarmEvent.triggeredDT.Value).TotalSeconds < falseAlarmDelay ? AlarmStatus.StartDelay : AlarmStatus.Sounding);
					sw.alarmEvent.AddDetail(sw, dt, aStat);
				}
				else if (sw.alarmEvent != null) sw.alarmEvent.AddDetail(sw, dt);
                // Only Sounding and StopDelay events raise the alarm; an event in StartDelay stays
                // silent.
                alarm |= sw.alarmEvent != null && (sw.alarmEvent.alarmStatus == AlarmStatus.Sounding | sw.alarmEvent.alarmStatus == AlarmStatus.StopDelay);

                if (measuredValueIsOutsideAlarmBounds)
                {
                    // flashCount advances only on passes with a sounding alarm, so a widget in its
                    // start delay with nothing else sounding stays at FlashRed false.
                    sw.FlashRed = flashCount % 2 == 1;
                    sw.Invalidate();
                }
            }

			if (alarm)
			{
                ++flashCount;
                PlaySound();				
			}
			else
			{
                // Once no alarm sounds, flashing widgets are cleared in a single sweep and the
                // sound is stopped.
                if (flashCount > 0)
                {
                    flashCount = 0;
                    for (int i = 0; i < sensorsMonitored.Count; i++)
                    {
                        SensorWidget sw = sensorsMonitored[i];
                        if (sw.FlashRed)
                        {
                            sw.FlashRed = false;
                            sw.Invalidate();
                        }
                    }
                }
				KillPlayer();
			}
		}

        /// <summary>
        /// Creates a looping player only when none exists, so calls on every alarm tick keep one
        /// sound going; a changed soundType applies only after KillPlayer. The resource name is the
        /// enum name lowercased without underscores, e.g. General_Quarters gives generalquarters.
        /// </summary>
        public void PlaySound()
		{
			if (Player == null && soundType != SoundType.none)
			{
				string s = soundType.ToString().Replace("_", "").ToLower();
                Player = new SoundPlayer(Resources.ResourceManager.GetStream(s));
                Player.PlayLooping();
			}
		}

        /// <summary>
        /// Does nothing when no sound is playing; it nulls Player so the next PlaySound builds a
        /// fresh one.
        /// </summary>
        private void KillPlayer()
        {
            if (Player != null)
            {
                Player.Stop();
                Player.Dispose();
                Player = null;
            }
        }

        #region Config File IO

        /// <summary>
        /// A presence flag, then the float only when present; ReadNullable reads the same layout,
        /// and AlarmEvent uses both methods.
        /// </summary>
        public static void WriteNullable(BinaryWriter bw, float? f)
		{
			bw.Write(f.HasValue);
			if (f.HasValue) bw.Write(f.Value);
		}

		public static float? ReadNullable(BinaryReader br)
		{
			if (br.ReadBoolean()) return br.ReadSingle();
			return null;
		}

		public void WriteToBinaryWriter(BinaryWriter bw)
		{
			bw.Write(noticeStr);
			bw.Write(copyRtStr);
			bw.Write(ioVersion);

			probeForm.GetHardwareIds(out string CPUid, out string MOBOid);
			bw.Write(CPUid);
			bw.Write(MOBOid);
			
			bw.Write((int)wLayout);
			bw.Write(ColsRows);
			bw.Write(positionedColMax);
			bw.Write(positionedRowMax);
			
			bw.Write((int)soundType);
			FontConverter fc = new FontConverter();
			bw.Write(fc.ConvertToString(font));
			bw.Write((int)dockType);
			bw.Write(ohmdt.timer.Interval);
			
			bw.Write(sensorTypeColorSchemes.Length);
			// The count written is Length but only Length − 1 schemes follow; the reader likewise
			// reads count − 1, so the two stay aligned.
			for (int st = 0; st < sensorTypeColorSchemes.Length - 1; st++) sensorTypeColorSchemes[st].WriteColorsToWriter(bw);

			bw.Write(falseAlarmDelay);
			bw.Write(logFalseAlarms);
			bw.Write((int)miniControlPosition);
            
			bw.Write(sensorsMonitored.Count);
			for (int i = 0; i < sensorsMonitored.Count; i++)
			{
				SensorWidget sw = sensorsMonitored[i];
				bw.Write(sw.id);
				WriteNullable(bw, sw.alarmMax);
				WriteNullable(bw, sw.alarmMin);
				bw.Write(sw.DisplayName);
				bw.Write(sw.positionedCol);
				bw.Write(sw.positionedRow);
				bw.Write((int)sw.sType);
				bw.Write(sw.colorScheme.byType);
				// Custom colours are written only for widgets that do not use their type's scheme.
				if (!sw.colorScheme.byType) sw.colorScheme.WriteColorsToWriter(bw);
				bw.Write(sw.isTrackingHistory);
			}
		}
		
		public void ReadFromBinaryReader(BinaryReader br)
		{
			List<string> missingIDs = new List<string>();

			try
			{
				// Existing widgets are disposed and dropped first, so a read that fails midway
				// leaves the list empty or partly filled.
				for (int i = 0; i < sensorsMonitored.Count; i++) sensorsMonitored[i].Dispose();
				sensorsMonitored.Clear();

				string str = br.ReadString();
				// This exception is not an IOException, so the catch below skips it and it reaches
				// the caller after finally closes the reader.
				if (str != noticeStr)
				{
					throw new NotProbeIIConfigFileException();
				}

				br.ReadString();

				int fileVersion = br.ReadInt32();
				// Hardware ids exist only in files with a version above 200; they are passed to
				// probeForm.CheckHardwareIds with the label "Configuration".
				if (fileVersion > 200)
				{
					string readCpuId = br.ReadString();
					string readMoboId = br.ReadString();
					probeForm.CheckHardwareIds(readCpuId, readMoboId, "Configuration");
				}

				wLayout = (WidgetsLayoutType)br.ReadInt32();
				ColsRows = br.ReadInt32();
				positionedColMax = br.ReadInt32();
				positionedRowMax = br.ReadInt32();

				soundType = (SoundType)br.ReadInt32();
				string fontStr = br.ReadString();
				FontConverter fc = new FontConverter();
				font = fc.ConvertFromString(fontStr) as Font;
				// Files older than 110 hold one extra int here, which is skipped.
				if (fileVersion < 110) br.ReadInt32();
				dockType = (ProbeDockType)br.ReadInt32();
				ohmdt.timer.Interval = br.ReadInt32();
				if (fileVersion >= 110)
				{
					int numTypeSchemes = br.ReadInt32();
					// Every stored scheme is consumed to keep the stream aligned, but only those
					// that fit this build's array replace the defaults.
					for (int i = 0; i < numTypeSchemes - 1; i++)
					{
						SensorWidgetColorScheme swcs = new SensorWidgetColorScheme(br);
						if (i < sensorTypeColorSchemes.Length - 1) sensorTypeColorSchemes[i] = swcs;
					}
				}

				if (fileVersion >= 200)
				{
					falseAlarmDelay = br.ReadDouble();
					logFalseAlarms = br.ReadBoolean();
					miniControlPosition = (MiniControlPosition)br.ReadInt32();
				}

				probeForm.SuspendLayout();

				int numSWsMon = br.ReadInt32();
				for (int i = 0; i < numSWsMon; i++)
				{
					string id = br.ReadString();
					// The sensor is looked up by id; readID and readSType keep the file's values
					// even when no live sensor matches.
					SensorWidget sw = new SensorWidget(this, this.widgetMouseDragEventNotify, ohmdt.SensorFromID(id));
					sw.readID = id;

					sw.alarmMax = ReadNullable(br);
					sw.alarmMin = ReadNullable(br);
					sw.DisplayName = br.ReadString();
					sw.positionedCol = br.ReadInt32();
					sw.positionedRow = br.ReadInt32();

					sw.readSType = (SensorType)br.ReadInt32();
					// By default a widget shares its type's scheme object, so editing that scheme
					// recolours all widgets of the type; from version 120 a custom scheme can
					// replace it.
					sw.colorScheme = sensorTypeColorSchemes[(int)sw.readSType];
					if (fileVersion >= 120)
					{
						bool byType = br.ReadBoolean();
						if (!byType)
						{
							sw.colorScheme = new SensorWidgetColorScheme(br);
							sw.colorScheme.byType = false;
						}
					}

					// A missing sensor, or one whose type differs from the saved type, is listed
					// in missingIDs and the widget's ohms is set to null.
					if (sw.ohms == null || sw.ohms.sType != sw.readSType)
					{
						SensorType s = sw.readSType;
						missingIDs.Add("Type: " + s.ToString() + "; ID: " + sw.readID);
						sw.ohms = null;
					}
					if (fileVersion >= 130) sw.isTrackingHistory = br.ReadBoolean();

					sw.miniControlPosition = this.miniControlPosition;
					AddSensorWidget(sw);
				}

				probeForm.ResumeLayout();
			}
			catch (IOException e)
			{
				// ResumeLayout is repeated here because SuspendLayout may already have run before
				// the exception.
				probeForm.ResumeLayout();
				MessageBox.Show("While reading the configuration file, the following exception was thrown:\r\n\r\n" + e.Message, "IO Exception",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				br.Close();
			}
		}

        #endregion Config File IO

        #region disposal procedures
        private void Ohmdt_UpdateSensors(object sender, EventArgs e)
        {
			UpdateSensors();
        }

        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// The disposed flag makes repeated calls return early; the sound is stopped on both the
		/// Dispose and the finalizer path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed) return;
			if (disposing)
			{
				// dispose managed assets
			}

			KillPlayer();
			disposed = true;
		}
		~ProbeConfig()
		{
			Dispose(false);
		}
		#endregion disposal procedures
	}

	public class NotProbeIIConfigFileException : Exception
	{
		public NotProbeIIConfigFileException() : base()
		{
		}
	}
}
