/*
 * Holds the four colours for drawing a sensor widget's name and value, foreground and background,
 * with one SolidBrush per colour kept in step. Colours come from defaults or from a BinaryReader,
 * in the same order WriteColorsToWriter writes them as ARGB ints. Each setter and CopyColors
 * recolours the existing brushes in place instead of creating new ones, so any code holding a
 * brush sees the change.
 */
using System.Drawing;
using OpenHardwareMonitor.Hardware;
using System.IO;

namespace GaldeRex
{
	public class SensorWidgetColorScheme
	{
		/// <summary>
		/// True while a widget uses its sensor type's shared scheme; ProbeConfig saves a widget's
		/// own colours only when this is false.
		/// </summary>
		public bool byType = true;

		private Color nameFontColor;
		private Color nameBackColor;
		private Color valueFontColor;
		private Color valueBackColor;

		private SolidBrush valueFontBrush;
		private SolidBrush valueBackBrush;
		private SolidBrush nameFontBrush;
		private SolidBrush nameBackBrush;

		public SensorWidgetColorScheme()
		{
			nameFontColor = Color.Black;
			nameBackColor = Color.LightGray;
			valueFontColor = Color.FromArgb(64, 64, 64);
			valueBackColor = Color.FromArgb(185, 209, 234);
			CreateBrushes();
		}

		public SensorWidgetColorScheme(BinaryReader br)
		{
			nameFontColor = Color.FromArgb(br.ReadInt32());
			nameBackColor = Color.FromArgb(br.ReadInt32());
			valueFontColor = Color.FromArgb(br.ReadInt32());
			valueBackColor = Color.FromArgb(br.ReadInt32());
			CreateBrushes();
		}

		public void WriteColorsToWriter(BinaryWriter bw)
		{
			bw.Write(nameFontColor.ToArgb());
			bw.Write(nameBackColor.ToArgb());
			bw.Write(valueFontColor.ToArgb());
			bw.Write(valueBackColor.ToArgb());
		}

		void CreateBrushes()
		{
			nameFontBrush = new SolidBrush(nameFontColor);
			valueFontBrush = new SolidBrush(valueFontColor);
			nameBackBrush = new SolidBrush(nameBackColor);
			valueBackBrush = new SolidBrush(valueBackColor);
		}

		/// <summary>
		/// Only brushes whose colour differs are changed; the brush objects themselves stay the
		/// same.
		/// </summary>
		void UpdateBrushes()
		{
			if (nameFontBrush.Color != nameFontColor) nameFontBrush.Color = nameFontColor;
			if (valueFontBrush.Color != valueFontColor) valueFontBrush.Color = valueFontColor;
			if (nameBackBrush.Color != nameBackColor) nameBackBrush.Color = nameBackColor;
			if (valueBackBrush.Color != valueBackColor) valueBackBrush.Color = valueBackColor;
		}

		/// <summary>
		/// Copies colour values, not the object, so later edits to swcs do not reach this scheme;
		/// byType is not copied.
		/// </summary>
		public void CopyColors(SensorWidgetColorScheme swcs)
		{
			this.nameFontColor = swcs.nameFontColor;
			this.nameBackColor = swcs.nameBackColor;
			this.valueFontColor = swcs.valueFontColor;
			this.valueBackColor = swcs.valueBackColor;
			UpdateBrushes();
		}

		public SolidBrush ForeNameBrush { get { return nameFontBrush; } }
		public SolidBrush BackNameBrush { get { return nameBackBrush; } }
		public SolidBrush ForeValueBrush { get { return valueFontBrush; } }
		public SolidBrush BackValueBrush { get { return valueBackBrush; } }

		public Color NameFontColor { get { return nameFontColor; } set { nameFontColor = value; UpdateBrushes(); } }
		public Color NameBackgroundColor { get { return nameBackColor; } set { nameBackColor = value; UpdateBrushes(); } }
		public Color ValueFontColor { get { return valueFontColor; } set { valueFontColor = value; UpdateBrushes(); } }
		public Color ValueBackgroundColor { get { return valueBackColor; } set { valueBackColor = value; UpdateBrushes(); } }
	}
}
