// Stand-in for MoveGraphLibrary's Auxi_Drawing (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MoveGraphLibrary
{
    public static class Auxi_Drawing
    {
        public static void FillCircle (this Graphics grfx, PointF ptCenter, double radius, Color clr)
        {
            float r = (float) radius;
            using (SolidBrush brush = new SolidBrush (clr))
            {
                grfx.FillEllipse (brush, ptCenter.X - r, ptCenter.Y - r, 2 * r, 2 * r);
            }
        }
        // the text turned by angleDeg (counter-clockwise) about pt, which is at its top centre (N), centre (M) or bottom centre (S)
        public static void Text (this Graphics grfx, string txt, Font fnt, double angleDeg, Color clr, PointF pt, TextBasis basis)
        {
            PointF ptLT = Auxi_Geometry.TextGeometry (grfx.MeasureString (txt, fnt), angleDeg, pt, basis) [0];
            GraphicsState state = grfx.Save ();
            grfx.TranslateTransform (ptLT.X, ptLT.Y);
            grfx.RotateTransform ((float) -angleDeg);
            using (SolidBrush brush = new SolidBrush (clr))
            {
                grfx.DrawString (txt, fnt, brush, 0, 0);
            }
            grfx.Restore (state);
        }
        // top of a button that sets a colour: the rainbow from left to right
        public static void ButtonTop_Rainbow (Graphics grfx, RectangleF rc)
        {
            if (rc.Width <= 0 || rc.Height <= 0) return;
            ColorBlend blend = new ColorBlend (7);
            for (int i = 0; i < 7; i++)
            {
                blend.Colors [i] = Auxi_Colours.ColorPredefined (i);
                blend.Positions [i] = i / 6f;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush (rc, Color.Red, Color.Violet, LinearGradientMode.Horizontal))
            {
                brush.InterpolationColors = blend;
                grfx.FillRectangle (brush, rc);
            }
        }
        // top of a button that sets a font: letters in the middle
        public static void ButtonTop_Letters (Graphics grfx, RectangleF rc)
        {
            if (rc.Width <= 0 || rc.Height <= 0) return;
            using (Font fnt = new Font (FontFamily.GenericSerif, Math.Max (rc.Height * 0.55f, 1f), FontStyle.Bold, GraphicsUnit.Pixel))
            using (StringFormat fmt = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                grfx.DrawString ("Aa", fnt, Brushes.Black, rc, fmt);
            }
        }
    }
}
