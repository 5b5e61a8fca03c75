using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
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

	public delegate void PositionAndDisplayWidgetsDelegate();

	public enum SoundType
    {
        none, Aooga, Casualty_Alarm, Crash_Dive, Crash_Dive_Modern, General_Quarters, Klaxon
    }
}
