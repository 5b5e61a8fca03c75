/*
 * A user control for picking a color on a hue/saturation square plus a lightness strip, with the
 * choice mirrored in HSL and RGB text boxes. The constructor fills a 256x256 bitmap with every hue
 * and saturation at lightness 0.5, enlarges the square so its cursor can reach the edges, and lays
 * the other controls out below it. The chosen color is not stored: ActiveColor rebuilds it from
 * the square's cursor point and the strip's cursor Y, and setting it converts to HSL and moves
 * both cursors. Each cursor move repaints, updates the active swatch and raises ColorChanged, and
 * validated text box input goes back through ActiveColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GaldeRex
{
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// Handlers get the picker itself and read ActiveColor from it; no color value is passed.
        /// </summary>
        public delegate void ColorChangedEventHandler(ColorPicker picker);
        public event ColorChangedEventHandler ColorChanged;

        /// <summary>
        /// Cursor centre in pictureBoxHS coordinates, clamped to [cursorHalfSize, 255 +
        /// cursorHalfSize]; X minus the margin gives hue and Y minus the margin gives inverted
        /// saturation.
        /// </summary>
        private Point cursorLocHS = new Point(0, 0);
        /// <summary>
        /// Gradient area of the lightness strip, inset by cursorHalfSize at top and bottom; its
        /// Height is the divisor when lightness is computed.
        /// </summary>
        private Rectangle lumFillRect;
        private int cursorHalfSize = 8;
        /// <summary>
        /// Y of the lightness cursor in pnlLum coordinates, clamped to [cursorHalfSize,
        /// pnlLum.Height - cursorHalfSize].
        /// </summary>
        private int cursorYLum;
        /// <summary>
        /// Set on left button down and cleared on up, so mouse moves drag a cursor only while the
        /// button is held.
        /// </summary>
        private bool lMouseIsDownHS = false;
        private bool lMouseIsDownL = false;

        public ColorPicker()
        {
            InitializeComponent();
            pnlLum.DoDoubleBuffered(true);
            pnlActiveColor.DoDoubleBuffered(true);
            pnlInitialColor.DoDoubleBuffered(true);

            // 256 + 2*8 = 272; with CenterImage the bitmap sits 8 px in, so bitmap pixel (x, y) is
            // control point (8 + x, 8 + y) and the cross cursor fits at the extreme values.
            pictureBoxHS.Width = pictureBoxHS.Height = 256 + 2 * cursorHalfSize;
            pnlLum.Height = pictureBoxHS.Height;
            pnlLum.Top = pictureBoxHS.Top;
            pnlLum.Left = pictureBoxHS.Right + cursorHalfSize;

            // Moves every other control so pnlColor sits 10 px under the square and lines up with
            // the bitmap's left edge; with the designer layout, deltaY = 272 + 10 - 274 = 8 and
            // deltaX = 0 + 8 - 0 = 8.
            int deltaY = pictureBoxHS.Bottom + 10 - pnlColor.Top;
            int deltaX = pictureBoxHS.Left + cursorHalfSize - pnlColor.Left;
            foreach (Control c in Controls)
            {
                if (c == pictureBoxHS || c == pnlLum) continue;
                c.Top += deltaY;
                c.Left += deltaX;
            }
            // The control is sized to the farthest right and bottom child edges plus one margin.
            int actWidth = 0;
            int actHeight = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                Control c = Controls[i];
                actWidth = Math.Max(actWidth, c.Right);
                actHeight = Math.Max(actHeight, c.Bottom);
            }
            Width = actWidth + cursorHalfSize;
            Height = actHeight + cursorHalfSize;

            // For a 32x272 strip this is (0, 8, 16, 256): 256 px of lightness, leaving 16 px on
            // the right for the triangle cursor. It and cursorYLum must be set before MoveCursorHS
            // below, because that reads ActiveColor, which divides by this height.
            lumFillRect = new Rectangle(0, cursorHalfSize, pnlLum.Width - 2 * cursorHalfSize, pnlLum.Height - 2 * cursorHalfSize);
            // The middle, 136, gives L = 1 - (136 - 8) / 256 = 0.5.
            cursorYLum = pnlLum.Height / 2;

            // The square is drawn once at fixed lightness 0.5, so it does not change when the
            // strip's cursor moves.
            Bitmap b = new Bitmap(256, 256);
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                    b.SetPixel(x, y, positionToColorHS(cursorHalfSize + x, cursorHalfSize + y));
            pictureBoxHS.Image = b;
            pictureBoxHS.SizeMode = PictureBoxSizeMode.CenterImage;
            // Starts at (136, 136): H = 128/255 ≈ 0.502 and S ≈ 0.498. This already fills the text
            // boxes and raises ColorChanged, and the result becomes InitialColor.
            MoveCursorHS(new Point(pictureBoxHS.Width / 2, pictureBoxHS.Height / 2));
            InitialColor = ActiveColor;
            ScaleLabelsAndBoxes();
        }

        [Browsable(false)]
        public Color InitialColor
        {
            get { return pnlInitialColor.BackColor; }
            set { pnlInitialColor.BackColor = value; }
        }
        [Browsable(false)]
        public Color ActiveColor
        {
            // Reading also rewrites all six text boxes through SetValues, so every cursor move
            // refreshes the displayed numbers.
            get
            {
                double H, S, L;
                positionToHSL(cursorLocHS.X, cursorLocHS.Y, out H, out S, out L);
                L = 1 - Convert.ToDouble(cursorYLum - cursorHalfSize) / lumFillRect.Height;
                Color c = HSLtoRGB(H, S, L);
                SetValues(c, H, S, L);
                return c;
            }
            // Inverts positionToHSL. Pure red gives H = 0, S = 1, L = 0.5, so the square's cursor
            // goes to (8, 8) and the strip's to 8 + 256*0.5 = 136. Both cursors move, so
            // ColorChanged is raised twice.
            set
            {
                double H, S, L;
                RGBtoHSL(value, out H, out S, out L);
                int xPosHS = Convert.ToInt32(cursorHalfSize + 255 * H);
                int yPosHS = Convert.ToInt32(cursorHalfSize + 255 * (1 - S));
                int yPosLum = Convert.ToInt32(cursorHalfSize + lumFillRect.Height * (1 - L));
                MoveCursorHS(new Point(xPosHS, yPosHS));
                MoveCursorLum(yPosLum);
            }
        }

        protected virtual void OnColorChanged()
        {
            if (ColorChanged != null) ColorChanged(this);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // New font means new text widths, so the boxes are measured again.
            ScaleLabelsAndBoxes();
        }

        /// <summary>
        /// Each box gets the width of the wider of "00.000" and "9999" in the current font.
        /// </summary>
        private void ScaleLabelsAndBoxes()
        {
            Graphics g = CreateGraphics();
            int newBoxWidth = Convert.ToInt32(Math.Ceiling(Math.Max(g.MeasureString("00.000", Font).Width, g.MeasureString("9999", Font).Width)));
            g.Dispose();
            // Left is computed from Right while the old Width still holds, so each box's right
            // edge stays put when Width is set on the following lines.
            txtG.Left = txtB.Left = txtR.Left = txtR.Right - newBoxWidth;
            txtS.Left = txtL.Left = txtH.Left = txtH.Right - newBoxWidth;
            txtG.Width = txtB.Width = txtR.Width = newBoxWidth;
            txtS.Width = txtL.Width = txtH.Width = newBoxWidth;
            // Each label then sits flush against the left edge of its box.
            lblR.Left = txtR.Left - lblR.Width;
            lblG.Left = txtG.Left - lblG.Width;
            lblB.Left = txtB.Left - lblB.Width;
            lblH.Left = txtH.Left - lblH.Width;
            lblS.Left = txtS.Left - lblS.Width;
            lblL.Left = txtL.Left - lblL.Width;
        }

        /// <summary>
        /// Hue comes from x and saturation from y, with the top row at S = 1; lightness always
        /// comes from the strip cursor, not from the arguments.
        /// </summary>
        private void positionToHSL(int x, int y, out double H, out double S, out double L)
        {
            H = Convert.ToDouble(x - cursorHalfSize) / 255;
            S = 1 - Convert.ToDouble(y - cursorHalfSize) / 255;
            L = 1 - Convert.ToDouble(cursorYLum - cursorHalfSize) / lumFillRect.Height;
        }
        /// <summary>
        /// Used only to fill the square's bitmap, where lightness is held at 0.5.
        /// </summary>
        private Color positionToColorHS(int x, int y)
        {
            double H, S, L;
            positionToHSL(x, y, out H, out S, out L);
            return HSLtoRGB(H, S, 0.5);
        }
        private void SetValues(Color clr, double H, double S, double L)
        {
            // N3 gives three decimals for the 0..1 HSL values; N0 gives whole numbers for the
            // 0..255 channels.
            txtH.Text = H.ToString("N3");
            txtS.Text = S.ToString("N3");
            txtL.Text = L.ToString("N3");
            txtR.Text = clr.R.ToString("N0");
            txtG.Text = clr.G.ToString("N0");
            txtB.Text = clr.B.ToString("N0");

        }
        private void MoveCursorHS(Point loc)
        {
            // The old cursor area is invalidated before the move and the new one after, so both
            // the old and the new spot get repainted.
            pictureBoxHS.Invalidate(cursorRectHS);
            loc.X = Math.Min(255 + cursorHalfSize, Math.Max(cursorHalfSize, loc.X));
            loc.Y = Math.Min(255 + cursorHalfSize, Math.Max(cursorHalfSize, loc.Y));
            cursorLocHS = loc;
            pictureBoxHS.Invalidate(cursorRectHS);

            pnlActiveColor.BackColor = ActiveColor;
            // The strip's gradient depends on H and S, so it must be repainted whenever the
            // square's cursor moves.
            pnlLum.Invalidate(lumFillRect);
            OnColorChanged();
        }
        /// <summary>
        /// The 16x16 square around the cross cursor.
        /// </summary>
        private Rectangle cursorRectHS { get { return new Rectangle(cursorLocHS.X - cursorHalfSize, cursorLocHS.Y - cursorHalfSize, 2 * cursorHalfSize, 2 * cursorHalfSize); } }

        /// <summary>
        /// A triangle pointing left, its tip on the gradient's right edge and its base on the
        /// panel's right edge, 2*cursorHalfSize tall.
        /// </summary>
        private Point[] getLumCurPoints()
        {
            Point[] pts = new Point[3];
            pts[0] = new Point(lumFillRect.Width, cursorYLum);
            pts[1] = new Point(pnlLum.Width, cursorYLum + cursorHalfSize);
            pts[2] = new Point(pnlLum.Width, cursorYLum - cursorHalfSize);
            return pts;
        }
        /// <summary>
        /// The area to the right of the gradient holding the triangle, one pixel taller than the
        /// triangle.
        /// </summary>
        private Rectangle lumCurRect { get { return new Rectangle(lumFillRect.Width, cursorYLum - cursorHalfSize, pnlLum.Width - lumFillRect.Width, 2 * cursorHalfSize + 1); } }

        private void MoveCursorLum(int Y)
        {
            pnlLum.Invalidate(lumCurRect);
            // With a 272 px strip, Y ends up in [8, 264], so L runs from 1 at the top to 0 at the
            // bottom; the gradient is not repainted because H and S do not change.
            cursorYLum = Math.Min(pnlLum.Height - cursorHalfSize, Math.Max(cursorHalfSize, Y));
            pnlLum.Invalidate(lumCurRect);

            pnlActiveColor.BackColor = ActiveColor;
            OnColorChanged();
        }

        /// <summary>
        /// The PictureBox draws the bitmap itself; this handler only adds the black cross.
        /// </summary>
        private void pictureBoxHS_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.Black, 3f);
            e.Graphics.DrawLine(pen, cursorLocHS.X - cursorHalfSize, cursorLocHS.Y, cursorLocHS.X + cursorHalfSize, cursorLocHS.Y);
            e.Graphics.DrawLine(pen, cursorLocHS.X, cursorLocHS.Y - cursorHalfSize, cursorLocHS.X, cursorLocHS.Y + cursorHalfSize);
            pen.Dispose();
        }

        private void pictureBoxHS_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lMouseIsDownHS = true;
                MoveCursorHS(e.Location);
            }
        }

        private void pictureBoxHS_MouseMove(object sender, MouseEventArgs e)
        {
            if (lMouseIsDownHS) MoveCursorHS(e.Location);
        }

        private void pictureBoxHS_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lMouseIsDownHS = false;
                // Moving once more on release applies the final mouse position; points outside the
                // square are clamped by MoveCursorHS.
                MoveCursorHS(e.Location);
            }
        }

        private void pnlLum_Paint(object sender, PaintEventArgs e)
        {
            double H, S, L;
            positionToHSL(cursorLocHS.X, cursorLocHS.Y, out H, out S, out L);

            // A six-point outline around the gradient area, with one surround color per point in
            // the same order: lightness 1 along the top, 0.5 at the mid-sides and centre, 0 along
            // the bottom, all at the current H and S.
            GraphicsPath path = new GraphicsPath();
            Point[] pts = new Point[6];
            pts[0] = new Point(0, 0);
            pts[1] = new Point(lumFillRect.Right, 0);
            pts[2] = new Point(lumFillRect.Right, lumFillRect.Height / 2);
            pts[3] = new Point(lumFillRect.Right, lumFillRect.Bottom);
            pts[4] = new Point(0, lumFillRect.Bottom);
            pts[5] = new Point(0, lumFillRect.Height / 2);
            Color[] clrs = new Color[6];
            clrs[0] = HSLtoRGB(H, S, 1);
            clrs[1] = HSLtoRGB(H, S, 1);
            clrs[2] = HSLtoRGB(H, S, 0.5);
            clrs[3] = HSLtoRGB(H, S, 0);
            clrs[4] = HSLtoRGB(H, S, 0);
            clrs[5] = HSLtoRGB(H, S, 0.5);
            path.AddLines(pts);
            PathGradientBrush pgb = new PathGradientBrush(path);
            pgb.SurroundColors = clrs;
            pgb.CenterColor = HSLtoRGB(H, S, 0.5);
            pgb.CenterPoint = new Point(lumFillRect.Width / 2, lumFillRect.Height / 2);
            e.Graphics.FillRectangle(pgb, lumFillRect);
            pgb.Dispose();
            path.Dispose();
            e.Graphics.DrawRectangle(Pens.Black, lumFillRect);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillPolygon(Brushes.Black, getLumCurPoints());
        }

        private void pnlLum_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lMouseIsDownL = true;
                MoveCursorLum(e.Y);
            }
        }

        private void pnlLum_MouseMove(object sender, MouseEventArgs e)
        {
            if (lMouseIsDownL) MoveCursorLum(e.Y);
        }

        private void pnlLum_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lMouseIsDownL = false;
                MoveCursorLum(e.Y);
            }
        }

        /// <summary>
        /// Only the edited box is checked against the 0..255 integer range; setting e.Cancel keeps
        /// focus in that box. A valid entry rebuilds the color from all three RGB boxes.
        /// </summary>
        private void rgb_Validating(object sender, CancelEventArgs e)
        {
            bool cancel = false;
            int val = -1;
            try
            {
                val = Convert.ToInt32((sender as TextBox).Text);
            }
            catch
            {
                cancel = true;
            }
            cancel = cancel || (val < 0) || (val > 255);
            if (cancel)
            {
                MessageBox.Show("RGB entries must be an integer between 0 and 255.", "RGB Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            else ActiveColor = Color.FromArgb(Convert.ToInt32(txtR.Text), Convert.ToInt32(txtG.Text), Convert.ToInt32(txtB.Text));
        }

        /// <summary>
        /// Same scheme as the RGB check, but for a real number in [0, 1]; a valid entry rebuilds
        /// the color from all three HSL boxes.
        /// </summary>
        private void hsl_Validating(object sender, CancelEventArgs e)
        {
            bool cancel = false;
            double val = -1;
            try
            {
                val = Convert.ToDouble((sender as TextBox).Text);
            }
            catch
            {
                cancel = true;
            }
            cancel = cancel || (val < 0) || (val > 1);
            if (cancel)
            {
                MessageBox.Show("HSL entries must be an between 0.0 and 1.0.", "HSL Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            else ActiveColor = HSLtoRGB(Convert.ToDouble(txtH.Text), Convert.ToDouble(txtS.Text), Convert.ToDouble(txtL.Text));
        }

        private void pnlInitialColor_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the lower half of the swatch goes back to the color that was set as
            // InitialColor.
            ActiveColor = InitialColor;
        }

        /// <summary>
        /// Zero saturation gives grey at L*255. Example: H 0, S 1, L 0.5 gives var_2 = 1 and var_1
        /// = 0; red uses hue 1/3 and returns 1, green uses 0 and returns 0, blue wraps -1/3 to 2/3
        /// and returns 0, so (255, 0, 0).
        /// </summary>
        public Color HSLtoRGB(double H, double S, double L)
        {
            int r, g, b;
            if (S == 0)
            {
                r = g = b = Convert.ToInt32(L * 255);
            }
            else
            {
                double var_2 = ((L < 0.5) ? L * (1 + S) : (L + S) - (L * S));
                double var_1 = 2.0 * L - var_2;
                r = Convert.ToInt32(255 * HSLtoRGBhelper(var_1, var_2, H + (1.0 / 3.0)));
                g = Convert.ToInt32(255 * HSLtoRGBhelper(var_1, var_2, H));
                b = Convert.ToInt32(255 * HSLtoRGBhelper(var_1, var_2, H - (1.0 / 3.0)));
            }
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Wraps vH into [0, 1], then returns a channel ramp: rising over the first sixth, v2 up to
        /// one half, falling until two thirds, and v1 after that.
        /// </summary>
        private double HSLtoRGBhelper(double v1, double v2, double vH)
        {
            if (vH < 0) vH = vH + 1;
            if (vH > 1) vH = vH - 1;
            if (6.0 * vH < 1) return v1 + (v2 - v1) * 6.0 * vH;
            if (2.0 * vH < 1) return v2;
            if (3.0 * vH < 2) return v1 + (v2 - v1) * (2.0 / 3.0 - vH) * 6.0;
            return (v1);
        }

        /// <summary>
        /// Channels are scaled to [0, 1], and L is the mean of the largest and smallest. Equal
        /// channels give grey with H = S = 0.
        /// </summary>
        public void RGBtoHSL(Color rgb, out double H, out double S, out double L)
        {
            double R = rgb.R / 255.0;                      
            double G = rgb.G / 255.0;
            double B = rgb.B / 255.0;

            double min = Math.Min(Math.Min(R, G), B);    
            double max = Math.Max(Math.Max(R, G), B);
            double delta = max - min;
            L = (max + min) / 2;
            if (delta == 0)
            {
                H = S = 0;
            }
            else
            {
                S = L <= 0.5 ? delta / (max + min) : delta / (2 - max - min);
                // The hue offset from the largest channel is divided by 6 so that H lies in [0,
                // 1), and the loops below wrap it into that range. Example: (0, 255, 0) has G
                // largest, L 0.5, S 1 and H = 1/3 + 0 = 1/3.
                if (R == max) H = (G - B) / 6 / delta;
                else if (G == max) H = 1.0/3.0 + (B - R) / 6 / delta;
                else H = 2.0/3.0 + (R - G) / 6 / delta;
                while (H < 0) H = H + 1;
                while (H >= 1) H = H - 1;
            }
        }
    }
}
