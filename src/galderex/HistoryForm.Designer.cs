namespace GaldeRex
{
    partial class HistoryForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryForm));
            this.pnlLower = new System.Windows.Forms.Panel();
            this.contextMenuCharts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectSensorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.txtMemDemand = new System.Windows.Forms.TextBox();
            this.chkContinuous = new System.Windows.Forms.CheckBox();
            this.lblMemDemandUnits = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlCharts = new System.Windows.Forms.Panel();
            this.pnlUpper = new System.Windows.Forms.Panel();
            this.pnlSelection = new System.Windows.Forms.Panel();
            this.contextMenuSelect = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlLower.SuspendLayout();
            this.contextMenuCharts.SuspendLayout();
            this.pnlUpper.SuspendLayout();
            this.contextMenuSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLower
            // 
            this.pnlLower.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlLower.ContextMenuStrip = this.contextMenuCharts;
            this.pnlLower.Controls.Add(this.btnCancel);
            this.pnlLower.Controls.Add(this.btnOk);
            this.pnlLower.Controls.Add(this.txtMemDemand);
            this.pnlLower.Controls.Add(this.chkContinuous);
            this.pnlLower.Controls.Add(this.lblMemDemandUnits);
            this.pnlLower.Controls.Add(this.label1);
            this.pnlLower.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlLower.Location = new System.Drawing.Point(0, 461);
            this.pnlLower.Name = "pnlLower";
            this.pnlLower.Size = new System.Drawing.Size(745, 74);
            this.pnlLower.TabIndex = 0;
            // 
            // contextMenuCharts
            // 
            this.contextMenuCharts.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuCharts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandToolStripMenuItem,
            this.viewAllToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.selectSensorsToolStripMenuItem});
            this.contextMenuCharts.Name = "contextMenuStrip";
            this.contextMenuCharts.Size = new System.Drawing.Size(149, 92);
            this.contextMenuCharts.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuMain_Opening);
            // 
            // expandToolStripMenuItem
            // 
            this.expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            this.expandToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.expandToolStripMenuItem.Text = "Expand";
            this.expandToolStripMenuItem.Click += new System.EventHandler(this.expandToolStripMenuItem_Click);
            // 
            // viewAllToolStripMenuItem
            // 
            this.viewAllToolStripMenuItem.Name = "viewAllToolStripMenuItem";
            this.viewAllToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.viewAllToolStripMenuItem.Text = "View All";
            this.viewAllToolStripMenuItem.Click += new System.EventHandler(this.viewAllToolStripMenuItem_Click);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.zoomOutToolStripMenuItem.Text = "Zoom Out";
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.zoomOutToolStripMenuItem_Click);
            // 
            // selectSensorsToolStripMenuItem
            // 
            this.selectSensorsToolStripMenuItem.Name = "selectSensorsToolStripMenuItem";
            this.selectSensorsToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.selectSensorsToolStripMenuItem.Text = "Select Sensors";
            this.selectSensorsToolStripMenuItem.Click += new System.EventHandler(this.selectSensorsToolStripMenuItem_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(104, 38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(10, 38);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // txtMemDemand
            // 
            this.txtMemDemand.Location = new System.Drawing.Point(264, 6);
            this.txtMemDemand.Name = "txtMemDemand";
            this.txtMemDemand.ReadOnly = true;
            this.txtMemDemand.Size = new System.Drawing.Size(46, 21);
            this.txtMemDemand.TabIndex = 1;
            this.txtMemDemand.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkContinuous
            // 
            this.chkContinuous.AutoSize = true;
            this.chkContinuous.Checked = true;
            this.chkContinuous.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkContinuous.Location = new System.Drawing.Point(10, 8);
            this.chkContinuous.Name = "chkContinuous";
            this.chkContinuous.Size = new System.Drawing.Size(139, 19);
            this.chkContinuous.TabIndex = 4;
            this.chkContinuous.Text = "Update Continuously";
            this.chkContinuous.UseVisualStyleBackColor = true;
            // 
            // lblMemDemandUnits
            // 
            this.lblMemDemandUnits.AutoSize = true;
            this.lblMemDemandUnits.Location = new System.Drawing.Point(313, 9);
            this.lblMemDemandUnits.Name = "lblMemDemandUnits";
            this.lblMemDemandUnits.Size = new System.Drawing.Size(41, 15);
            this.lblMemDemandUnits.TabIndex = 2;
            this.lblMemDemandUnits.Text = "label2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(159, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Memory Demand:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlCharts
            // 
            this.pnlCharts.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlCharts.ContextMenuStrip = this.contextMenuCharts;
            this.pnlCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCharts.Location = new System.Drawing.Point(0, 0);
            this.pnlCharts.Name = "pnlCharts";
            this.pnlCharts.Size = new System.Drawing.Size(533, 461);
            this.pnlCharts.TabIndex = 0;
            this.pnlCharts.Resize += new System.EventHandler(this.pnlCharts_Resize);
            // 
            // pnlUpper
            // 
            this.pnlUpper.Controls.Add(this.pnlCharts);
            this.pnlUpper.Controls.Add(this.pnlSelection);
            this.pnlUpper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUpper.Location = new System.Drawing.Point(0, 0);
            this.pnlUpper.Name = "pnlUpper";
            this.pnlUpper.Size = new System.Drawing.Size(745, 461);
            this.pnlUpper.TabIndex = 1;
            // 
            // pnlSelection
            // 
            this.pnlSelection.AutoScroll = true;
            this.pnlSelection.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlSelection.ContextMenuStrip = this.contextMenuSelect;
            this.pnlSelection.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSelection.Location = new System.Drawing.Point(533, 0);
            this.pnlSelection.Name = "pnlSelection";
            this.pnlSelection.Size = new System.Drawing.Size(212, 461);
            this.pnlSelection.TabIndex = 1;
            // 
            // contextMenuSelect
            // 
            this.contextMenuSelect.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeSelectionToolStripMenuItem});
            this.contextMenuSelect.Name = "contextMenuSelect";
            this.contextMenuSelect.Size = new System.Drawing.Size(155, 48);
            this.contextMenuSelect.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuSelect_Opening);
            // 
            // closeSelectionToolStripMenuItem
            // 
            this.closeSelectionToolStripMenuItem.Name = "closeSelectionToolStripMenuItem";
            this.closeSelectionToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.closeSelectionToolStripMenuItem.Text = "Close Selection";
            this.closeSelectionToolStripMenuItem.Click += new System.EventHandler(this.selectSensorsToolStripMenuItem_Click);
            // 
            // HistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(745, 535);
            this.Controls.Add(this.pnlUpper);
            this.Controls.Add(this.pnlLower);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistoryForm";
            this.Text = "History";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HistoryForm_FormClosed);
            this.Load += new System.EventHandler(this.HistoryForm_Load);
            this.pnlLower.ResumeLayout(false);
            this.pnlLower.PerformLayout();
            this.contextMenuCharts.ResumeLayout(false);
            this.pnlUpper.ResumeLayout(false);
            this.contextMenuSelect.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlLower;
        private System.Windows.Forms.Panel pnlCharts;
        private System.Windows.Forms.ContextMenuStrip contextMenuCharts;
        private System.Windows.Forms.ToolStripMenuItem expandToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewAllToolStripMenuItem;
        private System.Windows.Forms.Label lblMemDemandUnits;
        private System.Windows.Forms.TextBox txtMemDemand;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkContinuous;
        private System.Windows.Forms.Panel pnlUpper;
        private System.Windows.Forms.Panel pnlSelection;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ToolStripMenuItem selectSensorsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuSelect;
        private System.Windows.Forms.ToolStripMenuItem closeSelectionToolStripMenuItem;
    }
}
