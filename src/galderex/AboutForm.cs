/*
 * A fixed-size dialog whose constructor builds its controls first and then fills them. The title
 * uses the configured font's family at 12 pt bold. The body joins ProbeConfig's static strings
 * with the library version the caller passes in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GaldeRex
{
	// Help & About: the program's name, copyright and file version, the hardware library's version, and how to use it.
	public class AboutForm : Form
	{
		private Label lblTitle;
		private Label lblInfo;
		private Button btnOk;

		public AboutForm(ProbeConfig galdeRexConfig, string version)
		{
			// InitializeComponent must run first, because the labels used below are null until it
			// creates them.
			InitializeComponent();

			lblTitle.Font = new Font(galdeRexConfig.Font.FontFamily, 12, FontStyle.Bold);
			lblTitle.Text = ProbeConfig.noticeStr;
			lblInfo.Text = ProbeConfig.copyRtStr + "\r\n" +
				"File version: " + ProbeConfig.ioVersion + "\r\n" +
				"Hardware library (OpenHardwareMonitor) version: " + version + "\r\n\r\n" +
				"Right-click the GaldeRex window for its menu: Select Sensors chooses what to monitor, " +
				"Configure Sensors sets layout, alarm limits and sounds, colours and font, " +
				"Position Widgets places them by hand, View shows the history charts and the alarm log " +
				"or grows, shrinks or hides the window (restore it from the tray icon). " +
				"Drag the window with the left mouse button. Double-click a widget's mini alarm control " +
				"to see the alarm log of its sensor.";
		}

		/// <summary>
		/// OK is both the accept and the cancel button, so Enter, Esc and the button all close the
		/// dialog with DialogResult.OK.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblInfo = new Label();
			this.btnOk = new Button();
			this.SuspendLayout();

			// lblTitle
			this.lblTitle.Location = new Point(12, 12);
			this.lblTitle.Size = new Size(396, 26);

			// lblInfo
			this.lblInfo.Location = new Point(12, 44);
			this.lblInfo.Size = new Size(396, 170);

			// btnOk
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(172, 222);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.Text = "OK";

			// AboutForm
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnOk;
			this.ClientSize = new Size(420, 257);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Help & About GaldeRex";
			this.ResumeLayout(false);
		}
	}
}
