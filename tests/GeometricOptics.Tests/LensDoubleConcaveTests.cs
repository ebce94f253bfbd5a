/*
 * Checks the double concave lens window in two ways. The traced parallel rays must spread away
 * from the axis, and traced backwards they must cross it at the negative focus for the paraxial
 * ray and nearer the lens for an outer ray. A click in a hollow of the lens must reach an object
 * lying under it, while a click in the glass must catch the lens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.SphericalAberrationTests;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class LensDoubleConcaveTests
    {
        [Fact]
        public void RaysDivergeFromVirtualFocusTheOuterFromNearer ()
        {
            using (Form_Lens_DoubleConcave form = Open<Form_Lens_DoubleConcave> ())
            {
                Lens_DoubleConcave lens = Field<Lens_DoubleConcave> (form, "lens");
                List<PointF> [] rays = Field<List<PointF> []> (form, "m_Rays");
                PointF ptM = lens.Location;
                // The arguments are the surrounding and glass refractive indices, the same pair
                // used for Snell's law elsewhere; a diverging lens gives a negative focus.
                double focus = lens.Focus (1.0003, 1.5);
                Assert.True (focus < 0);
                foreach (List<PointF> route in rays)
                {
                    Assert.Equal (4, route.Count);
                    // route[2] to route[3] is the segment after the lens: its end must be more
                    // than 10 farther from the axis than its start.
                    Assert.True (Math.Abs (route [3].Y - ptM.Y) > Math.Abs (route [2].Y - ptM.Y) + 10);   // away from the axis
                }
                // traced back, the rays leaving the lens cross the axis before it: paraxial ones at F, outer ones nearer
                float xInner = CrossingX (rays [2], 2, ptM.Y), xOuter = CrossingX (rays [0], 2, ptM.Y);
                // The tolerance is 1% of |F|, so a focus of -200 allows ±2; xInner - ptM.X is
                // negative here because the virtual focus lies before the lens.
                Assert.Equal (focus, xInner - ptM.X, Math.Abs (focus) * 0.01);
                // Because these crossings lie at negative offsets, "nearer the lens" means a
                // larger x.
                Assert.True (xOuter > xInner + 5);
            }
        }

        [Fact]
        public void ClickInHollowFallsThroughLensToObjectBelow ()
        {
            using (Form_Lens_DoubleConcave form = Open<Form_Lens_DoubleConcave> ())
            {
                Lens_DoubleConcave lens = Field<Lens_DoubleConcave> (form, "lens");
                Mover mover = Field<Mover> (form, "mover");
                // in the left hollow: inside the corners, inside the left face's circle
                PointF ptHollow = new PointF ((lens.Point_A.X + lens.Location.X) / 2, lens.Location.Y + 20);
                // Confirms that the chosen point lies within the left face's circle, that is, in
                // the hollow cut out of the lens outline rather than in glass.
                Assert.True (Auxi_Geometry.Distance (ptHollow, lens.Center_Left) < lens.Radius_Left);
                Circle_Unicoloured below = new Circle_Unicoloured (form, mover, ptHollow, 30, Color.Red);
                // The circle sits under the hollow point, so catching it shows that the lens did
                // not take that point.
                below.IntoMover (mover, mover.Count);
                Assert.True (mover.Catch (Point.Round (ptHollow), MouseButtons.Left));
                Assert.Same (below, mover.CaughtSource);
                // in the glass the lens catches
                Assert.True (mover.Catch (Point.Round (new PointF (lens.Location.X, lens.Point_A.Y + 10)), MouseButtons.Left));
                Assert.Same (lens, mover.CaughtSource);
            }
        }
    }
}
