/*
 * Opens an OpenHardwareMonitor Computer with CPU and RAM enabled, wraps the sensors of each
 * hardware and its subhardware depth-first, and reads the values once. StartMonitoring restarts
 * the stopwatch, records a first sample and starts the one-second timer. Each tick updates all
 * hardware, appends elapsed time and value for each tracked sensor that has a value, then raises
 * UpdateSensors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
	// The hardware tree of this machine as ohmSensors in tree order, updated on each timer tick.
	public class ohmDataTree
	{
		// indexed by SensorType
		public string[] sensorUnits = new string[] { "v", "MHz", "°C", "%", "rpm", "L/h", "%", "%", "GB", "MB", "W" };
		/// <summary>
		/// Number formats, indexed like sensorUnits: N3 shows 1.2345 as 1.235.
		/// </summary>
		public string[] sensorFormats = new string[] { "N3", "N0", "N1", "N1", "N0", "N1", "N1", "N1", "N1", "N0", "N1" };

		public Timer timer = new Timer();
		public event EventHandler UpdateSensors;

		public List<ohmSensor> sensors = new List<ohmSensor>();

		private Computer computer = new Computer();
		private Stopwatch ellapsed = new Stopwatch();

		public ohmDataTree()
		{
			computer.CPUEnabled = true;
			computer.RAMEnabled = true;
			computer.Open();
			foreach (IHardware hardware in computer.Hardware) AddHardware(hardware);
			UpdateHardware(computer.Hardware);

			timer.Interval = 1000;
			timer.Tick += timer_Tick;
		}

		private void AddHardware(IHardware hardware)
		{
			// treeIndex is read before the Add, so it equals the sensor's position in sensors.
			foreach (ISensor sensor in hardware.Sensors) sensors.Add(new ohmSensor(this, sensor, sensors.Count));
			foreach (IHardware sub in hardware.SubHardware) AddHardware(sub);
		}

		private void UpdateHardware(IHardware[] hardware)
		{
			foreach (IHardware hw in hardware)
			{
				hw.Update();
				UpdateHardware(hw.SubHardware);
			}
		}

		public int SensorCount { get { return sensors.Count; } }

		public string Version { get { return typeof(Computer).Assembly.GetName().Version.ToString(); } }

		// the history clock starts here, with each tracked sensor's value at 0 ms
		public void StartMonitoring()
		{
			ellapsed.Restart();
			RecordHistory(0);
			timer.Start();
		}

		public void StopMonitoring()
		{
			timer.Stop();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			UpdateHardware(computer.Hardware);
			RecordHistory(ellapsed.Elapsed.TotalMilliseconds);
			UpdateSensors?.Invoke(this, EventArgs.Empty);
		}

		private void RecordHistory(double ms)
		{
			for (int i = 0; i < sensors.Count; i++)
			{
				ohmSensor s = sensors[i];
				// Sensors without a value are skipped, so their two history lists may have gaps in
				// time but stay equal in length.
				if (!s.trackHistory || !s.Value.HasValue) continue;
				if (s.ellapsedTimeHistory == null) s.ellapsedTimeHistory = new List<double>();
				if (s.valueHistory == null) s.valueHistory = new List<float>();
				s.ellapsedTimeHistory.Add(ms);
				s.valueHistory.Add(s.Value.Value);
			}
		}

		public ohmSensor SensorFromID(string id)
		{
			for (int i = 0; i < sensors.Count; i++) if (sensors[i].Identifier == id) return sensors[i];
			return null;
		}

		public string getValueString(SensorType type, float? value)
		{
			if (!value.HasValue) return "";
			// For example, the type at index 2 formats 45.67 as "45.7 °C".
			return value.Value.ToString(sensorFormats[(int)type]) + " " + sensorUnits[(int)type];
		}
	}
}
