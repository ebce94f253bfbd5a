// Stand-in for MoveGraphLibrary's Auxi_Common (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    public static class Auxi_Common
    {
        public static string [] strAlphabet = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M",
                                                "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

        // the same angle in (-pi, pi]
        public static double LimitedRadian (double angle)
        {
            double a = Math.IEEERemainder (angle, 2 * Math.PI);
            return (a <= -Math.PI ? a + 2 * Math.PI : a);
        }
        // the same angle in (-180, 180]
        public static double LimitedDegree (double angle)
        {
            double a = Math.IEEERemainder (angle, 360);
            return (a <= -180 ? a + 360 : a);
        }
        // the same font, its size multiplied by coef
        public static Font FontZoomed (Font fnt, double coef)
        {
            return (new Font (fnt.FontFamily, Math.Max ((float) (fnt.Size * coef), 1f), fnt.Style, fnt.Unit));
        }
        // Screen position for the form: its top left corner gap pixels right and down from ptScreen, but not further right
        // than xMax nor lower than yMax (screen coordinates), and the whole form on the working area of that screen.
        public static Point FormPosition (Form form, Point ptScreen, int xMax, int yMax, int gap)
        {
            Rectangle rcWork = Screen.FromPoint (ptScreen).WorkingArea;
            int x = Math.Min (ptScreen.X + gap, xMax), y = Math.Min (ptScreen.Y + gap, yMax);
            x = Math.Max (rcWork.Left, Math.Min (x, rcWork.Right - form.Width));
            y = Math.Max (rcWork.Top, Math.Min (y, rcWork.Bottom - form.Height));
            return (new Point (x, y));
        }
        public static Point FormPosition (Form form, Point ptScreen, int xMax, int yMax)
        {
            return (FormPosition (form, ptScreen, xMax, yMax, 0));
        }
        // the least value (of those > 0 if positiveOnly) and its index (-1 and double.MaxValue if none)
        public static double MinValue (double [] values, bool positiveOnly, out int iMin)
        {
            double min = double.MaxValue;
            iMin = -1;
            for (int i = 0; i < values.Length; i++)
            {
                if ((positiveOnly && values [i] <= 0) || (iMin >= 0 && values [i] >= min)) continue;
                min = values [i];
                iMin = i;
            }
            return (min);
        }
    }
}
