// Stand-in for OpenHardwareMonitorLib (namespace OpenHardwareMonitor.Hardware), which no package
// registry serves: only the members GaldeRex calls, under the library's public names. It reads this
// machine for real: CPU load, total and per core, from /proc/stat deltas between updates; memory load
// and used and available memory from /proc/meminfo. Each sensor keeps its Min and Max across updates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OpenHardwareMonitor.Hardware
{
	/// <summary>
	/// Computer.Open adds a CPU device and a memory device only for the flags set before it is
	/// called, and Hardware returns a new array copy of that list each time. Sensor values stay
	/// null until Update is called on each device. The first CPU Update compares against zero
	/// counters, so it gives the load averaged since boot rather than over an interval. Memory kB
	/// are divided by 1048576 to give GiB, and identifiers join their parts under a leading slash,
	/// as in /cpu/0/load/1.
	/// </summary>
	public enum SensorType
	{
		Voltage, Clock, Temperature, Load, Fan, Flow, Control, Level, Data, SmallData, Power
	}

	public class Identifier
	{
		private readonly string id;

		public Identifier(params string[] parts) { id = "/" + string.Join("/", parts); }

		public override string ToString() { return id; }
	}

	public interface ISensor
	{
		IHardware Hardware { get; }
		Identifier Identifier { get; }
		string Name { get; }
		SensorType SensorType { get; }
		float? Value { get; }
		float? Min { get; }
		float? Max { get; }
	}

	public interface IHardware
	{
		string Name { get; }
		IHardware[] SubHardware { get; }
		ISensor[] Sensors { get; }
		void Update();
	}

	public class Computer
	{
		private readonly List<IHardware> hardware = new List<IHardware>();

		public bool CPUEnabled { get; set; }
		public bool RAMEnabled { get; set; }

		public IHardware[] Hardware { get { return hardware.ToArray(); } }

		public void Open()
		{
			if (CPUEnabled) hardware.Add(new CpuHardware());
			if (RAMEnabled) hardware.Add(new RamHardware());
		}
	}

	internal class Sensor : ISensor
	{
		private float? value;

		public Sensor(IHardware hardware, Identifier identifier, string name, SensorType sensorType)
		{
			Hardware = hardware;
			Identifier = identifier;
			Name = name;
			SensorType = sensorType;
		}

		public IHardware Hardware { get; private set; }
		public Identifier Identifier { get; private set; }
		public string Name { get; private set; }
		public SensorType SensorType { get; private set; }
		public float? Min { get; private set; }
		public float? Max { get; private set; }

		public float? Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (!value.HasValue) return;
				Min = Min.HasValue ? Math.Min(Min.Value, value.Value) : value;
				Max = Max.HasValue ? Math.Max(Max.Value, value.Value) : value;
			}
		}
	}

	internal class CpuHardware : IHardware
	{
		private readonly Sensor[] loads;          // [0] total, [1..n] cores, in /proc/stat's order
		private readonly long[] lastTotal, lastIdle;

		public CpuHardware()
		{
			string model = File.ReadLines("/proc/cpuinfo").Where(l => l.StartsWith("model name"))
				.Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault();
			Name = model ?? "Generic CPU";

			int cores = StatLines().Count() - 1;
			loads = new Sensor[cores + 1];
			loads[0] = new Sensor(this, new Identifier("cpu", "0", "load", "0"), "CPU Total", SensorType.Load);
			for (int i = 1; i <= cores; i++)
				loads[i] = new Sensor(this, new Identifier("cpu", "0", "load", i.ToString()), "CPU Core #" + i, SensorType.Load);
			lastTotal = new long[loads.Length];
			lastIdle = new long[loads.Length];
		}

		public string Name { get; private set; }
		public IHardware[] SubHardware { get { return new IHardware[0]; } }
		public ISensor[] Sensors { get { return loads; } }

		private static IEnumerable<string> StatLines()
		{
			return File.ReadLines("/proc/stat").Where(l => l.StartsWith("cpu"));
		}

		public void Update()
		{
			int i = 0;
			foreach (string line in StatLines().Take(loads.Length))
			{
				// user nice system idle iowait irq softirq steal: the load is the share of the time not idle
				long[] t = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Take(8).Select(long.Parse).ToArray();
				long total = t.Sum(), idle = t[3] + t[4];
				long dTotal = total - lastTotal[i], dIdle = idle - lastIdle[i];
				if (dTotal > 0) loads[i].Value = 100f * (dTotal - dIdle) / dTotal;
				lastTotal[i] = total;
				lastIdle[i] = idle;
				i++;
			}
		}
	}

	internal class RamHardware : IHardware
	{
		private readonly Sensor load, used, available;

		public RamHardware()
		{
			load = new Sensor(this, new Identifier("ram", "load", "0"), "Memory", SensorType.Load);
			used = new Sensor(this, new Identifier("ram", "data", "0"), "Used Memory", SensorType.Data);
			available = new Sensor(this, new Identifier("ram", "data", "1"), "Available Memory", SensorType.Data);
		}

		public string Name { get { return "Generic Memory"; } }
		public IHardware[] SubHardware { get { return new IHardware[0]; } }
		public ISensor[] Sensors { get { return new ISensor[] { load, used, available }; } }

		public void Update()
		{
			var kB = new Dictionary<string, long>();
			foreach (string line in File.ReadLines("/proc/meminfo"))
			{
				string[] parts = line.Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				kB[parts[0]] = long.Parse(parts[1]);
			}
			long total = kB["MemTotal"], free = kB["MemAvailable"];
			load.Value = 100f * (total - free) / total;
			used.Value = (total - free) / 1048576f;
			available.Value = free / 1048576f;
		}
	}
}
