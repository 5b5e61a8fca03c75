/*
 * Records one alarm episode for a monitored sensor. An AlarmEvent copies the widget's id, name,
 * type and limits when a reading first leaves its alarm range. It then appends a timestamped
 * AlarmEventDetail on each later update, carrying the status the caller sets. BeginStopDelay,
 * Clear and Abort stamp their time and append a detail with the matching status. Events are saved
 * and loaded in a fixed binary field order, so the BinaryReader constructor and
 * WriteToBinaryWriter must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
	/// <summary>
	/// Stored as an int in saved events, so reordering members changes how existing data is read
	/// back.
	/// </summary>
	public enum AlarmStatus
	{
		Silent,
		Sounding,
		StartDelay,
		StopDelay,
		Aborted,
	}

	public enum MiniControlPosition
	{
		None, Top, Middle, Bottom
	}

	public enum MiniAlarmControlType
	{
		Past, Current
	}

	public enum SoundType
    {
        none, Aooga, Casualty_Alarm, Crash_Dive, Crash_Dive_Modern, General_Quarters, Klaxon
    }

	public class AlarmEventDetail
	{
		public DateTime dt;
		public float value;
		public AlarmStatus alarmStatus;

		public AlarmEventDetail(DateTime dt, float value, AlarmStatus alarmStatus)
		{
			this.dt = dt;
			this.value = value;
			this.alarmStatus = alarmStatus;
		}
	}

	// One crossing of a sensor's alarm limits, from its trigger to its clearing or abort, with the value at each update.
	public class AlarmEvent
	{
		public string id;
		public string DisplayName;
		public SensorType sType;
		public float? alarmMin;
		public float? alarmMax;
		public AlarmStatus alarmStatus;
		public DateTime? triggeredDT = null;
		public DateTime? clearedDT = null;
		public DateTime? startOfStopDelayDT = null;
		public List<AlarmEventDetail> details = new List<AlarmEventDetail>();

		/// <summary>
		/// The limits are copied at trigger time, so later changes to the widget's limits do not
		/// alter this event; the first detail gets the given status.
		/// </summary>
		public AlarmEvent(SensorWidget sw, ohmDataTree ohmdt, DateTime dt, AlarmStatus alarmStatus)
		{
			id = sw.id;
			DisplayName = sw.DisplayName;
			sType = sw.sType;
			alarmMin = sw.alarmMin;
			alarmMax = sw.alarmMax;
			triggeredDT = dt;
			AddDetail(sw, dt, alarmStatus);
		}

		public AlarmEvent(BinaryReader br)
		{
			id = br.ReadString();
			DisplayName = br.ReadString();
			sType = (SensorType)br.ReadInt32();
			alarmMin = ProbeConfig.ReadNullable(br);
			alarmMax = ProbeConfig.ReadNullable(br);
			alarmStatus = (AlarmStatus)br.ReadInt32();
			triggeredDT = ReadNullableDT(br);
			clearedDT = ReadNullableDT(br);
			startOfStopDelayDT = ReadNullableDT(br);
			// The detail count comes first; each detail is then a binary DateTime, a float value
			// and the status as an int.
			int n = br.ReadInt32();
			for (int i = 0; i < n; i++)
				details.Add(new AlarmEventDetail(DateTime.FromBinary(br.ReadInt64()), br.ReadSingle(), (AlarmStatus)br.ReadInt32()));
		}

		public void WriteToBinaryWriter(BinaryWriter bw)
		{
			bw.Write(id);
			bw.Write(DisplayName);
			bw.Write((int)sType);
			ProbeConfig.WriteNullable(bw, alarmMin);
			ProbeConfig.WriteNullable(bw, alarmMax);
			bw.Write((int)alarmStatus);
			WriteNullableDT(bw, triggeredDT);
			WriteNullableDT(bw, clearedDT);
			WriteNullableDT(bw, startOfStopDelayDT);
			bw.Write(details.Count);
			for (int i = 0; i < details.Count; i++)
			{
				bw.Write(details[i].dt.ToBinary());
				bw.Write(details[i].value);
				bw.Write((int)details[i].alarmStatus);
			}
		}

		public void AddDetail(SensorWidget sw, DateTime dt)
		{
			// A null sensor value is stored as NaN so every detail keeps a float; the detail takes
			// the event's current status.
			details.Add(new AlarmEventDetail(dt, sw.Value ?? float.NaN, alarmStatus));
		}

		public void AddDetail(SensorWidget sw, DateTime dt, AlarmStatus alarmStatus)
		{
			// The status is set before appending so the new detail carries it.
			this.alarmStatus = alarmStatus;
			AddDetail(sw, dt);
		}

		public void BeginStopDelay(SensorWidget sw, DateTime dt)
		{
			startOfStopDelayDT = dt;
			AddDetail(sw, dt, AlarmStatus.StopDelay);
		}

		public void Clear(SensorWidget sw, DateTime dt)
		{
			clearedDT = dt;
			AddDetail(sw, dt, AlarmStatus.Silent);
		}

		public void Abort(SensorWidget sw, DateTime dt)
		{
			// Shares clearedDT with Clear; only the Aborted status on the last detail tells an
			// aborted event from a cleared one.
			clearedDT = dt;
			AddDetail(sw, dt, AlarmStatus.Aborted);
		}

		/// <summary>
		/// A presence flag, then the ticks from ToBinary only when a value exists; ReadNullableDT
		/// reads the same layout.
		/// </summary>
		private static void WriteNullableDT(BinaryWriter bw, DateTime? dt)
		{
			bw.Write(dt.HasValue);
			if (dt.HasValue) bw.Write(dt.Value.ToBinary());
		}

		private static DateTime? ReadNullableDT(BinaryReader br)
		{
			if (br.ReadBoolean()) return DateTime.FromBinary(br.ReadInt64());
			return null;
		}
	}

	public class NotProbeIILogFileException : Exception
	{
		public NotProbeIILogFileException() : base()
		{
		}
	}
}
