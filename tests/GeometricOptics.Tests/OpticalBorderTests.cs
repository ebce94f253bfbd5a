/*
 * These tests check OpticalBorder.Interaction, which takes a ray's start, its angle and its
 * length. Interaction returns the kind of contact, the touch point and the outgoing angle. It also
 * leaves Alpha, Beta and the source-side and opposite-side indices on the border, read after each
 * call. Angles here count upward on screen, so −90° goes from y = 0 down to the border at y = 100.
 * The tests cover refraction by Snell's law, total internal reflection past the critical angle,
 * and misses by direction, by length and past an end. They also cover sides set to absorb or
 * reflect, and a ray starting on the border.
 */
using System;
using System.Drawing;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    public class OpticalBorderTests
    {
        // horizontal border y = 100 from left to right: side 1 (air) is above it on the screen, side 2 (water) below
        static OpticalBorder AirWater ()
        {
            // The two numbers are the indices of side 1 and side 2.
            return new OpticalBorder ("Air - Water", new PointF (0, 100), new PointF (400, 100), 1.0, 1.5);
        }
        static double Rad (double deg) { return deg * Math.PI / 180; }

        [Fact]
        public void SourceSideGivesTheIndices ()
        {
            OpticalBorder border = AirWater ();
            // This ray goes down from the air side, so the air index is on the source side.
            border.Interaction (new PointF (200, 0), Rad (-90), 500);
            Assert.Equal (1.0, border.Index_OnSourceSide);
            Assert.Equal (1.5, border.Index_OnOppositeSide);
            // From below, going up, the two indices swap places.
            border.Interaction (new PointF (200, 200), Rad (90), 500);
            Assert.Equal (1.5, border.Index_OnSourceSide);
            Assert.Equal (1.0, border.Index_OnOppositeSide);
        }

        [Fact]
        public void RefractionFollowsSnell ()
        {
            OpticalBorder border = AirWater ();
            // down and to the right, 30 degrees from the normal
            RayBorderInteraction rbi = border.Interaction (new PointF (100, 0), Rad (-60), 500);
            // By Snell's law, sin β = sin 30° / 1.5 = 0.333, so β ≈ 19.47°.
            double beta = Math.Asin (Math.Sin (Rad (30)) / 1.5);
            Assert.Equal (InteractionType.Refraction, rbi.InteractionType);
            Assert.Equal (100, rbi.TouchPoint.Y, 3);
            Assert.Equal (Rad (30), border.Alpha, 6);
            Assert.Equal (beta, border.Beta, 6);
            // The ray still goes down, now tilted β to the right of the normal.
            Assert.Equal (-Math.PI / 2 + beta, rbi.AngleOut, 6);
        }

        [Fact]
        public void PastTheCriticalAngleTheRayIsReflected ()
        {
            OpticalBorder border = AirWater ();
            // up and to the left from the water, 60 degrees from the normal (critical: 41.8)
            RayBorderInteraction rbi = border.Interaction (new PointF (300, 200), Rad (150), 500);
            Assert.Equal (InteractionType.Reflection, rbi.InteractionType);
            Assert.Equal (Rad (60), border.Alpha, 6);
            // Reflection off a horizontal border flips the vertical direction: 150° becomes −150°.
            Assert.Equal (Rad (-150), rbi.AngleOut, 6);
            Assert.Equal (border.Angle_Reflection (Rad (150)), rbi.AngleOut, 9);
            // up and to the right, 40 degrees: still refracted, out at 74.6 degrees from the normal, to the right
            rbi = border.Interaction (new PointF (100, 200), Rad (50), 500);
            Assert.Equal (InteractionType.Refraction, rbi.InteractionType);
            Assert.Equal (Math.PI / 2 - Math.Asin (1.5 * Math.Sin (Rad (40))), rbi.AngleOut, 6);
        }

        [Fact]
        public void RayMissingTheBorderHasNoContact ()
        {
            OpticalBorder border = AirWater ();
            // This ray points up, away from the border.
            Assert.Equal (InteractionType.NoContact, border.Interaction (new PointF (200, 0), Rad (90), 500).InteractionType);
            // A length of 50 stops short of y = 100.
            Assert.Equal (InteractionType.NoContact, border.Interaction (new PointF (200, 0), Rad (-90), 50).InteractionType);
            // At x = 500 the ray passes beyond B at x = 400.
            Assert.Equal (InteractionType.NoContact, border.Interaction (new PointF (500, 0), Rad (-90), 500).InteractionType);
        }

        [Fact]
        public void AbsorbingAndReflectingSides ()
        {
            // a mirror: body above A->B absorbs, the face below reflects
            OpticalBorder mirror = new OpticalBorder ("Mirror", new PointF (0, 100), new PointF (400, 100),
                                                      OpticalType.Absorption, OpticalType.Reflection);
            // Going −45° from (100, 0), the ray drops 100 over 100 and meets the border at x =
            // 200.
            RayBorderInteraction rbi = mirror.Interaction (new PointF (100, 0), Rad (-45), 500);
            Assert.Equal (InteractionType.Absorption, rbi.InteractionType);
            Assert.Equal (200, rbi.TouchPoint.X, 3);
            rbi = mirror.Interaction (new PointF (100, 200), Rad (45), 500);
            Assert.Equal (InteractionType.Reflection, rbi.InteractionType);
            // Rising at 45° onto the face, the ray leaves at −45°.
            Assert.Equal (Rad (-45), rbi.AngleOut, 6);
        }

        [Fact]
        public void RayStartingOnTheBorderDoesNotMeetItAgain ()
        {
            // a droplet's tangent at its top: air outside (above), water inside
            PointF ptTouch = new PointF (200, 100);
            OpticalBorder border = new OpticalBorder ("Border_0", ptTouch, 0, 70, 1.0, 1.33);
            RayBorderInteraction rbi = border.Interaction (new PointF (200, 0), Rad (-90), 500);
            Assert.Equal (InteractionType.Refraction, rbi.InteractionType);
            Assert.Equal (1.0, border.Index_OnSourceSide);
            // The refracted ray starts on the border and is not counted as meeting it again there.
            Assert.Equal (InteractionType.NoContact, border.Interaction (rbi.TouchPoint, rbi.AngleOut, 500).InteractionType);
            // A ray leaving the touch point upward has no contact either.
            Assert.Equal (InteractionType.NoContact, border.Interaction (ptTouch, Rad (60), 500).InteractionType);
        }
    }
}
