/*
 * Shows the alarm events held by the probe form in a list view and lets the user delete or export
 * them, optionally limited to one sensor widget by matching ids. The form works on new lists that
 * hold the same event objects as the probe form's past and current lists. Deletions change only
 * those copies until Ok assigns them back to the probe form; Cancel leaves the probe form's lists
 * as they were. Each list item keeps its event in Tag, and deletion, export, the count labels and
 * the nested sort comparer all reach the events through it. SetLabels recounts and repositions the
 * footer labels after every change to the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;

namespace GaldeRex
{
    public partial class AlarmLogForm : Form
    {
        /// <summary>
        /// Working copies of the probe form's past and current event lists; they hold the same
        /// AlarmEvent objects, so only membership changes stay local until Ok.
        /// </summary>
        List<AlarmEvent> copyOfEventsPast;
        List<AlarmEvent> copyOfEventsCurrent;

        ProbeForm probeForm;
        /// <summary>
        /// Items are matched to this widget by comparing its id with each event's id.
        /// </summary>
        SensorWidget sw; // optional - if not null, filter list for only this sw (using Tag's id field)
        /// <summary>
        /// Created from the list view's font so that the name cell of rows whose sensor is no
        /// longer monitored can be struck out.
        /// </summary>
        Font fontStrikeOut;

        public AlarmLogForm(ProbeForm probeForm, SensorWidget sw)
        {
            InitializeComponent();

            this.probeForm = probeForm;
            this.sw = sw;

            // Built once here and shared by every row that needs it.
            fontStrikeOut = new Font(lvEvents.Font, FontStyle.Strikeout);

            // we work with a copy of the alarm events in probeForm
            copyOfEventsPast = CopyAlarmEventsList(probeForm.alarmEventsPast);
            // Copied before filling so that deletions never touch the probe form's lists before Ok
            // is pressed.
            copyOfEventsCurrent = CopyAlarmEventsList(probeForm.alarmEventsCurrent);

            new ListViewColoredHeaders(lvEvents);

            ListViewAlarmEventComparer comparer = new ListViewAlarmEventComparer(lvEvents);
            // Column 2 is Triggered, which AscendingCompare orders by triggeredDT rather than by
            // text.
            comparer.sortCol = 2;
            comparer.sortOrder = SortOrder.Ascending;

            // fill the listview
            for (int i = 0; i < copyOfEventsPast.Count; i++)
                if (sw == null || sw.id == copyOfEventsPast[i].id)
                    AddListViewItem(copyOfEventsPast[i], Color.Black);
            // Past events are added first in black, current ones after them in blue.
            for (int i = 0; i < copyOfEventsCurrent.Count; i++)
                if (sw == null || sw.id == copyOfEventsCurrent[i].id)
                    AddListViewItem(copyOfEventsCurrent[i], Color.Blue);

            // promptly size all columns to fit their contents
            lvEvents.SizeListViewColumnsToFitAll(); // control extension ... call again if any items are added

            // Called after the list is filled because, with a sensor filter, the counts come from
            // the listed items.
            SetLabels();
        }

        /// <summary>
        /// Updates the past/current counts and the filter caption, then moves the AutoSize labels
        /// so their gaps stay the same after their widths change.
        /// </summary>
        private void SetLabels()
        {
            // The gaps are measured before any text changes, while the labels still have their old
            // widths.
            int leftLabelSep = lblCurrent.Left - lblPast.Right;
            int rightLabelSep = lblFilter.Left - lblCurrent.Right;
            int nPast = 0;
            int nCurrent = 0;
            if (sw == null)
            {
                // Without a filter every event is listed, so the list counts are used directly.
                nPast = copyOfEventsPast.Count;
                nCurrent = copyOfEventsCurrent.Count;
                lblFilter.Text = "";
            }
            else
            {
                lblFilter.Text = "Sensor: \"" + sw.DisplayName + "\"";
                // With a filter, each listed item's Tag is compared by reference against the past
                // list and, if absent there, against the current list.
                for (int i = 0; i < lvEvents.Items.Count; i++)
                {
                    ListViewItem item = lvEvents.Items[i];
                    // Stays true only when the item was not found in the past list, and only then
                    // is the current list searched.
                    bool isPastItem = true;
                    for (int k = 0; k < copyOfEventsPast.Count; k++)
                    {
                        if (copyOfEventsPast[k] == item.Tag)
                        {
                            nPast++;
                            isPastItem = false;
                            break;
                        }
                    }
                    if (isPastItem)
                    {
                        for (int k = 0; k < copyOfEventsCurrent.Count; k++)
                        {
                            if (copyOfEventsCurrent[k] == item.Tag)
                            {
                                nCurrent++;
                                break;
                            }
                        }
                    }
                }
            }
            lblPast.Text = nPast.ToString() + " past";
            lblCurrent.Text = nCurrent.ToString() + " current";
            // For example, with a gap of 22 and lblPast ending at 250 after its new text,
            // lblCurrent moves to 272.
            lblCurrent.Left = lblPast.Right + leftLabelSep;
            lblFilter.Left = lblCurrent.Right + rightLabelSep;
        }

        /// <summary>
        /// Returns a new list holding the same event references in the same order; the events
        /// themselves are not duplicated.
        /// </summary>
        private List<AlarmEvent> CopyAlarmEventsList(List<AlarmEvent> alarmEvents)
        {
            List<AlarmEvent> list = new List<AlarmEvent>(alarmEvents.Count);
            for (int i = 0; i < alarmEvents.Count; i++)
                list.Add(alarmEvents[i]);
            return list;
        }

        /// <summary>
        /// Builds one row in the column order of the designer: Sensor, Type, Triggered, Cleared,
        /// Duration, Lo Limit, Hi Limit, Min Value, Max Value; subitem indexes 0 to 8 match
        /// sortCol.
        /// </summary>
        private ListViewItem AddListViewItem(AlarmEvent ae, Color aColor)
        {
            // col 1: DisplayName
            ListViewItem lvi = new ListViewItem(ae.DisplayName);

            // col 2: AlarmEvent type
            lvi.SubItems.Add(ae.sType.ToString());

            ListViewItem.ListViewSubItem lvsi;

            // col 3: Triggered
            lvi.SubItems.Add(this.nullableDateTimeValueString(ae.triggeredDT));

            // col 4: Cleared
            lvi.SubItems.Add(this.nullableDateTimeValueString(ae.clearedDT));

            // Duration is only shown when both times exist; otherwise the cell is empty but still
            // tagged with zero so the comparer's cast never sees null.
            if (ae.triggeredDT.HasValue && ae.clearedDT.HasValue)
            {
                // col "5": Duration of event - span from triggered to cleared
                TimeSpan span = ae.clearedDT.Value.Subtract(ae.triggeredDT.Value);
                // The format grows with the span: 90 seconds gives "01:30.000", 2 hours gives
                // "02:00:00.000", and 1 day 2 hours gives "01.02:00:00.000".
                string strFormat = (span.TotalDays >= 1.0) ? @"dd\.hh\:mm\:ss\.fff" 
                    : ((span.TotalHours >= 1.0) ? @"hh\:mm\:ss\.fff" : @"mm\:ss\.fff");
                lvsi = lvi.SubItems.Add(span.ToString(strFormat));
                lvsi.Tag = span; // for comparing - otherwise would compare as strings currently
            }
            else
            {
                lvsi = lvi.SubItems.Add("");
                lvsi.Tag = new TimeSpan(0); // for comparing - otherwise would compare as strings currently
            }

            // col 6: Lo Limit
            lvi.SubItems.Add(nullableValueStringWithUnits(ae.sType, ae.alarmMin));

            // col 7: Hi Limit
            lvi.SubItems.Add(nullableValueStringWithUnits(ae.sType, ae.alarmMax));

            // col 8: Min Value
            // col 9: Max Value
            float min = ae.details[0].value;
            // Needs at least one detail, since element 0 is read before the loop; it is used as
            // the starting min and max.
            float max = ae.details[0].value;
            for (int i = 1; i < ae.details.Count; i++)
            {
                if (min > ae.details[i].value)
                    min = ae.details[i].value;
                if (max < ae.details[i].value)
                    max = ae.details[i].value;
            }
            // The float is passed as a float? and is never null here; the raw value goes in Tag so
            // columns 7 and 8 sort numerically.
            lvsi = lvi.SubItems.Add(nullableValueStringWithUnits(ae.sType, min));
            lvsi.Tag = min;
            lvsi = lvi.SubItems.Add(nullableValueStringWithUnits(ae.sType, max));
            lvsi.Tag = max;

            // finally, add to the listview
            lvi.Tag = ae;
            lvEvents.Items.Add(lvi);

            // and set the color - all items whose sensors aren't on the current probe get their name struck out
            lvi.ForeColor = aColor;

            // An event whose id matches no monitored sensor in the current config gets its sensor
            // name struck out.
            List<SensorWidget> sensorWidgets = probeForm.galdeRexConfig.sensorsMonitored;
            bool isinCurrentConfig = false;
            for (int i = 0; i < sensorWidgets.Count; i++)
            {
                if (sensorWidgets[i].id == ae.id) // the items in the list view will share the id field of the major objects they represent
                {
                    isinCurrentConfig = true;
                    break;
                }
            }
            if (!isinCurrentConfig)
            {
                // Once per-item styling is off, subitems 1 onward are given the row color
                // explicitly so they keep black or blue while only the name cell changes font.
                lvi.UseItemStyleForSubItems = false;
                for (int i = 1; i < lvi.SubItems.Count; i++)
                {
                    lvi.SubItems[i].ForeColor = aColor;
                }
                lvi.SubItems[0].Font = this.fontStrikeOut;
            }

            // and finally, the last detail shows if the alarm was aborted - highlight the duration
            if (ae.details[ae.details.Count - 1].alarmStatus == AlarmStatus.Aborted)
            {
                // Same per-subitem styling as above, so that only the Duration cell (subitem 4)
                // turns red when the last detail's status is Aborted.
                lvi.UseItemStyleForSubItems = false;
                for (int i = 1; i < lvi.SubItems.Count; i++)
                {
                    lvi.SubItems[i].ForeColor = aColor;
                }
                lvi.SubItems[4].ForeColor = Color.Red;
            }

            return lvi;
        }

        /// <summary>
        /// Null limits become an empty cell; other values are formatted with units for the sensor
        /// type by the probe form's ohmdt object.
        /// </summary>
        private string nullableValueStringWithUnits(SensorType type, float? aValue)
        {
            if (aValue == null)
                return "";
            return probeForm.ohmdt.getValueString(type, aValue);
        }

        /// <summary>
        /// Times from today show only "HH:mm:ss.ff"; other days get the short date in front, so the
        /// text depends on the clock when it is built.
        /// </summary>
        private string nullableDateTimeValueString(DateTime? dt)
        {
            if (dt == null)
                return "";

            DateTime now = DateTime.Now;
            DateTime thedt = (DateTime)dt;
            if (now.Date == thedt.Date)
                return thedt.ToString("HH:mm:ss.ff");
            else
                return thedt.ToString("d") + " " + thedt.ToString("HH:mm:ss.ff");
        }

        /// <summary>
        /// Always includes the short date, unlike nullableDateTimeValueString.
        /// </summary>
        private string nullableFullDateTimeValueString(DateTime? dt)
        {
            if (dt == null)
                return "";

            return ((DateTime)dt).ToString("d") + " " + ((DateTime)dt).ToString("HH:mm:ss.ff");
        }

        private string nullableDateValueString(DateTime? dt)
        {
            if (dt == null)
                return "";

            return ((DateTime)dt).ToString("d");
        }

        /// <summary>
        /// Writes the selected events side by side: each event takes four tab-separated columns,
        /// and rows list its name, type, date, times, limits and then one row per detail.
        /// </summary>
        private void ExportToCsv(string aFilePathName)
        {

            ListView.SelectedIndexCollection sInds = this.lvEvents.SelectedIndices;

            List<AlarmEvent> exportList = new List<AlarmEvent>(sInds.Count);
            // The longest details list sets how many detail rows are written; shorter events are
            // padded with empty fields.
            int maxNDetails = 0;
            for (int i = 0; i < sInds.Count; i++)
            {
                // Events come in selection order, which sets their left-to-right order in the
                // file.
                AlarmEvent ae = lvEvents.Items[sInds[i]].Tag as AlarmEvent;
                exportList.Add(ae);
                if (ae.details.Count > maxNDetails)
                    maxNDetails = ae.details.Count;
            }

            List<String> lines = new List<String>(64);
            lines.Add("GaldeRex alarm events exported " + DateTime.Now.ToString());
            lines.Add("");

            String rowStr = "";
            // Each header cell is label, value and two empty fields, so the columns line up with
            // the four-field detail rows below.
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Name:\t" + exportList[i].DisplayName + "\t\t\t";
            lines.Add(rowStr);
            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Type:\t" + exportList[i].sType.ToString() + "\t\t\t";
            lines.Add(rowStr);
            lines.Add("");
            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Date:\t" + nullableDateValueString(exportList[i].triggeredDT) + "\t\t\t";
            lines.Add(rowStr);
            lines.Add("");

            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Triggered:\t" + nullableFullDateTimeValueString(exportList[i].triggeredDT) + "\t\t\t";
            lines.Add(rowStr);
            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Cleared:\t" + nullableFullDateTimeValueString(exportList[i].clearedDT) + "\t\t\t";
            lines.Add(rowStr);
            lines.Add("");
            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Threshold Min:\t" + nullableValueStringWithUnits(exportList[i].sType, exportList[i].alarmMin) + "\t\t\t";
            lines.Add(rowStr);
            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "Threshold Max:\t" + nullableValueStringWithUnits(exportList[i].sType, exportList[i].alarmMax) + "\t\t\t";
            lines.Add(rowStr);
            lines.Add("");

            rowStr = "";
            for (int i = 0; i < exportList.Count; ++i)
                rowStr += "DateTime\tValue\t\t\t";
            lines.Add(rowStr);

            for (int j = 0; j < maxNDetails; j++)
            {
                rowStr = "";
                for (int i = 0; i < exportList.Count; ++i)
                {
                    // Four tabs keep later events aligned once this event has run out of details;
                    // otherwise the fields are time, value, status and one empty field.
                    if (j >= exportList[i].details.Count)
                        rowStr += "\t\t\t\t";
                    else
                        rowStr += nullableDateTimeValueString(exportList[i].details[j].dt) + "\t" + exportList[i].details[j].value.ToString()
                            + "\t" + exportList[i].details[j].alarmStatus.ToString() + "\t\t";
                }
                lines.Add(rowStr);
            }

            try
            {
                // UTF-16 with a byte order mark; only IOException is caught, so other exceptions
                // from the write are not handled here.
                File.WriteAllLines(aFilePathName, lines, System.Text.Encoding.Unicode);
            }
            catch (IOException err)
            {
                MessageBox.Show("Unable to write csv file; the following exception was thrown:\r\n\r\n" + err.Message,
                    "IO Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does nothing without a selection; otherwise asks for a path, starting from the probe
        /// form's csv path, and writes only if the user confirms.
        /// </summary>
        private void exportSelectedToCsvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection sInds = this.lvEvents.SelectedIndices;
            if (sInds.Count == 0)
                return;

            SaveFileDialog dlg = new SaveFileDialog();
            // The only filter is tab-separated text saved with a .csv extension.
            dlg.Filter = "Tab Delimited Values|*.csv";
            dlg.FilterIndex = 2;
            dlg.InitialDirectory = Path.GetDirectoryName(probeForm.csvFilePathName);
            dlg.FileName = Path.GetFileName(probeForm.csvFilePathName);
            dlg.CheckFileExists = false;
            dlg.OverwritePrompt = true;
            // Call the ShowDialog method to show the dialog box
            if (DialogResult.OK == dlg.ShowDialog(this))
                ExportToCsv(dlg.FileName);
            // Disposed whether or not the user saved.
            dlg.Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form; the copies are simply dropped.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The probe form's lists are replaced by the edited copies, which commits all
            // deletions made here.
            probeForm.alarmEventsPast = copyOfEventsPast;
            probeForm.alarmEventsCurrent = copyOfEventsCurrent;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Removes each selected item from whichever copy holds its event and from the list view,
        /// after a Yes/No confirmation.
        /// </summary>
        private void deleteSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection sInds = this.lvEvents.SelectedIndices;
            if (sInds.Count == 0)
                return;

            DialogResult dr = MessageBox.Show(sInds.Count.ToString() + " selected alarm events will be deleted.\r\n\r\nContinue?",
                "Delete Events", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
                return;

            // Walks from the end so that removing an item never shifts the indexes of items not
            // yet visited.
            for (int i = lvEvents.Items.Count-1; i >= 0; i--)
            {
                // if not selected, move on
                if (!sInds.Contains(i))
                    continue;

                // remove the item from the current or past list
                ListViewItem item = lvEvents.Items[i];
                // True until the event is found and removed from the past copy; only then is the
                // current copy searched.
                bool isPastItem = true;
                for (int k = 0; k < copyOfEventsPast.Count; k++)
                {
                    if (copyOfEventsPast[k] == item.Tag)
                    {
                        copyOfEventsPast.RemoveAt(k);
                        isPastItem = false;
                        break;
                    }
                }
                if (isPastItem)
                {
                    for (int k = 0; k < copyOfEventsCurrent.Count; k++)
                    {
                        if (copyOfEventsCurrent[k] == item.Tag)
                        {
                            copyOfEventsCurrent.RemoveAt(k);
                            break;
                        }
                    }
                }
                // also remove from the list view
                lvEvents.Items.Remove(item);
            }
            // Counts and label positions are refreshed once, after all removals.
            SetLabels();
        }

        /// <summary>
        /// The prompt counts the listed items, but both copies are emptied in full, including
        /// events not shown when a sensor filter is active.
        /// </summary>
        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("All " + lvEvents.Items.Count.ToString()
                + " alarm events will be deleted.\r\n\r\nContinue?",

                "Delete Events", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
                return;

            lvEvents.Items.Clear();
            copyOfEventsCurrent.Clear();
            copyOfEventsPast.Clear();
            SetLabels();
        }

        /// <summary>
        /// No menu appears for an empty list; otherwise delete-selected and export are enabled only
        /// with a selection, while Delete All stays enabled.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (lvEvents.Items.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            deleteSelectedToolStripMenuItem.Enabled = exportSelectedToCsvToolStripMenuItem.Enabled
                = lvEvents.SelectedIndices.Count > 0;
        }

        /// <summary>
        /// Sorts columns 2 to 8 by typed values taken from the events or from subitem Tags, and
        /// leaves Sensor and Type to the base text comparison.
        /// </summary>
        class ListViewAlarmEventComparer : ListViewItemTextComparer
        {
            public ListViewAlarmEventComparer(ListView aLV)
                : base(aLV)
            {
            }

            /// <summary>
            /// A null time counts as DateTime.MinValue, so in ascending order events without a time
            /// come first.
            /// </summary>
            protected int CompareNullableDTs(DateTime? t1, DateTime? t2)
            {
                DateTime t10 = (t1 == null ? DateTime.MinValue : (DateTime)t1);
                DateTime t20 = (t2 == null ? DateTime.MinValue : (DateTime)t2);
                return DateTime.Compare(t10, t20);
            }

            /// <summary>
            /// A null limit counts as float.MinValue, so missing limits sort before any real value.
            /// </summary>
            protected int CompareNullableFloats(float? f1, float? f2)
            {
                float f10 = (f1 == null ? float.MinValue : (float)f1);
                float f20 = (f2 == null ? float.MinValue : (float)f2);
                return f10.CompareTo(f20);
            }

            protected override int AscendingCompare(ListViewItem xItem, ListViewItem yItem)
            {
                if (sortCol > 1)
                {
                    AlarmEvent xae = xItem.Tag as AlarmEvent;
                    AlarmEvent yae = yItem.Tag as AlarmEvent;
                    switch (sortCol)
                    {
                        case 2: // triggeredDT
                            return CompareNullableDTs(xae.triggeredDT, yae.triggeredDT);
                        case 3: // clearedDT
                            return CompareNullableDTs(xae.clearedDT, yae.clearedDT);
                        case 4: // duration stored as TimeSpan in Tag
                            // Every row tags subitem 4 with a TimeSpan, zero when there is no
                            // duration, so this cast does not meet a null.
                            return TimeSpan.Compare((TimeSpan)(xItem.SubItems[4].Tag), (TimeSpan)(yItem.SubItems[4].Tag));
                        case 5: // alarmMin
                            return CompareNullableFloats(xae.alarmMin, yae.alarmMin);
                        case 6: // alarmMax
                            return CompareNullableFloats(xae.alarmMax, yae.alarmMax);
                        case 7: // min value stored as a float tag the subitems (since they are grouped, should be same as in AlarmEvent
                        case 8: // max value stored as a float tag the subitems (since they are grouped, should be same as in AlarmEvent
                            // Both Tags were set as floats in AddListViewItem, so the cast to
                            // float is valid for every row.
                            float f = (float)xItem.SubItems[sortCol].Tag;
                            float f0 = (float)yItem.SubItems[sortCol].Tag;
                            return f.CompareTo(f0);
                        default:
                            break;
                    }
                }
                // Columns 0 and 1, and any index not handled above, use the base comparison.
                return base.AscendingCompare(xItem, yItem);
            }
        }
    }
}
