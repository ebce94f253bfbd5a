/*
 * Checks the plano-concave lens. A ray parallel to the axis and below it enters the curved face,
 * then leaves by the flat face D-E, bending further away from the axis as Snell's law requires. On
 * a bare form, a right-button drag turns the lens a quarter turn, leaving Angle_Degree at -90, and
 * setting VerticalAxis leaves it there.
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
    public class LensPlanoConcaveTests
    {
        [Fact]
        public void WindowTracesTheRayTurningAwayFromTheAxisAtBothFaces ()
        {
            using (Form_Lens_PlanoConcave form = Open<Form_Lens_PlanoConcave> ())
            {
                Lens_PlanoConcave lens = Field<Lens_PlanoConcave> (form, "m_lens");
                Flashlight flash = Field<Flashlight> (form, "flash_light");
                flash.RaySource = new PointF (lens.Point_M.X - 300, lens.Point_M.Y + 120);     // below the axis, parallel to it
                flash.Angle = 0;
                // The route is recomputed explicitly after placing the flashlight, and ptsRay is
                // read only after that.
                form.RayRoute ();
                List<PointF> pts = Field<List<PointF>> (form, "ptsRay");
                Assert.Equal (4, pts.Count);                                                   // curved face, flat face D-E, away
                Assert.True (Auxi_Geometry.Distance_PointSegment (pts [2], lens.Point_D, lens.Point_E) < 0.5);
                double angleIn = Auxi_Geometry.Angle (pts [1], pts [2]), angleOut = Auxi_Geometry.Angle (pts [2], pts [3]);
                // Both segments head away from the axis, and the one leaving the glass does so
                // more steeply.
                Assert.True (angleIn < 0 && angleOut < angleIn);
                // Both sides of the face meet the axis as their normal, so direction angles act as
                // angles of incidence; for example -10° inside gives about -15.1° outside, since
                // 1.5·sin 10° / 1.0003 ≈ 0.2604.
                Assert.Equal (1.5 * Math.Sin (angleIn), 1.0003 * Math.Sin (angleOut), 4);       // Snell's law at the flat face across the axis
            }
        }

        [Fact]
        public void RightButtonTurnKeepsTheAngleWithinHalfTurnSoTheAxisSnapsToTheNearestSide ()
        {
            using (Form form = new Form ())
            {
                form.ClientSize = new Size (900, 700);
                form.Show ();
                Mover mover = new Mover (form);
                Lens_PlanoConcave lens = new Lens_PlanoConcave (form, mover, new PointF (450, 350), 600, 340, 0, Color.LightBlue);
                lens.IntoMover (mover, 0);
                Point pt = new Point (450, 450);                  // the body below M
                Assert.True (mover.Catch (pt, MouseButtons.Right));
                // The lens's own Press runs with the caught node, because the bare test form has
                // no mouse handler to call it.
                lens.Press (pt, MouseButtons.Right, mover.CaughtNode);
                mover.Move (new Point (380, 420));
                // From (450, 450) below the centre (450, 350) to (350, 350) left of it is a
                // quarter turn around the centre; the move through (380, 420) gives an
                // intermediate step.
                mover.Move (new Point (350, 350));                // the mouse turned a quarter clockwise: the lens too
                int iObject, iNode;
                mover.Release (out iObject, out iNode);
                Assert.Equal (-90, lens.Angle_Degree, 6);
                // Setting VerticalAxis must not flip -90 to +90, because -90 is already the
                // vertical side nearest to the current angle.
                lens.VerticalAxis = true;
                Assert.Equal (-90, lens.Angle_Degree, 6);
            }
        }
    }
}
