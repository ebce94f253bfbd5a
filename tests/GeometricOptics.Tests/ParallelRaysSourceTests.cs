/*
 * These tests drag a ParallelRaysSource through its Mover. Source builds a vertical base 120 long
 * from (100, 100) to (100, 220) with 6 rays. Dragging the lower end far up cannot make the base
 * shorter than MinimumLengthByRays (6). After that drag the base stays vertical and the 6 source
 * points stay evenly spaced from the top. Dragging the body moves the whole source, while dragging
 * an end moves it only along the base's line. MoveToSavedPosition takes the source back to where
 * the body drag left it.
 */
using System.Drawing;
using System.Windows.Forms;
using GeometricOptics;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    public class ParallelRaysSourceTests
    {
        // a vertical source of 6 rays, 120 long, from (100, 100) down, in a shown form with its mover
        static ParallelRaysSource Source (Form form, Mover mover)
        {
            form.ClientSize = new Size (400, 400);
            form.Show ();
            ParallelRaysSource src = new ParallelRaysSource (form, mover, new PointF (100, 100), new PointF (100, 220), 6);
            src.IntoMover (mover, 0);
            return (src);
        }
        static void Drag (Mover mover, ParallelRaysSource src, Point ptFrom, Point ptTo)
        {
            Assert.True (mover.Catch (ptFrom, MouseButtons.Left));
            // Press needs the node that Catch found and must come before Move.
            src.Press (ptFrom, MouseButtons.Left, mover.CaughtNode);
            mover.Move (ptTo);
            int iObject, iNode;
            mover.Release (out iObject, out iNode);
        }

        [Fact]
        public void EndCannotShrinkBaseBelowRaysNeed ()
        {
            using (Form form = new Form ())
            {
                Mover mover = new Mover (form);
                ParallelRaysSource src = Source (form, mover);
                // Followed freely, this drag would leave a base of about 90 with a tilt.
                Drag (mover, src, new Point (100, 220), new Point (105, 130));     // lower end far up and aside
                Assert.Equal (ParallelRaysSource.MinimumLengthByRays (6), src.BaseLength, 3);
                // The length is exactly the minimum for 6 rays, which is below what 7 rays need.
                Assert.True (src.BaseLength < ParallelRaysSource.MinimumLengthByRays (7));  // "7 rays" disabled
                PointF [] pts = src.SourcePoints ();
                Assert.Equal (6, pts.Length);
                for (int i = 0; i < pts.Length; i++)
                {
                    Assert.Equal (100, pts [i].X, 3);
                    // The 6 points divide the base into 5 equal gaps.
                    Assert.Equal (100 + i * src.BaseLength / 5, pts [i].Y, 3);     // top first, evenly spaced
                }
            }
        }

        [Fact]
        public void BodyMovesSourceEndStretchesAlongBase ()
        {
            using (Form form = new Form ())
            {
                Mover mover = new Mover (form);
                ParallelRaysSource src = Source (form, mover);
                Drag (mover, src, new Point (100, 160), new Point (130, 170));
                // The body offset (30, 10) moves the top from (100, 100) to (130, 110); the length
                // is unchanged.
                Assert.Equal (new PointF (130, 110), src.Location);
                Assert.Equal (120, src.BaseLength, 3);
                Drag (mover, src, new Point (130, 110), new Point (150, 60));      // upper end up and aside
                // The end follows only the Y of the mouse, along the vertical base, so X stays
                // 130.
                Assert.Equal (130, src.Location.X, 3);
                Assert.Equal (60, src.Location.Y, 3);
                // With the base vertical, the light goes at angle 0, across the base.
                Assert.Equal (0, src.Angle_Light, 6);
                src.MoveToSavedPosition ();
                Assert.Equal (new PointF (130, 110), src.Location);
            }
        }
    }
}
