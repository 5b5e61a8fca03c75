// Stand-in for System.Management (WMI), which mono leaves unimplemented: only what
// ProbeForm.GetHardwareIds calls. It answers the Win32_Processor and Win32_BaseBoard queries from
// this machine's /proc/cpuinfo and board serial (or /etc/machine-id), the same on every call.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
	public class ManagementObjectSearcher
	{
		private readonly string query;

		public ManagementObjectSearcher(string queryString) { query = queryString; }

		public ManagementObjectCollection Get()
		{
			string wmiClass = query.Split(' ').Last().ToLowerInvariant();
			var properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			if (wmiClass == "win32_processor") properties["ProcessorID"] = ProcessorId();
			else if (wmiClass == "win32_baseboard") properties["SerialNumber"] = BoardSerial();
			else return new ManagementObjectCollection();
			return new ManagementObjectCollection(new ManagementObject(properties));
		}

		// the first processor's identifying fields (x86: vendor, family, model, stepping; ARM: implementer, variant, part, revision)
		private static string ProcessorId()
		{
			string[] keys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" };
			var fields = File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0)
				.Select(l => l.Split(':')).Where(kv => kv.Length == 2 && keys.Contains(kv[0].Trim()))
				.Select(kv => kv[1].Trim());
			return string.Join("-", fields);
		}

		private static string BoardSerial()
		{
			foreach (string path in new[] { "/sys/class/dmi/id/board_serial", "/etc/machine-id" })
			{
				try { return File.ReadAllText(path).Trim(); }
				catch (IOException) { }
				catch (UnauthorizedAccessException) { }
			}
			return "";
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		private readonly ManagementObject[] objects;

		internal ManagementObjectCollection(params ManagementObject[] objects) { this.objects = objects; }

		public IEnumerator GetEnumerator() { return objects.GetEnumerator(); }
	}

	public class ManagementObject
	{
		private readonly Dictionary<string, object> properties;

		internal ManagementObject(Dictionary<string, object> properties) { this.properties = properties; }

		public object this[string propertyName] { get { return properties[propertyName]; } }
	}
}
