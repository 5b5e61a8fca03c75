/*
 * Draws one hardware sensor as a draggable rounded box, with its name on top, its formatted value
 * in an inner box, and two small alarm images placed according to MiniControlPosition. Values come
 * from the ohmSensor in ohms; when that is null, id and sType fall back to readID and readSType
 * and the value box is crossed out in red. UpdateWidget re-measures and repaints only when the
 * name or value text changed. UpdateWidgetDimensions turns the measured text sizes into the gap,
 * the corner radius, the widget size and the rectangles that OnPaint uses. Left-button drags move
 * the widget and are reported through widgetMouseDragEventNotify, while mousePassThrough hands
 * mouse input to the parent instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
    public class SensorWidget : UserControl
    {

        private string displayName = "";
        private Font nameFont;

        private SizeF sizeName;
        private SizeF sizeValue;

        /// <summary>
        /// Layout values in pixels set by UpdateWidgetDimensions; cornerRad stays 0 until then, and
        /// OnPaint uses that to skip painting.
        /// </summary>
        private float gap, nameY, cornerRad;
        private Rectangle valueRect;

        private float miniHeight;
        private float miniWidth;

        public bool FlashRed = false;

        private bool autoSizeWandH = true;

        private SensorWidgetColorScheme cScheme = new SensorWidgetColorScheme();
        public int positionedCol = -1;
        public int positionedRow = -1;
        /// <summary>
        /// Inclusive alarm limits used by ValueIsOutsideAlarmLimits; null means that side has no
        /// limit.
        /// </summary>
        public float? alarmMin = null;
        public float? alarmMax = null;
        public AlarmEvent alarmEvent = null;

        public string readID = "";  // this allows default GaldeRexConfig.stateInfo files to retain ID (sType and readSType) until such a time, if ever, user invokes update.

        public OpenHardwareMonitor.Hardware.SensorType readSType;

        public ohmSensor ohms = null;

        private WidgetMouseDragEventNotify widgetMouseDragEventNotify;
        /// <summary>
        /// Name and value text from the last UpdateWidget call, compared so unchanged readings
        /// cause no re-measure or repaint.
        /// </summary>
        private string oldSensName = "";
        private string oldSensValue = "";
        private MiniAlarmControl miniAlarmsPast;
        private MiniAlarmControl miniAlarmsCurrent;
        /// <summary>
        /// Holds the same two controls as miniAlarmsPast and miniAlarmsCurrent, so OnPaint can draw
        /// both in one loop.
        /// </summary>
        private MiniAlarmControl[] miniAlarmControls = new MiniAlarmControl[2];

        public MiniControlPosition miniControlPosition = MiniControlPosition.None;

        /// <summary>
        /// Cursor position inside the widget and widget location at the left-button press, used to
        /// move the widget while dragging.
        /// </summary>
        private Point lMouseDownLoc;
        private Point widgetStartLoc;

        // initially a new widget is not allowed to intercept DoubleClicks
        public bool mousePassThrough = true;

        private bool lMouseIsDown = false;

        private ProbeConfig galdeRexConfig = null; // site for widget configuration info
        /// <summary>
        /// Stays false until the mini alarm controls exist, because UpdateWidgetDimensions writes
        /// their ClientRectF and would fail on null controls.
        /// </summary>
        private bool fullyInitialized = false;

        private System.ComponentModel.IContainer components = null;
        private ToolStripMenuItem colorSchemeByTypeToolStripMenuItem;
        public ContextMenuStrip contextMenuByTypeReset;

        // constructor takes current configuration or NULL if for new Widget defaults
        public SensorWidget(
            ProbeConfig galdeRexConfig,
            WidgetMouseDragEventNotify widgetMouseDragEventNotify,
            ohmSensor ohms
            )
        {
            // Its Font assignment raises OnFontChanged before the mini controls exist, which the
            // fullyInitialized guard turns into a no-op.
            InitializeComponent();

            this.galdeRexConfig = galdeRexConfig;

            this.widgetMouseDragEventNotify = widgetMouseDragEventNotify;

            this.ohms = ohms;   // if not NULL, ohmsSensor carries Sensor, which carries SensorType sType

            DisplayName = sName;  // ohms may be NULL

            // With no configuration, a new widget puts its mini controls at the bottom.
            miniControlPosition = galdeRexConfig == null ? MiniControlPosition.Bottom : galdeRexConfig.miniControlPosition;

            // Keeps the RGB of the current back color with zero alpha, so the area outside the
            // rounded outline is not painted opaque.
            BackColor = Color.FromArgb(0, BackColor);

            nameFont = getNameFont();

            // Without a configuration there is no probe form, so the mini controls get no
            // double-click handler.
            if (galdeRexConfig == null)
            {
                miniAlarmControls[0] = miniAlarmsPast = new MiniAlarmControl(this, MiniAlarmControlType.Past, null);
                miniAlarmControls[1] = miniAlarmsCurrent = new MiniAlarmControl(this, MiniAlarmControlType.Current, null);
            }
            else
            {
                miniAlarmControls[0] = miniAlarmsPast = new MiniAlarmControl(this, MiniAlarmControlType.Past, galdeRexConfig.probeForm.MiniControl_MouseDoubleClick);
                miniAlarmControls[1] = miniAlarmsCurrent = new MiniAlarmControl(this, MiniAlarmControlType.Current, galdeRexConfig.probeForm.MiniControl_MouseDoubleClick);
            }

            fullyInitialized = true;

            AutoSize = false;   //  AutoSize overrides Height adjustments
            // Size and layout are first computed here, once fonts and mini controls are ready.
            UpdateWidgetDimensions();

        }

        /// <summary>
        /// While mousePassThrough is true, hit tests report transparent and mouse messages are
        /// handed on to the parent, so the widget does not take clicks itself.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            const int HTTRANSPARENT = (-1);
            const int WM_NCHITTEST = 0x0084;
            const int WM_MOUSEMOVE = 0x0200;
            const int WM_RBUTTONDOWN = 0x0204;
            const int WM_MBUTTONDBLCLK = 0x0209;

            // The message range runs from mouse move up to middle double-click and covers the
            // left, right and middle button down, up and double-click messages.
            if ((m.Msg == WM_NCHITTEST) && mousePassThrough)
                m.Result = (IntPtr)HTTRANSPARENT;
            else if ((m.Msg >= WM_MOUSEMOVE) && (m.Msg <= WM_MBUTTONDBLCLK) && mousePassThrough)
            {
                // mono ignores HTTRANSPARENT: hand the mouse message on to the parent, in its client coordinates
                Point p = new Point(m.LParam.ToInt32());
                m.HWnd = Parent.Handle;
                // LParam holds y in the high 16 bits and x in the low 16 bits; adding Top and Left
                // moves the point into the parent's coordinates, e.g. (10,5) in a widget at Left
                // 100, Top 40 becomes (110,45).
                m.LParam = (IntPtr)(((p.Y + Top) << 16) | ((p.X + Left) & 0xFFFF));
                Parent.WindowTarget.OnMessage(ref m);
                if (m.Msg == WM_RBUTTONDOWN) Parent.Capture = false;    // else mono hands the button-up to the window in this widget's coordinates
            }
            else
                base.WndProc(ref m);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The old name font is disposed before it is replaced, and the widget is re-measured
            // at the new size.
            nameFont?.Dispose();
            nameFont = getNameFont();
            UpdateWidgetDimensions();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Allow actions from within program such as MouseDoubleClick event to be handled

            if (e.Button == MouseButtons.Left)
            {
                lMouseIsDown = true;
                lMouseDownLoc = e.Location;
                widgetStartLoc = this.Location;

                this.BringToFront();
                // The drag-down notice carries the widget's location at the start of the drag,
                // which later Move and Up notices also pass.
                widgetMouseDragEventNotify?.Invoke(this, e, widgetStartLoc, WidgetMouseDragEventType.Down);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (lMouseIsDown)
            {
                // e is in widget coordinates, which move with the widget, so adding e minus the
                // press point shifts it by the mouse travel: a press at (10,10) and a move to
                // (15,12) moves the widget by (5,2).
                this.Location = new Point(this.Location.X - lMouseDownLoc.X + e.X, this.Location.Y - lMouseDownLoc.Y + e.Y);
                this.Invalidate();

                widgetMouseDragEventNotify?.Invoke(this, e, widgetStartLoc, WidgetMouseDragEventType.Move);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                lMouseIsDown = false;

                widgetMouseDragEventNotify?.Invoke(this, e, widgetStartLoc, WidgetMouseDragEventType.Up);
            }
        }

        /// <summary>
        /// Both alarm counts are stored in the mini controls, not in the widget.
        /// </summary>
        public int numAlarmEventsPast
        {
            get { return miniAlarmsPast.numberOfAlarms; }
            set { miniAlarmsPast.numberOfAlarms = value; }
        }

        public int numAlarmEventsCurrent
        {
            get { return miniAlarmsCurrent.numberOfAlarms; }
            set { miniAlarmsCurrent.numberOfAlarms = value; }
        }

        public bool AutoSizeWandH
        {
            get { return autoSizeWandH; }

            set
            {
                autoSizeWandH = value;
                // Changing the auto-size flag recomputes the size and layout at once.
                UpdateWidgetDimensions();
            }
        }


        public SensorWidgetColorScheme colorScheme
        {
            get { return cScheme; }
            set { cScheme = value; }
        }


        /// <summary>
        /// Name of the Widget (defined from OHM sensor.Name)
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }

            set
            {
                bool changed = displayName != value;
                displayName = value;
                if (changed)    // reduce flicker
                    Invalidate();
            }
        }

        public bool ValueIsOutsideAlarmLimits
        {
            // Both limits count as reached when the value equals them, e.g. alarmMin 20 and Value
            // 20 gives true; a null Value gives false because lifted comparisons with null are
            // false.
            get { return (alarmMin.HasValue && Value <= alarmMin) || (alarmMax.HasValue && Value >= alarmMax); }
        }

        public string id
        {
            // Without a sensor the identifier read from saved state is returned, so a placeholder
            // widget keeps its identity.
            get { return ohms == null ? readID : ohms.Identifier; }
        }
        public string sName
        {
            get { return ohms == null ? "" : ohms.Name; }
        }

        public float? Value
        {
            get { return ohms == null ? default(float?) : ohms.Value; }
        }
        public float? Min
        {
            get { return ohms == null ? default(float?) : ohms.Min; }
        }
        public float? Max
        {
            get { return ohms == null ? default(float?) : ohms.Max; }
        }

        /// <summary>
        /// Formatted display string for numeric value held in Sensor read-only property.
        /// </summary>
        public string stValue
        {
            get { return ohms == null ? "" : ohms.stValue; }
        }
        /// <summary>
        /// Formatted display string for numeric Min value held in Sensor read-only property.
        /// </summary>
        public string stMin
        {
            get { return ohms == null ? "" : ohms.stMin; }
        }
        /// <summary>
        /// Formatted display string for numeric Max value held in Sensor read-only property.
        /// </summary>
        public string stMax
        {
            get { return ohms == null ? "" : ohms.stMax; }
        }

        public SensorType sType
        {
            // Without a sensor the type read from saved state is returned.
            get { return ohms == null ? readSType : ohms.sType; }
        }

        public bool isTrackingHistory
        {
            get { return ohms == null ? false : ohms.trackHistory; }
            set { if (ohms != null) ohms.trackHistory = value; }
        }

        public int treeIndex
        {
            get { return ohms == null ? -1 : ohms.treeIndex; }
        }


        public void setColorWidgetContextMenu()
        {
            // Attaches the revert menu, whose Opening handler hides it while the scheme is already
            // by type.
            this.ContextMenuStrip = contextMenuByTypeReset;
        }

        public void UpdateWidget()
        {
            // Both texts starting as empty means a first call with an empty name and value returns
            // without measuring.
            if (oldSensName == DisplayName && oldSensValue == stValue)
                return;
            oldSensName = DisplayName;
            oldSensValue = stValue;
            UpdateStringDimensions();
            this.Invalidate();
        }

        private Font getNameFont()
        {
            // The name is drawn at three quarters of the widget font, e.g. 9 pt for a 12 pt font,
            // in the same family and style.
            return new Font(this.Font.FontFamily, 0.75f * this.Font.Size, this.Font.Style);
        }

        /// <summary>
        /// Update the pixel dimensions for proposed font and cornerRad
        /// </summary>
        /// <param name="gr"></param>
        private void UpdateStringDimensions(Graphics gr)
        {
            sizeName = gr.MeasureString(displayName, nameFont);
            // With no sensor the value box is sized from the display name, since there is no value
            // text to measure.
            sizeValue = ohms == null ? gr.MeasureString(displayName, this.Font): gr.MeasureString(stValue, this.Font);
        }

        /// <summary>
        /// Update the pixel dimensions for proposed font and cornerRad
        /// </summary>
        private void UpdateStringDimensions()
        {
            // A temporary Graphics is created just for measuring and disposed straight after.
            Graphics gr = this.CreateGraphics();
            UpdateStringDimensions(gr);
            gr.Dispose();
        }

        private void UpdateWidgetDimensions()
        {
            if (!fullyInitialized)  // avoid early updates
                return;

            Graphics gr = this.CreateGraphics();
            UpdateStringDimensions(gr);

            // Spacing and corner radius scale with the text: a name height of 15 gives gap 3, and
            // a value height of 20 gives cornerRad 4.
            gap = sizeName.Height / 5;     // min gap
            cornerRad = sizeValue.Height / 5;
            nameY = gap;

            miniHeight = sizeName.Height;
            // Width is scaled by DpiX/DpiY so each mini image covers a physically square area.
            miniWidth = miniHeight * gr.DpiX / gr.DpiY;
            gr.Dispose();

            // reposition/Resize?
            if (autoSizeWandH)
            {
                // Example with equal DPI, name 40x15 and value 50x20: gap 3, mini images 15x15,
                // content 50 wide and 38 high.
                float contentHeight = sizeName.Height + sizeValue.Height + gap;
                // Top placement puts a mini image and a gap on each side of the name; Middle
                // places them on each side of the value.
                float contentWidth = Math.Max(sizeName.Width + (miniControlPosition == MiniControlPosition.Top ? 2*(gap + miniWidth) : 0), sizeValue.Width + (miniControlPosition == MiniControlPosition.Middle ? 2*(gap + miniWidth) : 0));

                this.Width = Convert.ToInt32(Math.Round(contentWidth + 2*gap)) + 1;     // slightly larger to capture borderwidth 1
                // For the example, Width = round(50 + 6) + 1 = 57 and Height = round(38 + 6) + 1 =
                // 45.
                this.Height = Convert.ToInt32(Math.Round(contentHeight + 2*gap)) + 1;   // slightly larger to capture borderwidth 1


                if (miniControlPosition == MiniControlPosition.Bottom)
                {
                    // Bottom placement needs a row for both images with three gaps, at least
                    // ceil(9 + 30) = 39 wide, and adds round(3 + 15) = 18 to the height, giving 63
                    // in the example.
                    this.Width = Math.Max(this.Width, Convert.ToInt32(Math.Ceiling(3f * gap + 2f * miniWidth)));
                    this.Height += Convert.ToInt32(Math.Round(gap + miniHeight));
                }
            }

            // Middle placement indents the value box by a mini image and two gaps on each side.
            float valueRect_indent = miniControlPosition == MiniControlPosition.Middle ? 2 * gap + miniWidth : gap;
            // The value box sits one gap below the name; in the example it spans x 3 to 54 and y
            // 21 to 41.
            valueRect = Rectangle.Round(new RectangleF(valueRect_indent, nameY + sizeName.Height + gap, this.Width - 2 * valueRect_indent, sizeValue.Height));

            if (miniControlPosition == MiniControlPosition.None)
                miniAlarmsPast.ClientRectF = miniAlarmsCurrent.ClientRectF = new RectangleF();
            else
            {
                float miniControlsTop = gap;   // handles MiniControlPosition.Top
                switch (miniControlPosition)
                {
                    case MiniControlPosition.Middle:
                        // Centers the images on the value box vertically.
                        miniControlsTop = (valueRect.Top + valueRect.Bottom - miniHeight) / 2;
                        break;
                    case MiniControlPosition.Bottom:
                        // Bottom placement puts the images one gap below the value box, at y 44 in
                        // the example.
                        miniControlsTop = valueRect.Bottom + gap;
                        break;
                }

                //  allign mini controls with top padding of valueRectangle
                miniAlarmsPast.ClientRectF = new RectangleF(gap, miniControlsTop, miniWidth, miniHeight);
                // The past image sits at the left gap and the current image at the right, e.g. x 3
                // and x 39 for width 57.
                miniAlarmsCurrent.ClientRectF = new RectangleF(Width - gap - miniWidth, miniControlsTop, miniWidth, miniHeight);
            }
        }

        /// <summary>
        /// Draws four quarter arcs, then four straight edges between them; each arc is an ellipse
        /// quadrant at the matching corner of r.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gr, Pen p, Rectangle r, float cornerRy)
        {
            // resize for round corners Canvas.DpiX != Canvas.DpiY
            float diameterY = 2f * cornerRy;
            // The horizontal radius is scaled by DpiX/DpiY so the corners look round on screens
            // with non-square pixels.
            float cornerRx = gr.DpiX * cornerRy / gr.DpiY;
            float diameterX = 2f * cornerRx;

            // Arc angles run clockwise from the x axis, so 180 to 270 degrees is the top-left
            // corner.
            gr.DrawArc(p, r.Left, r.Top, diameterX, diameterY, 180f, 90f);
            gr.DrawArc(p, r.Left + r.Width - diameterX, r.Top, diameterX, diameterY, 270, 90);
            gr.DrawArc(p, r.Left, r.Top + r.Height - diameterY, diameterX, diameterY, 90f, 90f);
            gr.DrawArc(p, r.Left + r.Width - diameterX, r.Top + r.Height - diameterY, diameterX, diameterY, 0f, 90f);

            gr.DrawLine(p, r.Left + cornerRx, r.Top, r.Right - cornerRx, r.Top);
            gr.DrawLine(p, r.Left + cornerRx, r.Bottom, r.Right - cornerRx, r.Bottom);
            gr.DrawLine(p, r.Left, r.Top + cornerRy, r.Left, r.Bottom - cornerRy);
            gr.DrawLine(p, r.Right, r.Top + cornerRy, r.Right, r.Bottom - cornerRy);
        }

        /// <summary>
        /// Fills the four corner ellipses, then a horizontally narrowed and a vertically narrowed
        /// rectangle, whose cross shape fills the space between the ellipses.
        /// </summary>
        private void FillRoundedRectangle(Graphics gr, Brush br, Rectangle r, float cornerRy)
        {
            // resize for round corners Canvas.DpiX != Canvas.DpiY

            float diameterY = 2f * cornerRy;
            float cornerRx = gr.DpiX * cornerRy / gr.DpiY;
            float diameterX = 2f * cornerRx;

            gr.FillEllipse(br, r.Left, r.Top, diameterX, diameterY);
            gr.FillEllipse(br, r.Left + r.Width - diameterX, r.Top, diameterX, diameterY);
            gr.FillEllipse(br, r.Left, r.Top + r.Height - diameterY, diameterX, diameterY);
            gr.FillEllipse(br, r.Left + r.Width - diameterX, r.Top + r.Height - diameterY, diameterX, diameterY);

            int w = Convert.ToInt32(cornerRx);
            int h = Convert.ToInt32(cornerRy);

            r.Inflate(-w, 0);
            gr.FillRectangle(br, r);
            // Inflating back by w restores the width, and -h trims each vertical end by the corner
            // radius.
            r.Inflate(w, -h);
            gr.FillRectangle(br, r);

        }

        protected override void OnPaint(PaintEventArgs e)
        {

            // cornerRad is 0 until UpdateWidgetDimensions has run.
            if (cornerRad == 0)  // not initialized - paint would otherwise throw error
                return;

            Rectangle r = this.ClientRectangle;
            // Shrinking by one pixel keeps the pen's right and bottom edges inside the client
            // area.
            r.Width--;
            r.Height--;

            FillRoundedRectangle(e.Graphics, cScheme.BackNameBrush, r, cornerRad);
            DrawRoundedRectangle(e.Graphics, Pens.Black, r, cornerRad);
            // Fonts of 16 pt or more get a second outline one pixel inside, for a thicker border.
            if (this.Font.Size >= 16)
            {
                Rectangle r2 = r;
                r2.Inflate(-1, -1);
                DrawRoundedRectangle(e.Graphics, Pens.Black, r2, cornerRad-1);
            }


            // While FlashRed is set, the value box is red and its text white.
            if (FlashRed)
                FillRoundedRectangle(e.Graphics, Brushes.Red, valueRect, cornerRad);
            else
                FillRoundedRectangle(e.Graphics, cScheme.BackValueBrush, valueRect, cornerRad);

            DrawRoundedRectangle(e.Graphics, Pens.Black, valueRect, cornerRad);
            if (this.Font.Size >= 16)
            {
                Rectangle r2 = valueRect;
                r2.Inflate(-1, -1);
                DrawRoundedRectangle(e.Graphics, Pens.Black, r2, cornerRad - 1);
            }


            // The name is centered horizontally using the width measured in
            // UpdateStringDimensions.
            e.Graphics.DrawString(displayName, nameFont, cScheme.ForeNameBrush, (this.Width - sizeName.Width) / 2, nameY);
            if (ohms == null)
            {
                int x1 = valueRect.Left;
                int x2 = valueRect.Right;
                int y1 = valueRect.Top;
                int y2 = valueRect.Bottom;
                // Without a sensor, both diagonals of the value box are drawn three times at
                // vertical offsets -1, 0 and 1, giving a thick red X.
                for (int d = -1; d < 2; d++)
                {
                    e.Graphics.DrawLine(Pens.Red, x1, y1 + d, x2, y2 + d);
                    e.Graphics.DrawLine(Pens.Red, x1, y2 + d, x2, y1 + d);
                }
            }
            else
                if (FlashRed)
                e.Graphics.DrawString(this.stValue, this.Font, Brushes.White, (this.Width - sizeValue.Width) / 2, nameY + sizeName.Height + gap);
            else
                e.Graphics.DrawString(this.stValue, this.Font, cScheme.ForeValueBrush, (this.Width - sizeValue.Width) / 2, nameY + sizeName.Height + gap);


            if (miniControlPosition != MiniControlPosition.None)
            {
                // Smooths the alarm images as they are scaled into their rectangles.
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                for (int i = 0; i < miniAlarmControls.Length; i++)
                    e.Graphics.DrawImage(miniAlarmControls[i].alarmImage, miniAlarmControls[i].ClientRectF);
            }

        }

        private void colorSchemeByTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The scheme for this sensor type is looked up by the type's integer value.
            colorScheme = galdeRexConfig.sensorTypeColorSchemes[(int)this.sType];
            Invalidate(); 

            // update general display form (WinForm) with widget's new color scheme.
            if (this.Tag != null)
            {
                (this.Tag as SensorWidget).colorScheme = colorScheme;
                (this.Tag as SensorWidget).Invalidate();
            }

            galdeRexConfig.configIsDirty = true;

            // Notifies the listener with no mouse event, tagged RevertToByType.
            widgetMouseDragEventNotify?.Invoke(this, null, widgetStartLoc, WidgetMouseDragEventType.RevertToByType);

        }

        private void contextMenuByTypeReset_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling hides the menu while the scheme already follows the sensor type.
            e.Cancel = colorScheme.byType;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The name font is created by this widget, not by the designer container, so it is
            // disposed here.
            if (disposing) nameFont?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the revert context menu and sets the designer defaults, a 12 pt bold font, double
        /// buffering and AutoSize, which the constructor later turns off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuByTypeReset = new ContextMenuStrip(this.components);
            this.colorSchemeByTypeToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuByTypeReset.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuByTypeReset
            // 
            this.contextMenuByTypeReset.Items.AddRange(new ToolStripItem[] {
                this.colorSchemeByTypeToolStripMenuItem});
            this.contextMenuByTypeReset.Name = "contextMenuByTypeReset";
            this.contextMenuByTypeReset.Size = new Size(243, 48);
            this.contextMenuByTypeReset.Opening += new CancelEventHandler(this.contextMenuByTypeReset_Opening);
            // 
            // colorSchemeByTypeToolStripMenuItem
            // 
            this.colorSchemeByTypeToolStripMenuItem.Name = "colorSchemeByTypeToolStripMenuItem";
            this.colorSchemeByTypeToolStripMenuItem.Size = new Size(242, 22);
            this.colorSchemeByTypeToolStripMenuItem.Text = "Revert to Color Scheme By Type";
            this.colorSchemeByTypeToolStripMenuItem.Click += new EventHandler(this.colorSchemeByTypeToolStripMenuItem_Click);
            // 
            // SensorWidget
            // 
            this.AutoScaleDimensions = new SizeF(10F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = SystemColors.GradientActiveCaption;
            this.DoubleBuffered = true;
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(5);
            this.Name = "SensorWidget";
            this.Size = new Size(86, 68);
            this.contextMenuByTypeReset.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
