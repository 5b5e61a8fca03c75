using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GaldeRex
{
	// Reversible drawing, as gdi32's XOR raster operation gives it: a rectangle drawn twice leaves no trace.
	// mono has no gdi32.dll; its Graphics draw through a cairo context (libgdiplus), so the outline is
	// stroked in white with cairo's DIFFERENCE operator, which inverts the pixels under it.
	public static class GDI32
	{
		private const string cairo = "libcairo.so.2";
		private const int CAIRO_OPERATOR_DIFFERENCE = 23;
		private const int CAIRO_ANTIALIAS_NONE = 1;

		[DllImport(cairo)] private static extern void cairo_save(IntPtr cr);
		[DllImport(cairo)] private static extern void cairo_restore(IntPtr cr);
		[DllImport(cairo)] private static extern void cairo_set_operator(IntPtr cr, int op);
		[DllImport(cairo)] private static extern void cairo_set_antialias(IntPtr cr, int antialias);
		[DllImport(cairo)] private static extern void cairo_set_source_rgb(IntPtr cr, double red, double green, double blue);
		[DllImport(cairo)] private static extern void cairo_set_line_width(IntPtr cr, double width);
		[DllImport(cairo)] private static extern void cairo_rectangle(IntPtr cr, double x, double y, double width, double height);
		[DllImport(cairo)] private static extern void cairo_stroke(IntPtr cr);

		public static void DrawXORRectangle(Graphics gr, Pen pen, Rectangle rect)
		{
			// libgdiplus' GpGraphics begins { GraphicsBackEnd backend; cairo_t *ct; ... }
			IntPtr graphics = (IntPtr)typeof(Graphics).GetField("nativeObject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gr);
			IntPtr cr = Marshal.ReadIntPtr(graphics, IntPtr.Size);

			cairo_save(cr);
			cairo_set_operator(cr, CAIRO_OPERATOR_DIFFERENCE);
			cairo_set_antialias(cr, CAIRO_ANTIALIAS_NONE);
			cairo_set_source_rgb(cr, 1, 1, 1);
			cairo_set_line_width(cr, Math.Max(1, Math.Round(pen.Width)));
			cairo_rectangle(cr, rect.X + 0.5, rect.Y + 0.5, rect.Width, rect.Height);
			cairo_stroke(cr);
			cairo_restore(cr);
		}
	}
}
