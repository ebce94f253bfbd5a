using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // "Dispersion in droplet": a ray refracts into the droplet, reflects once inside and refracts out;
    // its angles are those of Snell's law
    public class DropletTests
    {
        // the window shown, then put in its default view by its own menu command
        internal static void WithDefaultView<T> (Action<T> check) where T : Form
        {
            using (T form = Open<T> ())
                check (form);
        }
        // the primary rainbow ray: in at i, refracted to r, so turned by 180 + 2i - 4r (degrees)
        internal static double Scattering (double sinIncidence, double index, out double i, out double r)
        {
            i = Math.Asin (sinIncidence);
            // 1.0003 is the index of air on the way in; sin i = 100 / 120 gives i about 56.44, and
            // with 1.33, r about 38.81 and a turn of about 137.6.
            r = Math.Asin (1.0003 * sinIncidence / index);
            i *= 180 / Math.PI;
            r *= 180 / Math.PI;
            return (180 + 2 * i - 4 * r);
        }
        internal static void Near (double expected, string cell)
        {
            // The cells hold two decimals; 0.006 covers their rounding of 0.005 and a little more.
            Assert.InRange (double.Parse (cell), expected - 0.006, expected + 0.006);
        }

        [Fact]
        public void RedAndBlueAnglesFollowSnellsLaw ()
        {
            // default view: the ray along 0 degrees passes 100 above the centre of the droplet of radius 120
            WithDefaultView<Form_Droplet_Dispersion> (form => {
                List<string []> rows = Rows (Field<ListView_GR> (form, "listRays"));
                // Column 1 is red (1.33), column 2 blue (1.341).
                double [] index = { 1.33, 1.341 };
                for (int col = 1; col <= 2; col++)
                {
                    double i, r, scattering = Scattering (100.0 / 120, index [col - 1], out i, out r);
                    // Row 0 is the ray's distance from the centre, 100 for both colours.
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
                Circle_Unicoloured circle = Field<Circle_Unicoloured> (form, "circle");
                List<string []> rows = Rows (Field<ListView_GR> (form, "listRays"));
                // The droplet moves 200 down from (550, 360); its centre is then 300 below the
                // ray, beyond its radius of 120, so no cell may hold a value.
                Drag (form, new Point (550, 400), new Point (550, 600));      // the droplet off the ray at y = 260
                Assert.Equal (new PointF (550, 560), circle.Center);
                Assert.Equal (120, circle.Radius);
                Assert.All (rows, row => Assert.Equal (new [] { "  ", "  " }, new [] { row [1], row [2] }));
                // (670, 560) is on the rim, 120 right of the centre; dragging it to 900 makes the
                // radius 350, more than the 300 to the ray, so row 0 shows 300.00.
                Drag (form, new Point (670, 560), new Point (900, 560));      // the rim: the droplet grows back onto the ray
                Assert.Equal (new PointF (550, 560), circle.Center);
                Assert.Equal (350, circle.Radius);
                Assert.Equal ("300.00", rows [0] [1]);
                Assert.NotEqual ("  ", rows [5] [2]);
            });
        }
    }
}
