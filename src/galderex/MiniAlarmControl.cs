/*
 * Keeps a 48×48 bitmap of a round badge showing the alarm count; it is redrawn only when the count
 * changes, and the owning widget is then invalidated to repaint it. Past badges are always steel
 * blue; the others are orange-red above zero and grey at zero. Setting ClientRectF moves the
 * hidden Label onto the rounded rectangle and shows it only when it has area, so double-clicks
 * reach the handler given at construction. The Label's Tag leads that handler back to this object.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GaldeRex
{
    // A small badge on a SensorWidget showing how many past or current alarm events its sensor has.
    // The widget paints alarmImage into ClientRectF; a transparent Label over that spot takes the double-click.
    public class MiniAlarmControl
    {
        public SensorWidget sensorWidget;
        public Bitmap alarmImage = new Bitmap(48, 48);

        private MiniAlarmControlType type;
        private int nAlarms = 0;
        private RectangleF clientRectF;
        private Label label = new Label();

        public MiniAlarmControl(SensorWidget sensorWidget, MiniAlarmControlType type, MouseEventHandler mouseDoubleClick)
        {
            this.sensorWidget = sensorWidget;
            this.type = type;

            label.BackColor = Color.Transparent;
            label.Tag = this;
            label.Visible = false;
            if (mouseDoubleClick != null) label.MouseDoubleClick += mouseDoubleClick;
            sensorWidget.Controls.Add(label);

            DrawAlarmImage();
        }

        public int numberOfAlarms
        {
            get { return nAlarms; }
            set
            {
                // An unchanged count skips both the redraw and the repaint.
                if (nAlarms == value) return;
                nAlarms = value;
                DrawAlarmImage();
                sensorWidget.Invalidate();
            }
        }

        public RectangleF ClientRectF
        {
            get { return clientRectF; }
            set
            {
                clientRectF = value;
                label.Bounds = Rectangle.Round(value);
                label.Visible = value.Width > 0 && value.Height > 0;
            }
        }

        private void DrawAlarmImage()
        {
            Color fill = type == MiniAlarmControlType.Past ? Color.SteelBlue : (nAlarms > 0 ? Color.OrangeRed : Color.Gray);
            // Counts of 100 or more use a 13 px font instead of 20 px so they fit the 45 px
            // circle.
            using (Graphics gr = Graphics.FromImage(alarmImage))
            using (SolidBrush br = new SolidBrush(fill))
            using (Font font = new Font(FontFamily.GenericSansSerif, nAlarms < 100 ? 20 : 13, FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = sf.LineAlignment = StringAlignment.Center;
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                // Clearing to transparent removes the previous badge, including the corners
                // outside the circle.
                gr.Clear(Color.Transparent);
                gr.FillEllipse(br, 1, 1, 45, 45);
                gr.DrawEllipse(Pens.Black, 1, 1, 45, 45);
                gr.DrawString(nAlarms.ToString(), font, Brushes.White, new RectangleF(0, 0, 48, 48), sf);
            }
        }
    }
}
