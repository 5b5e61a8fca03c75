/*
 * Declares the callback and event kinds a widget uses to report drags;
 * ProbeConfig.widgetMouseDragEventNotify acts only on Move and Up.
 */
using System.Windows.Forms;
using System.Drawing;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
	public delegate void WidgetMouseDragEventNotify(SensorWidget sw, MouseEventArgs e, Point startLocation, WidgetMouseDragEventType wmet);

	public enum WidgetMouseDragEventType
	{
		Down,
		Move,
		Up,
		RevertToByType,
	}
}
