/*
 * Presents a settings dialog that edits a shared ProbeConfig in place and calls the
 * PositionAndDisplayWidgets delegate so the owner re-lays out the live sensor widgets after
 * layout, order, name, font and rows/columns changes. The constructor fills a list view from
 * sensorsMonitored, with each row's Tag pointing at its SensorWidget, and subscribes to
 * ohmdt.UpdateSensors so the value columns refresh on each update; FormClosing detaches that
 * handler and stops any test sound. Reordering rows, by drag or by sort, copies the row order back
 * into sensorsMonitored by index, so row i and sensorsMonitored[i] must stay the same sensor. The
 * colours tab builds preview widgets that share scheme objects with the config, so picker edits
 * reach the real widgets directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.Linq;
using System.Drawing.Drawing2D;

using OpenHardwareMonitor.Hardware;

namespace GaldeRex
{
    /// <summary>
    /// Parameterless callback the form invokes after a change that affects how the monitored
    /// widgets are placed or drawn, so the owner can reposition and repaint them.
    /// </summary>
    public delegate void PositionAndDisplayWidgetsDelegate();

    public class ConfigureSensorsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Extends the text comparer so that a negative sort column means original tree order: rows
        /// are ranked by the treeIndex of the SensorWidget held in each row's Tag, which is how
        /// btnResetOrder_Click restores the order through DoSort(-1).
        /// </summary>
        private class ListViewItemSensorComparer : ListViewItemTextComparer
        {
            public ListViewItemSensorComparer(ListView aLV) : base(aLV) { }

            protected override int AscendingCompare(ListViewItem xItem, ListViewItem yItem)
            {
                if (sortCol < 0)
                {
                    SensorWidget xsw = xItem.Tag as SensorWidget;
                    SensorWidget ysw = yItem.Tag as SensorWidget;
                    // The difference gives the negative, zero or positive result a comparer needs;
                    // treeIndex 3 against 7 yields -4, so the first row sorts ahead. Each row's
                    // Tag must hold a SensorWidget, or the casts give null and this line throws.
                    return xsw.treeIndex - ysw.treeIndex;
                }
                else
                    return base.AscendingCompare(xItem, yItem);
            }
        }

        /// <summary>
        /// The configuration being edited; handlers write changes into it as they happen, and
        /// btnOk_Click only sets DialogResult.
        /// </summary>
        private ProbeConfig galdeRexConfig = null;
        private ohmDataTree ohmdt = null;
        /// <summary>
        /// Sorter attached to lvConfig; its Suspend flag is set when a row is dropped by drag and
        /// cleared on column click or reset, and its AfterSort event pushes the sorted order back
        /// into the config.
        /// </summary>
        private ListViewItemSensorComparer lvisc;
        PositionAndDisplayWidgetsDelegate PositionAndDisplayWidgets;
        /// <summary>
        /// Non-null only while a test sound is looping; btnTest_Click uses that to decide between
        /// starting and stopping.
        /// </summary>
        private SoundPlayer Player = null;

        private float[] fontSizes =
            new float[]{ 4, 6, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        /// <summary>
        /// Indexed by ProbeDockType value, so the button at index i stands for dock type i; filled
        /// in the constructor.
        /// </summary>
        private Button[] btnsDockType = null;

        /// <summary>
        /// Preview widgets on the colours tab. Both setup methods put the Default preview last, and
        /// that slot is kept out of drop targets, out of mouse-down selection and out of repainting
        /// live widgets.
        /// </summary>
        private SensorWidget[] colorWidgets;

        /// <summary>
        /// Parallel to colorWidgets: each preview's bounds grown by 3 px on every side, the
        /// rectangles the selection and drop outlines are drawn on.
        /// </summary>
        private Rectangle[] selectRects;
        /// <summary>
        /// Index into colorWidgets of the preview whose colours the picker edits, or -1 for none;
        /// setupColorWidgets resets it because a rebuild invalidates old indices.
        /// </summary>
        private int iSelectedColorWidget = -1;
        private Pen selectionPen = new Pen(Color.Black, 2);
        /// <summary>
        /// Index of the preview currently under a dragged preview, outlined with the red dotted
        /// pen, or -1 when there is none.
        /// </summary>
        private int iDropColorWidget = -1;
        private Pen dropPen = new Pen(Color.Red, 2);

        /// <summary>
        /// Loads every control from the config and wires the form to the relayout callback and the
        /// data tree. Setting radio and combo values here fires their change handlers; the layout
        /// handlers return early when the config already holds that layout, so loading does not
        /// trigger a relayout.
        /// </summary>
        public ConfigureSensorsForm(ProbeConfig galdeRexConfig, 
            PositionAndDisplayWidgetsDelegate PositionAndDisplayWidgets, ohmDataTree ohmdt)
        {
            InitializeComponent();

            this.galdeRexConfig = galdeRexConfig;
            this.PositionAndDisplayWidgets = PositionAndDisplayWidgets;
            this.ohmdt = ohmdt;

            // With no monitored sensors there is nothing to colour one by one, so individual mode
            // is disabled.
            radIndividual.Enabled = galdeRexConfig.sensorsMonitored.Count > 0;

            selectionPen.DashStyle = DashStyle.Dash;
            dropPen.DashStyle = DashStyle.Dot;

            PositionOkCancelButtons();

            txtInterval.Text = ohmdt.timer.Interval.ToString();

            // setup sound combo box
            foreach (var st in (SoundType[])Enum.GetValues(typeof(SoundType)))
                cmboSound.Items.Add(st.ToString().Replace('_', ' '));
            // Items were added in enum order, so the enum's integer value doubles as the combo
            // index; this needs SoundType values to run 0, 1, 2 and so on without gaps.
            cmboSound.SelectedIndex = (int)galdeRexConfig.soundType;

            // Array length is the last enum value plus one; ten buttons are assigned below, so the
            // last ProbeDockType must be 9 for every slot to be filled and the indices to line up.
            ProbeDockType lastDockType = Enum.GetValues(typeof(ProbeDockType)).Cast<ProbeDockType>().Last();
            btnsDockType = new Button[(int)lastDockType + 1];
            btnsDockType[0] = btnNone;
            btnsDockType[1] = btnUL;
            btnsDockType[2] = btnUC;
            btnsDockType[3] = btnUR;
            btnsDockType[4] = btnML;
            btnsDockType[5] = btnMC;
            btnsDockType[6] = btnMR;
            btnsDockType[7] = btnLL;
            btnsDockType[8] = btnLC;
            btnsDockType[9] = btnLR;
            SetDockTypeButtonColors();

            lvConfig.DoDoubleBuffered(true);
            ListViewColoredHeaders lvch = new ListViewColoredHeaders(lvConfig);

            // fill sensor configuration listview
            for (int i = 0; i < galdeRexConfig.sensorsMonitored.Count; i++)
            {
                // Row i is built from sensorsMonitored[i] with eight columns in header order; live
                // refresh and threshold edits later address subitems 3 to 7 by position, so this
                // order must match the headers.
                SensorWidget sw = galdeRexConfig.sensorsMonitored[i];

                ListViewItem item = new ListViewItem(sw.DisplayName);
                item.SubItems.Add(sw.sName);
                item.SubItems.Add(sw.sType.ToString());
                item.SubItems.Add(sw.stValue);
                item.SubItems.Add(sw.stMin);
                item.SubItems.Add(sw.stMax);
                item.SubItems.Add(nullableValueStringWithUnits(sw.sType, sw.alarmMin));
                item.SubItems.Add(nullableValueStringWithUnits(sw.sType, sw.alarmMax));

                lvConfig.Items.Add(item);
                // The Tag link is what lets UpdateConfigAndReDisplaySensorWidgets rebuild
                // sensorsMonitored from the rows after any reorder.
                item.Tag = sw;
            }
            lvConfig.SizeListViewColumnsToFitAll();
           
            // set up the comparator for sorting and hook us in on the sorting callback chain
            //
            lvisc = new ListViewItemSensorComparer(lvConfig);
            // Every completed sort then writes the new row order back into sensorsMonitored and
            // triggers a relayout.
            lvisc.AfterSort += Lvisc_AfterSort;

            SetArrangeRadButtonChecked();
            lblColsRows.Text = radVert.Checked ? "Columns" : "Rows";

            txtColsRows.Text = galdeRexConfig.ColsRows.ToString();

            // A rows or columns count only applies to the horizontal and vertical layouts, so the
            // box is hidden for Block and Manual.
            txtColsRows.Visible = lblColsRows.Visible = radHoriz.Checked || radVert.Checked;

            setupColorWidgets();

            // Removed again in FormClosing; the handler addresses rows by position, so it depends
            // on the rows matching sensorsMonitored.
            ohmdt.UpdateSensors += new EventHandler(ohmdt_UpdateSensors);

            fontPicker.SelectedFont = galdeRexConfig.Font;
            // falseAlarmDelay is kept in seconds but edited in milliseconds: 0.25 shows as 250,
            // and txtFalseDelay_Validating divides by 1000 on the way back.
            txtFalseDelay.Text = (galdeRexConfig.falseAlarmDelay * 1000.0).ToString("F0");
            chkLogFalseAlarms.Checked = galdeRexConfig.logFalseAlarms;

            switch (galdeRexConfig.miniControlPosition)
            {
                case MiniControlPosition.None: radNone.Checked = true; break;
                case MiniControlPosition.Top: radTop.Checked = true; break;
                case MiniControlPosition.Middle: radMiddle.Checked = true; break;
                case MiniControlPosition.Bottom: radBottom.Checked = true; break;
            }

            // emulate initial selection of Buttons to OK or Cancel while Textfields don't have focus
            //  OK and Enter are typically the same in such cases
            //
            ActiveControl = btnCancel;
        }

        /// <summary>
        /// Callback given to each preview widget for mouse down, move and up during a drag, plus
        /// RevertToByType. Down selects the widget for colour editing, Move tracks which other
        /// preview lies under the dragged one's centre, and Up snaps the widget back to startLoc
        /// and copies its colours onto that target. The Default preview can be dragged as a source
        /// but can't be chosen by mouse down or dropped onto.
        /// </summary>
        public void widgetMouseDragEventNotify(SensorWidget sw, MouseEventArgs e, 
            Point startLoc, WidgetMouseDragEventType wmet)
        {
            // Search by reference; stays -1 if sw is not among the current previews.
            int iMoveWidget = -1;
            for (int i = 0;i < colorWidgets.Length;i++)
                if (sw == colorWidgets[i])
                {
                    iMoveWidget = i;
                    break;
                }

            if (wmet == WidgetMouseDragEventType.RevertToByType)
            {
                // Math.Max falls back to the first preview when the sender isn't found, so the
                // picker has a widget to read. The flag stops colorPicker_ColorChanged from
                // treating this reload as a user edit and turning the widget into an individual
                // scheme.
                iSelectedColorWidget = Math.Max(0, iMoveWidget);
                ignoreSetIndividualDuringColorChanged = true;
                try
                {
                    colorPicker.ActiveColor = colorPicker.InitialColor = widgetColor;
                }
                finally
                {
                    ignoreSetIndividualDuringColorChanged = false;
                }
            }
            else
            {
                // Only left-button drags move colours; other buttons are ignored for down, move
                // and up alike.
                if (e.Button != MouseButtons.Left) return;
                // The target is judged by the dragged widget's centre, not the cursor: a 100 by 40
                // widget at (20, 60) tests the point (70, 80). The dragged widget itself is
                // skipped because it always contains its own centre.
                int mx = sw.Left + sw.Width / 2;
                int my = sw.Top + sw.Height / 2;
                int iOverWidget = -1;
                for (int i = 0;i < colorWidgets.Length;i++)
                    if (iMoveWidget != i && colorWidgets[i].Bounds.Contains(mx, my))
                    {
                        iOverWidget = i;
                        break;
                    }

                switch (wmet)
                {
                    case WidgetMouseDragEventType.Up:
                        Cursor.Current = Cursors.Default;
                        // Passing -1 clears the red drop outline.
                        iDropColorWidget = UpdateSelectionRectangles(iDropColorWidget, -1);                       

                        // put the widget back where it started
                        //
                        sw.Location = startLoc;

                        // No target, or the Default preview, means there is nothing to drop onto.
                        if (iOverWidget < 0 || iOverWidget == colorWidgets.Length - 1)
                            return;

                        // drop this widget's colors onto the target widget
                        //
                        if (radByType.Checked)
                        {
                            // In by-type mode preview i uses sensorTypeColorSchemes[i] itself, so
                            // copying into it changes the whole type; each live widget of that
                            // sensor type is then repainted.
                            galdeRexConfig.sensorTypeColorSchemes[iOverWidget].CopyColors(sw.colorScheme);
                            colorWidgets[iOverWidget].Invalidate();

                            for (int i = 0; i < galdeRexConfig.sensorsMonitored.Count; i++)
                                if (galdeRexConfig.sensorsMonitored[i].sType == colorWidgets[iOverWidget].sType)
                                    galdeRexConfig.sensorsMonitored[i].Invalidate();
                        }
                        else
                            setSchemeToIndividual(iOverWidget, sw.colorScheme);
                        break;

                    case WidgetMouseDragEventType.Move:
                        // Default is not a valid target, so it is treated as none and shows the No
                        // cursor.
                        if (iOverWidget == colorWidgets.Length - 1)
                            iOverWidget = -1;
                        Cursor.Current = iOverWidget < 0 ? Cursors.No : Cursors.Default;
                        iDropColorWidget = UpdateSelectionRectangles(iDropColorWidget, iOverWidget);
                        break;

                    case WidgetMouseDragEventType.Down:
                        // Pressing the already selected preview, or the Default one, leaves the
                        // selection and picker as they are.
                        if (iSelectedColorWidget == iMoveWidget || iMoveWidget == colorWidgets.Length - 1) return;
                        iSelectedColorWidget = UpdateSelectionRectangles(iSelectedColorWidget, iMoveWidget);
                        ignoreSetIndividualDuringColorChanged = true;
                        try
                        {
                            colorPicker.ActiveColor = colorPicker.InitialColor = widgetColor;
                        }
                        finally
                        {
                            ignoreSetIndividualDuringColorChanged = false;
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Moves an outline from one preview to another by invalidating the old and new rectangles,
        /// grown 3 px more so the edges of the 2 px pens repaint, and returns the new index for the
        /// caller to store; pnlWidgets_Paint draws from that stored field. A -1 on either side
        /// means no outline there.
        /// </summary>
        private int UpdateSelectionRectangles(int iSelectionOld, int iSelectionNew)
        {
            if (iSelectionOld == iSelectionNew) return iSelectionNew;

            if (iSelectionOld >= 0)
            {
                Rectangle r = selectRects[iSelectionOld];
                r.Inflate(3, 3);
                pnlWidgets.Invalidate(r);
            }

            if (iSelectionNew >= 0)
            {
                Rectangle r = selectRects[iSelectionNew];
                r.Inflate(3, 3);
                pnlWidgets.Invalidate(r);
            }

            return iSelectionNew;
        }

        /// <summary>
        /// Gives the target preview a fresh scheme marked byType = false with copied colours, and
        /// hands the same object to the matching live widget, so later picker edits reach both. It
        /// indexes sensorsMonitored with the preview index, which only lines up in individual mode,
        /// where preview i was built from sensor i.
        /// </summary>
        private void setSchemeToIndividual(int iTargetWidget, SensorWidgetColorScheme cScheme)
        {
            // byType becomes false and type's scheme is copied from the given one
            SensorWidget tw = colorWidgets[iTargetWidget];
            tw.colorScheme = new SensorWidgetColorScheme();   // so as not to clobber the type's scheme!
            tw.colorScheme.byType = false;
            tw.colorScheme.CopyColors(cScheme);
            tw.Invalidate();

            galdeRexConfig.sensorsMonitored[iTargetWidget].colorScheme = tw.colorScheme;
            galdeRexConfig.sensorsMonitored[iTargetWidget].Invalidate();
        }

        /// <summary>
        /// Fixed sample reading per sensor type for the by-type previews; types not listed get a
        /// placeholder.
        /// </summary>
        private string SampleValueString(SensorType st)
        {
            string s;
            switch (st)
            {
                case SensorType.Voltage: s = "3.300 v"; break;
                case SensorType.Clock: s = "1,750 MHz"; break;
                case SensorType.Temperature: s = "48.2 °C"; break;
                case SensorType.Load: s = "52.1 %"; break;
                case SensorType.Fan: s = "893 rpm"; break;
                case SensorType.Flow: s = "3.4 L/h"; break;
                case SensorType.Control: s = "52.1 %"; break;
                case SensorType.Level: s = "52.1 %"; break;
                case SensorType.Data: s = "12.1 GB"; break;
                case SensorType.SmallData: s = "1,200 MB"; break;
                case SensorType.Power: s = "4.3 W"; break;
                default: s = "????"; break;
            }
            return s;
        }

        /// <summary>
        /// Rebuilds sensorsMonitored in the list's current row order from each row's Tag, then
        /// refreshes the threshold boxes and asks the owner to re-lay out. Afterwards row i and
        /// sensorsMonitored[i] are the same sensor, which other handlers need because they index
        /// both by the same i.
        /// </summary>
        private void UpdateConfigAndReDisplaySensorWidgets()
        {
            for (int i = 0; i < galdeRexConfig.sensorsMonitored.Count; i++)
                galdeRexConfig.sensorsMonitored[i] = lvConfig.Items[i].Tag as SensorWidget;
            // Called directly so txtMin and txtMax show the sensor now at the selected index,
            // which may be a different sensor after the move.
            lvConfig_SelectedIndexChanged(lvConfig, EventArgs.Empty);
            PositionAndDisplayWidgets();
        }

        /// <summary>
        /// Empty text for an unset threshold; otherwise ohmdt formats it with units for the list
        /// columns.
        /// </summary>
        private string nullableValueStringWithUnits(SensorType type, float? aValue)
        {
            if (!aValue.HasValue)
                return "";
            return ohmdt.getValueString(type, aValue);
        }
        /// <summary>
        /// Same, but with the per-type number format and no units, for the editable threshold
        /// boxes.
        /// </summary>
        private string nullableValueStringWithoutUnits(SensorType type, float? aValue)
        {
            if (!aValue.HasValue)
                return "";
            return aValue.Value.ToString(ohmdt.sensorFormats[(int)type]);
        }

        private void SetArrangeRadButtonChecked()
        {
            // Setting Checked fires the layout handlers, which return early because wLayout
            // already matches.
            switch(galdeRexConfig.wLayout)
            {
                case WidgetsLayoutType.Horizontal: radHoriz.Checked = true; break;
                case WidgetsLayoutType.Vertical:   radVert.Checked = true; break;
                case WidgetsLayoutType.Block:      radBlock.Checked = true; break;
                case WidgetsLayoutType.Manual:     radManual.Checked = true; break;
            }
        }

        private void SwapSensors(int i)
        {
            // Swaps row i with the selected row. A list item can't occupy two slots, so the
            // selected row is cloned into slot i first and the saved original of row i then takes
            // the selected slot.
            ListViewItem item = lvConfig.Items[i];

            // clone the given item into the currently selected item's location
            //
            lvConfig.Items[i] = (ListViewItem)lvConfig.Items[selIndexConfig].Clone();

            // move the displaced item up to the former location of the focus item
            //
            lvConfig.Items[selIndexConfig] = item;

            // select the new item in its new location
            //
            lvConfig.Items[i].Selected = true;

            UpdateConfigAndReDisplaySensorWidgets();
        }

        private void MoveSensor(int i)
        {
            // Removing the row shifts later rows up one, so i counts positions after removal: with
            // five rows, moving row 1 to i = 3 leaves it fourth.
            ListViewItem item = lvConfig.Items[selIndexConfig];
            item.Remove();
            lvConfig.Items.Insert(i, item);
            lvConfig.Items[i].Selected = true;

            UpdateConfigAndReDisplaySensorWidgets();
        }

        /// <summary>
        /// Blank means no threshold and passes; text that Convert.ToSingle rejects shows an error
        /// and returns false, which the Validating handlers turn into e.Cancel to keep focus in the
        /// box.
        /// </summary>
        private bool ValidateMinMax(TextBox tb)
        {
            bool bErrIsHere = false;
            string tbValue = tb.Text.Trim();
            if (tbValue == "") return true;

            float fValue = -1;
            try { fValue = Convert.ToSingle(tb.Text); }
            catch { bErrIsHere = true; }
            if (bErrIsHere)
            {
                MessageBox.Show("Both alarm Min and Max values must be a blank string, " +
                    "or a valid floating point number.", "Min/Max Entry Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void PositionOkCancelButtons()
        {
            // position OK and Cancel in pnlButtons
            //
            int pw = pnlButtons.Width;
            // Centres OK and Cancel with one button width between them, assuming both share
            // btnOk's width: a 762 px panel and 75 px buttons give r = (762 - 225) / 2 = 268, so
            // OK spans 268 to 343 and Cancel starts at 418.
            int pb = btnOk.Width;
            int r = (pw - 3 * pb) / 2;  // whatever is left over after two buttons plus one button space is split into two left and right
            btnOk.Left = r;
            btnCancel.Left = r + 2 * pb;
        }

        private void SetDockTypeButtonColors()
        {
            // Paints all dock buttons black and then the current DockType's button red, which
            // relies on btnsDockType being indexed by enum value.
            for (int i = 0; i < btnsDockType.Length; i++)
                btnsDockType[i].ForeColor = Color.Black;

            btnsDockType[(int)galdeRexConfig.DockType].ForeColor = Color.Red;
        }

        private void MoveItem(int iFrom, int iTo)
        {
            // Dropping a row on itself changes nothing.
            if (iFrom == iTo) return;

            // Batching the update keeps the list from repainting between removal and insertion.
            // Indices shift as in MoveSensor: with rows A B C D, dropping A on C gives B C A D,
            // while dropping D on B gives A D B C.
            lvConfig.BeginUpdate();
            // remove the dragged item
            //
            ListViewItem item = lvConfig.Items[iFrom];
            item.Remove();

            // insert the dragged item at the index of the item on which it is dropped
            //
            lvConfig.Items.Insert(iTo, item);

            // select the dragged item in its new location
            //
            lvConfig.Items[iTo].Selected = true;
            lvConfig.EndUpdate();

            UpdateConfigAndReDisplaySensorWidgets();
        }

        private void SuspendSorter()
        {
            // Raised when a row is dropped by hand; RestoreSorter clears it again on column click
            // and on reset order.
            lvisc.Suspend = true;
        }

        private void RestoreSorter()
        {
            lvisc.Suspend = false;
        }

        public void PlaySound()
        {
            // Starts looping the resource named after the selected SoundType with underscores
            // removed and lower-cased, so a member named Alarm_One would load resource alarmone.
            // Nothing happens if a player already exists or none is selected, so KillPlayer has to
            // run before another sound can start.
            SoundType st = (SoundType)cmboSound.SelectedIndex;
            if (Player == null && st != SoundType.none)
            {
                string res = st.ToString().Replace("_", "").ToLower();
                Player = new SoundPlayer(Properties.Resources.ResourceManager.GetStream(res));

                Player.PlayLooping();
            }
        }

        private void KillPlayer()
        {
            // Stops, disposes and clears the player, so btnTest_Click and PlaySound see that
            // nothing is playing.
            if (Player != null)
            {
                Player.Stop();
                Player.Dispose();
                Player = null;
            }
        }

        private void lvConfig_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The ListView itself is the drag data; the drop handler reads the selection rather
            // than the dragged item, which works because MultiSelect is off.
            if (lvConfig.SelectedIndices.Count > 0)
                DoDragDrop(lvConfig, DragDropEffects.Move);
        }

        private void lvConfig_DragOver(object sender, DragEventArgs e)
        {
            // Only drags carrying lvConfig itself are accepted; anything else shows the no-drop
            // cursor.
            if (e.Data.GetDataPresent(typeof(ListView)))
            {
                ListView lv = (ListView)e.Data.GetData(typeof(ListView));
                if (lv == lvConfig) e.Effect = e.AllowedEffect;
                else e.Effect = DragDropEffects.None;
            }
            else e.Effect = DragDropEffects.None;
        }

        private void lvConfig_DragDrop(object sender, DragEventArgs e)
        {
            // Return if the items are not selected in lvConfig.
            if (e.Data.GetDataPresent(typeof(ListView)))
            {
                // Converts the screen drop point to list coordinates and moves the selected row to
                // the row beneath it; a drop on empty space below the last row does nothing
                // because GetItemAt returns null.
                ListView lv = (ListView)e.Data.GetData(typeof(ListView));
                if (lv == lvConfig && e.Effect == DragDropEffects.Move)
                {
                    SuspendSorter();
                    Point cp = lvConfig.PointToClient(new Point(e.X, e.Y));

                    ListViewItem dropItem = lvConfig.GetItemAt(cp.X, cp.Y);
                    if (dropItem != null && lvConfig.SelectedIndices.Count > 0)
                        MoveItem(lvConfig.SelectedIndices[0], dropItem.Index);
                }
            }
        }

        private void Lvisc_AfterSort(object sender, ColumnClickEventArgs e)
        {
            // Every sort writes the sorted row order back into the config.
            UpdateConfigAndReDisplaySensorWidgets();
        }

        // show live updating data
        //
        private void ohmdt_UpdateSensors(object sender, EventArgs e)
        {
            // Runs on each data tree update and copies value, min and max text from
            // sensorsMonitored[i] into row i, columns 3 to 5. In individual mode it also refreshes
            // the previews and copies alarm counts; the index check skips the trailing Default
            // preview, which has no sensor.
            for (int i = 0; i < galdeRexConfig.sensorsMonitored.Count; i++)
            {
                SensorWidget w = galdeRexConfig.sensorsMonitored[i];
                
                lvConfig.Items[i].SubItems[3].Text = w.stValue;
                lvConfig.Items[i].SubItems[4].Text = w.stMin;
                lvConfig.Items[i].SubItems[5].Text = w.stMax;
            }

            if (radIndividual.Checked)
            {
                for (int i = 0; i < colorWidgets.Length; i++)
                {
                    colorWidgets[i].UpdateWidget();

                    if (i < galdeRexConfig.sensorsMonitored.Count)
                    {
                        colorWidgets[i].numAlarmEventsCurrent = galdeRexConfig.sensorsMonitored[i].numAlarmEventsCurrent;
                        colorWidgets[i].numAlarmEventsPast = galdeRexConfig.sensorsMonitored[i].numAlarmEventsPast;
                    }
                }
            }
        }

        private void radHoriz_CheckedChanged(object sender, EventArgs e)
        {
            // Fires both for the radio being checked and for the one being unchecked; only the
            // newly checked one acts, and not when the config already has this layout, as happens
            // while the constructor loads it.
            if (!radHoriz.Checked || galdeRexConfig.wLayout == WidgetsLayoutType.Horizontal) return;

            lblColsRows.Text = "Rows";
            txtColsRows.Visible = lblColsRows.Visible = true;
            galdeRexConfig.wLayout = WidgetsLayoutType.Horizontal;

            PositionAndDisplayWidgets();
        }

        private void radVert_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard as the horizontal handler, with the box relabelled for columns.
            if (!radVert.Checked || galdeRexConfig.wLayout == WidgetsLayoutType.Vertical) return;

            lblColsRows.Text = "Columns";
            txtColsRows.Visible = lblColsRows.Visible = true;
            galdeRexConfig.wLayout = WidgetsLayoutType.Vertical;

            PositionAndDisplayWidgets();
        }

        private void radBlock_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecked events and the already-selected layout are ignored, as in the other layout
            // handlers.
            if (!radBlock.Checked) return;
            if (galdeRexConfig.wLayout == WidgetsLayoutType.Block) return;

            // no room for rows or cols when using block
            //
            txtColsRows.Visible = lblColsRows.Visible = false;
            galdeRexConfig.wLayout = WidgetsLayoutType.Block;

            PositionAndDisplayWidgets();
        }

        private void radManual_CheckedChanged(object sender, EventArgs e)
        {
            if (!radManual.Checked) return;
            if (galdeRexConfig.wLayout == WidgetsLayoutType.Manual) return;

            txtColsRows.Visible = lblColsRows.Visible = false;
            // Manual placement also has no rows or columns count, so the box is hidden.
            galdeRexConfig.wLayout = WidgetsLayoutType.Manual;
            
            PositionAndDisplayWidgets();
        }

        private void txtColsRows_Validating(object sender, CancelEventArgs e)
        {
            // Accepts a whole number from 1 up to the number of monitored sensors; with 6 sensors,
            // 0 and 7 are both rejected and e.Cancel keeps focus in the box. With no monitored
            // sensors no value passes.
            bool bHasError = false;
            int i = -1;
            try { i = Convert.ToInt32(txtColsRows.Text); }
            catch { bHasError = true; }

            bHasError = bHasError || (i < 1) || (i > galdeRexConfig.sensorsMonitored.Count);
            if (bHasError)
            {
                MessageBox.Show("The " + (radHoriz.Checked ? "row" : "column") +
                    " count must be between 1 and " + galdeRexConfig.sensorsMonitored.Count.ToString() + ".",
                    "Align Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
            else
            {
                galdeRexConfig.ColsRows = i;   
                PositionAndDisplayWidgets();
            }
        }

        /// <summary>
        /// Index of the last selected row; it keeps its value when the selection is cleared,
        /// because the handler returns early on an empty selection, and it stays -1 until a row is
        /// first selected.
        /// </summary>
        private int selIndexConfig = -1;
        private void lvConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvConfig.SelectedIndices.Count == 0) return;
            
            selIndexConfig = lvConfig.SelectedIndices[0];
            SensorWidget w = galdeRexConfig.sensorsMonitored[selIndexConfig];
            // Threshold boxes and units label follow the selected sensor so Set Min / Max edits
            // that sensor.
            txtMin.Text = nullableValueStringWithoutUnits(w.sType, w.alarmMin);
            txtMax.Text = nullableValueStringWithoutUnits(w.sType, w.alarmMax);
            lblUnits.Text = ohmdt.sensorUnits[(int)w.sType];
        }

        private void lvConfig_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // This does not allow for blank names, and ensures that new display names are unique.
            //
            if (e.Label == null) return;
            // A null label means the edit ended without a change, so there is nothing to check.
            string s = e.Label.Trim();
            if (s == "")
            {
                MessageBox.Show("A blank Display Name is not acceptable.", "Edit Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.CancelEdit = true;
            }
            else
            {
                List<int> iMatches = new List<int>();
                // Compares against every other row, ignoring case under the current culture, so
                // cpu clashes with CPU; the edited row is skipped through selIndexConfig, taken to
                // be the row being edited.
                for (int i = 0; i < lvConfig.Items.Count; i++)
                    if (i != selIndexConfig &&
                        string.Equals(lvConfig.Items[i].Text, s, StringComparison.CurrentCultureIgnoreCase))
                        iMatches.Add(i);

                string matchList = "";
                if (iMatches.Count > 0)
                {
                    matchList = "The entered Display Name is duplicated in item";
                    matchList += (iMatches.Count > 1) ? "s " : " ";
                    // Builds a readable list of zero-based row indices: matches 2, 5 and 7 read as
                    // items 2, 5 and 7, with a comma between earlier entries and and before the
                    // last.
                    for (int i = 0; i < iMatches.Count; i++)
                    {
                        if (i > 0) 
                            matchList += (i < iMatches.Count - 1) ? ", " : " and ";

                        matchList += iMatches[i].ToString();
                    }

                    if (DialogResult.OK != MessageBox.Show(matchList + "\n\r\n\rAccept duplicate?", 
                        "Edit Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error))
                    {
                        e.CancelEdit = true;
                        return;
                    }
                }

                // The trimmed name goes into the config; when trimming changed it, the row text is
                // set here and the list's own edit is cancelled.
                galdeRexConfig.sensorsMonitored[selIndexConfig].DisplayName = s;
                if (s != e.Label) 
                    lvConfig.Items[selIndexConfig].Text = s;
                e.CancelEdit = s != e.Label;    // else the list takes the untrimmed label after this handler

                PositionAndDisplayWidgets();
            }
        }

        private void txtMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Skipped with no selected sensor or an empty box; this only checks the text parses,
            // and the threshold is stored only when Set Min / Max is clicked.
            if (selIndexConfig < 0 || txtMin.Text == "") return;
            e.Cancel = !ValidateMinMax(txtMin);
        }
      
        private void txtMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (selIndexConfig < 0 || txtMax.Text == "") return;
            e.Cancel = !ValidateMinMax(txtMax);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form; the config already holds the
            // changes made by the handlers.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        
        private void ConfigureSensorsForm_Resize(object sender, EventArgs e)
        {
            // Keeps OK and Cancel centred as the form resizes.
            PositionOkCancelButtons();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // Toggles a looping test sound; the sound combo is locked while it plays so the choice
            // can't change under a running player.
            if (Player != null)
            {
                KillPlayer();
                cmboSound.Enabled = true;
                btnTest.Text = "Test";
            }
            else
            {
                cmboSound.Enabled = false;
                PlaySound();
                btnTest.Text = "Stop Test";
            }
        }

        private void ConfigureSensorsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops any test sound and detaches from ohmdt's update event; removing a fresh
            // delegate works because delegates compare by target and method. Otherwise later
            // updates would still call into this form.
            KillPlayer();
            ohmdt.UpdateSensors -= new EventHandler(ohmdt_UpdateSensors);
        }

        private void btnsDockType_Click(object sender, EventArgs e)
        {
            // All ten dock buttons share this handler; the sender's position in btnsDockType is
            // taken as the ProbeDockType value.
            for (int i = 0; i < btnsDockType.Length; i++)
                if (btnsDockType[i] == sender)
                {
                    galdeRexConfig.DockType = (ProbeDockType)i;
                    SetDockTypeButtonColors();
                    break;
                }
        }

        /// <summary>
        /// Rejects blank, non-integer and non-positive text. Values from 1 to 999 ms pass only if
        /// the user answers Yes: 500 prompts, 1000 passes silently. e.Cancel keeps focus in the
        /// box.
        /// </summary>
        private void ValidateTimerInterval(object sender, CancelEventArgs e)
        {
            if (!(sender is TextBox)) return;
            TextBox tb = sender as TextBox;

            bool bHasError = false;
            string s = tb.Text.Trim();
            int i = 0;
            if (s == "")
            {
                bHasError = true;
            }
            else
            {
                try
                {
                    i = Convert.ToInt32(tb.Text);
                    bHasError = i <= 0;
                }
                catch { bHasError = true; }
            }

            if (bHasError)
            {
                MessageBox.Show("The timer interval must be a valid integer number > 0.", "Timer Interval Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            else if (i < 1000)
            {
                e.Cancel = !(DialogResult.Yes == MessageBox.Show("Are you sure you want a timer interval less than 1 second?",
                    "Timer Interval???", MessageBoxButtons.YesNo, MessageBoxIcon.Question));
            }
        }   

        private void txtInterval_Validating(object sender, CancelEventArgs e)
        {
            ValidateTimerInterval(sender, e);

            if (!e.Cancel)
            {
                // Applies the interval to the live timer as soon as it is valid; the text is
                // parsed again because the validator doesn't return the number.
                ohmdt.timer.Interval = Convert.ToInt32(txtInterval.Text);
            }
        }

        /// <summary>
        /// Like the timer check, but zero is allowed and there is no confirmation step.
        /// </summary>
        private void ValidateDelayInterval(object sender, CancelEventArgs e)
        {
            if (!(sender is TextBox)) return;
            TextBox tb = sender as TextBox;

            bool bHasError = false;
            string s = tb.Text.Trim();
            if (s == "")
            {
                bHasError = true;
            }
            else
            {
                try
                {
                    int i = Convert.ToInt32(tb.Text);
                    bHasError = i < 0;
                }
                catch { bHasError = true; }
            }

            if (bHasError)
            {
                MessageBox.Show("The False Alarm Delay interval must be a valid integer number ≥ 0.", "Delay Interval Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                e.Cancel = true;
                return;
            }
        }

        private void txtFalseDelay_Validating(object sender, CancelEventArgs e)
        {
            ValidateDelayInterval(sender, e);

            if (!e.Cancel)
            {
                // Turns the millisecond text back into seconds: 1500 becomes 1.5.
                galdeRexConfig.falseAlarmDelay = Convert.ToDouble(txtFalseDelay.Text) / 1000.0;
            }
        }

        private void btnResetOrder_Click(object sender, EventArgs e)
        {
            // Clears the Suspend flag and sorts on column -1, which the comparer treats as
            // original tree order; Lvisc_AfterSort then writes that order into the config.
            RestoreSorter();
            lvisc.DoSort(-1);
        }

        private void lvConfig_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clears the Suspend flag a drop may have set.
            RestoreSorter();
        }

        private void cmboSound_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index maps straight to SoundType; Test is disabled for index 0, the first
            // SoundType member.
            galdeRexConfig.soundType = (SoundType)cmboSound.SelectedIndex;

            btnTest.Enabled = cmboSound.SelectedIndex > 0;
        }

        private void btnSetMinMax_Click(object sender, EventArgs e)
        {
            // Commits both boxes to the selected sensor: blank clears a threshold to null, other
            // text is parsed, and alarm columns 6 and 7 are redrawn with units. Parsing relies on
            // the Validating handlers having rejected bad text before the click.
            if (selIndexConfig < 0) return;

            string s = txtMin.Text.Trim();
            if (s.Length > 0)
                galdeRexConfig.sensorsMonitored[selIndexConfig].alarmMin = Convert.ToSingle(s);
            else
                galdeRexConfig.sensorsMonitored[selIndexConfig].alarmMin = null;
            lvConfig.Items[selIndexConfig].SubItems[6].Text = 
                nullableValueStringWithUnits(galdeRexConfig.sensorsMonitored[selIndexConfig].sType,
                galdeRexConfig.sensorsMonitored[selIndexConfig].alarmMin);

            s = txtMax.Text.Trim();
            if (s.Length > 0)
                galdeRexConfig.sensorsMonitored[selIndexConfig].alarmMax = Convert.ToSingle(s);
            else
                galdeRexConfig.sensorsMonitored[selIndexConfig].alarmMax = null;
            lvConfig.Items[selIndexConfig].SubItems[7].Text = 
                nullableValueStringWithUnits(galdeRexConfig.sensorsMonitored[selIndexConfig].sType,
                galdeRexConfig.sensorsMonitored[selIndexConfig].alarmMax);
        }

        /// <summary>
        /// Raised while code, not the user, loads the picker, so the colour handler won't split a
        /// widget off into an individual scheme.
        /// </summary>
        bool ignoreSetIndividualDuringColorChanged = false;
        private void colorPicker_ColorChanged(ColorPicker picker)
        {
            // In individual mode, the first user edit of a preview still sharing its type's scheme
            // gives it an own copy before the colour is written, so the other sensors of that type
            // keep their colours. The picked colour then goes to whichever part the colour radios
            // select.
            if (!radByType.Checked && !ignoreSetIndividualDuringColorChanged && 
                iSelectedColorWidget >= 0 && colorWidgets[iSelectedColorWidget].colorScheme.byType)
                setSchemeToIndividual(iSelectedColorWidget, colorWidgets[iSelectedColorWidget].colorScheme);

            widgetColor = picker.ActiveColor;
        }

        private void radColor_CheckChanged(object sender, EventArgs e)
        {
            // Switching which part is edited reloads the picker with that part's current colour.
            colorPicker.ActiveColor = colorPicker.InitialColor = widgetColor;
        }

        private void pnlWidgets_Paint(object sender, PaintEventArgs e)
        {
            // Outlines are drawn on the panel itself, beneath its child widgets, which is why
            // selectRects reach 3 px beyond each preview's bounds.
            if (iSelectedColorWidget >= 0) 
                    e.Graphics.DrawRectangle(selectionPen, selectRects[iSelectedColorWidget]);
            if (iDropColorWidget >= 0) 
                    e.Graphics.DrawRectangle(dropPen, selectRects[iDropColorWidget]);
        }

        private void radByType_CheckedChanged(object sender, EventArgs e)
        {
            // radIndividual has no handler of its own; since the two radios form a group, this one
            // fires whichever is chosen, and rebuilds the previews for the new mode.
            setupColorWidgets();
        }

        private void fontPicker_SelectedFontChanged(FontPicker picker)
        {
            // The new font goes into the config and the owner re-lays out the widgets.
            galdeRexConfig.Font = picker.SelectedFont;
            PositionAndDisplayWidgets();
        }

        private void radMiniPos_Click(object sender, EventArgs e)
        {
            if (!(sender is RadioButton)) return;
            RadioButton rb = sender as RadioButton;
            // Click also fires on an already checked button; each radio's Tag holds its
            // MiniControlPosition value as text, from 0 for None to 3 for Bottom.
            if (!rb.Checked) return;

            galdeRexConfig.miniControlPosition = (MiniControlPosition)Convert.ToInt32(rb.Tag as string);
        }

        private void chkLogFalseAlarms_CheckedChanged(object sender, EventArgs e)
        {
            galdeRexConfig.logFalseAlarms = chkLogFalseAlarms.Checked;
        }

        private void tabControl_TabIndexChanged(object sender, EventArgs e)
        {
            if (tabControl.SelectedTab == tabColors) setupColorWidgets();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilding on entering the Colors tab makes the previews reflect sensors and schemes
            // changed on the other tabs.
            if (tabControl.SelectedTab == tabColors) setupColorWidgets();
        }

        private Color widgetColor
        {
            get
            {
                // Reads or writes the colour for the part of the selected preview's scheme chosen
                // by the four colour radios; with no selection it reads black and ignores writes.
                // After a write the preview repaints and, unless it is Default, each live widget
                // of the same sensor type repaints, since those may share the edited scheme
                // object.
                if(iSelectedColorWidget < 0) return System.Drawing.Color.Black;

                if(radColorNameFont.Checked)
                    return colorWidgets[iSelectedColorWidget].colorScheme.NameFontColor;
                else if(radColorNameBack.Checked)
                    return colorWidgets[iSelectedColorWidget].colorScheme.NameBackgroundColor;
                else if(radColorValueFont.Checked)
                    return colorWidgets[iSelectedColorWidget].colorScheme.ValueFontColor;
                else return colorWidgets[iSelectedColorWidget].colorScheme.ValueBackgroundColor;
            }
            set
            {
                if (iSelectedColorWidget < 0) return;

                if (radColorNameFont.Checked)
                    colorWidgets[iSelectedColorWidget].colorScheme.NameFontColor = value;
                else if (radColorNameBack.Checked)
                    colorWidgets[iSelectedColorWidget].colorScheme.NameBackgroundColor = value;
                else if (radColorValueFont.Checked)
                    colorWidgets[iSelectedColorWidget].colorScheme.ValueFontColor = value;
                else if (radColorValueBack.Checked)
                    colorWidgets[iSelectedColorWidget].colorScheme.ValueBackgroundColor = value;
                
                colorWidgets[iSelectedColorWidget].Invalidate();

                // update real sensor widgets only if we're changing a type widget
                //
                if (iSelectedColorWidget == colorWidgets.Length - 1) return;

                for (int i = 0; i < galdeRexConfig.sensorsMonitored.Count; i++)
                    if (galdeRexConfig.sensorsMonitored[i].sType == 
                        colorWidgets[iSelectedColorWidget].sType)
                        galdeRexConfig.sensorsMonitored[i].Invalidate();
            }
        }

        /// <summary>
        /// Disposes the old previews and rebuilds them for the current mode; the selection is reset
        /// first because old indices no longer apply, and layout is suspended so adding many
        /// controls causes one layout pass.
        /// </summary>
        private void setupColorWidgets()
        {
            // layout color widgets for testing
            //
            pnlWidgets.SuspendLayout();

            iSelectedColorWidget = -1;

            if (colorWidgets != null)
            {
                for (int i = 0; i < colorWidgets.Length; i++)
                    colorWidgets[i].Dispose();
                colorWidgets = null;
            }

            if (radByType.Checked) setupColorWidgetsByType();
            else setupColorWidgetsIndividually();
            
            pnlWidgets.ResumeLayout();
            pnlWidgets.Invalidate();
        }

        /// <summary>
        /// Creates a preview wired to widgetMouseDragEventNotify that shares the given scheme
        /// object rather than a copy, at 12 points in the widget's font family and auto-sized so
        /// the caller can measure it.
        /// </summary>
        private SensorWidget InitializeColorWidget(ohmSensor ohms, SensorWidgetColorScheme swcs)
        {
            SensorWidget sw = new SensorWidget(galdeRexConfig,
                widgetMouseDragEventNotify, ohms);
            sw.colorScheme = swcs;
            sw.mousePassThrough = false;
            sw.Font = new Font(sw.Font.FontFamily, 12, sw.Font.Style);
            sw.AutoSizeWandH = true;

            return sw;
        }
        private void setupColorWidgetsIndividually()
        {
            // One preview per monitored sensor in list order, each sharing that sensor's scheme
            // object, plus a trailing Default preview with a fresh scheme; the largest width and
            // height are tracked so all previews can be made that size.
            List<SensorWidget> swl = galdeRexConfig.sensorsMonitored;

            colorWidgets = new SensorWidget[swl.Count + 1];
            selectRects = new Rectangle[swl.Count + 1];
            int maxWidth = 0, maxHeight = 0;

           for(int i = 0;i < swl.Count;i++)
            {
                colorWidgets[i] = InitializeColorWidget(swl[i].ohms, swl[i].colorScheme);
                colorWidgets[i].Tag = swl[i];
                colorWidgets[i].setColorWidgetContextMenu();
                maxWidth = Math.Max(maxWidth, colorWidgets[i].Width);
                maxHeight = Math.Max(maxHeight, colorWidgets[i].Height);
            }

            // place a widget for Default
            //
            ohmSensor ohms = new ohmSensor();
            ohms.Name = "Default";
            ohms.stValue = "12,345";

            colorWidgets[swl.Count] =
                InitializeColorWidget(ohms, new SensorWidgetColorScheme());
            maxWidth = Math.Max(maxWidth, colorWidgets[swl.Count].Width);
            maxHeight = Math.Max(maxHeight, colorWidgets[swl.Count].Height);

            // lay out widgets in columns below lblConfig in pnlWidgets
            //
            PositionColorWidgets(maxWidth, maxHeight);
        }

        private void setupColorWidgetsByType()
        {
            // One preview per SensorType value from 0 to the last, plus Default, so n + 2 slots: a
            // last value of 11 would give 13 previews with Default at index 12. Preview i uses
            // sensorTypeColorSchemes[i] directly, so that array must be ordered by type value with
            // the Default scheme last and at least this long.
            SensorType maxst = Enum.GetValues(typeof(SensorType)).Cast<SensorType>().Last();
            int n = (int)maxst;
            colorWidgets = new SensorWidget[n + 2];
            selectRects = new Rectangle[n + 2];
            int maxWidth = 0, maxHeight = 0;
            for (int i = 0; i < colorWidgets.Length; i++)
            {
                ohmSensor ohms = new ohmSensor();
                if (i < colorWidgets.Length - 1)
                {
                    ohms.sType = (SensorType)i;
                    ohms.Name = ohms.sType.ToString();
                    ohms.stValue = SampleValueString(ohms.sType);
                }
                else
                {
                    ohms.Name = "Default";
                    ohms.stValue = "12,345";
                }

                colorWidgets[i] = InitializeColorWidget(ohms, galdeRexConfig.sensorTypeColorSchemes[i]);
                maxWidth = Math.Max(maxWidth, colorWidgets[i].Width);
                maxHeight = Math.Max(maxHeight, colorWidgets[i].Height);
            }

            // lay out widgets in columns below lblConfig in pnlWidgets
            //
            PositionColorWidgets(maxWidth, maxHeight);
        }

        /// <summary>
        /// Sizes every preview to the largest and stacks them in columns from one label height
        /// below lblConfig; a widget that would end below the colour picker's bottom edge starts
        /// the next column. The gap is a quarter of the height, so with maxH 40 the gap is 10 and
        /// rows step 50 px.
        /// </summary>
        private void PositionColorWidgets(int maxW, int maxH)
        {
            int c = 0, r = 0;
            int sep = maxH / 4;
            // With lblConfig at y 8 and 16 px tall, its bottom is 24 and the first row starts at
            // 40.
            int cLeft = lblConfig.Left, cTop = lblConfig.Bottom + lblConfig.Height;
            for (int i = 0; i < colorWidgets.Length; i++)
            {
                SensorWidget w = colorWidgets[i];

                w.Height = maxH;
                w.Width = maxW;
                w.AutoSizeWandH = false;
                w.Left = cLeft + c * (maxW + sep);
                w.Top = cTop + r * (maxH + sep);
                if (w.Bottom > colorPicker.Bottom)
                {
                    // The overflowing widget becomes row 0 of the next column, and the following
                    // widget goes to row 1.
                    r = 0; c++;
                    w.Left = cLeft + c * (maxW + sep);
                    w.Top = cTop + r * (maxH + sep);
                    r++;
                }
                else
                    r++;

                // Rectangles are taken after the final position is known, so the outlines sit
                // around where the widget ends up.
                selectRects[i] = new Rectangle(w.Location, w.Size);
                selectRects[i].Inflate(3, 3);

                pnlWidgets.Controls.Add(w);
            }
        }

        private IContainer components = null;

        private TabControl tabControl;
        private TabPage tabArrangeAndAlarms;
        private Panel panel2;
        private TextBox txtMax;
        private TextBox txtMin;
        private Label label2;
        private Label label1;
        private ListView lvConfig;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private Panel pnlButtons;
        private Button btnCancel;
        private Button btnOk;
        private Panel panel4;
        private ComboBox cmboSound;
        private Label label4;
        private Panel panel3;
        private Label label3;
        private Button btnTest;
        private TabPage tabFontMisc;
        private Label label7;
        private TextBox txtInterval;
        private Label label6;
        private Panel panel5;
        private Button btnMC;
        private Button btnUL;
        private Button btnLR;
        private Button btnML;
        private Button btnMR;
        private Button btnLL;
        private Button btnUR;
        private Button btnUC;
        private Button btnLC;
        private Button btnNone;
        private Label label5;
        private Panel panel6;
        private Panel panel1;
        private RadioButton radBlock;
        private Label label8;
        private RadioButton radVert;
        private Button btnResetOrder;
        private RadioButton radHoriz;
        private TextBox txtColsRows;
        private Label lblColsRows;
        private RadioButton radManual;
        private Label lblUnits;
        private Button btnSetMinMax;
        private Panel panel7;
        private TabPage tabColors;
        private Panel pnlPicker;
        private Panel pnlWidgets;
        private Label lblConfig;
        private RadioButton radIndividual;
        private RadioButton radByType;
        private Panel panel8;
        private CheckBox chkLogFalseAlarms;
        private Label label9;
        private TextBox txtFalseDelay;
        private Label label10;
        private GroupBox groupBox1;
        private RadioButton radBottom;
        private RadioButton radTop;
        private RadioButton radNone;
        private ColorPicker colorPicker;
        private RadioButton radColorValueBack;
        private RadioButton radColorValueFont;
        private RadioButton radColorNameBack;
        private RadioButton radColorNameFont;
        private FontPicker fontPicker;
        private RadioButton radMiddle;

        /// <summary>
        /// Besides the designer components, releases the two outline pens the form created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) { selectionPen.Dispose(); dropPen.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tabs, the list columns and the buttons, and hooks up the event handlers
        /// used above; the column order here is what the subitem indices elsewhere refer to, and
        /// each mini-position radio's Tag carries its enum value as text.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigureSensorsForm));
            this.tabControl = new TabControl();
            this.tabArrangeAndAlarms = new TabPage();
            this.panel6 = new Panel();
            this.panel1 = new Panel();
            this.radManual = new RadioButton();
            this.radBlock = new RadioButton();
            this.label8 = new Label();
            this.radVert = new RadioButton();
            this.btnResetOrder = new Button();
            this.radHoriz = new RadioButton();
            this.txtColsRows = new TextBox();
            this.lblColsRows = new Label();
            this.panel2 = new Panel();
            this.panel4 = new Panel();
            this.btnTest = new Button();
            this.cmboSound = new ComboBox();
            this.label4 = new Label();
            this.panel3 = new Panel();
            this.btnSetMinMax = new Button();
            this.txtMin = new TextBox();
            this.label3 = new Label();
            this.label1 = new Label();
            this.txtMax = new TextBox();
            this.lblUnits = new Label();
            this.label2 = new Label();
            this.lvConfig = new ListView();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.columnHeader8 = new ColumnHeader();
            this.columnHeader9 = new ColumnHeader();
            this.columnHeader10 = new ColumnHeader();
            this.columnHeader11 = new ColumnHeader();
            this.columnHeader12 = new ColumnHeader();
            this.tabColors = new TabPage();
            this.pnlWidgets = new Panel();
            this.lblConfig = new Label();
            this.radIndividual = new RadioButton();
            this.radByType = new RadioButton();
            this.pnlPicker = new Panel();
            this.colorPicker = new ColorPicker();
            this.radColorValueBack = new RadioButton();
            this.radColorValueFont = new RadioButton();
            this.radColorNameBack = new RadioButton();
            this.radColorNameFont = new RadioButton();
            this.tabFontMisc = new TabPage();
            this.panel8 = new Panel();
            this.fontPicker = new FontPicker();
            this.panel7 = new Panel();
            this.groupBox1 = new GroupBox();
            this.radMiddle = new RadioButton();
            this.radBottom = new RadioButton();
            this.radTop = new RadioButton();
            this.radNone = new RadioButton();
            this.chkLogFalseAlarms = new CheckBox();
            this.label9 = new Label();
            this.txtFalseDelay = new TextBox();
            this.label10 = new Label();
            this.label5 = new Label();
            this.label7 = new Label();
            this.btnNone = new Button();
            this.txtInterval = new TextBox();
            this.panel5 = new Panel();
            this.btnMC = new Button();
            this.btnUL = new Button();
            this.btnLR = new Button();
            this.btnML = new Button();
            this.btnMR = new Button();
            this.btnLL = new Button();
            this.btnUR = new Button();
            this.btnUC = new Button();
            this.btnLC = new Button();
            this.label6 = new Label();
            this.pnlButtons = new Panel();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.tabControl.SuspendLayout();
            this.tabArrangeAndAlarms.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabColors.SuspendLayout();
            this.pnlWidgets.SuspendLayout();
            this.pnlPicker.SuspendLayout();
            this.tabFontMisc.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Appearance = TabAppearance.Buttons;
            this.tabControl.Controls.Add(this.tabArrangeAndAlarms);
            this.tabControl.Controls.Add(this.tabColors);
            this.tabControl.Controls.Add(this.tabFontMisc);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(762, 491);
            this.tabControl.TabIndex = 2;
            this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.TabIndexChanged += new EventHandler(this.tabControl_TabIndexChanged);
            // 
            // tabArrangeAndAlarms
            // 
            this.tabArrangeAndAlarms.Controls.Add(this.lvConfig);
            this.tabArrangeAndAlarms.Controls.Add(this.panel6);
            this.tabArrangeAndAlarms.Location = new Point(4, 28);
            this.tabArrangeAndAlarms.Name = "tabArrangeAndAlarms";
            this.tabArrangeAndAlarms.Padding = new Padding(3);
            this.tabArrangeAndAlarms.Size = new Size(754, 459);
            this.tabArrangeAndAlarms.TabIndex = 1;
            this.tabArrangeAndAlarms.Text = "Arrange Widgets & Set Alarms";
            this.tabArrangeAndAlarms.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel1);
            this.panel6.Controls.Add(this.panel2);
            this.panel6.Dock = DockStyle.Bottom;
            this.panel6.Location = new Point(3, 329);
            this.panel6.Name = "panel6";
            this.panel6.Size = new Size(748, 127);
            this.panel6.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.BorderStyle = BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.radManual);
            this.panel1.Controls.Add(this.radBlock);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.radVert);
            this.panel1.Controls.Add(this.btnResetOrder);
            this.panel1.Controls.Add(this.radHoriz);
            this.panel1.Controls.Add(this.txtColsRows);
            this.panel1.Controls.Add(this.lblColsRows);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(748, 64);
            this.panel1.TabIndex = 2;
            // 
            // radManual
            // 
            this.radManual.AutoSize = true;
            this.radManual.Location = new Point(334, 4);
            this.radManual.Name = "radManual";
            this.radManual.Size = new Size(70, 20);
            this.radManual.TabIndex = 2;
            this.radManual.Text = "Manual";
            this.radManual.UseVisualStyleBackColor = true;
            this.radManual.CheckedChanged += new EventHandler(this.radManual_CheckedChanged);
            // 
            // radBlock
            // 
            this.radBlock.AutoSize = true;
            this.radBlock.Location = new Point(264, 4);
            this.radBlock.Name = "radBlock";
            this.radBlock.Size = new Size(60, 20);
            this.radBlock.TabIndex = 2;
            this.radBlock.Text = "Block";
            this.radBlock.UseVisualStyleBackColor = true;
            this.radBlock.CheckedChanged += new EventHandler(this.radBlock_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(9, 4);
            this.label8.Name = "label8";
            this.label8.Size = new Size(51, 16);
            this.label8.TabIndex = 10;
            this.label8.Text = "Layout:";
            // 
            // radVert
            // 
            this.radVert.AutoSize = true;
            this.radVert.Location = new Point(166, 4);
            this.radVert.Name = "radVert";
            this.radVert.Size = new Size(81, 20);
            this.radVert.TabIndex = 1;
            this.radVert.Text = "Vertically";
            this.radVert.UseVisualStyleBackColor = true;
            this.radVert.CheckedChanged += new EventHandler(this.radVert_CheckedChanged);
            // 
            // btnResetOrder
            // 
            this.btnResetOrder.Location = new Point(199, 27);
            this.btnResetOrder.Name = "btnResetOrder";
            this.btnResetOrder.Size = new Size(197, 27);
            this.btnResetOrder.TabIndex = 9;
            this.btnResetOrder.Text = "Reset Sensor Order";
            this.btnResetOrder.UseVisualStyleBackColor = true;
            this.btnResetOrder.Click += new EventHandler(this.btnResetOrder_Click);
            // 
            // radHoriz
            // 
            this.radHoriz.AutoSize = true;
            this.radHoriz.Checked = true;
            this.radHoriz.Location = new Point(64, 4);
            this.radHoriz.Name = "radHoriz";
            this.radHoriz.Size = new Size(96, 20);
            this.radHoriz.TabIndex = 0;
            this.radHoriz.TabStop = true;
            this.radHoriz.Text = "Horizontally";
            this.radHoriz.UseVisualStyleBackColor = true;
            this.radHoriz.CheckedChanged += new EventHandler(this.radHoriz_CheckedChanged);
            // 
            // txtColsRows
            // 
            this.txtColsRows.Location = new Point(120, 30);
            this.txtColsRows.Name = "txtColsRows";
            this.txtColsRows.Size = new Size(43, 22);
            this.txtColsRows.TabIndex = 7;
            this.txtColsRows.Validating += new CancelEventHandler(this.txtColsRows_Validating);
            // 
            // lblColsRows
            // 
            this.lblColsRows.Location = new Point(40, 31);
            this.lblColsRows.Name = "lblColsRows";
            this.lblColsRows.Size = new Size(78, 19);
            this.lblColsRows.TabIndex = 3;
            this.lblColsRows.Text = "Rows:";
            this.lblColsRows.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.BackColor = SystemColors.Control;
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 64);
            this.panel2.Margin = new Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(748, 63);
            this.panel2.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.btnTest);
            this.panel4.Controls.Add(this.cmboSound);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(300, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(448, 63);
            this.panel4.TabIndex = 7;
            // 
            // btnTest
            // 
            this.btnTest.Location = new Point(201, 28);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(67, 24);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // cmboSound
            // 
            this.cmboSound.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmboSound.FormattingEnabled = true;
            this.cmboSound.Location = new Point(11, 28);
            this.cmboSound.Name = "cmboSound";
            this.cmboSound.Size = new Size(169, 24);
            this.cmboSound.TabIndex = 1;
            this.cmboSound.SelectedIndexChanged += new EventHandler(this.cmboSound_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(4, 4);
            this.label4.Name = "label4";
            this.label4.Size = new Size(88, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "Alarm Sound:";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.btnSetMinMax);
            this.panel3.Controls.Add(this.txtMin);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.txtMax);
            this.panel3.Controls.Add(this.lblUnits);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Dock = DockStyle.Left;
            this.panel3.Location = new Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(300, 63);
            this.panel3.TabIndex = 6;
            // 
            // btnSetMinMax
            // 
            this.btnSetMinMax.Location = new Point(130, 5);
            this.btnSetMinMax.Name = "btnSetMinMax";
            this.btnSetMinMax.Size = new Size(138, 23);
            this.btnSetMinMax.TabIndex = 6;
            this.btnSetMinMax.Text = "Set Min / Max";
            this.btnSetMinMax.UseVisualStyleBackColor = true;
            this.btnSetMinMax.Click += new EventHandler(this.btnSetMinMax_Click);
            // 
            // txtMin
            // 
            this.txtMin.Location = new Point(39, 34);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new Size(66, 22);
            this.txtMin.TabIndex = 2;
            this.txtMin.Validating += new CancelEventHandler(this.txtMin_Validating);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(4, 4);
            this.label3.Name = "label3";
            this.label3.Size = new Size(117, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Alarm Thresholds:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 37);
            this.label1.Name = "label1";
            this.label1.Size = new Size(32, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Min:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMax
            // 
            this.txtMax.Location = new Point(161, 34);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new Size(66, 22);
            this.txtMax.TabIndex = 3;
            this.txtMax.Validating += new CancelEventHandler(this.txtMax_Validating);
            // 
            // lblUnits
            // 
            this.lblUnits.AutoSize = true;
            this.lblUnits.Location = new Point(233, 37);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new Size(35, 16);
            this.lblUnits.TabIndex = 1;
            this.lblUnits.Text = "units";
            this.lblUnits.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(121, 37);
            this.label2.Name = "label2";
            this.label2.Size = new Size(36, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Max:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lvConfig
            // 
            this.lvConfig.AllowDrop = true;
            this.lvConfig.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader5,
                this.columnHeader6,
                this.columnHeader7,
                this.columnHeader8,
                this.columnHeader9,
                this.columnHeader10,
                this.columnHeader11,
                this.columnHeader12});
            this.lvConfig.Dock = DockStyle.Fill;
            this.lvConfig.FullRowSelect = true;
            this.lvConfig.GridLines = true;
            this.lvConfig.HideSelection = false;
            this.lvConfig.LabelEdit = true;
            this.lvConfig.Location = new Point(3, 3);
            this.lvConfig.Margin = new Padding(4);
            this.lvConfig.MultiSelect = false;
            this.lvConfig.Name = "lvConfig";
            this.lvConfig.Size = new Size(748, 326);
            this.lvConfig.TabIndex = 3;
            this.lvConfig.UseCompatibleStateImageBehavior = false;
            this.lvConfig.View = View.Details;
            this.lvConfig.AfterLabelEdit += new LabelEditEventHandler(this.lvConfig_AfterLabelEdit);
            this.lvConfig.ColumnClick += new ColumnClickEventHandler(this.lvConfig_ColumnClick);
            this.lvConfig.ItemDrag += new ItemDragEventHandler(this.lvConfig_ItemDrag);
            this.lvConfig.SelectedIndexChanged += new EventHandler(this.lvConfig_SelectedIndexChanged);
            this.lvConfig.DragDrop += new DragEventHandler(this.lvConfig_DragDrop);
            this.lvConfig.DragOver += new DragEventHandler(this.lvConfig_DragOver);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Display Name";
            this.columnHeader5.Width = 112;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Sensor Name";
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Type";
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Value";
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Min";
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Max";
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Alarm Min";
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Alarm Max";
            // 
            // tabColors
            // 
            this.tabColors.Controls.Add(this.pnlWidgets);
            this.tabColors.Controls.Add(this.pnlPicker);
            this.tabColors.Location = new Point(4, 28);
            this.tabColors.Name = "tabColors";
            this.tabColors.Size = new Size(754, 459);
            this.tabColors.TabIndex = 3;
            this.tabColors.Text = "Color Schemes";
            this.tabColors.UseVisualStyleBackColor = true;
            // 
            // pnlWidgets
            // 
            this.pnlWidgets.BackColor = SystemColors.Control;
            this.pnlWidgets.BorderStyle = BorderStyle.Fixed3D;
            this.pnlWidgets.Controls.Add(this.lblConfig);
            this.pnlWidgets.Controls.Add(this.radIndividual);
            this.pnlWidgets.Controls.Add(this.radByType);
            this.pnlWidgets.Dock = DockStyle.Fill;
            this.pnlWidgets.Location = new Point(327, 0);
            this.pnlWidgets.Name = "pnlWidgets";
            this.pnlWidgets.Size = new Size(427, 459);
            this.pnlWidgets.TabIndex = 4;
            this.pnlWidgets.Paint += new PaintEventHandler(this.pnlWidgets_Paint);
            // 
            // lblConfig
            // 
            this.lblConfig.AutoSize = true;
            this.lblConfig.Location = new Point(10, 8);
            this.lblConfig.Name = "lblConfig";
            this.lblConfig.Size = new Size(68, 16);
            this.lblConfig.TabIndex = 2;
            this.lblConfig.Text = "Configure:";
            // 
            // radIndividual
            // 
            this.radIndividual.AutoSize = true;
            this.radIndividual.Location = new Point(180, 6);
            this.radIndividual.Name = "radIndividual";
            this.radIndividual.Size = new Size(93, 20);
            this.radIndividual.TabIndex = 1;
            this.radIndividual.Text = "Individually";
            this.radIndividual.UseVisualStyleBackColor = true;
            // 
            // radByType
            // 
            this.radByType.AutoSize = true;
            this.radByType.Checked = true;
            this.radByType.Location = new Point(87, 6);
            this.radByType.Name = "radByType";
            this.radByType.Size = new Size(76, 20);
            this.radByType.TabIndex = 0;
            this.radByType.TabStop = true;
            this.radByType.Text = "by Type";
            this.radByType.UseVisualStyleBackColor = true;
            this.radByType.CheckedChanged += new EventHandler(this.radByType_CheckedChanged);
            // 
            // pnlPicker
            // 
            this.pnlPicker.BackColor = SystemColors.Control;
            this.pnlPicker.BorderStyle = BorderStyle.Fixed3D;
            this.pnlPicker.Controls.Add(this.colorPicker);
            this.pnlPicker.Controls.Add(this.radColorValueBack);
            this.pnlPicker.Controls.Add(this.radColorValueFont);
            this.pnlPicker.Controls.Add(this.radColorNameBack);
            this.pnlPicker.Controls.Add(this.radColorNameFont);
            this.pnlPicker.Dock = DockStyle.Left;
            this.pnlPicker.Location = new Point(0, 0);
            this.pnlPicker.Name = "pnlPicker";
            this.pnlPicker.Size = new Size(327, 459);
            this.pnlPicker.TabIndex = 8;
            // 
            // colorPicker
            // 
            this.colorPicker.ActiveColor = Color.FromArgb(64, 190, 191);
            this.colorPicker.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.colorPicker.InitialColor = Color.FromArgb(64, 190, 191);
            this.colorPicker.Location = new Point(2, 52);
            this.colorPicker.Name = "colorPicker";
            this.colorPicker.Size = new Size(320, 371);
            this.colorPicker.TabIndex = 8;
            this.colorPicker.ColorChanged += new ColorPicker.ColorChangedEventHandler(this.colorPicker_ColorChanged);
            // 
            // radColorValueBack
            // 
            this.radColorValueBack.AutoSize = true;
            this.radColorValueBack.Location = new Point(168, 30);
            this.radColorValueBack.Name = "radColorValueBack";
            this.radColorValueBack.Size = new Size(137, 20);
            this.radColorValueBack.TabIndex = 4;
            this.radColorValueBack.Text = "Value Background";
            this.radColorValueBack.UseVisualStyleBackColor = true;
            this.radColorValueBack.CheckedChanged += new EventHandler(this.radColor_CheckChanged);
            // 
            // radColorValueFont
            // 
            this.radColorValueFont.AutoSize = true;
            this.radColorValueFont.Location = new Point(168, 6);
            this.radColorValueFont.Name = "radColorValueFont";
            this.radColorValueFont.Size = new Size(90, 20);
            this.radColorValueFont.TabIndex = 5;
            this.radColorValueFont.Text = "Value Font";
            this.radColorValueFont.UseVisualStyleBackColor = true;
            this.radColorValueFont.CheckedChanged += new EventHandler(this.radColor_CheckChanged);
            // 
            // radColorNameBack
            // 
            this.radColorNameBack.AutoSize = true;
            this.radColorNameBack.Checked = true;
            this.radColorNameBack.Location = new Point(13, 30);
            this.radColorNameBack.Name = "radColorNameBack";
            this.radColorNameBack.Size = new Size(139, 20);
            this.radColorNameBack.TabIndex = 6;
            this.radColorNameBack.TabStop = true;
            this.radColorNameBack.Text = "Name Background";
            this.radColorNameBack.UseVisualStyleBackColor = true;
            this.radColorNameBack.CheckedChanged += new EventHandler(this.radColor_CheckChanged);
            // 
            // radColorNameFont
            // 
            this.radColorNameFont.AutoSize = true;
            this.radColorNameFont.Location = new Point(13, 6);
            this.radColorNameFont.Name = "radColorNameFont";
            this.radColorNameFont.Size = new Size(92, 20);
            this.radColorNameFont.TabIndex = 7;
            this.radColorNameFont.Text = "Name Font";
            this.radColorNameFont.UseVisualStyleBackColor = true;
            this.radColorNameFont.CheckedChanged += new EventHandler(this.radColor_CheckChanged);
            // 
            // tabFontMisc
            // 
            this.tabFontMisc.BackColor = SystemColors.Control;
            this.tabFontMisc.BorderStyle = BorderStyle.Fixed3D;
            this.tabFontMisc.Controls.Add(this.panel8);
            this.tabFontMisc.Controls.Add(this.panel7);
            this.tabFontMisc.Location = new Point(4, 28);
            this.tabFontMisc.Name = "tabFontMisc";
            this.tabFontMisc.Size = new Size(754, 459);
            this.tabFontMisc.TabIndex = 2;
            this.tabFontMisc.Text = "Font & Misc.";
            // 
            // panel8
            // 
            this.panel8.BorderStyle = BorderStyle.Fixed3D;
            this.panel8.Controls.Add(this.fontPicker);
            this.panel8.Dock = DockStyle.Fill;
            this.panel8.Location = new Point(180, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new Size(570, 455);
            this.panel8.TabIndex = 7;
            // 
            // fontPicker
            // 
            this.fontPicker.Location = new Point(15, 11);
            this.fontPicker.Name = "fontPicker";
            this.fontPicker.SelectedFont = null;
            this.fontPicker.Size = new Size(415, 278);
            this.fontPicker.TabIndex = 0;
            this.fontPicker.SelectedFontChanged += new FontPicker.SelectedFontChangedEventHandler(this.fontPicker_SelectedFontChanged);
            // 
            // panel7
            // 
            this.panel7.BorderStyle = BorderStyle.Fixed3D;
            this.panel7.Controls.Add(this.groupBox1);
            this.panel7.Controls.Add(this.chkLogFalseAlarms);
            this.panel7.Controls.Add(this.label9);
            this.panel7.Controls.Add(this.txtFalseDelay);
            this.panel7.Controls.Add(this.label10);
            this.panel7.Controls.Add(this.label5);
            this.panel7.Controls.Add(this.label7);
            this.panel7.Controls.Add(this.btnNone);
            this.panel7.Controls.Add(this.txtInterval);
            this.panel7.Controls.Add(this.panel5);
            this.panel7.Controls.Add(this.label6);
            this.panel7.Dock = DockStyle.Left;
            this.panel7.Location = new Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(180, 455);
            this.panel7.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radMiddle);
            this.groupBox1.Controls.Add(this.radBottom);
            this.groupBox1.Controls.Add(this.radTop);
            this.groupBox1.Controls.Add(this.radNone);
            this.groupBox1.Location = new Point(12, 324);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(146, 117);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mini Alarm Position";
            // 
            // radMiddle
            // 
            this.radMiddle.AutoSize = true;
            this.radMiddle.Location = new Point(10, 66);
            this.radMiddle.Name = "radMiddle";
            this.radMiddle.Size = new Size(67, 20);
            this.radMiddle.TabIndex = 0;
            this.radMiddle.Tag = "2";
            this.radMiddle.Text = "Middle";
            this.radMiddle.UseVisualStyleBackColor = true;
            this.radMiddle.Click += new EventHandler(this.radMiniPos_Click);
            // 
            // radBottom
            // 
            this.radBottom.AutoSize = true;
            this.radBottom.Location = new Point(10, 89);
            this.radBottom.Name = "radBottom";
            this.radBottom.Size = new Size(68, 20);
            this.radBottom.TabIndex = 0;
            this.radBottom.Tag = "3";
            this.radBottom.Text = "Bottom";
            this.radBottom.UseVisualStyleBackColor = true;
            this.radBottom.Click += new EventHandler(this.radMiniPos_Click);
            // 
            // radTop
            // 
            this.radTop.AutoSize = true;
            this.radTop.Location = new Point(10, 43);
            this.radTop.Name = "radTop";
            this.radTop.Size = new Size(51, 20);
            this.radTop.TabIndex = 0;
            this.radTop.Tag = "1";
            this.radTop.Text = "Top";
            this.radTop.UseVisualStyleBackColor = true;
            this.radTop.Click += new EventHandler(this.radMiniPos_Click);
            // 
            // radNone
            // 
            this.radNone.AutoSize = true;
            this.radNone.Checked = true;
            this.radNone.Location = new Point(10, 20);
            this.radNone.Name = "radNone";
            this.radNone.Size = new Size(59, 20);
            this.radNone.TabIndex = 0;
            this.radNone.TabStop = true;
            this.radNone.Tag = "0";
            this.radNone.Text = "None";
            this.radNone.UseVisualStyleBackColor = true;
            this.radNone.Click += new EventHandler(this.radMiniPos_Click);
            // 
            // chkLogFalseAlarms
            // 
            this.chkLogFalseAlarms.AutoSize = true;
            this.chkLogFalseAlarms.Location = new Point(15, 288);
            this.chkLogFalseAlarms.Name = "chkLogFalseAlarms";
            this.chkLogFalseAlarms.Size = new Size(126, 20);
            this.chkLogFalseAlarms.TabIndex = 9;
            this.chkLogFalseAlarms.Text = "Log false alarms";
            this.chkLogFalseAlarms.UseVisualStyleBackColor = true;
            this.chkLogFalseAlarms.CheckedChanged += new EventHandler(this.chkLogFalseAlarms_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(114, 266);
            this.label9.Name = "label9";
            this.label9.Size = new Size(26, 16);
            this.label9.TabIndex = 8;
            this.label9.Text = "ms";
            // 
            // txtFalseDelay
            // 
            this.txtFalseDelay.Location = new Point(15, 263);
            this.txtFalseDelay.Name = "txtFalseDelay";
            this.txtFalseDelay.Size = new Size(93, 22);
            this.txtFalseDelay.TabIndex = 7;
            this.txtFalseDelay.Validating += new CancelEventHandler(this.txtFalseDelay_Validating);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(12, 244);
            this.label10.Name = "label10";
            this.label10.Size = new Size(122, 16);
            this.label10.TabIndex = 6;
            this.label10.Text = "False Alarm Delay:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 11);
            this.label5.Name = "label5";
            this.label5.Size = new Size(43, 16);
            this.label5.TabIndex = 0;
            this.label5.Text = "Dock:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(114, 207);
            this.label7.Name = "label7";
            this.label7.Size = new Size(26, 16);
            this.label7.TabIndex = 5;
            this.label7.Text = "ms";
            // 
            // btnNone
            // 
            this.btnNone.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnNone.Location = new Point(12, 140);
            this.btnNone.Name = "btnNone";
            this.btnNone.Size = new Size(153, 26);
            this.btnNone.TabIndex = 1;
            this.btnNone.Text = "None";
            this.btnNone.UseVisualStyleBackColor = true;
            this.btnNone.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // txtInterval
            // 
            this.txtInterval.Location = new Point(15, 204);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new Size(93, 22);
            this.txtInterval.TabIndex = 4;
            this.txtInterval.Validating += new CancelEventHandler(this.txtInterval_Validating);
            // 
            // panel5
            // 
            this.panel5.BorderStyle = BorderStyle.Fixed3D;
            this.panel5.Controls.Add(this.btnMC);
            this.panel5.Controls.Add(this.btnUL);
            this.panel5.Controls.Add(this.btnLR);
            this.panel5.Controls.Add(this.btnML);
            this.panel5.Controls.Add(this.btnMR);
            this.panel5.Controls.Add(this.btnLL);
            this.panel5.Controls.Add(this.btnUR);
            this.panel5.Controls.Add(this.btnUC);
            this.panel5.Controls.Add(this.btnLC);
            this.panel5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.panel5.Location = new Point(12, 30);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(153, 104);
            this.panel5.TabIndex = 2;
            // 
            // btnMC
            // 
            this.btnMC.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnMC.Location = new Point(53, 37);
            this.btnMC.Name = "btnMC";
            this.btnMC.Size = new Size(42, 26);
            this.btnMC.TabIndex = 1;
            this.btnMC.Text = "MC";
            this.btnMC.UseVisualStyleBackColor = true;
            this.btnMC.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnUL
            // 
            this.btnUL.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnUL.Location = new Point(8, 8);
            this.btnUL.Name = "btnUL";
            this.btnUL.Size = new Size(42, 26);
            this.btnUL.TabIndex = 1;
            this.btnUL.Text = "UL";
            this.btnUL.UseVisualStyleBackColor = true;
            this.btnUL.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnLR
            // 
            this.btnLR.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLR.Location = new Point(98, 66);
            this.btnLR.Name = "btnLR";
            this.btnLR.Size = new Size(42, 26);
            this.btnLR.TabIndex = 1;
            this.btnLR.Text = "LR";
            this.btnLR.UseVisualStyleBackColor = true;
            this.btnLR.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnML
            // 
            this.btnML.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnML.Location = new Point(8, 37);
            this.btnML.Name = "btnML";
            this.btnML.Size = new Size(42, 26);
            this.btnML.TabIndex = 1;
            this.btnML.Text = "ML";
            this.btnML.UseVisualStyleBackColor = true;
            this.btnML.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnMR
            // 
            this.btnMR.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnMR.Location = new Point(98, 37);
            this.btnMR.Name = "btnMR";
            this.btnMR.Size = new Size(42, 26);
            this.btnMR.TabIndex = 1;
            this.btnMR.Text = "MR";
            this.btnMR.UseVisualStyleBackColor = true;
            this.btnMR.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnLL
            // 
            this.btnLL.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLL.Location = new Point(8, 66);
            this.btnLL.Name = "btnLL";
            this.btnLL.Size = new Size(42, 26);
            this.btnLL.TabIndex = 1;
            this.btnLL.Text = "LL";
            this.btnLL.UseVisualStyleBackColor = true;
            this.btnLL.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnUR
            // 
            this.btnUR.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnUR.Location = new Point(98, 8);
            this.btnUR.Name = "btnUR";
            this.btnUR.Size = new Size(42, 26);
            this.btnUR.TabIndex = 1;
            this.btnUR.Text = "UR";
            this.btnUR.UseVisualStyleBackColor = true;
            this.btnUR.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnUC
            // 
            this.btnUC.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnUC.Location = new Point(53, 8);
            this.btnUC.Name = "btnUC";
            this.btnUC.Size = new Size(42, 26);
            this.btnUC.TabIndex = 1;
            this.btnUC.Text = "UC";
            this.btnUC.UseVisualStyleBackColor = true;
            this.btnUC.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // btnLC
            // 
            this.btnLC.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLC.Location = new Point(53, 66);
            this.btnLC.Name = "btnLC";
            this.btnLC.Size = new Size(42, 26);
            this.btnLC.TabIndex = 1;
            this.btnLC.Text = "LC";
            this.btnLC.UseVisualStyleBackColor = true;
            this.btnLC.Click += new EventHandler(this.btnsDockType_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(12, 185);
            this.label6.Name = "label6";
            this.label6.Size = new Size(92, 16);
            this.label6.TabIndex = 3;
            this.label6.Text = "Timer Interval:";
            // 
            // pnlButtons
            // 
            this.pnlButtons.BorderStyle = BorderStyle.Fixed3D;
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 491);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(762, 45);
            this.pnlButtons.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(316, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(172, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // ConfigureSensorsForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(762, 536);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlButtons);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureSensorsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Configure Sensors";
            this.FormClosing += new FormClosingEventHandler(this.ConfigureSensorsForm_FormClosing);
            this.Resize += new EventHandler(this.ConfigureSensorsForm_Resize);
            this.tabControl.ResumeLayout(false);
            this.tabArrangeAndAlarms.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabColors.ResumeLayout(false);
            this.pnlWidgets.ResumeLayout(false);
            this.pnlWidgets.PerformLayout();
            this.pnlPicker.ResumeLayout(false);
            this.pnlPicker.PerformLayout();
            this.tabFontMisc.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
