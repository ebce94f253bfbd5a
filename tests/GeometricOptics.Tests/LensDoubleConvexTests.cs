/*
 * Checks the double convex lens window. The paraxial traced ray must cross the axis where
 * thick-lens optics puts the focus, a pair of symmetric rays must meet at one point, and the outer
 * rays must cross nearer the lens. The F the window reports is the thin-lens value. A second test
 * closes a window after choosing three rays, then expects a new window to restore that count and
 * paint its restored lists without failing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static GeometricOptics.Tests.SphericalAberrationTests;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class LensDoubleConvexTests
    {
        [Fact]
        public void RaysRefractedAtBothFacesCrossAxisAtFocusTheOuterNearer ()
        {
            using (Form_Lens_DoubleConvex form = Open<Form_Lens_DoubleConvex> ())
            {
                Lens_DoubleConvex lens = Field<Lens_DoubleConvex> (form, "lens");
                List<PointF> [] rays = Field<List<PointF> []> (form, "m_Rays");
                PointF ptM = lens.Location;
                // paraxial focus of the thick lens, from its middle: d / 2 + f (1 - (n - 1) d / (n R))
                double n = 1.5 / 1.0003, R = lens.Radius_lens_L, d = lens.Thickness;
                // Thick-lens power for two equal radii R is (n-1)(2/R - (n-1)d/(nR²)); for example
                // n = 1.5, R = 300 and d = 60 give 0.5 × (0.006667 - 0.000222), so f ≈ 310.
                double f = 1 / ((n - 1) * (2 / R - (n - 1) * d / (n * R * R)));
                Assert.Equal (R / (2 * (n - 1)), lens.Focus (1.0003, 1.5), 6);      // the window's F: the lensmaker's (thin lens)
                float xInner = CrossingX (rays [2], 2, ptM.Y), xOuter = CrossingX (rays [0], 2, ptM.Y);
                // Allows one pixel, since the traced crossing is measured on drawn ray points.
                Assert.Equal (d / 2 + f * (1 - (n - 1) * d / (n * R)), xInner - ptM.X, 1.0);
                // rays[0] and rays[5] are taken as the symmetric pair, so they must cross the axis
                // at the same x to within 0.01.
                Assert.Equal (xOuter, CrossingX (rays [5], 2, ptM.Y), 0.01);
                Assert.True (xOuter < xInner - 5);
            }
        }

        [Fact]
        public void ViewSavedOnClosingIsRestoredOnOpening ()
        {
            Form_Lens_DoubleConvex closed = Open<Form_Lens_DoubleConvex> ();
            // The menu command sets three rays before closing; that count is what the next window
            // must restore.
            Click (closed, "Click_miRays_3");
            closed.Close ();
            using (Form_Lens_DoubleConvex form = new Form_Lens_DoubleConvex ())
            using (Bitmap bmp = new Bitmap (100, 100))
            using (Graphics g = Graphics.FromImage (bmp))
            {
                form.Show ();
                Assert.True (Field<bool> (form, "bRestored"));
                Assert.Equal (3, Field<ParallelRaysSource> (form, "sourceRays").RaysNumber);
                Call (form, "OnPaint", form, new PaintEventArgs (g, new Rectangle (0, 0, 100, 100)));   // the restored lists draw
            }
        }
    }
}
