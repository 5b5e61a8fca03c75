using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System;

namespace GaldeRex
{

    partial class ColorPicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtB = new System.Windows.Forms.TextBox();
            this.txtL = new System.Windows.Forms.TextBox();
            this.txtG = new System.Windows.Forms.TextBox();
            this.txtS = new System.Windows.Forms.TextBox();
            this.txtR = new System.Windows.Forms.TextBox();
            this.txtH = new System.Windows.Forms.TextBox();
            this.pnlLum = new System.Windows.Forms.Panel();
            this.pnlColor = new System.Windows.Forms.Panel();
            this.pnlInitialColor = new System.Windows.Forms.Panel();
            this.pnlActiveColor = new System.Windows.Forms.Panel();
            this.pictureBoxHS = new System.Windows.Forms.PictureBox();
            this.lblB = new System.Windows.Forms.Label();
            this.lblL = new System.Windows.Forms.Label();
            this.lblG = new System.Windows.Forms.Label();
            this.lblS = new System.Windows.Forms.Label();
            this.lblR = new System.Windows.Forms.Label();
            this.lblH = new System.Windows.Forms.Label();
            this.pnlColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHS)).BeginInit();
            this.SuspendLayout();
            // 
            // txtB
            // 
            this.txtB.Location = new System.Drawing.Point(207, 334);
            this.txtB.Name = "txtB";
            this.txtB.Size = new System.Drawing.Size(49, 21);
            this.txtB.TabIndex = 29;
            this.txtB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtB.Validating += new System.ComponentModel.CancelEventHandler(this.rgb_Validating);
            // 
            // txtL
            // 
            this.txtL.Location = new System.Drawing.Point(120, 334);
            this.txtL.Name = "txtL";
            this.txtL.Size = new System.Drawing.Size(49, 21);
            this.txtL.TabIndex = 30;
            this.txtL.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtL.Validating += new System.ComponentModel.CancelEventHandler(this.hsl_Validating);
            // 
            // txtG
            // 
            this.txtG.Location = new System.Drawing.Point(207, 304);
            this.txtG.Name = "txtG";
            this.txtG.Size = new System.Drawing.Size(49, 21);
            this.txtG.TabIndex = 31;
            this.txtG.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtG.Validating += new System.ComponentModel.CancelEventHandler(this.rgb_Validating);
            // 
            // txtS
            // 
            this.txtS.Location = new System.Drawing.Point(120, 304);
            this.txtS.Name = "txtS";
            this.txtS.Size = new System.Drawing.Size(49, 21);
            this.txtS.TabIndex = 32;
            this.txtS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtS.Validating += new System.ComponentModel.CancelEventHandler(this.hsl_Validating);
            // 
            // txtR
            // 
            this.txtR.Location = new System.Drawing.Point(207, 274);
            this.txtR.Name = "txtR";
            this.txtR.Size = new System.Drawing.Size(49, 21);
            this.txtR.TabIndex = 33;
            this.txtR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtR.Validating += new System.ComponentModel.CancelEventHandler(this.rgb_Validating);
            // 
            // txtH
            // 
            this.txtH.Location = new System.Drawing.Point(120, 274);
            this.txtH.Name = "txtH";
            this.txtH.Size = new System.Drawing.Size(49, 21);
            this.txtH.TabIndex = 34;
            this.txtH.Text = "123";
            this.txtH.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtH.Validating += new System.ComponentModel.CancelEventHandler(this.hsl_Validating);
            // 
            // pnlLum
            // 
            this.pnlLum.Location = new System.Drawing.Point(274, 3);
            this.pnlLum.Name = "pnlLum";
            this.pnlLum.Size = new System.Drawing.Size(32, 253);
            this.pnlLum.TabIndex = 22;
            this.pnlLum.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlLum_Paint);
            this.pnlLum.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlLum_MouseDown);
            this.pnlLum.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlLum_MouseMove);
            this.pnlLum.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlLum_MouseUp);
            // 
            // pnlColor
            // 
            this.pnlColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlColor.Controls.Add(this.pnlInitialColor);
            this.pnlColor.Controls.Add(this.pnlActiveColor);
            this.pnlColor.Location = new System.Drawing.Point(0, 274);
            this.pnlColor.Name = "pnlColor";
            this.pnlColor.Size = new System.Drawing.Size(80, 80);
            this.pnlColor.TabIndex = 21;
            // 
            // pnlInitialColor
            // 
            this.pnlInitialColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInitialColor.Location = new System.Drawing.Point(0, 40);
            this.pnlInitialColor.Name = "pnlInitialColor";
            this.pnlInitialColor.Size = new System.Drawing.Size(78, 38);
            this.pnlInitialColor.TabIndex = 20;
            this.pnlInitialColor.DoubleClick += new System.EventHandler(this.pnlInitialColor_DoubleClick);
            // 
            // pnlActiveColor
            // 
            this.pnlActiveColor.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlActiveColor.Location = new System.Drawing.Point(0, 0);
            this.pnlActiveColor.Name = "pnlActiveColor";
            this.pnlActiveColor.Size = new System.Drawing.Size(78, 40);
            this.pnlActiveColor.TabIndex = 20;
            // 
            // pictureBoxHS
            // 
            this.pictureBoxHS.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxHS.Name = "pictureBoxHS";
            this.pictureBoxHS.Size = new System.Drawing.Size(256, 256);
            this.pictureBoxHS.TabIndex = 20;
            this.pictureBoxHS.TabStop = false;
            this.pictureBoxHS.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxHS_Paint);
            this.pictureBoxHS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxHS_MouseDown);
            this.pictureBoxHS.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxHS_MouseMove);
            this.pictureBoxHS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxHS_MouseUp);
            // 
            // lblB
            // 
            this.lblB.AutoSize = true;
            this.lblB.Location = new System.Drawing.Point(189, 337);
            this.lblB.Name = "lblB";
            this.lblB.Size = new System.Drawing.Size(18, 15);
            this.lblB.TabIndex = 35;
            this.lblB.Text = "B:";
            this.lblB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblL
            // 
            this.lblL.AutoSize = true;
            this.lblL.Location = new System.Drawing.Point(102, 337);
            this.lblL.Name = "lblL";
            this.lblL.Size = new System.Drawing.Size(17, 15);
            this.lblL.TabIndex = 36;
            this.lblL.Text = "L:";
            this.lblL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblG
            // 
            this.lblG.AutoSize = true;
            this.lblG.Location = new System.Drawing.Point(189, 307);
            this.lblG.Name = "lblG";
            this.lblG.Size = new System.Drawing.Size(19, 15);
            this.lblG.TabIndex = 37;
            this.lblG.Text = "G:";
            this.lblG.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblS
            // 
            this.lblS.AutoSize = true;
            this.lblS.Location = new System.Drawing.Point(102, 307);
            this.lblS.Name = "lblS";
            this.lblS.Size = new System.Drawing.Size(18, 15);
            this.lblS.TabIndex = 38;
            this.lblS.Text = "S:";
            this.lblS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblR
            // 
            this.lblR.AutoSize = true;
            this.lblR.Location = new System.Drawing.Point(189, 277);
            this.lblR.Name = "lblR";
            this.lblR.Size = new System.Drawing.Size(19, 15);
            this.lblR.TabIndex = 39;
            this.lblR.Text = "R:";
            this.lblR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblH
            // 
            this.lblH.AutoSize = true;
            this.lblH.Location = new System.Drawing.Point(102, 277);
            this.lblH.Name = "lblH";
            this.lblH.Size = new System.Drawing.Size(19, 15);
            this.lblH.TabIndex = 40;
            this.lblH.Text = "H:";
            this.lblH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ColorPicker
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtB);
            this.Controls.Add(this.txtL);
            this.Controls.Add(this.txtG);
            this.Controls.Add(this.txtS);
            this.Controls.Add(this.txtR);
            this.Controls.Add(this.txtH);
            this.Controls.Add(this.lblB);
            this.Controls.Add(this.lblL);
            this.Controls.Add(this.lblG);
            this.Controls.Add(this.lblS);
            this.Controls.Add(this.lblR);
            this.Controls.Add(this.lblH);
            this.Controls.Add(this.pnlLum);
            this.Controls.Add(this.pnlColor);
            this.Controls.Add(this.pictureBoxHS);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ColorPicker";
            this.Size = new System.Drawing.Size(329, 373);
            this.pnlColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private TextBox txtB;
        private TextBox txtL;
        private TextBox txtG;
        private TextBox txtS;
        private TextBox txtR;
        private TextBox txtH;
        private Panel pnlLum;
        private Panel pnlColor;
        private Panel pnlInitialColor;
        private Panel pnlActiveColor;
        private Label lblB;
        private Label lblL;
        private Label lblG;
        private Label lblS;
        private Label lblR;
        private Label lblH;
        private PictureBox pictureBoxHS;
    }
}
