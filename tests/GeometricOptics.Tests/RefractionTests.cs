using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // "Refraction and total internal reflection": a flashlight over or under the air - water border (the middle of the window)
    public class RefractionTests
    {
        // the window in its default view (nothing restored from an earlier window)
        static Form_Refraction Window ()
        {
            // With false, a missing key throws nothing, so the window always opens in its default
            // view.
            Registry.CurrentUser.DeleteSubKeyTree (Form_Main.strRegKey + "Form_Refraction", false);
            Form_Refraction form = new Form_Refraction ();
            form.Show ();
            return (form);
        }
        static double Deg (double rad) { return (rad * 180 / Math.PI); }
        static double Rad (double deg) { return (deg * Math.PI / 180); }

        [Fact]
        public void RayAndAnglesFromAirAndFromWater ()
        {
            using (Form_Refraction form = Window ())
            {
                Flashlight flash = Field<Flashlight> (form, "flash_light");
                List<PointF> ray = Field<List<PointF>> (form, "ptsRay");
                ListView_GR list = Field<ListView_GR> (form, "listParams");
                float yBorder = form.ClientSize.Height / 2;

                // from the air, 25 degrees down to the right: 65 degrees from the normal, into the water
                double beta = Math.Asin (1.0003 * Math.Sin (Rad (65)) / 1.33);
                // Source point, the point on the border, and the end of the refracted ray.
                Assert.Equal (3, ray.Count);
                Assert.Equal (yBorder, ray [1].Y, 2);
                // Straight down is -PI / 2, so the ray goes beta to the right of the downward
                // normal.
                Assert.Equal (-Math.PI / 2 + beta, Auxi_Geometry.Angle (ray [1], ray [2]), 4);
                Assert.Equal ("65.00", Rows (list) [3] [1]);
                Assert.Equal (Deg (beta).ToString ("F2"), Rows (list) [4] [1]);

                // dragged by its body 300 down, into the water: the ray goes down and meets nothing
                PointF ptBody = Auxi_Geometry.PointToPoint (flash.RaySource, flash.Angle + Math.PI, 30);
                Drag (form, ptBody, new PointF (ptBody.X, ptBody.Y + 300));
                Assert.True (flash.RaySource.Y > yBorder);
                Assert.Equal (2, ray.Count);
                // Three spaces mark an empty value.
                Assert.Equal ("   ", Rows (list) [3] [1]);

                // turned up to the right, 30 degrees from the normal: out into the air
                flash.Angle_Degree = 60;
                // Setting the angle in code redraws nothing, so the route and the list are rebuilt
                // by hand.
                form.RayRoute ();
                form.FillList ();
                // sin b = 1.33 * 0.5 / 1.0003 = 0.665, b = 41.7 degrees.
                beta = Math.Asin (1.33 * Math.Sin (Rad (30)) / 1.0003);
                Assert.Equal (3, ray.Count);
                Assert.Equal (Math.PI / 2 - beta, Auxi_Geometry.Angle (ray [1], ray [2]), 4);
                Assert.Equal ("30.00", Rows (list) [3] [1]);
                Assert.Equal (Deg (beta).ToString ("F2"), Rows (list) [4] [1]);

                // 49 degrees from the normal, past the critical 48.77: all reflected back into the water
                flash.Angle_Degree = 41;
                form.RayRoute ();
                form.FillList ();
                Assert.True (ray [2].Y > yBorder);
                // The reflected ray leaves at -41 degrees, the mirror image of the incoming 41.
                Assert.Equal (Rad (-41), Auxi_Geometry.Angle (ray [1], ray [2]), 4);
                Assert.Equal ("49.00", Rows (list) [3] [1]);
                Assert.Equal ("   ", Rows (list) [4] [1]);
            }
        }

        // the list's rows and its comment under it, also after a new font (menu Font...) makes the list bigger
        [Fact]
        public void ListRowsAndCommentUnderIt ()
        {
            using (Form_Refraction form = Window ())
            {
                ListView_GR list = Field<ListView_GR> (form, "listParams");
                string [] texts = { "Index of refraction (air)", "1.0003", "Index of refraction (water)", "1.33",
                                    "Critical angle", "48.77", "Angle of incidence", "65.00" };
                for (int i = 0; i < texts.Length; i++)
                    Assert.Equal (texts [i], Rows (list) [i / 2] [i % 2]);
                Assert.Equal ("Angles are in degrees", list.Comment.Text);
                // The font doubles, so the list grows and the comment must follow it.
                list.Font = new Font (list.Font.FontFamily, 2 * list.Font.SizeInPoints);
                // The comment stays just under the list (within 5) and centred on it.
                Assert.InRange (list.Comment.RectAround.Top - list.Bottom, 0, 5);
                Assert.Equal (list.Left + list.Width / 2, list.Comment.Location.X, 2);
            }
        }
    }
}
