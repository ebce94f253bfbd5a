/*
 * These tests drive the flat mirror window and a bare Mirror_Flat. WithWindow opens the window and
 * hands each check the form, its ray points and a lookup of table values. The checks cover where
 * the ray meets the face, the reflected direction and the table rows. They also turn the mirror so
 * that the ray lands on its back, and use the tuning form to switch point and mirror names. The
 * Theory builds its own form and Mover and drags the mirror's end and back under each Resizing
 * setting to see which drags resize and which move the mirror.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // "Flat mirror": in the default view the flashlight at (230, 290) aims at the middle of the mirror A (400, 170) -
    // B (600, 170), 24.84 degrees up, and meets the face A-B (the body is above it, from y = 160) at (489.2, 170)
    public class MirrorFlatTests
    {
        // the window in its default view (not one that an earlier test saved), its ray and its table's column of values
        static void WithWindow (Action<Form_Mirror_Flat_Single, List<PointF>, Func<int, string>> check)
        {
            using (Form_Mirror_Flat_Single form = Open<Form_Mirror_Flat_Single> ())
            {
                // value (i) returns the text in column 1 of row i of the listParams table.
                List<string []> rows = Rows (Field<ListView_GR> (form, "listParams"));
                check (form, Field<List<PointF>> (form, "ptsRay"), i => rows [i] [1]);
                form.Close ();
            }
        }

        [Fact]
        public void RayReflectsFromTheFaceAndTheTableShowsTheAngleOfIncidence ()
        {
            WithWindow ((form, ray, value) => {
                // The three ray points are the source, the hit on the face and the end of the
                // reflected ray.
                Assert.Equal (3, ray.Count);
                // The aim rises 125 over 270. The face at y = 170 is 120 above the source, so the
                // hit is 120 · 270 / 125 = 259.2 to the right: 230 + 259.2 = 489.2.
                Assert.Equal (489.2, ray [1].X, 1);
                Assert.Equal (170, ray [1].Y, 3);
                // Reflection off a horizontal face flips the vertical part, so the ray leaving
                // upward at atan2 (125, 270) goes out at its negative.
                Assert.Equal (-Math.Atan2 (125, 270), Auxi_Geometry.Angle (ray [1], ray [2]), 4);   // 24.84 degrees down
                // Row 5 shows the hit point with its coordinates rounded.
                Assert.Equal ("(489, 170)", value (5));
                // Row 6 shows the angle of incidence from the normal: 90 − 24.84 = 65.16.
                Assert.Equal ("65.16", value (6));
            });
        }

        [Fact]
        public void RayOnTheBackOfTheMirrorIsAbsorbed ()
        {
            WithWindow ((form, ray, value) => {
                // The right-button drag from one side of the middle to the other turns the mirror
                // by π.
                Drag (form, new Point (580, 165), new Point (420, 165), MouseButtons.Right);   // half a turn about the middle (500, 165)
                Mirror_Flat mirror = Field<Mirror_Flat> (form, "mirror");
                Assert.Equal (Math.PI, mirror.Angle, 6);
                // A (400, 170) reflected through the middle (500, 165) lands at (1000 − 400, 330 −
                // 170) = (600, 160).
                Assert.Equal (new PointF (600, 160), mirror.Vertices [0]);
                // After the half turn the absorbing body faces the ray, so the ray ends where it
                // meets the mirror.
                Assert.Equal (2, ray.Count);                                               // stops on the back at y = 170
                Assert.Equal (489.2, ray [1].X, 1);
                Assert.Equal (170, ray [1].Y, 3);
                // With no reflection, row 6 holds only blanks.
                Assert.Equal ("  ", value (6));
            });
        }

        [Fact]
        public void TuningFormShowsNamesOnTheMirror ()
        {
            WithWindow ((form, ray, value) => {
                Click (form, "Click_miModify_Mirror");
                Mirror_Flat mirror = Field<Mirror_Flat> (form, "mirror");
                Form_Tuning_Mirror_Flat tuning = mirror.TuningForm;
                Assert.True (tuning.Visible);
                // These are the defaults before the tuning form is used.
                Assert.True (mirror.ShowName_A && !mirror.Show_MirrorName);
                Rectangle_CellsInView cells = Field<Rectangle_CellsInView> (tuning, "cellsPointNames");
                // A click in the middle of the first cell of the point names must hide A's name
                // and show B's, as the asserts below expect.
                Click (tuning, Auxi_Geometry.Middle (cells.CellArea (0)));
                CheckBox_GR chbox = Field<CheckBox_GR> (tuning, "chbox_MirrorName");
                // This point is 7 px in from the box's left edge and at half its height, which
                // lands on the check mark.
                Click (tuning, new PointF (chbox.Left + 7, chbox.Top + chbox.Height / 2));
                Assert.False (mirror.ShowName_A);
                Assert.True (mirror.ShowName_B);
                Assert.True (mirror.Show_MirrorName);
                tuning.Close ();
                // Closing the tuning form leaves the mirror without one.
                Assert.Null (mirror.TuningForm);
            });
        }

        // a mirror 200 long and 10 thick: its end B-C is dragged 30 further, then its back 10 further out
        [Theory]
        [InlineData (Resizing.None, 200, 10)]
        [InlineData (Resizing.NS, 200, 19)]
        [InlineData (Resizing.WE, 229, 10)]
        [InlineData (Resizing.Any, 229, 19)]
        public void ResizingDecidesWhetherEndAndBackResizeOrMove (Resizing resizing, double length, double thickness)
        {
            using (Form form = new Form { ClientSize = new Size (800, 600) })
            {
                form.Show ();
                Mover mover = new Mover (form);
                // A is at (400, 300) and B at (600, 300); the body is 10 thick and lies above A-B,
                // with its back at y = 290.
                Mirror_Flat mirror = new Mirror_Flat (form, mover, new PointF (400, 300), new PointF (600, 300));
                mirror.Resizing = resizing;
                mirror.IntoMover (mover, 0);
                // The first drag presses just inside end B-C and moves 30 right. The second
                // presses 1 px inside the back and moves 10 up.
                foreach (Point [] drag in new Point [] [] { new [] { new Point (599, 295), new Point (629, 295) },
                                                            new [] { new Point (530, 291), new Point (530, 281) } })
                {
                    Assert.True (mover.Catch (drag [0], MouseButtons.Left));
                    // Press is given the node that Catch found, and it comes before Move.
                    mirror.Press (drag [0], MouseButtons.Left, mover.CaughtNode);
                    mover.Move (drag [1]);
                    int iObject, iNode;
                    mover.Release (out iObject, out iNode);
                }
                PointF [] pts = mirror.Vertices;
                Assert.Equal (length, Auxi_Geometry.Distance (pts [0], pts [1]), 3);
                Assert.Equal (thickness, Auxi_Geometry.Distance (pts [1], pts [2]), 3);
                // When the end drag does not stretch the mirror, it moves the whole mirror 30
                // right, so A.X becomes 430. When the back drag does not thicken it, the mirror
                // moves 10 up, so A.Y becomes 290.
                Assert.Equal (length == 200 ? 430 : 400, pts [0].X, 3);     // A stays, or goes with the moved body
                Assert.Equal (thickness == 10 ? 290 : 300, pts [0].Y, 3);
            }
        }
    }
}
