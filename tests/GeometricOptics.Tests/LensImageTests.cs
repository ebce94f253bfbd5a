using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // the arrow dragged to d = k |f| before the lens: the ideal image is the thin lens's 1/d + 1/d' = 1/f,
    // h' = -h d' / d, and the crossing of traced rays marked nearest to it lies within a share of d' and h' from it
    // (the convex lens is 60 thick on the axis for f = 255: its traced image lies some 6% beyond the thin lens's)
    public class LensImageTests
    {
        /// <summary>
        /// f = 255 and k = 1.5 put the arrow at d = 382.5, so d' = 1 / (1/255 - 1/382.5) = 765 = 3f
        /// and h' = -2h. With f = -255 the same d gives d' = -153 and h' = 0.4h.
        /// </summary>
        [Theory]
        [InlineData (typeof (Form_Lens_DoubleConvex_Image), 1.5, 0.1)]     // between F and 2F: real, inverted, beyond 2F
        [InlineData (typeof (Form_Lens_DoubleConcave_Image), 1.5, 0.02)]   // virtual, upright, smaller
        public void IdealImageByTheLensEquationAndTheNearestRayCrossing (Type type, double k, double share)
        {
            using (Form form = Open (type))
            {
                object lens = Field<object> (form, "lens");
                ArrowVertical arrow = Field<ArrowVertical> (form, "arrow");
                PointF ptL = (PointF) Prop (lens, "Location");
                double f = (double) lens.GetType ().GetMethod ("Focus").Invoke (lens, new object [] { 1.0003, 1.5 });
                PointF ptLeg = new PointF (arrow.Location.X, ptL.Y - 20);
                // f is negative for the concave lens, so |f| keeps the arrow on the object side
                // for both lenses. The drag changes only X, so the arrow slides along the axis.
                Drag (form, ptLeg, new PointF ((float) (ptL.X - k * Math.Abs (f)), ptLeg.Y));
                double d = ptL.X - arrow.Location.X, h = ptL.Y - arrow.Location.Y;
                // The mouse lands on whole pixels, so d is checked only to within 1.
                Assert.InRange (d, k * Math.Abs (f) - 1, k * Math.Abs (f) + 1);
                double dImage = 1 / (1 / f - 1 / d), hImage = -h * dImage / d;
                if (f > 0)
                {
                    Assert.True (dImage > 2 * f && hImage < -h);
                }
                else
                {
                    Assert.True (-d < dImage && dImage < 0 && 0 < hImage && hImage < h);
                }
                // The window keeps these as floats, so they are compared to one decimal place.
                Assert.Equal (dImage, Field<float> (form, "dist_ImageTheory"), 1);
                Assert.Equal (hImage, Field<float> (form, "h_ImageTheory"), 1);
                Assert.True (Field<int> (form, "iRow_NearestImage") >= 2);
                PointF ptCross = Field<PointF> (form, "ptImageNearestToTheory");
                // The tolerance scales with |d'|. The share of 0.1 for the convex lens covers its
                // traced image lying about 6% beyond the thin lens's.
                Assert.InRange (ptCross.X - ptL.X - dImage, -share * Math.Abs (dImage), share * Math.Abs (dImage));
                Assert.InRange (ptL.Y - ptCross.Y - hImage, -share * Math.Abs (hImage), share * Math.Abs (hImage));
                Assert.Equal (DashStyle.Dash, Field<Pen> (form, "penRayImaginable").DashStyle);   // the extensions
            }
        }

        // the arrows on the rays are filled in the ray colour, after restoring a saved one and after Default view
        [Theory]
        [InlineData (typeof (Form_Lens_DoubleConvex_Image))]
        [InlineData (typeof (Form_Lens_DoubleConcave_Image))]
        public void ArrowsOnRaysFollowTheRayColour (Type type)
        {
            Form closed = Open (type);
            // The private pen is set before Close, so the state that Close saves holds green.
            type.GetField ("penRay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (closed, new Pen (Color.Green));
            closed.Close ();
            // A new instance of the same type restores the saved pen. The brush must take its
            // colour at load, and not only on a later colour change.
            using (Form form = (Form) Activator.CreateInstance (type))
            {
                form.Show ();
                // The colours are compared by ARGB because Color equality also compares the name,
                // and Color.Green is a named colour.
                Assert.Equal (Color.Green.ToArgb (), Field<SolidBrush> (form, "brushArrows").Color.ToArgb ());
                // Default view resets the pen, and the brush must follow it again.
                Click (form, "Click_miDefaultView");
                Assert.Equal (Field<Pen> (form, "penRay").Color, Field<SolidBrush> (form, "brushArrows").Color);
            }
        }
    }
}
