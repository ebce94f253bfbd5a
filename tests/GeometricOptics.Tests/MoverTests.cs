/*
 * These tests show the Mover's catching rules on a Flashlight. The local Drag runs Catch, then the
 * object's Press with the caught node, then Move and Release, and asserts that each step succeeds.
 * A left-button drag on the body moves the flashlight by the mouse offset. A right-button drag
 * turns it about its ray source, which stays put.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GeometricOptics;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    // The mover's catching and dragging rules, through the program's own objects
    public class MoverTests
    {
        static void Drag (Mover mover, Point ptFrom, Point ptTo, MouseButtons button, Action<int> press)
        {
            Assert.True (mover.Catch (ptFrom, button));
            // Press must come after Catch, because it needs the caught node, and before Move.
            press (mover.CaughtNode);
            Assert.True (mover.Move (ptTo));
            int iObject, iNode;
            Assert.True (mover.Release (out iObject, out iNode));
        }

        [Fact]
        public void FlashlightMovesByItsBodyAndTurnsByTheRightButton ()
        {
            using (Form form = new Form ())
            {
                form.Show ();
                Mover mover = new Mover (form);
                Flashlight light = new Flashlight (form, mover, new PointF (200, 100), 0);
                light.IntoMover (mover, 0);
                // The point 40 from the source, opposite the light's direction 0, lies on the
                // body.
                Point ptBody = Point.Round (Auxi_Geometry.PointToPoint (light.RaySource, Math.PI, 40));

                Drag (mover, ptBody, ptBody + new Size (30, 20), MouseButtons.Left, node => light.Press (ptBody, MouseButtons.Left, node));
                // The offset (30, 20) takes the source from (200, 100) to (230, 120).
                Assert.Equal (new PointF (230, 120), light.RaySource);
                Assert.False (mover.Catch (ptBody, MouseButtons.Left));          // the cover went with the body
                Point ptNow = ptBody + new Size (30, 20);

                // The body lies opposite the light, so pulling it to the angle 3π/2 from the
                // source points the light at π/2.
                Point ptTurned = Point.Round (Auxi_Geometry.PointToPoint (light.RaySource, Math.PI / 2 + Math.PI, 40));
                Drag (mover, ptNow, ptTurned, MouseButtons.Right, node => light.Press (ptNow, MouseButtons.Right, node));
                Assert.Equal (Math.PI / 2, light.Angle, 2);
                // Turning the flashlight leaves the ray source where it was.
                Assert.Equal (new PointF (230, 120), light.RaySource);
            }
        }
    }
}
