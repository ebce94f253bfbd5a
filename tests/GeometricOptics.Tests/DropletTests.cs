using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GeometricOptics;
using Xunit;

namespace GeometricOptics.Tests
{
    // "Dispersion in droplet": a ray refracts into the droplet, reflects once inside and refracts out;
    // its angles are those of Snell's law
    public class DropletTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        internal static object Field (object obj, string name)
        {
            return (obj.GetType ().GetField (name, Private).GetValue (obj));
        }
        // the cells of a list, row by row
        internal static List<string []> Rows (object form, string list)
        {
            return ((List<string []>) Field (Field (form, list), "rows"));
        }
        // the window shown, then put in its default view by its own menu command
        internal static void WithDefaultView<T> (Action<T> check) where T : Form, new ()
        {
            using (T form = new T ())
            {
                form.Show ();
                typeof (T).GetMethod ("Click_miDefaultView", Private).Invoke (form, new object [] { null, EventArgs.Empty });
                check (form);
            }
        }
        internal static void Drag (Form form, Point ptFrom, Point ptTo)
        {
            foreach (var step in new [] { Tuple.Create ("OnMouseDown", ptFrom), Tuple.Create ("OnMouseMove", ptTo), Tuple.Create ("OnMouseUp", ptTo) })
                typeof (Control).GetMethod (step.Item1, Private).Invoke (form, new object [] { new MouseEventArgs (MouseButtons.Left, 1, step.Item2.X, step.Item2.Y, 0) });
        }
        // the primary rainbow ray: in at i, refracted to r, so turned by 180 + 2i - 4r (degrees)
        internal static double Scattering (double sinIncidence, double index, out double i, out double r)
        {
            i = Math.Asin (sinIncidence);
            r = Math.Asin (1.0003 * sinIncidence / index);
            i *= 180 / Math.PI;
            r *= 180 / Math.PI;
            return (180 + 2 * i - 4 * r);
        }
        internal static void Near (double expected, string cell)
        {
            Assert.InRange (double.Parse (cell), expected - 0.006, expected + 0.006);
        }

        [Fact]
        public void RedAndBlueAnglesFollowSnellsLaw ()
        {
            // default view: the ray along 0 degrees passes 100 above the centre of the droplet of radius 120
            WithDefaultView<Form_Droplet_Dispersion> (form => {
                List<string []> rows = Rows (form, "listRays");
                double [] index = { 1.33, 1.341 };
                for (int col = 1; col <= 2; col++)
                {
                    double i, r, scattering = Scattering (100.0 / 120, index [col - 1], out i, out r);
                    Assert.Equal ("100.00", rows [0] [col]);
                    Near (i, rows [2] [col]);
                    Near (r, rows [3] [col]);
                    Near (-scattering, rows [4] [col]);          // turned clockwise from the incoming 0 degrees
                    Near (scattering, rows [5] [col]);
                }
            });
        }

        [Fact]
        public void InsideMovesRimResizesAndAMissBlanksEveryRow ()
        {
            WithDefaultView<Form_Droplet_Dispersion> (form => {
                Circle_Unicoloured circle = (Circle_Unicoloured) Field (form, "circle");
                List<string []> rows = Rows (form, "listRays");
                Drag (form, new Point (550, 400), new Point (550, 600));      // the droplet off the ray at y = 260
                Assert.Equal (new PointF (550, 560), circle.Center);
                Assert.Equal (120, circle.Radius);
                Assert.All (rows, row => Assert.Equal (new [] { "  ", "  " }, new [] { row [1], row [2] }));
                Drag (form, new Point (670, 560), new Point (900, 560));      // the rim: the droplet grows back onto the ray
                Assert.Equal (new PointF (550, 560), circle.Center);
                Assert.Equal (350, circle.Radius);
                Assert.Equal ("300.00", rows [0] [1]);
                Assert.NotEqual ("  ", rows [5] [2]);
            });
        }
    }
}
