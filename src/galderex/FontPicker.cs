/*
 * A user control for choosing a font: a family, a size from a fixed list, and bold and italic,
 * with a sample of the result. Each user change to a child control runs control_Changed, which
 * builds a Font from the selections, stores it and raises SelectedFontChanged. Setting
 * SelectedFont from outside only redisplays the controls. The updatingControls flag stays set
 * while ShowFont works, so the changes ShowFont makes itself do not re-enter control_Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GaldeRex
{
    public class FontPicker : UserControl
    {
        public delegate void SelectedFontChangedEventHandler(FontPicker picker);
        public event SelectedFontChangedEventHandler SelectedFontChanged;

        /// <summary>
        /// Sizes in points offered in the list; a font of any other size is shown at the nearest
        /// entry.
        /// </summary>
        private static readonly float[] fontSizes =
            new float[] { 4, 6, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
        private const string sampleText = "AaBbYyZz 123.4 \u00B0C";

        private Label lblFamily;
        private ListBox lstFamily;
        private Label lblSize;
        private ListBox lstSize;
        private CheckBox chkBold;
        private CheckBox chkItalic;
        private Label lblSampleCaption;
        private Label lblSample;

        private FontFamily[] families;
        private Font selectedFont = null;
        /// <summary>
        /// Set only inside ShowFont; control_Changed ignores the events raised meanwhile.
        /// </summary>
        private bool updatingControls = false;

        public FontPicker()
        {
            families = GetSortedFamilies();
            InitializeComponent();
            ShowFont(null, false);
        }

        [Browsable(false)]
        public Font SelectedFont
        {
            get { return selectedFont; }
            set
            {
                selectedFont = value;
                // Setting this never raises SelectedFontChanged, and it scrolls the family list so
                // the chosen family is the fourth visible row where possible.
                ShowFont(value, true);
            }
        }

        protected virtual void OnSelectedFontChanged()
        {
            if (SelectedFontChanged != null) SelectedFontChanged(this);
        }

        private void InitializeComponent()
        {
            lblFamily = new Label();
            lstFamily = new ListBox();
            lblSize = new Label();
            lstSize = new ListBox();
            chkBold = new CheckBox();
            chkItalic = new CheckBox();
            lblSampleCaption = new Label();
            lblSample = new Label();
            SuspendLayout();

            lblFamily.AutoSize = true;
            lblFamily.Location = new Point(0, 0);
            lblFamily.Text = "Font:";
            lblFamily.TabIndex = 0;

            lstFamily.IntegralHeight = false;
            lstFamily.Location = new Point(0, 18);
            lstFamily.Size = new Size(250, 170);
            lstFamily.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstFamily.TabIndex = 1;
            foreach (FontFamily ff in families) lstFamily.Items.Add(ff.Name);
            lstFamily.SelectedIndexChanged += new EventHandler(control_Changed);

            lblSize.AutoSize = true;
            lblSize.Location = new Point(260, 0);
            lblSize.Text = "Size:";
            lblSize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblSize.TabIndex = 2;

            lstSize.IntegralHeight = false;
            lstSize.Location = new Point(260, 18);
            lstSize.Size = new Size(60, 170);
            lstSize.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            lstSize.TabIndex = 3;
            foreach (float s in fontSizes) lstSize.Items.Add(s.ToString());
            lstSize.SelectedIndexChanged += new EventHandler(control_Changed);

            chkBold.AutoSize = false;
            chkBold.Location = new Point(332, 18);
            chkBold.Size = new Size(80, 24);
            chkBold.Text = "Bold";
            chkBold.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkBold.TabIndex = 4;
            chkBold.CheckedChanged += new EventHandler(control_Changed);

            chkItalic.AutoSize = false;
            chkItalic.Location = new Point(332, 44);
            chkItalic.Size = new Size(80, 24);
            chkItalic.Text = "Italic";
            chkItalic.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkItalic.TabIndex = 5;
            chkItalic.CheckedChanged += new EventHandler(control_Changed);

            lblSampleCaption.AutoSize = true;
            lblSampleCaption.Location = new Point(0, 194);
            lblSampleCaption.Text = "Sample:";
            lblSampleCaption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblSampleCaption.TabIndex = 6;

            lblSample.AutoSize = false;
            lblSample.BorderStyle = BorderStyle.Fixed3D;
            lblSample.BackColor = SystemColors.Window;
            lblSample.ForeColor = SystemColors.WindowText;
            lblSample.TextAlign = ContentAlignment.MiddleCenter;
            lblSample.Location = new Point(0, 212);
            lblSample.Size = new Size(415, 66);
            lblSample.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblSample.Text = sampleText;
            lblSample.TabIndex = 7;

            Size = new Size(415, 278);
            Controls.Add(lblFamily);
            Controls.Add(lstFamily);
            Controls.Add(lblSize);
            Controls.Add(lstSize);
            Controls.Add(chkBold);
            Controls.Add(chkItalic);
            Controls.Add(lblSampleCaption);
            Controls.Add(lblSample);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Families are de-duplicated by name, ignoring case and keeping the first one met, then
        /// sorted in the current culture. lstFamily's item indices equal this array's indices.
        /// </summary>
        private static FontFamily[] GetSortedFamilies()
        {
            List<FontFamily> list = new List<FontFamily>();
            Dictionary<string, bool> seen = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (FontFamily ff in FontFamily.Families)
            {
                if (ff == null || string.IsNullOrEmpty(ff.Name) || seen.ContainsKey(ff.Name)) continue;
                seen[ff.Name] = true;
                list.Add(ff);
            }
            list.Sort(delegate(FontFamily a, FontFamily b)
            {
                return string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);
            });
            return list.ToArray();
        }

        private int FindFamilyIndex(string name)
        {
            for (int i = 0; i < families.Length; i++)
                if (string.Equals(families[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        /// <summary>
        /// Only a strictly closer entry replaces best, so ties keep the lower size: 10.5 pt is as
        /// far from 10 as from 11 and gives 10. Sizes outside the list go to its ends, e.g. 100
        /// gives 72.
        /// </summary>
        private static int NearestSizeIndex(float size)
        {
            int best = 0;
            for (int i = 1; i < fontSizes.Length; i++)
                if (Math.Abs(fontSizes[i] - size) < Math.Abs(fontSizes[best] - size)) best = i;
            return best;
        }

        // Shows the given font in the child controls without raising SelectedFontChanged.
        private void ShowFont(Font font, bool scrollToFamily)
        {
            updatingControls = true;
            try
            {
                if (font == null)
                {
                    lstFamily.SelectedIndex = -1;
                    lstSize.SelectedIndex = -1;
                    chkBold.Checked = false;
                    chkItalic.Checked = false;
                    lblSample.ResetFont();
                }
                else
                {
                    // A family not in the list gives -1, which clears the selection. BuildFont
                    // then falls back to selectedFont's family.
                    int iFamily = FindFamilyIndex(font.FontFamily.Name);
                    lstFamily.SelectedIndex = iFamily;
                    if (scrollToFamily && iFamily >= 0) lstFamily.TopIndex = Math.Max(0, iFamily - 3);
                    lstSize.SelectedIndex = NearestSizeIndex(font.SizeInPoints);
                    chkBold.Checked = font.Bold;
                    chkItalic.Checked = font.Italic;
                    lblSample.Font = font;
                }
            }
            finally
            {
                updatingControls = false;
            }
        }

        /// <summary>
        /// Each missing selection falls back first to selectedFont, then to the control's own Font.
        /// </summary>
        private Font BuildFont()
        {
            FontFamily family;
            if (lstFamily.SelectedIndex >= 0) family = families[lstFamily.SelectedIndex];
            else if (selectedFont != null) family = selectedFont.FontFamily;
            else family = Font.FontFamily;

            float size;
            if (lstSize.SelectedIndex >= 0) size = fontSizes[lstSize.SelectedIndex];
            else if (selectedFont != null) size = selectedFont.SizeInPoints;
            else size = Font.SizeInPoints;

            FontStyle style = FontStyle.Regular;
            if (chkBold.Checked) style |= FontStyle.Bold;
            if (chkItalic.Checked) style |= FontStyle.Italic;

            return new Font(family, size, style, GraphicsUnit.Point);
        }

        private void control_Changed(object sender, EventArgs e)
        {
            if (updatingControls) return;
            Font font;
            try
            {
                font = BuildFont();
            }
            catch (ArgumentException)   // a style the family lacks: keep the font as it was
            {
                // Puts the controls back to the last accepted font, undoing the user's change.
                ShowFont(selectedFont, false);
                return;
            }
            selectedFont = font;
            // Updates the sample label before the listeners are told.
            ShowFont(font, false);
            OnSelectedFontChanged();
        }
    }
}
