/*
 * Wraps an ISensor and reads its values on each access, formatting them through the owning
 * ohmDataTree. Without an ISensor, Identifier and HardwareName are empty, Value, Min and Max are
 * null, and sType and stValue return what was last set.
 */
using System.Collections.Generic;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
	// One hardware sensor of the ohmDataTree; made with new ohmSensor() it is a sample that only carries a name, value string and type.
	public class ohmSensor
	{
		private ohmDataTree ohmdt = null;
		private ISensor sensor = null;

		private string name = "";
		private string sampleValue = "";
		private SensorType sampleType;

		public bool trackHistory = false;
		/// <summary>
		/// Position in ohmDataTree.sensors; -1 for a sample.
		/// </summary>
		public int treeIndex = -1;
		/// <summary>
		/// Both history lists stay null until ohmDataTree records the first sample, then grow in
		/// step: one elapsed-millisecond entry per value.
		/// </summary>
		public List<double> ellapsedTimeHistory = null;
		public List<float> valueHistory = null;

		public ohmSensor()
		{
		}

		public ohmSensor(ohmDataTree ohmdt, ISensor sensor, int treeIndex)
		{
			this.ohmdt = ohmdt;
			this.sensor = sensor;
			this.treeIndex = treeIndex;
			name = sensor.Name;
		}

		public string Identifier { get { return sensor == null ? "" : sensor.Identifier.ToString(); } }
		public string HardwareName { get { return sensor == null ? "" : sensor.Hardware.Name; } }

		public string Name { get { return name; } set { name = value; } }

		public SensorType sType
		{
			get { return sensor == null ? sampleType : sensor.SensorType; }
			// The setter matters only for samples; a wrapped sensor always reports its own type.
			set { sampleType = value; }
		}

		public float? Value { get { return sensor == null ? null : sensor.Value; } }
		public float? Min { get { return sensor == null ? null : sensor.Min; } }
		public float? Max { get { return sensor == null ? null : sensor.Max; } }

		public string stValue
		{
			get { return sensor == null ? sampleValue : ohmdt.getValueString(sType, Value); }
			set { sampleValue = value; }
		}
		public string stMin { get { return sensor == null ? "" : ohmdt.getValueString(sType, Min); } }
		public string stMax { get { return sensor == null ? "" : ohmdt.getValueString(sType, Max); } }
	}
}
