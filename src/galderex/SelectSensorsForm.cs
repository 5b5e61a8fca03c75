/*
 * One top-level node per hardware holds its sensors in tree order, and a sensor comes checked when
 * a monitored widget has its identifier. OK collects the checked nodes' ohmSensor tags in tree
 * order; Cancel leaves the empty array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GaldeRex
{
	// Lists this machine's hardware and its sensors with check boxes; the monitored ones come checked.
	public class SelectSensorsForm : Form
	{
		public ohmSensor[] ohmSensorsChecked = new ohmSensor[0];

		private Label lblSelect;
		private TreeView tvSensors;
		private Button btnOk;
		private Button btnCancel;

		public SelectSensorsForm(List<SensorWidget> sensorsMonitored, ohmDataTree ohmdt)
		{
			InitializeComponent();

			TreeNode hardwareNode = null;
			for (int i = 0; i < ohmdt.SensorCount; i++)
			{
				ohmSensor ohms = ohmdt.sensors[i];
				// A new hardware node starts whenever the name differs from the previous sensor's,
				// so a hardware's sensors must be adjacent. A name that recurs later gets a second
				// node.
				if (hardwareNode == null || hardwareNode.Text != ohms.HardwareName)
					hardwareNode = tvSensors.Nodes.Add(ohms.HardwareName);
				TreeNode node = hardwareNode.Nodes.Add(ohms.Name + " (" + ohms.sType + ", " + ohms.stValue + ")");
				node.Tag = ohms;
				node.Checked = sensorsMonitored.Exists(sw => sw.id == ohms.Identifier);
			}
			tvSensors.ExpandAll();
		}

		// checking a hardware node checks or unchecks all its sensors
		private void tvSensors_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Sensor nodes carry a Tag. Checks set from code report Unknown, so the children's own
			// AfterCheck events stop here.
			if (e.Node.Tag != null || e.Action == TreeViewAction.Unknown) return;
			foreach (TreeNode node in e.Node.Nodes) node.Checked = e.Node.Checked;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			List<ohmSensor> chosen = new List<ohmSensor>();
			foreach (TreeNode hardwareNode in tvSensors.Nodes)
				foreach (TreeNode node in hardwareNode.Nodes)
					if (node.Checked) chosen.Add(node.Tag as ohmSensor);
			ohmSensorsChecked = chosen.ToArray();
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.lblSelect = new Label();
			this.tvSensors = new TreeView();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();

			// lblSelect
			this.lblSelect.AutoSize = true;
			this.lblSelect.Location = new Point(12, 9);
			this.lblSelect.Text = "Check the sensors to monitor:";

			// tvSensors
			this.tvSensors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tvSensors.CheckBoxes = true;
			this.tvSensors.Location = new Point(12, 30);
			this.tvSensors.Name = "tvSensors";
			this.tvSensors.Size = new Size(336, 340);
			this.tvSensors.AfterCheck += new TreeViewEventHandler(this.tvSensors_AfterCheck);

			// btnOk
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOk.Location = new Point(192, 380);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.Text = "OK";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);

			// btnCancel
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(273, 380);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = "Cancel";

			// SelectSensorsForm
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(360, 415);
			this.Controls.Add(this.lblSelect);
			this.Controls.Add(this.tvSensors);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "SelectSensorsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Sensors";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
