// Stand-in for MoveGraphLibrary's Auxi_Convert (the library can't be had): written from its callers in src/.
// The To... methods read values as the callers save them into the registry: strings from strs [iStart] on.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    public static class Auxi_Convert
    {
        public const double RIGHT_ANGLE = Math.PI / 2;

        public static double DegreeToRadian (double angle)
        {
            return (angle * Math.PI / 180);
        }
        public static double RadianToDegree (double angle)
        {
            return (angle * 180 / Math.PI);
        }
        // "(x, y)", rounded
        public static string PointToStr (PointF pt)
        {
            return ("(" + pt.X.ToString ("F0") + ", " + pt.Y.ToString ("F0") + ")");
        }
        // the number typed in str; if there is none, false and (if bShowMessage) a message naming the value
        public static bool GetDouble (string str, string strValueName, out double value, bool bShowMessage)
        {
            if (double.TryParse (str, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ||
                double.TryParse (str, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return (true);
            if (bShowMessage)
            {
                MessageBox.Show ("\"" + str + "\" is not a number", strValueName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return (false);
        }
        static int ToInt (string str)
        {
            return ((int) Math.Round (Convert.ToDouble (str)));
        }
        // width, height
        public static Size ToSize (string [] strs, int iStart)
        {
            return (new Size (ToInt (strs [iStart]), ToInt (strs [iStart + 1])));
        }
        // name, size in points, style
        public static Font ToFont (string [] strs, int iStart)
        {
            return (new Font (strs [iStart], Convert.ToSingle (strs [iStart + 1]), (FontStyle) ToInt (strs [iStart + 2]), GraphicsUnit.Point));
        }
        // x, y
        public static PointF ToPointF (string [] strs, int iStart)
        {
            return (new PointF (Convert.ToSingle (strs [iStart]), Convert.ToSingle (strs [iStart + 1])));
        }
        // A, R, G, B
        public static Color ToColor (string [] strs, int iStart)
        {
            return (Color.FromArgb (ToInt (strs [iStart]), ToInt (strs [iStart + 1]), ToInt (strs [iStart + 2]), ToInt (strs [iStart + 3])));
        }
        // A, R, G, B, width, dash style
        public static Pen ToPen (string [] strs, int iStart)
        {
            Pen pen = new Pen (ToColor (strs, iStart), Convert.ToSingle (strs [iStart + 4]));
            pen.DashStyle = (DashStyle) ToInt (strs [iStart + 5]);
            return (pen);
        }
        // x, y, width, height
        public static RectangleF ToRectangleF (string [] strs, int iStart)
        {
            return (new RectangleF (ToPointF (strs, iStart), new SizeF (Convert.ToSingle (strs [iStart + 2]), Convert.ToSingle (strs [iStart + 3]))));
        }
    }
}
