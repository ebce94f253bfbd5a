using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class SphericalAberrationTests
    {
        // where the line through the route's points i, i + 1 crosses the horizontal line at y
        internal static float CrossingX (List<PointF> route, int i, float y)
        {
            PointF p = route [i], q = route [i + 1];
            // Straight line through p and q; the segment must not be horizontal (q.Y equal to
            // p.Y).
            return (p.X + (q.X - p.X) * (y - p.Y) / (q.Y - p.Y));
        }

        [Fact]
        public void ReflectedRaysCrossAxisBetweenFocusAndMirrorTheFartherTheOuter ()
        {
            using (Form_SphericalAberration form = Open<Form_SphericalAberration> ())
            {
                Mirror_Concave mirror = Field<Mirror_Concave> (form, "mirror");
                List<PointF> [] rays = Field<List<PointF> []> (form, "m_Rays");
                PointF ptF = mirror.FocalPoint;
                double R = mirror.RadiusCurvature;
                Assert.Equal (6, rays.Length);
                foreach (List<PointF> route in rays)
                {
                    // a ray at h from the axis meets the sphere at sin(a) = h / R and crosses the axis R / (2 cos a) from the centre
                    double h = Math.Abs (route [0].Y - ptF.Y);
                    // Example: h = R / 2 gives a = 30 degrees and 0.577 R from the centre, against
                    // 0.5 R for F. The mirror is on the side of larger X.
                    double x = mirror.Center.X + R / (2 * Math.Cos (Math.Asin (h / R)));
                    Assert.Equal (x, CrossingX (route, 1, ptF.Y), 0.1);
                }
                // rays [2] is taken as a ray near the axis and rays [0] as an outer one.
                float xInner = CrossingX (rays [2], 1, ptF.Y), xOuter = CrossingX (rays [0], 1, ptF.Y);
                Assert.InRange (xInner - ptF.X, 0, 0.5);     // paraxial rays: at F
                Assert.True (xOuter > xInner + 5);           // outer rays: nearer the mirror
            }
        }

        [Fact]
        public void NumberOfRaysMenuOffersOnlyWhatTheSourceHasRoomFor ()
        {
            using (Form_SphericalAberration form = Open<Form_SphericalAberration> ())
            {
                ParallelRaysSource source = Field<ParallelRaysSource> (form, "sourceRays");
                // Point 5 is the lower end of six.
                PointF ptEnd = source.SourcePoints () [5];
                Drag (form, ptEnd, new PointF (ptEnd.X, ptEnd.Y - 200));     // the lower end up: stops where 6 rays still fit
                Assert.Equal (ParallelRaysSource.MinimumLengthByRays (6), source.BaseLength, 3);

                ToolStripMenuItem miRays = Field<ToolStripMenuItem> (form, "miRays");
                Call (form, "DropDownOpening_miRays", miRays, EventArgs.Empty);
                ToolStripItemCollection items = miRays.DropDownItems;
                for (int i = 0; i < items.Count; i++)
                {
                    // Item i stands for i + 2 rays; only up to the 6 that fit are enabled, and 6
                    // is checked.
                    Assert.Equal (i + 2 <= 6, items [i].Enabled);
                    Assert.Equal (i + 2 == 6, ((ToolStripMenuItem) items [i]).Checked);
                }
                items [1].PerformClick ();                                      // 3 rays
                Assert.Equal (3, Field<List<PointF> []> (form, "m_Rays").Length);
                Assert.Equal (3, Field<ListView_GR> (form, "listRays").ItemsNumber);
            }
        }
    }
}
