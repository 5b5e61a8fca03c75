/*
 * Declares a delegate for column-click sort notifications carrying ColumnClickEventArgs.
 */
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
	public delegate void SortEventHandler(object sender, ColumnClickEventArgs e);
}
